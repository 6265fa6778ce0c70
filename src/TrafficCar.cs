using UnityEngine;

/// <summary>
/// Moves a traffic car toward negative local z at a fixed 60 units per second.
/// </summary>
public class TrafficCar : MonoBehaviour {
Transform vehicleTrans;
float fSpeedVehicle;
float translation;
float VehicleXPos;
	// Use this for initialization
	void Start () {
		
		fSpeedVehicle = 60;
		vehicleTrans = transform;
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(carscript.isGameOver)
			return;
		
		 
		// Scaling by deltaTime keeps the speed frame-rate independent; at 60 fps each frame moves
		// it 1 unit.
		translation = Time.deltaTime * fSpeedVehicle;
		vehicleTrans.Translate(0, 0, -translation);
	}
}
