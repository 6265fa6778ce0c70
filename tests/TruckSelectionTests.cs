/*
 * Drives the truck selection scene through a test host. Each test seeds saved values, starts the
 * scene, taps objects by name, then checks active objects, label text and saved preferences.
 * Select is the shared setup: the values must be saved before Start so the scene reads them when
 * it loads. The tests cover browsing the trucks, buying with enough or too little cash, and
 * leaving the scene by Go or Back.
 */
using UnityEngine;
using Xunit;

public class TruckSelectionTests : GameTest
{
    void Select(int level, params (string key, object value)[] saved)
    {
        // Caller values are saved first and gameLevel second, then the scene starts with them
        // already in place.
        Saved(saved);
        Saved(("gameLevel", level));
        Start("TruckSelection");
    }

    [Fact]
    public void ShowsTheLevelsTrucksAndNextAndPrevStopAtTheEnds()
    {
        Select(2);
        host.Wait(1);
        // Without StartMessageTruck set, the start popup sits near 13 after one second. The check
        // allows one decimal place.
        Assert.Equal(13f, Obj("Popup/popup_startmessage").transform.localPosition.y, 1);
        host.Tap("btnNext");
        // While the popup is open, btnNext's collider is off, so the tap only prints a message.
        Assert.True(Printed("btnNext has its collider off"));
        host.Tap("btnOkStartMessage");
        Assert.True(Obj("truck3").activeSelf);
        Assert.Equal("Mobster - Firview", Text("GUI/lbl_name"));
        Assert.Equal("MFTG004", Text("GUI/lbl_weapon1"));
        Assert.Equal("", Text("GUI/lbl_weapon2"));
        Assert.True(Obj("Locked_Sphere").activeSelf);
        Assert.Equal("5000", Text("Locked_Sphere/lbl_price"));
        host.Tap("btnNext");
        Assert.Equal(("Mobster - Marion", "MMGL005", "Ammo\n50"), (Text("GUI/lbl_name"), Text("GUI/lbl_weapon2"), Text("GUI/lbl_ammos2")));
        host.Tap("btnNext");
        host.Tap("btnNext");
        Assert.Equal("Mobster - Salem", Text("GUI/lbl_name"));
        Assert.True(Obj("truck5").activeSelf);
        host.Wait(0.3f);
        // After 0.3 seconds the newly shown truck has reached a y of -18.
        Assert.Equal(-18f, Obj("truck5").transform.position.y);
        for (int i = 0; i < 3; i++) host.Tap("btnPrev");
        Assert.Equal("Mobster - Firview", Text("GUI/lbl_name"));
        // Paging back three times leaves only the shown truck active.
        Assert.False(Obj("truck4").activeSelf);

        Relaunch("TruckSelection");
        host.Wait(1);
        // On the second visit the popup stays at 100 instead of moving to 13.
        Assert.Equal(100f, Obj("Popup/popup_startmessage").transform.localPosition.y);
    }

    [Fact]
    public void UnlockingWithEnoughCashBuysTheShownTruckWithItsOwnAmmunition()
    {
        Select(2, ("totalcash", 12000), ("StartMessageTruck", 1), ("trucksunlocked", 1), ("bullets", 10), ("grenades", 10));
        host.Tap("btnNext");
        host.Tap("TapToUnlock");
        Assert.True(Obj("popup_inapp/btnCancel").activeSelf);
        Assert.False(Obj("btnNext").GetComponent<Collider>().enabled);
        host.Wait(0.4f);
        host.Tap("btnOk");
        host.Wait(0.4f);
        // Buying the 6000 truck takes cash from 12000 to 6000 and unlocked trucks from 1 to 2. Its
        // ammunition adds 100 bullets and 50 grenades to the seeded 10 each.
        Assert.Equal(6000, Pref("totalcash"));
        Assert.Equal("6000", Text("GUI/lbl_TotalCash"));
        Assert.Equal("no", PlayerPrefs.GetString("playertruck_4locked"));
        Assert.Equal(2, Pref("trucksunlocked"));
        Assert.Equal(6000, Pref("totalexpense"));
        Assert.Equal((110, 60), (Pref("bullets"), Pref("grenades")));
        Assert.False(Obj("Locked_Sphere").activeSelf);
        Assert.True(Obj("btnNext").GetComponent<Collider>().enabled);

        // The other locked truck of the level, in the same visit.
        host.Tap("btnPrev");
        host.Frame();
        Assert.True(Obj("Locked_Sphere/TapToUnlock").activeInHierarchy);
        Assert.Equal("5000", Text("Locked_Sphere/lbl_price"));
        Assert.True(Obj("Locked_Sphere/lbl_price").activeInHierarchy);
        host.Tap("TapToUnlock");
        host.Wait(0.4f);
        host.Tap("btnOk");
        host.Wait(0.4f);
        // The second purchase costs 5000, so the remaining 6000 becomes 1000.
        Assert.Equal((1000, "no"), (Pref("totalcash"), PlayerPrefs.GetString("playertruck_3locked")));
    }

    [Fact]
    public void UnlockingWithTooLittleCashOffersTheRewardedVideoInstead()
    {
        Select(3, ("totalcash", 100), ("StartMessageTruck", 1));
        host.Tap("TapToUnlock");
        // When cash is short, the popup shows no Cancel button.
        Assert.False(Obj("popup_inapp/btnCancel").activeSelf);
        host.Wait(0.4f);
        host.Tap("btnOk");
        host.Wait(0.4f);
        Assert.True(Printed("openNoCash(2)"));
        // The "yes" default covers an unset key, which still means the truck is locked.
        Assert.Equal("yes", PlayerPrefs.GetString("playertruck_6locked", "yes"));
        // The no-cash path adds 3000, so 100 becomes 3100.
        Assert.Equal(3100, Pref("totalcash"));
        Assert.Equal("3100", Text("GUI/lbl_TotalCash"));
    }

    [Fact]
    public void GoPlaysAnUnlockedTruckOnlyAndBackReturnsToTheMenu()
    {
        Select(1, ("StartMessageTruck", 1));
        host.Tap("btnNext");
        host.Tap("btnGo");
        host.Wait(0.3f);
        // The next truck at level 1 is locked, so Go leaves the scene unchanged.
        Assert.Equal("TruckSelection", host.Scene);
        host.Tap("btnPrev");
        host.Tap("btnGo");
        host.Wait(0.2f);
        Assert.Equal("GamePlay", host.Scene);
        // selectedTruck is static, so it can still be read after the scene change.
        Assert.Equal(TruckSelection.Truck.Mafia_Clinton, TruckSelection.selectedTruck);

        // Select starts the scene again within the same test.
        Select(1, ("StartMessageTruck", 1));
        host.Tap("btnBack");
        host.Wait(0.2f);
        Assert.Equal("MainMenu", host.Scene);
    }
}
