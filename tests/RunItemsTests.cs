// The run's coins, keys and chests through the game's own code: a coin or key the creature touches counts once,
// a chest pays only for a key, and the big chest's coins end a won run once the HUD has counted them.
using System;
using System.Collections.Generic;
using Altator.MessageSystem;
using MixyCreeps;
using MixyCreeps.Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test loads a scene that runs its own build action and then steps the engine. The
/// constructor supplies the item prefabs and listens to the coin, key and run-end events.
/// </summary>
[Collection(GameState.Name)]
public class RunItemsTests : IDisposable
{
    private readonly Theme theme = ScriptableObject.CreateInstance<Theme>();
    private readonly List<string> heard = new List<string>();
    /// <summary>
    /// Taken at construction, so Dispose can fail the test if any exception was logged while it
    /// ran.
    /// </summary>
    private readonly int exceptions = Engine.ExceptionCount;
    private Action build;

    public RunItemsTests()
    {
        var items = ScriptableObject.CreateInstance<ItemDatabase>();
        items.CoinPrefab = Prefab<Coin>("Coin");
        items.KeyPrefab = Prefab<Key>("Key");
        items.ChestPrefab = Prefab<Chest>("Chest");
        // The big chest's Stars holds one child transform that starts inactive.
        items.BigChestPrefab = Engine.BuildPrefab(() =>
        {
            BigChest chest = Prefab<BigChest>("BigChest");
            var star = new GameObject("Star");
            star.transform.SetParent(chest.transform);
            star.SetActive(false);
            chest.Stars = new[] { star.transform };
            return chest;
        });
        items.DefaultKillPrefab = Engine.BuildPrefab(() =>
        {
            var kill = new GameObject("Kill").AddComponent<ParticleSystem>();
            var main = kill.main;
            // Unity's default. The controller waits for it before it goes, and its listener for the
            // HUD counter goes with it, so a kill effect shorter than the count would lose the win.
            main.duration = 5;
            return kill;
        });
        Engine.RegisterResource("ItemDatabase", items);
        ItemDatabase.Instance.Unload();
        RunData.Reset();
        RunData.DoorPositions = new float[] { 1000 };

        foreach (string name in new[] { EventNames.PICK_COIN, EventNames.USE_KEY, "ON_END_END" })
            EventManager.Instance.AddListener(name, this, (sender, args) => heard.Add(name + " " + (args.Length > 0 ? args[0] : "")));

        Engine.RegisterScene("run items", () =>
        {
            var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.orthographicSize = 18;
            // The pools are set up as the scene loads, before build spawns any item from them.
            theme.InitializePools();
            // Load sets build just before LoadScene, so each test's objects go into a freshly
            // loaded scene.
            build?.Invoke();
        });
    }

    public void Dispose()
    {
        foreach (string name in new[] { EventNames.PICK_COIN, EventNames.USE_KEY, "ON_END_END" })
            EventManager.Instance.RemoveListener(name, this);
        Assert.Equal(exceptions, Engine.ExceptionCount);
    }

    private static T Prefab<T>(string name) where T : Component
    {
        return Engine.BuildPrefab(() =>
        {
            var go = new GameObject(name);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            return go.AddComponent<T>();
        });
    }

    private T Spawn<T>(Vector2 position) where T : Item
    {
        T item = theme.Obtain<T>();
        item.transform.position = position;
        if (item is Chest chest)
            chest.CoinSpawner = p => Spawn<Coin>(p);
        return item;
    }

    private void Load(Action build)
    {
        this.build = build;
        SceneManager.LoadScene("run items");
    }

    [Fact]
    public void CoinOrKeyTouchedByTheCreatureCountsOnceAndGoesBackToItsPool()
    {
        Coin coin = null;
        Key key = null;
        Load(() =>
        {
            // The creature and both items share (5, 5), so a single 0.1 s step overlaps them all.
            TestMovement.Creature(new Vector2(5, 5));
            coin = Spawn<Coin>(new Vector2(5, 5));
            key = Spawn<Key>(new Vector2(5, 5));
        });
        Engine.Step(0.1f);

        Assert.Equal(1, RunData.Coins);
        Assert.False(coin.gameObject.activeSelf);
        // Triggering the coin again once it has been collected must not count it a second time.
        coin.TriggerBehaviour();
        Assert.Equal(1, RunData.Coins);
        Assert.Equal(new[] { "PICK_COIN 1" }, heard);
        // The collected coin is back in its pool, so the next Obtain returns it.
        Assert.Same(coin, theme.Obtain<Coin>());

        // The key flies to its counter first, then goes back.
        Assert.Equal(1, RunData.Keys);
        // The 0.6 s lets the key's flight end before it returns to its pool.
        Engine.Step(0.6f);
        Assert.Same(key, theme.Obtain<Key>());
    }

    [Fact]
    public void ChestStaysShutWithoutAKeyAndPaysItsValueWithOne()
    {
        Chest chest = null;
        Load(() => chest = Spawn<Chest>(new Vector2(5, 5)));

        // With no key, triggering the chest pays nothing and it stays active.
        chest.TriggerBehaviour();
        Assert.Equal(0, RunData.Coins);
        Assert.Empty(heard);
        Assert.True(chest.gameObject.activeSelf);

        RunData.Keys = 1;
        chest.TriggerBehaviour();
        // The second trigger after the key is spent must not pay again, so the keys end at 0.
        chest.TriggerBehaviour();
        Assert.Equal(0, RunData.Keys);
        Assert.Equal(Global.ChestValue, RunData.Coins);
        Assert.Equal("USE_KEY ", heard[0]);
        // One USE_KEY event plus one PICK_COIN for each coin the chest spawns,
        // Global.MaxSpawnCoinPerChest of them.
        Assert.Equal(Global.MaxSpawnCoinPerChest + 1, heard.Count);
        Assert.False(chest.gameObject.activeSelf);
    }

    [Fact]
    public void BigChestCoinsEndAWonRunOnceTheHudHasCountedThem()
    {
        TestController controller = null;
        Load(() =>
        {
            Spawn<BigChest>(new Vector2(40, 18));

            var hud = new GameObject("HUD").AddComponent<GameHUD>();
            foreach (string display in new[] { "coinDisplay", "keyDisplay" })
            {
                var counter = new GameObject(display);
                counter.transform.SetParent(hud.transform);
                counter.AddComponent<Text>();
                // The HUD gets its coin and key counters through Set, each a ValueCounter on a
                // child that has a Text.
                hud.Set(display, counter.AddComponent<ValueCounter>());
            }

            controller = TestController.Creature(Vector3.zero);
        });
        Engine.Step(0.1f);

        controller.Win();
        // Up to 100 steps of 0.1 s, or 10 s of game time, for the HUD to count the coins and the
        // run-end event to arrive with Win.
        for (int frame = 0; frame < 100 && !heard.Contains("ON_END_END Win"); frame++)
            Engine.Step(0.1f);

        Assert.Equal(Global.BigChestValue, RunData.Coins);
        // The big chest's value arrives as exactly Global.MaxSpawnCoinPerBigChest coin pickups.
        Assert.Equal(Global.MaxSpawnCoinPerBigChest, heard.FindAll(h => h.StartsWith("PICK_COIN")).Count);
        Assert.Equal("ON_END_END Win", heard[heard.Count - 1]);
    }
}
