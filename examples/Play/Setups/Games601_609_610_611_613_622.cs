using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Scene content of games 601, 609, 610, 611, 613 and 622.</summary>
public partial class GameSetup
{
    partial void ConfigureGames601_609_610_611_613_622(string id)
    {
        switch (id)
        {
            case "601":
                // Each equation has three answer boxes; the game asks three resolved boxes a challenge.
                Correct = 3;
                Dress = s => s.AddTo<Game_601_AnimalInteractionScript>(((List<EquationBox>)Scene.Get(s.Controller, "equationBox")).SelectMany(b => b.Animals));
                break;
            case "613":
                // Three boxes a challenge; the end animation hides the animal group three challenges back.
                Correct = 3;
                Challenges = 4;
                Dress = s => s.AddTo<Game_613_AnimalInteraction>(((List<CalculationBox_Game_613>)Scene.Get(s.Controller, "equationBox")).SelectMany(b => b.Animals));
                break;
            case "609":
                // Pieces are dragged onto the tray, then the green check button (a tapped option-selection
                // object under a pulsing parent) judges them: the game's data is option selection. The
                // timeline stores the pieces' places as a challenge starts, plays the correct clip at the
                // right option's time and reopens the button after the failed prompt.
                Dress = s =>
                {
                    var cc = (Game_609_Challenge_Controller)s.Controller;
                    s.GameController.GameData.GameType = GameData.GameCategory.OptionSelection;
                    var button = s.Make("GreenButton", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Game_609_Intraction_Manager));
                    button.transform.parent = s.Make("GreenButtonPulse", typeof(Animator)).transform;
                    button.tag = "GameOptionsOS";
                    Scene.Set(button.GetComponent<Game_609_Intraction_Manager>(), "optionSelection", true);
                    Scene.Place(button, new Vector2(-6, 0));
                    cc.GreenButton = s.Setup.Finish = button;
                    Scene.Set(cc, "timeOfCorrectClip", cc.ChallengeInfoHolder.Select(c => c.OptionInfoHolder.First(o => o.InteractionOptionData.IsCorrect).InteractionOptionData.InteractionTimeOnTimeline).ToArray());
                    // A wrong piece's first place on the tray is the spare one, apart from the right pieces.
                    foreach (var o in cc.ChallengeInfoHolder.SelectMany(c => c.OptionInfoHolder).Where(o => !o.InteractionOptionData.IsCorrect))
                        o.TargetObjData = o.TargetObjData.Reverse().ToArray();
                    foreach (var data in cc.ChallengeInfoHolder.Select(c => c.ChallangeData))
                    {
                        s.Director.AddSignal(data.ChallangeStartTime + 0.5, cc.StoreLocalPos);
                        s.Director.AddSignal(data.ChallangeFailedPromptTime + 0.5, cc.IncorrectAnswerFinished);
                    }
                };
                break;
            case "610":
                // Each option's slot wiggles by its own Animator.
                Dress = s => s.AddTo<Animator>(Options(s).Select(o => o.InteractionObject.transform.parent.gameObject));
                break;
            case "611":
                // Game_611_wiggleShells are the scene's shells; the options are plain.
                Interaction = typeof(InteractionManager);
                break;
            case "622":
                // The first rounds are tapped (the four-slot drag round is challenge 5); challenge 2 has two right options.
                DragDrop = false;
                Correct = 2;
                break;
        }
    }
}
