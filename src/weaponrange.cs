using UnityEngine;

/// <summary>
/// Trigger volume that makes msgObject's MachineGun start firing when the player truck enters.
/// </summary>
public class weaponrange : MonoBehaviour {
	public GameObject msgObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider collision) {
		if(collision.gameObject.name == "playertruck")
		{
			msgObject.GetComponent<MachineGun>().StartFiring();
		}
	}
}
