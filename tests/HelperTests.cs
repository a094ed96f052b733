/*
 * Tests for small scene helpers and for how the tk2d camera resolution is computed. They cover the
 * rotating shine, placement of the center object, swipe direction by vector and time, and the
 * override resolution and extents for each scale mode and orientation. Time moves only through
 * Time.Advance, so every timed check uses set steps.
 */
using UnityEngine;
using Xunit;
using AutoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode;
using EDirection = Direction.EDirection;

public class HelperTests : GameTest
{
    [Fact]
    public void ShineTurnsNinetyDegreesEveryFourAndAHalfSecondsWhileActive()
    {
        GameObject shine = new GameObject("Shine");
        shine.AddComponent<AnimateShine>();
        // Turning it off and on makes the shine start from an enable before any time passes.
        shine.SetActive(false);
        shine.SetActive(true);
        Time.Advance(4.5f);
        Assert.Equal(90, shine.transform.localRotation.eulerAngles.z, 3);
        Time.Advance(4.5f);
        // After two steps of 4.5 seconds the angle is 180. While the shine is off, a further 9
        // seconds must not turn it.
        shine.SetActive(false);
        Time.Advance(9f);
        Assert.Equal(180, shine.transform.localRotation.eulerAngles.z, 3);
    }

    /// <summary>
    /// In the horizontal case y stays at obj1's 1 and only x moves. In the vertical case x stays at
    /// obj1's 1 and only y moves.
    /// </summary>
    [Theory]
    [InlineData(Center.CENTER_TYPE.HORIZONTAL, 3.5f, 1f)]
    [InlineData(Center.CENTER_TYPE.VERTICAL, 1f, -1.5f)]
    public void CenterPlacesCenterObjFromObj1(Center.CENTER_TYPE type, float x, float y)
    {
        Center center = Scenes.Build<Center>("Center");
        center.type = type;
        center.obj1.transform.position = new Vector3(1, 1, 0);
        center.obj2.transform.position = new Vector3(4, 5, 0);
        center.gameObject.SendMessage("Start");
        Assert.Equal(new Vector3(x, y, 0), center.centerObj.transform.position);
    }

    /// <summary>
    /// A vector that leans mainly along one axis gives that side. A short move of (0.1, 0.1) gives
    /// N.
    /// </summary>
    [Theory]
    [InlineData(-1f, 0.5f, EDirection.L)]
    [InlineData(1f, 0.5f, EDirection.R)]
    [InlineData(0.5f, 1f, EDirection.U)]
    [InlineData(0.5f, -1f, EDirection.D)]
    [InlineData(0.1f, 0.1f, EDirection.N)]
    public void SwipeDirection(float x, float y, EDirection expected)
    {
        Direction.Init(Vector3.zero);
        Assert.Equal(expected, Direction.CheckDirection(new Vector3(x, y, 0)));
    }

    [Fact]
    public void SwipeLongerThanASecondHasNoDirection()
    {
        Direction.Init(Vector3.zero);
        // The same rightward move that would count as a swipe gives N once 1.1 seconds have passed
        // since Init.
        Time.Advance(1.1f);
        Assert.Equal(EDirection.N, Direction.CheckDirection(new Vector3(1, 0, 0)));
    }

    /// <summary>
    /// The target is 640×960, a height 1.5 times the width. With FitWidth, 1080 wide gives 1620
    /// high, and in landscape 1920 gives 2880. With FitHeight, 1920 high gives 1280 wide. The two
    /// portrait FitWidth rows swap the native sizes and expect the same result.
    /// </summary>
    [Theory]
    [InlineData(1920, 1080, ScreenOrientation.Portrait, AutoScaleMode.FitWidth, 1080, 1620, 6.4, 16.2)]
    [InlineData(1080, 1920, ScreenOrientation.Portrait, AutoScaleMode.FitWidth, 1080, 1620, 6.4, 16.2)]
    [InlineData(1920, 1080, ScreenOrientation.Portrait, AutoScaleMode.FitHeight, 1280, 1920, 12.8, 9.6)]
    [InlineData(1920, 1080, ScreenOrientation.LandscapeLeft, AutoScaleMode.FitWidth, 1920, 2880, 6.4, 28.8)]
    public void OverrideResolutionAndExtents(float nativeWidth, float nativeHeight, ScreenOrientation orientation, AutoScaleMode mode, float width, float height, double extentX, double extentY)
    {
        Screen.orientation = orientation;
        tk2dCamera camera = new GameObject("tk2dCamera").AddComponent<tk2dCamera>();
        camera.NativeResolution = new Vector2(nativeWidth, nativeHeight);
        camera.TargetResolution = new Vector2(640, 960);
        camera.NativeScreenExtents = new Rect(0, 0, 6.4f, 9.6f);
        camera.CurrentResolutionOverride.autoScaleMode = mode;
        // Both override methods are called on the stub camera, which declares neither, so they are
        // reached only if supplied elsewhere.
        Assert.Equal(new Vector2(width, height), camera.GetOverrideResolution());
        Assert.Equal(extentX, camera.GetOverrideExtents().x, 3);
        Assert.Equal(extentY, camera.GetOverrideExtents().y, 3);
    }
}
