/*
 * Runs the truck selection screen. Start shows the first of the three trucks that belong to the
 * level chosen in MainMenuUI, and touch events from the ObserverCollider buttons page through
 * those trucks, start gameplay with the shown truck, or open an unlock popup. setPlayerTruckData
 * reads truck details into playerTruckData, and most button releases then push them to the
 * TextMesh labels. Unlocking takes two steps: TapToUnlock decides isEnoughCash and shows the
 * popup, then doneOk, the completion callback of the OK tween, spends cash and adds the truck's
 * ammo to PlayerPrefs. Animations are iTween moves whose oncomplete names methods of this script.
 */
#region NameSpaces

using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

#endregion

public class TruckSelection : MonoBehaviour {

#region Declaration

    /// <summary>
    /// Awake sets this to the most recently woken instance; being public and static, any code can
    /// reach this screen's public methods such as AddCash and getMoney through it.
    /// </summary>
    public static TruckSelection _instance = null;

	public ObserverCollider[] allColliders;
	public Material matGlowOn;
	public Material matGlowOff;
	GameObject goLocked;
	public Transform [] trTrucks;

	/// <summary>
	/// Set when Go is pressed on an unlocked truck, by casting the current truck index; a static
	/// field keeps its value after the GamePlay scene loads.
	/// </summary>
	public static Truck selectedTruck;
	public static TruckColor selectedColor;

	/// <summary>
	/// Indexes arrSounds; length is not a sound but the array size, 2.
	/// </summary>
	enum sounds {buttonclick,truckfall,length};
	AudioSource[] arrSounds;

    #region Enums

	/// <summary>
	/// Declared in index order, so the truck index cntTruck casts straight to a member: 0 is
	/// Mafia_Clinton, 3 is Mobster_Firview and 9 is robber_Centerville.
	/// </summary>
	public enum Truck{Mafia_Clinton,Mafia_Franklin,Mafia_Greenville,Mobster_Firview,Mobster_Marion,Mobster_Salem,Bandit_Jackson,Bandit_Lexington,
						Bandit_Milton,robber_Centerville,robber_Hudson,robber_Kingston,Criminal_Cleveland,Criminal_Milford,Criminal_Riverside,Gangster_MountVernon,
						Gangster_Newport,Gangster_Winchester};

	/// <summary>
	/// Red starts at 1, so Yellow is 2 and Blue is 3.
	/// </summary>
	public enum TruckColor{Red = 1,Yellow,Blue};
	#endregion
		
		/// <summary>
		/// Global index of the shown truck, used for trTrucks and the playertruck_N keys;
		/// truckInLevel (1 to 3) is its position within the current level's group of three.
		/// </summary>
		int cntTruck;
		int i;
		/// <summary>
		/// Eight slots filled by setPlayerTruckData: name, resistance, locked ("yes" or "no"),
		/// weapon1, weapon2, ammos1, ammos2 and unlock value. A missing weapon2 or ammos2 arrives
		/// as the string "null".
		/// </summary>
		string[] playerTruckData;
		public TextMesh tmTruckName,tmResistance,tmWeapon1,tmWeapon2,tmAmmos1,tmAmmos2,tmUnlockValue,tmTotalCash;

		public Transform trNextbtn;
		public Transform trPreviousbtn,trBackbtn,trGobtn;
		
		Camera camGUI;

		public GameObject goInAppPopup;
		public GameObject goStartMessagePopup;
		TextMesh tmInAppTitle,tmInAppMsg;
		GameObject goPopupbg;
		GameObject goLoading;
		int totalCashValue;
		Transform trbtnOk,trbtnCancel;
		public Material matBtnWhite,matBtnBlack;
		GameObject achievementBox;
		public GameObject TiShiUI;
		/// <summary>
		/// Unlock price of the shown truck, parsed from playerTruckData[7] while that truck is
		/// locked; doneOk subtracts it from cash.
		/// </summary>
		int purchaseTruckUnlockedValue;

		private Color normalColor = new Color(1,1,1);
		/// <summary>
		/// Tint written to _TintColor on an arrow button that cannot page any further; normalColor
		/// restores it.
		/// </summary>
		private Color disableColor = new Color(0.195f,0.195f,0.195f);
		private int truckInLevel = 1;

