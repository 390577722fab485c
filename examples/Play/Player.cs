using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// The player's part: in each challenge one wrong option, then the right ones, by pointer or by keys, while the
/// records the game saves and its changes of challenge are printed.
/// </summary>
public class Player
{
    public class Result
    {
        public bool Finished;
        public int Successes;
        public int Challenges;
        /// <summary>The game's own count (StaticGameValues.ChallengeCount), which some games set to their number of items.</summary>
        public int GameChallenges;
        public List<LocalDB.ChallengeRecord> Records = new List<LocalDB.ChallengeRecord>();

        /// <summary>Every challenge has a record: the scene's challenges, or the game's own count of them.</summary>
        public bool EachChallengeRecorded
        {
            get
            {
                var ids = Records.Select(r => r.ChallengeId).Distinct().OrderBy(i => i).ToList();
                return ids.SequenceEqual(Enumerable.Range(1, Challenges)) || ids.SequenceEqual(Enumerable.Range(1, GameChallenges));
            }
        }

        /// <summary>Challenges whose only records are skips: the picks never reached the game's answer check.</summary>
        public IEnumerable<int> OnlySkipped => Records.GroupBy(r => r.ChallengeId).Where(g => g.All(r => r.Result == "")).Select(g => g.Key);
    }

    readonly Scene scene;
    readonly bool keyboard;
    readonly TextWriter output;
    readonly Dictionary<GameObject, int> tries = new Dictionary<GameObject, int>();
    int challengeId = -1;
    bool wrongGiven;
    int recordsSeen;
    int extrasTapped;
    int extraChallenge = -1, finishChallenge = -1;

    Player(Scene scene, bool keyboard, TextWriter output)
    {
        this.scene = scene;
        this.keyboard = keyboard;
        this.output = output;
    }

    public static Result Play(string gameClass, bool keyboard, TextWriter output, float maxSeconds = 600, Action<GameSetup> adjust = null)
    {
        Scene scene = Start(gameClass, keyboard, adjust);
        int before = LocalDB.Records.Count;
        var player = new Player(scene, keyboard, output) { recordsSeen = before };
        player.Run(maxSeconds);
        var gc = player.scene.GameController;
        var result = new Result
        {
            Finished = gc.IsGameFinished,
            Successes = gc.SuccessfullCompleteChallenges,
            // The challenges that are recorded: a tutorial first challenge is not.
            Challenges = scene.Controller.ChallengeInfoHolder.Count - (gc.GameData.IsFirstOppTutorial ? 1 : 0),
            GameChallenges = StaticGameValues.ChallengeCount - (gc.GameData.IsFirstOppTutorial ? 1 : 0),
            Records = LocalDB.Records.Skip(before).ToList(),
        };
        output.WriteLine(result.Finished
            ? $"Game over: {result.Successes} of {StaticGameValues.ChallengeCount} challenges successful"
            : $"Game stopped at {Time.time:0.00} s in challenge {gc.CurrentChallengeId}: it did not end");
        return result;
    }

    /// <summary>A new process's start: a clean loop and static state, the game's scene laid out.</summary>
    public static Scene Start(string gameClass, bool keyboard, Action<GameSetup> adjust = null)
    {
        Host.Reset();
        StaticGameValuesSnapshot.Restore();
        LocalDB.Load();
        return Scene.Build(gameClass, keyboard, adjust);
    }

    void Run(float maxSeconds)
    {
        float idleSince = 0;
        while (!scene.GameController.IsGameFinished && Time.time < maxSeconds)
        {
            Host.Step();
            Report();
            // Once a run where the scene asks: the stop button pressed and pressed again, or the game left idle.
            if (scene.Setup.StopWhen?.Invoke() == true)
            {
                scene.Setup.StopWhen = null;
                StopAndResume();
                idleSince = Time.time + 1;
                continue;
            }
            if (scene.Setup.IdleWhen?.Invoke() == true)
            {
                scene.Setup.IdleWhen = null;
                Idle();
                idleSince = Time.time + 1;
                continue;
            }
            // A done button answered by closing input may be tapped again once input reopens.
            if (!StaticGameValues.CanClickGameOptions)
                finishChallenge = -1;
            // A phase of the game's own (objects dragged or tapped once each), whenever its moment comes.
            var move = Time.time - idleSince >= 0.3f ? scene.Setup.Moves.FirstOrDefault(m => m.When()) : null;
            if (move != null)
            {
                scene.Setup.Moves.Remove(move);
                tries[move.Item] = 2;
                Use(move.Item, move.To);
                idleSince = Time.time;
                continue;
            }
            if (!StaticGameValues.CanClickGameOptions || !scene.TimeLine.isTimelinePaused || Time.time - idleSince < 0.3f)
                continue;
            if (extrasTapped < scene.Setup.Extras.Count && extraChallenge != challengeId)
            {
                extraChallenge = challengeId;
                Use(scene.Setup.Extras[extrasTapped++], null);
                idleSince = Time.time + 1.5f;
                continue;
            }
            var option = NextOption();
            if (option == null && scene.Setup.Finish != null && finishChallenge != challengeId && scene.Setup.Finish.GetComponent<Collider2D>()?.enabled != false)
            {
                finishChallenge = challengeId;
                Press(scene.Setup.Finish);
                idleSince = Time.time;
            }
            if (option == null)
                continue;
            tries[option.InteractionObject] = tries.TryGetValue(option.InteractionObject, out int n) ? n + 1 : 1;
            wrongGiven |= !option.InteractionOptionData.IsCorrect;
            Answer(option);
            idleSince = Time.time;
        }
        Report();
    }

