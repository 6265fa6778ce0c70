/*
 * Exercises the static CommonFunctions helpers from the main menu. It covers lookups of
 * achievement ids and names and of truck data in the game dictionary. It also checks how truck
 * lock flags move between that dictionary and PlayerPrefs: saving writes the dictionary's flags
 * out, and loading reads saved flags back while unsaved ones keep their built-in values. The
 * second test covers the loading indicator and the connection check, which follows
 * Application.internetReachability.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CommonFunctionsTests : GameTest
{
    [Fact]
    public void LooksUpAchievementsAndTruckDataAndKeepsTheLocksOfAllTwelveTrucks()
    {
        Start("MainMenu");
        Assert.Equal("ACHIEVEMENT_ID_GOLD", CommonFunctions.GetAchievementID("smt.gold"));
        // An unknown key throws for the id lookup, while the name lookup on the same key returns
        // an empty string.
        Assert.Throws<KeyNotFoundException>(() => CommonFunctions.GetAchievementID("smt.none"));
        Assert.Equal("Born to Fight", CommonFunctions.GetAchievementName("smt.btf"));
        Assert.Equal("", CommonFunctions.GetAchievementName("smt.none"));
        Assert.Equal("Robber - Kingston", CommonFunctions.getGameDictionaryData("playertruck_11name"));
        // The number is taken from the level name, so "Level12" gives 12 even with 5 passed as the
        // second argument.
        Assert.Equal(12, CommonFunctions.getLevelNumber("Level12", 5));

        CommonFunctions.changeGameDictionary("playertruck_11locked", "no");
        Assert.Equal("no", PlayerPrefs.GetString("playertruck_11locked"));
        // Wiping PlayerPrefs before savePlayerData shows that the save rewrites the lock flags
        // from the dictionary: truck 11 comes back as "no" and truck 10 keeps "yes".
        PlayerPrefs.DeleteAll();
        CommonFunctions.savePlayerData();
        Assert.Equal("no", PlayerPrefs.GetString("playertruck_11locked"));
        Assert.Equal("yes", PlayerPrefs.GetString("playertruck_10locked"));
        PlayerPrefs.SetString("playertruck_11locked", "yes");
        CommonFunctions.getPlayerData();
        Assert.Equal("yes", CommonFunctions.getGameDictionaryData("playertruck_11locked"));
        // Flags never saved keep the built-in ones.
        PlayerPrefs.DeleteAll();
        CommonFunctions.getPlayerData();
        Assert.Equal(("no", "yes"), (CommonFunctions.getGameDictionaryData("playertruck_0locked"), CommonFunctions.getGameDictionaryData("playertruck_11locked")));
    }

    [Fact]
    public void ShowLoadingAndTheConnectionCheck()
    {
        Start("MainMenu");
        CommonFunctions.ShowLoading(Obj("loading"), Obj("MainMenu/LevelSelection"));
        Assert.True(Obj("loading").GetComponent<Renderer>().enabled);
        Assert.False(Obj("Level_box1").activeSelf);
        CommonFunctions.ShowLoading(Obj("loading"), null);
        // Reachability starts as NotReachable, so the check fails; a carrier data network counts
        // as connected, and the value is set back afterwards for later tests.
        Assert.False(CommonFunctions.CheckInternetConnection());
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Assert.True(CommonFunctions.CheckInternetConnection());
        Application.internetReachability = NetworkReachability.NotReachable;
    }
}
