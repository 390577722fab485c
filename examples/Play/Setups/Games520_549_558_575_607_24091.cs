using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Scene content of games 520, 549, 558, 575, 607 and 24091.</summary>
public partial class GameSetup
{
    partial void ConfigureGames520_549_558_575_607_24091(string id)
    {
        switch (id)
        {
            case "549":
                // One round: three item kinds, each dragged twice (the second item of a kind is a
                // next option that comes up in the first one's slot), into six zones, two per kind.
                Challenges = 1; Correct = 6; Wrong = 0;
                Dress = s =>
                {
                    var c = (Games.Game_549.Game_549.ChallengeController_Game549_Override)s.Controller;
                    var options = c.ChallengeInfoHolder[0].OptionInfoHolder;
                    for (int i = 3; i < 6; i++)
                    {
                        options[i].TargetObjData = options[i - 3].TargetObjData.Select(t => new TargetObjData { TargetObject = t.TargetObject, SpriteObject = t.SpriteObject, IsCorrectTarget = t.IsCorrectTarget }).ToArray();
                        options[i].InteractionObject.SetActive(false);
                    }
                    c.nextOptions = options.Skip(3).Select(o => o.InteractionObject).ToList();
                    c.dropZones = Enumerable.Range(0, 6).Select(z => new DropZone { dropzone = s.Targets[z / 2].transform.GetChild(0).gameObject, isActive = true }).ToList();
                    s.AddTo<UnityEngine.Rendering.SortingGroup>(options.Select(o => o.InteractionObject));
                    KidsWithB<ParticleSystem>((GameObject)Scene.Get(c, "celebrationParticle"));
                    if (s.Keyboard == null)
                        s.LayKeyboard(c.GetType());
                };
                break;
            case "520":
                // Challenge 1 is the tutorial, a demo.
                Tutorial = true;
                Dress = s =>
                {
                    // The demo round's timeline ends a question per option: the demo answers each in turn.
                    var first = s.Controller.ChallengeInfoHolder[0];
                    for (int i = 1; i < first.OptionInfoHolder.Count; i++)
                        s.Director.AddSignal(first.ChallangeData.ChallangeStartTime + 1 + 0.2 * i, () => s.Controller.QuestionFinished());
                    // Each option flies to the target named after it.
                    var targets = (List<TargetObject>)Scene.Get(s.Controller, "targetObject");
                    for (int c = 0; c < s.Controller.ChallengeInfoHolder.Count; c++)
                        foreach (var o in s.Controller.ChallengeInfoHolder[c].OptionInfoHolder)
                            targets[c].TargetObjects[o.InteractionOptionData.OptionId].name = o.InteractionObject.name + "Target";
                };
                break;
            case "575":
                // The game's own InteractionManager is the intro's drag piece; the options are plain.
                Interaction = typeof(InteractionManager);
                break;
            case "24091":
                // Three options, each with its glass overlay (child 1); the game's own InteractionManager
                // is on the scene's two hidden finds (ExtraOptionsOS), one tapped in each of the first two
                // challenges: the first plays the timeline's "one found" part (timeArray[0]), which moves the
                // other find on to the "all found" part (timeArray[1]); each part ends back at the question.
                Interaction = typeof(InteractionManager); Wrong = 2;
                Dress = s =>
                {
                    foreach (var o in Options(s))
                        s.Make("Glass", typeof(SpriteRenderer)).transform.parent = o.InteractionObject.transform;
                    var cc = (Game_IGN_24091_ChallengeController)s.Controller;
                    var finds = Enumerable.Range(0, 2).Select(i => s.Make("HiddenFind" + i, typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Game_IGN_24091_InteractionManager))).ToList();
                    for (int i = 0; i < finds.Count; i++)
                    {
                        finds[i].tag = "ExtraOptionsOS";
                        s.Tappable(finds[i], new Vector2(-6, 2 - 3 * i));
                    }
                    cc.timeArray = new[] { 5f, 10f };
                    s.Director.AddSignal(5.2, () => finds.ForEach(f => f.GetComponent<Game_IGN_24091_InteractionManager>().IncreaseIndex()));
                    foreach (float t in cc.timeArray)
                        s.Director.AddSignal(t + 0.5, cc.PromptFinished);
                    if (s.Keyboard != null)
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                };
                break;
            case "607":
                // Pieces dragged into a socket board (up to three a challenge), then the green button
                // says done; the keyboard script is in the scene either way.
                Correct = 3;
                Dress = s =>
                {
                    var button = s.Make("GreenButton", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Game_607_GreenButtonInteraction));
                    Scene.Place(button, new Vector2(-6, 0));
                    Scene.Set(s.Controller, "greenButton", new List<GameObject> { button });
                    s.Setup.Finish = button;
                    if (s.Keyboard == null)
                        s.LayKeyboard(s.Controller.GetType());
                };
                break;
            case "558":
                // Six cards, one a round: the card picked plays its challenge's prompt, then its options
                // show. The cards carry the game's InteractionManager; the options are plain.
                Challenges = 6; Interaction = typeof(InteractionManager);
                Dress = s =>
                {
                    var cards = Enumerable.Range(0, Challenges).Select(k => s.Make("Card" + (k + 1), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Game_558_CardInteractionHandler))).ToList();
                    for (int k = 0; k < cards.Count; k++)
                    {
                        Scene.Set(cards[k].GetComponent<Game_558_CardInteractionHandler>(), "id", k + 1);
                        s.Tappable(cards[k], new Vector2(-8 + 2 * k, 1));
                    }
                    var manager = s.Make("Cards", typeof(Game_558_Cards_InteractionManager)).GetComponent<Game_558_Cards_InteractionManager>();
                    manager.cardSprites = cards.Select(c => c.GetComponent<SpriteRenderer>()).ToArray();
                    Scene.Set(manager, "timeLineControllerInstance", s.TimeLine);
                    // One keyboard list serves every round (list 1): the six cards, the host (6), the avatars,
                    // the stop button (9), then every round's options.
                    if (s.Keyboard == null)
                        s.LayKeyboard(s.Controller.GetType());
                    var stop = s.StopButton;
                    var board = cards.Concat(s.Root.transform.Cast<Transform>().Where(t => t.tag == "Host" || t.tag == "Avatar").Select(t => t.gameObject)).Append(stop)
                        .Concat(Options(s).Select(o => o.InteractionObject)).ToList();
                    var list = new ChallengeIteration();
                    list.iteration.AddRange(board.Select(b => new Option { currentOption = b, leftSideOption = b, rightSideOption = b }));
                    s.Keyboard.currentChallenge.RemoveRange(1, s.Keyboard.currentChallenge.Count - 2);
                    s.Keyboard.currentChallenge.Insert(1, list);
                };
                break;
        }
    }

    /// <summary>Gives each child of the object a T.</summary>
    static void KidsWithB<T>(GameObject go) where T : Component
    {
        foreach (Transform child in go.transform)
            if (child.GetComponent<T>() == null)
                child.gameObject.AddComponent<T>();
    }
}
