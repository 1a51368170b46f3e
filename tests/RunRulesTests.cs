// The rules a run rests on, through the game's own code: a shut door caps the distance the run
// counts, a creature pressed against a wall by the camera's left edge dies squeezed, and a video
// that does not finish pays nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Altator.MessageSystem;
using MixyCreeps;
using MixyCreeps.AdMediation;
using MixyCreeps.Start;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a scene through Load and steps the engine. The constructor applies the project
/// settings, points persistent data at a new temporary folder and sets three door positions.
/// Dispose deletes that folder, sets the ad outcome back and checks that no exception was logged.
/// </summary>
[Collection(GameState.Name)]
public class RunRulesTests : IDisposable
{
    /// <summary>
    /// A unique folder per instance keeps one test's saved data out of another's.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "run-rules-" + Guid.NewGuid().ToString("N"));
    private readonly int exceptions = Engine.ExceptionCount;

    public RunRulesTests()
    {
        ProjectSettings.Apply();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        RunData.Reset();
        // The first of these doors, at 640, is the one the distance test runs past.
        RunData.DoorPositions = new float[] { 640, 1408, 2112 };
    }

    public void Dispose()
    {
        // Advertisement.Outcome is static, so it goes back to Finished for the tests that follow.
        Advertisement.Outcome = ShowResult.Finished;
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        Assert.Equal(exceptions, Engine.ExceptionCount);
    }

    private static void Load(Action build)
    {
        Engine.RegisterScene("run rules", build);
        SceneManager.LoadScene("run rules");
    }

    [Fact]
    public void AShutDoorCapsTheDistanceUntilItOpens()
    {
        Load(() => TestController.Creature(new Vector3(700, 18)));
        Engine.Step(0.1f);
        // The creature at x 700 is past the door at 640, yet while no door is open the distance
        // stops at 640 and earns no star.
        Assert.Equal(640, RunData.Distance);
        Assert.Equal(0, RunData.Stars);

        // OpenedDoorCount is not public, so reflection sets it to mark the first door as open.
        typeof(RunData).GetField("OpenedDoorCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 1);
        Engine.Step(0.1f);
        // With one door open, the full 700 counts and passing that door earns one star.
        Assert.Equal(700, RunData.Distance);
        Assert.Equal(1, RunData.Stars);
    }

    [Fact]
    public void ACreaturePressedAgainstAWallByTheCamerasLeftEdgeDiesSqueezed()
    {
        Camera camera = null;
        TestMovement movement = null;
        Load(() =>
        {
            // The view's left edge at x -1: the edge's collider ends there.
            camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.orthographicSize = 18;
            // With a half-width of 32, a camera at x 31 puts the left edge at 31 − 32 = −1.
            camera.transform.position = new Vector3(31, 18, -10);
            var edges = new GameObject("Edges") { layer = Layers.CAMERA.Layer };
            edges.transform.SetParent(camera.transform, false);
            edges.AddComponent<CameraCollision>();

            Wall wall = new Wall.Pool(1).Obtain();
            wall.transform.position = new Vector3(5, 18);
            // A wall 4 wide centred at x 5 spans x 3 to 7, and the creature 3 wide at x 1.5 spans
            // x 0 to 3.
            wall.SetupCollision(new Vector2(4, 4));

            // Touching the wall's left face.
            movement = TestMovement.Creature(new Vector2(1.5f, 18), 3);
        });
        for (int frame = 0; frame < 20; frame++)
            Engine.Step(0.02f);
        // With the edge at −1 and the creature's left side at 0, twenty frames pass without a
        // death.
        Assert.Empty(movement.Deaths);

        // The edge comes on and holds the creature against the wall.
        camera.transform.position = new Vector3(32.2f, 18, -10);
        for (int frame = 0; frame < 20; frame++)
            Engine.Step(0.02f);
        Assert.Equal(new[] { CauseType.Squeezed }, movement.Deaths);
    }

    [Fact]
    public void AVideoThatDoesNotFinishPaysNothing()
    {
        var ended = new List<object>();
        // The first argument of END_VIDEO tells whether the video finished.
        EventManager.Instance.AddListener(EventNames.END_VIDEO, this, (sender, args) => ended.Add(args[0]));
        AdsManager.AddProvider(new UnityAdsProvider());
        // Skipped makes the ad end without finishing, so no reward may follow.
        Advertisement.Outcome = ShowResult.Skipped;
        var popup = new GameObject("EndRun").AddComponent<PopUpEndRun>()
            .Set("adButtonImage", new GameObject("VideoButton").AddComponent<Image>());
        int coins = DataCenter.LocalData.TotalCoins;

        popup.ShowVideo();
        Engine.Step(0.1f);
        EventManager.Instance.RemoveListener(EventNames.END_VIDEO, this);
        UnityEngine.Object.Destroy(popup.gameObject);

        // The video ends once and reports false, and the coin total stays what it was before the
        // video.
        Assert.Equal(new object[] { false }, ended);
        Assert.Equal(coins, DataCenter.LocalData.TotalCoins);
    }
}
