// JOBS 8 through the start for GlassDonut, ToyHorse, PizzaCat, PaperDragon, OtakuGirl,
// CarnivorousPlant, SpaceWarrior, Skateboarder, Wanyudo and Mecha: each unlocked and chosen, a run
// started on the run's fixed level and the creature given its input; what it does shows in the
// screen's creature and sprite lines (level units) and its sounds. Where its own policy or movement
// ends the run, the LEVEL_END line's cause shows it; a creature with the base policy ends as any
// other (RunTests, RunRulesTests), so its test stops once it has reacted.
using Xunit;
using static GameProcess;

/// <summary>Creatures that jump or climb.</summary>
public class CreaturesC2Tests
{
    [Fact]
    public void GlassDonutJumpsOnAHeldTap()
    {
        string output = PlayCreature("GlassDonut", "wait 0.5", "screen", "down 1200 540", "wait 0.3", "up", "wait 0.8", "screen");

        // At rest its centre is 2 over the floor; near the jump's top, over 8.
        Assert.True(Places(output)[0].y == 2 && Places(output)[1].y > 8, output);
    }

    [Fact]
    public void ToyHorseHopsTowardTheTap()
    {
        string output = PlayCreature("ToyHorse", "wait 0.5", "screen", "tap 1500 900", "wait 0.4", "screen");

        var (before, after) = (Places(output)[0], Places(output)[1]);
        Assert.True(after.x > before.x + 1 && after.y > before.y + 1, before + " -> " + after);
    }

    [Fact]
    public void OtakuGirlJumpsAndHerFightsKeepHerUpLongerThanAJump()
    {
        // A jump alone lands within 3.3 s; each fight ends with its animation event, so three fit.
        string output = PlayCreature("OtakuGirl", "wait 0.5", "tap 1500 900", "wait 1.5", "tap 1500 900", "wait 0.6", "tap 1500 900",
            "wait 0.6", "tap 1500 900", "wait 1", "screen");

        Assert.True(Places(output)[0].y > 3, output);
    }

    [Fact]
    public void CarnivorousPlantSwingsUpAheadOnItsTentacleWhileHeld()
    {
        string output = PlayCreature("CarnivorousPlant", "wait 0.5", "down 1500 900", "wait 1.5", "screen", "up");

        Assert.True(Places(output)[0].x > 10 && Places(output)[0].y > 10, output);
    }

    [Fact]
    public void SpaceWarriorRunsOnTheCeilingAfterATapAndBackOnTheFloorAfterAnother()
    {
        string output = PlayCreature("SpaceWarrior", "wait 0.5", "tap 1500 900", "wait 2.5", "screen", "tap 1500 900", "wait 3", "screen");

        Assert.True(Places(output)[0].y > 30 && Places(output)[1].y < 3, output);
    }
}

/// <summary>Creatures pushed, turned or stepped by the finger, and the flyers whose own rules end their runs.</summary>
public class CreaturesC2SteerTests
{
    /// <summary>The joint's target does not pull here: the cat stays where it starts, its eye on the finger.</summary>
    [Fact]
    public void PizzaCatLooksAtTheFingerAndTheCamerasEdgeEndsItsRun()
    {
        string output = PlayCreature("PizzaCat", "down 600 1000", "wait 0.5", "screen", "move 600 50", "wait 0.5", "screen", "up", "wait 6");

        var (cat, eye) = (Places(output), SpritePlaces(output, "Eye"));
        Assert.Equal((0f, 18f), cat[0]);
        Assert.True(eye[0].y > cat[0].y && eye[1].y < cat[1].y, output);
        Assert.Equal("Item (CameraCollision)", EndCause(output));
    }

    [Fact]
    public void PaperDragonClimbsWhileHeldAndEatsWalls()
    {
        string output = PlayCreature("PaperDragon", "wait 0.5", "screen", "down 1500 900", "wait 1", "screen", "up", "wait 18");

        Assert.Contains("Audio: play DragonTurn", output);
        Assert.True(Places(output)[1].y > Places(output)[0].y + 3, output);
        Assert.Contains("Audio: play DemolishWall", output);
    }

    [Fact]
    public void SkateboarderTurnsWhenTheFingerSlidesAndItsWheelsRun()
    {
        // The wheels read their own body each physics step (issue 10): no exception.
        string output = PlayCreature("Skateboarder", "wait 0.5", "screen", "down 900 500", "move 1300 500", "wait 0.5", "screen", "up", "wait 2");

        // Turned, the board's box stands up off the floor.
        Assert.True(Places(output)[1].y > Places(output)[0].y + 1, output);
    }

    [Fact]
    public void WanyudoIsPushedAwayFromTheFinger()
    {
        string output = PlayCreature("Wanyudo", "wait 0.5", "down 700 100", "wait 0.5", "up", "wait 1", "screen");

        Assert.Contains("Audio: play WanyudoRepel (loop", output);
        Assert.True(Places(output)[0].x > 15, output);
    }

    [Fact]
    public void MechaStepsWhereTheFootIsDraggedAndDiesWithAFootOffTheScreen()
    {
        string output = PlayCreature("Mecha", "wait 0.5", "down 1500 100", "move 1700 200", "wait 0.5", "up", "wait 12");

        Assert.Contains("Audio: play MechaStep", output);
        Assert.Equal("Other", EndCause(output));
    }
}
