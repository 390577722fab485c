using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Scene content of games 560, 578, 602 and 605.</summary>
public partial class GameSetup
{
    partial void ConfigureGames560_578_602_605(string id)
    {
        var earlier = Dress;
        switch (id)
        {
            case "560":
                // The game's InteractionManager subclass is the end-game ball's; the options take the plain one.
                Interaction = typeof(InteractionManager);
                break;
            case "578":
                // Challenge 1 is a demo that answers option 3 itself: two wrong options, then the right one.
                // The game's InteractionManager subclass is the drag version's (Challenge_Controller_Game_578).
                Interaction = typeof(InteractionManager);
                Tutorial = true;
                Challenges = 4;
                Wrong = 2;
                break;
            case "602":
                // The question's animation event opens the options' colliders (AcceptAnswers).
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var controller = (Game_602_ChallengeController)s.Controller;
                    foreach (var info in s.Controller.ChallengeInfoHolder)
                        s.Director.AddSignal(info.ChallangeData.ChallangeStartTime + 0.9, controller.AcceptAnswers);
                };
                break;
            case "605":
                // Each challenge has a group of things to count (tapped, they sparkle); the options, grown from
                // nothing, and the counting colliders open as the question ends. The game's InteractionManager
                // subclass is the counted things'.
                Interaction = typeof(InteractionManager);
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var controller = (Game_605_ChallengeController)s.Controller;
                    s.Make("Sparkles", typeof(Game_605_SparkleManager));
                    var groups = new List<GameObject>();
                    foreach (var info in s.Controller.ChallengeInfoHolder)
                    {
                        var group = s.Make("Counting" + groups.Count);
                        for (int k = 0; k < 3; k++)
                        {
                            var thing = s.Make("Thing" + k, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Game_605_CountingObject_InteractionManager));
                            thing.tag = "ExtraOptionsOS";
                            thing.transform.parent = group.transform;
                            Scene.Place(thing, new Vector2(100 * groups.Count + 3 * k, 1));
                        }
                        s.Setup.Extras.Add(group.transform.GetChild(0).gameObject);
                        groups.Add(group);
                        s.Director.AddSignal(info.ChallangeData.ChallangeStartTime + 0.9, () =>
                        {
                            foreach (var option in info.OptionInfoHolder)
                                option.InteractionObject.transform.parent.localScale = Vector3.one;
                            controller.CountingOptionInteraction(true);
                        });
                    }
                    Scene.Set(controller, "countingObjects", groups.ToArray());
                };
                break;
        }
    }
}
