using UnityEngine;

/// <summary>
/// The story truck. While enabled and not stopped it turns the wheels as carscript's FixedUpdate
/// does; story_1 enables it and clears blnStop for the battle.
/// </summary>
public class story_0 : MonoBehaviour {

	public static bool blnStop = true;
	public Transform[] wheels;
	float fWheelSpeed = 50f;

	void FixedUpdate () {
		if(blnStop)
			return;
		foreach(Transform wheel in wheels)
			wheel.Rotate(-Vector3.forward * fWheelSpeed);
	}
}
