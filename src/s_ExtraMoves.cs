/*
 * Runs an extra-moves popup whose close and claim buttons are found by raycasting each tap against
 * a UI layer. Each button calls GameController to close the popup after the controller's button
 * delay. Claiming also stores and uploads a PlayerPrefs value and sets a flag that OnRemoveCalled
 * reads.
 */
using UnityEngine;

public class s_ExtraMoves : MonoBehaviour
{
	
	
	private bool ClaimbuttonClicked;

	
	private void OnEnable()
	{
		Gesture.onTouchDownE += this.OnTouchDown;
		Gesture.onMouse1DownE += this.OnTouchDown;
	}
	

	private void OnDisable()
	{
		Gesture.onTouchDownE -= this.OnTouchDown;
		Gesture.onMouse1DownE -= this.OnTouchDown;
	}
	

	private void OnTouchDown(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		// The mask limits hits to one physics layer, within 10 units of the UI camera.
		RaycastHit2D raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f, 0x200);
		if (raycastHit2D.collider != null)
		{
			if (raycastHit2D.transform.name == "btn-close-move")
			{
				if (GameController.instance.isTouchAvailable())
				{
					// Input is locked for 0.6 seconds so a second tap cannot queue the action
					// twice, and the action waits Invokedelay after the touch effect starts.
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(raycastHit2D.transform, true);
					base.Invoke("OnCloseClick", GameController.instance.Invokedelay);
				}
			}
			else if (raycastHit2D.transform.name == "btn-claim")
			{
				if (GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(raycastHit2D.transform, true);
					base.Invoke("OnClaimButtonClick", GameController.instance.Invokedelay);
				}
			}
		}
	}
	

	private void OnCloseClick()
	{
		GameController.instance.OnCloseButtonPressed(true);
	}
	

	private void OnClaimButtonClick()
	{
		PlayerPrefs.SetInt("isExtraMovesClaimed", 3);
        WebCallBack.instance.Set_StoreData("isExtraMovesClaimed", PlayerPrefs.GetInt("isExtraMovesClaimed").ToString());
		// OnRemoveCalled acts on the popup stack only when this flag is set.
		this.ClaimbuttonClicked = true;
		GameController.instance.OnCloseButtonPressed(true);
	}
	

	/// <summary>
	/// Without a claim this only clears ShowDailyBonus. After a claim it removes the top window,
	/// through its WindowTransition if it has one, and opens the daily spin only when a bonus is
	/// pending and more than 10 levels are unlocked.
	/// </summary>
	public void OnRemoveCalled()
	{
		if (this.ClaimbuttonClicked)
		{
			GameObject window = GameController.instance.PopWindow();
			WindowTransition transition = window.GetComponent<WindowTransition>();
			if (transition != null)
			{
				transition.RemoveThisWindow();
			}
			else
			{
				UnityEngine.Object.Destroy(window);
			}
			if (s_Energy.instance.ShowDailyBonus && GameController.LastUnlockedLevel > 10)
			{
				s_Energy.instance.ShowDailyBonus = false;
				GameObject win = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_DailySpin", false);
				GameController.instance.PushWindow(win);
			}
		}
		s_Energy.instance.ShowDailyBonus = false;
	}
}
