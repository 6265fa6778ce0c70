using UnityEngine;

/// <summary>
/// Trigger volume that sends "StartChopper" to msgObject when the player truck enters it.
/// </summary>
public class startachopper : MonoBehaviour {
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
			// No chopper is called while a storm is running.
			if(carscript.stromstatus == carscript.StromStatus.running)
				return;
			msgObject.SendMessage("StartChopper");
		}
	}
}
