using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Scene content of games 507, 518, 527, 542, 557, 572, 583, 599 and 629.</summary>
public partial class GameSetup
{
    partial void ConfigureA(string id)
    {
        switch (id)
        {
            case "518":
            case "542": Fields["tutorialId"] = Wrong; break;
            case "507":
                // Each option fades as its picture and its frame (element 1, recoloured per challenge).
                Dress = s =>
                {
                    foreach (var o in s.Controller.ChallengeInfoHolder.SelectMany(c => c.OptionInfoHolder))
                        o.InteractionOptionData.OverrideFadingSprites = new[] { o.InteractionObject, o.InteractionObject.transform.GetChild(0).gameObject };
                };
                break;
            case "557":
                // Game_557_InteractionManager is the scene's button (ExtraOptionsOS); the options are plain.
                Interaction = typeof(InteractionManager);
                Dress = s => s.AddTo<Challenges.PulseAnim>(new[] { s.Controller.gameObject });
                break;
            case "572":
                // Game_572_Intro_InteractionManager is the intro's dragged item; the options are plain.
                Interaction = typeof(InteractionManager);
                break;
            case "583":
                // One challenge of eight items to sort; the game ends after eight correct drops.
                Challenges = 1;
                Correct = 8;
                break;
            case "599":
                // Each round's flowers wiggle on a tap; each option has its glow as child 1.
                Dress = s =>
                {
                    s.AddTo<Game_599_FlowerInteraction>(((List<ExtraData>)Scene.Get(s.Controller, "extraData")).SelectMany(d => d.Flowers));
                    KidsA(OptionsA(s), 2);
                };
                break;
            case "629":
                // A drop on a wrong shelf plays the challenge's wrong-answer segment.
                Dress = s =>
                {
                    foreach (var c in s.Controller.ChallengeInfoHolder)
                        foreach (var t in c.OptionInfoHolder.SelectMany(o => o.TargetObjData).Where(t => !t.IsCorrectTarget))
                            t.TargetObjIntTime = c.OptionInfoHolder.First(o => !o.InteractionOptionData.IsCorrect).InteractionOptionData.InteractionTimeOnTimeline;
                };
                break;
            case "527":
                // The demo round answers option 0, so challenge 1 has its right option first; each option
                // holds its round borders and the correct-answer border (child 3).
                Dress = s =>
                {
                    s.Controller.ChallengeInfoHolder[0].OptionInfoHolder.Reverse();
                    KidsA(OptionsA(s), 4);
                };
                break;
        }
    }

    // Helpers of group A (the class is shared by all groups' files).
    static IEnumerable<GameObject> OptionsA(Scene s) => s.Controller.ChallengeInfoHolder.SelectMany(c => c.OptionInfoHolder).Select(o => o.InteractionObject);

    /// <summary>Gives each object at least n children.</summary>
    static void KidsA(IEnumerable<GameObject> objects, int n)
    {
        foreach (var go in objects)
            while (go.transform.childCount < n)
                new GameObject("Child" + go.transform.childCount).transform.parent = go.transform;
    }
}
