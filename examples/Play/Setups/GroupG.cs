using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Scene content of games 578 (Challenge_Controller_Game_578) and 603.</summary>
public partial class GameSetup
{
    partial void ConfigureG(string id)
    {
        var earlier = Dress;
        switch (id)
        {
            case "603":
                // One answer box a challenge; each number button holds its own index, the right one the box's number.
                // Once the box is filled the green button (tapped when no number is left) checks it; the scene's
                // wrong-answer feedback is at the auto-complete time and ends in IncorrectAnswerFinished.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_603_ChallengeController)s.Controller;
                    var button = s.Make("GreenButton", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(Game_603_InteractionManager));
                    button.tag = "GameOptionsOS";
                    Scene.Set(button.GetComponent<Game_603_InteractionManager>(), "optionType", Game_603_InteractionManager.OptionType.greenbutton);
                    Scene.Place(button, new Vector2(-6, 0));
                    Scene.Set(cc, "greenButtton", s.Setup.Finish = button);
                    var rows = new List<Game_603_ChallengeController.Game_603_Options>();
                    foreach (var info in cc.ChallengeInfoHolder)
                    {
                        foreach (var o in info.OptionInfoHolder)
                            o.InteractionObject.GetComponent<Game_603_InteractionManager>().numberHold = o.InteractionOptionData.OptionId;
                        var box = new Game_603_ChallengeController.Game_603_BoxNumberData
                        {
                            highlightingObj = s.Make("Box" + rows.Count, typeof(SpriteRenderer), typeof(BoxCollider2D)),
                            numbersActivate = s.Make("Number" + rows.Count, typeof(SpriteRenderer), typeof(BoxCollider2D)),
                            correctNumber = info.OptionInfoHolder.First(o => o.InteractionOptionData.IsCorrect).InteractionOptionData.OptionId,
                        };
                        rows.Add(new Game_603_ChallengeController.Game_603_Options { boxData = new[] { box } });
                        var data = info.ChallangeData;
                        data.ChallangeAutoCompleteTime = data.ChallangeStartTime + 17;
                        s.Director.AddSignal(data.ChallangeAutoCompleteTime + 0.5, cc.IncorrectAnswerFinished);
                    }
                    cc.game_603_Options_Data = rows.ToArray();
                    Scene.Set(cc, "jump_time_AfterFillingALlAns", cc.ChallengeInfoHolder.Select(c => c.ChallangeData.ChallangePromptTime).ToArray());
                };
                break;
            case "578" when DragDrop:
                // Challenge_Controller_Game_578: four tapped rounds (three wrong pictures, one right), then the season
                // round: the four seasons (in the order Summer, Spring, Winter, Fall) may go on any of four slots; once
                // all are placed the green button (tapped when no picture is left) checks them against answerData.
                // A placed season leaves the board for its slot's picture. The game's runtime lists start empty.
                Interaction = typeof(Interaction_Manager_Game_578);
                Tutorial = false;
                Challenges = 5;
                Wrong = 3;
                Blanks = 0;
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    if (!(s.Controller is Challenge_Controller_Game_578 cc))
                        return;
                    foreach (var o in cc.ChallengeInfoHolder.Take(4).SelectMany(c => c.OptionInfoHolder))
                        o.InteractionObject.tag = "GameOptionsOS";
                    var round = cc.ChallengeInfoHolder[4];
                    var data = round.ChallangeData;
                    var slots = round.OptionInfoHolder[0].TargetObjData.Select(t => t.TargetObject).ToList();
                    for (int t = slots.Count; t < 4; t++)
                    {
                        var slot = s.Make("C5_Target" + t, typeof(BoxCollider2D), typeof(SpriteRenderer));
                        new GameObject("Sprite").AddComponent<SpriteRenderer>().transform.parent = slot.transform;
                        Scene.Place(slot, new Vector2(400 + 3 * t, 3));
                        slots.Add(slot);
                    }
                    var dragType = Scene.Get(round.OptionInfoHolder[0].InteractionObject.GetComponent<Interaction_Manager_Game_578>(), "optionType").GetType();
                    string[] seasons = { "Summer_Sprite", "Spring_Sprite", "Winter_Sprite", "Fall_Sprite" };
                    for (int i = 0; i < 4; i++)
                    {
                        var o = round.OptionInfoHolder[i];
                        o.InteractionObject.name = seasons[i];
                        Scene.Set(o.InteractionObject.GetComponent<Interaction_Manager_Game_578>(), "optionType", System.Enum.ToObject(dragType, 1));
                        o.InteractionOptionData.IsCorrect = true;
                        o.InteractionOptionData.ShouldStayVisible = false;
                        o.InteractionOptionData.InteractionTimeOnTimeline = data.ChallangeStartTime + 1.5f;
                        // Its own slot first: the one the player drags it to.
                        o.TargetObjData = slots.OrderBy(t => t != slots[i]).Select(t => new TargetObjData { TargetObject = t, SpriteObject = t.transform.GetChild(0).gameObject, IsCorrectTarget = true }).ToArray();
                        cc.answerData.Add(new Challenge_Controller_Game_578.AnswerData { name = slots[i], sequenceId = i });
                    }
                    var parent = s.Make("GreenButtonParent");
                    var button = s.Make("Green_Button", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Interaction_Manager_Game_578));
                    button.transform.parent = parent.transform;
                    button.tag = "ExtraOptionsOS";
                    button.GetComponent<Collider2D>().enabled = false;
                    button.SetActive(false);
                    Scene.Place(button, new Vector2(-6, 0));
                    cc.greenbtn = s.Setup.Finish = button;
                    Scene.Set(cc, "greenButtonParent", parent.transform);
                    // The green button's prompt shows the button and waits; a wrong check replays the failed prompt.
                    Scene.Set(cc, "greenbtnTime", data.ChallangeStartTime + 17);
                    Scene.Set(cc, "IncorrectAnstime", data.ChallangeFailedPromptTime);
                    Scene.Set(cc, "seasonPrompttime", Enumerable.Repeat(data.ChallangePromptTime, 4).ToArray());
                    s.Director.AddSignal(data.ChallangeStartTime + 17.3, cc.SetGreenBtnBool);
                    s.Director.AddSignal(data.ChallangeStartTime + 17.5, cc.GreenBtnPromptFinished);
                };
                break;
        }
    }
}
