/*
 * Runs a generic message popup. It wraps its title and message text 0.4 s after being enabled and
 * closes when OK is tapped. On disable it opens the Rescue popup if the offers manager has set its
 * flag.
 */
using UnityEngine;

public class s_CommonPopup : MonoBehaviour 
{
public string DoopenRescueScreen;

	void OnEnable(){
		Gesture.onTouchDownE += onShortTap;
		Gesture.onMouse1DownE += onShortTap;

		Invoke("AfterAnimation",0.4f);
	}

	void AfterAnimation()
	{
        // Each text is wrapped to width 4 only when PopupBox, the child and its LocaleText all
        // exist, so popups without a title or message are skipped.
        if(transform.FindChild("PopupBox") && transform.FindChild("PopupBox/img-TitleBox") && transform.FindChild("PopupBox/img-TitleBox").GetComponent<LocaleText>())
        {
	        transform.FindChild("PopupBox/img-TitleBox").GetComponent<LocaleText>().WrapText(4f,false);
        }
        if(transform.FindChild("PopupBox") && transform.FindChild("PopupBox/txt-main-msg") && transform.FindChild("PopupBox/txt-main-msg").GetComponent<LocaleText>())
        {
          transform.FindChild("PopupBox/txt-main-msg").GetComponent<LocaleText>().WrapText(4f,false);
        }
    }
	
	void OnDisable(){
		
		Gesture.onTouchDownE -= onShortTap;
		Gesture.onMouse1DownE -= onShortTap; 
		
		if(InAppoffersManager.instance.doOpenRescueScreen)
		{
			// The flag is cleared before spawning so that later popups closing do not open Rescue
			// again.
			InAppoffersManager.instance.doOpenRescueScreen = false;
			GameObject rescue = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Rescue",false);
			GameController.instance.PushWindow(rescue);
		}
	}
	void onShortTap(Vector2 pos) {
		Ray r = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10, 1<<9);
		if(hit.collider != null){		
			if(hit.transform.name == "btn-ok"){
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

	private void OnButtonClick(Transform tapped_object){
		GameController.instance.DisableTouch();
        GameController.instance.AddButtonTouchEffect(tapped_object ,true);
	}
}
