/*
 * Shows one of three splash objects chosen by the main camera's aspect ratio and fades it in.
 * Awake activates the object and Start fades that same object to full alpha over 2.5 seconds with
 * iTween. On completion, done saves a screenshot and loads MainMenu half a second later.
 */
using UnityEngine;
using System.Collections;

public class FadeSplash : MonoBehaviour {
	
	public Transform trSplashiPad;
	public Transform trSplashiPhone4;
	public Transform trSplashiPhone5;
	
	void Awake(){
		
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		// Aspect ratios up to 1.5 use the iPhone4 object and 1.6 to 1.7 use the iPhone5 object.
		// Everything else takes the iPad branch, including ratios between 1.5 and 1.6 and 16:9
		// (about 1.78).
		if(Camera.main.aspect <= 1.5f){
			
			trSplashiPhone4.gameObject.active = true;
			
		}else if(Camera.main.aspect >= 1.6f && Camera.main.aspect <= 1.7f){
			
			trSplashiPhone5.gameObject.active = true;
			
		}else{
			
			trSplashiPad.gameObject.active = true;
			
		}
		
	}
	
	void Start () {
		
		// Repeats the Awake test so the object that fades is the one that was activated.
		if(Camera.main.aspect <= 1.5f){
			
			iTween.FadeTo(trSplashiPhone4.gameObject, iTween.Hash("alpha", 1, "time", 2.5f, "easetype", iTween.EaseType.linear, "oncomplete", "done", "oncompletetarget", gameObject));
			
		}else if(Camera.main.aspect >= 1.6f && Camera.main.aspect <= 1.7f){
			
			iTween.FadeTo(trSplashiPhone5.gameObject, iTween.Hash("alpha", 1, "time", 2.5f, "easetype", iTween.EaseType.linear, "oncomplete", "done", "oncompletetarget", gameObject));	
			
		}else{
			
			iTween.FadeTo(trSplashiPad.gameObject, iTween.Hash("alpha", 1, "time", 2.5f, "easetype", iTween.EaseType.linear, "oncomplete", "done", "oncompletetarget", gameObject));	
			
		};
		
	}
	
	void done(){
		
		ScreenCapture.CaptureScreenshot("splash.png");
		StartCoroutine("LoadScene");
		
	}
	
	IEnumerator LoadScene(){
		
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("MainMenu");
		
	}

}
