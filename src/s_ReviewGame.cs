/*
 * Reacts to taps and right-clicks on the UI camera; when the tap lands on "btn-ok" while touch is
 * allowed, it blocks touch, plays the button effect and asks the game controller to close after a
 * delay.
 */
using UnityEngine;

public class s_ReviewGame : MonoBehaviour
{
	
	void OnEnable()
	{
		// Subscribed in OnEnable and removed in OnDisable, so a disabled object no longer handles
		// taps.
		Gesture.onTouchDownE += OnTouchDown;
		Gesture.onMouse1DownE+= OnTouchDown;
	}
	
	void OnDisable()
	{
		Gesture.onTouchDownE -= OnTouchDown;
		Gesture.onMouse1DownE-= OnTouchDown;
	}
	
	void OnTouchDown(Vector2 pos)
	{
		var thisWorldPoint = GameController.instance.UICamera.ScreenPointToRay(pos);		
		// The mask limits hits to layer 9, and the ray is cast at most 10 units.
		var hit  = Physics2D.Raycast (thisWorldPoint.origin,thisWorldPoint.direction, 10f, 1<<9);	
		if ( hit.collider != null)
		{				
			if( hit.transform.name == "btn-ok" && GameController.instance.isTouchAvailable())
			{	
				OnButtonClick(hit.transform);
				// Closing waits Invokedelay seconds, which lets the touch effect begin before the
				// popup is closed.
				Invoke("OnCloseClick",GameController.instance.Invokedelay);
			}
		}
	}
	
	void OnCloseClick()
	{
		GameController.instance.OnCloseButtonPressed(true);
	}
	
	void OnButtonClick( Transform tapped_object)
	{
		GameController.instance.DisableTouch();
		GameController.instance.AddButtonTouchEffect(tapped_object,true);
	}
	
}
