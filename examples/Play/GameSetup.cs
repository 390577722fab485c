using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using IgniteAccessibilityOptions.ClosedCaptioning;
using UnityEngine;

/// <summary>
/// What a game's scene holds beyond the common layout: how many challenges, options and correct options, and
/// whether its options are dragged.
/// </summary>
public partial class GameSetup
{
    public int Challenges = 3;
    public int Correct = 1;
    public int Wrong = 1;
    public int Blanks = 10;
    public bool DragDrop;
    public bool Tutorial;
    /// <summary>The options' InteractionManager type where the game's own subclass sits on other objects.</summary>
    public Type Interaction;
    /// <summary>Fields of the game's controller that its scene sets.</summary>
    public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
    /// <summary>Game-specific scene content laid after the common layout.</summary>
    public Action<Scene> Dress;
    /// <summary>Objects besides the options that the player taps once each, when input first opens in a challenge: one a challenge.</summary>
    public readonly List<UnityEngine.GameObject> Extras = new List<UnityEngine.GameObject>();
    /// <summary>An object besides the options (a done button) that the player taps once a challenge when no option is left.</summary>
    public UnityEngine.GameObject Finish;

    public static GameSetup For(Type controller, string id)
    {
        var setup = new GameSetup
        {
            // A game whose controller checks drops is played by dragging.
            DragDrop = controller.GetMethod("CheckForDDCorrectAnswer", new[] { typeof(UnityEngine.GameObject), typeof(UnityEngine.GameObject), typeof(int) }).DeclaringType != typeof(ChallengeController),
        };
        switch (id)
        {
            // Challenge 1 answers tutorialId by itself: the right option.
            case "508":
            case "514":
            case "518":
            case "525":
            case "542": setup.Fields["tutorialId"] = setup.Wrong; break;
            case "504":
            case "507":
            case "532":
            case "540":
            case "545": setup.Dress = Frames; break;
            // Challenge 1 is the tutorial: it answers its option 0 itself (the demo), so that one is the right one.
            case "538": setup.Tutorial = true; setup.Dress = DemoFirst; break;
            case "598":
                setup.Correct = 4;
                setup.Dress = s => s.AddTo<Game_598_AnimalInteraction>(((IEnumerable<CalculationBox>)Scene.Get(s.Controller, "calculationBox")).SelectMany(b => b.Animals));
                break;
            case "622":
                // A tap on the book's letter page plays its prompt with captions.
                setup.Dress = s =>
                {
                    Scene.Set(s.Make("Extractor", typeof(Game_622_new_SRTController)).GetComponent<Game_622_new_SRTController>(), "extraAudiosText",
                        Enumerable.Range(1, 5).Select(i => Scene.Caption("letter" + i, "Letter " + i, "Tap the page")).ToList());
                    var page = s.Tappable(s.Make("LetterPage", typeof(BoxCollider2D), typeof(Game_622_New_BookInteraction)), new Vector2(-6, 2));
                    var book = page.GetComponent<Game_622_New_BookInteraction>();
                    Scene.Set(book, "objectType", Game_622_New_BookInteraction.ObjectType.letterPage);
                    Scene.Set(book, "promptAudio", Enumerable.Range(1, 5).Select(i => Scene.Clip("letter" + i, 1)).ToArray());
                    var bookAnimator = s.Make("Book", typeof(Animator)).GetComponent<Animator>();
                    bookAnimator.SetTrigger("Book_P1");
                    Scene.Set(book, "bookANimator", bookAnimator);
                    s.Make("Captions", typeof(SRTRenderer));
                };
                break;
            case "630":
                // A tap on a fish plays its voice with captions.
                setup.Dress = s =>
                {
                    var fish = (List<FishData>)Scene.Get(s.Controller, "FishObjects");
                    for (int i = 0; i < fish.Count; i++)
                    {
                        fish[i].FishObject.name = "Fish" + (i + 1);
                        fish[i].FishAudioClip = Scene.Clip("fish" + i, 1);
                        fish[i].FishObject.AddComponent<Game_630_FishInteraction>();
                    }
                    s.Tappable(fish[0].FishObject, new Vector2(-6, 2));
                    Scene.Set(s.Controller, "extraAudiosText", fish.Select((f, i) => Scene.Caption("fish" + i, "Fish " + (i + 1) + " says hello", "Blub")).ToList());
                    s.Make("Captions", typeof(Game_630_SrtRenderer));
                };
                break;
        }
        setup.ConfigureGames527_557_572_583_599_629(id);
        setup.ConfigureGames520_549_558_575_607_24091(id);
        setup.ConfigureGames559_576_577_596_612_24099(id);
        setup.ConfigureGames513_526_554_564_592_624(id);
        setup.ConfigureGames560_578_602_605(id);
        setup.ConfigureGames601_609_610_611_613_622(id);
        setup.ConfigureGames578_579_603_626(id);
        setup.ConfigureKeys(id);
        setup.ConfigureEnd(id);
        setup.ConfigurePhases(id);
        setup.ConfigureHandlers549_554_555_557(id);
        setup.ConfigureHandlers559_572_575_578(id);
        setup.ConfigureHandlers610_611_622_623_625(id);
        setup.ConfigureStop(id);
        return setup;
    }

