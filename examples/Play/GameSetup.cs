using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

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
    /// <summary>Fields of the game's controller that its scene sets.</summary>
    public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
    /// <summary>Game-specific scene content laid after the common layout.</summary>
    public Action<Scene> Dress;

    public static GameSetup For(Type controller, string id)
    {
        var setup = new GameSetup
        {
            // A game whose controller checks drops is played by dragging.
            DragDrop = controller.GetMethod("CheckForDDCorrectAnswer", new[] { typeof(UnityEngine.GameObject), typeof(UnityEngine.GameObject), typeof(int) }).DeclaringType != typeof(ChallengeController),
        };
        switch (id)
        {
            case "514": setup.Fields["tutorialId"] = setup.Wrong; break;
            case "598":
                setup.Correct = 4;
                setup.Dress = s => s.AddTo<Game_598_AnimalInteraction>(((IEnumerable<CalculationBox>)Scene.Get(s.Controller, "calculationBox")).SelectMany(b => b.Animals));
                break;
        }
        setup.ConfigureA(id);
        setup.ConfigureB(id);
        setup.ConfigureC(id);
        setup.ConfigureD(id);
        return setup;
    }

    // Each group of games lays its own scene content in a file of its own under Setups/.
    partial void ConfigureA(string id);
    partial void ConfigureB(string id);
    partial void ConfigureC(string id);
    partial void ConfigureD(string id);

    public static string GameId(string name) => Regex.Match(name, @"\d{3,5}").Value;

    /// <summary>The game's own subclass of a framework base, found by the game id in its name.</summary>
    public static Type Sibling(string id, Type baseType)
    {
        return Scene.Games.GetTypes()
            .Where(t => baseType.IsAssignableFrom(t) && t != baseType && GameId(t.Name) == id)
            .OrderBy(t => t.Name.Length)
            .FirstOrDefault();
    }
}
