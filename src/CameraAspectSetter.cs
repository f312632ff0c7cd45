/*
 * Waits one frame, then grows the camera's orthographic size by 0.35 for each 0.1 of long-to-short
 * screen ratio above 1.5. Ratios below 1.5 leave the size unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Script to fit aspect ratio of the camera
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraAspectSetter : MonoBehaviour {

		// Use this for initialization
	IEnumerator Start () {
		
		yield return 0;
		
		if(this.GetComponent<Camera>().name.Equals("Camera-Gameplay")) 
			Constants.hasSetOrthosizeFor9x9 = false;
		
		float CurrentCameraAspect = 0f;		
		
		if(Screen.height > Screen.width)
			CurrentCameraAspect = ((float)Screen.height / (float)Screen.width);
		else
			CurrentCameraAspect = ((float)Screen.width / (float)Screen.height);
		
		if( CurrentCameraAspect >=  1.5f)
		{
			float aspectDiffrence = CurrentCameraAspect - 1.5f;
			float orthoDiffrence = aspectDiffrence*0.35f/.1f;
			// At ratio 1.6 the size becomes 5.35.
			this.GetComponent<Camera>().orthographicSize = 5f + orthoDiffrence;
		}
	
	}
	
}
