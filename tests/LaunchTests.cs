// JOBS 1, 11 and 17 through the start: launch shows the mix panel with the coin total and the owned
// essence cards; back on child selection asks to exit; a development build logs every event and
// draws the generated level.
using Xunit;
using static GameProcess;

public class LaunchTests
{
    [Fact]
    public void LaunchShowsTheMixPanelWithCoinsAndEssences()
    {
        using var game = new GameProcess();
        string output = game.Run("wait 8", "screen");
        string screen = LastScreen(output);

        Assert.Contains("scene groups: mix_select", screen);
        Assert.Contains("text Coins: 199", screen);
        Assert.Contains("button MixButton (off)", screen);
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(screen, "image \\w+Essence\\(Clone\\)").Count);
        Assert.Contains("Audio: play MenuMusic", output);
    }

    [Fact]
    public void BackOnChildSelectionAsksToExitNoStaysAndYesQuits()
    {
        // The No button lies over the selected, unlocked card: its press must not reach the carousel.
        using var game = new GameProcess(0, unlocked: new[] { "Lizard" });
        string output = game.Run("wait 8", "back", "wait 1", "screen", "click CancelButton", "wait 3", "screen",
            "back", "wait 1", "click OkButton", "screen");

        Assert.Contains("text ConfirmationText: Quit the game?", Screens(output)[0]);
        string stayed = ScreenAfter(output, "click CancelButton");
        Assert.StartsWith("scene groups: mix_select\n", stayed);
        Assert.Contains("text CreatureName: Lizard", stayed);
        Assert.DoesNotContain("ConfirmationText", stayed);
        Assert.EndsWith("> click OkButton\n", output);
    }

    [Fact]
    public void ADevelopmentBuildLogsEveryEvent()
    {
        using var debug = new GameProcess { Arguments = "--debug" };
        using var release = new GameProcess();
        string output = debug.Run("wait 8");

        Assert.Contains("event GOTO triggered by", output);
        Assert.Contains("event ON_LOAD_COMPLETE triggered by", output);
        Assert.DoesNotContain("event GOTO", release.Run("wait 8"));
    }

    [Fact]
    public void ADevelopmentBuildDrawsTheGeneratedLevel()
    {
        string[] commands = { "wait 8", "click PlayButton", "wait 3", "tapon x:160|y:4|Door", "wait 1" };
        using var debug = new GameProcess(0, new[] { "Bird" }, new[] { "Lizard" }) { Arguments = "--debug" };
        using var release = new GameProcess(0, new[] { "Bird" }, new[] { "Lizard" });
        string output = debug.Run(commands);

        // One object per cell, named by its position and type: the first door stands at chunk 10.
        Assert.DoesNotContain("no active object named", output);
        Assert.Contains("Audio: play RunMusic", output);
        Assert.Contains("no active object named x:160|y:4|Door", release.Run(commands));
    }
}
