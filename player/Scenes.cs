// The scenes the scripts load, built in code: only the objects each scene's scripts look up, with the
// components they get from them and the inspector fields they read.
using System.Linq;
using UnityEngine;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// Each builder makes only the objects, components and inspector fields its scene's scripts
    /// use. SceneKit reuses what already exists, so a path named twice refers to one object.
    /// </summary>
    public static class Scenes
    {
        /// <summary>Builds the named scene (names compare without case); false when there is none.</summary>
        public static bool Build(string name)
        {
            // Names are lowercased first, so "GamePlay" and "gameplay" both match. An unknown name
            // builds nothing and returns false.
            switch (name.ToLowerInvariant())
            {
                case "companysplash": CompanySplash(); return true;
                // The video scene holds only the VideoPlay component on its own object.
                case "video": Get<VideoPlay>("VideoPlay"); return true;
                case "splash": Splash(); return true;
                case "mainmenu": MainMenu(); return true;
                case "truckselection": TruckSelectionScene(); return true;
                case "story": Story(); return true;
                case "gameplay": GamePlayScene.Build(); return true;
            }
            return false;
        }

        static void CompanySplash()
        {
            // Image starts the splash transparent, and CompanySplash gets its transform.
            Image("splash_company");
            Get<CompanySplash>("CompanySplash").trSplashiPad = T("splash_company");
        }

        static void Splash()
        {
            Cam("Main Camera", true, "MainCamera");
            var splash = Get<FadeSplash>("FadeSplash");
            foreach (string image in new[] { "splash_iPad", "splash_iPhone4", "splash_iPhone5" })
            {
                // Each of the three splash images starts transparent and then inactive.
                Image(image);
                Hide(image);
            }
            splash.trSplashiPad = T("splash_iPad");
            splash.trSplashiPhone4 = T("splash_iPhone4");
            splash.trSplashiPhone5 = T("splash_iPhone5");
        }

        /// <summary>
        /// These eleven become buttons under MainMenu, all tagged "tagButtonClickable".
        /// </summary>
        static readonly string[] MenuButtons =
        {
            "boxStats", "btnInfo", "btnPlayStory", "btnSound", "btnSoundMute", "btnGamecenter", "btnLeaderboard", "btnpravicy", "store0", "store1", "store2",
        };

        /// <summary>
        /// These eight ammo packs become store buttons tagged "tagBtnColorChange", each with a
        /// "face" renderer.
        /// </summary>
        static readonly string[] AmmoPacks =
        {
            "btn_bullets", "btn_grenades", "btn_rockets", "btn_missiles", "btn_bullets_grenades", "btn_bullets_rockets", "btn_bullets_missile", "btn_allAmmos",
        };

        static void MainMenu()
        {
            var menu = Get<MainMenuUI>("MainMenuUI");
            Get<admanager>("admanager");
            Get<StartAppPlugin>("StartAppPlugin");
            Sound("bgmusic");
            Sound("sounds/buttonclick");
            Sound("sounds/swipe");
            Rend("loading", false);
            Text("achievement_box").transform.position = new Vector3(0, 7, 0);

            menu.camMain = Cam("Main Camera", true, "MainCamera");
            menu.camSelection = Cam("camSelection");
            // The selection camera draws only the middle half of the screen, from 0.25 to 0.75 in
            // height.
            menu.camSelection.rect = new Rect(0, 0.25f, 1, 0.5f);
            menu.camSelection.transform.position = new Vector3(0, 0, -10);
            menu.camStore = Cam("camStore");
            menu.camStore.orthographicSize = 10;
            // The store camera sits at x 100, the same x as vStoreUI_Top and the trucks page.
            menu.camStore.transform.position = new Vector3(100, 0, -10);

            // The level strip: six boxes with their paging dots, materials of their own for the selected dot.
            menu.tLevel = Enumerable.Range(1, 6).Select(i => Button("MainMenu/LevelSelection/Level_box" + i).transform).ToArray();
            menu.tLevelPaging = Enumerable.Range(1, 6).Select(i => Rend("MainMenu/paging/dot" + i).transform).ToArray();
            menu.tMatPaging = Enumerable.Range(1, 6).Select(i => Mat("paging" + i)).ToArray();
            menu.matWhite = Mat("white");
            menu.matGlowOn = Mat("glow_on");
            menu.matGlowOff = Mat("glow_off");
            menu.matBtnWhite = Mat("btn_white");
            menu.matBtnBlack = Mat("btn_black");

            // all collects 25 observers: 11 menu buttons, btnMoreGames, 6 level boxes, 4 popup
            // buttons and 3 store tabs.
            var all = MenuButtons.Select(b => Button("MainMenu/" + b, "tagButtonClickable")).ToList();
            menu.trSound = T("MainMenu/btnSound");
            menu.trSoundMute = T("MainMenu/btnSoundMute");
            menu.adBtn = Obj("MainMenu/btnMoreGames");
            all.Add(Button("MainMenu/btnMoreGames"));
            // btnMoreGames is fully built as a button and then hidden, so it is in allColliders
            // while inactive.
            Hide("MainMenu/btnMoreGames");
            menu.adNum = Text("MainMenu/adNum");
            all.AddRange(menu.tLevel.Select(t => t.GetComponent<ObserverCollider>()));
            menu.OPPO = Obj("OPPO");
            Text("bottom_box/icon_cash/lbl_TotalCash");

            var stores = new GameObject[3];
            var stats = new GameObject[6];
            for (int i = 0; i < 3; i++) stores[i] = Obj("MainMenu/storebox" + (i + 1));
            for (int i = 0; i < 6; i++) stats[i] = Obj("MainMenu/statsbox" + (i + 1));
            menu.goStorebox1 = stores[0]; menu.goStorebox2 = stores[1]; menu.goStorebox3 = stores[2];
            menu.goStatsbox1 = stats[0]; menu.goStatsbox2 = stats[1]; menu.goStatsbox3 = stats[2];
            menu.goStatsbox4 = stats[3]; menu.goStatsbox5 = stats[4]; menu.goStatsbox6 = stats[5];

            // Popups wait out of view; the transparent background is off until one opens.
            Rend("Popup/_transperantBg", false);
            menu.goCreditPopup = Obj("Popup/popup_credit", new Vector3(-30, 0, 0));
            all.Add(Button("Popup/popup_credit/btnCreditClose"));
            menu.goStatsPopup = Obj("Popup/popup_stats", new Vector3(-30, 0, 0));
            all.Add(Button("Popup/popup_stats/btnStatsClose"));
            menu.statTitles = Text("Popup/popup_stats/titles", "Trucks Unlocked\nEnemies Destroyed\nLongest Fight\nTotal Fights\nTotal Earning\nTotal Expense");
            menu.statValues = Text("Popup/popup_stats/values");
            menu.statTrucksUnlocked = Text("MainMenu/statsbox1/value");
            menu.statEnemiesDestroyed = Text("MainMenu/statsbox2/value");
            menu.statLongestFight = Text("MainMenu/statsbox3/value");
            menu.statTotalFights = Text("MainMenu/statsbox4/value");
            menu.statTotalEarning = Text("MainMenu/statsbox5/value");
            menu.statTotalExpense = Text("MainMenu/statsbox6/value");
            menu.goStartMessagePopup = Obj("Popup/popup_startmessage", new Vector3(0, 25, 0));
            all.Add(Button("Popup/popup_startmessage/btnOkStartMessage"));
            menu.goSocialPopup = Obj("Popup/popup_social", new Vector3(-100, 0, 0));
            Text("Popup/popup_social/msg");
            Text("Popup/popup_social/title");
            all.Add(Button("Popup/popup_social/btnSocialOk"));
            // The in-app popup is a root object, not under "Popup". Its buttons go into the store
            // list rather than into all.
            menu.goInAppPopup = Obj("popup_inapp", new Vector3(-30, 0, 0));
            Text("popup_inapp/msg");
            Text("popup_inapp/title");
            var store = new System.Collections.Generic.List<ObserverCollider> { Button("popup_inapp/btnOk"), Button("popup_inapp/btnCancel") };

            // The store: its frame with the tabs and the back button, and the three pages.
            menu.mainStoreObj = Obj("StoreUI");
            menu.btnBack = Obj("StoreUI/btnBackStore");
            store.Add(Button("StoreUI/btnBackStore"));
            // The store tabs join all, while the back button joins storeColliders.
            foreach (string tab in new[] { "0_btn_Cash", "1_btn_Ammos", "2_btn_Trucks" }) all.Add(Button("StoreUI/" + tab));
            menu.trCash_lbl = Rend("StoreUI/lbl_cash").transform;
            menu.trAmmos_lbl = Rend("StoreUI/lbl_ammos").transform;
            menu.trTrucks_lbl = Rend("StoreUI/lbl_trucks").transform;
            menu.tmTotalCashValue_atStore = Text("StoreUI/lbl_TotalCash");
            menu.goStore = Obj("Store");
            menu.goStoreCash = Obj("Store/1_Cash");
            menu.goStoreAmmo = Obj("Store/2_Ammos");
            menu.goStoreTrucks = Obj("Store/3_Trucks", new Vector3(100, 0, 0));
            foreach (string cash in new[] { "btn1", "btn2", "btn3", "btn4", "btn5", "btn6", "btn7", "btn_removeads", "btn_restore" })
                store.Add(Button("Store/1_Cash/" + cash));
            foreach (string pack in AmmoPacks)
            {
                store.Add(Button("Store/2_Ammos/" + pack, "tagBtnColorChange"));
                Rend("Store/2_Ammos/" + pack + "/face");
            }
            menu.goStoreBg = Obj("Store/3_Trucks/bg", new Vector3(0, 0, 1));
            menu.goStoreBg.transform.localScale = new Vector3(34, 19, 1);
            // Six boxes hold two trucks each, and the truck index runs across the boxes. Box 2,
            // for example, holds Truck_4 at x -0.25 and Truck_5 at x 0.25.
            for (int box = 0, truck = 0; box < 6; box++)
            {
                // Box n sits at y -5n, so box 0 is at 0 and box 5 is at -25. This matches the y of
                // vStoreUI_Top and vStoreUI_Btm.
                Obj("Store/3_Trucks/box_" + box, new Vector3(0, -5 * box, 0)).transform.localScale = new Vector3(16, 4, 1);
                for (int p = 0; p < 2; p++, truck++)
                {
                    string path = "Store/3_Trucks/box_" + box + "/Truck_" + truck;
                    Obj(path, new Vector3(p == 0 ? -0.25f : 0.25f, 0, 0));
                    Text(path + "/lbl_ammos1", "Ammo:");
                    Text(path + "/lbl_ammos2", "Ammo 2:");
                    store.Add(Button(path + "/btn_truck" + truck));
                    Text(path + "/btn_truck" + truck + "/lbl_price");
                    Rend(path + "/btn_truck" + truck + "/cash_icon");
                }
            }
            menu.trStoreUI = new[] { T("Store/3_Trucks/box_0"), T("Store/3_Trucks/box_5") };
            menu.vStoreUI_Top = new Vector3(100, 0, -10);
            menu.vStoreUI_Btm = new Vector3(100, -25, -10);
            // Store and StoreUI are hidden only after their children are built. Obj still finds
            // them while they are inactive.
            Hide("Store");
            Hide("StoreUI");

            menu.allColliders = all.ToArray();
            // storeColliders ends with 32 entries: 2 in-app, the back button, 9 cash, 8 ammo packs
            // and 12 trucks.
            menu.storeColliders = store.ToArray();
        }

        static void TruckSelectionScene()
        {
            var ts = Get<TruckSelection>("TruckSelectionUI");
            Cam("Main Camera", true, "MainCamera");
            Cam("camGUI");
            Sound("sounds/buttonclick");
            Sound("sounds/truckfall");
            Rend("loading", false);
            Text("achievement_box").transform.position = new Vector3(0, 30, 0);
            Rend("Popup/_transperantBg", false);
            ts.TiShiUI = Obj("TiShiUI");
            ts.matGlowOn = Mat("glow_on");
            ts.matGlowOff = Mat("glow_off");
            ts.matBtnWhite = Mat("btn_white");
            ts.matBtnBlack = Mat("btn_black");

            // The twelve trucks wait above the cylinder; the shown one drops onto it.
            for (int i = 0; i < 12; i++) Rend("TruckSelection/Cylinder/truck" + i).transform.position = new Vector3(0, 35, 70);
            // The array is left with twelve null slots.
            ts.trTrucks = new Transform[12];
            Rend("Locked_Sphere");
            ts.tmUnlockValue = Text("Locked_Sphere/lbl_price");

            // Together with the in-app and start-message buttons added below, allColliders ends
            // with nine entries.
            var buttons = new System.Collections.Generic.List<ObserverCollider>
            {
                Button("GUI/btnBack"), Button("GUI/btnNext"), Button("GUI/btnPrev"), Button("GUI/go/btnGo"), Button("GUI/btnFreeCash"),
                Button("Locked_Sphere/TapToUnlock"),
            };
            Rend("GUI/go");
            Rend("GUI/btnNext/glow");
            Rend("GUI/btnPrev/glow");
            ts.trNextbtn = T("GUI/btnNext");
            ts.trPreviousbtn = T("GUI/btnPrev");
            ts.trBackbtn = T("GUI/btnBack");
            ts.trGobtn = T("GUI/go/btnGo");
            ts.tmTruckName = Text("GUI/lbl_name");
            ts.tmResistance = Text("GUI/lbl_resistance");
            ts.tmWeapon1 = Text("GUI/lbl_weapon1");
            ts.tmWeapon2 = Text("GUI/lbl_weapon2");
            ts.tmAmmos1 = Text("GUI/lbl_ammos1");
            ts.tmAmmos2 = Text("GUI/lbl_ammos2");
            ts.tmTotalCash = Text("GUI/lbl_TotalCash");

            // The in-app popup waits at x -100 and the start message at y 100, both out of view.
            ts.goInAppPopup = Obj("popup_inapp", new Vector3(-100, 0, 0));
            Text("popup_inapp/msg");
            Text("popup_inapp/title");
            buttons.Add(Button("popup_inapp/btnOk"));
            buttons.Add(Button("popup_inapp/btnCancel"));
            ts.goStartMessagePopup = Obj("Popup/popup_startmessage", new Vector3(0, 100, 0));
            buttons.Add(Button("Popup/popup_startmessage/btnOkStartMessage"));
            ts.allColliders = buttons.ToArray();
        }

        static void Story()
        {
            Image("Story");
            // The white colour overrides the transparent start that Image gave, so "Story" starts
            // opaque while "end_screen" stays transparent.
            Get<MeshRenderer>("Story").sharedMaterial.color = Color.white;
            var story = Get<story_1>("Story");
            story.txtStyle = new GUIStyle();
            story.muzzleFlash = Rend("1_playertruck/turretgun/muzzle_flash");
            story.goEndScreen = Image("end_screen").gameObject;
            var truck = Get<story_0>("1_playertruck");
            // story_0 on the truck starts disabled, with its four wheel transforms in FL, FR, RL,
            // RR order.
            truck.enabled = false;
            truck.wheels = new[] { "FL", "FR", "RL", "RR" }.Select(w => T("1_playertruck/" + w)).ToArray();
            Text("1_playertruck/text_MT", "Hi, I am the Monster Truck...").transform.localPosition = new Vector3(1, 0, 0);
            Sound("1_playertruck/text_MT");
            Cam("1_playertruck/cam_truck");
            // The soldier's camera and text renderer start off. The loading camera below also
            // starts disabled.
            Cam("cam_soldier", false);
            Text("text_soldier").transform.localPosition = new Vector3(40, 0, 0);
            Get<MeshRenderer>("text_soldier").enabled = false;
            Sound("text_soldier");
            Sound("1_soldier");
            Cam("loading_cam", false);
        }
    }
}
