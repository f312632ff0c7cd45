/*
 * Closes a life-refilled popup when its OK or close button is tapped. The tapped button gets a
 * touch effect and input is disabled, then the close call runs after the controller's button
 * delay.
 */
using UnityEngine;

public class s_LifeRefilled : MonoBehaviour
{
	
	
	private float delay = 1f;
	
	
	private Transform popup_container;
	
	
	private Transform thisTransform;
	
	
	private void Awake()
	{
		this.thisTransform = base.transform.FindChild("PopupBox");
	}
	

	private void OnEnable()
	{
		Gesture.onTouchDownE += new Gesture.TouchDownHandler(this.onShortTap);
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(this.onShortTap);
	}
	

	private void OnDisable()
	{
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler(this.onShortTap);
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(this.onShortTap);
	}
	

	private void onShortTap(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		// The mask limits hits to one physics layer within 10 units, and both buttons lead to the
		// same close path.
		RaycastHit2D raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f, 0x200);
		if (raycastHit2D.collider != null)
		{
			if (raycastHit2D.collider.name == "btn-ok" && GameController.instance.isTouchAvailable())
			{
				this.OnButtonClick(raycastHit2D.collider.transform);
				base.Invoke("OnCloseClick", GameController.instance.Invokedelay);
			}
			else if (raycastHit2D.collider.name == "btn-close_lifeRefill" && GameController.instance.isTouchAvailable())
			{
				this.OnButtonClick(raycastHit2D.collider.transform);
				base.Invoke("OnCloseClick", GameController.instance.Invokedelay);
			}
		}
	}
	

	private void OnCloseClick()
	{
		GameController.instance.OnCloseButtonPressed(true);
	}
	

	private void OnButtonClick(Transform tapped_object)
	{
		// Calls DisableTouch rather than the timed DisableTouchForDelay used by the sibling
		// popups.
		GameController.instance.DisableTouch();
		GameController.instance.AddButtonTouchEffect(tapped_object, true);
	}
}