    void Report()
    {
        var records = LocalDB.Records;
        for (; recordsSeen < records.Count; recordsSeen++)
        {
            var r = records[recordsSeen];
            string result = r.Result == "1" ? "correct" : r.Result == "0" ? "wrong" : "skipped";
            output.WriteLine($"Recorded: challenge {r.ChallengeId} {result}" + (string.IsNullOrEmpty(r.Option) ? "" : $" (option {r.Option})"));
        }
        int id = scene.GameController.CurrentChallengeId;
        if (id != challengeId)
        {
            challengeId = id;
            wrongGiven = false;
            if (id > 0)
                output.WriteLine($"Challenge {id} of {StaticGameValues.ChallengeCount}");
        }
    }

    /// <summary>First a wrong option, then the correct ones, each while it can still take input.</summary>
    OptionDataContainer NextOption()
    {
        int id = scene.GameController.CurrentChallengeId;
        if (id < 1 || id > scene.Controller.ChallengeInfoHolder.Count)
            return null;
        var usable = scene.Controller.ChallengeInfoHolder[id - 1].OptionInfoHolder
            .Where(o => o.InteractionObject.activeInHierarchy && o.InteractionObject.GetComponent<Collider2D>().enabled
                        && (!tries.TryGetValue(o.InteractionObject, out int n) || n < 2))
            .ToList();
        var pick = wrongGiven ? null : usable.FirstOrDefault(o => !o.InteractionOptionData.IsCorrect);
        pick = pick ?? usable.Where(o => o.InteractionOptionData.IsCorrect).OrderBy(o => tries.ContainsKey(o.InteractionObject)).FirstOrDefault();
        return pick;
    }

    void Answer(OptionDataContainer data)
    {
        var option = data.InteractionObject;
        Vector2 from = option.transform.position;
        output.WriteLine($"Picks option {data.InteractionOptionData.OptionId + 1} ({(data.InteractionOptionData.IsCorrect ? "right" : "wrong")})");
        // Options tagged GameOptionsDD are dragged; a drag game's tapped options (tag GameOptionsOS) are tapped.
        if (option.tag != "GameOptionsDD" && (!scene.Setup.DragDrop || option.tag == "GameOptionsOS"))
        {
            Press(option);
            return;
        }
        var target = data.TargetObjData.FirstOrDefault(t => t.IsCorrectTarget)?.TargetObject
                     ?? data.TargetObjData.FirstOrDefault()?.TargetObject;
        Drag(option, target != null ? (Vector2)target.transform.position : from + new Vector2(0, 3));
    }

    /// <summary>
    /// A tap (to null) or a drag of one of the scene's own objects, then what a player would see or hear change
    /// within 0.3 s: timeline jumps, sounds, animation triggers, the object wiggling or stopping, its collider
    /// turned off, the reward shown.
    /// </summary>
    void Use(GameObject item, Func<Vector2> to)
    {
        var seen = new List<string>();
        Action<string> notice = what => seen.Add(what);
        var collider = item.GetComponent<Collider2D>();
        bool colliderOn = collider != null && collider.enabled;
        Quaternion rotation = item.transform.rotation;
        var reward = (GameObject)Scene.Get(UnityEngine.Object.FindObjectOfType<RewardController>(), "rewardEffect");
        bool rewardShown = reward.activeSelf;
        Vector3 rewardAt = reward.transform.position;
        Host.Noticed += notice;
        if (to == null)
            Press(item);
        else
            Drag(item, to());
        bool turned = false;
        // Turning after the use is a wiggle; a rotation the use itself reset is a stop.
        Quaternion used = item.transform.rotation;
        for (int i = 0; i < 15; i++)
        {
            Host.Step();
            turned |= item.transform.rotation != used;
        }
        Host.Noticed -= notice;
        if (turned)
            seen.Add("it wiggles");
        else if (rotation != Quaternion.identity && item.transform.rotation == Quaternion.identity)
            seen.Add("it stops");
        if (colliderOn && !collider.enabled)
            seen.Add("its collider off");
        if (reward.activeSelf && (!rewardShown || reward.transform.position != rewardAt))
            seen.Add("reward");
        output.WriteLine((to == null ? "Taps " : "Drags ") + item.name + (seen.Count > 0 ? ": " + string.Join(", ", seen.Distinct()) : ""));
    }

