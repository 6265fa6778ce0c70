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
}
