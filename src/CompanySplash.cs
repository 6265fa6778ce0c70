/*
 * Fades the splash image to full opacity over three seconds, then loads the scene named Splash.
 * Portrait autorotation is turned off in Awake, before the fade starts.
 */
using UnityEngine;
using System.Collections;

public class CompanySplash : MonoBehaviour {

    public Transform trSplashiPad;

	// Use this for initialization
	void Awake ()
    {
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }

    void Start()
    {
        // When the fade finishes, iTween calls done on this object, which loads the next scene.
        iTween.FadeTo(trSplashiPad.gameObject,
                          iTween.Hash("alpha", 1,
                                     "time", 3.0f,
                                     "easetype", iTween.EaseType.linear,
                                     "oncomplete", "done",
                                     "oncompletetarget", this.gameObject));
    }

    void done()
    {
        Application.LoadLevel("Splash"); 
    }
    
    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(2f);
        Application.LoadLevel("Splash");
    }

}
