// JOBS 8 through the start for Mammoth, AncientGod, WoodenStatue, CuteRex, Nautilus, Astronaut,
// WheelwayRider, HornRocket, UFO and CoinEater: each creature, unlocked and selected, starts a run
// on the run's fixed level, gets its input and moves and reacts as its movement and collision
// policy say (seen in where `screen` puts it and its listed parts, its sounds and shakes). The
// wall breakers' tests stop once a wall breaks; the Horn Rocket's rule ends its run, as the
// LEVEL_END cause shows; a creature with the base policy ends as any other (RunTests,
// RunRulesTests), so its test stops once it has reacted. Each class runs beside the others.
using System.Linq;
using Xunit;
using static GameProcess;

/// <summary>Creatures that go on their own.</summary>
public class CreaturesC3Tests
{
    [Fact]
    public void TheMammothHopsAheadBreakingWalls()
    {
        string output = PlayCreature("Mammoth", "screen", "wait 2", "screen", "wait 16");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 10, output);
        // The legs hang at its hips as it hops.
        var leg = SpritePlaces(output, "Forearm")[1];
        Assert.True(System.Math.Abs(leg.x - at[1].x) < 4 && System.Math.Abs(leg.y - at[1].y) < 4, output);
        Assert.Contains("Audio: play DemolishWall", output);
    }

    /// <summary>The finger stirs the tentacles; walls break on the god, which goes on unharmed.</summary>
    [Fact]
    public void TheAncientGodBreaksWallsUnharmed()
    {
        string[] stir = Enumerable.Range(1, 10).SelectMany(i => new[] { "move 1000 " + (300 + 60 * i), "wait 0.1" }).ToArray();
        string output = PlayCreature("AncientGod", stir.Prepend("down 1000 300").Append("up").Append("wait 31").ToArray());

        Assert.Contains("Audio: play DemolishWall", output);
        Assert.Equal("", EndCause(output));
    }

    [Fact]
    public void TheCuteRexRunsAndJumpsByItselfAndATapTurnsItsHeadToBite()
    {
        string[] watch = Enumerable.Repeat(new[] { "screen", "wait 0.4" }, 10).SelectMany(c => c).ToArray();
        string output = PlayCreature("CuteRex", watch.Concat(new[] { "tap 800 1000", "wait 0.15", "screen", "wait 1", "screen" }).ToArray());

        var at = Places(output);
        Assert.InRange(at[10].x - at[0].x, 38, 44);
        Assert.Equal(1.5f, at[0].y);
        // One jump a landing: the run does not stack them up to the ceiling.
        Assert.InRange(at.Max(p => p.y), 10, 20);
        // The jaw, 1.5 over the body's centre at rest, rises as the head turns toward the finger, then comes back.
        var jaw = SpritePlaces(output, "Jaw");
        Assert.True(jaw[10].y - at[10].y > 2, output);
        Assert.InRange(jaw[11].y - at[11].y, 1.4f, 1.6f);
    }
}

/// <summary>Creatures played by touching the screen.</summary>
public class CreaturesC3TouchTests
{
    [Fact]
    public void TheWoodenStatueTeleportsWhereTheFingerLifts()
    {
        string output = PlayCreature("WoodenStatue", "screen", "down 1500 300", "wait 0.5", "up", "wait 1", "screen");

        var at = Places(output);
        Assert.Contains("Audio: play WanyudoRepel (loop", output);
        Assert.Contains("Audio: play StatueTeleport", output);
        Assert.True(at[1].x > at[0].x + 30, output);
    }

    [Fact]
    public void TheNautilusTurnsTowardATapAndDashes()
    {
        string output = PlayCreature("Nautilus", "screen", "tap 1800 100", "wait 1", "screen");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 10 && at[1].y < at[0].y - 5, output);
    }

    [Fact]
    public void TheUfoFliesTowardTheHeldFinger()
    {
        string output = PlayCreature("UFO", "screen", "down 1700 1000", "wait 2", "screen", "up");

        var at = Places(output);
        Assert.Contains("Audio: play UFOFlight (loop", output);
        Assert.True(at[1].x > at[0].x + 40 && at[1].y > at[0].y + 10, output);
    }

    [Fact]
    public void TheHornRocketChargesLaunchesDropsAStageAndEndsOnTheGround()
    {
        string[] charge = Enumerable.Repeat("click LaunchButton", 15).ToArray();
        string output = PlayCreature("HornRocket", charge.Prepend("screen")
            .Concat(new[] { "wait 5.4", "screen", "tap 900 500", "wait 5" }).ToArray());

        Assert.Contains("text Countdown: 3", output);
        Assert.Contains("Audio: play RocketLaunch", output);
        var at = Places(output);
        Assert.True(at[1].x > 80 && at[1].y > 20, output);
        Assert.Contains("image PhaseButton", LastScreen(output));
        Assert.Contains("Audio: play RocketPhase (volume 1)", output);
        Assert.Contains("Small shake", output);
        Assert.Equal("Item (Ground)", EndCause(output));
    }
}

/// <summary>Creatures played by swipes and tilt.</summary>
public class CreaturesC3GestureTests
{
    private static string[] Swipe(int x, int y, int dx, int dy)
    {
        return new[] { $"down {x} {y}", $"move {x + dx / 2} {y + dy / 2}", $"move {x + dx} {y + dy}", "up" };
    }

    [Fact]
    public void TheCoinEaterTurnsTheWayItIsSwiped()
    {
        string output = PlayCreature("CoinEater", Swipe(900, 500, 0, 200).Prepend("screen").Concat(new[] { "wait 1", "screen" }).ToArray());

        var at = Places(output);
        Assert.True(at[1].y > at[0].y + 8, output);
    }

    [Fact]
    public void TheWheelwayRiderRollsTheWayItIsHeldAndJumpsOnAnUpwardSwipe()
    {
        string output = PlayCreature("WheelwayRider", new[] { "screen", "down 300 300", "wait 1", "screen", "move 1500 300", "wait 3", "up", "screen" }
            .Concat(Swipe(900, 300, 0, 400)).Concat(new[] { "wait 1", "screen" }).ToArray());

        var at = Places(output);
        Assert.True(at[1].x < at[0].x - 2 && at[2].x > at[1].x + 5, output);
        Assert.True(at[3].y > at[2].y + 5, output);
    }

    [Fact]
    public void TheAstronautFloatsTheWayTheDeviceTilts()
    {
        string output = PlayCreature("Astronaut", "screen", "tilt 0 1 0", "wait 1.5", "screen", "tilt 0 -1 0", "wait 2.5", "screen");

        var at = Places(output);
        Assert.True(at[1].y > 30 && at[2].y < 5, output);
    }
}
