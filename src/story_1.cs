/*
 * Plays a one-time intro cutscene and then loads MainMenu. Start records the viewing in
 * PlayerPrefs and leaves at once if the story was already seen; otherwise it fades this object
 * out, and iTween then calls done, which swings the truck camera and starts the MonsterTruck
 * coroutine. That coroutine alternates cameras and dialogue between truck and soldier on fixed
 * waits, fires the turret, spawns explosions and fades in goEndScreen. OnGUI offers a tap-anywhere
 * skip until isLoading is set by either exit.
 */
using UnityEngine;
using System.Collections;

public class story_1 : MonoBehaviour {
    private GameObject goTextMeshTruck;
    private GameObject goTextMeshSoldier;
    private Camera camTruck;
    private Camera camSoldier;
    private GameObject goTruck;
    private GameObject goSoldier;
    /// <summary>
    /// Must be assigned in the Inspector, because Start disables it immediately and MuzzleFlash
    /// toggles it.
    /// </summary>
    public Renderer muzzleFlash;
    public GUIStyle txtStyle;
    /// <summary>
    /// Set by both the skip tap and the end of MonsterTruck; once it is true OnGUI draws nothing,
    /// so the skip cannot fire twice.
    /// </summary>
    private bool isLoading = false;
    public GameObject goEndScreen;

