using UnityEngine;

/// <summary>
/// Turns its object toward the target every frame while enabled; the intro camera looks at the
/// truck this way until carscript disables it.
/// </summary>
public class ObjectLookAt : MonoBehaviour {

	public Transform target;

	void LateUpdate () {
		if(target)
			transform.LookAt(target);
	}
}
