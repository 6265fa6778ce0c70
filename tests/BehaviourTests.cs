/*
 * Checks that MainMenu's Start registers the admanager object as admanager.admanager_obj. In a run
 * it checks that the halo strength is back to 0.5 one frame after being set to 1, and that a click
 * at (50, 50) tints testbutton's colour and specular colour.
 */
using UnityEngine;
using Xunit;

/// <summary>The small behaviours.</summary>
public class BehaviourTests : GameTest
{
    [Fact]
    public void TestButtonHaloAndAdManager()
    {
        Start("MainMenu");
        Assert.Same(Obj("admanager").GetComponent<admanager>(), admanager.admanager_obj);
        Assert.True(Printed("admanager Start"));

        Run(0);
        RenderSettings.haloStrength = 1;
        host.Frame();
        Assert.Equal(0.5f, RenderSettings.haloStrength);
        host.Click(50, 50);
        Color c = Obj("testbutton").GetComponent<Renderer>().material.color;
        Assert.Equal(0.098f, c.r, 3);
        Assert.Equal(0.196f, Obj("testbutton").GetComponent<Renderer>().material.GetColor("_SpecColor").g, 3);
    }
}
