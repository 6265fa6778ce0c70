// The GamePlay scene built in code: the truck of TruckSelection.selectedTruck on the level of
// MainMenuUI.gamelevel, with the HUD, popups, pools, road patches, enemies and props the scripts look up.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// Builds the gameplay scene in a set order. Hud puts GameplayUI on "scriptObject" before
    /// createtrack is fetched from that same object. Road and Enemies then fill the createtrack
    /// they are handed. Every lookup goes through SceneKit, which finds an existing object or
    /// component before making one, so the same path can be named in several places.
    /// </summary>
    static class GamePlayScene
    {
        /// <summary>
        /// Each of these five names under GUI becomes a button with its own "icon" renderer in Hud,
        /// and also gets a transform field there.
        /// </summary>
        static readonly string[] FireButtons = { "btnBulletRight", "btnBulletLeft", "btnGrenadeLeft", "btnRocketLeft", "btnMissileLeft" };
        /// <summary>
        /// These keys do three jobs: they name each popup_X object, they name its close and price
        /// buttons, and they are the dictionary keys read back at the end of Hud. Renaming one
        /// breaks that lookup.
        /// </summary>
        static readonly string[] Ammos = { "bullets", "grenades", "rockets", "missiles" };
        /// <summary>
        /// Truck gives each of these an AudioSource on a child of a "sounds" root, so scripts can
        /// find them under "sounds/&lt;name&gt;".
        /// </summary>
        static readonly string[] Sounds =
        {
            "snd_bg1", "snd_bg2", "snd_bg3", "snd_btnclick", "snd_collect_ammo", "snd_collect_coin", "snd_collect_jumbo", "snd_collect_nitro",
            "snd_military_alarm", "snd_military_CoverMe", "snd_military_DoOrLeft", "snd_military_GetDown", "snd_military_GoGoGo",
            "snd_military_letsfight", "snd_military_TargetAngage", "snd_military_TheyEverywhere",
        };

        public static void Build()
        {
            // The selected truck's number builds a prefs key. Truck 3, for example, gives
            // "playertruck_3weapon2", with no separator before "weapon2".
            int truckNo = (int)TruckSelection.selectedTruck;
            // The second weapon is present unless the stored text is exactly "null"; any other
            // value, including an empty one, counts as present.
            bool secondWeapon = CommonFunctions.getGameDictionaryData("playertruck_" + truckNo + "weapon2") != "null";

            Cameras();
            Truck(secondWeapon);
            Hud();
            // createtrack goes on the same "scriptObject" that Hud has just given GameplayUI, so
            // both scripts share one object.
            var track = Get<createtrack>("scriptObject");
            Pools();
            Road(track);
            Enemies(track);
            Props();
            // This storm template is a loose object with only a renderer and the script; it is
            // registered under its resource path instead of being placed under a scene root.
            GameObject storm = Prefab("stormeffect");
            storm.AddComponent<stormeffect>();
            Resources.Register("prefabs/Effects/power/stormeffect", storm);
            // Six ammo templates are registered under "prefabs/power/". Pickup makes each one
            // tagged "tagAmmos", with a trigger box collider and a scale of 2.
            foreach (string ammo in new[] { "ammo_bullet_MG", "ammo_bullet_TG", "ammo_bullet_SG", "ammo_grenade", "ammo_rocket", "ammo_missile" })
                Resources.Register("prefabs/power/" + ammo, Pickup(Prefab(ammo), "tagAmmos"));
            // The three difficulty markers pass through Pickup like the ammo, but they stay
            // "Untagged".
            foreach (string marker in new[] { "lowdiff", "middiff", "highdiff" })
                Resources.Register("prefabs/obstacles/" + marker, Pickup(Prefab(marker), "Untagged"));
            // One difficulty marker already stands on the road ahead, as an instantiated one would.
            Pickup(Obj("lowdiff(Clone)", new Vector3(0, 0, -400)), "Untagged");
        }

        /// <summary>A template object for Resources, kept out of the scene.</summary>
        static GameObject Prefab(string name)
        {
            // The material takes the object's name. Pickup therefore finds a renderer already
            // present and leaves this material as it is.
            var go = new GameObject(name);
            go.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
            return go;
        }

        /// <summary>
        /// Pickup works on the object it is given and returns it, so it can wrap either a new
        /// template from Prefab or a scene object from Obj.
        /// </summary>
        static GameObject Pickup(GameObject go, string tag)
        {
            go.tag = tag;
            Get<BoxCollider>(go).isTrigger = true;
            // A MeshRenderer with its own-name material is added only to objects that have no
            // renderer yet. Objects from Prefab keep the material they already have.
            if (go.GetComponent<Renderer>() == null) Get<MeshRenderer>(go).sharedMaterial = Mat(go.name);
            go.transform.localScale = new Vector3(2, 2, 2);
            return go;
        }

        static void Cameras()
        {
            // Only this camera gets the "MainCamera" tag. The starting-scenario and death cameras
            // keep "Untagged".
            Camera main = Cam("Main Camera", true, "MainCamera");
            main.transform.position = new Vector3(0, 7, 10);
            var follow = Get<Smoothfollow>(main.gameObject);
            follow.matGlowOn = Mat("glow_on");
            follow.matGlowOff = Mat("glow_off");
            // This call already makes btnCamera a full button. Hud later only fetches its
            // ObserverCollider with Get rather than building it again.
            follow.camColliders = Button("GUI/btnCamera");
            Cam("startingscenario_cam").transform.position = new Vector3(10, 5, -20);
            // T creates "playertruck" if it is missing. Truck later gets the same root back from
            // Obj, so Cameras can run first.
            Get<ObjectLookAt>("startingscenario_cam").target = T("playertruck");
            Obj("startingscenario/BasicExplosion");
            // The fire renderer is set up enabled, and then the whole fire object is deactivated
            // on the next line.
            Rend("startingscenario/BasicExplosion/fire");
            Hide("startingscenario/BasicExplosion/fire");
        }

        static void Truck(bool secondWeapon)
        {
            GameObject truck = Obj("playertruck");
            // The truck is scaled by 5 and gets a collider, a rigidbody and carscript. carscript's
            // trPlayerTruck points back at the truck's own transform.
            truck.transform.localScale = new Vector3(5, 5, 5);
            Get<BoxCollider>(truck);
            Get<Rigidbody>(truck);
            var car = Get<carscript>(truck);
            car.trPlayerTruck = truck.transform;
            Rend("playertruck/body").sharedMaterial = Mat("truckbody");
            Get<ParticleEmitter>("playertruck/body/FX_Water");
            foreach (string wheel in new[] { "FL", "FR", "RL", "RR" }) Rend("playertruck/" + wheel).sharedMaterial = Mat("tyre");
            // The primary weapon always exists. The list ends up with one entry, or two when
            // secondWeapon is true, and that list becomes listOfWeapons in the same order.
            var weapons = new List<GameObject> { Obj("playertruck/Weapon_Primary", new Vector3(0, 0.2f, -0.6f)) };
            if (secondWeapon) weapons.Add(Obj("playertruck/Weapon_Secondary", new Vector3(0.3f, 0.2f, -0.6f)));
            foreach (GameObject w in weapons) Get<MachineGun>(w);
            // Only the secondary gun has its damage set here, to 5. The primary keeps MachineGun's
            // own default.
            if (secondWeapon) Get<MachineGun>("playertruck/Weapon_Secondary").damage = 5;
            car.listOfWeapons = weapons.ToArray();
            // Both death cameras are built disabled and untagged, ready for carscript to switch
            // them on.
            car.cameraShot = new[] { Cam("deathcam1", false).gameObject, Cam("deathcam2", false).gameObject };
            car.matHollowbody = Mat("hollowbody");
            car.matHollowtyre = Mat("hollowtyre");
            Rend("playerexplosion");
            Obj("power1");
            Rend("power1/storm");
            Get<Light>("Directional_light");
            // The flicker script is present but starts disabled, so the light stays steady until
            // something enables it.
            Get<lightflicker>("Directional_light").enabled = false;
            foreach (string s in Sounds) Sound("sounds/" + s);
        }

        static GameplayUI Hud()
        {
            // GameplayUI is fetched or added on "scriptObject", the object Build reads createtrack
            // from next.
            var ui = Get<GameplayUI>("scriptObject");
            Cam("GUI/camGUI");
            Text("GUI/textAmmos_right");
            Text("GUI/textAmmos_left");
            Text("GUI/top_right_dist/textDistance_val");
            Text("GUI/top_left_cash/textCash_val");
            Rend("GUI/top_center_lifebar/bar_green");
            // The loading renderer exists but starts switched off.
            Rend("loading", false);
            Text("achievement_box").transform.position = new Vector3(0, 24, 0);
            ui.matGlowOn = Mat("glow_on");
            ui.matGlowOff = Mat("glow_off");
            ui.matBtnWhite = Mat("btn_white");
            ui.matBtnBlack = Mat("btn_black");
            ui.matMGBullet = Mat("bullet_MG");
            ui.matTGBullet = Mat("bullet_TG");
            ui.matSGBullet = Mat("bullet_SG");

            // The list starts with btnCamera and btnPause. Every button made below is appended, so
            // allColliders ends with 39 entries: 2 + 5 fire + 2 reload + 2 game-over + 5 pause +
            // 4×5 ammo-popup + 2 in-app + 1 social.
            var buttons = new List<ObserverCollider> { Get<ObserverCollider>("GUI/btnCamera"), Button("GUI/btnPause") };
            foreach (string b in FireButtons)
            {
                buttons.Add(Button("GUI/" + b));
                Rend("GUI/" + b + "/icon");
            }
            ui.trPause = T("GUI/btnPause");
            ui.trCamerabtn = T("GUI/btnCamera");
            ui.trBulletRight = T("GUI/btnBulletRight");
            ui.trBulletLeft = T("GUI/btnBulletLeft");
            ui.trGrnadeLeft = T("GUI/btnGrenadeLeft");
            ui.trRocketLeft = T("GUI/btnRocketLeft");
            ui.trMissileLeft = T("GUI/btnMissileLeft");
            // The reload buttons wait out of view; their first child is what blinks.
            buttons.Add(Button("GUI/btnAddRightAmmo"));
            // The right reload button sits at local x 50 and the left one at x -50.
            Obj("GUI/btnAddRightAmmo", new Vector3(50, 0, 0));
            Rend("GUI/btnAddRightAmmo/blink");
            buttons.Add(Button("GUI/btnAddLeftAmmo"));
            Obj("GUI/btnAddLeftAmmo", new Vector3(-50, 0, 0));
            Rend("GUI/btnAddLeftAmmo/blink");
            Text("GUI/GameOver/distance/textDistance");
            Text("GUI/GameOver/cash/textCash");
            buttons.Add(Button("GUI/GameOver/btnMainMenuGameOver"));
            buttons.Add(Button("GUI/GameOver/btnRestartGameOver"));
            ui.goGameOver = Obj("GUI/GameOver");

            // The transparent background keeps its renderer off until a popup turns it on.
            Rend("Popup/_transperantBg", false);
            Obj("Popup/popup_pause", new Vector3(0, 50, 0));
            // Only these five pause buttons get the "tagButtonClickable" tag; every other HUD
            // button stays "Untagged".
            foreach (string b in new[] { "btnResume", "btnMainMenu", "btnRestart", "btnMusicOpen", "btnMusicDown" })
                buttons.Add(Button("Popup/popup_pause/" + b, "tagButtonClickable"));
            var popups = new Dictionary<string, GameObject>();
            foreach (string ammo in Ammos)
            {
                // Each ammo popup waits at local x 100, off to the side.
                popups[ammo] = Obj("Popup/popup_" + ammo, new Vector3(100, 0, 0));
                buttons.Add(Button("Popup/popup_" + ammo + "/btnClose_" + ammo));
                // Each popup gets four price buttons, such as
                // "Popup/popup_rockets/btn400_rockets", and each button's "face" child is tagged
                // "tagBtnColorChange".
                foreach (int price in new[] { 100, 200, 400, 500 })
                {
                    buttons.Add(Button("Popup/popup_" + ammo + "/btn" + price + "_" + ammo));
                    Rend("Popup/popup_" + ammo + "/btn" + price + "_" + ammo + "/face").gameObject.tag = "tagBtnColorChange";
                }
            }
            ui.goPopupbullets = popups["bullets"];
            ui.goPopupgrenades = popups["grenades"];
            ui.goPopuprockets = popups["rockets"];
            ui.goPopupmissiles = popups["missiles"];
            ui.goPopupInApp = Obj("Popup/popup_inapp", new Vector3(100, 0, 0));
            Text("Popup/popup_inapp/msg");
            Text("Popup/popup_inapp/title");
            buttons.Add(Button("Popup/popup_inapp/btnOk"));
            buttons.Add(Button("Popup/popup_inapp/btnCancel"));
            ui.goSocialPopup = Obj("Popup/popup_social", new Vector3(-100, 0, 0));
            Text("Popup/popup_social/msg");
            Text("Popup/popup_social/title");
            buttons.Add(Button("Popup/popup_social/btnSocialOk"));
            ui.allColliders = buttons.ToArray();
            return ui;
        }

        static void Pools()
        {
            // Items of a pool share their name, as copies of one prefab would.
            for (int i = 0; i < 6; i++) Pickup(Rename(Obj("_cashCollectibles/cash" + i), "cash"), "tagCash");
            // The three power items keep their own names and are tagged "tagPowers".
            foreach (string power in new[] { "power_strom", "power_hollow", "power_jumbo" }) Pickup(Obj("_powerItems/" + power), "tagPowers");
            // Six pools of five objects are made, each with a renderer. Each object is renamed to
            // the part of the path after the slash, so "_rockets/rocket3" becomes "rocket".
            foreach (string pool in new[] { "_bullets/bullet", "_grenades/grenade", "_rockets/rocket", "_missiles/missile", "_explosions/explosion", "_bulletShell/shell" })
                for (int i = 0; i < 5; i++) Rend(pool + i).gameObject.name = pool.Split('/')[1];
        }

        static GameObject Rename(GameObject go, string name) { go.name = name; return go; }

        static void Road(createtrack track)
        {
            string[] patches = { "track_jungle", "track_jungle1", "track_jungle2", "track_jungle3" };
            for (int i = 0; i < 4; i++)
            {
                // The four patches are placed 520 units apart along negative z: 0, -520, -1040 and
                // -1560.
                Obj(patches[i], new Vector3(0, 0, -520 * i));
                // Patches 0-2 hold their children directly, while patch 3 holds them under a child
                // named "0". Patch 3's ground is therefore "track_jungle3/0/ground3", and patch
                // 0's is plain "ground".
                string root = i < 3 ? patches[i] : patches[i] + "/0";
                Rend(root + "/ground" + (i == 0 ? "" : i.ToString())).sharedMaterial = Mat("grassground");
                // One set at a time: setLevel and each crossing switch the LevelK roads of patches 0-2
                // on and off, while patch 3's three roads stay active and only their renderers change.
                for (int level = 1; level <= 3; level++)
                {
                    Renderer road = Rend(root + "/Level" + level + "/road", i < 3);
                    // Each road gets the material of its level, so "track_jungle1/Level2/road"
                    // gets "road2".
                    road.sharedMaterial = Mat("road" + level);
                    road.gameObject.SetActive(i == 3);
                }
            }
            // track_jungle3's second child is the bridge that cycles the environment.
            GameObject bridge = Obj("track_jungle3/1", new Vector3(0, 0, -260));
            // The bridge is patch 3's child "1" at local z -260. Its trigger collider is scaled to
            // 20×10×40, and it is tagged so the truck can recognise it.
            bridge.tag = "tagBridgeStart";
            Get<BoxCollider>(bridge).isTrigger = true;
            bridge.transform.localScale = new Vector3(20, 10, 40);
            // At the bridge's far end the truck brings spawns back; it comes and goes with the bridge.
            GameObject startInstance = Obj("track_jungle3/1/startInstance", new Vector3(0, 0, -0.5f));
            Get<BoxCollider>(startInstance).isTrigger = true;
            // startInstance is a trigger at the bridge's end and is built inactive.
            startInstance.SetActive(false);
            // ChangeRoadEnv on the bridge gets four sky materials, three ground materials, and the
            // rain and snow objects, each with its own ParticleEmitter.
            var env = Get<ChangeRoadEnv>(bridge);
            env.matSkyLevel1 = Mat("sky1");
            env.matSkyLevel2 = Mat("sky2");
            env.matSkyLevel3 = Mat("sky3");
            env.matSkyLevel4 = Mat("sky4");
            env.matGroundJungle = Mat("grassground");
            env.matGroundSnow = Mat("snowground");
            env.matGroundDry = Mat("dryground");
            env.rain = Obj("weather/rain");
            env.snow = Obj("weather/snow");
            Get<ParticleEmitter>(env.rain);
            Get<ParticleEmitter>(env.snow);
            // Obj returns the four roots that already exist, in patch order 0 to 3, so trackPatch
            // matches their z order.
            track.trackPatch = patches.Select(p => Obj(p)).ToArray();
        }

        static void Enemies(createtrack track)
        {
            string[] shots = { "enemybullet", "enemygrenade", "enemyrocket", "enemymissile" };
            GameObject[][] levels = new GameObject[4][];
            for (int level = 0; level < 4; level++)
            {
                // One projectile template per level is registered under "prefabs/enemies/" and
                // becomes the projectile of both of that level's enemies.
                GameObject shot = Pickup(Prefab(shots[level]), "Untagged");
                Resources.Register("prefabs/enemies/" + shots[level], shot);
                // This builds paths "enemies/level1_0" through "enemies/level4_1". ToArray runs
                // the query straight away, while the loop variable still holds this pass's level.
                levels[level] = Enumerable.Range(0, 2).Select(i => Enemy("enemies/level" + (level + 1) + "_" + i, shot)).ToArray();
            }
            track.arrEnemies = levels[0];
            track.arrEnemiesLevel2 = levels[1];
            track.arrEnemiesLevel3 = levels[2];
            track.arrEnemiesLevel4 = levels[3];
            track.arrObstacles = Obstacles("obstacles/level1_");
            track.arrObstaclesLevel2 = Obstacles("obstacles/level2_");
            track.arrObstaclesLevel3 = Obstacles("obstacles/level3_");
            // Enemies and obstacles are pool items: hidden until a pool spawns them.
            foreach (string group in new[] { "enemies", "obstacles" })
                for (int i = 0; i < T(group).childCount; i++) T(group).GetChild(i).gameObject.SetActive(false);
        }

        static GameObject Enemy(string path, GameObject shot)
        {
            GameObject enemy = Obj(path);
            // Each enemy is scaled by 4 and gets its own renderer, collider, rigidbody and audio.
            // Its RotateObject starts disabled, and its DamageReceiver has 10 hit points and a 0.5
            // s detonation delay.
            enemy.transform.localScale = new Vector3(4, 4, 4);
            Rend(path);
            Get<BoxCollider>(enemy);
            Get<Rigidbody>(enemy);
            Get<AudioSource>(enemy);
            Get<RotateObject>(enemy).enabled = false;
            var receiver = Get<DamageReceiver>(enemy);
            receiver.hitPoints = 10;
            receiver.detonationDelay = 0.5f;
            Get<ParticleEmitter>(path + "/smoke");
            // The "gun" child fires the level's shared projectile at a fire rate of 1.
            var gun = Get<MachineGun>(path + "/gun");
            gun.projectile = shot;
            gun.fireRate = 1;
            // The "weaponrange" child is a 10×1×50 trigger. It passes its messages to the gun's
            // object, not to the enemy root.
            GameObject range = Obj(path + "/weaponrange");
            Get<BoxCollider>(range).isTrigger = true;
            range.transform.localScale = new Vector3(10, 1, 50);
            Get<weaponrange>(range).msgObject = gun.gameObject;
            return enemy;
        }

        static GameObject[] Obstacles(string prefix)
        {
            // Each prefix gives two obstacles, such as "obstacles/level2_0" and
            // "obstacles/level2_1". Each is scaled by 3 with a solid, non-trigger collider.
            return Enumerable.Range(0, 2).Select(i =>
            {
                GameObject go = Obj(prefix + i);
                Rend(prefix + i);
                Get<BoxCollider>(go);
                go.transform.localScale = new Vector3(3, 3, 3);
                return go;
            }).ToArray();
        }

        static void Props()
        {
            Get<WallSmoothfollow>("wall").transform.position = new Vector3(-10, 0, 300);
            Rend("trafficcar");
            Get<TrafficCar>("trafficcar").transform.position = new Vector3(-4, 0, -300);
            var chopper = Get<Chopper>("chopper");
            // The chopper waits at height 30 and z -600. Its trigger volume sits at z -500, so the
            // truck meets the trigger before reaching the chopper's spot.
            chopper.transform.position = new Vector3(0, 30, -600);
            chopper.chopperSound = Sound("chopper");
            // The chopper's camera starts disabled and is handed to Chopper as its first shot.
            chopper.firstShot = Cam("chopper_cam", false).gameObject;
            GameObject volume = Obj("chopper_trigger", new Vector3(0, 0, -500));
            Get<BoxCollider>(volume).isTrigger = true;
            // The trigger volume sends its messages to the chopper object.
            Get<startachopper>(volume).msgObject = chopper.gameObject;
            Get<ZoomInZoomOut>("halo");
            Rend("testbutton");
            Get<test>("testbutton");
        }
    }
}
