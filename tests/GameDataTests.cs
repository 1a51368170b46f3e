/*
 * Tests saved progress, settings and analytics, plus couple lookup in the creature database, all
 * run in this process. The fixture registers a CreatureSettings resource with four essences and
 * two creatures, Lizard from Rubber and Bird and Dragon from Legend and Fantasy. Each test
 * instance points PERSISTENT_DATA_PATH at a new temp folder before any adapter is built, so every
 * adapter reads and writes there. Dispose deletes that folder. Most tests write through one
 * adapter and check the values through a fresh one.
 */
using System;
using System.IO;
using System.Linq;
using Altator.MessageSystem;
using MixyCreeps;
using UnityEngine;
using Xunit;

/// <summary>
/// CreatureDatabase reads CreatureSettings once per test process: every test that reaches it shares
/// this setup, made before its first use.
/// </summary>
public class CreatureDatabaseFixture
{
    public CreatureDatabaseFixture()
    {
        var settings = ScriptableObject.CreateInstance<CreatureSettings>();
        // Every public field of type ResourceFolder gets the format "Tests/<field name>/{0}", so
        // each folder resolves under its own test path.
        foreach (var field in typeof(CreatureSettings).GetFields().Where(f => f.FieldType == typeof(ResourceFolder)))
            field.SetValue(settings, new ResourceFolder { Format = "Tests/" + field.Name + "/{0}" });
        settings.MixingRules = new TextAsset(@"{
            ""essences"": [ { ""id"": ""Bird"", ""name"": ""Bird"", ""coord"": 0 }, { ""id"": ""Rubber"", ""name"": ""Rubber"", ""coord"": 1 },
                            { ""id"": ""Fantasy"", ""name"": ""Fantasy"", ""coord"": 2 }, { ""id"": ""Legend"", ""name"": ""Legend"", ""coord"": 3 } ],
            ""creatures"": [ { ""id"": ""Lizard"", ""name"": ""Lizard"", ""title"": ""The Quick"", ""parents"": [ ""Rubber"", ""Bird"" ] },
                             { ""id"": ""Dragon"", ""name"": ""Dragon"", ""title"": ""The Old"", ""parents"": [ ""Legend"", ""Fantasy"" ] } ] }");
        Engine.RegisterResource("CreatureSettings", settings);
    }
}

