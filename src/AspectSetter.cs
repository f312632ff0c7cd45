using UnityEngine;

/// <summary>
/// This script adjusts the object to use camera on it to see all the objects on the camera
/// </summary>
public class AspectSetter : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
		float currentAspect = 0f;		
		
		if(Screen.height > Screen.width)
			currentAspect = ((float)Screen.height / (float)Screen.width);
		else
			currentAspect = ((float)Screen.width / (float)Screen.height);
		
		/// Keeping a constant aspect ratio of 1.5f
		
		if( currentAspect >=  1.5f)
		{
			// laying out for 1.6f
			float currentYMultiplyer = (5f + ((0.35f*(currentAspect - 1.5f))/0.1f) )/5;  // 5 is originall scale factor and 0.35 is the offseted scale factor;
	      	float currentXmultiplyer = (1f + ((0.00276f*(currentAspect - 1.5f))/0.1f) )/1;
	
			transform.localScale = new Vector3(transform.localScale.x * currentXmultiplyer,transform.localScale.y * currentYMultiplyer,transform.localScale.z);
			transform.localPosition = new Vector3(transform.localPosition.x * currentXmultiplyer,transform.localPosition.y * currentYMultiplyer,transform.localPosition.z);
		}
		else
		{
			float currentAspectMultiplayer = 1.5f/currentAspect;
			
			transform.localScale = new Vector3(transform.localScale.x * currentAspectMultiplayer,transform.localScale.y,transform.localScale.z);
			transform.localPosition = new Vector3(transform.localPosition.x * currentAspectMultiplayer,transform.localPosition.y,transform.localPosition.z);
		}
		
		
	}
	
}
