using System.Linq;
using UnityEngine;

/// <summary>End sequences with objects and input of their own: games 560, 592 and 609.</summary>
public partial class GameSetup
{
    partial void ConfigureEnd(string id)
    {
        var earlier = Dress;
        switch (id)
        {
            case "560":
                // The end segment opens the footballs; each kicked ball flies into the goal, and once all are
                // kicked the manager jumps to the end's last part.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_560_ChallengeController)s.Controller;
                    float end = s.GameController.GameData.EndGameStartTimeOnTimeline;
                    var goal = s.Make("Goal");
                    Scene.Place(goal, new Vector2(-20, 8));
                    var balls = EndObjects(s, "Football", 3, typeof(TransformAnimation), typeof(Game_560_EndGame_Ball_Interaction));
                    foreach (var ball in balls)
                    {
                        EndTaps(s, ball, 1);
                        ball.GetComponent<Collider2D>().enabled = false;
                        Scene.Set(ball.GetComponent<Game_560_EndGame_Ball_Interaction>(), "target", goal.transform);
                    }
                    var manager = s.Make("EndGameSequence", typeof(Animator), typeof(Game_560_EndGameSequenceManager)).GetComponent<Game_560_EndGameSequenceManager>();
                    Scene.Set(manager, "footBalls", balls);
                    Scene.Set(manager, "timeToJump", end + 2);
                    s.Director.AddSignal(end + 0.5, () =>
                    {
                        manager.TurnFootBallCollidersOn();
                        cc.PauseTimeline();
                        cc.ResetVerablesAfterDragDrop();
                    });
                    EndAt(s, end + 4);
                };
                break;
            case "592":
                // The end segment waits for one of two choices; each jumps to its own ending.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_592_ChallengeController)s.Controller;
                    float end = s.GameController.GameData.EndGameStartTimeOnTimeline;
                    cc.endGameObj = EndObjects(s, "EndChoice", 2, typeof(Game_592_EndGameInteractionManager));
                    EndTaps(s, cc.endGameObj[0], 1);
                    foreach (var choice in cc.endGameObj)
                        choice.transform.parent = s.Make(choice.name + "Pulse", typeof(Animator)).transform;
                    cc.endGameJumpTime = new[] { end + 2, end + 4 };
                    s.Director.AddSignal(end + 0.5, cc.PauseTimeline);
                    s.Director.AddSignal(end + 3, s.GameController.EndGameFinished);
                    EndAt(s, end + 5);
                };
                break;
            case "609":
                // The end segment shows the cookie tray and waits for 15 bites (five a cookie); the game then
                // jumps to its closing part at 614.9.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_609_Challenge_Controller)s.Controller;
                    float end = s.GameController.GameData.EndGameStartTimeOnTimeline;
                    var tray = s.Make("CookieTray");
                    var cookies = EndObjects(s, "Cookie", 3, typeof(Game_609_EndGameChallengeEatCoockies));
                    foreach (var cookie in cookies)
                    {
                        cookie.transform.parent = tray.transform;
                        Scene.Set(cookie.GetComponent<Game_609_EndGameChallengeEatCoockies>(), "sprites", Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray());
                        EndTaps(s, cookie, 5);
                    }
                    tray.SetActive(false);
                    Scene.Set(cc, "cookieTray", tray);
                    s.Director.AddSignal(end + 0.5, () =>
                    {
                        tray.SetActive(true);
                        cc.WaitForCoockiesEatChallenge();
                    });
                    EndAt(s, 615.9);
                };
                break;
        }
    }

    /// <summary>Tapped objects of the end sequence, apart from the board; by keys they are the end list.</summary>
    static GameObject[] EndObjects(Scene s, string name, int count, params System.Type[] components)
    {
        var objects = Enumerable.Range(0, count).Select(i =>
        {
            var go = s.Make(name + i, new[] { typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer) }.Concat(components).ToArray());
            go.tag = "ExtraOptionsOS";
            Scene.Place(go, new Vector2(-20 + 3 * i, -8));
            return go;
        }).ToArray();
        if (s.Keyboard != null)
        {
            Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
            EndList(s, objects);
        }
        return objects;
    }

    /// <summary>The player taps go as many times, each while the end sequence waits for it.</summary>
    static void EndTaps(Scene s, GameObject go, int times)
    {
        for (int i = 0; i < times; i++)
            s.Setup.Moves.Add(new Move { Item = go, When = () => s.GameController.IsGameEnding && !s.GameController.IsGameFinished && s.TimeLine.isTimelinePaused && go.activeInHierarchy && go.GetComponent<Collider2D>().enabled });
    }

    /// <summary>The end sequence's last part closes the game.</summary>
    static void EndAt(Scene s, double time)
    {
        s.Director.AddSignal(time, s.GameController.EndGameFinished);
        s.Director.duration = time + 1;
    }
}
