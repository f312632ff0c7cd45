/*
 * Confirms quitting the game. Yes asks GameController to quit and then closes this popup, while no
 * only closes it; each runs after the controller's button delay.
 */
using UnityEngine;

public class s_QuitGame : MonoBehaviour
{
	
	private void OnEnable()
	{
		Gesture.onTouchDownE += new Gesture.TouchDownHandler(this.OnTouchDownEvent);
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(this.OnTouchDownEvent);
	}
	

	private void OnDisable()
	{
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler(this.OnTouchDownEvent);
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(this.OnTouchDownEvent);
	}
	

	private void OnTouchDownEvent(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		// With no layer mask, a collider on any layer within 10 units can answer the tap.
		RaycastHit2D raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f);
		if (raycastHit2D.collider != null)
		{
			if (raycastHit2D.collider.name == "btn-yes")
			{
				if (GameController.instance.isTouchAvailable())
				{
					// Input is locked for 0.6 s before the delayed call, so repeated taps cannot
					// queue it twice.
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(raycastHit2D.transform, true);
					base.Invoke("OnYesButtonPressed", GameController.instance.Invokedelay);
				}
			}
			else if (raycastHit2D.collider.name == "btn-no")
			{
				if (GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(raycastHit2D.transform, true);
					base.Invoke("OnNoButtonPressed", GameController.instance.Invokedelay);
				}
			}
		}
	}
	

	private void OnYesButtonPressed()
	{
		// The popup close still runs after QuitGame returns.
		GameController.instance.QuitGame();
		GameController.instance.OnCloseButtonPressed(true);
	}
	

	private void OnNoButtonPressed()
	{
		// No leaves the game state untouched apart from closing the popup.
		GameController.instance.OnCloseButtonPressed(true);
	}
}
