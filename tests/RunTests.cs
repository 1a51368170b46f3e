// JOBS 6, 7, 9 and 10 through the start, with the Lizard on the run's fixed level: loading a run,
// a run the shut first door ends, a won run, the pause popup, and the end-run popup's video and
// retry. The player's saved data (the Lizard unlocked and selected, 150 coins, a coins record of
// 500) is written before launch.
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using MixyCreeps;
using Xunit;
using static GameProcess;

public class RunTests
{
    /// <summary>The player whose saved data the header gives.</summary>
    private static GameProcess Player()
    {
        return new GameProcess(150, new[] { "Fantasy" }, new[] { "Lizard" }, new object[] { new { id = "Lizard", coins = 500, distance = 10, stars = 0 } });
    }

    /// <summary>From child selection, where the player opens: play, then the commands.</summary>
    private static string Play(GameProcess game, params string[] commands)
    {
        return game.Run(new[] { "wait 8", "click PlayButton", "wait 3" }.Concat(commands).ToArray());
    }

    /// <summary>The finger down ahead of the Lizard, moved up and down so the laser sweeps, 2.3 s a sweep.</summary>
    private static string[] Sweep(int sweeps)
    {
        int[] heights = Enumerable.Range(0, 20).Select(i => 540 + 108 * (i <= 5 ? i : i <= 15 ? 10 - i : i - 20)).ToArray();
        return new[] { "down 1000 540" }.Concat(Enumerable.Repeat(heights, sweeps)
            .SelectMany(sweep => sweep.SelectMany(y => new[] { "move 1000 " + y, "wait 0.1" }))).ToArray();
    }

    private static JsonElement Saved(GameProcess game, string field)
    {
        return JsonDocument.Parse(File.ReadAllText(Path.Combine(game.DataPath, "local.json"))).RootElement.GetProperty(field);
    }

    private static void Shows(string screen, params string[] lines)
    {
        foreach (string line in lines)
            Assert.Contains(line, screen);
    }

    [Fact]
    public void LoadingARunShowsTheTutorialThenATapStartsTheLizardUnderItsCamera()
    {
        using var game = Player();
        string output = Play(game, "screen", "click PauseButton", "click ContinueButton", "wait 1", "screen", "tap 900 500", "wait 5", "screen");

        string loading = ScreenAfter(output, "click PlayButton");
        Shows(loading, "scene groups: loading, run\n", "text TutorialText: Hold to fire the laser and break the walls ahead.",
            "text TapToStartText: Tap to start");
        // A button's press is the button's alone: it does not start the run.
        Shows(ScreenAfter(output, "click ContinueButton"), "scene groups: loading, run\n", "text TapToStartText: Tap to start");
        Assert.DoesNotContain("LoadingText", loading);
        // 60 units on, the Lizard is still in the view: the camera scrolls with it.
        Shows(ScreenAfter(output, "wait 5"), "scene groups: run\n", "sprite Lizard: Lizard", "bar ProgressBar: 2.");
        Assert.Contains("Audio: play RunMusic", output);
    }

    [Fact]
    public void TheShutFirstDoorEndsTheRunAndOnlyBetterRecordsAreKept()
    {
        using var game = Player();
        string output = Play(game, "tap 900 500", "wait 0.5", "down 1900 555", "wait 58", "screen",
            "click GoToChildSelectionButton", "wait 3", "screen");

        // The straight laser misses the first key: the door at chunk 10 stays shut and kills.
        Shows(output, "Cause Death=Item (Door)", "Chunk=9.9", "Audio: play EndMusicDie");
        string popup = ScreenAfter(output, "wait 58");
        Shows(popup, "button RetryButton", "button GoToChildSelectionButton");
        Assert.DoesNotContain("PauseButton", popup);
        Assert.Equal(150, Saved(game, "coins").GetInt32());
        JsonElement record = Saved(game, "records")[0];
        Assert.Equal((500, 63, 0), (record.GetProperty("coins").GetInt32(), record.GetProperty("distance").GetInt32(), record.GetProperty("stars").GetInt32()));
        Shows(ScreenAfter(output, "click GoToChildSelectionButton"), "scene groups: mix_select\n", "button PlayButton");
    }

