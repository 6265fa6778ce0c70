/*
 * Spawns pickups, obstacles and enemies and recycles road patches for a continuous track. Awake
 * fills GameObjectPools from the children of named scene containers. Start picks the enemy and
 * obstacle pools by MainMenuUI.gamelevel and the ammo prefab names by the selected truck, then
 * schedules the spawners with InvokeRepeating. Each spawner places its item a fixed distance below
 * the camera's z and returns early while paused or after game over. Update moves each patch that
 * is 300 units past the camera to z = -Addroad. It also swaps trackPatch[3]'s ground and roads
 * when runDistance crosses each multiple of 5000.
 */
using UnityEngine;
using System;

public class createtrack : MonoBehaviour {

	private string[] weaponsCollectibles;
	public GameObject[] trackPatch;
	/// <summary>
	/// Negated z for the next recycled patch. It starts at 2080 and grows by 520 per move, so the
	/// first recycle lands at -2080 and the next at -2600.
	/// </summary>
	private int Addroad = 2080;
	private int AddEnvObjectDist = 100;
	/// <summary>
	/// These distances are subtracted from the camera's z when placing items: obstacles and enemies
	/// at -800, cash at -510, power items at -710 and ammo at -1500.
	/// </summary>
	private int AddObstaclesDist = 800;
	private int AddPointsCollectDist = 510;
	private int AddPowerCollectDist = 710;

	private int AddWeaponsCollectDist = 1500;

	private int noOfRoadPatch=3;
	
	private int countObstacles;
	private int addTrafficVehicleInterval; 
	
	private int trafficVehicleLoopMin;
	private int trafficVehicleLoopMax;

	private int addCollectibleInterval;

	private int nextCar;
	private int countTrafficCars; 
	private int distBetCarMin;
	private int distBetCarMax;
	
	private float roadBoundary;
	private float trackYPos;
	
	/// <summary>
	/// Static counters that Start resets on each scene load.
	/// </summary>
	public static int cntRoadPatch;
	public static int cntEnvObjects;
	public static int totalTrafficVehicles;
	
	private System.Random rnd = new System.Random();

	/// <summary>
	/// Ammo pickups appear only when the weapon's bulletsLeft drops below these values.
	/// </summary>
	private int addAmmoCollectiblePrimaryAfter = 30;
	private int addAmmoCollectibleSecondaryAfter = 10;
	
	private int lowDiffDist;
	private int midDiffDist;
	private int highDiffDist;

	/// <summary>
	/// cntDist is the next runDistance threshold and rises by changeDist each time it is crossed.
	/// changeEnvFlag stays set from that crossing until trackPatch[3] has been altered.
	/// </summary>
	private int changeDist = 5000;
	private int cntDist = 5000;
	private bool changeEnvFlag = false;
	private string strData = String.Empty;

	private GameObject Weapon_Primary;
	private GameObject Weapon_Secondary;


	protected GameObjectPool cashPool;
	protected GameObjectPool enemiesPool;
	protected GameObjectPool obstPool;
	protected GameObjectPool powerItemsPool;
	public GameObjectPool bulletPool;
	public GameObjectPool smallExpPool;
	public GameObjectPool shellPool;
	public GameObjectPool grenadesPool;
	public GameObjectPool missilesPool;
	public GameObjectPool rocketsPool;

	private GameObject[] arrCashItems;
	private GameObject[] arrPowerItems;
	public GameObject[] arrEnemies;
	public GameObject[] arrObstacles;
	
	public GameObject[] arrEnemiesLevel2;
	public GameObject[] arrObstaclesLevel2;
	public GameObject[] arrEnemiesLevel3;
	public GameObject[] arrObstaclesLevel3;
	public GameObject[] arrEnemiesLevel4;
	
	private GameObject[] arrBullets;
	private GameObject[] arrGrenades;
	private GameObject[] arrMissiles;
	private GameObject[] arrRockets;
	private GameObject[] arrSmallExp;
	private GameObject[] arrShell;
	
	private enum Difficulty {low, mid, high};
	private Difficulty currDifficulty;
	
	private int trackCount;
	public static string planePosition = null;
	
