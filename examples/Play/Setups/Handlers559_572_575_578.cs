using System;
using System.Linq;
using UnityEngine;

/// <summary>The games' own tap and drag handlers in their scenes: games 559, 572, 575 and 578.</summary>
public partial class GameSetup
{
    partial void ConfigureHandlers559_572_575_578(string id)
    {
        var earlier = Dress;
        switch (id)
        {
            case "559":
                // A find in the picture (the game's InteractionManager, on a circle collider) is tapped once: its segment
                // at timeArray[0], in the gap after the intro, ends in a pause; the reward shows on it.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_559_ChallengeController)s.Controller;
                    var find = s.Tappable(s.Make("Find", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(LineRenderer), typeof(Game_559_InteractionManager)), new Vector2(-6, 2));
                    find.tag = "ExtraOptionsOS";
                    find.GetComponent<Game_559_InteractionManager>().game_IGN_24091_ChallengeController = cc;
                    cc.timeArray = new[] { 15f, 17f };
                    foreach (float t in cc.timeArray)
                        s.Director.AddSignal(t + 0.5, cc.PauseTimeline);
                    if (s.Keyboard != null)
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                };
                break;
            case "572":
            case "575":
                // The intro's item (the game's intro InteractionManager) sits in its slot below its target: the intro shows
                // its frames, pauses for it, and a drop on the target plays on from jumpTime[0] to the intro's end.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var slot = s.Make("IntroSlot");
                    Scene.Place(slot, new Vector2(-4, -4));
                    var item = s.Make("IntroItem", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(Animator),
                        id == "572" ? typeof(Game_572_Intro_InteractionManager) : typeof(Game_575_Intro_InteractionManager));
                    item.tag = "ExtraOptionsDD";
                    item.transform.parent = slot.transform;
                    Scene.Place(item, slot.transform.position);
                    var target = s.Make("IntroTarget", typeof(SpriteRenderer), typeof(BoxCollider2D));
                    Scene.Place(target, new Vector2(-4, 2));
                    var handler = item.GetComponent<InteractionManager>();
                    Scene.Set(handler, "targetPosition", target);
                    Scene.Set(handler, "jumpTime", new[] { 0.5f });
                    Scene.Set(handler, "parentObj", slot);
                    Scene.Set(handler, "handObject", s.Make("IntroHand", typeof(SpriteRenderer)));
                    var cc = s.Controller;
                    s.Director.AddSignal(0.1, id == "572" ? (Action)((Game_572_ChallengeController)cc).SetIntroSprites : ((Game_575_ChallengeController)cc).SetIntroSprites);
                    s.Director.AddSignal(0.2, () =>
                    {
                        cc.PauseTimeline();
                        cc.ResetVerablesAfterDragDrop();
                    });
                    Moves.Add(new Move { Item = item, To = () => target.transform.position, When = () => s.GameController.CurrentChallengeId == 0 && StaticGameValues.CanClickGameOptions && s.TimeLine.isTimelinePaused && Usable(item) });
                    if (s.Keyboard != null)
                        KeysReach(s, 0, item);
                };
                break;
            case "578" when DragDrop:
                // Challenge_Controller_Game_578's farm, whose keyboard script reaches its animals: the big cow moos, the
                // first chicken hops and clucks (tapped in rounds 1 and 2).
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    string[] animals = { "Cow_Big", "Chicken_01_P" };
                    string[] clips = { "Cow_Moo", "Chicken_Cluck" };
                    for (int k = 0; k < animals.Length; k++)
                    {
                        var animal = s.Tappable(s.Make(animals[k], typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(Animator), typeof(AudioSource), typeof(Animal_Interaction_Manager_Game_578)), new Vector2(-10 + 2 * k, -2));
                        animal.tag = "ExtraOptionsOS";
                        animal.GetComponent<AudioSource>().clip = Scene.Clip(clips[k], 1);
                    }
                };
                break;
        }
    }
}
