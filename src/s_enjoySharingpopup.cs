/*
 * Shows the sharing popup. On enable it places a button through s_Energy's localNotification next
 * to the positionSetter child, hooks touch-up and mouse-up handlers, and starts the arrow
 * bouncing. On disable it unhooks the handlers and removes that button.
 */
using UnityEngine;

public class s_enjoySharingpopup : MonoBehaviour {

private Transform thisTransform;
	void OnEnable(){
		Transform pos = transform.FindChild ("PopupBox/positionSetter");
		Vector3 position = Camera.main.WorldToScreenPoint(pos.position);

		// Screen.height minus y turns bottom-up screen y into a top-down value; the 60 and 20
		// offsets shift the button left and up from the marker.
		s_Energy.instance.localNotification.showGooglePlusOneButton(position.x - 60, Screen.height - position.y - 20);
		Gesture.onTouchUpE += OnTouchDown;
		Gesture.onMouse1UpE += OnTouchDown;
		thisTransform = transform.FindChild("PopupBox");
		iTween.MoveTo(thisTransform.FindChild("arrow").gameObject,iTween.Hash("x",2.1f,"easeType",iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong,"time",1f,"islocal",true));
	}
	void OnApplicationPause (bool pause){
		if (!pause) {
			
			s_Energy.instance.localNotification.resumed();
		}
	}
	 void OnTouchDown (Vector2 pos) {
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10, 1 << 9);
		if (hit.collider != null) 
		{
			if(hit.transform.name == "btn-close-sharing" && GameController.instance.isTouchAvailable())
			{
				// Touch stays blocked for 0.6 seconds so a second tap cannot queue another close.
				GameController.instance.DisableTouchForDelay(0.6f);
				GameController.instance.AddButtonTouchEffect (hit.transform, true);
				Invoke("OnCloseClick", GameController.instance.Invokedelay);

			}
		}
	} 
 void OnCloseClick () {
		GameController.instance.OnCloseButtonPressed(true);
	}

	void OnDisable(){
		
		Gesture.onTouchUpE -= OnTouchDown;
		Gesture.onMouse1UpE -= OnTouchDown;
		s_Energy.instance.localNotification.removeGooglePlusOneButton();
	}
}
