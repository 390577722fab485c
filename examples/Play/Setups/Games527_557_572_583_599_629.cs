using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Scene content of games 527, 557, 572, 583, 599 and 629.</summary>
public partial class GameSetup
{
    partial void ConfigureGames527_557_572_583_599_629(string id)
    {
        switch (id)
        {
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
                    foreach (var o in Options(s))
                        Children(o.InteractionObject, 2);
                };
                break;
            case "629":
                // A drop on a wrong shelf plays the challenge's wrong-answer segment.
                Dress = WrongDropSegments;
                break;
            case "527":
                // Challenge 1 is the tutorial: the demo round answers option 0, so challenge 1 has its right
                // option first; each option holds its round borders and the correct-answer border (child 3).
                Tutorial = true;
                Dress = s =>
                {
                    DemoFirst(s);
                    foreach (var o in Options(s))
                        Children(o.InteractionObject, 4);
                };
                break;
        }
    }
}
