using UnityEngine;

/// <summary>
/// Forwards storm damage to the object named "playertruck" by message.
/// </summary>
public class stormeffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void DecreasePlayerLife(int damage)
	{
		// Find runs on every call and throws if no object is named "playertruck".
		GameObject.Find("playertruck").SendMessage("DecreasePlayerLife",damage);
	}
}
