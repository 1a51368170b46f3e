// Touch input as the creature scripts get it: one finger tracked from down to up, taps with their
// hold time, and swipes raised while the finger is still tracked.
using System.Collections.Generic;
using MixyCreeps;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection(GameState.Name)]
public class TouchInputTests
{
    /// <summary>
    /// Set by the scene callback when LoadScene runs, not by the constructor itself.
    /// </summary>
    private TouchTracking tracking;
    private TouchTapping tapping;

    public TouchInputTests()
    {
        // xUnit builds a new instance for each test, so every test loads the scene again and gets
        // fresh components.
        Engine.RegisterScene("touch", () =>
        {
            var gestures = new GameObject("Gestures");
            gestures.AddComponent<MetaGesture>();
            gestures.AddComponent<SwipeGesture>();
            gestures.AddComponent<GestureSingleton>();
            tracking = new GameObject("Tracker").AddComponent<TouchTracking>();
            tapping = new GameObject("Tapper").AddComponent<TouchTapping>();
        });
        SceneManager.LoadScene("touch");
    }

    /// <summary>
    /// Each call advances time by 0.1 s. A touch pressed on one call and released two calls later
    /// therefore reports a hold of 0.2.
    /// </summary>
    private static void Pointer(float x, float y, bool down)
    {
        Engine.SetPointer(new Vector2(x, y), down);
        Engine.Step(0.1f);
    }

    [Fact]
    public void TouchIsTrackedFromDownToUpAndTapReportsHoldTime()
    {
        var log = new List<string>();
        // Logs whether currentTouch is already set when the start event fires.
        tracking.OnStartTracking += t => log.Add("start " + t.initialPosition + " " + (tracking.currentTouch == t));
        // The logged True shows currentTouch is cleared before the end event fires.
        tracking.OnEndTracking += t => log.Add("end " + t.touchPoint.Position + " " + (tracking.currentTouch == null));
        tapping.OnBegan += p => log.Add("began " + p);
        tapping.OnEnd += (p, held) => log.Add("tap end " + p + " " + held.ToString("0.0"));

        Assert.Null(tracking.currentTouch);
        Pointer(100, 200, true);
        Assert.Equal(new Vector2(100, 200), tracking.currentTouch.touchPoint.Position);
        Pointer(300, 250, true);
        Assert.Equal(new Vector2(300, 250), tracking.currentTouch.touchPoint.Position);
        // initialPosition keeps the down point while touchPoint follows the finger.
        Assert.Equal(new Vector2(100, 200), tracking.currentTouch.initialPosition);
        Pointer(300, 250, false);

        Assert.Null(tracking.currentTouch);
        // Tracking start comes before tap began, and tracking end comes before tap end, which
        // reports the release point.
        Assert.Equal(new[]
        {
            "start (100.0, 200.0) True", "began (100.0, 200.0)",
            "end (300.0, 250.0) True", "tap end (300.0, 250.0) 0.2",
        }, log);
    }

    [Fact]
    public void SwipeReportsItsScreenVectorOnceWhileTheTouchIsTracked()
    {
        SwipeGesture swipe = GestureSingleton.Instance.SwipeGesture;
        var seen = new List<string>();
        swipe.Swiped += (sender, e) =>
            seen.Add(((SwipeGesture)sender).ScreenSwipeVector + " " + (sender == (object)swipe) + " " + (tracking.currentTouch != null));

        Pointer(500, 500, true);
        Pointer(510, 500, true);
        // A 10-pixel move does not count as a swipe.
        Assert.Empty(seen);
        Pointer(500, 800, false);
        Pointer(900, 100, true);
        Pointer(700, 100, true);
        Pointer(600, 100, true);
        Pointer(600, 100, false);

        // The vectors are measured from the down point. (500,500) to (500,800) gives (0,300), and
        // (900,100) to (700,100) gives (-200,0). The move on to 600 adds no second entry, and the
        // touch is still tracked both times.
        Assert.Equal(new[] { "(0.0, 300.0) True True", "(-200.0, 0.0) True True" }, seen);
    }
}
