/*
 * Drives the scene in this process frame by frame through Launch and the engine's Input, then
 * reads transforms and components back to check the target's turning, a stuck Tool, the counters,
 * the fly-off and how the background is scaled. The engine's state is static and shared, so both
 * tests begin with Launch.InProcess.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Watches the scene itself, in this process: what turns, goes out and flies off is not printed
/// by the example.
/// </summary>
[Collection("InProcess")]
public class EffectsTests
{
    /// <summary>
    /// Presses at (540, 480) for one frame, releases, and runs 50 frames, so taps in a row are
    /// spaced apart.
    /// </summary>
    private static void Tap()
    {
        Input.SetTouch(true, true, new Vector3(540, 480, 0));
        Engine.Frame();
        Input.SetTouch(false, false, new Vector3(540, 480, 0));
        Launch.Frames(50);
    }

    [Fact]
    public void TheTargetTurnsWithItsKnivesCountersGoOutAndItemsFlyOffAtTheEnd()
    {
        Launch.InProcess();
        Launch.Frames(50);
        GameManager.instance.StartFromLevel(0);
        GameManager.instance.GoForIt();
        Launch.Frames(10);

        GameObject circle = GameObject.Find("circle");
        float before = circle.transform.eulerAngles.z;
        Launch.Frames(25);
        Assert.InRange(circle.transform.eulerAngles.z - before, 20f, 25f);

        Tap();
        Tool stuck = circle.GetComponentsInChildren<Tool>().Single();
        Vector3 first = stuck.transform.position;
        Launch.Frames(25);
        Vector3 second = stuck.transform.position;
        // The stuck Tool moves sideways by more than 0.3 yet stays the same distance from the
        // circle's centre, to one decimal place, so it turns with the circle.
        Assert.True(Math.Abs(first.x - second.x) > 0.3f);
        Assert.Equal((first - circle.transform.position).magnitude, (second - circle.transform.position).magnitude, 1);
        // One throw removes toolCounter5 but leaves toolCounter4, so the counters go out from the
        // highest.
        Assert.Null(GameObject.Find("toolCounter5"));
        Assert.NotNull(GameObject.Find("toolCounter4"));

        Tap();
        Tap();
        Tap();
        // After four throws, four of the five counters are gone.
        Assert.Equal(4, Enumerable.Range(1, 5).Count(i => GameObject.Find("toolCounter" + i) == null));
        // The fifth tap is done by hand with only 15 frames after it, instead of Tap's 50, so the
        // flying items are caught mid-flight.
        Input.SetTouch(true, true, new Vector3(540, 480, 0));
        Engine.Frame();
        Input.SetTouch(false, false, new Vector3(540, 480, 0));
        Launch.Frames(15);
        FlyScript[] flying = GameObject.Find("Board").GetComponentsInChildren<FlyScript>();
        Assert.True(flying.Length >= 5);
        Assert.False(circle.activeSelf);
        float height = flying[0].transform.position.y;
        Launch.Frames(10);
        // The flying items drop, and 50 frames later every one compares equal to null.
        Assert.True(flying[0].transform.position.y < height);
        Launch.Frames(50);
        Assert.True(flying.All(f => f == null));
    }

    [Fact]
    public void AKeptAspectScalesTheBackgroundEvenlyToCoverTheView()
    {
        Launch.InProcess();
        GameObject background = GameObject.Find("Background");
        background.GetComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(2, 1, 0)) };
        background.GetComponent<AutoStretchSprite>().KeepAspectRatio = true;
        Launch.Frames(1);
        Vector3 scale = background.transform.localScale;
        // As a worked case, with orthographicSize 5 on a 1080 by 1920 screen the view is 5.625 by
        // 10, so the 2 by 1 sprite needs scale 10 (20 by 10) to cover it, and the height decides.
        Assert.Equal(scale.x, scale.y);
        Assert.Equal(Camera.main.orthographicSize * 2, scale.y);
    }
}
