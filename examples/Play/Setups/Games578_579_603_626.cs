using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Scene content of games 578 (Challenge_Controller_Game_578), 579, 603 and 626.</summary>
public partial class GameSetup
{
    partial void ConfigureGames578_579_603_626(string id)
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
            case "579":
                // Options are tapped. Challenge 1 is the tutorial (the hand shows it, it records nothing): its one option
                // is the umbrella, dragged to the alien's hand; the umbrella's slot sits in a holder the scene animates.
                DragDrop = false;
                Tutorial = true;
                Challenges = 4;
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var first = s.Controller.ChallengeInfoHolder[0];
                    first.OptionInfoHolder[0].InteractionObject.transform.parent.gameObject.SetActive(false);
                    first.OptionInfoHolder.RemoveAt(0);
                    var umbrella = first.OptionInfoHolder[0];
                    var item = umbrella.InteractionObject;
                    item.name = "Umbrella";
                    umbrella.InteractionOptionData.OptionId = 0;
                    DragPiece(item);
                    item.transform.parent.parent = s.Make("UmbrellaHolder", typeof(Animator)).transform;
                    Scene.Set(s.Controller, "umbrellaOption", item);
                    var hand = Place(s, "AlienHand", new Vector2(6, 4));
                    umbrella.TargetObjData = new[] { new TargetObjData { TargetObject = hand, SpriteObject = hand.transform.GetChild(0).gameObject, IsCorrectTarget = true } };
                };
                break;
            case "626":
                // Five rounds of tapped options; in round 4 the two pieces are dragged into two places, and the green
                // button (live after the prompt that follows the first full board) checks their order: one wrong order,
                // then the right one. In the intro the closed book's cover pulses and a tap on it opens the book.
                DragDrop = false;
                Challenges = 5;
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_626_ChallengeController)s.Controller;
                    var book = s.Make("Book_Cover", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(ObjPulse), typeof(Game_626_InteractionManager));
                    book.tag = "ExtraOptionsOS";
                    Scene.Place(book, new Vector2(-6, 2));
                    Scene.Set(cc, "bookCover", book);
                    Scene.Set(cc, "closedBookCollider", book.GetComponent<Collider2D>());
                    s.Director.AddSignal(0.2, cc.BookIsInteractable);
                    Moves.Add(new Move { Item = book, When = () => cc.canInteractWithBook });

                    var round = cc.ChallengeInfoHolder[3];
                    var places = Enumerable.Range(0, 2).Select(i => Place(s, "C4_Place" + i, new Vector2(300 + 3 * i, 3))).ToList();
                    cc.opp4Tracker = places.Select(p => new Opp4Tracker()).ToList();
                    Scene.Set(cc, "correctAnsId", new[] { 0, 1 });
                    cc.initialPositionsForopp4 = round.OptionInfoHolder.Select(o => s.Make("Home" + o.InteractionOptionData.OptionId)).ToArray();
                    foreach (var home in cc.initialPositionsForopp4)
                        Scene.Place(home, round.OptionInfoHolder[Array.IndexOf(cc.initialPositionsForopp4, home)].InteractionObject.transform.position);
                    foreach (var o in round.OptionInfoHolder)
                    {
                        DragPiece(o.InteractionObject);
                        o.TargetObjData = places.Select((p, i) => new TargetObjData { TargetObject = p, SpriteObject = p.transform.GetChild(0).gameObject, IsCorrectTarget = i == o.InteractionOptionData.OptionId }).ToArray();
                    }
                    var check = round.OptionInfoHolder[1];
                    check.TargetObjData[0].TargetObjIntTime = round.OptionInfoHolder[0].InteractionOptionData.InteractionTimeOnTimeline;
                    var button = Place(s, "GreenButton", new Vector2(-6, 0));
                    button.AddComponent<GreenButtonManager>().SequanceId = 1;
                    button.tag = "ExtraOptionsOS";
                    button.GetComponent<Collider2D>().enabled = false;
                    cc.greenButton = button;
                    s.Director.AddSignal(round.ChallangeData.ChallangeFailedPromptTime + 0.2, cc.GreenButdtonIsActive);

                    InOrder(new[] { (0, 1), (1, 0), (-1, 0), (0, 0), (1, 1), (-1, 0) }.Select(step =>
                    {
                        var item = step.Item1 < 0 ? button : round.OptionInfoHolder[step.Item1].InteractionObject;
                        return new Move
                        {
                            Item = item,
                            To = step.Item1 < 0 ? null : (Func<Vector2>)(() => places[step.Item2].transform.position),
                            When = () => s.GameController.CurrentChallengeId == 4 && StaticGameValues.CanClickGameOptions && s.TimeLine.isTimelinePaused && Usable(item),
                        };
                    }));
                    if (s.Keyboard != null)
                    {
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                        KeysReach(s, 0, book);
                        s.Keyboard.currentChallenge[4] = Scene.Iteration(round.OptionInfoHolder.Select(o => o.InteractionObject).Append(button));
                    }
                };
                break;
        }
    }

    /// <summary>An option the player drags (the game's own InteractionManager set to its DragDrop type, value 1).</summary>
    static void DragPiece(GameObject item)
    {
        item.tag = "GameOptionsDD";
        var im = item.GetComponent<InteractionManager>();
        Scene.Set(im, "optionType", Enum.ToObject(Scene.Get(im, "optionType").GetType(), 1));
    }

    /// <summary>A place to drop on: a collider with a sprite and its marker (child 0).</summary>
    static GameObject Place(Scene s, string name, Vector2 at)
    {
        var go = s.Make(name, typeof(BoxCollider2D), typeof(SpriteRenderer));
        new GameObject("Marker").AddComponent<SpriteRenderer>().transform.parent = go.transform;
        Scene.Place(go, at);
        return go;
    }
}
