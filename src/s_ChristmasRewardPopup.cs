/*
 * Runs a reward popup. On enable it picks which reward graphic to show, then listens for taps on
 * its OK and close buttons. OK grants coins and power-ups and saves their counts; close only
 * dismisses the popup. Both actions run after GameController.Invokedelay, following the button
 * touch effect.
 */
using UnityEngine;

public class s_ChristmasRewardPopup : MonoBehaviour 
{
	void OnEnable(){
		Gesture.onTouchDownE += onShortTap;
		Gesture.onMouse1DownE += onShortTap;
		
		// Players past level 362 see reward2 instead of reward1, matching the extra dart power
		// granted in OnOkClick.
		if(GameController.LastUnlockedLevel > 362)
		{
			transform.FindChild("PopupBox/reward1").gameObject.SetActive(false);
			transform.FindChild("PopupBox/reward2").gameObject.SetActive(true);
			transform.FindChild("PopupBox/reward2").transform.localScale = Vector3.one;
		}
	}
	
	void OnDisable()
	{
		Gesture.onTouchDownE -= onShortTap;
		Gesture.onMouse1DownE -= onShortTap;
	}
	
	void onShortTap(Vector2 pos) {
		Ray r = GameController.instance.UICamera.ScreenPointToRay(pos);
		// The mask 1<<9 limits the raycast to layer 9 only.
		RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10, 1<<9);
		if(hit.collider != null){		
			if(hit.transform.name == "btn-ok-rewards")
			{
				if (GameController.instance.isTouchAvailable()) {
					OnButtonClick(hit.transform);
					Invoke("OnOkClick",GameController.instance.Invokedelay);
				}		
			}
			if(hit.transform.name == "btn-CloseChristmas"){
				if (GameController.instance.isTouchAvailable()) {
					OnButtonClick(hit.transform);
					Invoke("OnCloseClick",GameController.instance.Invokedelay);
				}	
			}
		}
	}
	
	void OnCloseClick(){
		GameController.instance.OnCloseButtonPressed(true);
	}	
	
	void OnOkClick(){ 
		GameController.Coins += 10;
		GameController.instance.UpdateGameCurrencyFromConstans(0);
		
		GameController.SwapPowerCount++;
		// Each new count is saved under its own power id: 2 for swap, 4 for scissor and 5 for
		// dart.
		GameDataManager.instance.setPowerCount(2,GameController.SwapPowerCount,1);
		
		GameController.ScissorPowerCount++;
		GameDataManager.instance.setPowerCount(4,GameController.ScissorPowerCount,1);
		
		if(GameController.LastUnlockedLevel > 362)
		{
			GameController.DartPowerCount++;
			GameDataManager.instance.setPowerCount(5,GameController.DartPowerCount,1);
		}		
		GameController.instance.OnCloseButtonPressed(true);
	}
	
	private void OnButtonClick(Transform tapped_object){
		GameController.instance.DisableTouch();
        GameController.instance.AddButtonTouchEffect(tapped_object ,true);
	}
}
