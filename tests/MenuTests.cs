// The menu jobs through the start (JOBS 2-5, 12-14): buying, selling and mixing essences, the
// creature carousel, progress kept across a restart, and the sounds, analytics and texts they show.
using System.IO;
using System.Linq;
using Xunit;
using static GameProcess;

/// <summary>
/// Each test starts a GameProcess with a coin count and a list of essences, plus unlocked creatures
/// where given. It feeds the process scripted commands and reads its text output, where LastScreen
/// and Screens pick out the screen dumps.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Players with an unlocked creature open on the carousel, so tests that give them one switch
    /// to the mix panel first; the others reach the cards directly.
    /// </summary>
    const string ToMix = "click GoToMixButton";

    [Fact]
    public void BuyingTakesThePriceAndAddsACard()
    {
        using var game = new GameProcess(1000, new[] { "Bird", "Rubber" });
        // The wait 8 gives the start time to reach the menu before any input.
        string output = game.Run("wait 8", "click BuyButton", "wait 1", "screen");

        Assert.Contains("Analytics: BuyEssence {Essence name=", output);
        // Coins going from 1000 to 800 make the price 200, and the three cards are the two
        // starting essences plus the one bought.
        Assert.Contains("text Coins: 800", LastScreen(output));
        Assert.Equal(3, LastScreen(output).Split("Essence(Clone)").Length - 1);
    }

    [Fact]
    public void BuyingNeedsThePriceAndRoomForTheCard()
    {
        // At 199 coins the player is one short of the 200 price, so the buy button is not shown at
        // all.
        using var poor = new GameProcess(199, new[] { "Bird" });
        string refused = poor.Run("wait 8", "click BuyButton", "wait 1", "screen");
        Assert.DoesNotContain("BuyButton", LastScreen(refused));
        Assert.DoesNotContain("BuyEssence", refused);

        // With four essences there is no room for another card, so the buy is refused and the
        // coins stay at 1000.
        using var full = new GameProcess(1000, new[] { "Bird", "Rubber", "Fantasy", "Legend" });
        string output = full.Run("wait 8", "click BuyButton", "wait 1", "screen");
        Assert.DoesNotContain("BuyEssence", output);
        Assert.Contains("text Coins: 1000", LastScreen(output));
    }

    [Fact]
    public void SellingPaysThePriceOnceACreatureIsUnlocked()
    {
        using var game = new GameProcess(100, new[] { "Bird", "Legend" }, new[] { "Lizard" });
        // Legend sells for 50, which takes the coins from 100 to 150, and its card leaves the
        // screen.
        string output = game.Run("wait 8", ToMix, "wait 2", "drag LegendCard SellButton", "wait 2", "screen");

        Assert.Contains("Analytics: SellEssence {Essence name=Legend, Essence current price=50}", output);
        Assert.Contains("text Coins: 150", LastScreen(output));
        Assert.DoesNotContain("LegendEssence", LastScreen(output));
    }

    [Fact]
    public void ACardSoldFromAnInputSlotLeavesItAndTurnsMixOff()
    {
        using var game = new GameProcess(100, new[] { "Bird", "Fantasy" }, new[] { "Lizard" });
        // Both slots are filled first so that the mix button is on; selling the right slot's card
        // must then empty that slot.
        string output = game.Run("wait 8", ToMix, "wait 2", "drag BirdCard InputSlotLeft", "drag FantasyCard InputSlotRight",
            "wait 1", "screen", "drag FantasyCard SellButton", "wait 2", "screen", "click MixButton", "wait 3");

        // A newline straight after the name marks the button as on, unlike the later "(off)"
        // suffix.
        Assert.Contains("button MixButton\n", Screens(output)[0]);
        Assert.Contains("button MixButton (off)", LastScreen(output));
        Assert.DoesNotContain("MixStatus", LastScreen(output));
        // Clicking the disabled button must not start a mix.
        Assert.DoesNotContain("Analytics: Mix", output);
    }

    [Fact]
    public void SellingIsRefusedBeforeAnyCreature()
    {
        using var game = new GameProcess(100, new[] { "Bird", "Legend" });
        // With no creature unlocked, the drag onto the sell button is refused and the card stays.
        string output = game.Run("wait 8", "drag LegendCard SellButton", "wait 2", "screen");

        Assert.DoesNotContain("SellEssence", output);
        Assert.Contains("LegendEssence", LastScreen(output));
    }

    [Fact]
    public void MixingUnlocksTheCreatureAndShowsIt()
    {
        using var game = new GameProcess(100, new[] { "Bird", "Rubber", "Legend" });
        // Bird and Rubber mix into a Lizard, and the wait 12 gives the mix time to finish before
        // the screen is read.
        string output = game.Run("wait 8", "drag BirdCard InputSlotLeft", "drag RubberCard InputSlotRight",
            "wait 1", "screen", "click MixButton", "wait 12", "screen");

        // While the mix is running, its status hides the child's name.
        Assert.Contains("text MixStatus: ???", output);
        Assert.Contains("Analytics: Mix {Creature ID=Lizard}", output);
        Assert.Contains("Audio: play Fusion", output);
        string screen = LastScreen(output);
        Assert.Contains("text CreatureName: Lizard", screen);
        Assert.Contains("button PlayButton", screen);
        string saved = File.ReadAllText(Path.Combine(game.DataPath, "local.json"));
        Assert.Contains("\"selected\": \"Lizard\"", saved);
        // The part of the save before "unlocked" must not mention Bird, the essence spent on the
        // mix.
        Assert.DoesNotContain("Bird", saved.Substring(0, saved.IndexOf("unlocked")));
    }

    [Fact]
    public void MixStaysOffWithoutARecipeOrForAnUnlockedChild()
    {
        // Fire and Nature have no recipe, and Fire with Bird makes Origami, which this player
        // already has.
        using var game = new GameProcess(100, new[] { "Fire", "Nature", "Bird" }, new[] { "Lizard", "Origami" });
        string output = game.Run("wait 8", ToMix, "wait 2", "drag FireCard InputSlotLeft", "drag NatureCard InputSlotRight",
            "wait 1", "screen", "drag BirdCard InputSlotRight", "wait 1", "screen");

        string[] screens = Screens(output);
        Assert.Contains("text MixStatus: These essences cannot mix", screens[0]);
        Assert.Contains("text MixStatus: Already mixed", screens[1]);
        Assert.Contains("text MixCreatureName: Origami / The Paper Bird", screens[1]);
        Assert.All(screens, s => Assert.Contains("button MixButton (off)", s));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        using var game = new GameProcess(1000, new[] { "Bird", "Rubber" });
        // This first Run buys a card, mixes a Lizard and quits; the second Run on the same
        // GameProcess then starts from what was saved.
        game.Run("wait 8", "click BuyButton", "wait 1", "drag BirdCard InputSlotLeft", "drag RubberCard InputSlotRight",
            "wait 1", "click MixButton", "wait 12", "quit");
        string output = game.Run("wait 8", "screen");

        // A session counter of 2 shows the second start read the save, and 800 coins is 1000 less
        // one purchase of 200.
        Assert.Contains("Analytics: StartSession {Session Counter=2}", output);
        Assert.Contains("text Coins: 800", LastScreen(output));
        Assert.Contains("text CreatureName: Lizard", LastScreen(output));
    }

    [Fact]
    public void TheCarouselScrollsByASwipeAndSnapsToATappedCard()
    {
        using var game = new GameProcess(150, new[] { "Bird" }, new[] { "Lizard", "Pterodactyl" });
        // A swipe left from x 1400 to 750 on row 540 moves the carousel from Lizard to
        // Pterodactyl. The repeated move to 750 holds the finger still before it lifts. The tap at
        // 1610 snaps to the next card, which is locked. The tap at 310 goes back, and the tap at
        // 960 then lands on the selected card.
        string[] screens = Screens(game.Run("wait 8", "screen", "down 1400 540", "move 1200 540", "move 1000 540", "move 750 540",
            "move 750 540", "up", "wait 1", "screen", "tap 1610 540", "wait 1", "screen", "tap 310 540", "wait 1",
            "tap 960 540", "wait 2", "screen"));

        Assert.Contains("text CreatureName: Lizard", screens[0]);
        Assert.Contains("text CreatureName: Pterodactyl", screens[1]);
        Assert.Contains("button PlayButton", screens[1]);
        // The next card is locked: its recipe shows, and it cannot be played.
        Assert.Contains("text RecipeResult: = ?", screens[2]);
        // The two icons are the two essences of the locked card's recipe.
        Assert.Equal(2, screens[2].Split("Icon(Clone)").Length - 1);
        Assert.DoesNotContain("PlayButton", screens[2]);
        // Tapping the selected card plays it.
        Assert.Contains("text TutorialText: Hold to dive, let go to climb.", screens[3]);
    }
}
