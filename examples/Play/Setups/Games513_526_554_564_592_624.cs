using System.Collections.Generic;
using System.Linq;
using GameScripts.OtherScripts.Game_554;
using IgniteAccessibilityOptions.ClosedCaptioning;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>Scene content of games 513, 526, 554, 564, 592 and 624.</summary>
public partial class GameSetup
{
    partial void ConfigureGames513_526_554_564_592_624(string id)
    {
        switch (id)
        {
            case "513":
                // Challenge 1 is a demo that answers option 0 itself; each card has a picture per
                // challenge (child c-1) and a highlight (child 3).
                Tutorial = true;
                Challenges = 4;
                Dress = s =>
                {
                    DemoFirst(s);
                    foreach (var o in Options(s))
                        Children(o.InteractionObject, 5);
                };
                break;
            case "526":
                Tutorial = true;
                Challenges = 4;
                Dress = DemoFirst;
                break;
            case "554":
                // One challenge: six pictures sorted into two groups of three drop zones; three are
                // shown at first, the other three come in one by one as pictures are placed.
                Challenges = 1;
                Correct = 6;
                Wrong = 0;
                Dress = s =>
                {
                    var options = s.Controller.ChallengeInfoHolder[0].OptionInfoHolder;
                    var groups = s.Targets.Take(2).ToArray();
                    foreach (var unused in s.Targets.Skip(2))
                        unused.SetActive(false);
                    for (int i = 0; i < options.Count; i++)
                    {
                        options[i].TargetObjData = groups.Select((t, j) => new TargetObjData { TargetObject = t, SpriteObject = t.transform.GetChild(0).gameObject, IsCorrectTarget = j == i % 2 }).ToArray();
                        options[i].InteractionObject.AddComponent<SortingGroup>();
                        if (i >= 3)
                            options[i].InteractionObject.SetActive(false);
                    }
                    var controller = (Game_554_ChallenegeController)s.Controller;
                    controller.nextOptions = options.Skip(3).Select(o => o.InteractionObject).ToList();
                    controller.dropZones = Enumerable.Range(0, 6).Select(z => new DropZone { dropzone = groups[z / 3].transform.GetChild(0).gameObject, isActive = true }).ToList();
                    // Input waits at the end of the question once a picture is placed.
                    Scene.Set(controller, "jumpTime", s.Controller.ChallengeInfoHolder[0].ChallangeData.ChallangeStartTime + 1.2f);
                };
                break;
            case "564":
                // Items are dragged to the boy (target 0) or the girl (target 1), then the green
                // button (the last option of each challenge) checks the sharing.
                Correct = 3;
                Wrong = 0;
                Dress = Dress564;
                break;
            case "592":
                Dress = WrongDropSegments;
                break;
            case "624":
                // Three options (the choices clip wiggles each); the game's own interactions are
                // on its books and pages.
                Wrong = 2;
                Interaction = typeof(InteractionManager);
                Dress = Dress624;
                break;
        }
    }

    static void Dress564(Scene s)
    {
        var controller = (Game_564_ChallengeController)s.Controller;
        var boy = s.Targets[0];
        var girl = s.Targets[1];
        Scene.Set(controller, "boyChildAnimator", boy.AddComponent<Animator>());
        Scene.Set(controller, "girlChildAnimator", girl.AddComponent<Animator>());
        controller.greenButton = s.Controller.ChallengeInfoHolder[0].OptionInfoHolder.Last().InteractionObject;
        controller.greenButton.AddComponent<ObjPulse>();
        var carriers = new List<BoolCarrier>();
        foreach (var info in s.Controller.ChallengeInfoHolder)
        {
            var items = info.OptionInfoHolder.Take(info.OptionInfoHolder.Count - 1).ToList();
            for (int i = 0; i < items.Count; i++)
            {
                // All challenges' items stand where the first challenge's do, in reach of the children.
                items[i].InteractionObject.transform.parent.position = new Vector3(3 * i, -3, 0);
                items[i].InteractionObject.GetComponent<Game_564_InteractionManager>().optionType = Game_564_InteractionManager.OptionType.dragDrop;
                items[i].TargetObjData = new[] { boy, girl }.Select((t, j) => new TargetObjData { TargetObject = t, SpriteObject = t.transform.GetChild(0).gameObject, IsCorrectTarget = j == i % 2 }).ToArray();
            }
            // The green button, pressed where it stands; a wrong sharing plays the wrong-answer
            // segment at the end of the challenge's feedback.
            var last = info.OptionInfoHolder.Last();
            var button = last.InteractionObject;
            button.transform.parent.position = new Vector3(3 * items.Count, -3, 0);
            Children(button, 2);
            last.TargetObjData = new[] { new TargetObjData { TargetObject = button, SpriteObject = button, IsCorrectTarget = true, TargetObjIntTime = last.InteractionOptionData.InteractionTimeOnTimeline + 3 } };
            s.Director.AddSignal(last.InteractionOptionData.InteractionTimeOnTimeline + 3.5, () => controller.IncorrectAnswerFinished());
            carriers.Add(new BoolCarrier
            {
                isRight = new bool[items.Count],
                finalScale = items.Select(_ => Vector3.one).ToArray(),
                targetObj = info.OptionInfoHolder.Select(_ => Hidden(s.Make("Shown", typeof(SpriteRenderer)))).ToArray(),
            });
        }
        controller.boolCarrier = carriers.ToArray();
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static void Dress624(Scene s)
    {
        var controller = s.Controller;
        // The clips the code plays itself, each with its caption file of the same name.
        var texts = new List<TextAsset>();
        AudioClip Clip(string name, params string[] lines)
        {
            var clip = AudioClip.Create(name, 44100 * 2, 1, 44100, false);
            texts.Add(Scene.Caption(name, lines));
            return clip;
        }
        int n = controller.ChallengeInfoHolder.Count;
        Scene.Set(controller, "opportunityPrompt", Enumerable.Range(1, n).Select(c => Clip("OpportunityPrompt" + c, "Which book tells about challenge " + c + "?")).ToList());
        Scene.Set(controller, "incorrectAudioClips", Enumerable.Range(1, n).Select(c => Clip("Incorrect" + c, "Not that one. Look again.")).ToList());
        Scene.Set(controller, "choicesClip", Clip("Choices", "Is it this one,", "this one", "or this one?"));
        Scene.Set(controller, "tapPrompt", Clip("TapPrompt", "Tap the right one."));
        var holder = s.Make("Captions");
        var extractor = holder.AddComponent<Game_624_SRT_Extractor>();
        extractor.ExtraAudiosText = texts;
        Scene.Set(controller, "_extractor", extractor);
        Scene.Set(controller, "_renderer", holder.AddComponent<SRTRenderer>());
        // After a wrong answer the question prompt plays again, with its captions.
        s.GameController.GameData.IsPromptAfterWrongAnswer = true;
    }
}