    void Start() {
        // Turns off portrait autorotation and keeps the screen awake through a cutscene that needs
        // no input.
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // On the first run no key exists, so it is created as 1; every later run finds 1 and goes
        // to MainMenu.
        if (!PlayerPrefs.HasKey("StoryPlayed")) {
            PlayerPrefs.SetInt("StoryPlayed", 1);
        }
        else {
            if (PlayerPrefs.GetInt("StoryPlayed") == 1) {
                // LoadLevel does not end Start, so the fade and the lookups below still run before
                // the scene switches.
                Application.LoadLevel("MainMenu");
            }
            else if (PlayerPrefs.GetInt("StoryPlayed") == 0) {
                PlayerPrefs.SetInt("StoryPlayed", 1);
            }
        }
        // Fades alpha to 0 over 2.5 s, after which iTween calls done by name on this object, so
        // done must keep that name.
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 2.5f, "easetype", iTween.EaseType.linear, "oncomplete", "done", "oncompletetarget", gameObject));
        muzzleFlash.enabled = false;
        // GameObject.Find returns null for a missing object, and GetComponent on that null result
        // throws.
        goTextMeshTruck = GameObject.Find("1_playertruck/text_MT");
        camTruck = GameObject.Find("1_playertruck/cam_truck").GetComponent<Camera>();
        camSoldier = GameObject.Find("cam_soldier").GetComponent<Camera>();
        goTextMeshSoldier = GameObject.Find("text_soldier");
        goTruck = GameObject.Find("1_playertruck");
        goSoldier = GameObject.Find("1_soldier");
    }
    void OnGUI() {
        if (!isLoading) {
            // The label's right edge sits on the screen centre: on a 1280×720 screen its rect
            // spans x 540 to 640 and y 670 to 720.
            GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height - 50, 100, 50), "Tap To Skip", txtStyle);
            // An invisible button that covers the whole screen, so a tap anywhere returns true and
            // skips the cutscene.
            if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, string.Empty)) {
                isLoading = true;
                GameObject.Find("loading_cam").GetComponent<Camera>().enabled = true;
                Application.LoadLevel("MainMenu");
            }
        }
    }
    void done() {
        // Over 1.5 s the truck camera turns to local yaw 180 and moves to local x 0, z 2, with
        // both tweens running at the same time.
        iTween.RotateTo(GameObject.Find("1_playertruck/cam_truck"), iTween.Hash("y", 180, "islocal", true, "time", 1.5f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(GameObject.Find("1_playertruck/cam_truck"), iTween.Hash("x", 0f, "z", 2.0f, "islocal", true, "time", 1.5f, "easetype", iTween.EaseType.linear));
        goTruck.GetComponent<story_0>().enabled = true;
        StartCoroutine(MonsterTruck());
    }
    /// <summary>
    /// Most exchanges follow one pattern: the previous line slides out (truck text to local x 15,
    /// soldier text to x 40), the cameras swap, the speaker's AudioSource plays, and the new line
    /// is set and slides in (truck to x 1, soldier to x -25). The waits total 27 s (6.5 + 3.5 + 2 +
    /// 1.5 + 2.5×4 + 0.5×3 + 2), so the scene loads about 29.5 s after Start.
    /// </summary>
    IEnumerator MonsterTruck() {
        yield return new WaitForSeconds(6.5f);
        goTextMeshTruck.GetComponent<Renderer>().enabled = false;
        iTween.MoveTo(goTextMeshTruck, iTween.Hash("x", 15, "time", 2.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        camTruck.enabled = false;
        camSoldier.enabled = true;
        goTextMeshSoldier.GetComponent<AudioSource>().Play();
        goTextMeshSoldier.GetComponent<TextMesh>().text = "Stop!!! Who are you? Go away from here... \nthis place is for fighters only...";
        goTextMeshSoldier.GetComponent<Renderer>().enabled = true;
        iTween.MoveTo(goTextMeshSoldier, iTween.Hash("x", -25, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(3.5f);
        iTween.MoveTo(goTextMeshSoldier, iTween.Hash("x", 40, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        camTruck.enabled = true;
        camSoldier.enabled = false;
        goTextMeshTruck.GetComponent<Renderer>().enabled = true;
        goTextMeshSoldier.GetComponent<Renderer>().enabled = false;
        goTextMeshTruck.GetComponent<AudioSource>().Play();
        camTruck.enabled = true;
        camSoldier.enabled = false;
        goTextMeshTruck.GetComponent<Renderer>().enabled = true;
        goTextMeshSoldier.GetComponent<Renderer>().enabled = false;
        goTextMeshTruck.GetComponent<AudioSource>().Play();
        goTextMeshTruck.GetComponent<TextMesh>().text = "I am a fighter also, \n\n A Monster Truck Fighter...";
        iTween.MoveTo(goTextMeshTruck, iTween.Hash("x", 1, "time", 0.0, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(2.0f);
        iTween.MoveTo(goTextMeshTruck, iTween.Hash("x", 15, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        camTruck.enabled = false;
        camSoldier.enabled = true;
        goTextMeshTruck.GetComponent<Renderer>().enabled = false;
        goTextMeshSoldier.GetComponent<Renderer>().enabled = true;
        goTextMeshSoldier.GetComponent<AudioSource>().Play();
        goTextMeshSoldier.GetComponent<TextMesh>().text = "So what?";
        goTextMeshSoldier.GetComponent<Renderer>().enabled = true;
        iTween.MoveTo(goTextMeshSoldier, iTween.Hash("x", -25, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(1.5f);
        iTween.MoveTo(goTextMeshSoldier, iTween.Hash("x", 40, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        camTruck.enabled = true;
        camSoldier.enabled = false;
        goTextMeshTruck.GetComponent<Renderer>().enabled = true;
        goTextMeshSoldier.GetComponent<Renderer>().enabled = false;
        goTextMeshTruck.GetComponent<AudioSource>().Play();
        goTextMeshTruck.GetComponent<TextMesh>().text = "I have lot's of weapons...I can challenge you...";
        iTween.MoveTo(goTextMeshTruck, iTween.Hash("x", 1, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(2.5f);
        iTween.MoveTo(goTextMeshTruck, iTween.Hash("x", 15, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        camTruck.enabled = false;
        camSoldier.enabled = true;
        goTextMeshTruck.GetComponent<Renderer>().enabled = false;
        goTextMeshSoldier.GetComponent<Renderer>().enabled = true;
        goTextMeshSoldier.GetComponent<AudioSource>().Play();
        goTextMeshSoldier.GetComponent<TextMesh>().text = "I think,\n   your race of life will be finished today...";
        goTextMeshSoldier.GetComponent<Renderer>().enabled = true;
        iTween.MoveTo(goTextMeshSoldier, iTween.Hash("x", -25, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(2.5f);
        iTween.MoveTo(goTextMeshSoldier, iTween.Hash("x", 40, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        camTruck.enabled = true;
        camSoldier.enabled = false;
        goTextMeshTruck.GetComponent<Renderer>().enabled = true;
        goTextMeshSoldier.GetComponent<Renderer>().enabled = false;
        goTextMeshTruck.GetComponent<AudioSource>().Play();
        goTextMeshTruck.GetComponent<TextMesh>().text = "then lets see who is the real fighter...";
        iTween.MoveTo(goTextMeshTruck, iTween.Hash("x", 1, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(2.5f);
        iTween.MoveTo(goTextMeshTruck, iTween.Hash("x", 15, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        camTruck.enabled = false;
        camSoldier.enabled = true;
        goTextMeshTruck.GetComponent<Renderer>().enabled = false;
        goTextMeshSoldier.GetComponent<Renderer>().enabled = true;
        goTextMeshSoldier.GetComponent<AudioSource>().Play();
        goTextMeshSoldier.GetComponent<TextMesh>().text = "Huh.. \n\n my team of fighters will blast you...";
        goTextMeshSoldier.GetComponent<Renderer>().enabled = true;
        iTween.MoveTo(goTextMeshSoldier, iTween.Hash("x", -25, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(2.5f);
        iTween.MoveTo(goTextMeshSoldier, iTween.Hash("x", 40, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        camTruck.enabled = true;
        camSoldier.enabled = false;
        goTextMeshTruck.GetComponent<Renderer>().enabled = true;
        goTextMeshSoldier.GetComponent<Renderer>().enabled = false;
        goTextMeshTruck.GetComponent<AudioSource>().Play();
        goTextMeshTruck.GetComponent<TextMesh>().text = "Stop me, If you can...";
        // A time of 0 puts the truck text at x 1 at once instead of sliding it in.
        iTween.MoveTo(goTextMeshTruck, iTween.Hash("x", 1, "time", 0.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(2.5f);
        iTween.MoveTo(goTextMeshTruck, iTween.Hash("x", 15, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(GameObject.Find("1_playertruck/turretgun"), iTween.Hash("y", 0.2f, "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.linear));
        // The first call comes at 0 s and then every 0.1 s; because each call flips the renderer,
        // the flash is on for 0.1 s and off for 0.1 s.
        InvokeRepeating("MuzzleFlash", 0f, 0.1f);
        goTextMeshTruck.GetComponent<Renderer>().enabled = false;
        goSoldier.GetComponent<AudioSource>().Play();
        // The static story_0.blnStop is false during the 1.5 s of explosions and is set back to
        // true afterwards.
        story_0.blnStop = false;
        // Moves the truck to world z 1 over 15 s; the waits that remain total only 3.5 s, so the
        // scene loads before this tween reaches done.
        iTween.MoveTo(GameObject.Find("1_playertruck"), iTween.Hash("z", 1.0f, "time", 15f, "easetype", iTween.EaseType.linear, "oncomplete", "done", "oncompletetarget", gameObject));
        yield return new WaitForSeconds(0.5f);
        // Each explosion spawns at cam_truck's local position shifted 2 units down z, used as a
        // world position, with the spawns half a second apart.
        Instantiate(Resources.Load("prefabs/Effects/explosions/Explosion 15"), new Vector3(camTruck.transform.localPosition.x, camTruck.transform.localPosition.y, camTruck.transform.localPosition.z - 2), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        Instantiate(Resources.Load("prefabs/Effects/explosions/Explosion 15"), new Vector3(camTruck.transform.localPosition.x, camTruck.transform.localPosition.y, camTruck.transform.localPosition.z - 2), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        Instantiate(Resources.Load("prefabs/Effects/explosions/Explosion 15"), new Vector3(camTruck.transform.localPosition.x, camTruck.transform.localPosition.y, camTruck.transform.localPosition.z - 2), Quaternion.identity);
        story_0.blnStop = true;
        // Sets the global listener volume to 0.2 while the end screen fades to full alpha over 1
        // s, and the 2 s wait lets the fade finish.
        AudioListener.volume = .2f;
        iTween.FadeTo(goEndScreen, iTween.Hash("alpha", 1, "time", 1.0f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(2.0f);
        // Same exit as the skip tap: the loading camera goes on and isLoading stops OnGUI before
        // MainMenu loads.
        GameObject.Find("loading_cam").GetComponent<Camera>().enabled = true;
        isLoading = true;
        Application.LoadLevel("MainMenu");
    }
    void FixedUpdate() {
    }
    void MuzzleFlash() {
        if (!muzzleFlash.enabled) {
            muzzleFlash.enabled = true;
        }
        else {
            muzzleFlash.enabled = false;
        }
    }
}
