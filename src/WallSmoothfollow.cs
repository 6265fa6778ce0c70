/*
 * In every LateUpdate, places this object at the player truck's z minus 300 and keeps its own x
 * and y.
 */
using UnityEngine;

public class WallSmoothfollow : MonoBehaviour {

Transform mycontroller;
Transform trWall;

	// Use this for initialization
	void Start () {
		trWall = transform;
		mycontroller = GameObject.Find("playertruck").transform;	
	}
	
		
	void LateUpdate () {
		trWall.position = new Vector3(trWall.position.x,trWall.position.y,mycontroller.position.z  - 300);
	}
}
