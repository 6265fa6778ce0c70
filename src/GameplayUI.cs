/*
 * Runs the in-game HUD for a truck run. It reads the selected truck's weapons and resistance from
 * the game dictionary, shows the matching fire buttons and ammo labels, and turns touch events
 * from the ObserverCollider array into firing, pause, reload and purchase actions. Ammo counts are
 * stored in PlayerPrefs under one key per ammo type and copied into fields and TextMesh labels
 * after every shot or purchase. Pause, game over and distance are shared through static fields on
 * carscript, which this class reads and resets. A purchase is held in fields between OpenPopupAmmo
 * and doneOk, and popups slide in and out with iTween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameplayUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at the instance most recently awakened in the loaded scene.
	/// </summary>
	public static GameplayUI _instance;
	public ObserverCollider[] allColliders;
	public Material matGlowOn, matGlowOff;
	public Transform trBulletLeft;
	public Transform trBulletRight;
	public Transform trGrnadeLeft;
	public Transform trRocketLeft;
	public Transform trMissileLeft;
	public Transform trPause, trCamerabtn;
	/// <summary>
	/// Two-character weapon codes cut from the dictionary entries in Awake; the second one keeps
	/// the text "null" when the truck has no second weapon.
	/// </summary>
	private string strWeapon1;
	private string strWeapon2;
	private Transform trWeapon1;
	private Transform trWeapon2, trPlayerTruck;
	public Material matTGBullet, matSGBullet, matMGBullet;
	private Transform trLifeBar;
	private string cntLife;
	private int lifebarVal;
	private float lifebarDivider;
	public TextMesh tmCash;
	private TextMesh tmDistance;
	private TextMesh tmLeftAmmos1, tmLeftAmmos2;
	private Transform trCamMain;
	private Camera camGUI;
	private GameObject goGameOverObjects, goGUI;
	/// <summary>
	/// Shake runs while blnShake is true and stops once fShakeStartTimer reaches fShakeEndTimer,
	/// which is one second of game time.
	/// </summary>
	private float fShakeStartTimer = 0, fShakeEndTimer = 1.0f;
	private bool blnShake = false;
	public GameObject goGameOver;
	public TextMesh tmGameOverDistance, tmGameOverCash;
	/// <summary>
	/// Records which side fired last, so UpdateBulletCounter reads and saves the matching weapon.
	/// </summary>
	private bool btnLeftClicked;
	private float dispMiles;
	public GameObject goPopupbullets, goPopupgrenades, goPopuprockets, goPopupmissiles;
	public GameObject goPopupPause, goPopupInApp, goSocialPopup;
	public GameObject goPopupbg;
	[SerializeField] TextMesh tmInAppTitle;
	[SerializeField] TextMesh tmInAppMsg;
	[SerializeField] TextMesh tmSocialMessage;
	[SerializeField] TextMesh tmSocialTitle;
	public GameObject goReloadRight, goReloadLeft;
	/// <summary>
	/// rightsideAmmos belongs to the primary bullet weapon and leftsideAmmos to the secondary one;
	/// both are compared against the reload thresholds below.
	/// </summary>
	public int rightsideAmmos, leftsideAmmos;
	AudioSource asbuttonclick;
	int NoOfWeapons = 1;
	private GameObject objCreateTrack;
	GameObject goLoading;
	/// <summary>
	/// Once set, processButtonsDown and processButtonsUp ignore input, so a second tap cannot start
	/// another scene load.
	/// </summary>
	bool isShowLoading = false;
	public Material matBtnWhite, matBtnBlack;
	/// <summary>
	/// A reload button appears when the count falls strictly below its threshold: 19 bullets show
	/// it, 20 do not.
	/// </summary>
	int showReloadPrimaryAfter = 20;
	int showReloadSecondaryAfter = 5;
	/// <summary>
	/// Local x of a reload button when it is visible; the left button uses the negative value, and
	/// ±50 keeps it off screen.
	/// </summary>
	float reloadPosition = 18.0f;
	private GameObject achievementBox;
	float gameOverCamZPos;

	bool isSessionValid = false;
	bool isLoggedIn = false;
	bool isFacebookClicked = false;
	/// <summary>
	/// Decided in OpenPopupAmmo and checked in doneOk, so the confirm step applies a purchase only
	/// if the cash sufficed when the popup opened.
	/// </summary>
	bool isEnoughCash = false;

	/// <summary>
	/// The pending purchase (ammo type, amount, price and the cash read at that time), kept between
	/// OpenPopupAmmo and doneOk.
	/// </summary>
	string purchasedAmmoname;
	int purchasedAmmoNumbers;
	int purchasedCashValue;
	int totalcash;

	#region setAmmoSetting
	/// <summary>
	/// Loads the saved count for an ammo type into the side that uses it. On the first run it seeds
	/// the count from the truck's "ammos1" or "ammos2" entry and saves it, so later runs read the
	/// stored value. The key depends on the ammo type only, so trucks with the same ammo share a
	/// count. Names other than the four listed change nothing, and int.Parse throws if the
	/// dictionary value is not a number.
	/// </summary>
	void SetAmmo(string ammoName)
	{
		if (ammoName == "bullets") {
			if (PlayerPrefs.HasKey (ammoName)) {
				rightsideAmmos = PlayerPrefs.GetInt (ammoName);
			} else {
				rightsideAmmos = int.Parse (CommonFunctions.getGameDictionaryData ("playertruck_" + (int)TruckSelection.selectedTruck + "ammos1"));
				PlayerPrefs.SetInt (ammoName, rightsideAmmos);
			}                
		} else if (ammoName == "grenades" || ammoName == "rockets" || ammoName == "missiles") {
			if (PlayerPrefs.HasKey (ammoName)) {
				leftsideAmmos = PlayerPrefs.GetInt (ammoName);
			} else {
				leftsideAmmos = int.Parse (CommonFunctions.getGameDictionaryData ("playertruck_" + (int)TruckSelection.selectedTruck + "ammos2"));
				PlayerPrefs.SetInt (ammoName, leftsideAmmos);
			}
		}
	}
	#endregion

	#region unityMethods
	#region awake
	void Awake ()
	{
		// Set before any lookups so other scripts can reach the HUD from their own Start.
		_instance = this;

		tmLeftAmmos1 = GameObject.Find ("GUI/textAmmos_right").GetComponent<TextMesh> ();
		tmLeftAmmos2 = GameObject.Find ("GUI/textAmmos_left").GetComponent<TextMesh> ();
		tmDistance = GameObject.Find ("GUI/top_right_dist/textDistance_val").GetComponent<TextMesh> ();
		tmCash = GameObject.Find ("GUI/top_left_cash/textCash_val").GetComponent<TextMesh> ();
		// The cash label starts from the saved total; a missing key reads as 0.
		tmCash.text = PlayerPrefs.GetInt ("totalcash").ToString ();

		// Substring(2, 2) keeps the two characters starting at index 2, and the code blocks below
		// compare that pair against codes such as "MG". The string must have at least four
		// characters, or the call throws.
		strWeapon1 = CommonFunctions.getGameDictionaryData ("playertruck_" + (int)TruckSelection.selectedTruck + "weapon1").Substring (2, 2);
		// The text "null" is kept whole, because cutting it would not give "null" and the check at
		// the next block depends on it.
		if (CommonFunctions.getGameDictionaryData ("playertruck_" + (int)TruckSelection.selectedTruck + "weapon2") == "null") {
			strWeapon2 = CommonFunctions.getGameDictionaryData ("playertruck_" + (int)TruckSelection.selectedTruck + "weapon2");
		} else {
			strWeapon2 = CommonFunctions.getGameDictionaryData ("playertruck_" + (int)TruckSelection.selectedTruck + "weapon2").Substring (2, 2);
		}

		// Every weapon button is hidden first, so only those that match the truck's codes are
		// turned back on below.
		trPause.gameObject.SetActive (true);
		trBulletRight.gameObject.SetActive (false);
		trGrnadeLeft.gameObject.SetActive (false);
		trRocketLeft.gameObject.SetActive (false);
		trMissileLeft.gameObject.SetActive (false);
		trBulletLeft.gameObject.SetActive (false);
		// All three bullet codes use the same right button and differ only in the bullet material,
		// and all of them share the "bullets" ammo key.
		if (strWeapon1 == "MG") {
			trBulletRight.gameObject.SetActive (true);
			trBulletRight.GetChild (0).GetComponent<Renderer> ().material = matMGBullet;
			trWeapon1 = trBulletRight;
			SetAmmo ("bullets");
		}
		if (strWeapon1 == "TG") {
			trBulletRight.gameObject.SetActive (true);
			trBulletRight.GetChild (0).GetComponent<Renderer> ().material = matTGBullet;
			trWeapon1 = trBulletRight;
			SetAmmo ("bullets");
		}
		if (strWeapon1 == "SG") {
			trBulletRight.gameObject.SetActiveRecursively (true);
			trBulletRight.GetChild (0).GetComponent<Renderer> ().material = matSGBullet;
			trWeapon1 = trBulletRight;
			SetAmmo ("bullets");
		}

		// With no second weapon the left ammo label is hidden and NoOfWeapons stays 1.
		if (strWeapon2 == "null") {
			tmLeftAmmos2.gameObject.active = false;
		} else {
			NoOfWeapons = 2;
			// A bullet weapon on the left calls no SetAmmo, so leftsideAmmos keeps its current
			// value until a counter update reads the weapon.
			if (strWeapon2 == "MG") {
				trBulletLeft.gameObject.SetActiveRecursively (true);
				trBulletLeft.GetChild (0).GetComponent<Renderer> ().material = matMGBullet;
				trWeapon2 = trBulletLeft;
			}
			if (strWeapon2 == "SG") {
				trBulletLeft.gameObject.SetActiveRecursively (true);
				trBulletLeft.GetChild (0).GetComponent<Renderer> ().material = matSGBullet;
				trWeapon2 = trBulletLeft;
			}
			if (strWeapon2 == "TG") {
				trBulletLeft.gameObject.SetActiveRecursively (true);
				trBulletLeft.GetChild (0).GetComponent<Renderer> ().material = matTGBullet;
				trWeapon2 = trBulletLeft;
			}

			if (strWeapon2 == "GL") {
				trGrnadeLeft.gameObject.SetActiveRecursively (true);
				trWeapon2 = trGrnadeLeft;
				SetAmmo ("grenades");
			}
			if (strWeapon2 == "RL") {
				trRocketLeft.gameObject.SetActiveRecursively (true);
				trWeapon2 = trRocketLeft;
				SetAmmo ("rockets");
			}
			if (strWeapon2 == "ML") {
				trMissileLeft.gameObject.SetActiveRecursively (true);
				trWeapon2 = trMissileLeft;
				SetAmmo ("missiles");
			}
		}
		Debug.Log ("banner 开始游戏");
		Constant.instance.openIconNative();
	}
	#endregion

	#region start
	void Start ()
	{
		// Scene objects are found by path here, which runs after every Awake, so objects that set
		// themselves up in Awake are ready.
		goLoading = GameObject.Find ("loading");
		achievementBox = GameObject.Find ("achievement_box");
		objCreateTrack = GameObject.Find ("scriptObject");
		trCamMain = GameObject.Find ("Main Camera").transform;
		camGUI = GameObject.Find ("GUI/camGUI").GetComponent<Camera> ();
		trPlayerTruck = GameObject.Find ("playertruck").transform;
		goPopupPause = GameObject.Find ("Popup/popup_pause");
		goPopupbg = GameObject.Find ("Popup/_transperantBg");
		goReloadLeft = GameObject.Find ("GUI/btnAddLeftAmmo");
		goReloadRight = GameObject.Find ("GUI/btnAddRightAmmo");


		tmInAppMsg = goPopupInApp.transform.Find ("msg").GetComponent<TextMesh> ();
		tmInAppTitle = goPopupInApp.transform.Find ("title").GetComponent<TextMesh> ();
		tmSocialMessage = goSocialPopup.transform.Find ("msg").GetComponent<TextMesh> ();
		tmSocialTitle = goSocialPopup.transform.Find ("title").GetComponent<TextMesh> ();


		goGUI = GameObject.Find ("GUI");
		goGameOverObjects = GameObject.Find ("GUI/GameOver");
		tmGameOverDistance = GameObject.Find ("GUI/GameOver/distance/textDistance").GetComponent<TextMesh> ();
		tmGameOverCash = GameObject.Find ("GUI/GameOver/cash/textCash").GetComponent<TextMesh> ();
		// The game-over group is found while it is active and then hidden; GameObject.Find cannot
		// locate an inactive object.
		goGameOverObjects.SetActive (false);

		// Each collider in allColliders reports both press and release, and both are sorted out by
		// the collider's name in the handlers.
		foreach (ObserverCollider touchCollider in allColliders) {
			touchCollider.TouchDown += new ObserverColliderTouchEventHandler (processButtonsDown);
			touchCollider.TouchUp += new ObserverColliderTouchEventHandler (processButtonsUp);
		}

		trLifeBar = GameObject.Find ("GUI/top_center_lifebar/bar_green").transform;

		cntLife = CommonFunctions.getGameDictionaryData ("playertruck_" + (int)TruckSelection.selectedTruck + "resistance");
		// Convert.ToInt32 throws if the resistance value is not numeric; a zero would make the
		// divider below infinite.
		lifebarVal = System.Convert.ToInt32 (cntLife);
		// This is the width of the life bar per point of life. For example, a scale of 1.0 and a
		// resistance of 10 give 0.1 per point, so a rocket (5) takes off 0.5.
		lifebarDivider = trLifeBar.localScale.x / lifebarVal;
		// The player's life count starts at the truck's resistance, so it and the bar measure the
		// same units.
		carscript.cntPlayerLife = lifebarVal;
		// Uses the counts SetAmmo loaded in Awake, which always runs before Start.
		tmLeftAmmos1.text = rightsideAmmos.ToString ();
		tmLeftAmmos2.text = leftsideAmmos.ToString ();
		asbuttonclick = GameObject.Find ("sounds/snd_btnclick").GetComponent<AudioSource> ();

		// Shows a reload button at once if a saved count is already below its threshold.
		CheckReload ();
	}
	#endregion

	#region update
	void Update ()
	{
		// After game over the HUD stops updating, so distance and achievements stay frozen for the
		// game-over screen.
		if (carscript.isGameOver) {
			return;
		}
		// Distance is multiplied by a fixed factor and shown with two decimals; for example, a
		// runDistance of 1000 gives 0.5399568, shown as "0.54".
		tmDistance.text = (carscript.runDistance * 0.0005399568f).ToString ("f2");
		// The number is parsed back from the rounded text, so the checks below compare the
		// displayed two-decimal value against exact milestones.
		dispMiles = float.Parse ((carscript.runDistance * 0.0005399568f).ToString ("f2"));
		// A milestone matches on every frame whose rounded distance equals it;
		// ShowAchievementNotification keeps the repeats from showing the box again.
		if (dispMiles == 0.3f) {
			//achievement with 0.3 miles			
			ShowAchievementNotification ("smt.dabbler");
		} else if (dispMiles == 2) {
			//achievement with 2 miles
			ShowAchievementNotification ("smt.racer");
		} else if (dispMiles == 50) {
			//achievement with 50 miles
			ShowAchievementNotification ("smt.jogger");
		} else if (dispMiles == 100) {
			//achievement with 100 miles
			ShowAchievementNotification ("smt.bronze");
		} else if (dispMiles == 200) {
			//achievement with 200 miles			
			ShowAchievementNotification ("smt.silver");
		} else if (dispMiles == 500) {
			//achievement with 500 miles
			ShowAchievementNotification ("smt.gold");
		}
		if (dispMiles == 25 && (!carscript.isTruckCrashed)) {
			//DON'T CRASH 25 MITERS
			ShowAchievementNotification ("smt.clean");
		} else if (dispMiles == 50 && (!carscript.isTruckCrashed)) {
			//DON'T CRASH 50 MITERS
			ShowAchievementNotification ("smt.eagle");
		}
		// The timer is reset before it is checked, so the next shake starts with a full second.
		if (fShakeStartTimer >= fShakeEndTimer) {
			blnShake = false;
			fShakeStartTimer = 0;
		}
		if (blnShake) {
			Vector3 temp = trCamMain.position;
			// Only the camera's height is randomised, between 3.8 and 4.8, on each frame of the
			// shake.
			temp.y = UnityEngine.Random.Range (3.8f, 4.8f);
			trCamMain.position = temp;
			fShakeStartTimer += Time.deltaTime;
		}
	}
	#endregion
	#endregion

	#region lifebarminus 生命值减法
	void LifebarMinus (int damage)
	{
		// The bar gets shorter by reducing its local x scale by the damage times lifebarDivider.
		Vector3 temp = trLifeBar.localScale;
		// The last hit takes off what was left of the bar, so it ends at zero whatever the damage.
		float minus = carscript.cntPlayerLife > 0 ? lifebarDivider * damage : temp.x;
		temp.x -= minus;
		trLifeBar.localScale = temp;


	
		// Moving the bar left by half the amount removed keeps one end in place when the bar's
		// pivot is at its centre, so the bar shrinks from one side only.
		Vector3 temp1 = trLifeBar.position;
		temp1.x -= (minus / 2);
		trLifeBar.position = temp1;


		// The check reads carscript.cntPlayerLife as it is, so the game-over branch depends on the
		// caller having already lowered the life count.
		if (carscript.cntPlayerLife <= 0) {
			goGUI.SetActive (false);
			goGUI.active = true;
			camGUI.gameObject.active = true;
			
			// The final distance and cash are copied from the HUD labels to the game-over labels
			// while the HUD labels still hold them.
			tmGameOverDistance.text = tmDistance.text;
			tmGameOverCash.text = tmCash.text;
		
			// Each of the three camera modes gets its own height and backward offset, then the
			// camera turns 180 degrees to face back at the truck.
			if (Smoothfollow.cam == 0) {
				trCamMain.localPosition = new Vector3 (trCamMain.localPosition.x, 5, trCamMain.localPosition.z + 10);
			} else if (Smoothfollow.cam == 1) {
				trCamMain.localPosition = new Vector3 (0, 6, trCamMain.localPosition.z + 17);
			} else if (Smoothfollow.cam == 2) {
				trCamMain.localPosition = new Vector3 (0, 5, trCamMain.localPosition.z + 13);
			}
			trCamMain.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			gameOverCamZPos = trCamMain.localPosition.z - 10;
			iTween.MoveTo (trCamMain.gameObject, iTween.Hash ("y", 4.3, "time", 0.1f, "easetype", iTween.EaseType.linear));
		
			// This flag stops Update, blocks fire buttons and lets only the game-over buttons
			// through in processButtonsUp.
			carscript.isGameOver = true;
			StartCoroutine (WaitForGameOver ());

			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				CommonFunctions.CheckInternetConnection ();
			}

		}
	}
	#endregion

	void ReportScore (float score, string leaderboardID)
	{
		string formattedScore = score.ToString ().Replace (".", string.Empty);
	}

	#region WaitForGameOver
	/// <summary>
	/// Turns on the dark background at once and shows the game-over buttons two seconds later.
	/// WaitForSeconds uses scaled time, so the delay needs a non-zero timeScale.
	/// </summary>
	IEnumerator WaitForGameOver ()
	{
		goPopupbg.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds (2);
		goGameOverObjects.SetActive (true);
		print ("gameover");
		Constant.instance.openInsert();
	}
	#endregion

	#region TruckMovement
	void Start_Machinegun_Left ()
	{
		// Firing is ignored while any of the three carscript statuses is running.
		if (carscript.jumbostatus == carscript.JumboStatus.running || carscript.stromstatus == carscript.StromStatus.running || carscript.hollowstatus == carscript.HollowStatus.running)
			return;
		// The weapon is found by name in the whole scene and fired through SendMessage, which
		// calls Fire_Secondary on every script of that object that has it.
		GameObject.Find ("Weapon_Secondary").SendMessage ("Fire_Secondary");

	}

	void Start_Machinegun_Right ()
	{
		if (carscript.jumbostatus == carscript.JumboStatus.running || carscript.stromstatus == carscript.StromStatus.running || carscript.hollowstatus == carscript.HollowStatus.running)
			return;
		GameObject.Find ("Weapon_Primary").SendMessage ("Fire_Primary");
	}
	#endregion

	#region bulletCounter
	/// <summary>
	/// After a shot, the label, the field and PlayerPrefs are refreshed from the weapon's
	/// bulletsLeft, and then the reload button is checked.
	/// </summary>
	void UpdateBulletCounter ()
	{
		if (btnLeftClicked) {
			tmLeftAmmos2.text = trPlayerTruck.Find ("Weapon_Secondary").GetComponent<MachineGun> ().bulletsLeft.ToString ();
			// The count is parsed back from the label just written, so the field always equals
			// what the player sees.
			leftsideAmmos = int.Parse (tmLeftAmmos2.text);
			CheckReload ();
			if (strWeapon2 == "GL") {
				PlayerPrefs.SetInt ("grenades", leftsideAmmos);
			} else if (strWeapon2 == "RL") {
				PlayerPrefs.SetInt ("rockets", leftsideAmmos);
			} else if (strWeapon2 == "ML") {
				PlayerPrefs.SetInt ("missiles", leftsideAmmos);
			}
		} else {
			tmLeftAmmos1.text = trPlayerTruck.Find ("Weapon_Primary").GetComponent<MachineGun> ().bulletsLeft.ToString ();
			rightsideAmmos = int.Parse (tmLeftAmmos1.text);
			CheckReload ();
			if (strWeapon1 == "MG" || strWeapon1 == "TG" || strWeapon1 == "SG") {
				PlayerPrefs.SetInt ("bullets", rightsideAmmos);
			}
		}
	}

	/// <summary>
	/// Called after a purchase. It refreshes the right count and hides the reload button once the
	/// count is above 20. For example, 15 bullets plus 100 bought give 115, and a button at x 18
	/// slides to 50.
	/// </summary>
	void BulletCounterRight ()
	{
		tmLeftAmmos1.text = trPlayerTruck.Find ("Weapon_Primary").GetComponent<MachineGun> ().bulletsLeft.ToString ();
		rightsideAmmos = int.Parse (tmLeftAmmos1.text);
		if (rightsideAmmos > showReloadPrimaryAfter) {
			// The exact position test moves only a button that is fully shown, not one still
			// tweening in.
			if (goReloadRight.transform.localPosition.x == reloadPosition) {
				iTween.MoveTo (goReloadRight, iTween.Hash ("x", 50, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
		}

		if (strWeapon1 == "MG" || strWeapon1 == "TG" || strWeapon1 == "SG") {
			PlayerPrefs.SetInt ("bullets", rightsideAmmos);
		}
	}

	/// <summary>
	/// Same as BulletCounterRight for the secondary weapon, with a threshold of 5; only grenade,
	/// rocket and missile counts are saved.
	/// </summary>
	void BulletCounterLeft ()
	{
		tmLeftAmmos2.text = trPlayerTruck.Find ("Weapon_Secondary").GetComponent<MachineGun> ().bulletsLeft.ToString ();
		leftsideAmmos = int.Parse (tmLeftAmmos2.text);
		if (leftsideAmmos > showReloadSecondaryAfter) {
			if (goReloadLeft.transform.localPosition.x == (-reloadPosition)) {
				iTween.MoveTo (goReloadLeft, iTween.Hash ("x", -50, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
		}
			
		if (strWeapon2 == "GL") {
			PlayerPrefs.SetInt ("grenades", leftsideAmmos);
		} else if (strWeapon2 == "RL") {
			PlayerPrefs.SetInt ("rockets", leftsideAmmos);
		} else if (strWeapon2 == "ML") {
			PlayerPrefs.SetInt ("missiles", leftsideAmmos);
		}

	}
	#endregion

	#region MainMenu
	/// <summary>
	/// Waits 0.2 s after the click sound, resets the static run state and loads the menu scene. The
	/// statics are reset because static fields survive a scene load and would otherwise carry game
	/// over and distance into the next run.
	/// </summary>
	IEnumerator MainMenu ()
	{		
		asbuttonclick.Play ();
		yield return new WaitForSeconds (0.2f);
		carscript.isGameOver = false;
		carscript.collectedPoints = 0;
		carscript.runDistance = 0;
		isShowLoading = true;
		CommonFunctions.ShowLoading (goLoading, null);
		Application.LoadLevel ("MainMenu");

		Constant.instance.openNative();
	}
	#endregion

	#region Restart
	/// <summary>
	/// Same reset as MainMenu, then it reloads the Gameplay scene for a new run.
	/// </summary>
	IEnumerator Restart ()
	{		
		asbuttonclick.Play ();
		yield return new WaitForSeconds (0.2f);
		carscript.isGameOver = false;
		carscript.collectedPoints = 0;
		carscript.runDistance = 0;
		isShowLoading = true;
		CommonFunctions.ShowLoading (goLoading, null);
		Application.LoadLevel ("Gameplay");
	}
	#endregion

	#region buttonEvents

	// pressed

	public void processButtonsDown (ObserverTouch source)
	{
		// The pressed look is applied before the state checks, so a button darkens even when its
		// action is blocked.
		string name = source.TouchCollider.name;

		if (source.TouchCollider.transform.childCount > 0 && source.TouchCollider.transform.GetChild (0).tag == "tagBtnColorChange") {
			source.TouchCollider.transform.GetChild (0).GetComponent<Renderer> ().material = matBtnBlack;	
		}

		if (carscript.isGameOver || carscript.blnPause || isShowLoading)
			return;

		switch (name) {
		case "btnGrenadeLeft":
		case "btnRocketLeft":
		case "btnBulletLeft":
		case "btnMissileLeft":
			// The left buttons share one case, because only one secondary weapon button is active
			// for a truck.
			btnLeftClicked = true;
			source.TouchCollider.GetComponent<Renderer> ().material = matGlowOn;				
			Start_Machinegun_Left ();
			break;
		case "btnBulletRight":
			btnLeftClicked = false;
			source.TouchCollider.GetComponent<Renderer> ().material = matGlowOn;
			Start_Machinegun_Right ();				
			break;
		case "btnPause":
			source.TouchCollider.GetComponent<Renderer> ().material = matGlowOn;
			Constant.instance.openInsert();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Called by iTween when the pause popup finishes sliding in. Time stops only after the tween
	/// ends, because a tween using scaled time would not move once timeScale is 0.
	/// </summary>
	void donePause ()
	{
		Time.timeScale = 0;
	}

	/// <summary>
	/// Starts or resumes a looping fade of the right reload button's child. It ignores time scale,
	/// so it keeps blinking while the game is paused. Only the right button is affected, even when
	/// the left button's tween calls it.
	/// </summary>
	void blinkon ()
	{
		if (strWeapon1 == "MG" || strWeapon1 == "SG" || strWeapon1 == "TG") {			
			if (goReloadRight.transform.GetChild(0).GetComponent<iTween>() != null) {
				goReloadRight.transform.GetChild(0).GetComponent<iTween>().isRunning = true;
			} else {
				iTween.FadeTo (goReloadRight.transform.GetChild(0).gameObject, iTween.Hash ("alpha", 0, "time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop, "ignoretimescale", true));
			}
		}
	}

	//released
	public void processButtonsUp (ObserverTouch source)
	{
		// Releases are ignored during a scene load, but unlike presses they still work after game
		// over so the game-over buttons respond.
		if (isShowLoading)
			return;

		string name = source.TouchCollider.name;
		if (source.TouchCollider.transform.childCount > 0 && source.TouchCollider.transform.GetChild (0).tag == "tagBtnColorChange") {
			source.TouchCollider.transform.GetChild (0).GetComponent<Renderer> ().material = matBtnWhite;	
		}

		// The social popup's OK returns early, so none of the later switches run for it.
		if (goSocialPopup) {
			if (name == "btnSocialOk") {
				goGameOverObjects.SetActive (true);
				asbuttonclick.Play ();
				goPopupbg.GetComponent<Renderer> ().enabled = false; 
				iTween.MoveTo (goSocialPopup, iTween.Hash ("x", -100, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
				return;
			}
		}

		// Game-over buttons are handled before the isGameOver check below, because that check
		// returns for everything else.
		switch (name) {
		case "btnMainMenuGameOver":			
			StartCoroutine ("MainMenu");
			break;
		case "btnRestartGameOver":
			StartCoroutine ("Restart");			
			break;
		default:
			break;
			
		}
		if (carscript.isGameOver) {
			return;
		}
		switch (name) {
		// Restarts time, clears the pause flag, slides the pause popup and the right reload button
		// off screen and stops its blink. CheckReload then brings the button back if ammo is still
		// low.
		case "btnResume":
			Time.timeScale = 1;
			asbuttonclick.Play ();
			carscript.blnPause = false;
			goPopupbg.GetComponent<Renderer> ().enabled = false;
			iTween.MoveTo (goPopupPause, iTween.Hash ("y", 50, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			iTween.MoveTo (goReloadRight, iTween.Hash ("x", 50, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));

			if (goReloadRight.transform.GetChild (0).GetComponent<iTween> ()) {
				goReloadRight.transform.GetChild (0).GetComponent<iTween> ().isRunning = false;
			}
			CheckReload ();
			break;
		
		case "btnMainMenu":
			// Time is restarted first because the MainMenu and Restart coroutines wait with scaled
			// time and would never finish at timeScale 0.
			Time.timeScale = 1;
			// AudioListener is only paused or resumed when the sound setting is 1, so a muted game
			// stays silent.
			if (PlayerPrefs.GetInt ("GameSound") == 1) {
				AudioListener.pause = false;
			}
			StartCoroutine ("MainMenu");
			break;
		case "btnRestart":			
			Time.timeScale = 1;
			if (PlayerPrefs.GetInt ("GameSound") == 1) {
				AudioListener.pause = false;
			}
			StartCoroutine ("Restart");
			break;
		case "btnAddLeftAmmo":			
			// The purchase flow pauses the game through carscript.blnPause rather than timeScale,
			// so the popup tweens can still move.
			Time.timeScale = 1;
			carscript.blnPause = true;
			//IF SOUND IS ON
			if (PlayerPrefs.GetInt ("GameSound") == 1) {
				AudioListener.pause = true;
			} 
			goPopupbg.GetComponent<Renderer> ().enabled = true;
			// A y of 6 or less means the pause popup is showing, so it is sent away before the
			// ammo popup comes in.
			if (goPopupPause.transform.localPosition.y <= 6) {
				iTween.MoveTo (goPopupPause, iTween.Hash ("y", 50, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
			// Only the popup for the active secondary weapon slides in.
			if (trGrnadeLeft.gameObject.active) {
				iTween.MoveTo (goPopupgrenades, iTween.Hash ("x", 0, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
			if (trMissileLeft.gameObject.active) {
				iTween.MoveTo (goPopupmissiles, iTween.Hash ("x", 0, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
			if (trRocketLeft.gameObject.active) {
				iTween.MoveTo (goPopuprockets, iTween.Hash ("x", 0, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
			iTween.MoveTo (goReloadRight, iTween.Hash ("x", 50, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			
			iTween rightBlink = goReloadRight.transform.GetChild (0).GetComponent<iTween> ();
			if (rightBlink != null) {
				rightBlink.isRunning = false;
			}
			break;
		case "btnAddRightAmmo":
			Time.timeScale = 1;
			if (goPopupPause.transform.localPosition.y <= 6) {
				iTween.MoveTo (goPopupPause, iTween.Hash ("y", 50, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
			carscript.blnPause = true;
			//IF SOUND IS ON
			if (PlayerPrefs.GetInt ("GameSound") == 1) {
				AudioListener.pause = true;
			}
			goPopupbg.GetComponent<Renderer> ().enabled = true;
			iTween.MoveTo (goPopupbullets, iTween.Hash ("x", 0, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			iTween.MoveTo (goReloadRight, iTween.Hash ("x", 50, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			
			if (goReloadRight.transform.GetChild (0).GetComponent<iTween> ()) {
				goReloadRight.transform.GetChild (0).GetComponent<iTween> ().isRunning = false;
			}
			break;
		case "btnMusicOpen":
			if (PlayerPrefs.GetInt ("GameSound") == 1) {
				AudioListener.pause = false;
			}
			break;
		case "btnMusicDown":
			if (PlayerPrefs.GetInt ("GameSound") == 1) {
				AudioListener.pause = true;
			}
			break;
		default:
			break;
		}

		// The click sound plays for any collider with this tag that reaches this point.
		if (source.TouchCollider.tag == "tagButtonClickable") {
			asbuttonclick.Play();
		}

		// PopUpBullet
		switch (name) {
		case "btnClose_rockets":
			closePopup (goPopuprockets);
			break;
		case "btnClose_missiles":
			closePopup (goPopupmissiles);
			break;
		case "btnClose_grenades":
			closePopup (goPopupgrenades);
			break;
		case "btnClose_bullets":
			closePopup (goPopupbullets);
			break;
		case "btn100_bullets":
			OpenPopupAmmo (40, "bullets", goPopupbullets, 100);
			break;
		case "btn200_bullets":
			OpenPopupAmmo (100, "bullets", goPopupbullets, 200);
			break;
		case "btn400_bullets":
			OpenPopupAmmo (220, "bullets", goPopupbullets, 400);
			break;
		case "btn500_bullets":
			OpenPopupAmmo (300, "bullets", goPopupbullets, 500);
			break;
		case "btn100_grenades":
			OpenPopupAmmo (15, "grenades", goPopupgrenades, 100);
			break;
		case "btn200_grenades":
			Debug.Log("200 grenades - Right");
			OpenPopupAmmo (40, "grenades", goPopupgrenades, 200);
			break;			
		case "btn400_grenades":
			Debug.Log("400 grenades - Right");
			OpenPopupAmmo (100, "grenades", goPopupgrenades, 400);
			break;
		case "btn500_grenades":
			OpenPopupAmmo (130, "grenades", goPopupgrenades, 500);
			break;
		case "btn100_rockets":
			OpenPopupAmmo (10, "rockets", goPopuprockets, 100);
			break;
		case "btn200_rockets":
			OpenPopupAmmo (25, "rockets", goPopuprockets, 200);
			break;
		case "btn400_rockets":
			OpenPopupAmmo (60, "rockets", goPopuprockets, 400);
			break;
		case "btn500_rockets":
			OpenPopupAmmo (80, "rockets", goPopuprockets, 500);
			break;
		case "btn100_missiles":
			OpenPopupAmmo (5, "missiles", goPopupmissiles, 100);
			break;
		case "btn200_missiles":
			OpenPopupAmmo (15, "missiles", goPopupmissiles, 200);
			break;
		case "btn400_missiles":
			OpenPopupAmmo (40, "missiles", goPopupmissiles, 400);
			break;
		case "btn500_missiles":
			OpenPopupAmmo (60, "missiles", goPopupmissiles, 500);
			break;

			// inApp popup
		case "btnOk":
			// OK and Cancel both refresh the cash label from PlayerPrefs and close the popup;
			// without enough cash, OK changes nothing.
			doneOk ();
			tmCash.text = PlayerPrefs.GetInt ("totalcash").ToString ();
			closePopup (goPopupInApp);
			break;
		case "btnCancel":
			tmCash.text = PlayerPrefs.GetInt ("totalcash").ToString ();
			closePopup (goPopupInApp);
			break;
		}

		// Ammo and in-app popups set the pause flag, so fire-button resets and opening the pause
		// menu are skipped while one is open.
		if (carscript.blnPause) { return;}

		switch (name) {
		case "btnGrenadeLeft":
		case "btnRocketLeft":
		case "btnBulletLeft":
		case "btnMissileLeft":
		case "btnBulletRight":
			source.TouchCollider.GetComponent<Renderer> ().material = matGlowOff;			
			break;
		case "btnCamera":
			source.TouchCollider.GetComponent<Renderer> ().material = matGlowOff;
			break;
		case "btnPause":
			asbuttonclick.Play ();
			source.TouchCollider.GetComponent<Renderer> ().material = matGlowOff;
			carscript.blnPause = true;
			goPopupbg.GetComponent<Renderer> ().enabled = true;
			// Shows the right reload button while the pause menu is open. The popup's oncomplete
			// then calls donePause to stop time.
			iTween.MoveTo (goReloadRight, iTween.Hash ("x", reloadPosition, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
			iTween.MoveTo (goPopupPause, iTween.Hash ("y", 6, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "donePause", "oncompletetarget", gameObject));
			break;
		}
	}
	#endregion

	/// <summary>
	/// Slides each reload button in when its side holds one of the ammo weapons and its count is
	/// below the threshold. The tween's oncomplete starts the blink. A left bullet weapon never
	/// gets a reload button here.
	/// </summary>
	void CheckReload()
	{
		if (strWeapon1 == "MG" || strWeapon1 == "SG" || strWeapon1 == "TG") {
			if (rightsideAmmos < showReloadPrimaryAfter) {
				iTween.MoveTo (goReloadRight, iTween.Hash ("x", reloadPosition, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "blinkon", "oncompletetarget", gameObject));
			}
		}
		
		if (strWeapon2 == "GL" || strWeapon2 == "RL" || strWeapon2 == "ML") {
			if (leftsideAmmos < showReloadSecondaryAfter) {
				iTween.MoveTo (goReloadLeft, iTween.Hash ("x", -reloadPosition, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "blinkon", "oncompletetarget", gameObject));
			}
		}
	}

	void ShowAchievementNotification (string achievementID)
	{
		// Each achievement is shown once; the box slides down into view and back after 4.5 s.
		if (MainMenuUI.UnlockedAchievements.Contains(achievementID)) return;
		MainMenuUI.UnlockedAchievements.Add(achievementID);
		achievementBox.GetComponent<TextMesh>().text = CommonFunctions.GetAchievementName(achievementID);
		iTween.MoveTo(achievementBox, iTween.Hash("y", 18f, "time", 0.5f, "easetype", iTween.EaseType.linear));
		StartCoroutine(HideAchievementNotification());
	}

	IEnumerator HideAchievementNotification ()
	{
		yield return new WaitForSeconds (4.5f);
		iTween.MoveTo (achievementBox, iTween.Hash ("y", 24, "time", 0.5f, "easetype", iTween.EaseType.linear));
	}
	void doneCancel ()
	{
	}

	/// <summary>
	/// Completes the purchase recorded by OpenPopupAmmo. For example, with 350 cash and
	/// btn200_bullets, it adds 100 bullets, sets totalcash to 150 and adds 200 to totalexpense.
	/// </summary>
	void doneOk ()
	{
		if(isEnoughCash)
		{
			// The expense total is updated before the switch, so it also grows for an ammo name
			// that no case handles.
			PlayerPrefs.SetInt ("totalexpense", PlayerPrefs.GetInt ("totalexpense") + purchasedCashValue);
			switch (purchasedAmmoname) {
			    case "bullets":
				    rightsideAmmos += purchasedAmmoNumbers;
				    totalcash -= purchasedCashValue;
				    PlayerPrefs.SetInt ("totalcash", totalcash);
				    // The weapon gets the bullets through SendMessage, and BulletCounterRight then
				    // reads the new count back from it, replacing the field just increased.
				    trPlayerTruck.Find ("Weapon_Primary").GetComponent<MachineGun> ().SendMessage ("AddBullets", purchasedAmmoNumbers);
				    BulletCounterRight ();
				    break;
			    case "grenades":
				    leftsideAmmos += purchasedAmmoNumbers;
				    totalcash -= purchasedCashValue;
				    PlayerPrefs.SetInt ("totalcash", totalcash);
				    trPlayerTruck.Find ("Weapon_Secondary").GetComponent<MachineGun> ().SendMessage ("AddBullets", purchasedAmmoNumbers);
				    BulletCounterLeft ();
				    break;
			    case "missiles":
				    leftsideAmmos += purchasedAmmoNumbers;
				    totalcash -= purchasedCashValue;
				    PlayerPrefs.SetInt ("totalcash", totalcash);
				    trPlayerTruck.Find ("Weapon_Secondary").GetComponent<MachineGun> ().SendMessage ("AddBullets", purchasedAmmoNumbers);
				    BulletCounterLeft ();
				    break;
			    case "rockets":
				    leftsideAmmos += purchasedAmmoNumbers;
				    totalcash -= purchasedCashValue;
				    PlayerPrefs.SetInt ("totalcash", totalcash);
				    trPlayerTruck.Find ("Weapon_Secondary").GetComponent<MachineGun> ().SendMessage ("AddBullets", purchasedAmmoNumbers);
				    BulletCounterLeft ();
				    break;
			}
		}
	}

	#region popup bullets
	void OpenPopupAmmo (int ammoNumbers, string ammoName, GameObject goPopup, int deductCash)
	{
		// Sends the ammo popup off to x 100 and brings the confirmation popup to x 0, then stores
		// the purchase for doneOk.
		iTween.MoveTo (goPopup, iTween.Hash ("x", 100, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
		iTween.MoveTo (goPopupInApp, iTween.Hash ("x", 0, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
		// Cash is read fresh from PlayerPrefs, so the check uses the saved total, not the label.
		totalcash = PlayerPrefs.GetInt ("totalcash");
		purchasedAmmoname = ammoName;
		purchasedAmmoNumbers = ammoNumbers;
		purchasedCashValue = deductCash;
		if (totalcash >= deductCash) {
			isEnoughCash = true;
		} else {
			isEnoughCash = false;
			Debug.Log ("Insufficient money , 钱不够");
		}
	}
	#endregion

	/// <summary>
	/// Adds 3000 to the saved cash, updates the label and saves the new total in one step.
	/// </summary>
	public void getMoney() {
		// The reward is added to the saved cash, which pickups may have changed since the field was read.
		totalcash = PlayerPrefs.GetInt ("totalcash") + 3000;
		tmCash.text = totalcash.ToString ();
		PlayerPrefs.SetInt ("totalcash", totalcash);
	}

	#region closePopup
	/// <summary>
	/// Closing any popup unpauses the game, restores audio if sound is enabled, hides the dark
	/// background and sends the popup to x 100. CheckReload then shows a reload button if a count
	/// is still low.
	/// </summary>
	void closePopup (GameObject goPopup)
	{
		carscript.blnPause = false;
		if (PlayerPrefs.GetInt ("GameSound") == 1) {
			AudioListener.pause = false;
		}
		goPopupbg.GetComponent<Renderer> ().enabled = false; 
		iTween.MoveTo (goPopup, iTween.Hash ("x", 100, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
		CheckReload ();
	}
	#endregion
}
