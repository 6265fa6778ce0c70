/*
 * Sets the scene's skybox, road set and ground material for the level chosen in MainMenuUI. When
 * the player truck passes through a trigger tagged tagBridgeStart, it swaps in the next
 * environment. Start caches the four ground objects before setLevel, which needs them, and starts
 * rain or snow for the first two levels. Entering the trigger hides the current roads' children,
 * starts the truck's water effect, and picks the next ground, roads and weather from the current
 * ground material's name. Leaving it stops the water effect, sets the shared status flag to 0 and
 * disables the trigger collider.
 */
using UnityEngine;

public class ChangeRoadEnv : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and readable from anywhere. It starts at 1 and is set to 0 when the
    /// truck leaves the bridge trigger; nothing here sets it back to 1.
    /// </summary>
    public static int statusChangeEnv = 1;
    public Material matSkyLevel1;
    public Material matSkyLevel2;
    public Material matSkyLevel3;
    public Material matSkyLevel4;
    public Material matGroundJungle;
    public Material matGroundSnow;
    public Material matGroundDry;

    /// <summary>
    /// Road roots for the current environment. setLevel fills them, and OnTriggerEnter replaces
    /// them with the next environment's roots after hiding the old children. goRoad3 only ever has
    /// its renderer enabled.
    /// </summary>
    GameObject goRoad;
    GameObject goRoad1;
    GameObject goRoad2;
    GameObject goRoad3;
    GameObject goGround;
    GameObject goGround1;
    GameObject goGround2;
    GameObject goGround3;
    string[] strGround;
    Color fogColor;
    Color effectColor;
    Color effectSpecColor;
    Color effectEmissionColor;

    GameObject goTestRoad;
    public GameObject rain;
    public GameObject snow;

	// Use this for initialization
	void Start () {
        // These lookups must run before setLevel, which assigns materials to all four grounds.
        // GameObject.Find returns null for a missing or inactive object, and that assignment would
        // then throw.
        goGround = GameObject.Find("ground");
        goGround1 = GameObject.Find("ground1");
        goGround2 = GameObject.Find("ground2");
        goGround3 = GameObject.Find("ground3");

        setLevel();
        // The trigger starts disabled, so OnTriggerEnter and OnTriggerExit fire only after another
        // script enables this collider.
        transform.GetComponent<Collider>().enabled = false;

        // Level 1 starts with rain and level 2 with snow; the other levels start with neither.
        if(MainMenuUI.gamelevel == MainMenuUI.GameLevel.Level1_Mafia)
        {
            rain.GetComponent<ParticleEmitter>().emit = true;
        }
        else if (MainMenuUI.gamelevel == MainMenuUI.GameLevel.Level2_Mobster)
        {
            snow.GetComponent<ParticleEmitter>().emit = true;
        }
	}

    // Update is called once per frame
    void Update()
    {
             
    }

    /// <summary>
    /// Acts only when an object named playertruck enters and this object is tagged tagBridgeStart,
    /// so other colliders do nothing.
    /// </summary>
    void OnTriggerEnter(Collider collision)
    {
        Transform collidedTransform = collision.gameObject.transform;
        if (collidedTransform.name == "playertruck" && this.gameObject.tag == "tagBridgeStart")
        {
            // Reading renderer.material gives an instance material, which Unity names with an "
            // (Instance)" suffix. Splitting on spaces keeps the first word, e.g. "snowground
            // (Instance)" gives "snowground", which selects the case below.
            strGround = goGround.GetComponent<Renderer>().material.name.Split(' ');
            // Deactivating recursively and then reactivating only the roots leaves each root
            // active with all its children hidden.
            goRoad.SetActiveRecursively(false);
            goRoad1.SetActiveRecursively(false);
            goRoad2.SetActiveRecursively(false);

            goRoad.active = true;
            goRoad1.active = true;
            goRoad2.active = true;

            GameObject water = GameObject.Find("playertruck/body/FX_Water");
            water.GetComponent<ParticleEmitter>().emit = true;

            // Each case moves one step along the cycle snow, dry, jungle. Grass becomes snow with
            // Level2 roads, snow becomes dry with Level3 roads, and dry becomes jungle with Level1
            // roads. A name matching no case leaves the old roads hidden and shows nothing new.
            switch (strGround[0])
            {
                case "grassground":
                    rain.GetComponent<ParticleEmitter>().emit = false;
                    snow.GetComponent<ParticleEmitter>().emit = true;
                    // The chained assignment evaluates right to left, so all four grounds get the
                    // same material.
                    goGround.GetComponent<Renderer>().material = goGround3.GetComponent<Renderer>().material = goGround2.GetComponent<Renderer>().material = goGround1.GetComponent<Renderer>().material = matGroundSnow;
                    goRoad = GameObject.Find("track_jungle/Level2");
                    goRoad1 = GameObject.Find("track_jungle1/Level2");
                    goRoad2 = GameObject.Find("track_jungle2/Level2");

                    goRoad.SetActiveRecursively(true);
                    goRoad1.SetActiveRecursively(true);
                    goRoad2.SetActiveRecursively(true);
                    break;
                case "snowground":
                    snow.GetComponent<ParticleEmitter>().emit = false;
                    goGround.GetComponent<Renderer>().material = goGround3.GetComponent<Renderer>().material = goGround2.GetComponent<Renderer>().material = goGround1.GetComponent<Renderer>().material = matGroundDry;
                    goRoad = GameObject.Find("track_jungle/Level3");
                    goRoad1 = GameObject.Find("track_jungle1/Level3");
                    goRoad2 = GameObject.Find("track_jungle2/Level3");

                    goRoad.SetActiveRecursively(true);
                    goRoad1.SetActiveRecursively(true);
                    goRoad2.SetActiveRecursively(true);
                    break;
                case "dryground":
                    rain.GetComponent<ParticleEmitter>().emit = true;
                    goGround.GetComponent<Renderer>().material = goGround3.GetComponent<Renderer>().material = goGround2.GetComponent<Renderer>().material = goGround1.GetComponent<Renderer>().material = matGroundJungle;
                    goRoad = GameObject.Find("track_jungle/Level1");
                    goRoad1 = GameObject.Find("track_jungle1/Level1");
                    goRoad2 = GameObject.Find("track_jungle2/Level1");

                    goRoad.SetActiveRecursively(true);
                    goRoad1.SetActiveRecursively(true);
                    goRoad2.SetActiveRecursively(true);
                    break;
            }

        }
    }
    /// <summary>
    /// Uses the same name and tag check as OnTriggerEnter. Disabling the collider means one
    /// crossing swaps the environment once, until something enables the collider again.
    /// </summary>
    void OnTriggerExit(Collider collision)
    {
        if(collision.gameObject.name == "playertruck" && this.gameObject.tag=="tagBridgeStart")
        {
            GameObject water = GameObject.Find("playertruck/body/FX_Water");
            water.GetComponent<ParticleEmitter>().emit = false;
            strGround = goGround.GetComponent<Renderer>().material.name.Split(' ');

            statusChangeEnv = 0;
            this.gameObject.GetComponent<Collider>().enabled = false;
        }
    }

    /// <summary>
    /// Level 4 reuses the Level1 roads and the jungle ground, with its own skybox. A gamelevel
    /// value matching no case leaves goRoad through goRoad3 unset, and the calls after the switch
    /// then throw.
    /// </summary>
    void setLevel()
    {
        switch (MainMenuUI.gamelevel)
        {
            case MainMenuUI.GameLevel.Level1_Mafia:
                RenderSettings.skybox = matSkyLevel1;
                goRoad = GameObject.Find("track_jungle/Level1");
                goRoad1 = GameObject.Find("track_jungle1/Level1");
                goRoad2 = GameObject.Find("track_jungle2/Level1");
                goRoad3 = GameObject.Find("track_jungle3/0/Level1/road");

                goGround.GetComponent<Renderer>().material = goGround3.GetComponent<Renderer>().material = goGround2.GetComponent<Renderer>().material = goGround1.GetComponent<Renderer>().material = matGroundJungle;
               
                break;
            case MainMenuUI.GameLevel.Level2_Mobster:
                RenderSettings.skybox = matSkyLevel2;
                goRoad = GameObject.Find("track_jungle/Level2");
                goRoad1 = GameObject.Find("track_jungle1/Level2");
                goRoad2 = GameObject.Find("track_jungle2/Level2");
                goRoad3 = GameObject.Find("track_jungle3/0/Level2/road");

                goGround.GetComponent<Renderer>().material = goGround3.GetComponent<Renderer>().material = goGround2.GetComponent<Renderer>().material = goGround1.GetComponent<Renderer>().material = matGroundSnow;

                break;
            case MainMenuUI.GameLevel.Level3_Bandit:
                RenderSettings.skybox = matSkyLevel3;
                goRoad = GameObject.Find("track_jungle/Level3");
                goRoad1 = GameObject.Find("track_jungle1/Level3");
                goRoad2 = GameObject.Find("track_jungle2/Level3");
                goRoad3 = GameObject.Find("track_jungle3/0/Level3/road");

                goGround.GetComponent<Renderer>().material = goGround3.GetComponent<Renderer>().material = goGround2.GetComponent<Renderer>().material = goGround1.GetComponent<Renderer>().material = matGroundDry;
                
                break;
            case MainMenuUI.GameLevel.Level4_Robber:
                RenderSettings.skybox = matSkyLevel4;

                goRoad = GameObject.Find("track_jungle/Level1");
                goRoad1 = GameObject.Find("track_jungle1/Level1");
                goRoad2 = GameObject.Find("track_jungle2/Level1");
                goRoad3 = GameObject.Find("track_jungle3/0/Level1/road");

                goGround.GetComponent<Renderer>().material = goGround3.GetComponent<Renderer>().material = goGround2.GetComponent<Renderer>().material = goGround1.GetComponent<Renderer>().material = matGroundJungle;

                break;
        }

        goRoad.SetActiveRecursively(true);
        goRoad1.SetActiveRecursively(true);
        goRoad2.SetActiveRecursively(true);
        goRoad3.GetComponent<Renderer>().enabled = true;
    }
}
