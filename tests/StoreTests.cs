/*
 * Buys ammunition packs and trucks in the menu store and checks saved cash, expense and ammunition
 * against expected amounts. Buy taps a button, waits for the confirmation popup, taps OK and waits
 * for it to close. The first test sums the Packs table pack by pack.
 */
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Amounts added by each pack and its price; all four kinds together cost 4000.
    /// </summary>
    static readonly (string pack, int bullets, int grenades, int rockets, int missiles, int price)[] Packs =
    {
        ("btn_bullets", 1000, 0, 0, 0, 1000), ("btn_grenades", 0, 200, 0, 0, 1000), ("btn_rockets", 0, 0, 100, 0, 1000),
        ("btn_missiles", 0, 0, 0, 50, 1000), ("btn_bullets_grenades", 1500, 300, 0, 0, 2000), ("btn_bullets_rockets", 1500, 0, 150, 0, 2000),
        ("btn_bullets_missile", 1500, 0, 0, 100, 2000), ("btn_allAmmos", 1700, 350, 200, 150, 4000),
    };

    void Buy(string button)
    {
        host.Tap(button);
        host.Wait(0.4f);
        host.Tap("btnOk");
        host.Wait(0.4f);
    }

    [Fact]
    public void EachAmmunitionPackAddsItsOwnAmountsForItsPrice()
    {
        Saved(("totalcash", 20000), ("StartMessage", 1), ("bullets", 10), ("grenades", 10), ("rockets", 10), ("missiles", 10));
        Start("MainMenu");
        host.Tap("store1");
        Assert.True(Obj("Store/2_Ammos").activeInHierarchy);
        // Running totals start from the saved values; after all eight packs, 14000 has been spent
        // and 6000 cash is left.
        int cash = 20000, expense = 0, bullets = 10, grenades = 10, rockets = 10, missiles = 10;
        foreach (var p in Packs)
        {
            Buy(p.pack);
            cash -= p.price; expense += p.price;
            bullets += p.bullets; grenades += p.grenades; rockets += p.rockets; missiles += p.missiles;
            Assert.Equal((cash, expense), (Pref("totalcash"), Pref("totalexpense")));
            Assert.Equal((bullets, grenades, rockets, missiles), (Pref("bullets"), Pref("grenades"), Pref("rockets"), Pref("missiles")));
        }
        Assert.Equal(cash.ToString(), Text("StoreUI/lbl_TotalCash"));
    }

    [Fact]
    public void TooLittleCashLeavesOkAloneAndBuysNothingAndCancelBuysNothing()
    {
        Saved(("totalcash", 1500), ("StartMessage", 1));
        Start("MainMenu");
        host.Tap("store0");
        host.Tap("btn_allAmmos");
        // At 1500 the 4000 pack is out of reach, so the popup hides Cancel and centres OK, and the
        // other pack buttons lose their colliders until it closes.
        Assert.False(Obj("popup_inapp/btnCancel").activeSelf);
        Assert.Equal(0f, Obj("popup_inapp/btnOk").transform.localPosition.x);
        Assert.False(Obj("btn_bullets").GetComponent<Collider>().enabled);
        host.Wait(0.4f);
        host.Tap("btnOk");
        host.Wait(0.4f);
        host.Tap("btn_bullets");
        host.Wait(0.4f);
        host.Tap("btnCancel");
        host.Wait(0.4f);
        Assert.Equal(1500, Pref("totalcash"));
        // Nothing bought means the bullets key was never written.
        Assert.False(PlayerPrefs.HasKey("bullets"));
        Assert.True(Obj("btn_bullets").GetComponent<Collider>().enabled);

        host.Tap("btnBackStore");
        Assert.True(Obj("MainMenu").activeSelf);
        Assert.False(Obj("Store").activeSelf);
        Assert.Equal("1500", Text("bottom_box/icon_cash/lbl_TotalCash"));
    }

    [Fact]
    public void TrucksPageShowsPricesAndAmmunitionAndScrollsByDrag()
    {
        StartMenu();
        host.Tap("store2");
        Assert.Equal("Ammo: 100", Text("Truck_4/lbl_ammos1"));
        Assert.Equal("Ammo 2: 50", Text("Truck_4/lbl_ammos2"));
        Assert.Equal("6000", Text("btn_truck4/lbl_price"));
        Assert.Equal("18000", Text("btn_truck11/lbl_price"));
        // Truck 0 has no price and no cash icon; prices are filled in again each time the page
        // opens.
        Assert.Equal("", Text("btn_truck0/lbl_price"));
        Assert.False(Obj("btn_truck0/cash_icon").activeSelf);
        host.Tap("btnBackStore");
        host.Tap("store2");
        Assert.Equal("6000", Text("btn_truck4/lbl_price"));
        NoErrors();
        host.Mouse(640, 200, 640, 600);
        host.Wait(3);
        // Dragging down scrolls the store camera, which settles between y -25.5 and -10.
        Assert.InRange(Obj("camStore").transform.position.y, -25.5f, -10f);
    }

    [Fact]
    public void BuyingALockedTruckUnlocksItEverywhereAndAddsItsOwnAmmunition()
    {
        Saved(("totalcash", 9000), ("StartMessage", 1), ("bullets", 5), ("rockets", 5));
        Start("MainMenu");
        host.Tap("store2");
        // A drag ending on a truck button opens no purchase popup, which stays at x -30.
        host.Tap("btn_truck3", FingerState.FingerMove);
        Assert.Equal(-30f, Obj("popup_inapp").transform.position.x);
        Buy("btn_truck5");
        // Truck 5 costs 8000: cash drops from 9000 to 1000, one more truck counts as unlocked, and
        // it brings 100 bullets and 30 rockets.
        Assert.Equal(1000, Pref("totalcash"));
        Assert.Equal(8000, Pref("totalexpense"));
        Assert.Equal(2, Pref("trucksunlocked"));
        Assert.Equal("no", PlayerPrefs.GetString("playertruck_5locked"));
        Assert.Equal((105, 35), (Pref("bullets"), Pref("rockets")));
        Assert.False(Obj("btn_truck5").GetComponent<Collider>().enabled);
        Assert.Equal("The Mobster", Text("achievement_box"));

        // Not enough left for another.
        Buy("btn_truck6");
        Assert.Equal(1000, Pref("totalcash"));
        Assert.Equal("yes", PlayerPrefs.GetString("playertruck_6locked"));

        Saved(("gameLevel", 2), ("StartMessageTruck", 1));
        Relaunch("TruckSelection");
        // Level 2 starts truck selection at truck 3, so two Next taps reach truck 5, now shown
        // unlocked.
        host.Tap("btnNext");
        host.Tap("btnNext");
        host.Frame();
        Assert.Equal("Mobster - Salem", Text("GUI/lbl_name"));
        Assert.False(Obj("Locked_Sphere").activeSelf);
    }
}
