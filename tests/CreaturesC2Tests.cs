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
    [Fact]
    public void PizzaCatFliesAtTheHeightOfTheFinger()
    {
        string output = PlayCreature("PizzaCat", "down 600 1000", "wait 0.5", "screen", "move 600 300", "wait 0.5", "screen", "up");

        var cat = Places(output);
        Assert.True(cat[0].y > 25 && cat[1].y < cat[0].y - 10, output);
    }

    [Fact]
    public void PaperDragonClimbsWhileHeldAndEatsWallsItsBodyFollowing()
    {
        string output = PlayCreature("PaperDragon", "wait 0.5", "screen", "down 1500 900", "wait 1", "screen", "up", "wait 3", "screen", "wait 15");

        Assert.Contains("Audio: play DragonTurn", output);
        var head = Places(output);
        Assert.True(head[1].y > head[0].y + 3, output);
        // The last segment, built 10 units behind the head, follows it: far from where it began, close behind the head.
        var tail = SpritePlaces(output, "Segment4");
        Assert.True(tail[2].x > tail[0].x + 20 && head[2].x - tail[2].x < 25, output);
        Assert.Contains("Audio: play DemolishWall", output);
    }

    [Fact]
    public void SkateboarderRollsOnItsWheelsAndLeansWhenTheFingerSlides()
    {
        string output = PlayCreature("Skateboarder", "wait 0.5", "screen", "down 900 500", "move 1300 500", "wait 0.5", "screen", "up", "wait 1", "screen");

        var board = Places(output);
        var (back, front) = (SpritePlaces(output, "BackWheel")[1], SpritePlaces(output, "FrontWheel")[1]);
        // Leaning forward lifts the back wheel; the board stays on both, over their middle.
        Assert.True(back.y > front.y + 0.3f && front.x - back.x > 3, output);
        Assert.True(System.Math.Abs(board[1].x - (back.x + front.x) / 2) < 1 && board[1].y > (back.y + front.y) / 2, output);
        Assert.True(board[2].x > board[0].x + 3, output);
    }

    [Fact]
    public void WanyudoIsPushedAwayFromTheFinger()
    {
        string output = PlayCreature("Wanyudo", "wait 0.5", "down 700 100", "wait 0.5", "up", "wait 1", "screen");

        Assert.Contains("Audio: play WanyudoRepel (loop", output);
        Assert.True(Places(output)[0].x > 8, output);
    }

    /// <summary>The front foot dragged ahead, then the back one past it: the torso goes along on its legs.</summary>
    [Fact]
    public void MechaWalksWhereItsFeetAreDragged()
    {
        string output = PlayCreature("Mecha", "wait 0.5", "screen", "down 1140 15", "move 1400 100", "move 1600 100", "wait 0.5", "up", "wait 0.5", "screen",
            "down 780 15", "move 1200 100", "move 1800 100", "wait 0.5", "up", "wait 0.5", "screen");

        var (torso, front) = (Places(output), SpritePlaces(output, "FrontFoot"));
        Assert.True(front[1].x > front[0].x + 10 && torso[2].x > torso[0].x + 15, output);
        Assert.Contains("Audio: play MechaStep", output);
    }
}
