// JOBS 8 through the start for FlappyHorn, Pterodactyl, Ostrich, ChickMinion, CuckooClock,
// RubberChicken, Origami, MutantVine, Balloon, Puppet and SportCar: each creature, unlocked and
// selected, starts a run on the run's fixed level, gets its input, moves and reacts as its movement
// and collision policy say (where `screen` puts it, its sounds) and its run ends by its rules (the
// cause sent with LEVEL_END). Three classes by the way the creature is played.
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public abstract class PlayedCreature
{
    /// <summary>A run with the creature: play from child selection, the loading tap, then the commands.</summary>
    protected static string Play(string id, params string[] commands)
    {
        using var game = new GameProcess(0, unlocked: new[] { id });
        return game.Run(new[] { "wait 8", "click GoToChildSelectionButton", "wait 2", "click PlayButton", "wait 3", "tap 900 500" }
            .Concat(commands).ToArray());
    }

    /// <summary>Where each `screen` saw the creature, in level units.</summary>
    protected static (float x, float y)[] Places(string output)
    {
        return Regex.Matches(output, @"creature \w+ at \((-?[\d.]+), (-?[\d.]+)\)")
            .Select(m => (Number(m.Groups[1].Value), Number(m.Groups[2].Value))).ToArray();
    }

    /// <summary>The run played these effects and its LEVEL_END analytics event gave this cause.</summary>
    protected static void Ends(string output, string cause, params string[] effects)
    {
        foreach (string effect in effects) Assert.Contains("Audio: play " + effect, output);
        Assert.Equal(cause, Regex.Match(output, "EndGameRun .*Cause Death=([^,]+),").Groups[1].Value);
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}

/// <summary>Birds played by taps and holds.</summary>
public class CreaturesC1Tests : PlayedCreature
{
    [Fact]
    public void TheFlappyHornFlapsUpWhileHeldFallsWhenLetGoAndDiesOnAWall()
    {
        string output = Play("FlappyHorn", "screen", "down 900 500", "wait 0.4", "screen", "up", "wait 3", "screen", "wait 60");

        var at = Places(output);
        Assert.True(at[1].y > at[0].y + 3 && at[2].y < 2, output);
        Ends(output, "Item (Wall)", "FlappyHornFlap");
    }

    [Fact]
    public void ThePterodactylDivesWhileHeldAndClimbsWhenLetGo()
    {
        string output = Play("Pterodactyl", "screen", "down 900 500", "wait 1.5", "screen", "up", "wait 3", "screen", "wait 60");

        var at = Places(output);
        Assert.True(at[1].y < at[0].y - 8 && at[2].y > at[1].y + 15, output);
        Assert.InRange(at[1].x - at[0].x, 14, 16);
        Ends(output, "Squeezed");
    }

    [Fact]
    public void TheOstrichJumpsFromTheFloorAndGlidesLevelWhenTouchedFalling()
    {
        string output = Play("Ostrich", "screen", "down 900 500", "wait 0.4", "screen", "up", "wait 0.5",
            "down 900 500", "wait 0.1", "screen", "wait 0.4", "screen", "up", "wait 60");

        var at = Places(output);
        Assert.True(at[1].y > at[0].y + 5, output);
        Assert.True(at[2].y > 4 && at[3].y == at[2].y && at[3].x > at[2].x + 3, output);
        Ends(output, "Squeezed");
    }

    [Fact]
    public void TheChickMinionsFlapOnTapsAndLoseAChickAtEachHitTillNoneIsLeft()
    {
        string output = Play("ChickMinion", "screen", "tap 900 500", "wait 0.3", "tap 900 500", "wait 0.3", "screen", "wait 30");

        var at = Places(output);
        Assert.True(at[1].y > at[0].y + 2, output);
        Assert.Equal(4, Regex.Matches(output, "Puf!").Count);
        Ends(output, "Item (Ground)", "MiniCloneFlap");
    }
}

/// <summary>Creatures thrown, shot or blown ahead.</summary>
public class CreaturesC1ThrowTests : PlayedCreature
{
    [Fact]
    public void TheCuckooClockShootsOnTheSecondTouchTurboLiftsItAndItDiesWhenItStops()
    {
        string output = Play("CuckooClock", "screen", "tap 900 500", "wait 0.6", "tap 900 500", "wait 1.2", "screen",
            "down 900 500", "wait 1.5", "screen", "up", "wait 30");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 8 && at[2].y > at[1].y + 2, output);
        Ends(output, "Other", "CuckooLaunch", "CuckooFlames (loop");
    }

    [Fact]
    public void TheRubberChickenStretchesWhileDraggedAndFliesWhenLetGo()
    {
        string output = Play("RubberChicken", "screen", "down 700 100", "move 800 200", "move 900 300", "wait 0.3", "screen",
            "up", "wait 1", "screen", "wait 60");

        var at = Places(output);
        Assert.Equal(at[0], at[1]);
        Assert.True(at[2].x > at[1].x + 15 && at[2].y > at[1].y + 8, output);
        Ends(output, "Squeezed", "RubberChickenStretch", "RubberChickenLaunch");
    }

    [Fact]
    public void TheOrigamiIsBlownAlongASwipeAndTheFloorEndsItsRun()
    {
        string output = Play("Origami", "screen", "down 800 500", "move 900 560", "move 1000 620", "up", "wait 1", "screen", "wait 30");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 10 && at[1].y > at[0].y + 4, output);
        Ends(output, "Item (Ground)", "OrigamiWindBlow");
    }

    /// <summary>The last tap sends the flower to the sky: it is still out when the camera's edge ends the run.</summary>
    [Fact]
    public void TheMutantVineWhipsToTheFloorItTapsAndDiesWhenTheCameraCatchesIt()
    {
        string output = Play("MutantVine", "screen", "tap 1500 10", "wait 2", "screen", "wait 7.2", "tap 100 1000", "wait 10");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 25 && at[1].y == 0, output);
        Ends(output, "Item (CameraCollision)", "VineWhip");
    }
}

/// <summary>Creatures steered by a held finger; Puppet and SportCar pull through joints, which do not solve here.</summary>
public class CreaturesC1SteerTests : PlayedCreature
{
    [Fact]
    public void TheBalloonIsPulledTowardTheFingerAndPopsOnTheCamerasEdge()
    {
        string output = Play("Balloon", "screen", "down 1300 900", "wait 1", "screen", "up", "wait 30");

        var at = Places(output);
        Assert.True(at[1].x > at[0].x + 8 && at[1].y > at[0].y + 1, output);
        Ends(output, "Item (CameraCollision)", "BalloonOnDown");
    }

    [Fact]
    public void ThePuppetFallsDespiteTheFingerAndTheCameraPushesItIntoAWall()
    {
        string output = Play("Puppet", "screen", "down 900 900", "wait 2", "screen", "move 1500 600", "wait 2", "screen", "up", "wait 40");

        var at = Places(output);
        Assert.True(at[1].y < 3 && at[2].x > at[1].x + 10, output);
        Ends(output, "Squeezed");
    }

    [Fact]
    public void TheSportCarStaysOnTheFloorAsItsMotorsRunAndTheCameraPushesItIntoAWall()
    {
        string output = Play("SportCar", "screen", "down 1800 300", "wait 3", "screen", "up", "wait 40");

        var at = Places(output);
        Assert.Equal(at[0].y, at[1].y);
        Ends(output, "Squeezed");
    }
}
