/*
 * These xUnit tests drive challenge games through a simulated host and check the records each game
 * writes, its count of successful challenges, timeline positions and sound notices. Each test
 * instance points the host's persistent data path at its own temporary directory and deletes that
 * directory afterwards, so saved records never carry over between tests. Some tests play a whole
 * game with Player.Play. Others start one with Player.Start, poll with Host.RunUntil and tap
 * objects at their positions with Host.Tap. ThreeWrongAnswers is shared by three test methods.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ChallengeTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a fresh directory named with
    /// the "games-" prefix.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory("games-").FullName;

    /// <summary>
    /// This is set before any game starts, so whatever the host saves under its persistent data
    /// path lands in this test's directory.
    /// </summary>
    public ChallengeTests() => Host.PersistentDataPath = data;

    /// <summary>
    /// The recursive delete also removes every file the game saved there.
    /// </summary>
    public void Dispose() => Directory.Delete(data, true);

    /// <summary>
    /// Returns the raw text of the save file, so a test can check what actually reached disk.
    /// </summary>
    static string Saved() => File.ReadAllText(LocalDB.FilePath);

    [Fact]
    public void TapGamePlaysToItsEndAndSavesItsRecords()
    {
        var result = Player.Play("GP_Game_514_ChallengeController", false, TextWriter.Null);

        Assert.True(result.Finished);
        // Load runs before Records is read, so the checks apply to what the store loads back and
        // not only to the Play result.
        LocalDB.Load();
        var saved = LocalDB.Records;
        // Each record reads as "id:result", so challenge 1 has a single right answer while
        // challenges 2 and 3 each have a wrong pick followed by a right one.
        Assert.Equal(new[] { "1:1", "2:0", "2:1", "3:0", "3:1" }, saved.Select(r => r.ChallengeId + ":" + r.Result));
        Assert.Contains("GP_Game_514_ChallengeController", Saved());
        // Challenge 1 answers itself; the wrong picks in 2 and 3 keep them from counting.
        Assert.Equal(1, result.Successes);
    }

    [Fact]
    public void DragDropGamePlaysToItsEndAndSavesItsRecords()
    {
        var result = Player.Play("Game_598_ChallangeController", false, TextWriter.Null);

        Assert.True(result.Finished);
        LocalDB.Load();
        Assert.Equal(3 * 5, LocalDB.Records.Count);
        // The records with Option "1" are the wrong ones and all the others are right, which
        // matches the zero successes below.
        Assert.All(LocalDB.Records.Where(r => r.Option == "1"), r => Assert.Equal("0", r.Result));
        Assert.All(LocalDB.Records.Where(r => r.Option != "1"), r => Assert.Equal("1", r.Result));
        Assert.Equal(0, result.Successes);
    }

    [Fact]
    public void TutorialChallengeIsNotRecordedAndLaterIdsShiftDown()
    {
        // The adjust callback turns on Tutorial in the game settings, so the ids seen afterwards
        // must run 1 and 2 only.
        var result = Player.Play("Game_598_ChallangeController", false, TextWriter.Null, adjust: s => s.Tutorial = true);

        Assert.True(result.Finished);
        Assert.Equal(new[] { 1, 2 }, result.Records.Select(r => r.ChallengeId).Distinct());
    }

    [Fact]
    public void BriefTapOnAnObstacleReplaysThePrompt()
    {
        var scene = Player.Start("Game_554_ChallenegeController", false);
        var obstacle = UnityEngine.Object.FindObjectOfType<Game_554_ObstacleManager>().gameObject;
        // The test waits until the obstacle can actually take a tap: options are clickable, the
        // timeline is paused and the collider is enabled.
        Assert.True(Host.RunUntil(() => StaticGameValues.CanClickGameOptions && scene.TimeLine.isTimelinePaused && obstacle.GetComponent<Collider2D>().enabled, 60));
        double prompt = scene.Controller.ChallengeInfoHolder[0].ChallangeData.ChallangePromptTime;
        // The director must start away from the prompt, so the range check after the tap can pass
        // only if the tap moved it there.
        Assert.NotInRange(scene.Director.time, prompt - 1, prompt + 1);

        Host.Tap(obstacle.transform.position);

        // Game 554's obstacle reads its tap in OnMouseUpAsButton, which the engine sends before OnMouseUp.
        Assert.InRange(scene.Director.time, prompt, prompt + 0.1);
    }

    /// <summary>Challenge 2 answered wrong three times, in a game whose wrong answers carry a penalty: it is skipped, and counts no success.</summary>
    static Scene ThreeWrongAnswers(string game)
    {
        var scene = Player.Start(game, false, s => s.Wrong = 3);
        var gc = scene.GameController;
        Assert.True(Host.RunUntil(() => gc.CurrentChallengeId == 2 && StaticGameValues.CanClickGameOptions, 60));
        // The count is taken before any tap, so the check at the end shows the three wrong answers
        // added nothing.
        int successes = gc.SuccessfullCompleteChallenges;
        var options = scene.Controller.ChallengeInfoHolder[1].OptionInfoHolder;
        // The first three options of challenge 2 are tapped in turn, and after each tap the test
        // waits until options open again or the game has moved on to challenge 3.
        for (int i = 0; i < 3; i++)
        {
            Host.Tap(options[i].InteractionObject.transform.position);
            Assert.True(Host.RunUntil(() => StaticGameValues.CanClickGameOptions || gc.CurrentChallengeId == 3, 30));
        }
        Assert.True(Host.RunUntil(() => gc.CurrentChallengeId == 3, 30));
        Assert.Equal(successes, gc.SuccessfullCompleteChallenges);
        return scene;
    }

    [Fact]
    public void ThirdWrongAnswerSkipsTheChallenge()
    {
        ThreeWrongAnswers("GP_Game_514_ChallengeController");

        var records = LocalDB.Records.Where(r => r.ChallengeId == 2).Select(r => r.Result).ToArray();
        // The three wrong picks are recorded as "0" each, then an empty result marks the skip.
        Assert.Equal(new[] { "0", "0", "0", "" }, records);
    }

    [Theory]
    [InlineData("GP_Game_532_ChallengeController")]
    [InlineData("Override_GP_Game_504_ChallengeController")]
    [InlineData("Override_GP_Game_507_ChallengeController")]
    [InlineData("Override_GP_Game_540_ChallengeController")]
    [InlineData("Override_GP_Game_545_ChallengeController")]
    public void PenalisedWrongAnswersCountOnceAndTheNextChallengeStillAnswers(string game)
    {
        var scene = ThreeWrongAnswers(game);
        // The test waits until challenge 3 accepts taps before picking its correct option.
        Assert.True(Host.RunUntil(() => StaticGameValues.CanClickGameOptions, 60));

        var right = scene.Controller.ChallengeInfoHolder[2].OptionInfoHolder.First(o => o.InteractionOptionData.IsCorrect);
        Host.Tap(right.InteractionObject.transform.position);
        Assert.True(Host.RunUntil(() => LocalDB.Records.Any(r => r.ChallengeId == 3 && r.Result == "1"), 10));
    }

    [Theory]
    [InlineData("Game_588_ChallengeController")]
    [InlineData("Game_564_ChallengeController")]
    public void IdleChallengeTimesOutAfterItsPrompt(string game)
    {
        var scene = Player.Start(game, false);

        // Nothing is tapped, so the game must leave challenge 1 by itself and record exactly one
        // empty result for it.
        Assert.True(Host.RunUntil(() => scene.GameController.CurrentChallengeId == 2, 120));
        Assert.Equal(new[] { "" }, LocalDB.Records.Where(r => r.ChallengeId == 1).Select(r => r.Result));
    }

    [Fact]
    public void WrongOrderOnTheGreenButtonIsRecordedWrong()
    {
        var result = Player.Play("Game_626_ChallengeController", false, TextWriter.Null);

        // For challenge 4, the wrong order is recorded as "0" first and then the right answer as
        // "1".
        Assert.Equal(new[] { "0", "1" }, result.Records.Where(r => r.ChallengeId == 4).Select(r => r.Result));
    }

    [Theory]
    [InlineData("GP_Game_524_ChallangeController")]
    [InlineData("Override_Game_578_ChallengeController")]
    [InlineData("GP_Game_510ChallangeController")]
    public void SkippedChallengeIsNoSuccess(string game)
    {
        // All the assertions live in ThreeWrongAnswers.
        ThreeWrongAnswers(game);
    }

    [Theory]
    [InlineData("Override_GP_Game_544_ChallengeController")]
    [InlineData("GP_Game_530_ChallengeController")]
    [InlineData("GP_Game_521_ChallangeController")]
    public void ChallengeWithAWrongPickIsNoSuccess(string game)
    {
        var result = Player.Play(game, false, TextWriter.Null);

        Assert.True(result.Finished);
        Assert.Equal(0, result.Successes);
    }

    [Fact]
    public void WrongTapInEntryExitPlaysOnlyTheCorrectSound()
    {
        var scene = Player.Start("ChallengeController_Game593", false);
        // The experience set is changed before challenge 1 opens its options.
        scene.GameController.GameData.ExperianceSet = GameData.ExperianceGroup.EntryExit;
        var audio = UnityEngine.Object.FindObjectOfType<AudioManager>();
        // The clips get distinct names so the sound notices can be told apart.
        Scene.Set(audio, "correctAnswerClip", new AudioClip { name = "correct" });
        Scene.Set(audio, "wrongAnswerClip", new AudioClip { name = "wrong" });
        Assert.True(Host.RunUntil(() => scene.GameController.CurrentChallengeId == 1 && StaticGameValues.CanClickGameOptions, 60));
        var sounds = new System.Collections.Generic.List<string>();
        Host.Noticed += sounds.Add;
        try
        {
            var wrong = scene.Controller.ChallengeInfoHolder[0].OptionInfoHolder.First(o => !o.InteractionOptionData.IsCorrect);
            Host.Tap(wrong.InteractionObject.transform.position);
        }
        finally
        {
            // The handler is removed in finally, so it never outlives the tap even if Tap throws.
            Host.Noticed -= sounds.Add;
        }

        Assert.Equal(new[] { "sound correct" }, sounds.Where(n => n.StartsWith("sound ")));
    }

    [Fact]
    public void EndSequenceKicksTheBallsLeftAndEnds()
    {
        // A single challenge gets the game to its end sequence quickly.
        var scene = Player.Start("Game_560_ChallengeController", false, s => s.Challenges = 1);
        var manager = UnityEngine.Object.FindObjectOfType<Game_560_EndGameSequenceManager>();
        Assert.True(Host.RunUntil(() => scene.GameController.IsGameEnding && scene.TimeLine.isTimelinePaused, 200));

        // The leftover balls are kicked by hand, and the game must then finish within the limit.
        manager.PlayUnplayedBallAnimation();

        Assert.True(Host.RunUntil(() => scene.GameController.IsGameFinished, 30));
    }
}
