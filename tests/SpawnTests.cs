/*
 * Checks timed spawns during a run and the three powers picked up on the road. PowerUp activates a
 * power's object and enters its trigger. Hit fakes an enemy shot colliding with the truck, so the
 * life count shows whether damage got through. Each power runs about twelve seconds and then
 * blinks before ending.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Spawns and pickups, with the powers' rules.</summary>
public class SpawnTests : GameTest
{
    /// <summary>
    /// Counts objects of that name active in the hierarchy, so copies that are switched off do not
    /// count.
    /// </summary>
    int Active(string name) { return Engine.SceneObjects.Count(o => o.name == name && o.activeInHierarchy); }

    void PowerUp(string power)
    {
        Obj("_powerItems/" + power).SetActiveRecursively(true);
        host.Physics("OnTriggerEnter", power);
    }

    [Fact]
    public void CashObstaclesEnemiesPowersAndLowAmmunitionSpawnOnTheirClocks()
    {
        Go(0, ("bullets", 25), ("totalcash", 100));
        host.Wait(5.1f);
        // By 5.1 s an obstacle is out but no cash yet; cash appears within the next second.
        Assert.Equal(0, Active("cash"));
        Assert.Equal(1, Engine.SceneObjects.Count(o => o.transform.parent?.name == "obstacles" && o.activeSelf));
        host.Wait(1);
        Assert.Equal(1, Active("cash"));
        host.Physics("OnTriggerEnter", "cash");
        // Picking up cash adds 20 to both totalcash and totalearning, so 100 becomes 120.
        Assert.Equal((120, 20), (Pref("totalcash"), Pref("totalearning")));
        Assert.Equal("120", Text("GUI/top_left_cash/textCash_val"));
        Assert.Equal(0, Active("cash"));
        host.Wait(9);
        Assert.Equal(1, Engine.SceneObjects.Count(o => o.transform.parent?.name == "enemies" && o.activeSelf));
        host.Wait(2);
        // With 25 bullets an ammunition pickup is out by now; taking it adds 10 to the saved
        // count, the HUD and the gun alike.
        host.Physics("OnTriggerEnter", "ammo_bullet_MG(Clone)");
        Assert.Equal(("35", 35), (Text("GUI/textAmmos_right"), Pref("bullets")));
        Assert.Equal(35, Obj("Weapon_Primary").GetComponent<MachineGun>().bulletsLeft);
        host.Wait(3);
        Assert.Equal(1, Active("power_strom") + Active("power_hollow") + Active("power_jumbo"));
        NoErrors();
    }

    [Fact]
    public void DifficultyMarkersCycleTheObstacleRate()
    {
        Run(0);
        host.Physics("OnTriggerEnter", "lowdiff(Clone)");
        Assert.True(Printed("low difficulty start"));
        host.Physics("OnTriggerEnter", "middiff(Clone)");
        Assert.True(Printed("mid difficulty start"));
        host.Physics("OnTriggerEnter", "highdiff(Clone)");
        Assert.True(Printed("high difficulty start"));
        Assert.NotNull(GameObject.Find("lowdiff(Clone)"));
    }

    [Fact]
    public void StormSpeedsShakesAndFlickersForTwelveSecondsThenBlinksWithNoDamageMeanwhile()
    {
        Run(0);
        PowerUp("power_strom");
        host.Frame();
        // The storm raises speed from 80 to 150, turns on the light flicker and widens the view
        // from 60 to 61.
        Assert.Equal(150f, carscript.carInitialSpeed);
        Assert.True(Obj("Directional_light").GetComponent<lightflicker>().enabled);
        Assert.True(Obj("power1").activeSelf);
        Assert.Equal(61f, Obj("Main Camera").GetComponent<Camera>().fieldOfView);
        // Storm damage reaches the truck, which ignores it while the storm runs.
        GameObject.Find("stormeffect").SendMessage("DecreasePlayerLife", 3);
        Hit("enemyrocket");
        Assert.Equal(3, carscript.cntPlayerLife);
        host.Wait(12);
        // After 12 s the storm blinks, speed is back to 80, its effect is gone and the light is at
        // 1; about 3.9 s later it is deactive and the view is back at 60.
        Assert.Equal(carscript.StromStatus.blinking, carscript.stromstatus);
        Assert.Equal(80f, carscript.carInitialSpeed);
        Assert.Null(GameObject.Find("stormeffect"));
        Assert.Equal(1f, Obj("Directional_light").GetComponent<Light>().intensity);
        Hit("enemybullet");
        // Lives stay at 3 through the blinking phase; only once the storm is deactive does a
        // bullet take one.
        Assert.Equal(3, carscript.cntPlayerLife);
        host.Wait(3.9f);
        Assert.Equal(carscript.StromStatus.deactive, carscript.stromstatus);
        Assert.Equal(60f, Obj("Main Camera").GetComponent<Camera>().fieldOfView);
        Hit("enemybullet");
        Assert.Equal(2, carscript.cntPlayerLife);
    }

    [Fact]
    public void HollowSwapsTheMaterialsAndJumboTheScaleEachForTwelveSeconds()
    {
        Run(0, ("bullets", 50));
        PowerUp("power_hollow");
        Assert.Equal("hollowbody", Obj("playertruck/body").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal("hollowtyre", Obj("FL").GetComponent<Renderer>().sharedMaterial.name);
        host.Tap("btnBulletRight");
        // While hollow, a fire tap leaves the saved bullets at 50.
        Assert.Equal(50, Pref("bullets"));
        host.Wait(12);
        Assert.Equal("truckbody (Instance)", Obj("playertruck/body").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal(carscript.HollowStatus.blinking, carscript.hollowstatus);
        host.Wait(3);
        Assert.True(Obj("playertruck/body").GetComponent<Renderer>().enabled);

        PowerUp("power_jumbo");
        host.Wait(1.5f);
        // Jumbo grows the truck's scale from 5 to 6.5 over about 1.5 s and blocks the missile hit;
        // the scale is back at 5 by the blinking phase.
        Assert.Equal(6.5f, Obj("playertruck").transform.localScale.x, 2);
        Hit("enemymissile");
        Assert.Equal(3, carscript.cntPlayerLife);
        host.Wait(12.6f);
        Assert.Equal(carscript.JumboStatus.blinking, carscript.jumbostatus);
        Assert.Equal(5f, Obj("playertruck").transform.localScale.x, 2);
    }

    [Fact]
    public void ARestartDuringAPowerStartsTheNextRunWithoutIt()
    {
        Run(0, ("bullets", 50));
        PowerUp("power_hollow");
        PowerUp("power_jumbo");
        host.Tap("btnPause");
        host.Wait(0.4f);
        host.Tap("btnRestart");
        host.Wait(0.3f);
        Assert.Equal("Gameplay", host.Scene);
        host.Wait(4.3f);
        host.Tap("btnBulletRight");
        // The new run spends a bullet on a tap and loses a life on a hit, so neither power carried
        // over.
        Assert.Equal(49, Pref("bullets"));
        Hit("enemybullet");
        Assert.Equal(2, carscript.cntPlayerLife);
        host.Wait(12);
        NoErrors();
    }
}
