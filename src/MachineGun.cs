using UnityEngine;

/// <summary>
/// A gun. On the player truck (Weapon_Primary, Weapon_Secondary) GameplayUI's fire buttons send
/// Fire_Primary and Fire_Secondary; on an enemy, weaponrange calls StartFiring when the truck comes in
/// range.
/// </summary>
public class MachineGun : MonoBehaviour {

	public int bulletsLeft;
	public float damage = 1f;
	public float range = 500f;
	// Enemy guns only: seconds between shots, and the shot fired at the truck. Its name must be one
	// carscript's OnCollisionEnter reads (enemybullet, enemygrenade, enemyrocket, enemymissile).
	public float fireRate = 1f;
	public GameObject projectile;
	public float projectileSpeed = 100f;

	createtrack track;
	bool isFiring;

	/// <summary>
	/// The player's guns start with the saved count the HUD shows: the primary from "bullets", the
	/// secondary from the key of the selected truck's second weapon.
	/// </summary>
	void Start () {
		track = GameObject.Find("scriptObject").GetComponent<createtrack>();
		if(name == "Weapon_Primary")
			bulletsLeft = PlayerPrefs.GetInt("bullets");
		else if(name == "Weapon_Secondary")
			bulletsLeft = PlayerPrefs.GetInt(SecondaryAmmoKey());
	}

	static string SecondaryAmmoKey(){
		string weapon2 = CommonFunctions.getGameDictionaryData("playertruck_" + (int)TruckSelection.selectedTruck + "weapon2");
		switch(weapon2 == "null" ? weapon2 : weapon2.Substring(2, 2)){
			case "GL": return "grenades";
			case "RL": return "rockets";
			case "ML": return "missiles";
		}
		return weapon2;
	}

	void AddBullets(int count){
		bulletsLeft += count;
	}

	void Fire_Primary(){
		Fire(track.bulletPool, true);
	}

	void Fire_Secondary(){
		switch(SecondaryAmmoKey()){
			case "grenades": Fire(track.grenadesPool, false);
				break;
			case "rockets": Fire(track.rocketsPool, false);
				break;
			case "missiles": Fire(track.missilesPool, false);
				break;
		}
	}

	/// <summary>
	/// Takes one round, shows the shot from the weapon's pool, and damages what a ray along the
	/// truck's direction of travel (local -z) hits; then the HUD and the saved count follow.
	/// </summary>
	void Fire(GameObjectPool pool, bool withShell){
		if(bulletsLeft <= 0)
			return;
		bulletsLeft--;
		pool.Spawn(transform.position, transform.rotation, true);
		if(withShell)
			track.shellPool.Spawn(transform.position, transform.rotation, true);
		RaycastHit hit;
		if(Physics.Raycast(transform.position, transform.rotation * -Vector3.forward, out hit, range)){
			hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			track.smallExpPool.Spawn(hit.point, Quaternion.identity, true);
		}
		GameObject.Find("scriptObject").SendMessage("UpdateBulletCounter");
	}

	/// <summary>
	/// An enemy gun fires at the truck every fireRate seconds until the game is over.
	/// </summary>
	public void StartFiring(){
		if(isFiring)
			return;
		isFiring = true;
		InvokeRepeating("FireAtTruck", 0f, fireRate);
	}

	void FireAtTruck(){
		if(carscript.isGameOver){
			CancelInvoke("FireAtTruck");
			isFiring = false;
			return;
		}
		if(carscript.blnPause)
			return;
		Transform truck = GameObject.Find("playertruck").transform;
		GameObject shot = Instantiate(projectile, transform.position, Quaternion.identity) as GameObject;
		shot.name = projectile.name;
		Rigidbody body = shot.GetComponent<Rigidbody>();
		if(!body)
			body = shot.AddComponent<Rigidbody>();
		body.velocity = (truck.position - transform.position).normalized * projectileSpeed;
		Destroy(shot, 5f);
	}
}
