/*
 * A public parameterless method lets a button event start the fade using inspector-set values.
 */
using UnityEngine;

public class DemoScript : MonoBehaviour {

	public string scene;

	public Color loadToColor = Color.white;


	public void GoFade () {
		
		//This uses the Initiate.Fade method to fade to loadToColor, then fade into the given scene
		//over the course of 1.0 seconds

		Initiate.Fade (scene, loadToColor, 1.0f);
		
	}
	
}