		string strWeapon1;
		string strWeapon2;
		int ammo1;
		int ammo2;
		int totalbullets;
		int totalgrenades;
		int totalmissiles;
		int totalrockets;
		/// <summary>
		/// Set by TapToUnlock by comparing cash on hand with the price, and read later by doneOk
		/// once the popup's OK tween finishes.
		/// </summary>
		bool isEnoughCash;
#endregion
	
#region Awake function
    void Awake()
    {
        _instance = this;

        CommonFunctions.cacheVideoAd();
        Constant.instance.openIconNative();
    }
#endregion

#region OnEnable Method

    void OnEnable()
    {
    }
    
#endregion
    
#region OnDisable Method

    void OnDisable()
    {
		
    }
#endregion

#region Start method

    void Start()
    {
        goLoading = GameObject.Find("loading");
        achievementBox = GameObject.Find("achievement_box");
        
        goPopupbg = GameObject.Find("Popup/_transperantBg");
        tmInAppMsg = goInAppPopup.transform.Find("msg").GetComponent<TextMesh>();
        tmInAppTitle = goInAppPopup.transform.Find("title").GetComponent<TextMesh>();

        // The array size comes from sounds.length, so a sound added to the enum before length
        // enlarges the array.
        arrSounds = new AudioSource[(int)sounds.length];
        arrSounds[(int)sounds.buttonclick] = GameObject.Find("sounds/buttonclick").GetComponent<AudioSource>();
        arrSounds[(int)sounds.truckfall] = GameObject.Find("sounds/truckfall").GetComponent<AudioSource>();


        // Both handlers are attached to every button collider, and they tell the buttons apart by
        // collider name.
        foreach (ObserverCollider tempCollider in allColliders)
        {
            tempCollider.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
            tempCollider.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
        }

        // Takes trucks from the children of TruckSelection/Cylinder in child order, so child i
        // must be truck i; the inspector length of trTrucks decides how many are taken, and all of
        // them start hidden.
        for (i = 0; i < trTrucks.Length; i++)
        {
            trTrucks[i] = GameObject.Find("TruckSelection/Cylinder").transform.GetChild(i);
            trTrucks[i].gameObject.SetActive(false);
        }

        // Each level owns three consecutive trucks: Mafia 0-2, Mobster 3-5, Bandit 6-8 and Robber
        // 9-11. Any other level leaves cntTruck at its default of 0.
        switch (MainMenuUI.gamelevel)
        {
            case MainMenuUI.GameLevel.Level1_Mafia: cntTruck = 0;
                break;
            case MainMenuUI.GameLevel.Level2_Mobster: cntTruck = 3;
                break;
            case MainMenuUI.GameLevel.Level3_Bandit: cntTruck = 6;
                break;
            case MainMenuUI.GameLevel.Level4_Robber: cntTruck = 9;
                break;
        }

        // The group's first truck drops to y -18; when the move ends, iTween calls done on this
        // object, which plays the landing effect and sound.
        trTrucks[cntTruck].gameObject.SetActive(true);
        iTween.MoveTo(trTrucks[cntTruck].gameObject,
                         iTween.Hash("y", -18, "time", 0.1f, "easetype", iTween.EaseType.linear, "oncomplete", "done", "oncompletetarget", gameObject));
        goLocked = GameObject.Find("Locked_Sphere");
        playerTruckData = new string[8];
        setPlayerTruckData();
        tmTruckName.text = playerTruckData[0];
        tmWeapon1.text = playerTruckData[3];

        // The data uses the literal string "null" for a missing second weapon, and that is shown
        // as a blank label.
        if (playerTruckData[4] == "null")
            tmWeapon2.text = string.Empty;
        else
            tmWeapon2.text = playerTruckData[4];

        tmAmmos1.text = "Ammo\n" + playerTruckData[5];
        tmAmmos2.text = "Ammo\n" + playerTruckData[6];
        // When ammos2 is "null" the label is blanked and the lock branches are skipped here;
        // Update sets goLocked from playerTruckData[2] on every frame regardless.
        if (playerTruckData[6] == "null")
            tmAmmos2.text = string.Empty;
        else if (playerTruckData[2] == "yes")
        {
            goLocked.SetActive(true);
            tmUnlockValue.text = playerTruckData[7];
            // int.Parse throws FormatException if the unlock value is not a whole number.
            purchaseTruckUnlockedValue = int.Parse(playerTruckData[7]);
        }
        else
            goLocked.SetActive(false);

        totalCashValue = MainMenuUI.InitialCashValue;
        tmTotalCash.text = totalCashValue.ToString();
		camGUI = GameObject.Find("camGUI").GetComponent<Camera>();

        // The level's first truck is shown first, so Prev starts dimmed with its child set to
        // matGlowOn, the same look Next gets on the third truck.
        trPreviousbtn.GetComponent<Renderer>().material.SetColor("_TintColor", disableColor);
        trPreviousbtn.GetChild(0).GetComponent<Renderer>().material = matGlowOn;

        // Shown only until btnOkStartMessage stores StartMessageTruck; while the message is up,
        // every other button collider is disabled.
        if (!PlayerPrefs.HasKey("StartMessageTruck"))
        {
            DisableCollider();
            goPopupbg.GetComponent<Renderer>().enabled = true;
            iTween.MoveTo(goStartMessagePopup, iTween.Hash("y", 13f, "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.spring));
        }

        // Cached for TapToUnlock, which moves OK and shows or hides Cancel depending on the cash
        // on hand.
        trbtnOk = goInAppPopup.transform.Find("btnOk");
        trbtnCancel = goInAppPopup.transform.Find("btnCancel");
    }
#endregion

    /// <summary>
    /// Completion callback of every truck-drop tween; it spawns the effect at (0, -18, 70), which
    /// is the drop's end height at the z where Next and Prev park trucks.
    /// </summary>
    void done()
    {
        Instantiate(Resources.Load("Prefabs/Effects/cylinder/TruckChangeEffect"),
                        new Vector3(0, -18, 70), Quaternion.identity);
        arrSounds[(int)sounds.truckfall].Play();
    }

    /// <summary>
    /// Runs when the OK button's slide-out tween ends. It restores the buttons and hides the popup;
    /// then, if TapToUnlock found enough cash, it buys the shown truck. Example: with cash 10000
    /// and price 6000 on truck 4, cash becomes 4000, totalexpense grows by 6000,
    /// playertruck_4locked becomes "no", trucksunlocked goes up by one and smt.mobster is shown.
    /// </summary>
    void doneOk()
    {
        EnableCollider();
        goPopupbg.GetComponent<Renderer>().enabled = false;

        Vector3 temppos = goInAppPopup.transform.position;
        // Parks the popup at x -100; TapToUnlock later tweens it back to x 0.
        temppos.x = -100;
        goInAppPopup.transform.position = temppos;

        if (isEnoughCash && totalCashValue > 0)
        {
            totalCashValue -= purchaseTruckUnlockedValue;
            PlayerPrefs.SetInt("totalexpense", PlayerPrefs.GetInt("totalexpense") + purchaseTruckUnlockedValue);
            CommonFunctions.changeGameDictionary("playertruck_" + cntTruck + "locked", "no");
            // The in-memory copy is changed too, so Update hides the lock sphere and Go accepts
            // the truck without the data being read again.
            playerTruckData[2] = "no";
            PlayerPrefs.SetInt("trucksunlocked", PlayerPrefs.GetInt("trucksunlocked") + 1);
            // The achievement depends on the level group of the index: 3-5, 6-8 or 9-11. Unlocking
            // a truck in the first group (0-2) shows no achievement.
            if (cntTruck >= 3 && cntTruck <= 5)
            {
                ShowAchievementNotification("smt.mobster");
            }
            else if (cntTruck >= 6 && cntTruck <= 8)
            {
                ShowAchievementNotification("smt.bandit");
            }
            else if (cntTruck >= 9 && cntTruck <= 11)
            {
                ShowAchievementNotification("smt.robber");
            }

            tmTotalCash.text = totalCashValue.ToString();
            PlayerPrefs.SetInt("totalcash", totalCashValue);

            // The weapon code is the two characters starting at index 2 of the weapon1 string;
            // Substring throws if that string is shorter than four characters.
            strWeapon1 = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "weapon1").Substring(2, 2);
            ammo1 = int.Parse(CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "ammos1"));

            // When a bullet count is already stored, ammo1 is added only for MG, TG or SG; when
            // none is stored, the count is set to ammo1.
            if (PlayerPrefs.HasKey("bullets"))
            {
                totalbullets = PlayerPrefs.GetInt("bullets");
                switch (strWeapon1)
                {
                    case "MG":
                    case "TG":
                    case "SG": totalbullets += ammo1;
                        PlayerPrefs.SetInt("bullets", totalbullets);
                        break;
                }
            }
            else
            {
                PlayerPrefs.SetInt("bullets", ammo1);
            }

            // A "null" weapon2 grants no second ammo. Otherwise ammo2 is added to grenades (GL),
            // rockets (RL) or missiles (ML), each of which starts at ammo2 if it has no stored
            // value, and any other code grants nothing.
            if (CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "weapon2") == "null")
            {
                strWeapon2 = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "weapon2");
            }
            else
            {
                strWeapon2 = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "weapon2").Substring(2, 2);
                ammo2 = int.Parse(CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "ammos2"));
                switch (strWeapon2)
                {
                    case "GL":
                        if (PlayerPrefs.HasKey("grenades"))
                        {
                            totalgrenades = PlayerPrefs.GetInt("grenades");
                            totalgrenades += ammo2;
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
                            totalrockets += ammo2;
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
                            totalmissiles += ammo2;
                            PlayerPrefs.SetInt("missiles", totalmissiles);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("missiles", ammo2);
                        }
                        break;

                }
            }
            goLocked.SetActive(false);
        }
        else
        {
            // Reached when TapToUnlock found too little cash, so the popup showed OK alone, or
            // when cash is 0; nothing is bought and Constant's no-cash prompt opens.
            Debug.Log("金币不足");
            Constant.instance.openNoCash(2);
            
        }
    }

    /// <summary>
    /// Adds a fixed 3000 to cash, refreshes the label and saves the result as totalcash.
    /// </summary>
    public void getMoney()
    {
        totalCashValue += 3000;
        tmTotalCash.text = totalCashValue.ToString();

        PlayerPrefs.SetInt("totalcash", totalCashValue);
    }

    /// <summary>
    /// Completion callback of the Cancel slide-out: it hides the backdrop, parks the popup at x
    /// -100 and re-enables the buttons, buying nothing.
    /// </summary>
    void doneCancel()
    {
        goPopupbg.GetComponent<Renderer>().enabled = false;

        Vector3 temppos = goInAppPopup.transform.position;
        temppos.x = -100;
        goInAppPopup.transform.position = temppos;

        EnableCollider();
    }

	/// <summary>
	/// Disables every button collider except the three popup buttons, so only the open popup can be
	/// answered.
	/// </summary>
	void DisableCollider()
	{
		foreach(ObserverCollider tempCollider in allColliders)
        {
            if (tempCollider.name == "btnOk" || tempCollider.name == "btnCancel" || tempCollider.name == "btnOkStartMessage") continue;
            tempCollider.transform.GetComponent<Collider>().enabled = false;
        }
	}

    /// <summary>
    /// Inverse of DisableCollider; the popup buttons are left untouched.
    /// </summary>
    void EnableCollider()
    {
        foreach (ObserverCollider tempCollider in allColliders)
        {
            if (tempCollider.name == "btnOk" || tempCollider.name == "btnCancel" || tempCollider.name == "btnOkStartMessage") continue;
            tempCollider.transform.GetComponent<Collider>().enabled = true;
        }
    }

	
	/// <summary>
	/// Keeps the lock sphere, the price label and purchaseTruckUnlockedValue in step with
	/// playerTruckData[2] on every frame, so a change to the shown truck's lock flag appears
	/// without a separate refresh.
	/// </summary>
	void Update () {
		if(playerTruckData[2] == "yes")
		{
			goLocked.SetActive(true);
			tmUnlockValue.text = playerTruckData[7];
			purchaseTruckUnlockedValue = int.Parse(playerTruckData[7]);
		}
		else
			goLocked.SetActive(false);
	}

