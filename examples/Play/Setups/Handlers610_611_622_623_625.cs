using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The games' own tap handlers in their scenes: games 610, 611, 622, 623 and 625.</summary>
public partial class GameSetup
{
    partial void ConfigureHandlers610_611_622_623_625(string id)
    {
        var earlier = Dress;
        switch (id)
        {
            case "610":
                // Challenge 1's bottom gems hold a gem of its own: tapped once it wiggles, tapped again it stops.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var gems = s.Make("C1_BottomGems");
                    var gem = s.Make("Gem", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(Game_610_GemsWiggle));
                    gem.transform.parent = gems.transform;
                    gem.tag = "ExtraOptionsOS";
                    Scene.Place(gem, new Vector2(-6, 0));
                    ((GameObject[])Scene.Get(s.Controller, "bottomGems"))[0] = gems;
                    for (int i = 0; i < 2; i++)
                        Moves.Add(new Move { Item = gem, When = () => s.GameController.CurrentChallengeId == 1 && StaticGameValues.CanClickGameOptions && s.TimeLine.isTimelinePaused && Usable(gem) });
                    if (s.Keyboard != null)
                    {
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                        KeysReach(s, 1, gem);
                    }
                };
                break;
            case "611":
                // A shell beside the options: tapped, it wiggles until an answer stops every shell.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var shell = s.Tappable(s.Make("Shell", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(Game_611_wiggleShells)), new Vector2(-6, 0));
                    shell.tag = "ExtraOptionsOS";
                    if (s.Keyboard != null)
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                };
                break;
            case "622":
                // The book's five pages, each with its letter text (child 1); the letter page's collider has no size
                // of its own: the activator gives it the shown page's size and place each frame.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_622_New_ChallenegeController)s.Controller;
                    var letterPage = s.Setup.Extras.First(e => e.GetComponent<Game_622_New_BookInteraction>() != null);
                    letterPage.GetComponent<BoxCollider2D>().size = Vector2.zero;
                    var pages = s.Make("Pages");
                    var texts = new List<SpriteRenderer>();
                    for (int i = 0; i < 5; i++)
                    {
                        var page = s.Make("Page" + (i + 1), typeof(SpriteRenderer));
                        page.transform.parent = pages.transform;
                        s.Make("Picture", typeof(SpriteRenderer)).transform.parent = page.transform;
                        var text = s.Make("Letter" + (i + 1), typeof(SpriteRenderer));
                        text.transform.parent = page.transform;
                        text.transform.localPosition = new Vector3(-6, 2, 0);
                        texts.Add(text.GetComponent<SpriteRenderer>());
                        // The book opens on page 1 (Book_P1).
                        page.SetActive(i == 0);
                    }
                    cc.letterColliderOffset = Enumerable.Repeat(new Vector2(0, 0.1f), 5).ToList();
                    cc.letterColliderSize = Enumerable.Repeat(new Vector2(2, 1), 5).ToList();
                    var activator = s.Make("PageColliderActivator", typeof(Game_622_PageColliderActivator)).GetComponent<Game_622_PageColliderActivator>();
                    Scene.Set(activator, "_pages", pages);
                    Scene.Set(activator, "_collider", letterPage);
                    Scene.Set(activator, "pagesTextSprite", texts);
                };
                break;
            case "623":
                // The book: a tap once the question ends jumps to the challenge's book segment, which ends by
                // reopening input (PromptFinished).
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_623ChallangeController)s.Controller;
                    var book = s.Tappable(s.Make("Book", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(Game_623BookInteraction)), new Vector2(-6, 0));
                    book.tag = "ExtraOptionsOS";
                    foreach (var info in cc.ChallengeInfoHolder)
                        s.Director.AddSignal(info.ChallangeData.ChallengeSpecialAnimTime + 0.3, cc.PromptFinished);
                    if (s.Keyboard != null)
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                };
                break;
            case "625":
                // The book: a tap jumps to the failed prompt's segment, whose BookPrompt signal ends the question again.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_625_ChallengeController)s.Controller;
                    var book = s.Tappable(s.Make("Book", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(Game_625_BookInteraction)), new Vector2(-6, 0));
                    book.tag = "ExtraOptionsOS";
                    Scene.Set(book.GetComponent<Game_625_BookInteraction>(), "game_625_ChallangeController", cc);
                    foreach (var info in cc.ChallengeInfoHolder)
                        s.Director.AddSignal(info.ChallangeData.ChallangeFailedPromptTime + 0.3, cc.BookPrompt);
                    if (s.Keyboard != null)
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                };
                break;
        }
    }
}
