/*
 * Drives games with simulated keys. The theory plays each game that has a keyboard script to its
 * end. The facts step the player loop by hand to check what Tab skips, how a highlight border
 * draws, and how Enter picks up and drops an option. Private fields of the keyboard script are
 * read and written by name through Scene.Get and Scene.Set.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class KeyboardTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with its own empty data
    /// folder.
    /// </summary>
    public KeyboardTests() => Host.PersistentDataPath = Directory.CreateTempSubdirectory("games-").FullName;

    /// <summary>Every game with a keyboard script.</summary>
    public static IEnumerable<object[]> Games() =>
        AllGamesTests.Games().Where(g => GameSetup.KeyboardScript(GameSetup.GameId((string)g[0])) != null);

    [Theory]
    [MemberData(nameof(Games))]
    public void PlaysByKeys(string game)
    {
        var result = Player.Play(game, true, TextWriter.Null, 200);

        Assert.True(result.Finished, game + " did not end");
        Assert.True(result.EachChallengeRecorded, string.Join(",", result.Records.Select(r => r.ChallengeId)));
        Assert.Empty(result.OnlySkipped);
    }

    /// <summary>
    /// Null means nothing is highlighted, which is what the drop test expects after the second
    /// Enter.
    /// </summary>
    static GameObject Highlighted(Scene scene) => (GameObject)Scene.Get(scene.Keyboard, "tempHighlightedObject");

    static void Press(KeyCode key)
    {
        // The step that follows is what lets the keyboard script see the key in a frame; a press
        // alone changes nothing yet.
        Host.PressKey(key);
        Host.Step();
    }

    [Fact]
    public void TabSkipsUntaggedObjectsLockedOptionsAndTheHostBeforeTheIntroEnds()
    {
        // Game 618's script keeps the base skip rules.
        var scene = Player.Start("Game_618_ChallangeController", true);
        var kb = scene.Keyboard;
        var option = scene.Controller.ChallengeInfoHolder[0].OptionInfoHolder[0].InteractionObject;
        var host = scene.Keyboard.currentChallenge[0].iteration[0].currentOption;
        // One frame runs before the skip checks, so the scene is started when they are asked.
        Host.Step();

        // A true result means Tab passes over the object; an object built without a tag gives
        // true.
        Assert.True(kb.FunctionForIteration(new GameObject("Untagged")));
        // Options are still locked, which is why the option and the host below are skipped as
        // well.
        Assert.False(StaticGameValues.CanClickGameOptions);
        Assert.True(kb.FunctionForIteration(option));
        Assert.True(kb.FunctionForIteration(host));
        // Before the intro ends, Tab passes over the board to the canvas button.
        Press(KeyCode.Tab);
        Assert.Equal("SettingsButton", Highlighted(scene).name);

        // After this wait, with a limit of 60, the options are open and the timeline is paused, so
        // the same two objects stop being skipped.
        Assert.True(Host.RunUntil(() => StaticGameValues.CanClickGameOptions && scene.TimeLine.isTimelinePaused, 60));
        Assert.False(kb.FunctionForIteration(option));
        Assert.False(kb.FunctionForIteration(host));
        Press(KeyCode.Tab);
        Assert.Same(option, Highlighted(scene));
    }

    [Fact]
    public void Game520HighlightsThroughItsOwnBorder()
    {
        var scene = Player.Start("GP_Game_520_ChallengeController", true);
        // Tab is pressed only after the same wait as in the other tests, so an option is what gets
        // highlighted.
        Assert.True(Host.RunUntil(() => StaticGameValues.CanClickGameOptions && scene.TimeLine.isTimelinePaused, 60));
        Press(KeyCode.Tab);
        var option = Highlighted(scene);

        // 520's border draws ten sorting orders above the sprite, the plain one at the sprite's order.
        Assert.Equal(option.GetComponent<SpriteRenderer>().sortingOrder + 10, option.GetComponent<LineRenderer>().sortingOrder);
        // The border is shown, so the highlight really draws through the line renderer.
        Assert.True(option.GetComponent<LineRenderer>().enabled);
    }

    [Fact]
    public void EnterPicksUpTheAxesMoveWithinTheScreenAndEnterDrops()
    {
        // Game 598 drags with the base's axis handling.
        var scene = Player.Start("Game_598_ChallangeController", true);
        var option = scene.Controller.ChallengeInfoHolder[0].OptionInfoHolder[0].InteractionObject;
        Assert.True(Host.RunUntil(() => StaticGameValues.CanClickGameOptions && scene.TimeLine.isTimelinePaused, 60));
        Press(KeyCode.Tab);
        Assert.Same(option, Highlighted(scene));
        Press(KeyCode.Return);
        // The first Enter on the highlighted option starts a drag, seen in the private initDrag
        // flag.
        Assert.True((bool)Scene.Get(scene.Keyboard, "initDrag"));

        // A raised drag speed makes the run below long enough for the option to reach the top
        // edge.
        Scene.Set(scene.Keyboard, "dragSpeed", 200f);
        Vector3 start = option.transform.position;
        Host.SetAxis("Vertical", 1);
        Host.Run(2);
        Host.SetAxis("Vertical", 0);
        // Stopped with the whole option still below the top of the view.
        float top = Camera.main.transform.position.y + Camera.main.orthographicSize;
        // Vertical input moves only in y, so x stays put to three decimal places.
        Assert.Equal(start.x, option.transform.position.x, 3);
        // Centre plus half the collider height is the option's top edge; with the camera at y 0,
        // size 5 and a collider 1 high, the centre must end between 4 and 4.5.
        Assert.InRange(option.transform.position.y + option.GetComponent<Collider2D>().bounds.size.y / 2, top - 0.5f, top);

        Press(KeyCode.Return);
        // The second Enter ends the drag and also clears the highlight.
        Assert.False((bool)Scene.Get(scene.Keyboard, "initDrag"));
        Assert.Null(Highlighted(scene));
    }
}
