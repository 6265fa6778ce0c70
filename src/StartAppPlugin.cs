using UnityEngine;

/// <summary>
/// Behaviour with an empty Start.
/// </summary>
public class StartAppPlugin : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}
}
