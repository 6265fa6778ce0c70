using UnityEngine;

/// <summary>
/// Flickers the Light on its object while enabled (carscript enables it for the storm) and puts the
/// intensity back as it was when disabled.
/// </summary>
public class lightflicker : MonoBehaviour {

	public float minIntensity = 0.2f;
	Light flickerLight;
	float baseIntensity;

	void OnEnable () {
		flickerLight = GetComponent<Light>();
		baseIntensity = flickerLight.intensity;
	}

	void Update () {
		flickerLight.intensity = Random.Range(minIntensity, 1f) * baseIntensity;
	}

	void OnDisable () {
		flickerLight.intensity = baseIntensity;
	}
}