	/// <summary>
	/// While this is true, AddObstacles spawns nothing. Awake resets it, and Update sets it when an
	/// environment change begins.
	/// </summary>
	public static bool blnStopEnemy = false;
	
	/// <summary>
	/// Each named container must exist. GameObject.Find returns null otherwise, and getChilds then
	/// throws on the null.
	/// </summary>
	void Awake(){
		
		blnStopEnemy = false;
		
		arrCashItems = getChilds(GameObject.Find("_cashCollectibles"));
		arrPowerItems = getChilds(GameObject.Find("_powerItems"));
		arrBullets = getChilds(GameObject.Find("_bullets"));
		arrGrenades = getChilds(GameObject.Find("_grenades"));
		arrRockets = getChilds(GameObject.Find("_rockets"));
		arrMissiles = getChilds(GameObject.Find("_missiles"));
		arrSmallExp = getChilds(GameObject.Find("_explosions"));
		arrShell = getChilds(GameObject.Find("_bulletShell"));

		cashPool = new GameObjectPool(arrCashItems, true);

		bulletPool = new GameObjectPool(arrBullets, true);
		powerItemsPool = new GameObjectPool(arrPowerItems, true);
		smallExpPool = new GameObjectPool(arrSmallExp, true);
		shellPool = new GameObjectPool(arrShell, true);

		grenadesPool = new GameObjectPool(arrGrenades, true);
		rocketsPool =new GameObjectPool(arrRockets, true);
		missilesPool = new GameObjectPool(arrMissiles, true);

	}
	
	/// <summary>
	/// Collects only immediate children, in transform order. A container with no children gives an
	/// empty array.
	/// </summary>
	GameObject[] getChilds(GameObject objMain){
		
		GameObject[] objChilds = new  GameObject[objMain.transform.childCount];
		
		for(int i = 0; i < objMain.transform.childCount; i++){
			objChilds[i] = objMain.transform.GetChild(i).gameObject;
		}
		
		return objChilds;
		
	}

	
	void Start () {

		// Level 4 takes its obstacles from the level 3 obstacle array. A level not listed here
		// leaves both pools unassigned.
		switch(MainMenuUI.gamelevel){
			
			
		case MainMenuUI.GameLevel.Level1_Mafia:
			
			enemiesPool = new GameObjectPool(arrEnemies, true);
			obstPool = new GameObjectPool(arrObstacles, true);
			
			break;
			
		case MainMenuUI.GameLevel.Level2_Mobster:
			
			enemiesPool = new GameObjectPool(arrEnemiesLevel2, true);
			obstPool = new GameObjectPool(arrObstaclesLevel2, true);
			
			break;

		case MainMenuUI.GameLevel.Level3_Bandit:
			
			enemiesPool = new GameObjectPool(arrEnemiesLevel3, true);
			obstPool = new GameObjectPool(arrObstaclesLevel3, true);
			
			break;

		case MainMenuUI.GameLevel.Level4_Robber:
			
			enemiesPool = new GameObjectPool(arrEnemiesLevel4, true);
			obstPool = new GameObjectPool(arrObstaclesLevel3, true);
			
			break;
			
		}

		currDifficulty = Difficulty.low;
		
		Weapon_Primary = GameObject.Find("playertruck/Weapon_Primary");
		Weapon_Secondary = GameObject.Find("playertruck/Weapon_Secondary");
		
		cntRoadPatch  = 0;
		cntEnvObjects = 0;
		totalTrafficVehicles = 0;
		 
		// Entry 0 names the prefab under prefabs/power used by the primary ammo spawner and entry
		// 1 the one used by the secondary. Trucks 0 to 3 list only one name.
		switch((int)TruckSelection.selectedTruck){

		case 0:
		
			weaponsCollectibles = new string[]{"ammo_bullet_MG"};		
			break;

		case 1:
			weaponsCollectibles = new string[]{"ammo_bullet_TG"};		
			break;

		case 2:
			weaponsCollectibles = new string[]{"ammo_bullet_SG"};		
			break;

		case 3:
			weaponsCollectibles = new string[]{"ammo_bullet_TG"};		
			break;

		case 4:
			weaponsCollectibles = new string[]{"ammo_bullet_MG", "ammo_grenade"};		
			break;

		case 5:	
			weaponsCollectibles = new string[]{"ammo_bullet_MG", "ammo_rocket"};		
			break;

		case 6:		
			weaponsCollectibles = new string[]{"ammo_bullet_TG", "ammo_grenade"};		
			break;

		case 7:
			weaponsCollectibles = new string[]{"ammo_bullet_TG", "ammo_rocket"};		
			break;

		case 8:
			weaponsCollectibles = new string[]{"ammo_bullet_SG", "ammo_grenade"};		
			break;

		case 9:
			weaponsCollectibles = new string[]{"ammo_bullet_TG", "ammo_missile"};		
			break;

		case 10:
			weaponsCollectibles = new string[]{"ammo_bullet_SG", "ammo_rocket"};		
			break;

		case 11:
			weaponsCollectibles = new string[]{"ammo_bullet_SG", "ammo_missile"};		
			break;

		}
		
		// Pickups get a random x in [-6.5, 6.5].
		roadBoundary = 6.5f;

		// Each first call waits one full interval: cash every 2 s, obstacles every 5 s, primary
		// ammo every 17 s, power items every 20 s and secondary ammo every 25 s.
		InvokeRepeating("AddObstacles",5.0f, 5.0f);
		InvokeRepeating("AddPowerCollectibles",20.0f, 20.0f);
		InvokeRepeating("AddPointsCollectibles",2.0f, 2.0f);
		InvokeRepeating("AddWeaponsCollectiblePrimary",17.0f, 17.0f);	
		InvokeRepeating("AddWeaponsCollectibleSecondary",25.0f, 25.0f);
		

	}
	
