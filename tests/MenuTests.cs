/*
 * Drives the main menu as a player would, through taps, swipes, keys and waits on the test host.
 * It checks the seeded statistics, the popups that slide in and out, the sound toggle, and the
 * free cash video with its cooldown. It also covers the story scene and the paths to truck
 * selection and to exit. Most checks read PlayerPrefs or the positions and materials of scene
 * objects after timed waits.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstLaunchSeedsStatisticsAndItsStartMessageGivesCashOnce()
    {
        Start("MainMenu");
        host.Wait(1.1f);
        // On a first launch the start message has slid to y 0.2 after about a second; on the
        // relaunch below it stays at 25 because StartMessage was saved as 1.
        Assert.Equal(0.2f, Obj("Popup/popup_startmessage").transform.localPosition.y, 2);
        Assert.Equal("0", Text("bottom_box/icon_cash/lbl_TotalCash"));
        Assert.Equal(1000, Pref("totalearning"));
        Assert.Equal(1, Pref("trucksunlocked"));
        // While the start message is up the level boxes have their colliders off, so the host only
        // prints a notice for the tap.
        host.Tap("Level_box1");
        Assert.True(Printed("Level_box1 has its collider off"));
        host.Tap("btnOkStartMessage");
        Assert.Equal("1000", Text("bottom_box/icon_cash/lbl_TotalCash"));
        Assert.Equal(1, Pref("StartMessage"));

        Relaunch("MainMenu");
        host.Wait(1.1f);
        Assert.Equal(25f, Obj("Popup/popup_startmessage").transform.localPosition.y);
        Assert.Equal("1000", Text("bottom_box/icon_cash/lbl_TotalCash"));
        NoErrors();
    }

    [Fact]
    public void SwipesMoveOneLevelAndATapOnALevelBoxLoadsTruckSelection()
    {
        StartMenu();
        Renderer dot2 = Obj("MainMenu/paging/dot2").GetComponent<Renderer>();
        // A leftward drag across the strip moves to level 2, giving the second paging dot its
        // paging material and turning the first one white; the rightward drag moves back.
        host.Mouse(900, 360, 300, 360);
        Assert.Equal("paging2", dot2.sharedMaterial.name);
        Assert.Equal("white", Obj("MainMenu/paging/dot1").GetComponent<Renderer>().sharedMaterial.name);
        host.Mouse(300, 360, 900, 360);
        Assert.Equal("white", dot2.sharedMaterial.name);
        // A drag ending on a box, and the boxes of the last two levels, start nothing.
        host.Tap("Level_box3", FingerState.FingerMove);
        host.Tap("Level_box5");
        host.Tap("Level_box6");
        // After 0.3 s the scene is still MainMenu, so none of the three taps queued a load.
        host.Wait(0.3f);
        Assert.Equal("MainMenu", host.Scene);
        host.Tap("Level_box3");
        host.Wait(0.2f);
        Assert.Equal("TruckSelection", host.Scene);
        // Tapping box 3 sets both the static level enum and the saved gameLevel to the third level
        // before truck selection loads.
        Assert.Equal(MainMenuUI.GameLevel.Level3_Bandit, MainMenuUI.gamelevel);
        Assert.Equal(3, Pref("gameLevel"));
    }

    [Fact]
    public void SwipesStopAtTheFirstLevelAndOutsideTheStripDoNothing()
    {
        StartMenu();
        host.Mouse(300, 360, 900, 360);
        Assert.Equal("paging1", Obj("MainMenu/paging/dot1").GetComponent<Renderer>().sharedMaterial.name);
        // y 650 lies outside the strip of level boxes, so this drag leaves the page at 1, as did
        // the rightward drag with no level before the first.
        host.Mouse(900, 650, 300, 650);
        Assert.Equal("paging1", Obj("MainMenu/paging/dot1").GetComponent<Renderer>().sharedMaterial.name);
    }

    [Fact]
    public void StatisticsAndCreditsPopupsOpenBlockTheMenuAndClose()
    {
        Saved(("totalfights", 7), ("longestfight", 2.5f), ("enemiesdestroyed", 4), ("trucksunlocked", 2), ("totalearning", 1500), ("totalexpense", 300));
        StartMenu();
        host.Tap("boxStats");
        host.Wait(0.4f);
        // The values read trucksunlocked, enemiesdestroyed, longestfight with two decimals and an
        // M, totalfights, then totalearning and totalexpense with a dollar sign, so 2.5 shows as
        // 2.50M.
        Assert.Equal("2\n4\n2.50M\n7\n$1500\n$300", Text("Popup/popup_stats/values"));
        Assert.Equal(0f, Obj("Popup/popup_stats").transform.localPosition.x, 3);
        host.Tap("btnInfo");
        // An open popup turns off the menu's colliders, so the credits button cannot be tapped
        // until the statistics close.
        Assert.True(Printed("btnInfo has its collider off"));
        host.Tap("btnStatsClose");
        host.Wait(0.4f);
        Assert.Equal(-30f, Obj("Popup/popup_stats").transform.localPosition.x, 3);
        host.Tap("btnInfo");
        host.Wait(0.4f);
        Assert.Equal(0f, Obj("Popup/popup_credit").transform.localPosition.x, 3);
        host.Tap("btnCreditClose");
        host.Wait(0.4f);
        Assert.Equal(-30f, Obj("Popup/popup_credit").transform.localPosition.x, 3);
        Assert.True(Obj("Level_box1").GetComponent<Collider>().enabled);
    }

    [Fact]
    public void SoundButtonMutesAndTheMuteButtonUnmutes()
    {
        StartMenu();
        // Muting sets the volume from 0.5 to 0 and saves GameSound 0; unmuting saves 1, which the
        // relaunch reads to hide the mute button.
        Assert.Equal(0.5f, AudioListener.volume);
        host.Tap("btnSound");
        host.Frame();
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, Pref("GameSound"));
        Assert.True(Obj("btnSoundMute").activeSelf);
        host.Tap("btnSoundMute");
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(1, Pref("GameSound"));
        Relaunch("MainMenu");
        Assert.False(Obj("MainMenu/btnSoundMute").activeSelf);
    }

    [Fact]
    public void FreeCashVideoPaysAndStartsACooldownThatSurvivesARelaunch()
    {
        StartMenu();
        Assert.True(Obj("MainMenu/btnMoreGames").activeSelf);
        host.Tap("btnMoreGames");
        // The video prints openVideo(0) and pays at once: the 1000 from the start message plus
        // 3000 gives 4000.
        Assert.True(Printed("openVideo(0)"));
        Assert.Equal(4000, Pref("totalcash"));
        host.Wait(2);
        // Two seconds in, the label reads 178s, so the cooldown runs 180 seconds, and a second tap
        // during it pays nothing.
        Assert.Equal("178s", Text("MainMenu/adNum"));
        host.Tap("btnMoreGames");
        Assert.Equal(4000, Pref("totalcash"));

        // The cooldown is counted from the time reset() saved; a relaunch goes on from what is left.
        DateTime now = DateTime.Now;
        Saved(("nian", now.Year), ("yue", now.Month), ("ri", now.Day), ("shi", now.Hour), ("fen", now.Minute), ("miao", now.Second));
        Relaunch("MainMenu");
        host.Frame();
        // With the saved time set to now, the relaunch leaves between 170 and 178 seconds of
        // adTime.
        Assert.InRange(PlayerPrefs.GetFloat("adTime"), 170f, 178f);
        // Another hour or day ends it.
        Saved(("shi", (now.Hour + 1) % 24));
        Relaunch("MainMenu");
        host.Frame();
        Assert.Equal(string.Empty, Text("MainMenu/adNum"));
    }

    [Fact]
    public void StoryPlaysItsDialogueAndBattleThenReturnsToTheMenu()
    {
        StartMenu();
        host.Tap("btnPlayStory");
        host.Wait(0.2f);
        Assert.Equal("Story", host.Scene);
        // The soldier's line appears on its own camera after 2.6 s and 6.6 s; later waits step
        // through the truck's lines, three explosions and the end screen's fade before the menu
        // loads.
        host.Wait(2.6f + 6.6f);
        Assert.StartsWith("Stop!!! Who are you?", Text("text_soldier"));
        Assert.True(Obj("cam_soldier").GetComponent<Camera>().enabled);
        host.Wait(3.5f);
        Assert.StartsWith("I am a fighter also", Text("1_playertruck/text_MT"));
        Assert.True(Obj("1_playertruck/cam_truck").GetComponent<Camera>().enabled);
        host.Wait(13.5f);
        Assert.Equal("Stop me, If you can...", Text("1_playertruck/text_MT"));
        host.Wait(2.6f);
        Assert.False(story_0.blnStop);
        host.Wait(1.5f);
        Assert.Equal(3, Engine.SceneObjects.Count(o => o.name == "Explosion 15(Clone)"));
        host.Wait(1.1f);
        Assert.Equal(1f, Obj("end_screen").GetComponent<Renderer>().material.color.a);
        host.Wait(1);
        Assert.Equal("MainMenu", host.Scene);
        NoErrors();
    }

    [Fact]
    public void AClickAnywhereSkipsTheStory()
    {
        Start("Story");
        host.Wait(1);
        host.Click(640, 360);
        host.Frame();
        Assert.Equal("MainMenu", host.Scene);
    }

    [Fact]
    public void EscapeExitsThroughTheBridgeAndBOrSpaceDeleteAllSavedData()
    {
        StartMenu();
        // B and Space each delete all saved data, even with the store open; Escape does nothing in
        // the store, and from the menu it prints the exit line and requests quit.
        host.Key(KeyCode.B);
        Assert.False(PlayerPrefs.HasKey("totalcash"));
        host.Tap("store1");
        PlayerPrefs.SetInt("totalcash", 5);
        host.Key(KeyCode.Space);
        Assert.False(PlayerPrefs.HasKey("totalcash"));
        host.Key(KeyCode.Escape);
        Assert.False(Engine.quitRequested);
        host.Tap("btnBackStore");
        host.Key(KeyCode.Escape);
        Assert.True(Printed("Ad bridge: exit"));
        Assert.True(Engine.quitRequested);
    }
}