#region Handle Collider Button Events
    #region Touch Down Button
    /// <summary>
    /// Gives press feedback only: colour-change buttons darken their child, the arrows and Back
    /// glow, and Go lights its parent renderer. The actions themselves happen on release.
    /// </summary>
    public void processButtonsDown(ObserverTouch source)
	{
		string name = source.TouchCollider.name;

		if(source.TouchCollider.tag == "tagBtnColorChange")
		{
			source.TouchCollider.transform.GetChild(0).GetComponent<Renderer>().material = matBtnBlack;
		}
		switch(name)
		{
			case "btnBack" :
			case "btnNext" :
			case "btnPrev" :source.TouchCollider.GetComponent<Renderer>().material = matGlowOn;	
							break;
			case "btnGo" :	source.TouchCollider.transform.parent.GetComponent<Renderer>().material = matGlowOn;	
							break;
		}
	}
    #endregion

    #region Touch Up Button

    /// <summary>
    /// Release handler: the popup buttons start their slide-out tweens, the other buttons act by
    /// name, and most paths end by reading and displaying the shown truck's data again.
    /// </summary>
    public void processButtonsUp(ObserverTouch source)
	{
        
		string name = source.TouchCollider.name;
		string parent = source.TouchCollider.transform.parent.name;

		if(source.TouchCollider.tag == "tagBtnColorChange")
		{
			source.TouchCollider.transform.GetChild(0).GetComponent<Renderer>().material = matBtnWhite;
		}

		if(name.Equals("btnOk"))
		{
			arrSounds[(int)sounds.buttonclick].Play();
			// The purchase waits for doneOk, which iTween calls when this slide finishes.
			iTween.MoveTo(goInAppPopup, iTween.Hash("x", 100f, "time", 0.3f, "easetype", iTween.EaseType.linear, "oncomplete", "doneOk", "oncompletetarget",
                               gameObject));
		}
		else if(name.Equals("btnCancel"))
		{
			arrSounds[(int)sounds.buttonclick].Play();
			iTween.MoveTo(goInAppPopup, iTween.Hash("x", 100f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "doneCancel", "oncompletetarget",
                               gameObject));
		}

		else if (name.Equals("btnOkStartMessage"))
		{
			arrSounds[(int)sounds.buttonclick].Play();
			iTween.MoveTo(goStartMessagePopup, iTween.Hash("y", 100, "time", 1.0f, "easetype", iTween.EaseType.spring));
            goPopupbg.GetComponent<Renderer>().enabled = false;
            // Storing this key keeps Start from showing the start message again.
            PlayerPrefs.SetInt("StartMessageTruck", 1);
            EnableCollider();
		}


		// OK and Cancel skip both the switch and the label refresh below.
		if(source.TouchCollider.name.Equals("btnOk") || source.TouchCollider.name.Equals("btnCancel"))
			return;		
		
      	switch(name)
		{
            case "btnNext" :
                // truckInLevel 3 is the last truck of the level; Next does nothing there.
                if (truckInLevel == 3) return;
                arrSounds[(int)sounds.buttonclick].Play();
                source.TouchCollider.GetComponent<Renderer>().material = matGlowOff;
                // Example in the Mobster group: cntTruck 3 with truckInLevel 1 goes to 4/2 and
                // then 5/3; at 3, Next is dimmed and the early return above blocks it.
                if (truckInLevel >= 0 && truckInLevel < 3)
                {
                    // The old truck is parked at y 35 before it is hidden, so the next time it is
                    // shown it drops from there to -18.
                    trTrucks[cntTruck].position = new Vector3(0, 35, 70);
                    trTrucks[cntTruck].gameObject.SetActive(false);
                    cntTruck++;
                    truckInLevel++;
                    trTrucks[cntTruck].gameObject.SetActive(true);

                    iTween.MoveTo(trTrucks[cntTruck].gameObject,
                               iTween.Hash("y", -18, "time", 0.25f, "easetype", iTween.EaseType.linear, "oncomplete", "done", "oncompletetarget", gameObject));
                    trPreviousbtn.GetComponent<Renderer>().material.SetColor("_TintColor", normalColor);
                    trPreviousbtn.GetChild(0).GetComponent<Renderer>().material = matGlowOff;

                    if (truckInLevel == 3)
                    {
                        trNextbtn.GetComponent<Renderer>().material.SetColor("_TintColor", disableColor);
                        trNextbtn.GetChild(0).GetComponent<Renderer>().material = matGlowOn;
                    }
                }
                break;
            case "btnPrev" :
                // Mirror of Next: it does nothing on the level's first truck, and reaching that
                // truck dims Prev.
                if (truckInLevel == 1) return;
                arrSounds[(int)sounds.buttonclick].Play();
                source.TouchCollider.GetComponent<Renderer>().material = matGlowOff;
                trNextbtn.GetComponent<Renderer>().material.SetColor("_TintColor", normalColor);
                if (truckInLevel > 1)
                {
                    trTrucks[cntTruck].position = new Vector3(0, 35, 70);
                    trTrucks[cntTruck].gameObject.SetActive(false);
                    cntTruck--;
                    truckInLevel--;
                    trTrucks[cntTruck].gameObject.SetActive(true);
                    iTween.MoveTo(trTrucks[cntTruck].gameObject,
                               iTween.Hash("y", -18, "time", 0.25f, "easetype", iTween.EaseType.linear, "oncomplete", "done", "oncompletetarget", gameObject));
                    trNextbtn.GetComponent<Renderer>().material.SetColor("_TintColor", normalColor);
                    trNextbtn.GetChild(0).GetComponent<Renderer>().material = matGlowOff;

                    if (truckInLevel == 1)
                    {
                        trPreviousbtn.GetComponent<Renderer>().material.SetColor("_TintColor", disableColor);
                        trPreviousbtn.GetChild(0).GetComponent<Renderer>().material = matGlowOn;
                    }
                }
                break;
            case "btnBack" :source.TouchCollider.GetComponent<Renderer>().material = matGlowOff;
                            arrSounds[(int)sounds.buttonclick].Play();
                            // Destroys the background music object before leaving; gotoScene plays
                            // a click, waits 0.1 s and then loads the scene.
                            Destroy(GameObject.Find("bgmusic"));
                            StartCoroutine(gotoScene("MainMenu"));
                            Constant.instance.openNative();
                            break;
            case "btnGo" :	source.TouchCollider.transform.parent.GetComponent<Renderer>().material = matGlowOff;
                            arrSounds[(int)sounds.buttonclick].Play();
                            // A locked truck cannot be started, and this return also skips the
                            // label refresh.
                            if(playerTruckData[2] == "yes") return;

                            Destroy(GameObject.Find("bgmusic"));
                            // Converts the index to the enum by declaration order; for example, 7
                            // becomes Bandit_Lexington.
                            selectedTruck = (Truck)cntTruck;

                            StartCoroutine(gotoScene("GamePlay"));
                            Constant.instance.openNative();
							break;	
            // Opens the unlock popup with OK at x 0.2 next to Cancel; the check below changes that
            // layout if the price is out of reach.
            case "TapToUnlock" : arrSounds[(int)sounds.buttonclick].Play();
                            Vector3 temppos = trbtnOk.localPosition;
                            temppos.x = 0.2f;
                            trbtnOk.localPosition = temppos;
                        trbtnCancel.gameObject.SetActive(true);
                            goPopupbg.GetComponent<Renderer>().enabled = true;
                            iTween.MoveTo(goInAppPopup, iTween.Hash("x", 0f, "time", 0.3f,"islocal",false, "easetype", iTween.EaseType.linear));

                            // Cash equal to the price is enough. Example: cash 4000 with price
                            // 6000 gives false, centres OK at x 0 and hides Cancel, so pressing OK
                            // leads doneOk to the no-cash prompt.
                            if(totalCashValue >= int.Parse(playerTruckData[7])) 
                            {
                                isEnoughCash = true;
                            }
                            else
                            {
                                temppos.x = 0.0f;
                                trbtnOk.localPosition = temppos;
                                trbtnCancel.gameObject.SetActive(false);
                                isEnoughCash = false;
                            }
                            // The buttons stay disabled until doneOk or doneCancel enables them
                            // again.
                            DisableCollider();
							break;
            case "btnFreeCash":
                {
                    arrSounds[(int)sounds.buttonclick].Play();
                }
                break;
		}
		// Runs after every release that reaches it, so the labels follow cntTruck after Next or
		// Prev.
		setPlayerTruckData();
		tmTruckName.text = playerTruckData[0];
		tmWeapon1.text = playerTruckData[3];
        
        if(playerTruckData[4] == "null")
			tmWeapon2.text = string.Empty;
		else
			tmWeapon2.text = playerTruckData[4];
			
		tmAmmos1.text = "Ammo\n" + playerTruckData[5];
	
		if(playerTruckData[6] == "null")
			tmAmmos2.text = string.Empty;
		else
			tmAmmos2.text = "Ammo\n" + playerTruckData[6];

        if (playerTruckData[2] == "yes")
        {
            tmUnlockValue.text = playerTruckData[7];
            purchaseTruckUnlockedValue = int.Parse(playerTruckData[7]);
        }
            
	}

    #endregion