	/// <summary>
	/// Restarts AddObstacles at once with a 5, 3.5 or 2.5 second interval. Cancelling first keeps
	/// two schedules from running together.
	/// </summary>
	void setDifficulty(string difficulty){
		
		switch(difficulty){
		
		case "low":
			print("low difficulty start");
			CancelInvoke("AddObstacles");
			InvokeRepeating("AddObstacles",0.0f, 5.0f);
			
			break;
			
		case "mid":
			print("mid difficulty start");
			CancelInvoke("AddObstacles");
			InvokeRepeating("AddObstacles",0.0f, 3.5f);
			
			break;
			
		case "high":
			print("high difficulty start");
			CancelInvoke("AddObstacles");
			InvokeRepeating("AddObstacles",0.0f, 2.5f);
			
			break;
			
		}
		
	}
	
	/// <summary>
	/// Each name switches to a different level (low to high, mid to low, high to mid). It then
	/// instantiates the marker prefab for the incoming name behind the camera by one of the
	/// distance fields.
	/// </summary>
	void ChangeDifficulty(string difficulty){
		
		switch(difficulty){
		
		case "low":
			
			setDifficulty("high");
			Instantiate(Resources.Load("prefabs/obstacles/lowdiff"), new Vector3(0, 0, Camera.main.transform.position.z - highDiffDist), Quaternion.identity);
			
			break;
			
		case "mid":
			
			setDifficulty("low");
			Instantiate(Resources.Load("prefabs/obstacles/middiff"), new Vector3(0, 0, Camera.main.transform.position.z - lowDiffDist), Quaternion.identity);
			
			break;
			
		case "high":
			
			setDifficulty("mid");
			Instantiate(Resources.Load("prefabs/obstacles/highdiff"), new Vector3(0, 0, Camera.main.transform.position.z - midDiffDist), Quaternion.identity);
			
			break;
			
		}
		
	}
	
