// JOBS 8 through the start for FlappyHorn, Pterodactyl, Ostrich, ChickMinion, CuckooClock,
// RubberChicken, Origami, MutantVine, Balloon, Puppet and SportCar: each creature, unlocked and
// selected, starts a run on the run's fixed level, gets its input and moves and reacts as its
// movement and collision policy say (where `screen` puts it, its sounds). Where its own policy or
// movement ends the run, the cause sent with LEVEL_END shows it; a creature with the base policy
// ends as any other (RunTests, RunRulesTests), so its test stops once it has reacted.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static GameProcess;

/// <summary>Birds played by taps and holds.</summary>
public class CreaturesC1Tests
{
    [Fact]
    public void TheFlappyHornFlapsUpWhileHeldFallsWhenLetGoAndDiesOnAWall()
    {
        string output = PlayCreature("FlappyHorn", "screen", "down 900 500", "wait 0.4", "screen", "up", "wait 3", "screen", "wait 15");

        var at = Places(output);
        Assert.True(at[1].y > at[0].y + 3 && at[2].y < 2, output);
        Assert.Contains("Audio: play FlappyHornFlap", output);
        Assert.Equal("Item (Wall)", EndCause(output));
    }

    [Fact]
    public void ThePterodactylDivesWhileHeldAndClimbsWhenLetGo()
    {
        string output = PlayCreature("Pterodactyl", "screen", "down 900 500", "wait 1.5", "screen", "up", "wait 3", "screen");

        var at = Places(output);
        Assert.True(at[1].y < at[0].y - 8 && at[2].y > at[1].y + 15, output);
        Assert.InRange(at[1].x - at[0].x, 14, 16);
    }

    [Fact]
    public void TheOstrichJumpsFromTheFloorAndGlidesLevelWhenTouchedFalling()
    {
        string output = PlayCreature("Ostrich", "screen", "down 900 500", "wait 0.4", "screen", "up", "wait 0.5",
            "down 900 500", "wait 0.1", "screen", "wait 0.4", "screen", "up");

        var at = Places(output);
        Assert.True(at[1].y > at[0].y + 5, output);
        Assert.True(at[2].y > 4 && at[3].y == at[2].y && at[3].x > at[2].x + 3, output);
    }

    [Fact]
    public void TheChickMinionsFlapOnTapsAndLoseAChickAtEachHitTillNoneIsLeft()
    {
        string output = PlayCreature("ChickMinion", "screen", "tap 900 500", "wait 0.3", "tap 900 500", "wait 0.3", "screen", "wait 12");

        var at = Places(output);
        Assert.True(at[1].y > at[0].y + 2, output);
        Assert.Contains("Audio: play MiniCloneFlap", output);
        Assert.Equal(4, Regex.Matches(output, "Puf!").Count);
        Assert.Equal("Item (Ground)", EndCause(output));
    }
}

