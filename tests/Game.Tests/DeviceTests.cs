/*
 * Checks that Device keeps the 16:9 aspect it read after the resolution changes, that a 640 width
 * gives a 360 height, and that IsConnected follows Engine's reachability.
 */
using UnityEngine;
using Xunit;

public class DeviceTests : GameTest
{
    [Fact]
    public void AspectIsReadOnceAndResizingKeepsIt()
    {
        Assert.Equal(ScreenRatio.Ratio169, Device.ScreenAspect);
        Device.SetScreenWidth(640);
        Assert.Equal(360, Screen.height);
        Screen.SetResolution(1024, 768, true);
        Assert.Equal(ScreenRatio.Ratio169, Device.ScreenAspect);
    }

    [Fact]
    public void ConnectionFollowsReachability()
    {
        Assert.True(Device.IsConnected());
        Engine.SetInternetReachability(NetworkReachability.NotReachable);
        Assert.False(Device.IsConnected());
    }
}
