/*
 * Follows the start-up scenes: the first splash fades in and hands over to the splash, and the
 * movie scene plays its file and moves on. The splash then shows the image matching the screen
 * aspect before loading the main menu.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void CompanySplashFadesInThenLoadsSplash()
    {
        Start("CompanySplash");
        host.Wait(1.5f);
        Assert.InRange(Obj("splash_company").GetComponent<Renderer>().material.color.a, 0.4f, 0.6f);
        Assert.Equal("CompanySplash", host.Scene);
        host.Wait(1.6f);
        Assert.Equal("Splash", host.Scene);
        NoErrors();
    }

    [Fact]
    public void IntroMoviePlaysThenLoadsSplash()
    {
        Start("Video");
        host.Frame();
        Assert.True(Printed("PlayFullScreenMovie fighter.m4v"));
        Assert.Equal("Splash", host.Scene);
    }

    [Theory]
    [InlineData(960, 640, "splash_iPhone4")]
    [InlineData(1136, 680, "splash_iPhone5")]
    [InlineData(1280, 720, "splash_iPad")]
    public void SplashPicksTheImageForTheAspectThenLoadsTheMenu(int width, int height, string image)
    {
        Start("Splash", width, height);
        // Only the image for the given size is active, and 960x640, 1136x680 and 1280x720 each
        // pick a different one.
        foreach (string other in new[] { "splash_iPad", "splash_iPhone4", "splash_iPhone5" })
            Assert.Equal(other == image, Obj(other).activeSelf);
        host.Wait(2.52f);
        Assert.Equal(1f, Obj(image).GetComponent<Renderer>().material.color.a);
        Assert.True(Printed("CaptureScreenshot splash.png"));
        Assert.Equal("Splash", host.Scene);
        host.Wait(0.5f);
        Assert.Equal("MainMenu", host.Scene);
    }
}
