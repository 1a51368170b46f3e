// JOBS 8 through the start for GlassDonut, ToyHorse, PizzaCat, PaperDragon, OtakuGirl,
// CarnivorousPlant, SpaceWarrior, Skateboarder, Wanyudo and Mecha: each unlocked and chosen, a run
// started on the run's fixed level and the creature given its input; what it does shows in the
// screen's creature line (level units), its sounds and the LEVEL_END line's cause.
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class CreaturesC2Tests
{
    /// <summary>A run of the creature with the input given after the tap that starts it.</summary>
    private static string Run(string id, params string[] input)
    {
        using var game = new GameProcess(100, null, new[] { id });
        return game.Run(new[] { "wait 8", "click PlayButton", "wait 3", "tap 960 540", "wait 0.5" }.Concat(input).ToArray());
    }

    private static float[] Numbers(string output, string pattern, int group = 1)
    {
        return Regex.Matches(output, pattern).Select(m => float.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    /// <summary>Where the creature was at each screen command, x then y.</summary>
    private static (float x, float y)[] Places(string output)
    {
        const string place = @"creature \w+ at \((-?[\d.]+), (-?[\d.]+)\)";
        return Numbers(output, place).Zip(Numbers(output, place, 2)).ToArray();
    }

    private static void Ends(string output, string cause)
    {
        Assert.Single(Regex.Matches(output, "EndGameRun .*Cause Death=" + Regex.Escape(cause) + ","));
    }

    [Fact]
    public void GlassDonutJumpsOnAHeldTapAndIsSqueezedAgainstAWall()
    {
        string output = Run("GlassDonut", "down 1200 540", "wait 0.3", "up", "wait 25");

        // The donut logs the height it starts to fall from: its jump's top, well over its 2 at rest.
        Assert.InRange(Numbers(output, @"maxFallingHeight = ([\d.]+)").Max(), 8f, 36f);
        Ends(output, "Squeezed");
    }

    [Fact]
    public void ToyHorseHopsTowardTheTapAndIsSqueezed()
    {
        string output = Run("ToyHorse", "screen", "tap 1500 900", "wait 0.4", "screen", "wait 32");

        var (before, after) = (Places(output)[0], Places(output)[1]);
        Assert.True(after.x > before.x + 1 && after.y > before.y + 1, before + " -> " + after);
        Ends(output, "Squeezed");
    }

    [Fact]
    public void PizzaCatHeldByItsJointEndsTheRunOnTheCameraEdge()
    {
        string output = Run("PizzaCat", "down 1500 900", "wait 1", "screen", "up", "wait 6");

        // Joints do not pull here: the cat stays where it starts until the scrolling edge touches it.
        Assert.Equal((0f, 18f), Places(output)[0]);
        Ends(output, "Item (CameraCollision)");
    }

    [Fact]
    public void PaperDragonClimbsWhileHeldEatsWallsAndIsStoppedByTheShutDoor()
    {
        string output = Run("PaperDragon", "screen", "down 1500 900", "wait 1", "screen", "up", "wait 83");

        Assert.Contains("Audio: play DragonTurn", output);
        Assert.True(Places(output)[1].y > Places(output)[0].y + 3);
        Assert.Contains("Audio: play DemolishWall", output);
        Ends(output, "Item (Door)");
    }

    [Fact]
    public void OtakuGirlJumpsAndHerFightsKeepHerUpLongerThanAJump()
    {
        // A jump alone lands within 3.3 s; each fight ends with its animation event, so three fit.
        string output = Run("OtakuGirl", "tap 1500 900", "wait 1.5", "tap 1500 900", "wait 0.6", "tap 1500 900",
            "wait 0.6", "tap 1500 900", "wait 1", "screen", "wait 22");

        Assert.True(Places(output)[0].y > 3);
        Ends(output, "Squeezed");
    }

    [Fact]
    public void CarnivorousPlantSwingsUpAheadOnItsTentacleWhileHeld()
    {
        string output = Run("CarnivorousPlant", "down 1500 900", "wait 1.5", "screen", "up", "wait 30");

        Assert.True(Places(output)[0].x > 10 && Places(output)[0].y > 10);
        Ends(output, "Squeezed");
    }

    [Fact]
    public void SpaceWarriorRunsOnTheCeilingAfterATapAndBackOnTheFloorAfterAnother()
    {
        string output = Run("SpaceWarrior", "tap 1500 900", "wait 2.5", "screen", "tap 1500 900", "wait 3", "screen", "wait 20");

        Assert.True(Places(output)[0].y > 30 && Places(output)[1].y < 3);
        Ends(output, "Squeezed");
    }

    [Fact]
    public void SkateboarderTurnsWhenTheFingerSlidesAndItsWheelsRun()
    {
        // The wheels read their own body each physics step (issue 10): no exception.
        string output = Run("Skateboarder", "screen", "down 900 500", "move 1300 500", "wait 0.5", "screen", "up", "wait 30");

        // Turned, the board's box stands up off the floor.
        Assert.True(Places(output)[1].y > Places(output)[0].y + 1);
        Ends(output, "Squeezed");
    }

    [Fact]
    public void WanyudoIsPushedAwayFromTheFinger()
    {
        string output = Run("Wanyudo", "down 700 100", "wait 0.5", "up", "wait 1", "screen", "wait 32");

        Assert.Contains("Audio: play WanyudoRepel (loop", output);
        Assert.True(Places(output)[0].x > 15);
        Ends(output, "Squeezed");
    }

    [Fact]
    public void MechaStepsWhereTheFootIsDraggedAndDiesWithAFootOffTheScreen()
    {
        string output = Run("Mecha", "down 1500 100", "move 1700 200", "wait 0.5", "up", "wait 12");

        Assert.Contains("Audio: play MechaStep", output);
        Ends(output, "Other");
    }
}