	void Update() {

		if(carscript.isGameOver){
			
			// The primary and secondary ammo schedules are not cancelled here, but both return
			// early while isGameOver is true.
			CancelInvoke("AddObstacles");
			CancelInvoke("AddPowerCollectibles");
			CancelInvoke("AddPointsCollectibles");
			CancelInvoke("AddWeaponsCollectibles");
			return;
			
		}else if(carscript.isStartingScenario){
			
			return;

		}
		
		// trackCount walks through trackPatch and wraps to 0 in the else branch. That wrap costs
		// one frame in which no patch is checked.
		if(trackCount < trackPatch.Length) {

			strData = "change dist: " + cntDist  + "\n RunDist: " + carscript.runDistance + "\n cntChagneEnv: " + ChangeRoadEnv.statusChangeEnv;
			
			// With cntDist at 5000, a runDistance of 5001 sets the flag and raises cntDist to
			// 10000.
			if(carscript.runDistance > cntDist && !changeEnvFlag){
				cntDist+=changeDist;
				changeEnvFlag = true;
			}
			
			
		 		// The swap happens only when trackCount is 1; otherwise the flag stays set until
		 		// trackCount comes round to 1 again. trackPatch must have at least four entries.
		 		if(changeEnvFlag && trackCount==1){
					blnStopEnemy = true;
				}
				
				if(changeEnvFlag && trackCount ==1){
					// Hides patch 3's ground and all three road renderers, then shows its second
					// child and enables that child's collider.
					trackPatch[3].transform.Find("0/ground3").GetComponent<Renderer>().enabled = false;
					
					trackPatch[3].transform.Find("0/Level1/road").GetComponent<Renderer>().enabled = false;
					trackPatch[3].transform.Find("0/Level2/road").GetComponent<Renderer>().enabled = false;
					trackPatch[3].transform.Find("0/Level3/road").GetComponent<Renderer>().enabled = false;

					trackPatch[3].transform.GetChild(1).gameObject.SetActiveRecursively(true);
					trackPatch[3].transform.GetChild(1).gameObject.GetComponent<Collider>().enabled = true;
					changeEnvFlag = false;
				}
				
				// This runs on every frame until the check below recycles patch 3 when trackCount
				// reaches 3.
				if(trackPatch[3].transform.position.z >= Camera.main.transform.position.z + 300){
					
					// The second child's subtree is deactivated, but the child itself is switched
					// back on.
					trackPatch[3].transform.GetChild(1).gameObject.SetActiveRecursively(false);

					trackPatch[3].transform.GetChild(1).gameObject.active = true;
					trackPatch[3].transform.Find("0/ground3").GetComponent<Renderer>().enabled = true;
					
					// Instanced materials are named like "grassground (Instance)", so the first
					// space-separated word selects the road that matches the ground.
					string[] envName = trackPatch[3].transform.Find("0/ground3").GetComponent<Renderer>().material.name.Split(' ');
					
					switch(envName[0]){
						
					case "grassground":
						
						trackPatch[3].transform.Find("0/Level1/road").gameObject.active = true;
						trackPatch[3].transform.Find("0/Level1/road").GetComponent<Renderer>().enabled = true;
						break;
						
					case "snowground":
						
						trackPatch[3].transform.Find("0/Level2/road").gameObject.active = true;
						trackPatch[3].transform.Find("0/Level2/road").GetComponent<Renderer>().enabled = true;
						break;
						
					case "dryground":
						
						trackPatch[3].transform.Find("0/Level3/road").gameObject.active = true;
						trackPatch[3].transform.Find("0/Level3/road").GetComponent<Renderer>().enabled = true;
						break;
						
					}

					ChangeRoadEnv.statusChangeEnv = 1;
				}
			
			
			if (trackPatch[trackCount].transform.position.z >= Camera.main.transform.position.z + 300)
			{

				
				// The patch keeps trackYPos and x = 0, and only its z jumps to -Addroad.
				trackPatch[trackCount].transform.position = new Vector3(0f, trackYPos, -Addroad);
				trackCount++;

				Addroad += 520;
				++noOfRoadPatch;
			}
			
		} else {
			trackCount = 0;
		}
		

	}

	void OnGUI1() {
		GUI.Box(new Rect(0, 0, 150, 100), strData);
	}

	void setLevelDefaults( string level){
		
		// int.Parse throws if the dictionary value is null or not a whole number.
		trafficVehicleLoopMin = int.Parse(CommonFunctions.getGameDictionaryData(level+"_trafficecarloopmin"));
		
		trafficVehicleLoopMax = int.Parse(CommonFunctions.getGameDictionaryData(level+"_trafficecarloopmax"));
		
	}

