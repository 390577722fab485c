/*
 * Tests captions, pauses and caching: parsing caption files, when the caption timer hands back to
 * gameplay, the stop button and the idle pause as they show in the printed log, the addressable
 * use log, and the storage estimate. Each test gets a new data folder and a reset host, and
 * Dispose deletes the folder. Played captures Console output over a whole pointer run, so tests
 * can assert the order of log lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ignite.AssetManagement;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MediaTests : IDisposable
{
    readonly string data = Directory.CreateTempSubdirectory("games-").FullName;

    public MediaTests()
    {
        Host.PersistentDataPath = data;
        Host.Reset();
    }

    public void Dispose() => Directory.Delete(data, true);

    [Fact]
    public void CaptionsParseFromFilesAndOneThatFailsIsSkipped()
    {
        var extractor = new GameObject("Captions").AddComponent<Game_624_SRT_Extractor>();
        // The middle asset is not JSON, so parsing it fails.
        extractor.ExtraAudiosText = new List<TextAsset> { Scene.Caption("a", "One"), new TextAsset("not json"), Scene.Caption("c", "Two", "Three") };

        extractor.ParseExtraOneShotAudios();

        // Two entries for three assets show the failed one is dropped, not left as a gap; the bar
        // joins one file's lines in order.
        Assert.Equal(new[] { "One", "Two|Three" }, extractor.ExtraAudioToPlayParsedSRT.Select(p => string.Join("|", p.subtitles.Select(s => s.text))));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CaptionTimerHandsBackToGameplayWhenItEndsAndNotWhenCancelled(bool cancel)
    {
        Player.Start("Game_630ChallangeController", false);
        // One frame lets the scene build the renderer before it is looked up.
        Host.Step();
        var renderer = UnityEngine.Object.FindObjectOfType<Game_630_SrtRenderer>();
        var caption = JsonUtility.FromJson<IgniteAccessibilityOptions.ClosedCaptioning.SRTParser>(Scene.Caption("fish", "Blub").text);
        // With the clock set to -1, any hand-back to gameplay leaves a value of zero or more.
        StaticGameValues.LastTouchTime = -1;

        // The clip lasts 0.4, so the caption runs out within the 0.6 run in total below.
        renderer.RenderSrtFromCode(caption, Scene.Clip("fish", 0.4f), null);
        Host.Run(0.2f);
        // The cancel flag is set halfway through, before the caption ends.
        renderer._isTextBasedCaptionCancelled = cancel;
        Host.Run(0.4f);

        // Handing back restarts the idle clock; a cancelled caption leaves it alone.
        Assert.Equal(cancel, StaticGameValues.LastTouchTime < 0);
    }

    /// <summary>What the start prints in a run by pointer, the game's own log ([CC] lines) among it.</summary>
    static List<string> Played(string game)
    {
        var log = new StringWriter();
        var old = Console.Out;
        // Redirecting Console puts the game's own output into the same writer as the player's log,
        // and finally restores it even if the play throws.
        Console.SetOut(log);
        try { Player.Play(game, false, log, 200); }
        finally { Console.SetOut(old); }
        // The split can end with an empty entry after the last newline; the searches below ignore
        // it.
        return log.ToString().Split(Environment.NewLine).ToList();
    }

    [Fact]
    public void StopButtonHoldsTheVoiceAndItsCaptionUntilPressedAgain()
    {
        var lines = Played("Game_630ChallangeController");

        // Pressed while the first fish speaks; its next caption line, due 0.5 s on, waits the 2 s for the second press.
        int stop = lines.IndexOf("Stops: sound fish0 paused");
        Assert.True(stop >= 0, string.Join("\n", lines));
        // The two lines right after the stop must be the resume and then the caption, so the
        // caption waited for the second press.
        Assert.Equal(new[] { "Resumes: sound fish0 plays on", "[CC] Blub" }, lines.Skip(stop + 1).Take(2));
    }

    [Fact]
    public void IdleGamePausesItsVoiceAndCaptionUntilATouchEnds()
    {
        var lines = Played("Game_624_ChallangeController");

        // The prefix and suffix are matched separately because the idle time sits in the middle of
        // the line.
        int idle = lines.FindIndex(l => l.StartsWith("Idle pause after") && l.EndsWith(": sound Choices paused"));
        Assert.True(idle >= 0, string.Join("\n", lines));
        // The caption line due next waits for the touch.
        int touch = lines.IndexOf("Touch resumes the game: sound Choices plays on");
        // The search starts at the idle line, so it finds the first caption after the pause.
        int caption = lines.FindIndex(idle, l => l.StartsWith("[CC]"));
        Assert.True(idle < touch && touch < caption, string.Join("\n", lines));
        Assert.Equal("[CC] this one", lines[caption]);
    }

    [Fact]
    public void UseLogReplacesByNameSortsByLoadTimeDeletesTheLeastUsedCacheAndSurvivesSaveAndLoad()
    {
        var log = new AddressableUseLog();
        log.LoadAddressableUseLog();
        // Game_601 is added twice, yet only one entry is expected, so it is replaced by name;
        // sorted by load time, January's Game_598 comes first and April's Game_630 last.
        foreach (var (name, month) in new[] { ("Game_601", 3), ("Game_598", 1), ("Game_601", 2), ("Game_630", 4) })
        {
            var adding = log.AddInAddressableLoadLog(new AddressableLoadData { name = name, lastLoadTime = new DateTime(2026, month, 1) });
            // The add sorts the log before it completes.
            Assert.True(SpinWait.SpinUntil(() => { Host.Step(); return adding.IsCompleted; }, 5000));
        }
        Assert.Equal(new[] { "Game_598", "Game_601", "Game_630" }, log.loadLog.loadlog.Select(e => e.name));

        // This is the cache folder of Game_598, the entry with the oldest load time.
        string cache = Path.Combine(data, "DownloadCache", "Game_598");
        Directory.CreateDirectory(cache);
        log.DeleteLeastUsedGames();
        Assert.False(Directory.Exists(cache));

        log.SaveLogToDisk();
        var again = new AddressableUseLog();
        again.LoadAddressableUseLog();
        // After saving and reloading, Game_598 is gone from the log as well as from the disk.
        Assert.Equal(new[] { "Game_601", "Game_630" }, again.loadLog.loadlog.Select(e => e.name));
    }

    [Fact]
    public void StorageEstimateSetsBothFlags()
    {
        // Both flags are cleared first, so the assertions show that the call itself set them.
        AddressablesManager.Instance.isBelow10GB = false;
        AddressablesManager.Instance.finishedCallbackFunction = false;

        CacheManagerWegGL.GetStorageEstimate();

        Assert.True(AddressablesManager.Instance.isBelow10GB);
        Assert.True(AddressablesManager.Instance.finishedCallbackFunction);
    }
}
