/*
 * Draws an on-screen Change button in the top-left corner; pressing it sets this object's material
 * colour, specular colour and emission to the dark greys and black prepared in Start.
 */
using UnityEngine;

public class test : MonoBehaviour {

Color effectColor;
Color effectSpecColor;
Color effectEmissionColor;
	// Use this for initialization
	void Start () {
		effectColor =  new Color(0.098f,0.098f,0.098f);
		effectSpecColor = new Color(0.196f,0.196f,0.196f);
		effectEmissionColor = new Color(0.000f,0.000f,0.000f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	 void  OnGUI () { 
		 if( GUI.Button(new Rect(0,0,100,100),"Change"))
		 {
			transform.GetComponent<Renderer>().material.SetColor("_Color", effectColor);
			transform.GetComponent<Renderer>().material.SetColor("_SpecColor",effectSpecColor); 
    		transform.GetComponent<Renderer>().material.SetColor("_Emission",effectEmissionColor); 
		 }
		
	}
}
