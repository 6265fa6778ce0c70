/*
 * Places the main camera relative to the player truck every frame, in one of two fixed views, and
 * switches view when the btnCamera touch button is released.
 */
using UnityEngine;

public class Smoothfollow : MonoBehaviour {

public ObserverCollider camColliders;
public static Transform mycontroller;
float distance;
float camYPos;
public Material matGlowOn;
public Material matGlowOff;
Transform trCam;
public static int cam;
float i = 0.1f;
private Camera cam1;


// Use this for initialization
void Start () {
		cam1=GameObject.Find("Main Camera").GetComponent<Camera>();
		trCam = cam1.transform;
		distance = 10;
		camYPos = 7;
		mycontroller=GameObject.Find("playertruck").transform;
		// Button events drive only the view toggle; both handlers ignore input while the game is
		// over or paused.
		camColliders.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
		camColliders.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
		cam = 0;
}

	public void processButtonsDown(ObserverTouch source)
	{
		if(carscript.isGameOver  || carscript.blnPause)
			return;
		switch(source.TouchCollider.name)
		{
			case "btnCamera" : source.TouchCollider.GetComponent<Renderer>().material = matGlowOn;
							   break;
		}
		
		
	}

	public void processButtonsUp(ObserverTouch source)
	{
		if(carscript.isGameOver  || carscript.blnPause)
			return;
		switch(source.TouchCollider.name)
		{
			case "btnCamera" : 
							 source.TouchCollider.GetComponent<Renderer>().material = matGlowOff;
							   // Toggles cam between 0 and 1; going back to view 0 also restores
							   // distance 10 and height 7.
							   if(cam == 0)
								{
									distance = 3;
									cam =1;
								}
								else if(cam == 1)
								{
									distance = 10;
									cam=0;
									camYPos =7;
								}
							   break;
		}
	}

	void Update () {
		
		if(carscript.isGameOver)
			return;

		if ( cam == 0)
		{
			// View 0 sits at truck z plus distance and at height camYPos, yawed 180; x moves a
			// 2*deltaTime fraction of the way toward 0, about 3% per frame at 60 fps.
			trCam.position = new Vector3(Mathf.Lerp(transform.position.x,0, 2*Time.deltaTime),  camYPos,
										 mycontroller.position.z + distance);
			trCam.rotation = Quaternion.Euler(new Vector3(18,180,0));
		}
		else if( cam == 1)
		{
			trCam.position = new Vector3(Mathf.Lerp(trCam.position.x, -8, 2*Time.deltaTime),  8,
										 mycontroller.position.z + 15);
			trCam.rotation = Quaternion.Euler(new Vector3(18,150,0));
		}
}


}
