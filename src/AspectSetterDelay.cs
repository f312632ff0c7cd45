/*
 * Waits briefly, then reads the screen's long-side-to-short-side ratio, which is at least 1 in
 * either orientation, and rescales this object's local scale and position from it. Ratios of 1.5
 * or more stretch y and barely x; smaller ratios stretch only x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Same as the Aspect Setter , but changes aspect after a delay
/// </summary>
public class AspectSetterDelay : MonoBehaviour {
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(.005f);
    	float CurrentCameraAspect = 0f;		
		
		if(Screen.height > Screen.width)
			CurrentCameraAspect = ((float)Screen.height / (float)Screen.width);
		else
			CurrentCameraAspect = ((float)Screen.width / (float)Screen.height);
	
		// At ratio 1.6, y grows by (5 + 0.35)/5 = 1.07 and x by 1.00276.
		if( CurrentCameraAspect >=  1.5f)
		{
			// laying out for 1.6f
			float yMultiplayer = (5f + ((0.35f*(CurrentCameraAspect - 1.5f))/0.1f) )/5;  // 5 is originall scale factor and 0.35 is the offseted scale factor;
	      float xMultiplayer = (1f + ((0.00276f*(CurrentCameraAspect - 1.5f))/0.1f) )/1;
	
			transform.localScale = new Vector3(transform.localScale.x * xMultiplayer,transform.localScale.y * yMultiplayer,transform.localScale.z);
			// Position takes the same factors, so the offset from the parent's origin scales along
			// with the size.
			transform.localPosition = new Vector3(transform.localPosition.x * xMultiplayer,transform.localPosition.y * yMultiplayer,transform.localPosition.z);
		}
		else
		{
			// At ratio 1.333 this gives 1.125, widening x only.
			float CurrentCameraAspectMultiplayer = 1.5f/CurrentCameraAspect;
			
			transform.localScale = new Vector3(transform.localScale.x * CurrentCameraAspectMultiplayer,transform.localScale.y,transform.localScale.z);
			transform.localPosition = new Vector3(transform.localPosition.x * CurrentCameraAspectMultiplayer,transform.localPosition.y,transform.localPosition.z);
		}
		
	
	}
}
