// JOBS 8 through the start for Mammoth, AncientGod, WoodenStatue, CuteRex, Nautilus, Astronaut,
// WheelwayRider, HornRocket, UFO and CoinEater: each creature, unlocked and selected, starts a run
// on the run's fixed level, gets its input, moves and reacts as its movement and collision policy
// say (seen in where `screen` puts it, its sounds and shakes) and its run ends by its rules (the
// cause sent with LEVEL_END). Three classes, so the three groups run side by side.
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

static class CreatureRun
{
    /// <summary>A run with the creature: play from child selection, the loading tap, then the commands.</summary>
    public static string Play(string id, params string[] commands)
    {
        using var game = new GameProcess(0, unlocked: new[] { id });
        return game.Run(new[] { "wait 8", "click GoToChildSelectionButton", "wait 2", "click PlayButton", "wait 3", "tap 900 500" }
            .Concat(commands).ToArray());
    }

    /// <summary>Where each `screen` saw the creature, in level units.</summary>
    public static (float x, float y)[] Places(string output)
    {
        return Regex.Matches(output, @"creature \w+ at \((-?[\d.]+), (-?[\d.]+)\)")
            .Select(m => (Number(m.Groups[1].Value), Number(m.Groups[2].Value))).ToArray();
    }

    /// <summary>The cause the run's LEVEL_END analytics event gave.</summary>
    public static string End(string output) { return Regex.Match(output, "EndGameRun .*Cause Death=([^,]+),").Groups[1].Value; }

    public static string[] Swipe(int x, int y, int dx, int dy)
    {
        return new[] { $"down {x} {y}", $"move {x + dx / 2} {y + dy / 2}", $"move {x + dx} {y + dy}", "up" };
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}

/// <summary>Creatures that go on their own.</summary>
public class CreaturesC3Tests
{
    [Fact]
    public void TheMammothHopsAheadBreakingWallsTillAShutDoorEndsItsRun()
    {
        string output = CreatureRun.Play("Mammoth", "screen", "wait 2", "screen", "wait 110");

        var at = CreatureRun.Places(output);
        Assert.True(at[1].x > at[0].x + 10, output);
        Assert.Contains("Audio: play DemolishWall", output);
        Assert.Equal("Item (Door)", CreatureRun.End(output));
    }

    [Fact]
    public void TheAncientGodBreaksWallsAndMinesUnharmedTillItWins()
    {
        string[] stir = Enumerable.Range(1, 10).SelectMany(i => new[] { "move 1000 " + (300 + 60 * i), "wait 0.1" }).ToArray();
        string output = CreatureRun.Play("AncientGod", stir.Prepend("down 1000 300").Append("up").Append("wait 270").ToArray());

        Assert.Contains("Audio: play DemolishWall", output);
        Assert.Contains("Audio: play Bomb", output);
        Assert.Contains("Audio: play OpenDoor", output);
        Assert.Equal("Win", CreatureRun.End(output));
    }

    [Fact]
    public void TheCuteRexRunsAndJumpsByItselfABiteChangesNothingAndTheCameraSqueezesIt()
    {
        string[] watch = Enumerable.Repeat(new[] { "screen", "wait 0.4" }, 10).SelectMany(c => c).ToArray();
        string output = CreatureRun.Play("CuteRex", watch.Concat(new[] { "tap 1500 900", "screen", "wait 40" }).ToArray());

        var at = CreatureRun.Places(output);
        Assert.InRange(at[10].x - at[0].x, 38, 44);
        Assert.Equal(1.5f, at[0].y);
        Assert.True(at.Max(p => p.y) > 10, output);
        Assert.Equal("Squeezed", CreatureRun.End(output));
    }
}

/// <summary>Creatures played by touching the screen.</summary>
public class CreaturesC3TouchTests
{
    [Fact]
    public void TheWoodenStatueTeleportsWhereTheFingerLifts()
    {
        string output = CreatureRun.Play("WoodenStatue", "screen", "down 1500 300", "wait 0.5", "up", "wait 1", "screen", "wait 40");

        var at = CreatureRun.Places(output);
        Assert.Contains("Audio: play WanyudoRepel (loop", output);
        Assert.Contains("Audio: play StatueTeleport", output);
        Assert.True(at[1].x > at[0].x + 30, output);
        Assert.Equal("Squeezed", CreatureRun.End(output));
    }

