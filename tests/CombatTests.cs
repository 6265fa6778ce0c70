/*
 * Starts runs through the test host and drives fire taps, projectile hits, trigger and collision
 * messages and waits. It then reads labels, saved values, transform positions and static carscript
 * state. Together these cover ammunition and reload buttons, life loss and the life bar, an enemy
 * shooting and being destroyed, game over with its restart and menu buttons, and the chopper's
 * entry.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Combat and game over.</summary>
public class CombatTests : GameTest
{
    float Bar() { return Obj("GUI/top_center_lifebar/bar_green").transform.localScale.x; }

    [Fact]
    public void FireButtonsSpendAmmunitionAndReloadButtonsShowWhenLow()
    {
        Run(4, ("bullets", 21), ("grenades", 6));
        Assert.Equal(50f, Obj("GUI/btnAddRightAmmo").transform.localPosition.x);
        host.Tap("btnBulletRight");
        host.Tap("btnBulletRight");
        // Two taps from 21 bullets must give 19 in three places at once: the label, the saved
        // value and the gun's bulletsLeft.
        Assert.Equal(("19", 19, 19), (Text("GUI/textAmmos_right"), Pref("bullets"), Obj("Weapon_Primary").GetComponent<MachineGun>().bulletsLeft));
        Assert.True(Obj("_bullets").GetComponentsInChildren<Renderer>().Length > 0);
        host.Tap("btnGrenadeLeft");
        host.Tap("btnGrenadeLeft");
        Assert.Equal(("4", 4), (Text("GUI/textAmmos_left"), Pref("grenades")));
        host.Wait(0.4f);
        // Both reload buttons start at x 50, and 0.4 seconds after the ammunition runs low they
        // are expected at x 18 and -18.
        Assert.Equal(18f, Obj("GUI/btnAddRightAmmo").transform.localPosition.x, 3);
        Assert.Equal(-18f, Obj("GUI/btnAddLeftAmmo").transform.localPosition.x, 3);
        Assert.NotNull(Obj("GUI/btnAddRightAmmo/blink").GetComponent<iTween>());
        // Five more taps from 4 grenades must leave the saved count at 0, so firing with none left
        // does not take it below zero.
        for (int i = 0; i < 5; i++) host.Tap("btnGrenadeLeft");
        Assert.Equal(0, Pref("grenades"));
    }

    [Fact]
    public void EachProjectileTakesItsDamageOffTheLifeAndTheBar()
    {
        Run(11);
        Hit("enemybullet");
        // The life drops by 3 for a grenade (9 to 6) and by 5 for a rocket (6 to 1). The bar's x
        // scale stays at a tenth of the life each time: 0.9, 0.6, 0.1.
        Assert.Equal((9, 0.9f), (carscript.cntPlayerLife, Bar()), new ApproxLife());
        Hit("enemygrenade");
        Assert.Equal((6, 0.6f), (carscript.cntPlayerLife, Bar()), new ApproxLife());
        Hit("enemyrocket");
        Assert.Equal((1, 0.1f), (carscript.cntPlayerLife, Bar()), new ApproxLife());
        // -0.45 equals -(1 - 0.1) / 2, which is the shift a unit-wide bar centred at 0 needs to
        // keep its left end in place at scale 0.1.
        Assert.Equal(-0.45f, Obj("GUI/top_center_lifebar/bar_green").transform.position.x, 3);
        Assert.False(carscript.isGameOver);
        Hit("enemymissile");
        Assert.True(carscript.isGameOver);
        Assert.Equal(0f, Bar());
    }

    /// <summary>
    /// Compares the life exactly and the bar scale within 1e-4, since scale products are floats.
    /// Hashing only the life keeps pairs that compare equal on the same hash.
    /// </summary>
    class ApproxLife : System.Collections.Generic.IEqualityComparer<(int, float)>
    {
        public bool Equals((int, float) a, (int, float) b) { return a.Item1 == b.Item1 && System.Math.Abs(a.Item2 - b.Item2) < 1e-4f; }
        public int GetHashCode((int, float) v) { return v.Item1; }
    }

    [Fact]
    public void AnEnemyInRangeFiresAtTheTruckAndDetonatesWhenHitEnough()
    {
        Run(0, ("bullets", 100));
        host.Wait(11);
        // Single throws unless exactly one active child of "enemies" exists 11 seconds into the
        // run.
        GameObject enemy = Engine.SceneObjects.Single(o => o.transform.parent?.name == "enemies" && o.activeSelf);
        host.Physics("OnTriggerEnter", "weaponrange");
        host.Frame();
        GameObject shot = GameObject.Find("enemybullet");
        Assert.NotNull(shot);
        Assert.True(shot.GetComponent<Rigidbody>().velocity.z > 0);
        host.Physics("OnCollisionEnter", "enemybullet");
        Assert.Equal(2, carscript.cntPlayerLife);
        host.Wait(5);
        // Ten hits of 1 destroy it; the enemy's own shots on the way can take a bullet or two.
        for (int i = 0; i < 14; i++) host.Tap("btnBulletRight");
        // Hit points are expected to stop at exactly 0, not below, even though the taps can
        // outnumber the hits needed.
        Assert.Equal(0f, enemy.GetComponent<DamageReceiver>().hitPoints);
        Assert.True(Obj("_explosions").GetComponentsInChildren<Renderer>().Length > 0);
        host.Wait(0.6f);
        Assert.True(enemy.GetComponent<RotateObject>().enabled);
        Assert.True(enemy.GetComponent<Rigidbody>().velocity.y > 0);
        Assert.Equal(1, Pref("enemiesdestroyed"));
    }

    [Fact]
    public void GameOverExplodesSavesTheLongestFightAndOffersMenuAndRestart()
    {
        // The preset longest fight of 0.01 is low, so the game over is expected to replace it with
        // the run's distance times 0.0005399568.
        Run(0, ("totalcash", 50), ("longestfight", 0.01f));
        host.Wait(2);
        Hit("enemymissile");
        Assert.True(carscript.isGameOver);
        Assert.True(Obj("playerexplosion").activeSelf);
        // Either death camera may be the one enabled; the assert only needs one of them.
        Assert.Contains(new[] { "deathcam1", "deathcam2" }, c => Obj(c).GetComponent<Camera>().enabled);
        Assert.Equal(carscript.runDistance * 0.0005399568f, PlayerPrefs.GetFloat("longestfight"), 4);
        Assert.False(Obj("GUI/GameOver").activeSelf);
        host.Wait(2.1f);
        Assert.True(Obj("GUI/GameOver").activeSelf);
        // The game-over distance label must show the same text as the in-run distance label.
        Assert.Equal(Text("GUI/top_right_dist/textDistance_val"), Text("GUI/GameOver/distance/textDistance"));
        Assert.Equal("50", Text("GUI/GameOver/cash/textCash"));
        host.Tap("btnRestartGameOver");
        host.Wait(0.25f);
        Assert.Equal("Gameplay", host.Scene);
        Assert.False(carscript.isGameOver);

        // After the restart, the test waits 4.3 seconds into the new run before the second fatal
        // hit.
        host.Wait(4.3f);
        Hit("enemymissile");
        host.Wait(2.1f);
        host.Tap("btnMainMenuGameOver");
        host.Wait(0.25f);
        Assert.Equal("MainMenu", host.Scene);
        NoErrors();
    }

    [Fact]
    public void TheChopperFliesInOnItsTriggerButNotDuringAStorm()
    {
        Run(0);
        carscript.stromstatus = carscript.StromStatus.running;
        host.Physics("OnTriggerEnter", "chopper_trigger");
        host.Wait(1);
        // With the storm running, the trigger must leave the chopper at y 30. Once the storm is
        // deactivated, the same trigger brings it to y 4 within 3.1 seconds.
        Assert.Equal(30f, Position("chopper").y);
        carscript.stromstatus = carscript.StromStatus.deactive;
        host.Physics("OnTriggerEnter", "chopper_trigger");
        host.Wait(3.1f);
        Assert.Equal(4f, Position("chopper").y, 3);
    }
}