    /// <summary>Press, move and release; by keys: Enter, the axes, Enter.</summary>
    void Drag(GameObject option, Vector2 to)
    {
        Vector2 from = option.transform.position;
        if (keyboard)
        {
            KeyTo(option, KeyCode.Return);
            DragByAxes(option, to);
            Host.PressKey(KeyCode.Return);
            Host.Step();
            // The player lets what the drop set moving settle before the next key, as the game may reset the highlight then.
            Host.RunUntil(() => !UnityEngine.Object.FindObjectsOfType<TransformAnimation>().Any(t => Scene.Get(t, "moveCoroutine") != null), 3);
            return;
        }
        Host.PointerDown(from);
        Host.Step();
        for (int i = 1; i <= 10; i++)
        {
            Host.PointerMove(Vector2.Lerp(from, to, i / 10f));
            Host.Step();
        }
        Host.PointerUp();
        Host.Step();
    }

    /// <summary>A tap, or by keys: Tab to the object, then Enter.</summary>
    void Press(GameObject go)
    {
        if (keyboard)
            KeyTo(go, KeyCode.Return);
        else
        {
            Host.Tap(go.transform.position);
            // A UI button takes the click through the scene's EventSystem.
            go.GetComponent<UnityEngine.UI.Button>()?.onClick.Invoke();
        }
    }

    /// <summary>The stop button pressed while a voice plays, a wait, and pressed again: what stood still between.</summary>
    void StopAndResume()
    {
        var voices = Playing();
        bool stopped = false, resumed = false;
        Action onStop = () => stopped = true, onResume = () => resumed = true;
        StopButtonController.stopButtonGamePauseDelegate += onStop;
        StopButtonController.stopButtonGameResumeDelegate += onResume;
        Press(scene.StopButton);
        Host.Step();
        output.WriteLine((stopped ? "Stops" : "Taps StopButton") + Sounds(voices, false));
        Host.Run(2);
        Press(scene.StopButton);
        Host.Step();
        output.WriteLine((resumed ? "Resumes" : "Taps StopButton") + Sounds(voices, true));
        StopButtonController.stopButtonGamePauseDelegate -= onStop;
        StopButtonController.stopButtonGameResumeDelegate -= onResume;
    }

    /// <summary>No input until the game's idle watch pauses it, then a touch (by keys, Tab).</summary>
    void Idle()
    {
        bool paused = false, resumed = false;
        Action onPause = () => paused = true, onResume = () => resumed = true;
        GameInactivityController.gamePauseDelegate += onPause;
        GameInactivityController.gameResumeDelegate += onResume;
        output.WriteLine("Leaves the game without input");
        float from = Time.time;
        var voices = Playing();
        for (int i = 0; i < 5000 && !paused; i++)
        {
            voices = Playing();
            Host.Step();
            Report();
        }
        output.WriteLine((paused ? $"Idle pause after {Time.time - from:0.0} s" : "No idle pause") + Sounds(voices, false));
        Host.Run(0.5f);
        if (keyboard)
        {
            Host.PressKey(KeyCode.Tab);
            Host.Step();
        }
        else
            Host.Tap(new Vector2(0, 10));
        output.WriteLine((resumed ? "Touch resumes the game" : "Touch") + Sounds(voices, true));
        GameInactivityController.gamePauseDelegate -= onPause;
        GameInactivityController.gameResumeDelegate -= onResume;
    }

    static List<AudioSource> Playing() => UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).ToList();

    /// <summary>Of the sources that were playing, those paused now, or those playing on.</summary>
    static string Sounds(List<AudioSource> voices, bool playing)
    {
        var names = voices.Where(a => a.isPlaying == playing).Select(a => "sound " + a.clip?.name + (playing ? " plays on" : " paused")).ToList();
        return names.Count > 0 ? ": " + string.Join(", ", names) : "";
    }

    /// <summary>Tab until the option is highlighted, then the key.</summary>
    void KeyTo(GameObject option, KeyCode key)
    {
        for (int i = 0; i < 40 && Highlighted() != option; i++)
        {
            Host.PressKey(KeyCode.Tab);
            Host.Step();
        }
        Host.PressKey(key);
        Host.Step();
    }

    GameObject Highlighted() => (GameObject)typeof(KeyboardAccessibilityManagerGenericScript)
        .GetField("tempHighlightedObject", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(scene.Keyboard);

    void DragByAxes(GameObject option, Vector2 to)
    {
        for (int i = 0; i < 500 && Vector2.Distance(option.transform.position, to) > 0.1f; i++)
        {
            Vector2 d = to - (Vector2)option.transform.position;
            Host.SetAxis("Horizontal", Mathf.Clamp(d.x * 10, -1, 1));
            Host.SetAxis("Vertical", Mathf.Clamp(d.y * 10, -1, 1));
            Host.Step();
        }
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
    }
}
