using UnityEngine;

/// <summary>
/// Spins its object while enabled; DamageReceiver enables it when the object detonates.
/// </summary>
public class RotateObject : MonoBehaviour {

	// Degrees per second about each axis.
	public Vector3 rotationSpeed = new Vector3(90, 180, 0);

	void Update () {
		transform.Rotate(rotationSpeed * Time.deltaTime);
	}
}
