/*
 * Drives the game through the test host and checks the achievement notification box. It checks the
 * box's text after milestones are reached during a run, or after a truck is bought in the main
 * menu. It also checks the box's y position while it shows and after it slides back.
 */
using UnityEngine;
using Xunit;

/// <summary>Every milestone shows its notification with its name once.</summary>
public class AchievementTests : GameTest
{
    float BoxY() { return Obj("achievement_box").transform.position.y; }

    [Fact]
    public void MilestonesOfARunShowTheirNamesOnceAndSlideBack()
    {
        Go(0, ("totalfights", 24), ("achievement_cash", 980), ("totalcash", 0));
        host.Wait(0.6f);
        Assert.Equal("Born to Fight", Text("achievement_box"));
        // While the notification shows, the box is expected at y 18. After 4.5 more seconds it
        // should be back at y 24, 6 units higher.
        Assert.Equal(18f, BoxY(), 3);
        host.Wait(4.5f);
        Assert.Equal(24f, BoxY(), 3);
        host.Wait(1.2f);
        host.Physics("OnTriggerEnter", "cash");
        Assert.Equal("Account Holder", Text("achievement_box"));
        Obj("_powerItems/power_strom").SetActiveRecursively(true);
        host.Physics("OnTriggerEnter", "power_strom");
        Assert.Equal("Road Heater", Text("achievement_box"));
        host.Wait(3.5f);
        Assert.Equal("Dabbler", Text("achievement_box"));
        Assert.Contains("smt.dabbler", MainMenuUI.UnlockedAchievements.ToArray());
        // The count of unlocked achievements is taken after "Dabbler" shows, and is checked again
        // a second later, so no milestone may be unlocked a second time.
        int shown = MainMenuUI.UnlockedAchievements.Count;
        host.Wait(1);
        Assert.Equal(shown, MainMenuUI.UnlockedAchievements.Count);
        NoErrors();
    }

    [Fact]
    public void AnAchievementAlreadyShownIsNotShownAgain()
    {
        Saved(("StartMessage", 1), ("totalcash", 20000), ("trucksunlocked", 1));
        Start("MainMenu");
        host.Tap("store2");
        host.Tap("btn_truck4");
        host.Wait(0.4f);
        host.Tap("btnOk");
        host.Wait(0.8f);
        Assert.Equal("The Mobster", Text("achievement_box"));
        // In the menu the box shows at y 1 and slides back to y 7, again 6 units apart.
        Assert.Equal(1f, BoxY(), 3);
        host.Wait(4.5f);
        Assert.Equal(7f, BoxY(), 3);
        host.Tap("btn_truck5");
        host.Wait(0.4f);
        host.Tap("btnOk");
        host.Wait(0.5f);
        // The box stays at y 7 after the next purchase even though trucksunlocked reaches 3, so
        // "The Mobster" notification must not return.
        Assert.Equal(7f, BoxY(), 3);
        Assert.Equal(3, PlayerPrefs.GetInt("trucksunlocked"));
    }
}