    [Fact]
    public void TheNautilusTurnsTowardATapAndDashes()
    {
        string output = CreatureRun.Play("Nautilus", "screen", "tap 1800 100", "wait 1", "screen", "wait 40");

        var at = CreatureRun.Places(output);
        Assert.True(at[1].x > at[0].x + 10 && at[1].y < at[0].y - 5, output);
        Assert.Equal("Squeezed", CreatureRun.End(output));
    }

    [Fact]
    public void TheUfoFliesTowardTheHeldFinger()
    {
        string output = CreatureRun.Play("UFO", "screen", "down 1800 1000", "wait 2", "screen", "up", "wait 30");

        var at = CreatureRun.Places(output);
        Assert.Contains("Audio: play UFOFlight (loop", output);
        Assert.True(at[1].x > at[0].x + 40 && at[1].y > at[0].y + 10, output);
        Assert.Equal("Squeezed", CreatureRun.End(output));
    }

    [Fact]
    public void TheHornRocketChargesLaunchesDropsAStageAndEndsOnTheGround()
    {
        string[] charge = Enumerable.Repeat("click LaunchButton", 15).ToArray();
        string output = CreatureRun.Play("HornRocket", charge.Prepend("screen")
            .Concat(new[] { "wait 5.4", "screen", "tap 900 500", "wait 5" }).ToArray());

        Assert.Contains("text Countdown: 3", output);
        Assert.Contains("Audio: play RocketLaunch", output);
        var at = CreatureRun.Places(output);
        Assert.True(at[1].x > 80 && at[1].y > 20, output);
        Assert.Contains("image PhaseButton", output.Substring(output.LastIndexOf("> screen")));
        Assert.Contains("Audio: play RocketPhase (volume 1)\nSmall shake", output);
        Assert.Equal("Item (Ground)", CreatureRun.End(output));
    }
}

/// <summary>Creatures played by swipes and tilt.</summary>
public class CreaturesC3GestureTests
{
    [Fact]
    public void TheCoinEaterTurnsTheWayItIsSwiped()
    {
        string output = CreatureRun.Play("CoinEater", CreatureRun.Swipe(900, 500, 0, 200)
            .Prepend("screen").Concat(new[] { "wait 1", "screen", "wait 30" }).ToArray());

        var at = CreatureRun.Places(output);
        Assert.True(at[1].y > at[0].y + 8, output);
        Assert.Equal("Squeezed", CreatureRun.End(output));
    }

    [Fact]
    public void TheWheelwayRiderJumpsOnAnUpwardSwipe()
    {
        string output = CreatureRun.Play("WheelwayRider", new[] { "screen", "down 1500 300", "wait 1", "up", "screen" }
            .Concat(CreatureRun.Swipe(900, 300, 0, 400)).Concat(new[] { "wait 1", "screen", "wait 30" }).ToArray());

        var at = CreatureRun.Places(output);
        Assert.True(at[2].y > at[1].y + 5, output);
        Assert.Equal("Squeezed", CreatureRun.End(output));
    }

    [Fact]
    public void TheAstronautFloatsTheWayTheDeviceTilts()
    {
        string output = CreatureRun.Play("Astronaut", "screen", "tilt 0 1 0", "wait 1.5", "screen", "tilt 0 -1 0", "wait 2.5", "screen", "wait 30");

        var at = CreatureRun.Places(output);
        Assert.True(at[1].y > 30 && at[2].y < 5, output);
        Assert.Equal("Squeezed", CreatureRun.End(output));
    }
}