	GameObject goPower;

	void AddEnemy(){
		
		if(carscript.blnPause || carscript.isGameOver){
			return;
		} 
		
		// Enemies spawn on the centre line x = 0, 800 units below the camera's z.
		enemiesPool.SpawnRandom(
					new Vector3(0,
					0, 
					Camera.main.transform.position.z - AddObstaclesDist), Quaternion.identity);

	}
	
	void AddPowerCollectibles(){
		
		if(carscript.blnPause || carscript.isGameOver){
			return;
		}
		
		// A power item spawns only when none of the jumbo, strom or hollow statuses is running.
		if(carscript.jumbostatus != carscript.JumboStatus.running && carscript.stromstatus != carscript.StromStatus.running && carscript.hollowstatus != carscript.HollowStatus.running){
			goPower = powerItemsPool.SpawnRandom(new Vector3(UnityEngine.Random.Range(-roadBoundary, roadBoundary), 0, Camera.main.transform.position.z - AddPowerCollectDist), Quaternion.identity);
		}
		
	}
	
	void AddWeaponsCollectiblePrimary(){
		
		if(carscript.blnPause || carscript.isGameOver){
			return;
		}
		
		// Example: with 29 primary bullets left, 29 < 30 spawns the primary ammo pickup.
		if(Weapon_Primary.GetComponent<MachineGun>().bulletsLeft < addAmmoCollectiblePrimaryAfter){
			Instantiate(Resources.Load("prefabs/power/"+weaponsCollectibles[0]), new Vector3(UnityEngine.Random.Range(-roadBoundary, roadBoundary), 0, Camera.main.transform.position.z - AddWeaponsCollectDist), Quaternion.identity);
		}
		
	}
	
	void AddWeaponsCollectibleSecondary(){
		
		if(carscript.blnPause || carscript.isGameOver){
			return;
		}
		
		// Checking Weapon_Secondary first avoids reading a component when that object was not
		// found in Start.
		if(Weapon_Secondary && Weapon_Secondary.GetComponent<MachineGun>().bulletsLeft < addAmmoCollectibleSecondaryAfter){
			Instantiate(Resources.Load("prefabs/power/"+weaponsCollectibles[1]), new Vector3(UnityEngine.Random.Range(-roadBoundary, roadBoundary), 0, Camera.main.transform.position.z - AddWeaponsCollectDist), Quaternion.identity);
		}
		
	}
	
	void AddWeaponsCollectibles(){
		
		if(carscript.blnPause || carscript.isGameOver){
			return;
		}
		
		
		// The integer Range excludes its upper bound, so any listed name can be picked and the
		// index never runs past the end.
		Instantiate(Resources.Load("prefabs/power/"+weaponsCollectibles[UnityEngine.Random.Range(0, weaponsCollectibles.Length)]), new Vector3(UnityEngine.Random.Range(-roadBoundary, roadBoundary), 0, Camera.main.transform.position.z - AddWeaponsCollectDist), Quaternion.identity);
		
	}
	
	void AddPointsCollectibles(){
		
		if(carscript.blnPause || carscript.isGameOver){
			return;
		}
		
		// Cash is also held back during the starting scenario.
		if(carscript.isStartingScenario){
			return;
		}
		
		
		cashPool.Spawn(new Vector3(UnityEngine.Random.Range(-roadBoundary, roadBoundary), 0, Camera.main.transform.position.z - AddPointsCollectDist), Quaternion.identity, true);
		
	}
	
	void AddObstacles(){
		
		if(carscript.blnPause || blnStopEnemy || carscript.isGameOver){
			return;
		} 
		
		// Calls cycle through obstacle, obstacle, enemy. At the 5 second interval, obstacles come
		// at 5 s and 10 s and an enemy at 15 s, after which the counter returns to 0.
		if(countObstacles == 2){
			
			AddEnemy();
			countObstacles = 0;
			
		} else {
			
			obstPool.SpawnRandom(new Vector3(0,
					0, 
					Camera.main.transform.position.z - AddObstaclesDist), Quaternion.identity);

			
			countObstacles++;
			
		}
		
	}
	
}