/// <summary>Creatures thrown, shot or blown ahead.</summary>
public class CreaturesC1ThrowTests
{
    [Fact]
    public void TheCuckooClockShootsOnTheSecondTouchTurboLiftsItAndItDiesWhenItStops()
    {
        string output = PlayCreature("CuckooClock", "screen", "tap 900 500", "wait 0.6", "tap 900 500", "wait 1.2", "screen",
            "down 900 500", "wait 1.5", "screen", "up", "wait 8");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 8 && at[2].y > at[1].y + 2, output);
        Assert.Contains("Audio: play CuckooLaunch", output);
        Assert.Contains("Audio: play CuckooFlames (loop", output);
        Assert.Equal("Other", EndCause(output));
    }

    [Fact]
    public void TheRubberChickenStretchesWhileDraggedAndFliesWhenLetGo()
    {
        string output = PlayCreature("RubberChicken", "screen", "down 700 100", "move 800 200", "move 900 300", "wait 0.3", "screen",
            "up", "wait 1", "screen");

        var at = Places(output);
        Assert.Equal(at[0], at[1]);
        Assert.True(at[2].x > at[1].x + 15 && at[2].y > at[1].y + 8, output);
        Assert.Contains("Audio: play RubberChickenStretch", output);
        Assert.Contains("Audio: play RubberChickenLaunch", output);
    }

    [Fact]
    public void TheOrigamiIsBlownAlongASwipeAndTheFloorEndsItsRun()
    {
        string output = PlayCreature("Origami", "screen", "down 800 500", "move 900 560", "move 1000 620", "up", "wait 1", "screen", "wait 10");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 10 && at[1].y > at[0].y + 4, output);
        Assert.Contains("Audio: play OrigamiWindBlow", output);
        Assert.Equal("Item (Ground)", EndCause(output));
    }

    /// <summary>The last tap sends the flower to the sky: it is still out when the camera's edge ends the run.</summary>
    [Fact]
    public void TheMutantVineWhipsToTheFloorItTapsAndDiesWhenTheCameraCatchesIt()
    {
        string output = PlayCreature("MutantVine", "screen", "tap 1500 10", "wait 2", "screen", "wait 7.2", "tap 100 1000", "wait 10");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 25 && at[1].y == 0, output);
        Assert.Contains("Audio: play VineWhip", output);
        Assert.Equal("Item (CameraCollision)", EndCause(output));
    }

    [Fact]
    public void TheMutantVineStandsOnAWallsSideWithItsFlowerGrowingBackOnTheOpenSide()
    {
        // Two whips along the floor, then one to the left side of the first low wall (x 148).
        string output = PlayCreature("MutantVine", "tap 1500 10", "wait 6", "tap 1900 10", "wait 7", "tap 1900 10", "wait 8.2",
            "tap 1878 30", "wait 2", "screen");

        var body = Places(output).Single();
        var flower = SpritePlaces(output, "Flower").Single();
        Assert.Equal(148, body.x);
        Assert.True(flower.x < body.x - 4 && flower.y == body.y, output);
    }
}

/// <summary>Creatures steered by a held finger; the Balloon's parts, the Puppet and the SportCar move through joints.</summary>
public class CreaturesC1SteerTests
{
    [Fact]
    public void TheBalloonIsPulledTowardTheFingerWithItsHeadAndBodyAndPopsOnTheCamerasEdge()
    {
        string output = PlayCreature("Balloon", "screen", "down 1300 900", "wait 1", "screen", "up", "wait 9");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 8 && at[1].y > at[0].y + 1, output);
        // The head hangs under the balloon and the body under the head, wherever the balloon goes.
        var (head, body) = (SpritePlaces(output, "Head")[1], SpritePlaces(output, "Body")[1]);
        Assert.True(System.Math.Abs(head.x - at[1].x) < 4 && head.y < at[1].y && System.Math.Abs(body.x - head.x) < 4 && body.y < head.y, output);
        Assert.Contains("Audio: play BalloonOnDown", output);
        Assert.Equal("Item (CameraCollision)", EndCause(output));
    }

    [Fact]
    public void ThePuppetIsPulledTowardTheFinger()
    {
        string output = PlayCreature("Puppet", "wait 0.5", "screen", "down 1800 900", "wait 1", "screen", "up");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 20 && at[1].y > at[0].y + 10, output);
    }

    /// <summary>Left alone, the car waits for the camera's edge; held right, the motors roll it ahead; held left, they brake it to a stop.</summary>
    [Fact]
    public void TheSportCarSpeedsUpOnTheRightAndBrakesOnTheLeft()
    {
        string output = PlayCreature("SportCar", "wait 0.5", "down 1800 300", "wait 2", "screen", "move 100 300", "wait 2", "screen", "wait 1", "screen", "up");

        var at = Places(output);
        Assert.True(at[0].x > 10 && at[2].x - at[1].x < 0.5f, output);
    }
}
