/*
 * Shows a reward popup: on Start it fills the main message with RewardToShow, then listens for
 * taps on "btn-ok" or "btn-close-reward". Either button briefly blocks touch, plays the press
 * effect and closes the popup after Invokedelay.
 */
using UnityEngine;

public class s_RewardCongratulations : MonoBehaviour
{
	public string RewardToShow;
	
	Transform thisTransform;
	
	void Awake()
	{
		// Start uses this child, so the popup needs a child named "PopupBox" holding
		// "txt-main-msg".
		thisTransform = transform.FindChild("PopupBox");
	}
	
	
	void OnEnable()
	{
		Gesture.onTouchDownE+= OnTouchDownEvent;
		Gesture.onMouse1DownE+= OnTouchDownEvent;
	}
	// Use this for initialization
	void  Start ()
	{
		// When RewardToShow is empty, the text already on the TextMesh is kept and no wrap is
		// done.
		if(RewardToShow != string.Empty)
		{
			TextMesh txt = thisTransform.FindChild("txt-main-msg").GetComponent<TextMesh>();					
			txt.text = "You've Got "+ RewardToShow + " For Free";
			// Wrapping runs after the text is set, so line breaks follow the new message.
			GetComponent<s_wrapText>().Wrap();
		}
	}

	void OnDisable()
	{
		Gesture.onTouchDownE-= OnTouchDownEvent;
		Gesture.onMouse1DownE-= OnTouchDownEvent;
	}
			
	void OnTouchDownEvent(Vector2 pos)
	{		
		var thisWorldPoint = GameController.instance.UICamera.ScreenPointToRay(pos);
		// Unlike a masked cast, this ray can hit colliders on any layer within 10 units.
		var hit = Physics2D.Raycast(thisWorldPoint.origin,thisWorldPoint.direction, 10f);
		if(hit.collider != null)
		{			
			if(hit.collider.name == "btn-ok" && GameController.instance.isTouchAvailable() )
			{				
				GameController.instance.DisableTouchForDelay(0.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform, true);
				Invoke("OnOkButtonPressed",GameController.instance.Invokedelay);		
			}
			// Both buttons take the same path and both end in OnOkButtonPressed.
			if(hit.collider.name == "btn-close-reward"  && GameController.instance.isTouchAvailable())
			{	
				GameController.instance.DisableTouchForDelay(0.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform,true);
				Invoke("OnOkButtonPressed",GameController.instance.Invokedelay);		
			}
		}
	}

	void OnOkButtonPressed ()
	{
		GameController.instance.OnCloseButtonPressed(true);
	}
}
