/*
 * Plays runs on chosen trucks and checks what the run sets up and keeps. That covers HUD values
 * from saved data, the intro's speed and camera handover, forward motion and steering limits, and
 * the follow camera's two views. It also covers the wall, the traffic car, and road patches that
 * recycle ahead with scenery chosen by level. The bridge test pushes runDistance past 5000 and
 * fires the bridge triggers directly through the host's physics calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start of a run, driving, and the road and world.</summary>
public class RunTests : GameTest
{
    [Fact]
    public void RunStartsWithTheIntroThenCruisesWithTheHudOfTheTruck()
    {
        // Truck 4 is on level 2 (4 / 3 + 1), and its second weapon is grenades, so the grenade
        // button shows and the rocket button stays hidden.
        Go(4, ("totalcash", 700), ("bullets", 33), ("grenades", 7));
        Assert.Equal("700", Text("GUI/top_left_cash/textCash_val"));
        // The video reward adds to the saved cash, though no ammunition popup has read it yet.
        GameplayUI._instance.getMoney();
        Assert.Equal((3700, "3700"), (Pref("totalcash"), Text("GUI/top_left_cash/textCash_val")));
        Assert.Equal(("33", "7"), (Text("GUI/textAmmos_right"), Text("GUI/textAmmos_left")));
        Assert.True(Obj("GUI/btnGrenadeLeft").activeSelf);
        Assert.False(Obj("GUI/btnRocketLeft").activeSelf);
        Assert.Equal(5, carscript.cntPlayerLife);
        Assert.Equal(1, Pref("totalfights"));
        host.Wait(4);
        // At 4 s the intro still runs at speed 40 on its own camera; by 4.3 s the speed is 80 and
        // the main camera has taken over.
        Assert.True(carscript.isStartingScenario);
        Assert.Equal(40f, carscript.carInitialSpeed);
        Assert.False(Obj("Main Camera").GetComponent<Camera>().enabled);
        host.Wait(0.3f);
        Assert.False(carscript.isStartingScenario);
        Assert.Equal(80f, carscript.carInitialSpeed);
        Assert.True(Obj("Main Camera").GetComponent<Camera>().enabled);
        Assert.False(Obj("startingscenario_cam").GetComponent<Camera>().enabled);
        NoErrors();
    }

    [Fact]
    public void DrivingMovesAheadAndSteersInsideTheRoadWithTheDistanceOnTheHud()
    {
        Run(0);
        float z = Position("playertruck").z;
        host.Wait(1);
        // At speed 80 the truck covers 80 units along negative z in one second.
        Assert.Equal(z - 80, Position("playertruck").z, 0);
        // Distance counts every frame's movement, as it is.
        Assert.Equal(-Position("playertruck").z, carscript.runDistance, 0);
        // The HUD shows runDistance times 0.0005399568, formatted with two decimals.
        Assert.Equal((carscript.runDistance * 0.0005399568f).ToString("f2"), Text("GUI/top_right_dist/textDistance_val"));
        host.Tilt(0.3f, -0.95f);
        host.Wait(0.5f);
        // A tilt moves the truck toward x -6.5, where it stops; with no tilt the right arrow puts
        // x at -4 and the left arrow at 4.
        Assert.InRange(Position("playertruck").x, -6.5f, -1f);
        host.Wait(5);
        Assert.Equal(-6.5f, Position("playertruck").x, 1);
        host.Tilt(0, -1);
        host.Key(KeyCode.RightArrow);
        Assert.Equal(-4f, Position("playertruck").x);
        host.Key(KeyCode.LeftArrow);
        Assert.Equal(4f, Position("playertruck").x);
    }

    [Fact]
    public void CameraButtonSwitchesViewsAndTheWallAndTrafficFollowTheirRules()
    {
        Run(0);
        Transform cam = Obj("Main Camera").transform;
        Assert.Equal(Position("playertruck").z + 10, cam.position.z, 0);
        host.Tap("btnCamera");
        host.Frame();
        Assert.Equal(1, Smoothfollow.cam);
        // The second view turns the camera to y 150 degrees and 15 units ahead in z, where the
        // default sits 10 ahead.
        Assert.Equal(150f, cam.eulerAngles.y, 1);
        Assert.Equal(Position("playertruck").z + 15, cam.position.z, 0);
        host.Tap("btnCamera");
        Assert.Equal(0, Smoothfollow.cam);
        // The wall keeps its height and stays 300 behind; the traffic car drives at 60.
        Vector3 wall = Position("wall");
        Assert.Equal((-10f, 0f, Position("playertruck").z - 300), (wall.x, wall.y, wall.z));
        float car = Position("trafficcar").z;
        host.Wait(1);
        Assert.Equal(car - 60, Position("trafficcar").z, 0);
    }

    [Fact]
    public void PatchesRecycleAheadAndTheLevelSetsSkyGroundRoadsAndWeather()
    {
        Run(3);
        // Truck 3 is on level 2, which uses sky2, snow ground and snow weather, and enables only
        // the Level2 roads.
        Assert.Equal("sky2", RenderSettings.skybox.name);
        Assert.StartsWith("snowground", Obj("track_jungle/ground").GetComponent<Renderer>().sharedMaterial.name);
        Assert.True(Obj("weather/snow").GetComponent<ParticleEmitter>().emit);
        Assert.False(Obj("weather/rain").GetComponent<ParticleEmitter>().emit);
        Assert.True(Obj("track_jungle3/0/Level2/road").GetComponent<Renderer>().enabled);
        Assert.False(Obj("track_jungle3/0/Level1/road").GetComponent<Renderer>().enabled);
        Assert.Equal((false, true), (Obj("track_jungle/Level1/road").activeSelf, Obj("track_jungle/Level2/road").activeSelf));
        host.Wait(2);
        // Patches sit 520 apart along z; once the truck has passed one, it jumps 2080 ahead, so
        // track_jungle1 goes from -520 to -2600.
        Assert.Equal(-2080f, Position("track_jungle").z);
        Assert.Equal(-520f, Position("track_jungle1").z);
        host.Wait(6.5f);
        Assert.Equal(-2600f, Position("track_jungle1").z);
    }

    [Fact]
    public void TheBridgeAfterEvery5000CyclesGrassSnowAndDryGround()
    {
        Run(0);
        Assert.Contains("has no enabled collider", Trigger("track_jungle3/1"));
        Assert.Contains("No active object", Trigger("startInstance"));
        // Past 5000 the bridge collider comes on, enemy spawns stop and the patch's ground3
        // renderer turns off.
        carscript.runDistance = 5000;
        host.Wait(20);
        Assert.True(createtrack.blnStopEnemy);
        Assert.True(Obj("track_jungle3/1").GetComponent<Collider>().enabled);
        Assert.False(Obj("track_jungle3/0/ground3").GetComponent<Renderer>().enabled);
        string[] cycle = { "snowground", "dryground", "grassground" };
        // Each entry onto the bridge turns on the truck's water effect and moves the ground one
        // step through snow, dry and grass, in that order.
        foreach (string ground in cycle)
        {
            Trigger("track_jungle3/1");
            Assert.True(Obj("playertruck/body/FX_Water").GetComponent<ParticleEmitter>().emit);
            Assert.StartsWith(ground, Obj("track_jungle1/ground1").GetComponent<Renderer>().sharedMaterial.name);
        }
        Assert.True(Obj("track_jungle/Level1").activeSelf);
        Assert.False(Obj("track_jungle/Level3/road").activeSelf);
        host.Physics("OnTriggerExit", "track_jungle3/1");
        Assert.False(Obj("track_jungle3/1").GetComponent<Collider>().enabled);
        Assert.False(Obj("playertruck/body/FX_Water").GetComponent<ParticleEmitter>().emit);
        // The truck at the bridge's far end brings the spawns back.
        Trigger("startInstance");
        Assert.False(createtrack.blnStopEnemy);
    }

    string Trigger(string name)
    {
        int before = host.Lines.Count;
        host.Physics("OnTriggerEnter", name);
        // Returns the line the trigger printed, or null when it printed nothing.
        return host.Lines.Count > before ? host.Lines.Last() : null;
    }
}
