/*
 * Runs the main menu scene: a swipeable level picker, a store with cash, ammo and truck panels,
 * popups for stats, credits and a first-run message, a sound toggle, and a timed video button that
 * grants cash. Awake seeds saved settings and builds a 12-row truck table from the game dictionary
 * and PlayerPrefs. Start hooks ObserverCollider touch events to processButtonsDown/Up and
 * processStoreButtonsDown/Up and starts the looping box animations. Each frame, Update turns mouse
 * input into top-origin began, down and up positions, with vInvalid meaning "none this frame", and
 * selectObj and ScrollCamStore read them. A purchase opens a popup, waits for PurchaseSuccess,
 * PurchaseFailed or PurchaseRestored or for OK/Cancel, and then applies or drops its result in
 * doneOk or doneCancel. Cash is held in InitialCashValue and copied to the "totalcash" key on
 * every change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Awake stores the running instance in the static _instance. Most scene objects are found by name
/// or path, so renaming objects in the scene breaks those lookups.
/// </summary>
public class MainMenuUI : MonoBehaviour
{
    /// <summary>
    /// Selects which store panel SetStore shows and which branch doneOk and doneCancel run. Update
    /// also scrolls the store camera only while this is Trucks.
    /// </summary>
    public enum StoreLevel
    {
        InApp,
        Ammos,
        Trucks
    }

    /// <summary>
    /// Store means the store panels are showing. processStoreButtonsUp only handles pack and truck
    /// buttons while the value is Store.
    /// </summary>
    public enum MenuLevel
    {
        MainMenu,
        Store
    }

    /// <summary>
    /// Indices into arrSounds. length is not a sound: its value, 3, sizes the array.
    /// </summary>
    public enum sounds
    {
        bg,
        buttonclick,
        swipe,
        length,
    }

    /// <summary>
    /// The numeric values are the 1-based numbers saved under the "gameLevel" key when a level box
    /// is tapped. levelno is this number minus one.
    /// </summary>
    public enum GameLevel
    {
        Level1_Mafia = 1,
        Level2_Mobster = 2,
        Level3_Bandit = 3,
        Level4_Robber = 4,
        Level5_Criminal = 5,
        Level6_Gangster = 6

    }
    #region Variable Declarations

    /// <summary>
    /// Set when a level box is tapped. It is static, so the value is still readable after LoadScene
    /// switches scenes.
    /// </summary>
    public static GameLevel gamelevel;

    public static MainMenuUI _instance;

    #region Touch variables
    /// <summary>
    /// Main-menu buttons. Their touch events go to processButtonsDown and processButtonsUp, and
    /// EnableAllCollider switches them on or off as a group.
    /// </summary>
    public ObserverCollider[] allColliders;
    /// <summary>
    /// Store buttons. Their touch events go to processStoreButtonsDown and processStoreButtonsUp,
    /// and EnableCollider switches them on or off.
    /// </summary>
    public ObserverCollider[] storeColliders;

    public TextMesh txt;
    public Transform[] tLevel;
    /// <summary>
    /// Holds the level cards, their snap positions and the current card index that selectObj and
    /// showSelection move.
    /// </summary>
    SelectionGroup sgLevel;
    Rect[] rectLevel;
    public Camera camMain;
    public Camera camSelection;

    /// <summary>
    /// Touch area of the level picker, kept in top-origin pixels to match the positions Update
    /// records. Start widens it to the full screen width.
    /// </summary>
    Rect rectCamSelection;
    Touch tch;
    Vector2 posTch;
    Vector2 posTchBegan;
    Vector2 posTchDown;
    Vector2 posTchUp;
    /// <summary>
    /// Sentinel position (-99999, -99999) for "no touch event this frame". It lies outside every
    /// on-screen rect, so Contains checks fail on it.
    /// </summary>
    Vector2 vInvalid;
    Vector2 v2;
    /// <summary>
    /// Vertical pixel step between the last two drag frames in the store. After release,
    /// ScrollCamStore uses it to throw the camera further.
    /// </summary>
    float tchYDelta;
    /// <summary>
    /// Horizontal pixel step between the last two drag frames in the level picker. selectObj
    /// compares it against a threshold of 10 to detect a quick flick.
    /// </summary>
    float tchXDelta;
    /// <summary>
    /// Shared by two scrollers. selectObj uses it as the per-frame x step of the level group, and
    /// ScrollCamStore uses it as the store camera's target y.
    /// </summary>
    float tchMoveSpeed;
    /// <summary>
    /// Touch x from the previous frame of a level drag. mPosInvalid means the drag has just
    /// started, so the first delta comes out as 0.
    /// </summary>
    private float mPrev = mPosInvalid;
    /// <summary>
    /// Touch y from the previous frame of a store drag. It is reset to mPosInvalid when the finger
    /// leaves the store area.
    /// </summary>
    private float mPrevY = mPosInvalid;
    const float touchedSpeed = 0.5f;
    const float mPosInvalid = -9999999f;
    /// <summary>
    /// Lerp rate per second used to ease the level group onto its snap position.
    /// </summary>
    float smooth = 5.0f;
    float xPos = 10.0f;
    float btnWidth = 80.0f;
    /// <summary>
    /// Zero-based index of the highlighted level. Paging dot i gets tMatPaging[i] when i equals
    /// levelno, and matWhite otherwise.
    /// </summary>
    int levelno;
    public Transform[] tLevelPaging;
    public Material[] tMatPaging;

    public Material matWhite;

    /// <summary>
    /// True from a release until the next press. The level group only eases to its snap slot while
    /// this is true, so it never fights an active drag.
    /// </summary>
    bool isTouchUp = true;

    public GameObject OPPO;
    bool blnLevelSelected;
    bool blnTruckSelected;

    public TextMesh statEnemiesDestroyed;
    public TextMesh statLongestFight;
    public TextMesh statTrucksUnlocked;
    public TextMesh statTotalFights;
    public TextMesh statTotalEarning;
    public TextMesh statTotalExpense;
    public TextMesh statTitles;
    public TextMesh statValues;

    public static string selectedLevel;

    #endregion

    #region InApp variables
    /// <summary>
    /// State of the current popup. Opening a popup sets process, a purchase that is applied sets
    /// done, and Cancel sets cancel.
    /// </summary>
    public Purchase InAppPurchase;
    static string base64PublicKey = "YOUR_BASE64_PUBLIC_KEY";
    float dragLength;
    /// <summary>
    /// Holds the cash pack amount for InApp purchases and the price for ammo packs. doneOk reads it
    /// according to storelevel.
    /// </summary>
    private int purchaseCashValue;
    private int purchaseTruckUnlockedValue;
    private int totalBullets;
    private int addBullets;
    private int totalGrenades;
    private int addGrenades;
    private int totalMissiles;
    private int addMissiles;
    private int totalRockets;
    private int addRockets;
    /// <summary>
    /// Set by OpenTruckPopup and OpenAmmosPopup. doneOk only charges the player and grants the
    /// goods when this is true.
    /// </summary>
    private bool isEnoughCash;
    private string strWeapon1;
    private string strWeapon2;
    private int ammo1;
    private int ammo2;
    private int totalbullets;
    private int totalgrenades;
    private int totalmissiles;
    private int totalrockets;
    public bool TruckBool;

    /// <summary>
    /// True while the stats or credits popup is open. While set, selectObj returns at once and
    /// processButtonsUp ignores everything except the close buttons.
    /// </summary>
    bool blnpopup;

    private string[] productIdentifiers = new string[] { "com.example.1000", "com.example.3000", "com.example.7000", "com.example.15000", "com.example.31000", "com.example.63000", "com.example.127000" };
    /// <summary>
    /// Index of the truck shown in the open popup. It stays at -1 until OpenTruckPopup first runs.
    /// </summary>
    private int purchaseTruckNo = -1;
    bool isRestore;
    bool isSuccess;

    bool isSessionValid;
    bool isLoggedIn;
    bool isFacebookClicked;
    Font font;

    #region Store Objects

    /// <summary>
    /// Sound sources indexed by the sounds enum and filled in Start.
    /// </summary>
    AudioSource[] arrSounds;
    public GameObject goStorebox1;
    public GameObject goStorebox2;
    public GameObject goStorebox3;
    public GameObject goStatsbox1;
    public GameObject goStatsbox2;
    public GameObject goStatsbox3;
    public GameObject goStatsbox4;
    public GameObject goStatsbox5;
    public GameObject goStatsbox6;

    public GameObject goCreditPopup;
    public GameObject goInAppPopup;
    public GameObject goStatsPopup;
    public GameObject goStartMessagePopup;
    public GameObject goSocialPopup;
    public GameObject btnBack;

    public TextMesh tmInAppTitle;
    public TextMesh tmInAppMsg;
    public TextMesh tmSocialMessage;
    public TextMesh tmSocialTitle;
    public TextMesh tmTotalCashValue;

    public Transform trSound;
    public Transform trSoundMute;

    bool blnSound;

    public GameObject goPopupbg;
    GameObject goMainMenu;

    public GameObject mainStoreObj;

    /// <summary>
    /// Next store box to grow, cycling 1, 2, 3. Start gives it a random first value.
    /// </summary>
    int storeBoxCnt;
    int statBoxCnt;
    /// <summary>
    /// One row per truck, all values as strings. Column 0 is the name, 1 is resistance, 2 is the
    /// locked flag ("yes" or "no"), 3 and 4 are weapon names, 5 and 6 are ammo counts, and 7 is the
    /// unlock price that callers int.Parse.
    /// </summary>
    string[,] getPlayerTruckData;

    public Transform trbtnOk;
    public Transform trbtnCancel;

    public Transform[] trStoreUI;
    /// <summary>
    /// World y limits for the store camera, filled by SetScrollingBounds. vStoreUI_Top is the
    /// highest position the camera may reach and vStoreUI_Btm the lowest.
    /// </summary>
    public Vector3 vStoreUI_Top;
    public Vector3 vStoreUI_Btm;
    public Camera camStore;
    /// <summary>
    /// Screen area in which a drag scrolls the store. It is set from goStoreBg's bounding rect when
    /// the trucks panel opens.
    /// </summary>
    Rect rectCamStore;
    public GameObject goStore;
    public Transform trAmmos_lbl;
    public Transform trCash_lbl;
    public Transform trTrucks_lbl;

    public GameObject goStoreCash;
    public GameObject goStoreAmmo;
    public GameObject goStoreTrucks;
    public TextMesh tmTotalCashValue_atStore;

    public GameObject goStoreBg;
    Rect rectStoreBg;

    #endregion

    /// <summary>
    /// Static, so the value persists across scene reloads. SetStore sets Store and btnBackStore
    /// sets MainMenu.
    /// </summary>
    public static MenuLevel level_0 = MenuLevel.MainMenu;
    /// <summary>
    /// Static like level_0. SetStore reads it to choose a panel, and doneOk and doneCancel read it
    /// to choose their branch.
    /// </summary>
    public static StoreLevel storelevel = StoreLevel.InApp;
    
    /// <summary>
    /// In-memory cash balance. Every change in this class also writes "totalcash". Awake reloads
    /// the value from that key when it exists.
    /// </summary>
    public static int InitialCashValue = 0;

    private GameObject gobtnRemoveAds;
    GameObject goLoading;

    public Material matGlowOn;
    public Material matGlowOff;
    public Material matBtnWhite;
    public Material matBtnBlack;

    GameObject goLevelSelection;

    public static bool isStoreReady = false;

    public static string achievementIDs;
    GameObject achievementBox;
    /// <summary>
    /// Achievement IDs already announced. Because the list is static, each ID pops up once per app
    /// run, even across scene loads.
    /// </summary>
    public static ArrayList UnlockedAchievements = new ArrayList();

    bool isProductConsumed;

    /// <summary>
    /// Rows of getPlayerTruckData. This matches the six boxes of two trucks in the store and the
    /// names btn_truck0 to btn_truck11.
    /// </summary>
    int totalTrucks = 12;
    public GameObject adBtn;
    public TextMesh adNum;
    /// <summary>
    /// Seconds left on the video cooldown. At zero or below, watchVideo may start a video and
    /// Update clears the countdown label.
    /// </summary>
    public float adTime;
    /// <summary>
    /// These six fields receive the saved year, month, day, hour, minute and second of the last
    /// cooldown save, read in isOpenAD.
    /// </summary>
    public int m_Year;
    public int m_Month;
    public int m_Day;
    public int m_Hour;
    public int m_Minute;
    public int m_Second;

    #endregion
    #endregion
    #region Start,Update,Popup Code

    void Awake()
    {
        // Set before anything else so other scripts can reach the menu through _instance from
        // their own Awake or Start.
        _instance = this;
        Debug.Log("Total Cash for Start == " + PlayerPrefs.GetInt("totalcash"));

        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;

        // Seeds the stats keys before Start reads them into the labels.
        setPlayerPrefs();
        goMainMenu = GameObject.Find("MainMenu");
        camStore.enabled = false;

        goPopupbg = GameObject.Find("Popup/_transperantBg");
        
        // The popups must keep children named msg, title, btnOk and btnCancel, or Find returns
        // null and GetComponent throws.
        tmInAppMsg = goInAppPopup.transform.Find("msg").GetComponent<TextMesh>();
        tmInAppTitle = goInAppPopup.transform.Find("title").GetComponent<TextMesh>();
        
        tmSocialMessage = goSocialPopup.transform.Find("msg").GetComponent<TextMesh>();
        tmSocialTitle = goSocialPopup.transform.Find("title").GetComponent<TextMesh>();
        
        tmTotalCashValue = GameObject.Find("bottom_box/icon_cash/lbl_TotalCash").GetComponent<TextMesh>();

        // Returning players get their saved cash. On a first run the key is created from
        // InitialCashValue, which is 0 unless something set it first.
        if (PlayerPrefs.HasKey("totalcash"))
        {
            tmTotalCashValue.text = PlayerPrefs.GetInt("totalcash").ToString();
            InitialCashValue = PlayerPrefs.GetInt("totalcash");
        }
        else
        {
            tmTotalCashValue.text = InitialCashValue.ToString();
            PlayerPrefs.SetInt("totalcash", InitialCashValue);
        }

        int i = 0;
        getPlayerTruckData = new string[totalTrucks, 8];
        // For each truck, the saved locked flag wins over the dictionary default. When no flag is
        // saved, the row takes the dictionary value, and the dictionary is then set to "no" for
        // truck 0 and "yes" for every other truck.
        for (i = 0; i < totalTrucks; i++)
        {
            getPlayerTruckData[i, 0] = CommonFunctions.getGameDictionaryData("playertruck_" + i + "name");
            getPlayerTruckData[i, 1] = CommonFunctions.getGameDictionaryData("playertruck_" + i + "resistance");
            if (PlayerPrefs.HasKey("playertruck_" + i.ToString() + "locked"))
            {
                getPlayerTruckData[i, 2] = PlayerPrefs.GetString("playertruck_" + i.ToString() + "locked");
            }
            else
            {
                getPlayerTruckData[i, 2] = CommonFunctions.getGameDictionaryData("playertruck_" + i + "locked");
                if (i == 0)
                {
                    CommonFunctions.changeGameDictionary("playertruck_0locked", "no");
                }
                else
                {
                    CommonFunctions.changeGameDictionary("playertruck_" + i + "locked", "yes");
                }
            }
            getPlayerTruckData[i, 3] = CommonFunctions.getGameDictionaryData("playertruck_" + i + "weapon1");
            getPlayerTruckData[i, 4] = CommonFunctions.getGameDictionaryData("playertruck_" + i + "weapon2");
            getPlayerTruckData[i, 5] = CommonFunctions.getGameDictionaryData("playertruck_" + i + "ammos1");
            getPlayerTruckData[i, 6] = CommonFunctions.getGameDictionaryData("playertruck_" + i + "ammos2");
            getPlayerTruckData[i, 7] = CommonFunctions.getGameDictionaryData("playertruck_" + i + "unlockvalue");
        }

        trbtnOk = goInAppPopup.transform.Find("btnOk");
        trbtnCancel = goInAppPopup.transform.Find("btnCancel");

        // Defaults the chosen level to 1, so levelno starts at 0 and the first card is shown.
        if (!PlayerPrefs.HasKey("gameLevel"))
        {
            PlayerPrefs.SetInt("gameLevel", 1);
        }

        goLevelSelection = GameObject.Find("LevelSelection");
        // Slides the level group to a random local x over 0.7 s. SetSelections in Start later
        // places the group on its snap slot.
        iTween.MoveTo(goLevelSelection, iTween.Hash(
            "x", UnityEngine.Random.Range(0, -45),
            "time", 0.7f,
            "islocal", true,
            "easetype", iTween.EaseType.linear));

        Debug.Log ("开始检测广告");
        Constant.instance.openIconNative ();


    }

    public void isOpenAD(string isOpen)
    {
        // Only the exact string "true" shows the button. In that case the saved cooldown and the
        // time of its last save are reloaded so isNewDay can subtract the time spent away. Any
        // other string hides the button.
        if(isOpen == "true")
        {
            adBtn.SetActive(true);

            adTime = PlayerPrefs.GetFloat("adTime");
            m_Year = PlayerPrefs.GetInt("nian");
            m_Month = PlayerPrefs.GetInt("yue");
            m_Day = PlayerPrefs.GetInt("ri");
            m_Hour = PlayerPrefs.GetInt("shi");
            m_Minute = PlayerPrefs.GetInt("fen");
            m_Second = PlayerPrefs.GetInt("miao");


            isNewDay();
        }                    
        else
        {
            adBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Counts down the cooldown by the time since the last save. A change of date or hour clears it
    /// through reset. Within the same hour, t is the difference in seconds. Example: saved 10:05:30
    /// with adTime 120, now 10:06:40, gives t = 400 - 330 = 70, so adTime becomes 50 and the label
    /// shows "50s". If t is at least adTime, the cooldown is cleared.
    /// </summary>
    public void isNewDay()
    {
        int newYear = System.DateTime.Now.Year;
        int newMonth = System.DateTime.Now.Month;
        int newDay = System.DateTime.Now.Day;
        int newHour = System.DateTime.Now.Hour;
        int newMinute = System.DateTime.Now.Minute;
        int newSecond = System.DateTime.Now.Second;
        if(m_Year != newYear || m_Month != newMonth || m_Day != newDay)
        {
            reset();
        }
        else if(m_Hour != newHour)
        {
            reset();
        }
        else
        {
            int t = (newMinute*60 + newSecond) - (m_Minute*60 + m_Second);
            if(t >= adTime)
            {
                reset();
            }
            else
            {
                adTime -= t;
                PlayerPrefs.SetFloat("adTime",adTime);
                adNum.text = Mathf.Round(adTime).ToString() + "s";
            }
        }
    }

    public void reset()
    {
        // Zeroing adTime marks the video as available. The six keys then stamp the current time,
        // and isNewDay measures elapsed time from that stamp.
        adTime = 0;
        PlayerPrefs.SetInt("nian",System.DateTime.Now.Year);
        PlayerPrefs.SetInt("yue",System.DateTime.Now.Month);
        PlayerPrefs.SetInt("ri",System.DateTime.Now.Day);
        PlayerPrefs.SetInt("shi",System.DateTime.Now.Hour);
        PlayerPrefs.SetInt("fen",System.DateTime.Now.Minute);
        PlayerPrefs.SetInt("miao",System.DateTime.Now.Second);
    }

    public void watchVideo()
    {
        // A video can only be requested once the cooldown has run out.
        if(adTime <= 0)
        {
            Constant.instance.openVideo(0);
        }
        
    }

    //开始视频广告回调
    public void getMoney(string name)
    {
        // "menu" adds 3000 cash, updates the main-menu label and starts a 180-second cooldown.
        // adTime is read back from the key, so Update begins counting down on the next frame.
        // "store" adds 3000 to the store label with no cooldown. Any other name changes nothing.
        if(name == "menu")
        {
            InitialCashValue += 3000;
            tmTotalCashValue.text = InitialCashValue.ToString();
            PlayerPrefs.SetInt("totalcash", InitialCashValue);
            PlayerPrefs.SetFloat("adTime",180);

            adTime = PlayerPrefs.GetFloat("adTime");
        }
        else if(name == "store")
        {
            InitialCashValue += 3000;
            tmTotalCashValue_atStore.text = InitialCashValue.ToString();
            PlayerPrefs.SetInt("totalcash", InitialCashValue);
        }
       
    }

    /// <summary>
    /// Only "longestfight" is tested. If it is missing, all six stats are written. If it exists,
    /// the other five are assumed to exist too.
    /// </summary>
    void setPlayerPrefs()
    {
        if (!PlayerPrefs.HasKey("longestfight"))
        {
            PlayerPrefs.SetFloat("longestfight", 0f);
            PlayerPrefs.SetInt("enemiesdestroyed", 0);
            PlayerPrefs.SetInt("trucksunlocked", 1);
            PlayerPrefs.SetInt("totalfights", 0);
            PlayerPrefs.SetInt("totalearning", 1000);
            PlayerPrefs.SetInt("totalexpense", 0);
        }

    }

    void Start()
    {
        goLoading = GameObject.Find("loading");

        achievementBox = GameObject.Find("achievement_box");

        #region Intializing Statistics
        // Longest fight is shown with two decimals and an "M" suffix, so 12.5 appears as "12.50M".
        // Earnings and expenses get a "$" prefix.
        statLongestFight.text = PlayerPrefs.GetFloat("longestfight").ToString("f2") + "M";
        statEnemiesDestroyed.text = PlayerPrefs.GetInt("enemiesdestroyed").ToString();
        statTrucksUnlocked.text = PlayerPrefs.GetInt("trucksunlocked").ToString();
        statTotalFights.text = PlayerPrefs.GetInt("totalfights").ToString();
        statTotalEarning.text = "$" + PlayerPrefs.GetInt("totalearning");
        statTotalExpense.text = "$" + PlayerPrefs.GetInt("totalexpense");
        #endregion

        #region Play Background Sound
        // sounds.length is 3, so the array holds bg, buttonclick and swipe.
        arrSounds = new AudioSource[(int)sounds.length];
        arrSounds[(int)sounds.bg] = GameObject.Find("bgmusic").GetComponent<AudioSource>();
        arrSounds[(int)sounds.buttonclick] = GameObject.Find("sounds/buttonclick").GetComponent<AudioSource>();
        arrSounds[(int)sounds.swipe] = GameObject.Find("sounds/swipe").GetComponent<AudioSource>();

        arrSounds[(int)sounds.bg].Play();
        // The music object survives scene loads. GoStoryScene destroys it before loading the story
        // scene.
        DontDestroyOnLoad(GameObject.Find("bgmusic"));

        #endregion

        vInvalid = new Vector2(-99999, -99999);
        // Clears the static y memory so the new SelectionGroup keeps the y position the scene
        // gives it.
        SelectionGroup.lastGroupYPos = -1000000000f;
        SelectionGroup.camView = SelectionGroup.cameraView.Players;
        // The cards are spaced 15.1 units apart. SetSelections must run after this constructor,
        // because it reads lerpPos.
        sgLevel = new SelectionGroup(
            GameObject.Find("LevelSelection/").transform, tLevel,
            15.1f, camSelection.orthographicSize, camSelection.rect);
        SelectionGroup.camPosY[0] = camSelection.transform.position.y;

        SetSelections();

        // pixelRect counts y from the bottom, while Update's touch positions count from the top,
        // so y is flipped. Example: with a 1080-pixel screen and pixelRect y 200, height 400, yMax
        // is 600, and the new y of 480 covers rows 480 to 880 from the top. Width is stretched so
        // a drag anywhere across that band counts.
        rectCamSelection = camSelection.pixelRect;
        rectCamSelection.y = Screen.height - rectCamSelection.yMax;
        rectCamSelection.xMin = 0;
        rectCamSelection.xMax = Screen.width;

        levelno = PlayerPrefs.GetInt("gameLevel") - 1;

        // Colours the dot of the saved level. This assumes tLevelPaging and tMatPaging have at
        // least tLevel.Length entries.
        for (int i = 0; i < tLevel.Length; i++)
        {
            if (levelno == i)
            {
                tLevelPaging[i].GetComponent<Renderer>().material = tMatPaging[i];
            }
            else
            {
                tLevelPaging[i].GetComponent<Renderer>().material = matWhite;
            }
        }

        // Each main button sends touch-down and touch-up to the main handlers.
        foreach (var collider in allColliders)
        {
            collider.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
            collider.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
        }

        // Store buttons have their own handlers, so store names and menu names are checked
        // separately.
        foreach (var collider in storeColliders)
        {
            collider.TouchDown += new ObserverColliderTouchEventHandler(processStoreButtonsDown);
            collider.TouchUp += new ObserverColliderTouchEventHandler(processStoreButtonsUp);
        }

        // The int overload of Random.Range excludes its maximum, so this picks 1 to 3 and the
        // stats pick below 1 to 6. Both cycles start at once and repeat every 3 and 4 seconds.
        storeBoxCnt = UnityEngine.Random.Range(1, 4);
        InvokeRepeating("StoreBoxEffect", 0, 3);

        statBoxCnt = UnityEngine.Random.Range(1, 7);
        InvokeRepeating("StatsBoxEffect", 0, 4);

        // Sound defaults to on. A GameSound value of 1 means on and anything else means off.
        if (!PlayerPrefs.HasKey("GameSound"))
        {
            PlayerPrefs.SetInt("GameSound", 1);
        }

        blnSound = PlayerPrefs.GetInt("GameSound") == 1;

        if (blnSound)
        {
            trSound.gameObject.active = true;
            trSoundMute.gameObject.active = false;
            AudioListener.volume = 0.5f;
        }
        else
        {
            trSoundMute.gameObject.active = true;
            trSound.gameObject.active = false;
            AudioListener.volume = 0f;
        }

        // First run: the start popup drops in with a spring ease, and the main buttons are
        // disabled. EnableAllCollider exempts btnOkStartMessage, which stays usable to dismiss the
        // popup.
        if (!PlayerPrefs.HasKey("StartMessage"))
        {
            EnableAllCollider(false);
            goPopupbg.GetComponent<Renderer>().enabled = true;
            iTween.MoveTo(goStartMessagePopup, iTween.Hash(
            "y", 0.2f,
            "time", 1f,
            "islocal", true,
            "easetype", iTween.EaseType.spring));
        }

    }

    void StoreBoxEffect()
    {
        // The three boxes take turns. Each tick shrinks the previous box's height to 0 over 0.5 s,
        // snaps the box after next to zero scale, and grows the current box to height 3.5 over 1
        // s. Example: from 1, box 3 shrinks, box 2 is zeroed, box 1 grows, and the next tick
        // starts at 2.
        if (storeBoxCnt == 1)
        {

            iTween.ScaleTo(goStorebox3, iTween.Hash(
            "x", 1f,
            "y", 0,
            "z", 0.01f,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));

            goStorebox2.transform.localScale = Vector3.zero;

            iTween.ScaleTo(goStorebox1, iTween.Hash(
            "x", 1f,
            "y", 3.5f,
            "z", 0.01f,
            "time", 1f,
            "easetype", iTween.EaseType.linear));

            storeBoxCnt = 2;
        }
        else if (storeBoxCnt == 2)
        {
            iTween.ScaleTo(goStorebox1, iTween.Hash(
            "x", 1f,
            "y", 0f,
            "z", 0.01f,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));

            goStorebox3.transform.localScale = Vector3.zero;

            iTween.ScaleTo(goStorebox2, iTween.Hash(
            "x", 1f,
            "y", 3.5f,
            "z", 0.01f,
            "time", 1f,
            "easetype", iTween.EaseType.linear));

            storeBoxCnt = 3;
        }
        else if (storeBoxCnt == 3)
        {
            iTween.ScaleTo(goStorebox2, iTween.Hash(
            "x", 1f,
            "y", 0,
            "z", 0.01f,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));

            goStorebox1.transform.localScale = Vector3.zero;

            iTween.ScaleTo(goStorebox3, iTween.Hash(
            "x", 1f,
            "y", 3.5f,
            "z", 0.01f,
            "time", 1f,
            "easetype", iTween.EaseType.linear));

            storeBoxCnt = 1;
        }
    }

    void StatsBoxEffect()
    {
        // Same rotation over six boxes, except the outgoing box shrinks in width rather than
        // height. Each tick takes the cycle from n to n + 1, and from 6 back to 1.
        if (statBoxCnt == 1)
        {
            iTween.ScaleTo(goStatsbox6, iTween.Hash(
            "x", 0,
            "y", 3.5f,
            "z", 0.01f,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));

            goStatsbox2.transform.localScale = Vector3.zero;

            iTween.ScaleTo(goStatsbox1, iTween.Hash(
            "x", 1f,
            "y", 3.5f,
            "z", 0.01f,
            "time", 1f,
            "easetype", iTween.EaseType.linear));

            statBoxCnt = 2;
        }
        else if (statBoxCnt == 2)
        {
            iTween.ScaleTo(goStatsbox1, iTween.Hash(
            "x", 0,
            "y", 3.5f,
            "z", 0.01f,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));

            goStatsbox3.transform.localScale = Vector3.zero;

            iTween.ScaleTo(goStatsbox2, iTween.Hash(
            "x", 1f,
            "y", 3.5f,
            "z", 0.01f,
            "time", 1f,
            "easetype", iTween.EaseType.linear));

            statBoxCnt = 3;
        }
        else if (statBoxCnt == 3)
        {
            iTween.ScaleTo(goStatsbox2, iTween.Hash(
            "x", 0,
            "y", 3.5f,
            "z", 0.01f,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));

            goStatsbox4.transform.localScale = Vector3.zero;

            iTween.ScaleTo(goStatsbox3, iTween.Hash(
            "x", 1f,
            "y", 3.5f,
            "z", 0.01f,
            "time", 1f,
            "easetype", iTween.EaseType.linear));

            statBoxCnt = 4;
        }
        else if (statBoxCnt == 4)
        {
            iTween.ScaleTo(goStatsbox3, iTween.Hash(
            "x", 0,
            "y", 3.5f,
            "z", 0.01f,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));

            goStatsbox5.transform.localScale = Vector3.zero;

            iTween.ScaleTo(goStatsbox4, iTween.Hash(
            "x", 1f,
            "y", 3.5f,
            "z", 0.01f,
            "time", 1f,
            "easetype", iTween.EaseType.linear));

            statBoxCnt = 5;
        }
        else if (statBoxCnt == 5)
        {
            iTween.ScaleTo(goStatsbox4, iTween.Hash(
            "x", 0,
            "y", 3.5f,
            "z", 0.01f,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));

            goStatsbox6.transform.localScale = Vector3.zero;

            iTween.ScaleTo(goStatsbox5, iTween.Hash(
            "x", 1f,
            "y", 3.5f,
            "z", 0.01f,
            "time", 1f,
            "easetype", iTween.EaseType.linear));

            statBoxCnt = 6;
        }
        else if (statBoxCnt == 6)
        {
            iTween.ScaleTo(goStatsbox5, iTween.Hash(
            "x", 0,
            "y", 3.5f,
            "z", 0.01f,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));

            goStatsbox1.transform.localScale = Vector3.zero;

            iTween.ScaleTo(goStatsbox6, iTween.Hash(
            "x", 1f,
            "y", 3.5f,
            "z", 0.01f,
            "time", 1f,
            "easetype", iTween.EaseType.linear));

            statBoxCnt = 1;
        }
    }

    /// <summary>
    /// Slides the cash popup in and locks the store buttons except OK and Cancel.
    /// </summary>
    private void OpenInAppPopup(int cashValue)
    {
        // Cleared first so an earlier success cannot be applied again by this popup's doneOk.
        isSuccess = false;
        Vector3 t = trbtnOk.localPosition;
        t.x = 0.2f;
        trbtnOk.localPosition = t;

        trbtnCancel.gameObject.SetActive(true);

        iTween.MoveTo(goInAppPopup, iTween.Hash(
            "x", 0f,
            "time", 0.3f,
            "islocal", true,
            "easetype", iTween.EaseType.linear));

        EnableCollider(false);
        goPopupbg.GetComponent<Renderer>().enabled = true;

        // Offline: OK is centred alone and the method returns before storing cashValue or setting
        // process. The following doneOk then adds nothing, because isSuccess stays false.
        if (! CommonFunctions.CheckInternetConnection())
        {
            t.x = 0;
            trbtnOk.localPosition = t;

            trbtnCancel.gameObject.SetActive(false);
            return;
        }

        t.x = 0.2f;
        trbtnOk.localPosition = t;

        // Online: both buttons stay hidden until PurchaseSuccess, PurchaseFailed or
        // PurchaseRestored shows OK again.
        trbtnCancel.gameObject.SetActive(false);
        trbtnOk.gameObject.SetActive(false);

        purchaseCashValue = cashValue;

        InAppPurchase = Purchase.process;
    }

    private void OpenTruckPopup(int truckUnlockedValue, string truckName, int truckNo)
    {
        // Trucks already unlocked ("no") open nothing.
        if (getPlayerTruckData[truckNo, 2] == "no") { return; }

        Vector3 t = trbtnOk.localPosition;
        t.x = 0.2f;
        trbtnOk.localPosition = t;
        trbtnCancel.gameObject.SetActive(true);

        iTween.MoveTo(goInAppPopup, iTween.Hash(
            "x", 0f,
            "time", 0.3f,
            "islocal", true,
            "easetype", iTween.EaseType.linear));

        EnableCollider(false);

        // doneOk reads the truck number and price stored here after the popup slides out.
        purchaseTruckNo = truckNo;

        purchaseTruckUnlockedValue = truckUnlockedValue;


        goPopupbg.GetComponent<Renderer>().enabled = true;

        InAppPurchase = Purchase.process;

        // Cash equal to the price counts as enough. When cash is short, OK is centred and Cancel
        // hidden, and with isEnoughCash false, OK only closes the popup.
        if (InitialCashValue >= truckUnlockedValue)
        {
            isEnoughCash = true;
        }
        else
        {
            t.x = 0;
            trbtnOk.localPosition = t;
            trbtnCancel.gameObject.SetActive(false);
            isEnoughCash = false;
        }
        // Raises the main camera while the truck popup is up. doneOk and doneCancel put the depth
        // back to -1.
        camMain.depth = 0;
    }

    private void OpenAmmosPopup(int ammosBullets, int ammosGrenades, int ammosRockets, int ammosMissiles, int deductCash)
    {
        Vector3 t = trbtnOk.localPosition;
        t.x = 0.2f;
        trbtnOk.localPosition = t;
        trbtnCancel.gameObject.SetActive(true);

        iTween.MoveTo(goInAppPopup, iTween.Hash(
            "x", 0f,
            "time", 0.3f,
            "islocal", true,
            "easetype", iTween.EaseType.linear));

        EnableCollider(false);
        String strMsg = string.Empty;
        InAppPurchase = Purchase.process;

        goPopupbg.GetComponent<Renderer>().enabled = true;

        // Types the pack lacks add nothing in doneOk.
        addBullets = addGrenades = addRockets = addMissiles = 0;
        // Message pieces are joined by separators that depend on the other amounts. For
        // btn_allAmmos (1700, 350, 200, 150) the trace gives "1700 - Bullets , 350 - Grenades
        // \n200 - Rockets ,150 - Missiles ".
        if (ammosBullets != 0)
        {
            addBullets = ammosBullets;
            strMsg += ammosBullets + " - Bullets ";
        }
        if (ammosGrenades != 0)
        {
            addGrenades = ammosGrenades;
            if (ammosBullets != 0) { strMsg += ", " + ammosGrenades + " - Grenades "; }
            else { strMsg += ammosGrenades + " - Grenades "; }
        }
        if (ammosRockets != 0)
        {
            addRockets = ammosRockets;
            if (ammosBullets != 0)
            {
                if (ammosMissiles != 0) { strMsg += "\n" + ammosRockets + " - Rockets "; }
                else { strMsg += "," + ammosRockets + " - Rockets "; }
            }
            else { strMsg += ammosRockets + " - Rockets "; }

        }
        if (ammosMissiles != 0)
        {
            addMissiles = ammosMissiles;
            if (ammosBullets != 0) { strMsg += "," + ammosMissiles + " - Missiles "; }
            else { strMsg += ammosMissiles + " - Missiles "; }
        }

        // As with trucks, cash equal to the price is enough. Example: a balance of 1000 can buy
        // btn_bullets at 1000.
        if (InitialCashValue >= deductCash)
        {
            isEnoughCash = true;
        }
        else
        {
            t.x = 0;
            trbtnOk.localPosition = t;
            trbtnCancel.gameObject.SetActive(false);
            isEnoughCash = false;
            Debug.Log("钱不足");
        }

        // Stored even when cash is short. doneOk only subtracts it when isEnoughCash is true.
        purchaseCashValue = deductCash;
    }
    void doneOk()
    {

        // Runs as the oncomplete of the slide-out tween, so the buttons only come back after the
        // popup has left.
        EnableCollider(true);
        blnpopup = false;

        goPopupbg.GetComponent<Renderer>().enabled = false;
        Vector3 v = goInAppPopup.transform.position;
        // Parks the popup at world x -30. The open tweens move it back to local x 0.
        v.x = -30;
        goInAppPopup.transform.position = v;

        // Only PurchaseSuccess sets isSuccess. In the InApp panel the pack value is then added,
        // shown and saved, with Save forcing a write to disk.
        if (isSuccess)
        {
            switch (storelevel)
            {
                case StoreLevel.InApp:
                    InitialCashValue += purchaseCashValue;
                    break;
                default:
                    break;
            }
            Debug.Log("InitialCashValue == " + InitialCashValue);
            Debug.Log("purchaseCashValue == " + purchaseCashValue);
            tmTotalCashValue_atStore.text = InitialCashValue.ToString();
            Debug.Log("Cash == " + InitialCashValue);
            PlayerPrefs.SetInt("totalcash", InitialCashValue);
            PlayerPrefs.Save();
            InAppPurchase = Purchase.done;
        }
        switch (storelevel)
        {
            case StoreLevel.InApp:
                break;
            case StoreLevel.Ammos:

                // Example: with 2500 cash, the 2000 pack btn_bullets_grenades leaves 500, adds
                // 2000 to totalexpense, and adds 1500 bullets and 300 grenades.
                if (isEnoughCash && InitialCashValue > 0)
                {
                    InitialCashValue -= purchaseCashValue;
                    PlayerPrefs.SetInt("totalexpense", PlayerPrefs.GetInt("totalexpense") + purchaseCashValue);

                    // Each ammo type is added to its stored total, or the purchased amount becomes
                    // the first total. Types not in the pack add 0.
                    if (PlayerPrefs.HasKey("bullets"))
                    {
                        totalBullets = PlayerPrefs.GetInt("bullets");
                        totalBullets = totalBullets + addBullets;
                        PlayerPrefs.SetInt("bullets", totalBullets);
                    }
                    else { PlayerPrefs.SetInt("bullets", addBullets); }

                    if (PlayerPrefs.HasKey("grenades"))
                    {
                        totalGrenades = PlayerPrefs.GetInt("grenades");
                        totalGrenades = totalGrenades + addGrenades;
                        PlayerPrefs.SetInt("grenades", totalGrenades);
                    }
                    else { PlayerPrefs.SetInt("grenades", addGrenades); }
                    if (PlayerPrefs.HasKey("rockets"))
                    {
                        totalRockets = PlayerPrefs.GetInt("rockets");
                        totalRockets = totalRockets + addRockets;
                        PlayerPrefs.SetInt("rockets", totalRockets);
                    }
                    else { PlayerPrefs.SetInt("rockets", addRockets); }

                    if (PlayerPrefs.HasKey("missiles"))
                    {
                        totalMissiles = PlayerPrefs.GetInt("missiles");
                        totalMissiles = totalMissiles + addMissiles;
                        PlayerPrefs.SetInt("missiles", totalMissiles);
                    }
                    else { PlayerPrefs.SetInt("missiles", addMissiles); }
                    tmTotalCashValue_atStore.text = InitialCashValue.ToString();
                    PlayerPrefs.SetInt("totalcash", InitialCashValue);
                    InAppPurchase = Purchase.done;
                }

                break;

            case StoreLevel.Trucks:

                // Restored whether or not the purchase goes ahead.
                camMain.depth = -1;

                // Pays the unlock price, counts it as expense, marks the truck unlocked and raises
                // the trucks-unlocked stat by one.
                if (isEnoughCash && InitialCashValue > 0)
                {
                    InitialCashValue -= purchaseTruckUnlockedValue;
                    PlayerPrefs.SetInt("totalexpense", PlayerPrefs.GetInt("totalexpense") + purchaseTruckUnlockedValue);

                    // Marked unlocked in the dictionary and the saved data, then read back.
                    CommonFunctions.changeGameDictionary("playertruck_" + purchaseTruckNo + "locked", "no");
                    getPlayerTruckData[purchaseTruckNo, 2] = PlayerPrefs.GetString("playertruck_" + purchaseTruckNo + "locked");
                    GameObject cash = GameObject.Find("btn_truck" + purchaseTruckNo + "/cash_icon");
                    cash.active = false;
                    PlayerPrefs.SetInt("trucksunlocked", PlayerPrefs.GetInt("trucksunlocked") + 1);
                    statTrucksUnlocked.text = PlayerPrefs.GetInt("trucksunlocked").ToString();


                    // Trucks 3 to 5, 6 to 8 and 9 to 11 each announce a tier achievement. Trucks 0
                    // to 2 announce none.
                    if (purchaseTruckNo >= 3 && purchaseTruckNo <= 5) { ShowAchievementNotification("smt.mobster"); }
                    else if (purchaseTruckNo >= 6 && purchaseTruckNo <= 8) { ShowAchievementNotification("smt.bandit"); }
                    else if (purchaseTruckNo >= 9 && purchaseTruckNo <= 11) { ShowAchievementNotification("smt.robber"); }

                    // The price badge is hidden and its collider turned off, so the bought truck
                    // cannot be tapped again.
                    TextMesh tm = GameObject.Find("btn_truck" + purchaseTruckNo + "/lbl_price").GetComponent<TextMesh>();



                    tm.transform.parent.GetComponent<Renderer>().enabled = false;
                    tm.text = string.Empty;
                    tm.transform.localPosition = new Vector3(0.4f, 0.4f, 0.25f);
                    tm.transform.parent.GetComponent<Collider>().enabled = false;
                    // The weapon code is characters 2-3 of the dictionary name, such as "MG" or
                    // "GL". The ammo is that of the truck just bought.
                    strWeapon1 = CommonFunctions.getGameDictionaryData("playertruck_" + purchaseTruckNo + "weapon1").Substring(2, 2);
                    ammo1 = int.Parse(CommonFunctions.getGameDictionaryData("playertruck_" + purchaseTruckNo + "ammos1"));

                    // Turns off the button of every truck whose saved locked flag is "no".
                    for (int i = 0; i < totalTrucks; i++)
                    {
                        if (PlayerPrefs.GetString("playertruck_" + i.ToString() + "locked") == "no")
                        {
                            GameObject.Find("btn_truck" + i).GetComponent<Collider>().enabled = false;
                        }
                    }

                    // With an existing bullet count, ammo1 is added only when the weapon code is
                    // MG, TG or SG. Without the key, ammo1 becomes the first count whatever the
                    // code is.
                    if (PlayerPrefs.HasKey("bullets"))
                    {
                        totalbullets = PlayerPrefs.GetInt("bullets");
                        switch (strWeapon1)
                        {
                            case "MG":
                                totalbullets = totalbullets + ammo1;
                                PlayerPrefs.SetInt("bullets", totalbullets);
                                break;
                            case "TG":
                                totalbullets = totalbullets + ammo1;
                                PlayerPrefs.SetInt("bullets", totalbullets);
                                break;
                            case "SG":
                                totalbullets = totalbullets + ammo1;
                                PlayerPrefs.SetInt("bullets", totalbullets);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        PlayerPrefs.SetInt("bullets", ammo1);
                    }
                    // The literal string "null" means the truck has no second weapon, so no second
                    // ammo is added.
                    if (CommonFunctions.getGameDictionaryData("playertruck_" + purchaseTruckNo + "weapon2") == "null")
                    {
                        strWeapon2 = CommonFunctions.getGameDictionaryData("playertruck_" + purchaseTruckNo + "weapon2");
                    }
                    else
                    {
                        strWeapon2 = CommonFunctions.getGameDictionaryData("playertruck_" + purchaseTruckNo + "weapon2").Substring(2, 2);
                        ammo2 = int.Parse(CommonFunctions.getGameDictionaryData("playertruck_" + purchaseTruckNo + "ammos2"));
                        // GL ammo goes to grenades, RL to rockets and ML to missiles. Each is
                        // added to the stored count, or becomes the first count when the key is
                        // missing. Other codes add nothing.
                        switch (strWeapon2)
                        {
                            case "GL":
                                if (PlayerPrefs.HasKey("grenades"))
                                {
                                    totalgrenades = PlayerPrefs.GetInt("grenades");
                                    totalgrenades = totalgrenades + ammo2;
                                    PlayerPrefs.SetInt("grenades", totalgrenades);
                                }
                                else
                                {
                                    PlayerPrefs.SetInt("grenades", ammo2);
                                }
                                break;
                            case "RL":
                                if (PlayerPrefs.HasKey("rockets"))
                                {
                                    totalrockets = PlayerPrefs.GetInt("rockets");
                                    totalrockets = totalrockets + ammo2;
                                    PlayerPrefs.SetInt("rockets", totalrockets);
                                }
                                else
                                {
                                    PlayerPrefs.SetInt("rockets", ammo2);
                                }
                                break;
                            case "ML":
                                if (PlayerPrefs.HasKey("missiles"))
                                {
                                    totalmissiles = PlayerPrefs.GetInt("missiles");
                                    totalmissiles = totalmissiles + ammo2;
                                    PlayerPrefs.SetInt("missiles", totalmissiles);
                                }
                                else
                                {
                                    PlayerPrefs.SetInt("missiles", ammo2);
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    tmTotalCashValue_atStore.text = InitialCashValue.ToString();
                    PlayerPrefs.SetInt("totalcash", InitialCashValue);
                    InAppPurchase = Purchase.done;
                }


                break;

            default:
                break;
        }

    }

    /// <summary>
    /// Also the oncomplete of a slide-out tween. No cash or goods change here.
    /// </summary>
    void doneCancel()
    {
        blnpopup = false;
        goPopupbg.GetComponent<Renderer>().enabled = false;
        Vector3 v = goInAppPopup.transform.position;
        v.x = -30;
        goInAppPopup.transform.position = v;

        InAppPurchase = Purchase.cancel;

        EnableCollider(true);

        switch (storelevel)
        {
            case StoreLevel.InApp:
                break;
            case StoreLevel.Ammos:

                break;
            // Truck cancel restores the camera depth and turns off the buttons of trucks already
            // unlocked.
            case StoreLevel.Trucks:

                camMain.depth = -1;
                for (int i = 0; i < totalTrucks; i++)
                {
                    if (PlayerPrefs.GetString("playertruck_" + i.ToString() + "locked") == "no")
                    {
                        GameObject.Find("btn_truck" + i).GetComponent<Collider>().enabled = false;
                    }
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// isDisable is written straight into each store collider's enabled flag. The popup's own OK
    /// and Cancel buttons and the social buttons are skipped so they keep working while the rest is
    /// locked.
    /// </summary>
    void EnableCollider(bool isDisable)
    {
        foreach (var collider in storeColliders)
        {
            if (collider.name == "btnOk" || collider.name == "btnCancel" || collider.name == "btnSocialOk" || collider.name == "btnSocialCancel")
            {
                continue;
            }
            collider.transform.GetComponent<Collider>().enabled = isDisable;
        }
    }

    /// <summary>
    /// Same switching for the main-menu buttons, except the close and OK buttons of the stats,
    /// credits, start and social popups.
    /// </summary>
    void EnableAllCollider(bool isDisable)
    {
        foreach (var collider in allColliders)
        {
            if (collider.name == "btnStatsClose" || collider.name == "btnCreditClose" || collider.name == "btnOkStartMessage" || collider.name == "btnSocialOk") { continue; }
            collider.transform.GetComponent<Collider>().enabled = isDisable;
        }
    }

    private void ShowAchievementNotification(string achievementID)
    {
        // Each achievement is shown once; the box slides down into view and back after 4.5 s.
        if (MainMenuUI.UnlockedAchievements.Contains(achievementID)) return;
        MainMenuUI.UnlockedAchievements.Add(achievementID);
        achievementBox.GetComponent<TextMesh>().text = CommonFunctions.GetAchievementName(achievementID);
        iTween.MoveTo(achievementBox, iTween.Hash("y", 1f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        StartCoroutine(HideAchievementNotification());
    }

    /// <summary>
    /// Runs from ShowAchievementNotification and lifts the box back to y 7 after 4.5 s.
    /// </summary>
    IEnumerator HideAchievementNotification()
    {
        yield return new WaitForSeconds(4.5f);

        iTween.MoveTo(achievementBox, iTween.Hash(
            "y", 7f,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));
    }

    public void processStoreButtonsDown(ObserverTouch source)
    {
        String name = source.TouchCollider.name;
        // Buttons tagged tagBtnColorChange show pressed by turning child 0 black.
        // processStoreButtonsUp turns it back to white.
        if (source.TouchCollider.tag == "tagBtnColorChange")
        {
            source.TouchCollider.transform.GetChild(0).GetComponent<Renderer>().material = matBtnBlack;
        }
        if (name.Equals("btnBackStore"))
        {
            source.TouchCollider.GetComponent<Renderer>().material = matGlowOn;
        }
    }

    /// <summary>
    /// On release, OK and Cancel slide the popup to x 30. iTween then calls doneOk or doneCancel by
    /// name on this object, so those method names must stay unchanged.
    /// </summary>
    public void processStoreButtonsUp(ObserverTouch source)
    {
        String name = source.TouchCollider.name;
        if (source.TouchCollider.tag == "tagBtnColorChange")
        {
            source.TouchCollider.transform.GetChild(0).GetComponent<Renderer>().material = matBtnWhite;
        }

        if (name.Equals("btnOk"))
        {
            arrSounds[(int)sounds.buttonclick].Play();

            iTween.MoveTo(goInAppPopup, iTween.Hash(
            "x", 30f,
            "time", 0.3f,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "doneOk",
            "oncompletetarget", this.gameObject));
        }
        else if (name.Equals("btnCancel"))
        {
            arrSounds[(int)sounds.buttonclick].Play();

            iTween.MoveTo(goInAppPopup, iTween.Hash(
            "x", 30f,
            "time", 0.3f,
            "islocal", true,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "doneCancel",
            "oncompletetarget", this.gameObject));
        }

        

        // OK and Cancel end here, so their names never reach the pack and truck switches.
        if (source.TouchCollider.name.Equals("btnOk") || source.TouchCollider.name.Equals("btnCancel")) { return; }

        switch (name)
        {
            // Goes back to the main menu, restores the sound icons from blnSound, and re-reads the
            // saved cash into the main label.
            case "btnBackStore":
                OPPO.SetActive(true);
                mainStoreObj.SetActive(false);
                btnBack.SetActive(false);
                arrSounds[(int)sounds.buttonclick].Play();
                source.TouchCollider.GetComponent<Renderer>().material = matGlowOff;
                goStore.SetActive(false);
                goMainMenu.SetActive(true);
                camStore.enabled = false;
                camSelection.enabled = true;
                level_0 = MenuLevel.MainMenu;
                if (blnSound)
                {
                    trSound.gameObject.active = true;
                    trSoundMute.gameObject.active = false;
                }
                else
                {
                    trSoundMute.gameObject.active = true;
                    trSound.gameObject.active = false;
                }
                if (PlayerPrefs.HasKey("totalcash"))
                {
                    tmTotalCashValue.text = PlayerPrefs.GetInt("totalcash").ToString();
                }
                else
                {
                    tmTotalCashValue.text = InitialCashValue.ToString();
                    PlayerPrefs.SetInt("totalcash", InitialCashValue);
                }
                break;
        }
        // Pack and truck buttons only act while the store is showing.
        if (level_0 == MenuLevel.Store)
        {
            switch (name)
            {
                //Cash List Buttons
                case "btn1":
                    // btn1 to btn7 open cash packs of 1000, 3000, 7000, 15000, 31000, 63000 and
                    // 127000.
                    this.OpenInAppPopup(1000);
                    break;
                case "btn2":
                    this.OpenInAppPopup(3000);
                    break;
                case "btn3":
                    this.OpenInAppPopup(7000);
                    break;
                case "btn4":
                    this.OpenInAppPopup(15000);
                    break;
                case "btn5":
                    this.OpenInAppPopup(31000);
                    break;
                case "btn6":
                    this.OpenInAppPopup(63000);
                    break;
                case "btn7":
                    this.OpenInAppPopup(127000);
                    break;

                //Premium Buttons

                case "btn_removeads":
                    this.OpenInAppPopup(0);
                    isRestore = false;
                    break;

                // Restore uses the same popup. Offline, OK is centred and shown. Online, both
                // buttons hide until a result method shows OK, and isRestore is set.
                case "btn_restore":
                    Debug.Log("mai che");
                    Vector3 t = trbtnOk.localPosition;
                    iTween.MoveTo(goInAppPopup, iTween.Hash(
                        "x", 0f,
                        "time", 0.3f,
                        "islocal", true,
                        "easetype", iTween.EaseType.linear));
                    goPopupbg.GetComponent<Renderer>().enabled = true;
                    EnableCollider(false);
                    if (! CommonFunctions.CheckInternetConnection())
                    {
                        t.x = 0;
                        trbtnOk.localPosition = t;
                        trbtnCancel.gameObject.SetActive(false);
                        trbtnOk.gameObject.SetActive(true);
                        return;
                    }
                    trbtnCancel.gameObject.SetActive(false);
                    trbtnOk.gameObject.SetActive(false);
                    isRestore = true;
                    break;

                // Arguments are bullets, grenades, rockets, missiles and then the price in cash.
                case "btn_bullets":
                    OpenAmmosPopup(1000, 0, 0, 0, 1000);
                    break;

                case "btn_grenades":
                    OpenAmmosPopup(0, 200, 0, 0, 1000);
                    break;

                case "btn_rockets":
                    OpenAmmosPopup(0, 0, 100, 0, 1000);
                    break;

                case "btn_missiles":
                    OpenAmmosPopup(0, 0, 0, 50, 1000);
                    break;

                case "btn_bullets_grenades":
                    OpenAmmosPopup(1500, 300, 0, 0, 2000);
                    break;

                case "btn_bullets_rockets":
                    OpenAmmosPopup(1500, 0, 150, 0, 2000);
                    break;

                case "btn_bullets_missile":
                    OpenAmmosPopup(1500, 0, 0, 100, 2000);
                    break;

                case "btn_allAmmos":
                    OpenAmmosPopup(1700, 350, 200, 150, 4000);
                    break;

                default:
                    break;
            }
            // A release that ends a drag does not open truck popups, so scrolling the list cannot
            // buy a truck. Any other release here plays the click.
            if (source.CurrentState == FingerState.FingerMove) { return; }
            arrSounds[(int)sounds.buttonclick].Play();
            switch (name)
            {
                case "btn_truck0":
                    // int.Parse throws FormatException if column 7 is not a plain integer string.
                    OpenTruckPopup(int.Parse(getPlayerTruckData[0, 7]), getPlayerTruckData[0, 0], 0);
                    break;
                case "btn_truck1":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[1, 7]), getPlayerTruckData[1, 0], 1);
                    break;
                case "btn_truck2":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[2, 7]), getPlayerTruckData[2, 0], 2);
                    break;
                case "btn_truck3":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[3, 7]), getPlayerTruckData[3, 0], 3);
                    break;
                case "btn_truck4":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[4, 7]), getPlayerTruckData[4, 0], 4);
                    break;
                case "btn_truck5":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[5, 7]), getPlayerTruckData[5, 0], 5);
                    break;
                case "btn_truck6":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[6, 7]), getPlayerTruckData[6, 0], 6);
                    break;
                case "btn_truck7":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[7, 7]), getPlayerTruckData[7, 0], 7);
                    break;
                case "btn_truck8":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[8, 7]), getPlayerTruckData[8, 0], 8);
                    break;
                case "btn_truck9":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[9, 7]), getPlayerTruckData[9, 0], 9);
                    break;
                case "btn_truck10":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[10, 7]), getPlayerTruckData[10, 0], 10);
                    break;
                case "btn_truck11":
                    OpenTruckPopup(int.Parse(getPlayerTruckData[11, 7]), getPlayerTruckData[11, 0], 11);
                    break;
                default:
                    break;
            }

        }
    }

    public void processButtonsDown(ObserverTouch source)
    {
        String name = source.TouchCollider.name;
        if (source.TouchCollider.tag == "tagBtnColorChange")
        {
            source.TouchCollider.transform.GetChild(0).GetComponent<Renderer>().material = matBtnBlack;
        }
        // The pressed colour still shows while a popup is open, but the shake does not.
        if (blnpopup) { return; }

        if (source.TouchCollider.tag == "tagButtonClickable")
        {
            iTween.ShakePosition(source.TouchCollider.gameObject, new Vector3(0, 0.1f, 0), 0.1f);
        }
    }

    public void processButtonsUp(ObserverTouch source)
    {
        String name = source.TouchCollider.name;
        if (source.TouchCollider.tag == "tagBtnColorChange")
        {
            source.TouchCollider.transform.GetChild(0).GetComponent<Renderer>().material = matBtnWhite;
        }
        // Close buttons are handled before the blnpopup check, because they are the ones that
        // clear blnpopup.
        if (name == "btnCreditClose")
        {
            EnableAllCollider(true);
            arrSounds[(int)sounds.buttonclick].Play();
            goPopupbg.GetComponent<Renderer>().enabled = false;
            iTween.MoveTo(goCreditPopup, iTween.Hash(
                "x", -30f,
                "time", 0.3f,
                "islocal", true,
                "easetype", iTween.EaseType.linear));
            blnpopup = false;
            camSelection.enabled = true;
        }
        else if (name == "btnStatsClose")
        {
            EnableAllCollider(true);
            arrSounds[(int)sounds.buttonclick].Play();
            goPopupbg.GetComponent<Renderer>().enabled = false;
            iTween.MoveTo(goStatsPopup, iTween.Hash(
                "x", -30f,
                "time", 0.3f,
                "islocal", true,
                "easetype", iTween.EaseType.linear));
            blnpopup = false;
            camSelection.enabled = true;
            OPPO.SetActive(true);
        }
        else if (name == "btnSocialOk")
        {
            arrSounds[(int)sounds.buttonclick].Play();
            EnableAllCollider(true);
            goPopupbg.GetComponent<Renderer>().enabled = false;
            iTween.MoveTo(goSocialPopup, iTween.Hash(
                "x", -100f,
                "time", 0.3f,
                "islocal", true,
                "easetype", iTween.EaseType.linear));
            blnpopup = false;
            camSelection.enabled = true;
        }

        if (blnpopup) { return; }

        switch (name)
        {
            // Dismissing the first-run popup grants 1000 cash once. Saving StartMessage stops
            // Start from showing the popup again.
            case "btnOkStartMessage":
                arrSounds[(int)sounds.buttonclick].Play();
                iTween.MoveTo(goStartMessagePopup, iTween.Hash(
                    "y", 25,
                    "time", 1f,
                    "easetype", iTween.EaseType.spring));
                goPopupbg.GetComponent<Renderer>().enabled = false;
                PlayerPrefs.SetInt("StartMessage", 1);
                InitialCashValue += 1000;
                tmTotalCashValue.text = InitialCashValue.ToString();
                PlayerPrefs.SetInt("totalcash", InitialCashValue);
                EnableAllCollider(true);
                break;
            case "btnMoreGames":
                arrSounds[(int)sounds.buttonclick].Play();
                watchVideo();
                break;
            // Muting only flips the flag and icons here. Update later zeroes the volume and saves
            // GameSound 0 once the click sound has finished, so the click itself is still heard.
            case "btnSound":
                arrSounds[(int)sounds.buttonclick].Play();
                if (blnSound)
                {
                    blnSound = false;
                    trSound.gameObject.active = false;
                    trSoundMute.gameObject.active = true;
                }
                break;
            // Unmuting applies at once: volume 0.5 and GameSound 1.
            case "btnSoundMute":
                if (!blnSound)
                {
                    blnSound = true;
                    trSoundMute.gameObject.active = false;
                    trSound.gameObject.active = true;
                    AudioListener.volume = 0.5f;
                    PlayerPrefs.SetInt("GameSound", 1);
                }
                break;
            case "btnGamecenter":
                arrSounds[(int)sounds.buttonclick].Play();
                break;
            case "btnLeaderboard":
                arrSounds[(int)sounds.buttonclick].Play();
                break;
            case "boxStats":
                OPPO.SetActive(false);
                // Stats appear one per line in this order: trucks unlocked, enemies destroyed,
                // longest fight, total fights, earnings and expenses.
                statValues.text = PlayerPrefs.GetInt("trucksunlocked") + "\n" + PlayerPrefs.GetInt("enemiesdestroyed").ToString() + "\n" +
                    PlayerPrefs.GetFloat("longestfight").ToString("f2") + "M\n" + PlayerPrefs.GetInt("totalfights") + "\n$" + PlayerPrefs.GetInt("totalearning") + "\n$" + PlayerPrefs.GetInt("totalexpense");
                EnableAllCollider(false);
                arrSounds[(int)sounds.buttonclick].Play();
                blnpopup = true;
                goPopupbg.GetComponent<Renderer>().enabled = true;
                iTween.MoveTo(goStatsPopup, iTween.Hash(
                "x", 0f,
                "time", 0.3f,
                "islocal", true,
                "easetype", iTween.EaseType.linear));
                camSelection.enabled = false;
                break;
            case "btnInfo":
                EnableAllCollider(false);
                arrSounds[(int)sounds.buttonclick].Play();
                blnpopup = true;
                goPopupbg.GetComponent<Renderer>().enabled = true;
                iTween.MoveTo(goCreditPopup, iTween.Hash(
                "x", 0f,
                "time", 0.3f,
                "islocal", true,
                "easetype", iTween.EaseType.linear));
                camSelection.enabled = false;
                break;
            case "btnPlayStory":
                StartCoroutine("GoStoryScene");
                break;
            case "btnpravicy":
                break;
            case "store0":
            case "0_btn_Cash":
                // OPPO is hidden while the store is open. btnBackStore and btnStatsClose show it
                // again.
                OPPO.SetActive(false);
                arrSounds[(int)sounds.buttonclick].Play();
                tmInAppMsg.characterSize = 1f;
                storelevel = StoreLevel.Ammos;
                SetStore();
                break;
            case "store1":
            case "1_btn_Ammos":
                
                OPPO.SetActive(false);
                arrSounds[(int)sounds.buttonclick].Play();
                tmInAppMsg.characterSize = 1f;
                storelevel = StoreLevel.Ammos;
                SetStore();
                break;
            case "store2":
            case "2_btn_Trucks":
                
                arrSounds[(int)sounds.buttonclick].Play();
                tmInAppMsg.characterSize = 1f;
                storelevel = StoreLevel.Trucks;
                SetStore();
                // The trucks panel scrolls within goStoreBg's rect. Its limits come from
                // trStoreUI, with 4.5 taken off the top and 1.5 added at the bottom.
                rectStoreBg = GS.getBoundingRect(goStoreBg.transform, camStore);
                rectCamStore = rectStoreBg;
                SetScrollingBounds(trStoreUI, ref vStoreUI_Top, ref vStoreUI_Btm, 4.5f, 1.5f);
                camStore.enabled = true;
                int counter = 0;

                // Six boxes of two trucks fill slots 0 to 11. counter names the scene objects and
                // indexes getPlayerTruckData.
                for (int boxCount = 0; boxCount < 6; boxCount++)
                {
                    for (int p = 0; p < 2; p++)
                    {
                        // Keeps the label text before its first ':' and appends the ammo count.
                        // Example: "Bullets: 200" with a stored 500 becomes "Bullets: 500". A
                        // label with no ':' makes the index 1 write throw
                        // IndexOutOfRangeException.
                        string[] ammos1Parts = GameObject.Find("Store/3_Trucks/box_" + boxCount + "/Truck_" + counter + "/lbl_ammos1").GetComponent<TextMesh>().text.Split(new char[]{ ':' });
                        ammos1Parts[1] = string.Empty;
                        GameObject.Find("Store/3_Trucks/box_" + boxCount + "/Truck_" + counter + "/lbl_ammos1").GetComponent<TextMesh>().text = ammos1Parts[0] + ": " + getPlayerTruckData[counter, 5];
                        // The second ammo label is rewritten only when both the second weapon and
                        // its ammo are not "null".
                        if (getPlayerTruckData[counter, 4] != "null" && getPlayerTruckData[counter, 6] != "null")
                        {
                            string[] ammos2Parts = GameObject.Find("Store/3_Trucks/box_" + boxCount + "/Truck_" + counter + "/lbl_ammos2").GetComponent<TextMesh>().text.Split(new char[]{ ':' });
                            GameObject.Find("Store/3_Trucks/box_" + boxCount + "/Truck_" + counter + "/lbl_ammos2").GetComponent<TextMesh>().text = ammos2Parts[0] + ": " + getPlayerTruckData[counter, 6];
                        }

                        // Owned trucks lose their price, cash icon and collider. Locked trucks
                        // show their unlock price from column 7.
                        if (getPlayerTruckData[counter, 2] == "no")
                        {
                            TextMesh tm = GameObject.Find("Store/3_Trucks/box_" + boxCount + "/Truck_" + counter + "/btn_truck" + counter + "/lbl_price").GetComponent<TextMesh>();
                            tm.transform.parent.GetComponent<Renderer>().enabled = false;
                            tm.text = string.Empty;
                            TruckBool = true;
                            tm.transform.localPosition = new Vector3(0.4f, 0.4f, 0.25f);
                            GameObject cash = tm.transform.parent.Find("cash_icon").gameObject;
                            cash.active = false;
                            tm.transform.parent.GetComponent<Collider>().enabled = false;
                        }
                        else
                        {
                            GameObject.Find("Store/3_Trucks/box_" + boxCount + "/Truck_" + counter + "/btn_truck" + counter + "/lbl_price").GetComponent<TextMesh>().text = getPlayerTruckData[counter, 7];
                        }
                        counter = counter + 1;

                    }
                }
                break;
            default:
                break;
        }

        // Level boxes ignore releases that end a drag, so swiping through levels does not start
        // one.
        if (source.CurrentState == FingerState.FingerMove) { return; }

        switch (name)
        {
            #region Main Menu

            case "Level_box1":
                OPPO.SetActive(false);
                // The level number is saved 1-based and matches GameLevel. Boxes 5 and 6 do
                // nothing.
                gamelevel = GameLevel.Level1_Mafia;
                PlayerPrefs.SetInt("gameLevel", 1);
                StartCoroutine("GoTruckSelection");
                Constant.instance.openNative();
                break;
            case "Level_box2":
                OPPO.SetActive(false);
                gamelevel = GameLevel.Level2_Mobster;
                PlayerPrefs.SetInt("gameLevel", 2);
                StartCoroutine("GoTruckSelection");
                Constant.instance.openNative();
                break;
            case "Level_box3":
                OPPO.SetActive(false);
                gamelevel = GameLevel.Level3_Bandit;
                PlayerPrefs.SetInt("gameLevel", 3);
                StartCoroutine("GoTruckSelection");
                Constant.instance.openNative();
                break;
            case "Level_box4":
                OPPO.SetActive(false);
                gamelevel = GameLevel.Level4_Robber;
                PlayerPrefs.SetInt("gameLevel", 4);
                StartCoroutine("GoTruckSelection");
                Constant.instance.openNative();
                break;
            case "Level_box5":
                break;
            case "Level_box6":
                break;
            #endregion
            default:
                break;
        }
    }

    /// <summary>
    /// The 0.1 s wait lets the click start before the loading screen and the scene change.
    /// </summary>
    IEnumerator GoTruckSelection()
    {
        arrSounds[(int)sounds.buttonclick].Play();
        yield return new WaitForSeconds(0.1f);
        CommonFunctions.ShowLoading(goLoading, GameObject.Find("MainMenu/LevelSelection"));
        UnityEngine.SceneManagement.SceneManager.LoadScene("TruckSelection");
    }

    /// <summary>
    /// Music is destroyed because it otherwise persists into the story scene. Deleting StoryPlayed
    /// makes the story scene treat itself as not yet played.
    /// </summary>
    IEnumerator GoStoryScene()
    {
        arrSounds[(int)sounds.buttonclick].Play();
        yield return new WaitForSeconds(0.1f);
        CommonFunctions.ShowLoading(goLoading, GameObject.Find("MainMenu/LevelSelection"));
        Destroy(GameObject.Find("bgmusic"));
        PlayerPrefs.DeleteKey("StoryPlayed");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Story");
    }
    void Update()
    {
        // Escape is handled only while the main menu object is active.
        if (Input.GetKey(KeyCode.Escape) && goMainMenu.active)
        {
            Constant.instance.exit();
        }

        if (Input.GetKey(KeyCode.B))
        {
            PlayerPrefs.DeleteAll();
        }
        if (Input.GetKey(KeyCode.Space))
        {
            PlayerPrefs.DeleteAll();
        }
        // Positions are stored with y counted from the top. Example: on a 1920-pixel-high screen,
        // mouse y 400 becomes 1520. Each position is vInvalid on frames without its event, so
        // Contains checks only fire on the frame of the event.
        if (Input.GetMouseButtonDown(0))
        {
            isTouchUp = false;
            posTch.x = Input.mousePosition.x;
            posTch.y = Screen.height - Input.mousePosition.y;
            posTchBegan = posTch;
        }
        else
        {
            posTch = vInvalid;
        }
        if (Input.GetMouseButton(0))
        {
            isTouchUp = false;
            posTchDown.x = Input.mousePosition.x;
            posTchDown.y = Screen.height - Input.mousePosition.y;
        }
        else
        {
            posTchDown = vInvalid;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isTouchUp = true;
            posTchUp.x = Input.mousePosition.x;
            posTchUp.y = Screen.height - Input.mousePosition.y;
        }
        else
        {
            posTchUp = vInvalid;
        }

        #region selection

        // Runs every frame so the level group follows drags and eases to its slot after release.
        selectObj(sgLevel);
        #endregion

        switch (storelevel)
        {
            case StoreLevel.Trucks:
                ScrollCamStore(ref vStoreUI_Top, ref vStoreUI_Btm);
                break;
            default:
                break;
        }



        // Finishes a mute started in processButtonsUp, once the click sound has stopped playing.
        if (!arrSounds[(int)sounds.buttonclick].isPlaying && !blnSound && PlayerPrefs.GetInt("GameSound") == 1)
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("GameSound", 0);
        }


        // While a cooldown runs, it is read back, lowered by the frame time and saved every frame
        // with the time of the save (through reset), so isNewDay takes off only the time away.
        if(adTime <= 0){
            adNum.text = string.Empty;
        }
        else{
            adTime = PlayerPrefs.GetFloat("adTime");
            adTime -= Time.deltaTime;
            PlayerPrefs.SetFloat("adTime",adTime);
            // reset zeroes adTime, so the remaining time is kept in left and restored after the
            // current time has been stamped.
            float left = adTime;
            reset();
            adTime = left;
            adNum.text = Mathf.Round(adTime).ToString() + "s";
        }
            


    }

    void SetStore()
    {
        // Swaps the main menu for the store and turns off the level camera so it stops taking
        // drags.
        mainStoreObj.SetActive(true);
        level_0 = MenuLevel.Store;
        goMainMenu.SetActive(false);
        goStore.SetActive(true);
        camSelection.enabled = false;
        btnBack.SetActive(true);
        // Exactly one panel is active, and the tab label of the current panel is hidden. The
        // trucks panel also moves the store camera back to the top.
        switch (storelevel)
        {
            case StoreLevel.InApp:
                goStoreCash.SetActive(true);
                goStoreAmmo.SetActive(false);
                goStoreTrucks.SetActive(false);
                btnBack.SetActive(true);

                trCash_lbl.GetComponent<Renderer>().enabled = false;
                trAmmos_lbl.GetComponent<Renderer>().enabled = true;
                trTrucks_lbl.GetComponent<Renderer>().enabled = true;
                break;
            case StoreLevel.Ammos:
                goStoreCash.SetActive(false);
                goStoreAmmo.SetActive(true);
                goStoreTrucks.SetActive(false);

                trCash_lbl.GetComponent<Renderer>().enabled = true;
                trAmmos_lbl.GetComponent<Renderer>().enabled = false;
                trTrucks_lbl.GetComponent<Renderer>().enabled = true;
                break;
            case StoreLevel.Trucks:
                goStoreCash.SetActive(false);
                goStoreAmmo.SetActive(false);
                goStoreTrucks.SetActive(true);

                trCash_lbl.GetComponent<Renderer>().enabled = true;
                trAmmos_lbl.GetComponent<Renderer>().enabled = true;
                trTrucks_lbl.GetComponent<Renderer>().enabled = false;
                ResetStoreCameraPos(ref vStoreUI_Top);
                break;
            default:
                break;
        }

        // The store label shows the saved cash when the key exists, and InitialCashValue
        // otherwise.
        if (PlayerPrefs.HasKey("totalcash"))
        {
            tmTotalCashValue_atStore.text = PlayerPrefs.GetInt("totalcash").ToString();
        }
        else
        {
            tmTotalCashValue_atStore.text = InitialCashValue.ToString();
        }

    }

    #endregion

    #region FUNCTIONS
    void SetScrollingBounds(Transform[] tHelp, ref Vector3 top, ref Vector3 bottom, float offsetTop, float offsetBottom)
    {
        // The screen rect runs from the first help transform to the bottom of the last. Its
        // horizontal centre, flipped against Screen.height and at the first transform's depth, is
        // turned into world points. top is then lowered by offsetTop and bottom raised by
        // offsetBottom.
        Vector3 v = Vector3.zero;
        Rect r = GS.getBoundingRect(tHelp[0], camStore);
        r.yMax = GS.getBoundingRect(tHelp[tHelp.Length - 1], camStore).yMax;

        v.x = r.x + r.width / 2.0f;
        v.y = Screen.height - r.y;
        v.z = camStore.WorldToScreenPoint(tHelp[0].position).z;
        top = camStore.ScreenToWorldPoint(v);
        top.y -= offsetTop;

        v.y = Screen.height - r.yMax;
        bottom = camStore.ScreenToWorldPoint(v);
        bottom.y += offsetBottom;
    }

    void ResetStoreCameraPos(ref Vector3 vTop)
    {
        ResetStoreCameraPos(camStore, ref vTop);
    }

    void ResetStoreCameraPos(Camera cam, ref Vector3 vTop)
    {
        // Puts the camera at the top limit. tchMoveSpeed is set to the same y so ScrollCamStore
        // has no distance left to ease.
        Vector3 vPos = cam.transform.position;
        vPos.y = vTop.y;
        vPos.y = tchMoveSpeed = vTop.y;
        cam.transform.position = vPos;
    }

    void ScrollCamStore(ref Vector3 vTop, ref Vector3 vBtm)
    {
        ScrollCamStore(camStore, ref rectCamStore, ref vTop, ref vBtm);
    }

    void ScrollCamStore(Camera camHelp, ref Rect rectCamHelp, ref Vector3 vTop, ref Vector3 vBtm)
    {
        Vector3 vPos;
        // While the finger is inside the store area, the camera y moves by delta / Screen.height *
        // 10. Example: a 50-pixel step on a 1000-pixel-high screen moves it 0.5 units. No clamping
        // happens during the drag.
        if (rectCamHelp.Contains(posTchDown))
        {
            vPos = camHelp.transform.position;
            tchYDelta = posTchDown.y - ((mPrevY == mPosInvalid) ? posTchDown.y : mPrevY);
            tchMoveSpeed = tchYDelta / Screen.height * 10.0f;
            vPos.y += tchMoveSpeed;
            camHelp.transform.position = vPos;
            mPrevY = posTchDown.y;
        }
        else
        {
            vPos = camHelp.transform.position;
            // On the first frame after release, the target becomes current y + tchYDelta *
            // deltaTime * 50, clamped between the bottom and top limits. Example: a step of 20 at
            // 0.016 s throws the target 16 units, subject to the clamp.
            if (mPrevY != mPosInvalid)
            {
                tchMoveSpeed = vPos.y + tchYDelta * Time.deltaTime * 5f * 10;

                if (tchMoveSpeed > vTop.y)
                {
                    tchMoveSpeed = vTop.y;
                }
                else if (tchMoveSpeed < vBtm.y)
                {
                    tchMoveSpeed = vBtm.y;
                }

                mPrevY = mPosInvalid;
            }
            // The camera then eases toward the target at a rate of deltaTime per frame until it is
            // within 0.0001.
            if (Mathf.Abs(vPos.y - tchMoveSpeed) > 0.0001f)
            {
                vPos.y = Mathf.Lerp(vPos.y, tchMoveSpeed, Time.deltaTime * 1.0f);
                camHelp.transform.position = vPos;
            }
        }
    }

    void SetSelections()
    {
        int iSel;
        // Reads the saved level into levelno. Card indices count from the right, so levelno 0 uses
        // the last index. Example: six cards with gameLevel 2 give levelno 1 and curIndex 4, and
        // the group jumps to that slot.
        if (PlayerPrefs.HasKey("gameLevel"))
        {
            iSel = PlayerPrefs.GetInt("gameLevel");
            levelno = iSel - 1;
        }
        else
        {
            iSel = levelno + 1;
        }
        sgLevel.curIndex = sgLevel.lerpPos.Length - (levelno + 1);
        sgLevel.tGroup.position = sgLevel.lerpPos[sgLevel.curIndex];
    }

    /// <summary>
    /// Select = "gameLevel"
    /// </summary>
    /// <param name="sg"></param>
    void selectObj(SelectionGroup sg)
    {
        // A popup freezes the picker completely.
        if (blnpopup) { return; }

        // Inside the band the group follows the finger by delta / Screen.width * 10. Example: a
        // 30-pixel step on a 1000-pixel-wide screen moves it 0.3 units. Outside the band the
        // previous position is reset so the next drag starts from a delta of 0.
        if (rectCamSelection.Contains(posTchDown))
        {
            Vector3 v = sg.tGroup.position;
            // Calculating the direction and distance to travel, and update it
            tchXDelta = (posTchDown.x - ((mPrev == mPosInvalid) ? posTchDown.x : mPrev));
            tchMoveSpeed = tchXDelta / Screen.width * 10.0f;
            v.x += tchMoveSpeed;
            sg.tGroup.position = v;
            mPrev = posTchDown.x;
        }
        else
        {
            mPrev = mPosInvalid;
        }
        float speed = 10.0f;

        if (isTouchUp)
        {
            // On release, dragLength is the total horizontal travel from press to release.
            dragLength = posTchUp.x - (posTchBegan.x == mPosInvalid ? posTchUp.x : posTchBegan.x);
        }

        // A swipe counts when the last frame's step is at least 10 pixels or the whole drag covers
        // at least a fifth of the width. On a 1080-pixel-wide screen that is 216 pixels, using
        // integer division. A left swipe moves to the next level and a right swipe to the previous
        // one, within the index bounds.
        if (rectCamSelection.Contains(posTchUp))
        {
            if (tchXDelta <= -speed && sg.curIndex > 0 || dragLength <= -(Screen.width / 5) && sg.curIndex > 0)
            {
                arrSounds[(int)sounds.swipe].Play();
                showSelection(true);
            }
        }
        if (rectCamSelection.Contains(posTchUp))
        {
            if (tchXDelta >= speed && sg.curIndex < sg.lerpPos.Length - 1 || dragLength >= (Screen.width / 5) && sg.curIndex < sg.lerpPos.Length - 1)
            {
                arrSounds[(int)sounds.swipe].Play();
                showSelection(false);
            }
        }
        Vector3 vPos = sg.tGroup.position;
        // After release, the group eases toward its current slot at smooth times deltaTime per
        // frame.
        if (Mathf.Abs(vPos.x - sg.lerpPos[sg.curIndex].x) > 0.0001f && isTouchUp)
        {
            vPos.x = Mathf.Lerp(vPos.x, sg.lerpPos[sg.curIndex].x, Time.deltaTime * smooth);
            sg.tGroup.position = vPos;
        }
    }

    /// <summary>
    /// blnNext lowers curIndex and false raises it. The index stops at 0 and at the last slot.
    /// </summary>
    void disp(SelectionGroup sg, bool blnNext)
    {
        int idx;
        idx = sg.tChildren.Length - sg.curIndex - 1;
        //Hanlde the situation if the dragging is from the front position (curIndex = lengthofArray) and then moved
        if (blnNext && sg.curIndex != 0)
        {
            sg.curIndex = sg.curIndex - 1;
            idx = idx + 1;

        }
        else if (blnNext == false && sg.curIndex != sg.lerpPos.Length - 1)
        {
            sg.curIndex = sg.curIndex + 1;
            idx = idx - 1;
        }
    }

    void showSelection(bool blnNext)
    {
        disp(sgLevel, blnNext);
        // Turns the right-counted card index back into a level number and recolours the paging
        // dots.
        levelno = sgLevel.lerpPos.Length - sgLevel.curIndex - 1;
        for (int i = 0; i < tLevel.Length; i++)
        {
            if (levelno == i)
            {
                tLevelPaging[i].GetComponent<Renderer>().material = tMatPaging[i];
            }
            else
            {
                tLevelPaging[i].GetComponent<Renderer>().material = matWhite;
            }
        }
    }

    public void PurchaseSuccess()
    {
        // Marks the purchase as paid. The cash is added only when OK is pressed and doneOk runs.
        isSuccess = true;
        Vector3 t = trbtnOk.localPosition;
        t.x = 0;
        trbtnOk.localPosition = t;

        trbtnOk.gameObject.SetActive(true);
        trbtnCancel.gameObject.SetActive(false);

        tmInAppTitle.text = "Purchase Done";
        tmInAppMsg.text = "Purchased successfully\n\n Cash Pack " + purchaseCashValue;

        Debug.Log("Add Cash = " + purchaseCashValue + " Total Cash Value = " + PlayerPrefs.GetInt("totalcash"));

    }
    public void PurchaseFailed()
    {
        // The failure path shows only OK. isSuccess stays false, so doneOk adds nothing.
        isSuccess = false;
        Vector3 t = trbtnOk.localPosition;
        t.x = 0;
        trbtnOk.localPosition = t;

        trbtnOk.gameObject.SetActive(true);
        trbtnCancel.gameObject.SetActive(false);

        tmInAppTitle.text = "Purchase Failed";
        tmInAppMsg.text = "Purchase failed!!!\n\n Try Again Later...";
    }

    public void PurchaseRestored()
    {
        // isSuccess stays false, so closing this popup adds no cash.
        isSuccess = false;
        Vector3 t = trbtnOk.localPosition;
        t.x = 0;
        trbtnOk.localPosition = t;

        trbtnOk.gameObject.SetActive(true);
        trbtnCancel.gameObject.SetActive(false);

        tmInAppTitle.text = "Purchase Restored";
        tmInAppMsg.text = "Purchase failed!!!\n\n Try Again Later...";
    }

    #endregion
    #region Sub Classes

    /// <summary>
    /// Lays the cards in a row along x and lists the group positions that centre each card. The
    /// last index is the starting position, so higher indices show earlier cards.
    /// </summary>
    class SelectionGroup
    {
        public enum selectionStatus
        {
            Next,
            Previous
        }
        public enum cameraView
        {
            Trucks,
            Players,
            HelpScreen
        }

        public Transform tGroup;									// Selection screen group
        public Vector3[] lerpPos;                                   // Position of each selections
        public Transform[] tChildren;                               // Selections GameObjects
        public int curIndex;                                        // Current Visible selection
        public float distSelection;                                 // Distance between selections 
        public selectionStatus selStatus;                           // Swiping selectionStatus  

        public static cameraView camView;                                  // Selection Screen CameraStatus
        /// <summary>
        /// Static camera y slots. Start stores the level camera's y in slot 0.
        /// </summary>
        public static float[] camPosY = new float[3];
        public const float GroupDistance = 0.0f;                    // Distance moves to next/previous group
        public static float lastGroupYPos = -1000000000f;           // last Selection Group Position
        public float sizeViewPort;
        public Rect rectViewPort;

        public SelectionGroup(Transform grp, Transform[] tObjects, float distSel, float viewPortSize, Rect viewPort)
        {
            distSelection = distSel;
            tGroup = grp;
            tChildren = tObjects;
            sizeViewPort = viewPortSize;
            rectViewPort = viewPort;

            // The static lastGroupYPos carries y from one construction to the next, and
            // -1000000000 means there is nothing to carry.
            if (lastGroupYPos != -1000000000f)
            {
                tGroup.position = new Vector3(tGroup.position.x, lastGroupYPos, tGroup.position.z);

            }
            lastGroupYPos = tGroup.position.y;

            selStatus = selectionStatus.Next;

            Vector3 vDist = new Vector3(distSelection, 0, 0);

            // Initalizing Selections
            for (int i = 1; i < tChildren.Length; i++)
            {
                // Card i sits at card 0's local position plus i times distSel along x.
                tChildren[i].localPosition = tChildren[0].localPosition + i * vDist;
            }

            //Initializing LerpPositions;
            lerpPos = new Vector3[tChildren.Length];
            lerpPos[lerpPos.Length - 1] = tGroup.position;

            // Each lower index is shifted left by one more card spacing. Example: six cards,
            // spacing 15.1 and a group at x 0 give x values of -75.5, -60.4, -45.3, -30.2, -15.1
            // and 0.
            for (int i = lerpPos.Length - 2; i >= 0; i--)
            {
                lerpPos[i] = lerpPos[lerpPos.Length - 1] - (lerpPos.Length - (i + 1)) * vDist;
            }

            // Starts on the last index, which is card 0.
            curIndex = lerpPos.Length - 1;
        }
    }

    #endregion

    #region InApp Purchase Enum
    /// <summary>
    /// States of the popup flow, kept in InAppPurchase.
    /// </summary>
    public enum Purchase
    {
        process,
        done,
        cancel,
        failed
    }
    #endregion
}