[Collection(GameState.Name)]
public class GameDataTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own GUID-named folder and
    /// starts from no saved data.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
    private readonly CreatureData lizard, dragon;
    private readonly ParentData bird, rubber;

    public GameDataTests()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        lizard = CreatureDatabase.GetCreatureDataFromName("Lizard");
        dragon = CreatureDatabase.GetCreatureDataFromName("Dragon");
        bird = CreatureDatabase.GetParentDataFromName("Bird");
        rubber = CreatureDatabase.GetParentDataFromName("Rubber");
    }

    public void Dispose()
    {
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }

    [Fact]
    public void SavedProgressSettingsAndTotalsSurviveAReloadFromDisk()
    {
        var local = new LocalDataAdapter();
        // An empty folder gives the starting coin total and the starting essence count.
        Assert.Equal(Global.StartCoins, local.TotalCoins);
        Assert.Equal(Global.StartingEssenceCount, local.OwnedEssenceCount);
        local.TotalCoins = 321;
        local.RemoveParent(local.ForeachEssenceOwned().First());
        local.AddEssence(new EssenceOwned(bird));
        local.UnlockNewChild(lizard);
        local.SelectedChild = lizard;
        local.SetChildCoinsRecord(lizard, 12);
        local.SetChildDistanceRecord(lizard, 340);
        local.SetChildStarsRecord(lizard, 2);
        // Ids are sorted before comparing, so the check does not depend on the order essences are
        // listed in.
        string[] essences = local.ForeachEssenceOwned().Select(e => e.ParentData.Id).OrderBy(id => id).ToArray();

        int muteEvents = 0;
        // The listener is keyed on this test object, so RemoveListener below takes it off the
        // shared EventManager. The single MuteFX change must raise exactly one event.
        EventManager.Instance.AddListener(EventNames.TOGGLE_MUTE_FX, this, (sender, args) => muteEvents++);
        new SettingsDataAdapter { MuteFX = true, VolumeMusic = 0.5f, Vibration = false };
        EventManager.Instance.RemoveListener(EventNames.TOGGLE_MUTE_FX, this);
        Assert.Equal(1, muteEvents);
        new AnalyticsDataAdapter { TotalMixCounter = 3, TotalPlayedTime = 1.5f };

        var reloaded = new LocalDataAdapter();
        Assert.Equal(321, reloaded.TotalCoins);
        Assert.Equal(essences, reloaded.ForeachEssenceOwned().Select(e => e.ParentData.Id).OrderBy(id => id).ToArray());
        // Assert.Same requires the reloaded essence to point at the database's own Bird instance,
        // not at an equal object.
        Assert.Same(bird, reloaded.ForeachEssenceOwned().First(e => e.ParentData.Id == "Bird").ParentData);
        Assert.Same(lizard, reloaded.ForeachUnlockedChild().Single());
        Assert.Same(lizard, reloaded.SelectedChild);
        Assert.False(reloaded.IsUnlocked(dragon));
        Assert.Equal((12, 340, 2), (reloaded.GetChildCoinsRecord(lizard), reloaded.GetChildDistanceRecord(lizard), reloaded.GetChildStarsRecord(lizard)));
        var settings = new SettingsDataAdapter();
        // MuteMusic was never set, so it keeps its default of false after the reload.
        Assert.True(settings.MuteFX && !settings.MuteMusic && !settings.Vibration);
        Assert.Equal(0.5f, settings.VolumeMusic);
        var analytics = new AnalyticsDataAdapter();
        Assert.Equal((3, 1.5f), (analytics.TotalMixCounter, analytics.TotalPlayedTime));
    }

    [Fact]
    public void ARecordKeepsTheBestAndTotalStarsSumsThem()
    {
        var local = new LocalDataAdapter();
        // Stars 3 then 1 keep 3, and coins 40 then 25 keep 40. The total is Lizard's 3 plus
        // Dragon's 2, which is 5.
        local.SetChildStarsRecord(lizard, 3);
        local.SetChildStarsRecord(lizard, 1);
        local.SetChildCoinsRecord(lizard, 40);
        local.SetChildCoinsRecord(lizard, 25);
        local.SetChildStarsRecord(dragon, 2);

        Assert.Equal(3, local.GetChildStarsRecord(lizard));
        Assert.Equal(40, local.GetChildCoinsRecord(lizard));
        Assert.Equal(5, local.GetTotalStars());
    }

    [Fact]
    public void RemovingAnOwnedEssenceTakesTheCopyHandedOutOnly()
    {
        var local = new LocalDataAdapter();
        local.AddEssence(new EssenceOwned(bird));
        local.AddEssence(new EssenceOwned(bird));
        // Two Bird copies are added and the last one is taken. Removal is by that reference, so
        // another Bird stays owned and OwnEssence(bird) remains true.
        EssenceOwned handedOut = local.ForeachEssenceOwned().Last(e => e.ParentData == bird);
        int count = local.OwnedEssenceCount;

        local.RemoveParent(handedOut);

        Assert.Equal(count - 1, local.OwnedEssenceCount);
        Assert.DoesNotContain(handedOut, local.ForeachEssenceOwned());
        Assert.True(local.OwnEssence(bird));
    }

    [Fact]
    public void ACoupleFindsItsChildInEitherOrder()
    {
        Assert.Same(lizard, CreatureDatabase.FindChild(bird, rubber));
        Assert.Same(lizard, CreatureDatabase.FindChild(rubber, bird));
        Assert.True(CreatureDatabase.IsValidCouple(rubber, bird));
        // The same essence twice does not form a valid couple.
        Assert.False(CreatureDatabase.IsValidCouple(bird, bird));
    }
}