    [Fact]
    public void PassingTheLastDoorWinsThroughTheBigChestAndTheCoinsCountUp()
    {
        using var game = Player();
        // The run is won in the 76th sweep: a screen as the popup counts the coins up, one when it is done.
        string output = Play(game, new[] { "tap 900 500", "wait 0.5" }.Concat(Sweep(77))
            .Concat(new[] { "screen", "wait 2.3", "screen", "click GoToMixButton", "wait 3", "screen" }).ToArray());

        Assert.Contains("Cause Death=Win", output);
        float coins = Numbers(output, "EndGameRun \\{Creature ID=Lizard, Coins=(\\d+)").Single();
        Assert.True(coins > Global.BigChestValue);
        Assert.Equal(3, Regex.Matches(output, "Audio: play OpenDoor").Count);
        Assert.Contains("Audio: play EndMusicWin", output);

        string[] popup = Screens(output);
        Assert.Equal(coins, Numbers(popup[0], "text CoinCounter: (\\d+)").Single());
        Assert.InRange(Numbers(popup[0], "text TotalCoins: (\\d+)").Single(), 151, 150 + coins - 1);
        Assert.Equal(150 + coins, Numbers(popup[1], "text TotalCoins: (\\d+)").Single());
        Shows(popup[1], "image Star3: Star", "image DoorMark3: Star", "button GoToMixButton");
        Assert.Equal(150 + coins, Saved(game, "coins").GetInt32());
        Assert.Equal(3, Saved(game, "records")[0].GetProperty("stars").GetInt32());
        // Go to mix opens the mix panel, not child selection.
        Shows(ScreenAfter(output, "click GoToMixButton"), "scene groups: mix_select\n", "button MixButton");
    }

    [Fact]
    public void PauseStopsTimeTogglesSoundRestartsAndAbandonAsksFirst()
    {
        using var game = Player();
        string output = Play(game, new[] { "tap 900 500", "wait 3", "back", "screen", "wait 2", "screen",
            "click EffectsButton", "click MusicButton", "click ContinueButton", "wait 1", "screen", "pause", "resume", "screen",
            "click RestartButton", "wait 3", "screen", "tap 900 500", "wait 0.5" }.Concat(Sweep(4))
            .Concat(new[] { "up", "click PauseButton", "click AbandonButton", "screen", "click OkButton", "wait 3", "screen" }).ToArray());

        string paused = ScreenAfter(output, "back");
        Assert.Contains("button ContinueButton", paused);
        string bar = Regex.Match(paused, "bar ProgressBar: .*").Value;
        Assert.Contains(bar, ScreenAfter(output, "wait 2"));
        string resumed = ScreenAfter(output, "click ContinueButton");
        Assert.DoesNotContain("ContinueButton", resumed);
        Assert.DoesNotContain(bar, resumed);
        Assert.Contains("button ContinueButton", ScreenAfter(output, "resume"));
        // The music toggled in the popup reaches the run music, paused behind it.
        Assert.Contains("Audio: resume RunMusic (volume 1, muted)", output);

        Assert.Contains("text TapToStartText: Tap to start", ScreenAfter(output, "click RestartButton"));
        Shows(output, "Audio: play RunMusic (volume 1, muted)", "Audio: play DemolishWall (volume 1, muted)");
        Assert.Contains("text ConfirmationText: Abandon this run?", ScreenAfter(output, "click AbandonButton"));
        Shows(ScreenAfter(output, "click OkButton"), "scene groups: mix_select\n", "button PlayButton");
    }

    [Fact]
    public void TheEndRunPopupPaysAWatchedVideoAndRetries()
    {
        using var game = Player();
        string output = Play(game, "tap 900 500", "wait 28", "screen", "click VideoButton", "wait 1", "screen",
            "click RewardOkButton", "wait 3", "screen", "click RetryButton", "wait 3", "screen", "tap 900 500", "wait 28");

        // Left idle, the Lizard is pushed by the camera's left edge against a wall.
        Assert.Contains("Cause Death=Squeezed", output);
        string popup = Screens(output)[0];
        Shows(popup, "text TotalCoins: 150", "button VideoButton");
        Assert.DoesNotContain("GoToMixButton", popup);
        Shows(output, "Analytics: Available Video", "Advertisement: video rewardedVideoZone Finished",
            "Analytics: Watch Video {Completely Watched=True}");
        Assert.Contains("text RewardText: +50", ScreenAfter(output, "click VideoButton"));
        Assert.Contains("text TotalCoins: 200", ScreenAfter(output, "click RewardOkButton"));
        Assert.Equal(200, Saved(game, "coins").GetInt32());
        Assert.Contains("text TapToStartText: Tap to start", ScreenAfter(output, "click RetryButton"));
        // The retried run adds the time since the first run's end to the played time, not all the session's again.
        float[] played = Numbers(output, "Total Played Time=([\\d.]+)"), runs = Numbers(output, "EndGameRun .*, Time=([\\d.]+)");
        Assert.InRange(played[1] - played[0], runs[1], runs[1] + 10);
    }
}
