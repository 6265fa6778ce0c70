using UnityEngine;

public class ZoomInZoomOut : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Clamp of the constant 0.5 stays 0.5, so halo strength is held at 0.5 every frame.
		RenderSettings.haloStrength = Mathf.Clamp(0.5f, 0.2f, 0.7f);        
	}
}