#endregion

	/// <summary>
	/// Reads the truck at cntTruck from the game dictionary; only the locked flag comes from
	/// PlayerPrefs instead, when a playertruck_Nlocked key exists there, such as
	/// playertruck_4locked for truck 4.
	/// </summary>
	void setPlayerTruckData()
	{
		playerTruckData[0] = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "name");
		playerTruckData[1] = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "resistance");
		
		if(PlayerPrefs.HasKey("playertruck_" + cntTruck + "locked"))
			playerTruckData[2] = PlayerPrefs.GetString("playertruck_" + cntTruck + "locked");
		else
			playerTruckData[2] = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "locked");
		playerTruckData[3] = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "weapon1");
		playerTruckData[4] = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "weapon2");
		playerTruckData[5] = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "ammos1");
		playerTruckData[6] = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "ammos2");
		playerTruckData[7] = CommonFunctions.getGameDictionaryData("playertruck_" + cntTruck + "unlockvalue");
	}

    /// <summary>
    /// Load Level from MainMenu
    /// </summary>
    IEnumerator gotoScene(string scenename)
    {
        // Plays the click again, although callers have already played it, then waits 0.1 s, shows
        // the loading screen and loads the named scene.
        arrSounds[(int)sounds.buttonclick].Play();
        yield return new WaitForSeconds(0.1f);
        CommonFunctions.ShowLoading(goLoading, null);
        Application.LoadLevel(scenename);
    }

    #region Achievement Box PopUp
    void ShowAchievementNotification(string achievementID)
    {
        // Each achievement is shown once; the box slides down into view and back after 4.5 s.
        if (MainMenuUI.UnlockedAchievements.Contains(achievementID)) return;
        MainMenuUI.UnlockedAchievements.Add(achievementID);
        achievementBox.GetComponent<TextMesh>().text = CommonFunctions.GetAchievementName(achievementID);
        iTween.MoveTo(achievementBox, iTween.Hash("y", 24f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        StartCoroutine(HideAchievementNotification());
    }

    IEnumerator HideAchievementNotification()
    {
        yield return new WaitForSeconds(4.5f);
        iTween.MoveTo(achievementBox, iTween.Hash("y", 30f, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }

    #endregion

    /// <summary>
    /// Adds cash to the stored totalcash and reloads the field from PlayerPrefs, so the label shows
    /// the saved total; it also sets the listener volume from the GameSound int.
    /// </summary>
    public void AddCash(int cash)
    {
        AudioListener.volume = PlayerPrefs.GetInt("GameSound");
        PlayerPrefs.SetInt("totalcash", PlayerPrefs.GetInt("totalcash") + cash);
        totalCashValue = PlayerPrefs.GetInt("totalcash");
        tmTotalCash.text = totalCashValue.ToString();
    }
}
