using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Scene content of games 559, 576, 577, 596, 612 and 24099.</summary>
public partial class GameSetup
{
    partial void ConfigureGames559_576_577_596_612_24099(string id)
    {
        switch (id)
        {
            case "559":
                // The game's InteractionManager sits on extra tap objects; the options take the plain one.
                // Its three options, each with a glass (child 1), sit under a group whose child 1 holds the star.
                Interaction = typeof(InteractionManager);
                Wrong = 2;
                Dress = s =>
                {
                    foreach (var option in Options(s))
                    {
                        var group = s.Make("Group");
                        option.InteractionObject.transform.parent.parent = group.transform;
                        var star = s.Make("Star");
                        star.transform.parent = group.transform;
                        s.Make("StarSprite", typeof(SpriteRenderer)).transform.parent = star.transform;
                        s.Make("Glass", typeof(SpriteRenderer)).transform.parent = option.InteractionObject.transform;
                    }
                };
                break;
            case "576":
                // Challenge index 2 takes four cards; a wrong card's target plays the wrong feedback.
                Correct = 4;
                Dress = WrongDropSegments;
                break;
            // A correct option lights child 2 of its slot.
            case "577":
                Dress = s =>
                {
                    foreach (var option in Options(s))
                        s.Make("Glow", typeof(SpriteRenderer)).transform.parent = option.InteractionObject.transform.parent;
                };
                break;
            case "596":
                // Both photos go into their zones, then the green button confirms; a challenge takes one confirm.
                DragDrop = true;
                Correct = 2;
                Wrong = 0;
                Fields["greenButtonTime"] = Fields["updatePromptTime"] = Enumerable.Range(1, Challenges).Select(c => Scene.ChallengeSpan * c + 9.0).ToList();
                Dress = s =>
                {
                    s.GameController.GameData.TotalCorrectOptionsInEachChallenge = 1;
                    foreach (var target in s.Targets)
                    {
                        // A zone holds its target, a frame and the slot a photo snaps to (child 2).
                        var zone = s.Make("Zone", typeof(SpriteRenderer));
                        Scene.Place(zone, target.transform.position);
                        target.transform.parent = zone.transform;
                        s.Make("Frame", typeof(SpriteRenderer)).transform.parent = zone.transform;
                        var slot = s.Make("PhotoSlot");
                        Scene.Place(slot, target.transform.position);
                        slot.transform.parent = zone.transform;
                    }
                    var parent = s.Make("GreenButton");
                    var button = s.Make("Button", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Games.Game_596.Game_596.Game596_InteractionManagerOverride));
                    var glow = s.Make("Glow", typeof(SpriteRenderer));
                    button.transform.parent = parent.transform;
                    glow.transform.parent = parent.transform;
                    s.Make("Poof", typeof(Animator)).transform.parent = parent.transform;
                    button.tag = "ExtraOptionsOS";
                    button.GetComponent<Collider2D>().enabled = false;
                    foreach (var sprite in new[] { button, glow }.Select(g => g.GetComponent<SpriteRenderer>()))
                        sprite.color = new Color(1, 1, 1, 0);
                    Scene.Place(parent, new Vector2(8, 5));
                    Scene.Set(s.Controller, "greenButtonParent", parent);
                    s.Setup.Finish = button;
                };
                break;
            case "612":
                // The game's InteractionManager drags the tree fruits; each challenge's fruits under a group of their own.
                Interaction = typeof(InteractionManager);
                Dress = s =>
                {
                    var fruits = (List<Fruit>)Scene.Get(s.Controller, "fruits");
                    for (int c = 0; c < fruits.Count; c++)
                    {
                        var group = s.Make("Fruits" + c);
                        foreach (var fruit in fruits[c].FruitList.Concat(fruits[c].BasketFruitList))
                            fruit.transform.parent = group.transform;
                        s.AddTo<Game_612_InteractionManager>(fruits[c].FruitList);
                    }
                };
                break;
            case "24099":
                // The game's InteractionManager is the intro's skip button (ExtraOptionsOS): a tap shows the
                // reward, turns its collider off and jumps to the intro's end; the controller pulses an option.
                Interaction = typeof(InteractionManager);
                Dress = s =>
                {
                    s.AddTo<PulseAnimation>(new[] { s.Controller.gameObject });
                    var button = s.Make("SkipButton", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Game_IGN_24099_InteractionManager));
                    button.tag = "ExtraOptionsOS";
                    Scene.Place(button, new Vector2(-6, 2));
                    var im = button.GetComponent<Game_IGN_24099_InteractionManager>();
                    Scene.Set(im, "interactionButtonCollider", button.GetComponent<Collider2D>());
                    Scene.Set(im, "skipButtonUpTime", 0.9);
                    Moves.Add(new Move { Item = button, When = () => s.GameController.CurrentChallengeId == 0 && s.Director.state == UnityEngine.Playables.PlayState.Playing });
                    if (s.Keyboard != null)
                        KeysReach(s, 0, button);
                };
                break;
        }
    }
}
