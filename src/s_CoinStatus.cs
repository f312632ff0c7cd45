/*
 * Shows a coin breakdown built from saved PlayerPrefs counters in the form (previous + purchased +
 * free) - spent. The OK button closes it after GameController.Invokedelay.
 */
using UnityEngine;

public class s_CoinStatus : MonoBehaviour {

	void OnEnable()
	{
		Gesture.onTouchDownE += onShortTap;
		Gesture.onMouse1DownE += onShortTap;
		// Missing keys default to 0, except the first, which falls back to the current coin total.
		// With nothing saved and 120 coins, the text reads (120 + 0 + 0) - 0.
		transform.FindChild("PopupBox/txt-main-msg").GetComponent<TextMesh>().text="("+PlayerPrefs.GetInt("LastVersionCoinStatus",GameController.Coins)+" + "+ PlayerPrefs.GetInt("PurcahseedCoinStatus",0)+
			" + "+PlayerPrefs.GetInt("FreeCoinStatus",0)+") - "+PlayerPrefs.GetInt("SpentCoinStatus",0)+"";
	}
	
	void OnDisable(){
		Gesture.onTouchDownE -= onShortTap;
		Gesture.onMouse1DownE -= onShortTap;
	}
	void onShortTap(Vector2 pos) {
		Ray r = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10, 1<<9);
		if(hit.collider != null){		
			if(hit.transform.name == "btn-ok")
			{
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
