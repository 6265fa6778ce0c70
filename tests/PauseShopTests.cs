/*
 * Covers the pause popup and the in-run ammunition packs. Opening either one sets
 * carscript.blnPause and slides its popup in, and closing or buying clears the flag. Purchases are
 * checked against saved cash, ammunition and expense, the HUD labels and the weapon's bulletsLeft.
 */
using UnityEngine;
using Xunit;

/// <summary>Pause, and the ammunition shop in the game.</summary>
public class PauseShopTests : GameTest
{
    [Fact]
    public void PauseStopsTimeOnceThePopupIsInAndResumeGoesOn()
    {
        Run(0, ("GameSound", 1));
        host.Tap("btnPause");
        Assert.True(Printed("openInsert"));
        Assert.True(carscript.blnPause);
        host.Wait(0.3f);
        Assert.Equal(6f, Obj("Popup/popup_pause").transform.localPosition.y, 3);
        // Time stops only once the popup has slid in, so after 0.3 s timeScale is 0 and the
        // truck's z stays put for another second.
        Assert.Equal(0f, Time.timeScale);
        float z = Position("playertruck").z;
        host.Wait(1);
        Assert.Equal(z, Position("playertruck").z);
        host.Tap("btnMusicDown");
        Assert.True(AudioListener.pause);
        host.Tap("btnMusicOpen");
        Assert.False(AudioListener.pause);
        host.Tap("btnResume");
        // Resume restores timeScale at once, but blnPause clears and the popup returns to y 50
        // only after its slide; the truck then gets more than 20 units further on.
        Assert.Equal(1f, Time.timeScale);
        host.Wait(0.4f);
        Assert.False(carscript.blnPause);
        Assert.Equal(50f, Obj("Popup/popup_pause").transform.localPosition.y, 3);
        Assert.True(Position("playertruck").z < z - 20);

        host.Tap("btnPause");
        host.Wait(0.4f);
        host.Tap("btnMainMenu");
        host.Wait(0.25f);
        Assert.Equal("MainMenu", host.Scene);
    }

    [Fact]
    public void ReloadOpensThePacksAndAPackWithEnoughCashAddsAmmunition()
    {
        Run(0, ("totalcash", 500), ("bullets", 15));
        host.Tap("btnAddRightAmmo");
        Assert.True(carscript.blnPause);
        host.Wait(0.4f);
        Assert.Equal(0f, Obj("Popup/popup_bullets").transform.localPosition.x, 3);
        host.Tap("btn200_bullets");
        host.Wait(0.4f);
        Assert.Equal(0f, Obj("Popup/popup_inapp").transform.localPosition.x, 3);
        host.Tap("btnOk");
        // The 200 pack costs 200: 500 cash becomes 300, 15 bullets become 115, and 200 is added to
        // totalexpense.
        Assert.Equal((300, 115), (Pref("totalcash"), Pref("bullets")));
        Assert.Equal(("300", "115"), (Text("GUI/top_left_cash/textCash_val"), Text("GUI/textAmmos_right")));
        Assert.Equal(115, Obj("Weapon_Primary").GetComponent<MachineGun>().bulletsLeft);
        Assert.False(carscript.blnPause);
        Assert.Equal(200, Pref("totalexpense"));

        // Too little cash buys nothing; Cancel and the close button just close.
        host.Tap("btnAddRightAmmo");
        // The 500 pack needs more than the 300 left, so OK changes nothing.
        host.Tap("btn500_bullets");
        host.Tap("btnOk");
        Assert.Equal((300, 115), (Pref("totalcash"), Pref("bullets")));
        host.Tap("btnAddRightAmmo");
        host.Tap("btn100_bullets");
        host.Tap("btnCancel");
        Assert.Equal(300, Pref("totalcash"));
        host.Tap("btnAddRightAmmo");
        host.Tap("btnClose_bullets");
        host.Wait(0.4f);
        Assert.Equal(100f, Obj("Popup/popup_bullets").transform.localPosition.x, 3);
        Assert.False(carscript.blnPause);
    }

    [Fact]
    public void TheSecondWeaponsReloadOpensTheLaunchersPack()
    {
        Run(5, ("totalcash", 500), ("rockets", 2));
        host.Tap("btnAddLeftAmmo");
        host.Wait(0.4f);
        Assert.Equal(0f, Obj("Popup/popup_rockets").transform.localPosition.x, 3);
        Assert.Equal(100f, Obj("Popup/popup_grenades").transform.localPosition.x, 3);
        // Truck 5's left reload opens the rockets popup while the grenades one stays at x 100; the
        // 400 pack costs 400 and adds 60, so 500 and 2 become 100 and 62.
        host.Tap("btn400_rockets");
        host.Tap("btnOk");
        Assert.Equal((100, 62), (Pref("totalcash"), Pref("rockets")));
        Assert.Equal(62, Obj("Weapon_Secondary").GetComponent<MachineGun>().bulletsLeft);
    }
}
