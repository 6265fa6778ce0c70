/*
 * Holds static data shared across scenes: achievement keys mapped to IDs and to display names,
 * plus a string table describing twelve player trucks. The truck table starts with built-in
 * values. getPlayerData overwrites each lock flag that PlayerPrefs has saved, changeGameDictionary
 * replaces one entry and saves it, and savePlayerData writes every lock flag back. Callers read
 * entries through getGameDictionaryData with keys made of playertruck_, an index and a field name.
 * The remaining members are small helpers for a loading indicator, level numbers and network
 * reachability.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CommonFunctions : MonoBehaviour
{
    /// <summary>
    /// Sets how many trucks the load and save loops visit: indices 0 to 11. It must not exceed the
    /// trucks in gameDictionary, or savePlayerData throws KeyNotFoundException on the missing lock
    /// key. Being public and static, any code can change it at run time.
    /// </summary>
    public static int totalPlayerTrucks = 12;
    public static int AdTurn = 0;

    static String AdMobId = "YOUR_ADMOB_BANNER_ID";
    static String AdMobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";

    public static String HighScoresId = "YOUR_LEADERBOARD_ID";

    static String CBAppId = "YOUR_CHARTBOOST_APP_ID";
    static String CBAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
    static String UnityAdId = "YOUR_UNITY_ADS_GAME_ID";

    /// <summary>
    /// Holds the same 28 keys that GetAchievementName switches on. Each key maps to the ID string
    /// that GetAchievementID returns.
    /// </summary>
    private static Dictionary<String, String> AchievementDictionary = new Dictionary<String, String>()
                                                                   {
                                                                       {"smt.dabbler","ACHIEVEMENT_ID_DABBLER"},
                                                                       {"smt.racer","ACHIEVEMENT_ID_RACER"},
                                                                       {"smt.jogger","ACHIEVEMENT_ID_JOGGER"},
                                                                       {"smt.bronze","ACHIEVEMENT_ID_BRONZE"},
                                                                       {"smt.silver","ACHIEVEMENT_ID_SILVER"},
                                                                       {"smt.gold","ACHIEVEMENT_ID_GOLD"},
                                                                       {"smt.account","ACHIEVEMENT_ID_ACCOUNT"},
                                                                       {"smt.piggy","ACHIEVEMENT_ID_PIGGY"},
                                                                       {"smt.aggr","ACHIEVEMENT_ID_AGGR"},
                                                                       {"smt.vaccum","ACHIEVEMENT_ID_VACCUM"},
                                                                       {"smt.bags","ACHIEVEMENT_ID_BAGS"},
                                                                       {"smt.carton","ACHIEVEMENT_ID_CARTON"},
                                                                       {"smt.chest","ACHIEVEMENT_ID_CHEST"},
                                                                       {"smt.hollow","ACHIEVEMENT_ID_HOLLOW"},
                                                                       {"smt.invisible","ACHIEVEMENT_ID_INVISIBLE"},
                                                                       {"smt.elephant","ACHIEVEMENT_ID_ELEPHANT"},
                                                                       {"smt.heavy","ACHIEVEMENT_ID_HEAVY"},
                                                                       {"smt.heater","ACHIEVEMENT_ID_HEATER"},
                                                                       {"smt.ghost","ACHIEVEMENT_ID_GHOST"},
                                                                       {"smt.clean","ACHIEVEMENT_ID_CLEAN"},
                                                                       {"smt.eagle","ACHIEVEMENT_ID_EAGLE"},
                                                                       {"smt.btf","ACHIEVEMENT_ID_BTF"},
                                                                       {"smt.prof","ACHIEVEMENT_ID_PROF"},
                                                                       {"smt.mega","ACHIEVEMENT_ID_MEGA"},
                                                                       {"smt.epic","ACHIEVEMENT_ID_EPIC"},
                                                                       {"smt.mobster","ACHIEVEMENT_ID_MOBSTER"},
                                                                       {"smt.bandit","ACHIEVEMENT_ID_BANDIT"},
                                                                       {"smt.robber","ACHIEVEMENT_ID_ROBBER"},
    };
    /// <summary>
    /// Stores every value as text under playertruck_ plus the index plus a field name. For example,
    /// index 4 and weapon2 give playertruck_4weapon2, whose value is MMGL005. Readers must parse
    /// resistance, ammos and unlockvalue themselves. An absent second weapon is the text "null",
    /// not a null reference. Only truck 0 starts unlocked, and unlock values rise with the index
    /// from 0 to 18000.
    /// </summary>
    static Dictionary<string, string> gameDictionary = new Dictionary<string, string>()
                                                       {
                                                           {"playertruck_0name","Mafia - Clinton"},
                                                           {"playertruck_0resistance","3"},
                                                           {"playertruck_0locked","no"},
                                                           {"playertruck_0weapon1","MCMG001"},
                                                           {"playertruck_0weapon2","null"},
                                                           {"playertruck_0ammos1","100"},
                                                           {"playertruck_0ammos2","null"},
                                                           {"playertruck_0unlockvalue","0"},

                                                           {"playertruck_1name","Mafia - Franklin"},
                                                           {"playertruck_1resistance","3"},
                                                           {"playertruck_1locked","yes"},
                                                           {"playertruck_1weapon1","MFTG002"},
                                                           {"playertruck_1weapon2","null"},
                                                           {"playertruck_1ammos1","100"},
                                                           {"playertruck_1ammos2","null"},
                                                           {"playertruck_1unlockvalue","2000"},

                                                            {"playertruck_2name","Mafia - Greenville"},
                                                           {"playertruck_2resistance","3"},
                                                           {"playertruck_2locked","yes"},
                                                           {"playertruck_2weapon1","MGSG003"},
                                                           {"playertruck_2weapon2","null"},
                                                           {"playertruck_2ammos1","100"},
                                                           {"playertruck_2ammos2","null"},
                                                           {"playertruck_2unlockvalue","3000"},

                                                           {"playertruck_3name","Mobster - Firview"},
                                                           {"playertruck_3resistance","5"},
                                                           {"playertruck_3locked","yes"},
                                                           {"playertruck_3weapon1","MFTG004"},
                                                           {"playertruck_3weapon2","null"},
                                                           {"playertruck_3ammos1","100"},
                                                           {"playertruck_3ammos2","null"},
                                                           {"playertruck_3unlockvalue","5000"},

                                                           {"playertruck_4name","Mobster - Marion"},
                                                           {"playertruck_4resistance","5"},
                                                           {"playertruck_4locked","yes"},
                                                           {"playertruck_4weapon1","MMMG005"},
                                                           {"playertruck_4weapon2","MMGL005"},
                                                           {"playertruck_4ammos1","100"},
                                                           {"playertruck_4ammos2","50"},
                                                           {"playertruck_4unlockvalue","6000"},

                                                           {"playertruck_5name","Mobster - Salem"},
                                                           {"playertruck_5resistance","6"},
                                                           {"playertruck_5locked","yes"},
                                                           {"playertruck_5weapon1","MSMG006"},
                                                           {"playertruck_5weapon2","MSRL006"},
                                                           {"playertruck_5ammos1","100"},
                                                           {"playertruck_5ammos2","30"},
                                                           {"playertruck_5unlockvalue","8000"},

                                                            {"playertruck_6name","Bandit - Jackson"},
                                                           {"playertruck_6resistance","6"},
                                                           {"playertruck_6locked","yes"},
                                                           {"playertruck_6weapon1","BJTG007"},
                                                           {"playertruck_6weapon2","BJGL007"},
                                                           {"playertruck_6ammos1","100"},
                                                           {"playertruck_6ammos2","50"},
                                                           {"playertruck_6unlockvalue","10000"},

                                                            {"playertruck_7name","Bandit - Lexington"},
                                                           {"playertruck_7resistance","7"},
                                                           {"playertruck_7locked","yes"},
                                                           {"playertruck_7weapon1","BLTG008"},
                                                           {"playertruck_7weapon2","BLRL008"},
                                                           {"playertruck_7ammos1","100"},
                                                           {"playertruck_7ammos2","30"},
                                                           {"playertruck_7unlockvalue","11000"},

                                                            {"playertruck_8name","Bandit - Milton"},
                                                           {"playertruck_8resistance","7"},
                                                           {"playertruck_8locked","yes"},
                                                           {"playertruck_8weapon1","BMSG009"},
                                                           {"playertruck_8weapon2","BMGL009"},
                                                           {"playertruck_8ammos1","100"},
                                                           {"playertruck_8ammos2","50"},
                                                           {"playertruck_8unlockvalue","13000"},

                                                           {"playertruck_9name","Robber - Centerville"},
                                                           {"playertruck_9resistance","7"},
                                                           {"playertruck_9locked","yes"},
                                                           {"playertruck_9weapon1","RCTG010"},
                                                           {"playertruck_9weapon2","RCML010"},
                                                           {"playertruck_9ammos1","100"},
                                                           {"playertruck_9ammos2","20"},
                                                           {"playertruck_9unlockvalue","15000"},

                                                           {"playertruck_10name","Robber - Hudson"},
                                                           {"playertruck_10resistance","8"},
                                                           {"playertruck_10locked","yes"},
                                                           {"playertruck_10weapon1","RHTG011"},
                                                           {"playertruck_10weapon2","RHRL011"},
                                                           {"playertruck_10ammos1","100"},
                                                           {"playertruck_10ammos2","30"},
                                                           {"playertruck_10unlockvalue","16000"},

                                                           {"playertruck_11name","Robber - Kingston"},
                                                           {"playertruck_11resistance","10"},
                                                           {"playertruck_11locked","yes"},
                                                           {"playertruck_11weapon1","RKSG012"},
                                                           {"playertruck_11weapon2","RKML012"},
                                                           {"playertruck_11ammos1","100"},
                                                           {"playertruck_11ammos2","20"},
                                                           {"playertruck_11unlockvalue","18000"},
                                                       };
    /// <summary>
    /// Uses the dictionary indexer, so an unknown key throws KeyNotFoundException rather than
    /// returning a default.
    /// </summary>
    public static string GetAchievementID(String achievementID)
    {
        return AchievementDictionary[achievementID];
    }

    /// <summary>
    /// A key with no case keeps the initial empty string, so an unknown key yields empty text here
    /// instead of the exception GetAchievementID throws.
    /// </summary>
    public static string GetAchievementName(String achievementID)
    {
        String achievementName = string.Empty;
        switch (achievementID)
        {
            case "smt.dabbler":
                achievementName = "Dabbler";
                break;
            case "smt.racer":
                achievementName = "Racer";
                break;
            case "smt.jogger":
                achievementName = "Jogger";
                break;
            case "smt.bronze":
                achievementName = "Bronze Runner";
                break;
            case "smt.silver":
                achievementName = "Silver Runner";
                break;
            case "smt.gold":
                achievementName = "Gold Runner";
                break;
            case "smt.account":
                achievementName = "Account Holder";
                break;
            case "smt.piggy":
                achievementName = "Piggy Bank";
                break;
            case "smt.aggr":
                achievementName = "Aggregater";
                break;
            case "smt.vaccum":
                achievementName = "Cash Vacuum";
                break;
            case "smt.bags":
                achievementName = "Money Bags";
                break;
            case "smt.carton":
                achievementName = "Cash Carton";
                break;
            case "smt.chest":
                achievementName = "Money Chest";
                break;
            case "smt.hollow":
                achievementName = "Hollow Fighter";
                break;
            case "smt.invisible":
                achievementName = "Invisible Attacker";
                break;
            case "smt.elephant":
                achievementName = "An Elephant";
                break;
            case "smt.heavy":
                achievementName = "Heavy Attacker";
                break;
            case "smt.heater":
                achievementName = "Road Heater";
                break;
            case "smt.ghost":
                achievementName = "Ghost Rider";
                break;
            case "smt.clean":
                achievementName = "Clean Racer";
                break;
            case "smt.eagle":
                achievementName = "Eagle Eye";
                break;
            case "smt.btf":
                achievementName = "Born to Fight";
                break;
            case "smt.prof":
                achievementName = "Pro Fighter";
                break;
            case "smt.mega":
                achievementName = "Mega Fighter";
                break;
            case "smt.epic":
                achievementName = "Epic Fighter";
                break;
            case "smt.mobster":
                achievementName = "The Mobster";
                break;
            case "smt.bandit":
                achievementName = "The Bandit";
                break;
            case "smt.robber":
                achievementName = "The Robber";
                break;
        }
        return achievementName;
    }

    /// <summary>
    /// Replaces each cached lock flag of the 12 trucks with the saved preference; a key that was
    /// never saved keeps the built-in flag.
    /// </summary>
    public static void getPlayerData()
    {
        for (int i = 0; i < totalPlayerTrucks; i++)
        {
            // Skipping keys that were never saved keeps the built-in flag, so a first run starts
            // with only truck 0 unlocked.
            if (!PlayerPrefs.HasKey("playertruck_" + i.ToString() + "locked")) continue;
            // Dictionary.Add throws on an existing key, so the old entry is removed first;
            // together these two lines replace the value.
            gameDictionary.Remove("playertruck_" + i.ToString() + "locked");

            gameDictionary.Add("playertruck_" + i.ToString() + "locked", PlayerPrefs.GetString("playertruck_" + i.ToString() + "locked"));
        }
    }

    /// <summary>
    /// Parses whatever follows the first len characters. For example, ("Level12", 5) takes "12" and
    /// returns 12. Substring throws if len exceeds the string's length, and int.Parse throws
    /// FormatException if the rest is not an integer.
    /// </summary>
    public static int getLevelNumber(String levelName, int len)
    {
        return int.Parse(levelName.Substring(len));
    }

    /// <summary>
    /// A key missing from the table throws KeyNotFoundException. Keys other than lock flags hold
    /// their built-in values unless changeGameDictionary replaced them during this run.
    /// </summary>
    public static String getGameDictionaryData(String levelKey)
    {

        return gameDictionary[levelKey];
    }

    /// <summary>
    /// Also adds keys that are not yet present, because Remove simply returns false when the key is
    /// absent. getPlayerData reads only lock flags back from PlayerPrefs, so other keys saved here
    /// are not restored by it.
    /// </summary>
    public static void changeGameDictionary(String key, String val)
    {
        gameDictionary.Remove(key);
        gameDictionary.Add(key, val);
        // PlayerPrefs holds the write in memory until PlayerPrefs.Save runs or the application
        // quits.
        PlayerPrefs.SetString(key, val);
    }

    /// <summary>
    /// Saves the lock flag of each of the 12 trucks.
    /// </summary>
    public static void savePlayerData()
    {
        for (int i = 0; i < totalPlayerTrucks; i++)
        {
            // Each index below totalPlayerTrucks needs a locked entry in the table, or this
            // indexer throws.
            PlayerPrefs.SetString("playertruck_" + i.ToString() + "locked", gameDictionary["playertruck_" + i.ToString() + "locked"]);
        }
    }

    public static void ShowLoading(GameObject goLoading, GameObject goToHide)
    {
        goLoading.GetComponent<Renderer>().enabled = true;
        // Unity's bool test on an object is false for null and for a destroyed object, so goToHide
        // may be omitted.
        if (goToHide)
        {
            goToHide.SetActiveRecursively(false);
        }
    }

    public static void initAds()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        }
    }

    public static bool CheckInternetConnection()
    {
        bool retVal = false;
        // Only carrier data or a local network counts; NotReachable gives false. This reports what
        // kind of network is available, not whether a given request will succeed.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            retVal = true;
        }
        return retVal;
    }

    public static void showBannerAds()
    {

    }

    public static void hideBannerAds()
    {
        
    }
    public static void cacheVideoAd()
    {

    }
    public static void showVideoAd()
    {

    }

}
