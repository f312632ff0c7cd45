/*
 * Animates a help popup onto the screen and keeps it sized and placed for the device orientation.
 * Start either fires the Animator's StartAnimation trigger or, when OverwriteAniamtions is set,
 * disables the Animator and scales the box up from zero with iTween. After 0.15 seconds it turns
 * on the renderers of the box and its direct children. OnEnable and OnDisable register the
 * orientation handler and set GameController's isHelpOnScreen.
 */
using UnityEngine;
using System.Collections;

public class helpBox : MonoBehaviour
{
	/// <summary>
	/// Scale used in portrait; in landscape, Start and OnOrientationChanged apply LandscapeScale
	/// instead when UpdateScale is set.
	/// </summary>
	[HideInInspector]
	public Vector3 OrigionalScale = Vector3.one;
	public Vector3 PortraitPosition = Vector3.zero;
	public Vector3 LandscapeScale = Vector3.one;
	public bool UpdateScale = true;
	public Vector3 LandScapePosition = Vector3.zero;
	/// <summary>
	/// In portrait with UpdatePosition set, true centres the box on x at the gameplay camera's
	/// local y, and false uses PortraitPosition; z is kept in both cases.
	/// </summary>
	public bool UpdateToCameraPosition = true;
	/// <summary>
	/// Clear this to leave isHelpOnScreen set when the box is disabled.
	/// </summary>
	public bool resetIsHelpOnScreen = true;

	public bool UpdatePosition;
	public bool OverwriteAniamtions;
	GameObject Ui;
	#region Monobehaviour Functions
	
	IEnumerator Start()
	{	
		Ui = GameObject.Find("GamePlayUI");
		// The popup sound plays only when an Animator is present.
		if(transform.GetComponent<Animator>())
		{
			if(!OverwriteAniamtions)
			{
				GetComponent<Animator>().SetTrigger("StartAnimation");
			}
			else
			{
				GetComponent<Animator>().enabled = false;
				Vector3 scaleToUpdate = OrigionalScale;
				if(UpdateScale && OrientationDetector.instance.currentOrientation == ScreenOrientation.Landscape)
					scaleToUpdate = LandscapeScale;
				transform.localScale = scaleToUpdate;
				
				// ScaleFrom animates from zero up to the scale just set, over 0.3 seconds with an
				// easeOutBack overshoot.
				iTween.ScaleFrom(gameObject, iTween.Hash("x",0,"y",0,"time",0.3f,"easeType",iTween.EaseType.easeOutBack));
			}
			
			if(GameController.instance.isSoundEnabled)
			{
				PopUpAudio.instance.PlayPopupSound(0.0f);
			}
		}
		yield return new WaitForSeconds(0.15f);
		// Only direct children are visited here, not deeper descendants.
		transform.GetComponent<Renderer>().enabled = true;
		foreach (Transform t in transform)
		{
			if(t.GetComponent<SpriteRenderer>())
			{
				t.GetComponent<SpriteRenderer>().enabled = true;
			}
			if(t.GetComponent<Renderer>() != null)
			{
				t.GetComponent<Renderer>().enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Sets the layer on the object and all its descendants, depth first; a null object is ignored.
	/// </summary>
	void SetLayerRecursively(GameObject gameObject, int layer)
    {
        if (gameObject != null)
       {
			gameObject.layer = layer;			
     		foreach (Transform child in gameObject.transform)
			{
            	SetLayerRecursively (child.gameObject, layer);
    		}
        }  
    }
	
	void OnEnable()
	{
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		if(Ui != null)
		{
		}
        else
        {
            Ui = GameObject.Find("GamePlayUI");
        }
        GameController.instance.isHelpOnScreen = true;
	}
	
	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
		if(resetIsHelpOnScreen)
		{
			GameController.instance.isHelpOnScreen = false;
		}
	}
	public void OnOrientationChanged(ScreenOrientation currentOrientation)
	{
		// Only boxes with OverwriteAniamtions follow orientation changes, and orientations other
		// than Portrait and Landscape change nothing.
		if(OverwriteAniamtions)
		{
			if(currentOrientation == ScreenOrientation.Portrait)
			{
				if(UpdateScale)
				{
					transform.localScale = OrigionalScale;
				}
				if(UpdatePosition)
				{
					if(UpdateToCameraPosition)
					{
						Camera boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
						transform.localPosition = new Vector3(0, boardCam.transform.localPosition.y, transform.localPosition.z);
					}
					else
					{
						transform.localPosition = new Vector3(PortraitPosition.x, PortraitPosition.y, transform.localPosition.z);
					}
				}
			}
			else if(currentOrientation == ScreenOrientation.Landscape)
			{
				if(UpdateScale)
				{
					transform.localScale = LandscapeScale;
				}
				if(UpdatePosition)
				{
					transform.localPosition = new Vector3(LandScapePosition.x, LandScapePosition.y, transform.localPosition.z);
				}
			}
		}
	}
	#endregion
}
