using UnityEngine;

/// <summary>
/// Singleton-style holder: Awake stores this instance in admanager_obj for static access.
/// </summary>
public class admanager : MonoBehaviour {

	public static admanager admanager_obj;
	// Use this for initialization
	void Awake () {
		Debug.Log("admanager Awake");
		admanager_obj = this;
	}
	void Start () {
		Debug.Log("admanager Start");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
