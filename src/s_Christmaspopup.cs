/*
 * Drives an event popup. It wraps its text after a delay, shows a dart banner for advanced players
 * and routes taps on its three buttons. Two of the buttons only close it. OK either returns
 * control to the episode screen or, below level 20, replaces this popup with a locked one.
 */
using UnityEngine;
using System;

public class s_Christmaspopup : MonoBehaviour 
{
      
	public LocaleText text;
	
	void Start () 
	{
        // Wrapping starts 0.8 s after Start.
        Invoke("wrapText",0.8f);
    }
    
    void wrapText()
    {
        if(text != null)
        {
			text.WrapText(3.8f,true);
        }
        // Re-runs every 0.2 s until the wrapped text contains a line break.
        if(!text.transform.GetComponent<TextMesh>().text.Contains("\n"))
        {
            Invoke("wrapText",0.2f);
        }
    }
	
	void OnEnable(){
		Gesture.onTouchDownE += onShortTap;
		Gesture.onMouse1DownE += onShortTap;
		
		// Above level 362 the dart banner replaces the plain one.
		if(GameController.LastUnlockedLevel > 362)
		{
			transform.FindChild("PopupBox/banner_dart").gameObject.SetActive(true);
			transform.FindChild("PopupBox/banner").gameObject.SetActive(false);
		}
	}
	
	void OnDisable()
	{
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
					Invoke("OnOkClick",GameController.instance.Invokedelay);
				}		
			}
			if(hit.transform.name == "btn-CloseChristmas"){
				if (GameController.instance.isTouchAvailable()) {
					OnButtonClick(hit.transform);
					Invoke("OnCloseClick",GameController.instance.Invokedelay);
				}	
			}
			if(hit.transform.name == "btn-ChristmasClosePopup"){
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
	
		// At level 20 or higher, OK notifies the episode screen if one exists and then closes.
		// Below that, it spawns the locked popup, closes this one, then pushes the locked one.
		if(GameController.LastUnlockedLevel >= 20)
		{
			if(GameObject.Find("EpisodeScreen"))
			{
				GameObject.Find("EpisodeScreen").GetComponent<s_episodeScreen>().AfterChristmasPopup();
			}
			GameController.instance.OnCloseButtonPressed(true);
		}
		else
		{
		GameObject ChristmasLockedpopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_ChristmasLockedpopup" ,false);
		GameController.instance.OnCloseButtonPressed(true);
		GameController.instance.PushWindow(ChristmasLockedpopup);
		}
	}
	
	private void OnButtonClick(Transform tapped_object){
		GameController.instance.DisableTouch();
        GameController.instance.AddButtonTouchEffect(tapped_object ,true);
	}
}
