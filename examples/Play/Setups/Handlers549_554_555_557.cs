using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The games' own tapped handlers: games 549, 554, 555 and 557.</summary>
public partial class GameSetup
{
    partial void ConfigureHandlers549_554_555_557(string id)
    {
        var earlier = Dress;
        switch (id)
        {
            case "549":
                // The intro's green button skips ahead while the intro plays: to its second part, then to its end.
                // Two obstacles, their colliders opened by the question; a brief tap on one plays its own hint,
                // a segment that ends in PromptFinished. Keys reach both (ExtraOptionsDD, the tag the keyboard script
                // hands to their scripts): the button in the intro's list.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Games.Game_549.Game_549.ChallengeController_Game549_Override)s.Controller;
                    var button = s.Make("GreenButton", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Games.Game_Game_9.GreenButtonManager_Game549));
                    button.tag = "ExtraOptionsDD";
                    Scene.Place(button, new Vector2(-6, 0));
                    Scene.Set(button.GetComponent<Games.Game_Game_9.GreenButtonManager_Game549>(), "introGreenBtnJumpTime", new List<double> { 0.5, 1 });
                    Scene.Set(button.GetComponent<Games.Game_Game_9.GreenButtonManager_Game549>(), "greenBtnTapAudio", Scene.Clip("GreenButtonTap", 0.5f));
                    Moves.Add(new Move { Item = button, When = () => s.GameController.CurrentChallengeId == 0 && !s.TimeLine.isTimelinePaused });
                    float hint = cc.ChallengeInfoHolder[0].ChallangeData.ChallangeStartTime + 17;
                    Scene.Set(cc, "gameObstacle", Obstacles<Games.Game_549.Game_549.ObstacleInteractionManager_Game549>(s, "ExtraOptionsDD", i => hint + i));
                    for (int i = 0; i < 2; i++)
                        s.Director.AddSignal(hint + i + 0.5, cc.PromptFinished);
                    Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                    KeysReach(s, 0, button);
                };
                break;
            case "554":
                // Two obstacles, their colliders opened by the question; a brief tap on one replays the prompt.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    float prompt = s.Controller.ChallengeInfoHolder[0].ChallangeData.ChallangePromptTime;
                    Scene.Set(s.Controller, "gameObstacle", Obstacles<Game_554_ObstacleManager>(s, "ExtraOptionsOS", i => prompt));
                    if (s.Keyboard != null)
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                };
                break;
            case "555":
                // A star beside the board: a tap while input is open plays its segment (at 5 s, ending in PromptFinished).
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var star = s.Tappable(s.Make("Star", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Game_555StarInteraction)), new Vector2(-6, 2));
                    star.tag = "ExtraOptionsOS";
                    Scene.Set(star.GetComponent<Game_555StarInteraction>(), "JumpTime", 5f);
                    s.Director.AddSignal(5.5, s.Controller.PromptFinished);
                    if (s.Keyboard != null)
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                };
                break;
            case "557":
                // The scene's button, pressed once a challenge: each press shows the reward and plays the next of its
                // segments (one a challenge, after its auto-complete part, ending in PromptFinished); its collider rests 2 s.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var button = s.Make("Button", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Game_557_InteractionManager));
                    button.tag = "ExtraOptionsOS";
                    var im = button.GetComponent<Game_557_InteractionManager>();
                    Scene.Set(im, "interactionButtonCollider", button.GetComponent<Collider2D>());
                    var times = s.Controller.ChallengeInfoHolder.Select(c => (double)c.ChallangeData.ChallangeStartTime + 17).ToList();
                    Scene.Set(im, "skipButtonUpTime", times);
                    Scene.Place(button, new Vector2(-6, 0));
                    foreach (var time in times)
                    {
                        Extras.Add(button);
                        s.Director.AddSignal(time + 0.5, s.Controller.PromptFinished);
                    }
                    if (s.Keyboard != null)
                        for (int c = 1; c < s.Keyboard.currentChallenge.Count - 1; c++)
                            KeysReach(s, c, button);
                };
                break;
        }
    }

    /// <summary>Two obstacles below the board, their colliders off until the question opens them; the player taps the first.</summary>
    static List<GameObject> Obstacles<T>(Scene s, string tag, System.Func<int, float> hintTime) where T : MonoBehaviour
    {
        var obstacles = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            var obstacle = s.Make("Obstacle" + i, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(T));
            obstacle.tag = tag;
            obstacle.GetComponent<Collider2D>().enabled = false;
            Scene.Place(obstacle, new Vector2(-6 + 3 * i, -6));
            Scene.Set(obstacle.GetComponent<T>(), "audioTineOnTineline", (double)hintTime(i));
            obstacles.Add(obstacle);
        }
        s.Setup.Extras.Add(obstacles[0]);
        return obstacles;
    }
}