    // Scene content several games share.
    static IEnumerable<OptionDataContainer> Options(Scene s) => s.Controller.ChallengeInfoHolder.SelectMany(c => c.OptionInfoHolder);

    /// <summary>Each option fades as its picture and its frame (OverrideFadingSprites[1], recoloured per challenge).</summary>
    static void Frames(Scene s)
    {
        foreach (var o in Options(s))
            o.InteractionOptionData.OverrideFadingSprites = new[] { o.InteractionObject, o.InteractionObject.transform.GetChild(0).gameObject };
    }

    /// <summary>The demo challenge's first option is its right one.</summary>
    static void DemoFirst(Scene s) => s.Controller.ChallengeInfoHolder[0].OptionInfoHolder.Reverse();

    /// <summary>A drop on a wrong target plays the challenge's wrong-answer segment.</summary>
    static void WrongDropSegments(Scene s)
    {
        foreach (var info in s.Controller.ChallengeInfoHolder)
        {
            float wrongTime = info.OptionInfoHolder.First(o => !o.InteractionOptionData.IsCorrect).InteractionOptionData.InteractionTimeOnTimeline;
            foreach (var target in info.OptionInfoHolder.SelectMany(o => o.TargetObjData).Where(t => !t.IsCorrectTarget))
                target.TargetObjIntTime = wrongTime;
        }
    }

    /// <summary>Gives the object at least count children, each with a sprite.</summary>
    static void Children(GameObject go, int count)
    {
        while (go.transform.childCount < count)
        {
            var child = new GameObject("Child" + go.transform.childCount);
            child.transform.parent = go.transform;
            child.AddComponent<SpriteRenderer>().sprite = new Sprite();
        }
    }

    // Each group of games lays its own scene content in a file of its own under Setups/.
    partial void ConfigureGames527_557_572_583_599_629(string id);
    partial void ConfigureGames520_549_558_575_607_24091(string id);
    partial void ConfigureGames559_576_577_596_612_24099(string id);
    partial void ConfigureGames513_526_554_564_592_624(string id);
    partial void ConfigureGames560_578_602_605(string id);
    partial void ConfigureGames601_609_610_611_613_622(string id);
    partial void ConfigureGames578_579_603_626(string id);
    partial void ConfigureKeys(string id);
    partial void ConfigureEnd(string id);
    partial void ConfigurePhases(string id);
    partial void ConfigureHandlers549_554_555_557(string id);
    partial void ConfigureHandlers559_572_575_578(string id);
    partial void ConfigureHandlers610_611_622_623_625(string id);
    partial void ConfigureStop(string id);

    public static string GameId(string name) => Regex.Match(name, @"\d{3,5}").Value;

    /// <summary>
    /// The game's keyboard script: its own, or for games IGN_24091 and IGN_24099 the scripts filed as 548 and 556,
    /// whose only game-specific lines call these games' InteractionManagers.
    /// </summary>
    public static Type KeyboardScript(string id) =>
        Sibling(id == "24091" ? "548" : id == "24099" ? "556" : id, typeof(KeyboardAccessibilityManagerGenericScript));

    /// <summary>The game's own subclass of a framework base, found by the game id in its name.</summary>
    public static Type Sibling(string id, Type baseType)
    {
        if (id == "")
            return null;
        return Scene.Games.GetTypes()
            .Where(t => baseType.IsAssignableFrom(t) && t != baseType && GameId(t.Name) == id)
            .OrderBy(t => t.Name.Length)
            .FirstOrDefault();
    }
}
