/*
 * Runs the player truck in a tilt-steered runner. Awake and Start find scene objects and reset
 * shared static state, and a coroutine plays a timed intro before handing control to the main
 * camera. FixedUpdate moves the truck along negative z, while Update handles steering, road
 * clamping, blinking and the three timed power-ups. Hits from named enemy projectiles go through
 * DecreasePlayerLife, which starts DetonatePlayer and sets game over once life reaches zero.
 * Trigger contacts collect cash, ammo and power-ups and change difficulty, and power-up progress
 * is kept in static status enums that Update steps each frame.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Player vehicle controller. Much of its state is static (speed, life, game over, pause, power-up
/// status), so other scripts read and write it directly and every scene load must reset it. Awake
/// and Start reset only part of it; isGameOver, cntPlayerLife and collectedPoints are not reset
/// here.
/// </summary>
public class carscript : MonoBehaviour
{
    /// <summary>
    /// Hollow power-up lifecycle: running while its timer counts, blinking while the renderers
    /// flicker, finished for one step, then deactive again.
    /// </summary>
    public enum HollowStatus
    {
        deactive,
        running,
        blinking,
        finished,
        FOV,
    }

    /// <summary>
    /// Same lifecycle for the jumbo power-up; Update moves finished straight back to deactive.
    /// </summary>
    public enum JumboStatus
    {
        deactive,
        running,
        blinking,
        finished,
        FOV,
    }

    /// <summary>
    /// Indexes into arrSounds; length is not a sound but the slot count that sizes the array in
    /// Start.
    /// </summary>
    private enum sounds
    {
        bg,
        buttonclick,
        coincollect,
        ammocollect,
        nitro,
        jumbocollect,
        military_CoverMe,
        military_DoOrLeft,
        military_GetDown,
        military_GoGoGo,
        military_TargetAngage,
        military_TheyEverywhere,
        military_letsfight,
        military_alarm,
        length
    }

    /// <summary>
    /// Storm power-up lifecycle; unlike the other two, finished leads to FOV, where Update narrows
    /// the camera field of view before returning to deactive.
    /// </summary>
    public enum StromStatus
    {
        deactive,
        running,
        blinking,
        finished,
        FOV,
    }

    private float translation;

    private float carTurnAngle;

    private float turnAngle;

    /// <summary>
    /// Degrees each wheel turns per FixedUpdate step.
    /// </summary>
    private float fWheelSpeed = 50f;

    private float fWheelInitialSpeed = 50f;

    private float fWheelPowerSpeed = 60f;

    /// <summary>
    /// Forward speed in units per second used by FixedUpdate; Start, the intro and the storm
    /// power-up all rewrite it.
    /// </summary>
    public static float carInitialSpeed;

    /// <summary>
    /// Speed restored when the storm power ends.
    /// </summary>
    public static float carMaxSpeed;

    public static float carPowerSpeed;

    private int achievementCash;

    private Transform carTransform;

    private float biasFraction;

    /// <summary>
    /// Half-width of the road in x; Update clamps the truck to plus or minus this value and softens
    /// steering beyond it.
    /// </summary>
    private float roadBoundary;

    private Vector3 accel1;
    private Vector3 oldAccel1;
    private Vector3 accel2;
    private Vector3 oldAccel2;

    private GameObject goSnow;

    private float speedBooster;

    private bool isBlinking;

    private float BlinkingStartTime;

    /// <summary>
    /// Seconds the blink phase lasts before Update ends it.
    /// </summary>
    private float BlinkingEndTime = 3f;

    /// <summary>
    /// Time accumulated within the current blink, which drives the on/off pattern of the renderers.
    /// </summary>
    private float flickerReset;

    private Renderer[] carRenderers;

    private int carLifes;

    public static bool isGameOver;

    /// <summary>
    /// True during the intro; while it is set, Update returns early and holds speed at 40.
    /// </summary>
    public static bool isStartingScenario = true;

    private bool isCountDown = true;

    private bool isCameraShaking;

    private float LevelTime;

    private float LevelDistance;

    public static bool isLevelUnlocked;

    public static int collectedPoints;

    private TextMesh textTime;

    private TextMesh textSpeed;

    private TextMesh textPoints;

    private TextMesh textCountDown;

    private float countDown;

    private AudioSource auCarRun;

    private AudioSource auCollect;

    private AudioSource auCountDown;

    private AudioSource auBtnClick;

    private AudioSource auVroom;

    private AudioSource auBG;

    private AudioSource auCarCrash;

    private AudioSource auAirPlane;

    private AudioSource auLevelCleared;

    private AudioSource auGameOver;

    private AudioSource auTimeOut;

    private AudioSource auThree;

    private AudioSource auTwo;

    private AudioSource auOne;

    private AudioSource auGo;
    /// <summary>
    /// Sound sources indexed by the sounds enum, filled in Start.
    /// </summary>
    private AudioSource[] arrSounds;

    private GameObject goWheelFL;

    private GameObject goWheelFR;

    private GameObject goWheelRL;

    private GameObject goWheelRR;

    private GameObject goStromPower;

    private GameObject goStormEffect;

    private GameObject goTruckBody;

    private bool blnShotAnimation;

    public Transform trPlayerTruck;

    private Camera camMain;

    private Color fogColor;

    private Color effectColor;

    private Color effectSpecColor;

    private Color effectEmissionColor;

    public int playerResistance;

    public GameObject[] cameraShot;

    public GameObject[] listOfWeapons;

    public static float runDistance;

    private Vector3 lastPosition;

    private float fStromPowerStartTimer;

    /// <summary>
    /// Seconds of storm running time before it switches to blinking; the hollow and jumbo timers
    /// below use the same 12.
    /// </summary>
    private float fStromPowerEndTimer = 12f;

    private float fHollowPowerStartTimer;

    private float fHollowPowerEndTimer = 12f;

    private float fJumboPowerStartTimer;

    private float fJumboPowerEndTimer = 12f;

    public static bool blnPause;

    public GameObject explosion;

    private GameObject objGamePlayUI;

    private GameObject objLight;

    public static int cntPlayerLife;

    private Camera mainCamera;

    private int achievementHollow;

    private int achievementJumbo;

    private int achievementStorm;

    private GameObject achievementBox;

    public static bool isTruckCrashed;

    public GameObject playerExplosion;

    private int cashValue;

    /// <summary>
    /// Amount added to the session points, the achievement cash total and the stored totals on each
    /// cash pickup.
    /// </summary>
    private int cashValueIncrement = 20;

    private bool blnGameOver;

    /// <summary>
    /// Shared power-up states; Update advances them and DecreasePlayerLife reads them to ignore
    /// damage.
    /// </summary>
    public static carscript.StromStatus stromstatus;

    public static carscript.HollowStatus hollowstatus;

    public static carscript.JumboStatus jumbostatus;

    public Material matHollowbody;

    public Material matHollowtyre;

    /// <summary>
    /// Materials the truck had before the hollow power-up, put back when it ends.
    /// </summary>
    private Material matTempBody;

    private Material matTempTyre;

    private GameObject goGround;

    private GameObject goGround1;

    private GameObject goGround2;

    private GameObject goGround3;

    private GameObject goRoad;

    private GameObject goRoad1;

    private GameObject goRoad2;

    private GameObject goRoad3;

    private Color normalSkyColor;

    private Color normalGroundColor;

    private Color normalRoadColor;

    private Color normalRoadColorSide;

    private Material matTemp;

    private string weaponRight;

    private string weaponLeft;

    private void Awake()
    {
        // Tilt steering gives no touch input, so the screen would otherwise dim during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Counts each scene load of this controller as a fight, then checks the new total against
        // exact milestone counts, so each achievement id is requested only on the load that
        // reaches 25, 100, 200 or 500.
        PlayerPrefs.SetInt("totalfights", PlayerPrefs.GetInt("totalfights") + 1);
        switch (PlayerPrefs.GetInt("totalfights"))
        {
            case 25:
                this.ShowAchievementNotification("smt.btf");
                break;
            case 100:
                this.ShowAchievementNotification("smt.prof");
                break;
            case 200:
                this.ShowAchievementNotification("smt.mega");
                break;
            case 500:
                this.ShowAchievementNotification("smt.epic");
                break;
        }
        carscript.isTruckCrashed = false;
        // Seeds the stored cash achievement total with 0 on first run; it is written back only in
        // DecreasePlayerLife when the player dies.
        if (!PlayerPrefs.HasKey("achievement_cash"))
        {
            PlayerPrefs.SetInt("achievement_cash", 0);
        }
        this.achievementCash = PlayerPrefs.GetInt("achievement_cash");
        // The intro flag is static, so it is raised again on each load; Update and
        // StartingScenario depend on it.
        carscript.isStartingScenario = true;
        this.mainCamera = Camera.main;
        // The main camera stays off until StartingScenario finishes and enables it again.
        this.mainCamera.enabled = false;

        // Distance is static and accumulates in Update, so it restarts at zero for each load.
        carscript.runDistance = 0f;
        this.goWheelFL = GameObject.Find("FL");
        this.goWheelFR = GameObject.Find("FR");
        this.goWheelRL = GameObject.Find("RL");
        this.goWheelRR = GameObject.Find("RR");
        this.goTruckBody = transform.Find("body").gameObject;
        this.goStromPower = GameObject.Find("power1");
        // The storm power visual stays hidden until a storm pickup turns it on.
        this.goStromPower.SetActiveRecursively(false);
        this.camMain = GameObject.Find("Main Camera").GetComponent<Camera>();
        this.goGround = GameObject.Find("track_jungle/ground");
        this.goGround1 = GameObject.Find("track_jungle1/ground1");
        this.goGround2 = GameObject.Find("track_jungle2/ground2");
        this.goGround3 = GameObject.Find("track_jungle3/0/ground3");
    }

    private void OnApplicationFocus()
    {
    }

    private void Start()
    {
        // StartCoroutine runs the intro only up to its first yield here, and that part touches
        // neither arrSounds nor carTransform, which are assigned further down in this method.
        StartCoroutine(StartingScenario());
        this.objGamePlayUI = GameObject.Find("scriptObject");
        this.objLight = GameObject.Find("Directional_light");
        this.achievementBox = GameObject.Find("achievement_box");
        this.playerExplosion = GameObject.Find("playerexplosion");
        this.playerExplosion.SetActiveRecursively(false);
        // Weapon ids are looked up by truck number; for selectedTruck 2 the keys are
        // "playertruck_2weapon1" and "playertruck_2weapon2".
        this.weaponRight = CommonFunctions.getGameDictionaryData("playertruck_" + (int)TruckSelection.selectedTruck + "weapon1");
        this.weaponLeft = CommonFunctions.getGameDictionaryData("playertruck_" + (int)TruckSelection.selectedTruck + "weapon2");
        // Slots are filled by their sounds member, not in file order.
        this.arrSounds = new AudioSource[(int)sounds.length];
        // Random.Range with int bounds excludes the upper bound, so one of snd_bg1 to snd_bg3 is
        // picked.
        this.arrSounds[(int)sounds.bg] = GameObject.Find($"sounds/snd_bg{UnityEngine.Random.Range(1, 4)}").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.buttonclick] = GameObject.Find("sounds/snd_btnclick").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.ammocollect] = GameObject.Find("sounds/snd_collect_ammo").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.coincollect] = GameObject.Find("sounds/snd_collect_coin").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.jumbocollect] = GameObject.Find("sounds/snd_collect_jumbo").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.nitro] = GameObject.Find("sounds/snd_collect_nitro").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.military_alarm] = GameObject.Find("sounds/snd_military_alarm").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.military_CoverMe] = GameObject.Find("sounds/snd_military_CoverMe").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.military_DoOrLeft] = GameObject.Find("sounds/snd_military_DoOrLeft").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.military_GetDown] = GameObject.Find("sounds/snd_military_GetDown").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.military_GoGoGo] = GameObject.Find("sounds/snd_military_GoGoGo").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.military_letsfight] = GameObject.Find("sounds/snd_military_letsfight").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.military_TargetAngage] = GameObject.Find("sounds/snd_military_TargetAngage").GetComponent<AudioSource>();
        this.arrSounds[(int)sounds.military_TheyEverywhere] = GameObject.Find("sounds/snd_military_TheyEverywhere").GetComponent<AudioSource>();
        // Background music starts one second later through StartBGMusic.
        Invoke("StartBGMusic", 1f);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Starting speed values; the intro then holds speed at 40 each frame and sets 80 when it
        // ends.
        carscript.carInitialSpeed = 20f;
        carscript.carMaxSpeed = 80f;
        this.speedBooster = 2f;
        carscript.carPowerSpeed = 150f;
        this.carTransform = gameObject.transform;
        this.roadBoundary = 6.5f;
        this.carTurnAngle = 40f;
        this.biasFraction = 0f;
        // Every child renderer is cached for blinking; renderers named muzzle_flash are skipped
        // whenever these are toggled.
        this.carRenderers = gameObject.GetComponentsInChildren<Renderer>();
        // Power-up states are static, so they are reset here on each load.
        carscript.stromstatus = carscript.StromStatus.deactive;
        carscript.hollowstatus = carscript.HollowStatus.deactive;
        carscript.jumbostatus = carscript.JumboStatus.deactive;

        // Seeds distance tracking so the first Update adds only real movement.
        this.lastPosition = transform.position;
        carscript.blnPause = false;
    }

    /// <summary>
    /// Intro sequence of about 4.2 seconds: an explosion and voice lines play, then the intro
    /// camera is tweened behind the truck, and the main camera takes its place so play can begin.
    /// </summary>
    private IEnumerator StartingScenario()
    {
        GameObject startingScenarioCam = GameObject.Find("startingscenario_cam");
        yield return new WaitForSeconds(0.2f);
        GameObject.Find("startingscenario/BasicExplosion").SetActiveRecursively(true);
        arrSounds[(int)sounds.military_alarm].Play();
        arrSounds[(int)sounds.military_GoGoGo].Play();
        yield return new WaitForSeconds(1.2f);
        arrSounds[(int)sounds.military_TheyEverywhere].Play();
        yield return new WaitForSeconds(1.8f);
        startingScenarioCam.GetComponent<ObjectLookAt>().enabled = false;
        iTween.MoveTo(startingScenarioCam, iTween.Hash("x", 0f, "y", 7, "time", 0.5f, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(startingScenarioCam, iTween.Hash("x", 18, "y", 180, "z", 0, "time", 0.5f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.5f);
        // Puts the intro camera 10 units behind the truck in z; the main camera is then moved to
        // that same spot.
        iTween.MoveTo(startingScenarioCam, iTween.Hash("z", carTransform.position.z-10f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.5f);
        mainCamera.transform.position = startingScenarioCam.transform.position;
        startingScenarioCam.GetComponent<Camera>().enabled = false;
        mainCamera.enabled = true;
        // Clearing the flag lets Update run its play logic, and speed 80 replaces the 40 that
        // Update held during the intro.
        isStartingScenario = false;
        carInitialSpeed = 80;
    }

    private void StartBGMusic()
    {
        arrSounds[(int)sounds.bg].Play();
    }

    private void Update()
    {
        // Nothing moves or counts while the game is over or paused.
        if (isGameOver || blnPause)
        {
            return;
        }
        if (isStartingScenario)
        {
            carInitialSpeed = 40;
            return;
        }
        // The distance moved this frame, as it is.
        carscript.runDistance += Vector3.Distance(transform.position, this.lastPosition);
        this.lastPosition  = transform.position;
        // Adds a random height of 0 to 0.05 units each frame as a jitter while speed is above 10.
        if (carInitialSpeed > 10f)
        {
            Vector3 position = this.carTransform.position;
            position.y = UnityEngine.Random.Range(0f, 0.05f);
            this.carTransform.position = position;
        }
        // Outside the road edge, full tilt gives only 10 degrees of yaw instead of 40.
        if ((carTransform.position.x > roadBoundary) || (carTransform.position.x < -roadBoundary))
        {
            turnAngle = 10;
        }
        else
        {
            turnAngle = carTurnAngle;
        }
        // Yaw is tilt times turnAngle; for a normalized x of 0.3 on the road this gives 12
        // degrees.
        carTransform.eulerAngles = new Vector3(0, (Input.acceleration.normalized.x * turnAngle), 0);
        accel1 = Vector3.Lerp(oldAccel1, Input.acceleration * 70, biasFraction);
        oldAccel1 = accel1;
        // Position is clamped after steering; with x at 7.2 and a boundary of 6.5, the truck is
        // set back to 6.5.
        if (carTransform.position.x > roadBoundary)
        {
            carTransform.position = new Vector3(roadBoundary, carTransform.position.y, carTransform.position.z);
        }

        if (carTransform.position.x < -roadBoundary)
        {
            carTransform.position = new Vector3(-roadBoundary, carTransform.position.y, carTransform.position.z);
        }
        // Tilt is zeroed when the percent value is 60 or more either way, or between 0 and 5
        // either way. An x of 0.03 gives 3 and an x of 0.7 gives 70, so both leave the truck
        // straight, while 0.3 keeps its 12 degrees.
        if (Input.acceleration.normalized.x * 100 >= 60 || (Input.acceleration.normalized.x * 100 > 0 && Input.acceleration.normalized.x * 100 < 5))
        {
            carTransform.eulerAngles = new Vector3(0, 0, 0);
        }
        if (Input.acceleration.normalized.x * 100 <= -60 || (Input.acceleration.normalized.x * 100 < 0 && Input.acceleration.normalized.x * 100 > -5))
        {
            carTransform.eulerAngles = new Vector3(0, 0, 0);
        }
        // Arrow keys jump the truck straight to x 4 or minus 4 rather than steering it.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            carTransform.position = new Vector3(4, carTransform.position.y, carTransform.position.z);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            carTransform.position = new Vector3(-4, carTransform.position.y, carTransform.position.z);
        }
        // Shake is applied every frame while a storm is running.
        if (this.isCameraShaking)
        {
            this.CameraShake(mainCamera.gameObject);
        }
        if (this.isBlinking)
        {
            this.flickerReset += Time.deltaTime;
            foreach (Renderer carRenderer in this.carRenderers)
            {
                if (carRenderer.name != "muzzle_flash")
                {
                    // Renderers are off during the first 0.125 s of each 0.5 s period and on for
                    // the rest. At 0.1 s, Floor(-0.025) is -1 so they are hidden; at 0.3 s,
                    // Floor(0.175) is 0 so they show.
                    carRenderer.enabled = Mathf.Floor(this.flickerReset % 0.5f - 0.125f) >= 0f;
                }
            }
            this.BlinkingStartTime += Time.deltaTime;
        }
        // After three seconds of blinking, all renderers come back on and any power-up still
        // blinking moves to finished. This runs before the status switches, so finished is handled
        // in the same frame.
        if (this.BlinkingStartTime >= this.BlinkingEndTime)
        {
            this.flickerReset = 0f;
            this.BlinkingStartTime = 0f;
            this.isBlinking = false;
            this.StopBlinking();
            if (carscript.hollowstatus == carscript.HollowStatus.blinking)
            {
                carscript.hollowstatus = carscript.HollowStatus.finished;
            }
            if (carscript.jumbostatus == carscript.JumboStatus.blinking)
            {
                carscript.jumbostatus = carscript.JumboStatus.finished;
            }
            if (carscript.stromstatus == carscript.StromStatus.blinking)
            {
                carscript.stromstatus = carscript.StromStatus.finished;
            }
        }
        // While the storm runs, speed stays at the power speed and the field of view widens by one
        // per frame up to 101. Finished becomes FOV, which narrows the view by one per frame until
        // it reaches 60 or less, then deactive.
        switch (carscript.stromstatus)
        {
            case carscript.StromStatus.running:
                {
                    this.isCameraShaking = true;
                    carscript.carInitialSpeed = carscript.carPowerSpeed;
                    if (this.camMain.fieldOfView <= 100f)
                    {
                        this.camMain.fieldOfView++;
                    }
                    this.fStromPowerStartTimer += Time.deltaTime;
                    break;
                }
            case carscript.StromStatus.finished:
                {
                    carscript.stromstatus = carscript.StromStatus.FOV;
                    break;
                }
            case carscript.StromStatus.FOV:
                {
                    this.camMain.fieldOfView--;
                    if (this.camMain.fieldOfView <= 60f)
                    {
                        carscript.stromstatus = carscript.StromStatus.deactive;
                    }
                    break;
                }
        }
        // After 12 seconds of storm, the effect, shake and light flicker stop, speed drops to
        // carMaxSpeed and the storm enters blinking.
        if (this.fStromPowerStartTimer >= this.fStromPowerEndTimer)
        {
            this.isBlinking = true;
            UnityEngine.Object.Destroy(this.goStormEffect);
            this.isCameraShaking = false;
            this.objLight.GetComponent<lightflicker>().enabled = false;
            this.goStromPower.SetActiveRecursively(false);
            this.fStromPowerStartTimer = 0f;
            carscript.stromstatus = carscript.StromStatus.blinking;
            carscript.carInitialSpeed = carscript.carMaxSpeed;
        }
        switch (carscript.hollowstatus)
        {
            case carscript.HollowStatus.running:
                {
                    this.fHollowPowerStartTimer += Time.deltaTime;
                    break;
                }
            case carscript.HollowStatus.finished:
                {
                    carscript.hollowstatus = carscript.HollowStatus.deactive;
                    break;
                }
        }
        // When hollow time ends, the saved materials go back on the body and wheels and blinking
        // starts.
        if (this.fHollowPowerStartTimer >= this.fHollowPowerEndTimer)
        {
            this.fHollowPowerStartTimer = 0f;
            carscript.hollowstatus = carscript.HollowStatus.blinking;
            this.goTruckBody.GetComponent<Renderer>().material = this.matTempBody;
            this.goWheelRR.GetComponent<Renderer>().material = this.matTempTyre;
            this.goWheelRL.GetComponent<Renderer>().material = this.matTempTyre;
            this.goWheelFR.GetComponent<Renderer>().material = this.matTempTyre;
            this.goWheelFL.GetComponent<Renderer>().material = this.matTempTyre;
            this.isBlinking = true;
        }
        switch (carscript.jumbostatus)
        {
            case carscript.JumboStatus.running:
                {
                    this.fJumboPowerStartTimer += Time.deltaTime;
                    break;
                }
            case carscript.JumboStatus.finished:
                {
                    carscript.jumbostatus = carscript.JumboStatus.deactive;
                    break;
                }
        }
        // When jumbo time ends, the truck scales to 5 over two seconds while blinking.
        if (this.fJumboPowerStartTimer >= this.fJumboPowerEndTimer)
        {
            this.isBlinking = true;
            this.fJumboPowerStartTimer = 0f;
            iTween.ScaleTo(gameObject, iTween.Hash("x", 5, "y", 5, "z", 5, "time", 2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
            carscript.jumbostatus = carscript.JumboStatus.blinking;
        }
    }

    /// <summary>
    /// Turns every cached renderer except muzzle_flash ones back on, whatever state the flicker
    /// left them in.
    /// </summary>
    private void StopBlinking()
    {
        foreach (Renderer carRenderer in this.carRenderers)
        {
            if (carRenderer.name != "muzzle_flash")
            {
                carRenderer.enabled = true;
            }
        }
    }

    private void StartCameraShaking()
    {
        this.isCameraShaking = true;
    }

    private void StopCameraShaking()
    {
        this.isCameraShaking = false;
    }

    /// <summary>
    /// Moves the camera by a random amount of up to 0.05 on each axis from where it is now, so
    /// successive frames add up rather than returning to a base point.
    /// </summary>
    private void CameraShake(GameObject objCam)
    {
        Vector3 position = objCam.transform.position;
        position.x = UnityEngine.Random.Range(position.x - 0.05f, position.x + 0.05f);
        position.y = UnityEngine.Random.Range(position.y - 0.05f, position.y + 0.05f);
        position.z = UnityEngine.Random.Range(position.z - 0.05f, position.z + 0.05f);
        objCam.transform.position = position;
    }

    /// <summary>
    /// Moves along negative z; inside FixedUpdate, Time.deltaTime returns the fixed step, so with a
    /// 0.02 s step and speed 80 the truck moves 1.6 units per step.
    /// </summary>
    private void FixedUpdate()
    {
        if (isGameOver || blnPause)
        {
            return;
        }
        // Wheel spin is a fixed angle per step and does not follow the current speed.
        goWheelFL.transform.Rotate(-Vector3.forward * this.fWheelSpeed);
        goWheelFR.transform.Rotate(-Vector3.forward * this.fWheelSpeed);
        goWheelRL.transform.Rotate(-Vector3.forward * this.fWheelSpeed);
        goWheelRR.transform.Rotate(-Vector3.forward * this.fWheelSpeed);
        translation = Time.deltaTime * carInitialSpeed;
        carTransform.Translate(0f, 0f, -translation);
    }

    /// <summary>
    /// Sends Fire to the components on this truck.
    /// </summary>
    private void Start_Machinegun()
    {
        SendMessage("Fire");
    }

    /// <summary>
    /// Looks up the object named Weapon_Secondary on every call and sends it the fire message.
    /// </summary>
    private void Start_Machinegun_Seconday()
    {
        GameObject.Find("Weapon_Secondary").SendMessage("Fire_Secondary");
    }

    /// <summary>
    /// Looks up the object named Weapon_Primary on every call and sends it the fire message.
    /// </summary>
    private void Start_Machinegun_Primary()
    {
        GameObject.Find("Weapon_Primary").SendMessage("Fire_Primary");
    }

    /// <summary>
    /// Adds 20 per pickup. The switch matches exact totals; each milestone is a multiple of 20, so
    /// a total that starts at a multiple of 20 passes through each milestone exactly.
    /// </summary>
    private void addPoints()
    {
        carscript.collectedPoints += cashValueIncrement;
        achievementCash += cashValueIncrement;
        switch (achievementCash)
        {
            case 1000:
                this.ShowAchievementNotification("smt.account");
                break;
            case 3000:
                this.ShowAchievementNotification("smt.piggy");
                break;
            case 5000:
                this.ShowAchievementNotification("smt.aggr");
                break;
            case 10000:
                this.ShowAchievementNotification("smt.vaccum");
                break;
            case 15000:
                this.ShowAchievementNotification("smt.bags");
                break;
            case 30000:
                this.ShowAchievementNotification("smt.carton");
                break;
            case 50000:
                this.ShowAchievementNotification("smt.chest");
                break;
        }
        // totalearning grows by 20 on each call, while totalcash is updated and shown only if its
        // key already exists.
        PlayerPrefs.SetInt("totalearning", PlayerPrefs.GetInt("totalearning") + cashValueIncrement);
        if (PlayerPrefs.HasKey("totalcash"))
        {
            cashValue = PlayerPrefs.GetInt("totalcash");
            cashValue += cashValueIncrement;
            PlayerPrefs.SetInt("totalcash", cashValue);
            GameplayUI._instance.tmCash.text = PlayerPrefs.GetInt("totalcash").ToString();
        }
    }

    /// <summary>
    /// Jumbo growth: a punch scale to 6.5, then after 0.3 s a tween to 6.5, the size kept until the
    /// jumbo timer scales it to 5.
    /// </summary>
    private IEnumerator punchScale()
    {
        float scaleSize = 6.5f;
        iTween.PunchScale(gameObject, iTween.Hash("x", scaleSize, "y", scaleSize, "z", scaleSize, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
        yield return new WaitForSeconds(0.3f);
        iTween.ScaleTo(gameObject, iTween.Hash("x", scaleSize, "y", scaleSize, "z", scaleSize, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
    }

    /// <summary>
    /// Damage is chosen by the exact name of the object hit: bullet 1, grenade 3, rocket 5, missile
    /// 10. Hits are ignored once life is 0 or less, or after game over.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (carscript.isGameOver)
        {
            return;
        }
        string name = collision.gameObject.name;
        switch (name)
        {
            case "enemybullet":
                if (carscript.cntPlayerLife > 0)
                {
                    this.DecreasePlayerLife(1);
                    break;
                }
                break;
            case "enemygrenade":
                if (carscript.cntPlayerLife > 0)
                {
                    this.DecreasePlayerLife(3);
                    break;
                }
                break;
            case "enemyrocket":
                if (carscript.cntPlayerLife > 0)
                {
                    this.DecreasePlayerLife(5);
                    break;
                }
                break;
            case "enemymissile":
                if (carscript.cntPlayerLife > 0)
                {
                    this.DecreasePlayerLife(10);
                    break;
                }
                break;
        }
    }

    /// <summary>
    /// Ignores damage while any power-up is running or blinking. Otherwise it subtracts the damage
    /// and tells the UI to shrink the life bar. At 0 or below it records the longest fight, starts
    /// detonation, saves the cash achievement total and sets game over. For example, life 4 hit by
    /// a rocket drops to -1 and the game ends.
    /// </summary>
    private void DecreasePlayerLife(int damage)
    {
        if ((carscript.jumbostatus == carscript.JumboStatus.running || carscript.stromstatus == carscript.StromStatus.running || carscript.hollowstatus == carscript.HollowStatus.running || carscript.jumbostatus == carscript.JumboStatus.blinking || carscript.stromstatus == carscript.StromStatus.blinking || carscript.hollowstatus == carscript.HollowStatus.blinking))
        {
            return;
        }
        carscript.cntPlayerLife -= damage;
        this.objGamePlayUI.SendMessage("LifebarMinus", damage);
        if (carscript.cntPlayerLife <= 0)
        {
            // Scales the distance by a fixed factor before comparing it with the stored longest
            // fight; 10000 units gives about 5.4.
            float fightMiles = carscript.runDistance * 0.0005399568f;
            if (PlayerPrefs.GetFloat("longestfight") < fightMiles)
            {
                PlayerPrefs.SetFloat("longestfight", fightMiles);
            }
            StartCoroutine(DetonatePlayer());
            PlayerPrefs.SetInt("achievement_cash", this.achievementCash);
            // Game over is set after the detonation coroutine starts, and that coroutine runs up
            // to its first wait right away.
            carscript.isGameOver = true;
        }
    }

    /// <summary>
    /// Switches to a random death camera, stops the music and shows the explosion at height 3 for
    /// 1.5 s. It then leaves a fire effect at height 1.5 and turns all death cameras off a second
    /// later.
    /// </summary>
    private IEnumerator DetonatePlayer()
    {
        this.ChangeCameraShot();
        this.arrSounds[(int)sounds.bg].Stop();
        playerExplosion.transform.position = new Vector3(this.transform.position.x, 3f, this.transform.position.z);
        playerExplosion.SetActiveRecursively(true);
        yield return new WaitForSeconds(1.5f);
        playerExplosion.SetActiveRecursively(false);
        UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/explosions/fireafterexplosion"), new Vector3(this.transform.position.x, 1.5f, this.transform.position.z), this.transform.rotation);
        Invoke("StopCameraShot", 1f);
    }

    private void ChangeCameraShot()
    {
        if (cameraShot.Length > 0)
        {
            // Int Random.Range excludes the upper bound, so any index of cameraShot can be chosen.
            cameraShot[UnityEngine.Random.Range(0, cameraShot.Length)].GetComponent<Camera>().enabled = true;
        }
    }

    private void StopCameraShot()
    {
        if (cameraShot.Length > 0)
        {
            for (int i = 0; i < cameraShot.Length; i++)
            {
                cameraShot[i].GetComponent<Camera>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Handles trigger contacts in two passes: the name switch for voice lines, enemy start and
    /// difficulty, then the tag checks for cash, powers and ammo.
    /// </summary>
    private void OnTriggerEnter(Collider collision)
    {
        if (carscript.isGameOver)
        {
            return;
        }
        string name = collision.gameObject.name;
        string collisionTag = collision.gameObject.tag;
        switch (name)
        {
            case "weaponrange":
            {
                // There is a 3 in 6 chance that a voice line plays. The range picks CoverMe to
                // TheyEverywhere and never reaches "let's fight" or the alarm.
                int roll = UnityEngine.Random.Range(1, 7);
                if (roll == 1 || roll == 3 || roll == 5)
                {
                    this.arrSounds[UnityEngine.Random.Range((int)sounds.military_CoverMe, (int)sounds.military_letsfight)].Play();
                }
                break;
            }
            case "startInstance":
                {
                    // createtrack's static enemy flag is cleared when the truck reaches the
                    // startInstance trigger.
                    createtrack.blnStopEnemy = false;
                    break;
                }
            // Difficulty cycles by trigger name: low leads to mid, mid to high, and high back to
            // low.
            case "lowdiff(Clone)":
                {
                    this.objGamePlayUI.SendMessage("ChangeDifficulty", "mid");
                    break;
                }
            case "middiff(Clone)":
                {
                    this.objGamePlayUI.SendMessage("ChangeDifficulty", "high");
                    break;
                }
            case "highdiff(Clone)":
                {
                    this.objGamePlayUI.SendMessage("ChangeDifficulty", "low");
                    break;
                }
        }
        // Cash pickups are hidden, play the coin sound and add points.
        if (collisionTag == "tagCash")
        {
            collision.gameObject.SetActiveRecursively(false);
            arrSounds[(int)sounds.coincollect].Play();
            this.addPoints();
        }
        else
        {
            if (collisionTag == "tagPowers")
            {
                switch (name)
                {
                    // A storm pickup is ignored only while one is running; during blinking, a new
                    // pickup sets it running again. The first and tenth pickups in this session
                    // request achievements.
                    case "power_strom":
                        {
                            if (carscript.stromstatus == carscript.StromStatus.running)
                            {
                                return;
                            }
                            this.objLight.GetComponent<lightflicker>().enabled = true;
                            arrSounds[(int)sounds.nitro].Play();
                            this.achievementStorm++;
                            if (this.achievementStorm == 1)
                            {
                                this.ShowAchievementNotification("smt.heater");
                            }
                            else
                            {
                                if (this.achievementStorm == 10)
                                {
                                    this.ShowAchievementNotification("smt.ghost");
                                }
                            }
                            carscript.stromstatus = carscript.StromStatus.running;
                            this.goStromPower.SetActiveRecursively(true);
                            // Spawns the storm effect at ground level under the truck and keeps
                            // the reference that Update destroys when the storm time ends.
                            this.goStormEffect = UnityEngine.Object.Instantiate(Resources.Load("prefabs/Effects/power/stormeffect"), new Vector3(transform.position.x, 0f, transform.position.z), UnityEngine.Quaternion.identity) as GameObject;
                            this.goStormEffect.name = "stormeffect";
                            carscript.carInitialSpeed = carscript.carPowerSpeed;
                            break;
                        }
                    case "power_hollow":
                        {
                            if (carscript.hollowstatus == carscript.HollowStatus.running)
                            {
                                return;
                            }
                            arrSounds[(int)sounds.jumbocollect].Play();
                            this.achievementHollow++;
                            if (this.achievementHollow == 1)
                            {
                                this.ShowAchievementNotification("smt.hollow");
                            }
                            else
                            {
                                if (this.achievementHollow == 10)
                                {
                                    this.ShowAchievementNotification("smt.invisible");
                                }
                            }
                            carscript.hollowstatus = carscript.HollowStatus.running;
                            // Saves the current materials before the swap so Update can restore
                            // them; the hollow materials take on the truck's own textures.
                            this.matTempBody = this.goTruckBody.GetComponent<Renderer>().material;
                            this.matTempTyre = this.goWheelFL.GetComponent<Renderer>().material;
                            this.matHollowbody.mainTexture = this.goTruckBody.GetComponent<Renderer>().material.mainTexture;
                            this.matHollowtyre.mainTexture = this.goWheelFL.GetComponent<Renderer>().material.mainTexture;
                            this.goTruckBody.GetComponent<Renderer>().material = this.matHollowbody;
                            this.goWheelRR.GetComponent<Renderer>().material = this.matHollowtyre;
                            this.goWheelRL.GetComponent<Renderer>().material = this.matHollowtyre;
                            this.goWheelFR.GetComponent<Renderer>().material = this.matHollowtyre;
                            this.goWheelFL.GetComponent<Renderer>().material = this.matHollowtyre;
                            break;
                        }
                    // Jumbo pickups count toward achievements, punch the scale up and spawn an
                    // effect 5 units above the truck.
                    case "power_jumbo":
                        {
                            if (carscript.jumbostatus == carscript.JumboStatus.running)
                            {
                                return;
                            }
                            this.achievementJumbo++;
                            if (this.achievementJumbo == 1)
                            {
                                this.ShowAchievementNotification("smt.elephant");
                            }
                            else
                            {
                                if (this.achievementJumbo == 10)
                                {
                                    this.ShowAchievementNotification("smt.heavy");
                                }
                            }
                            arrSounds[(int)sounds.jumbocollect].Play();
                            carscript.jumbostatus = carscript.JumboStatus.running;
                            StartCoroutine(this.punchScale());
                            UnityEngine.Object.Instantiate(Resources.Load("prefabs/Effects/power/jumbo"), new Vector3(transform.position.x, transform.position.y + 5f, transform.position.z), UnityEngine.Quaternion.identity);
                            break;
                        }
                }
            }
            else
            {
                if (collisionTag == "tagAmmos")
                {
                    // Every ammo-tagged object plays the sound and is hidden, even when its name
                    // matches none of the cases below.
                    arrSounds[(int)sounds.ammocollect].Play();
                    collision.gameObject.SetActiveRecursively(false);
                    switch (name)
                    {
                        // Machine gun ammo adds 10 to the first weapon and updates the right
                        // counter; grenade, missile and rocket ammo add 10 to the second weapon
                        // and update the left counter.
                        case "ammo_bullet_MG(Clone)":
                        case "ammo_bullet_TG(Clone)":
                        case "ammo_bullet_SG(Clone)":
                            {
                                this.listOfWeapons[0].SendMessage("AddBullets", 10);
                                this.objGamePlayUI.SendMessage("BulletCounterRight");
                                UnityEngine.Object.Instantiate(Resources.Load("prefabs/Effects/power/cylinder15"), new Vector3(transform.position.x, transform.position.y, transform.position.z), UnityEngine.Quaternion.identity);
                                break;
                            }
                        case "ammo_grenade(Clone)":
                            {
                                this.listOfWeapons[1].SendMessage("AddBullets", 10);
                                this.objGamePlayUI.SendMessage("BulletCounterLeft");
                                UnityEngine.Object.Instantiate(Resources.Load("prefabs/Effects/power/cylinder15"), new Vector3(transform.position.x, transform.position.y, transform.position.z), UnityEngine.Quaternion.identity);
                                break;
                            }
                        case "ammo_missile(Clone)":
                            {
                                this.listOfWeapons[1].SendMessage("AddBullets", 10);
                                this.objGamePlayUI.SendMessage("BulletCounterLeft");
                                UnityEngine.Object.Instantiate(Resources.Load("prefabs/Effects/power/cylinder15"), new Vector3(transform.position.x, transform.position.y, transform.position.z), UnityEngine.Quaternion.identity);
                                break;
                            }
                        case "ammo_rocket(Clone)":
                            {
                                this.listOfWeapons[1].SendMessage("AddBullets", 10);
                                this.objGamePlayUI.SendMessage("BulletCounterLeft");
                                UnityEngine.Object.Instantiate(Resources.Load("prefabs/Effects/power/cylinder15"), new Vector3(transform.position.x, transform.position.y, transform.position.z), UnityEngine.Quaternion.identity);
                                break;
                            }
                    }
                }
            }
        }
    }

    private void ShowAchievementNotification(string achievementID)
    {
        // Each achievement is shown once; the box slides down into view and back after 4.5 s.
        if (MainMenuUI.UnlockedAchievements.Contains(achievementID)) return;
        MainMenuUI.UnlockedAchievements.Add(achievementID);
        // The box is looked up again when it is not yet set, as happens when Awake calls this
        // before Start assigns it.
        if (!this.achievementBox) this.achievementBox = GameObject.Find("achievement_box");
        this.achievementBox.GetComponent<TextMesh>().text = CommonFunctions.GetAchievementName(achievementID);
        iTween.MoveTo(this.achievementBox, iTween.Hash("y", 18f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        StartCoroutine(HideAchievementNotification());
    }

    /// <summary>
    /// Moves the box back up to y 24 after 4.5 s; overlapping notifications each schedule their own
    /// hide.
    /// </summary>
    private IEnumerator HideAchievementNotification()
    {
        yield return new WaitForSeconds(4.5f);
        iTween.MoveTo(this.achievementBox, iTween.Hash("y", 24f, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }
}
