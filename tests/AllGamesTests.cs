/*
 * Plays every ChallengeController subclass in the game assembly, in name order, by pointer, and
 * checks that each game ends, records every challenge and leaves the list of only-skipped
 * challenges empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

public class AllGamesTests
{
    /// <summary>Every game: each controller.</summary>
    public static IEnumerable<object[]> Games() =>
        Scene.Games.GetTypes().Where(t => t.IsSubclassOf(typeof(ChallengeController))).Select(t => t.Name)
            .OrderBy(n => n).Select(n => new object[] { n });

    [Theory]
    [MemberData(nameof(Games))]
    public void PlaysByPointer(string game)
    {
        // Each case gets a new empty data folder, so one game's saved files never reach the next.
        Host.PersistentDataPath = Directory.CreateTempSubdirectory("games-").FullName;
        var result = Player.Play(game, false, TextWriter.Null, 200);

        Assert.True(result.Finished, game + " did not end");
        // On failure, the message lists the ids that were recorded, so a missing challenge shows
        // as a gap.
        Assert.True(result.EachChallengeRecorded, string.Join(",", result.Records.Select(r => r.ChallengeId)));
        Assert.Empty(result.OnlySkipped);
    }
}
