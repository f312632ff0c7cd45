/*
 * Turns a press on the share button into a delayed social post. Each touch or mouse press is
 * raycast into the 2D scene. A hit on the collider named "btn-FB" locks input, plays a press
 * effect and schedules the share. The share opens a post dialog if the user is online and logged
 * in, otherwise it logs in or shows a message. A successful post dims and disables the button.
 */
using UnityEngine;
public class FB_Share : MonoBehaviour 
{
	GameObject LoadingBar = null;

	void OnEnable()
	{
		// Unsubscribing in OnDisable pairs with this, so a disabled object ignores presses.
		Gesture.onTouchDownE += OnTouchDownEvent;
		Gesture.onMouse1DownE += OnTouchDownEvent;
	}

	void OnDisable()
	{
		Gesture.onTouchDownE -= OnTouchDownEvent;
		Gesture.onMouse1DownE -= OnTouchDownEvent;
	}

	void OnTouchDownEvent(Vector2 pos)
	{
		Ray touchRay =  Camera.main.ScreenPointToRay(pos);	
		RaycastHit2D hit = Physics2D.Raycast(touchRay.origin, touchRay.direction, 10.0f);

		if(hit.collider != null)
		{
			if(hit.collider.name == "btn-FB")
			{
				GameController.instance.DisableTouchForDelay(0.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform,true);
				// The 0.5 s delay falls inside the 0.6 s touch lock, so a second tap cannot
				// schedule another share.
				Invoke("btnFBShare",0.5f);
			}
		}
	}

	void StartLoadingIndicator()
	{
		// This guard keeps at most one loading bar alive.
		if(LoadingBar==null)
		{
			LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar", false);
			LoadingBar.transform.position = new Vector3(0.0f,0.0f,-9.5f);
			LoadingBar.transform.parent = this.transform;
		}
	}

	void StopLoadingIndicator()
	{
		if(LoadingBar!=null){
			Destroy(LoadingBar);
			// Clearing the field lets a later start spawn a fresh bar.
			LoadingBar=null;
		}
	}
	
	void FBLogin()
	{
		FacebookHelper.instance.Login((bool IsUserLogedIn) =>{
			StopLoadingIndicator();
		});
	}

	void btnFBShare()
	{
		if(GameController.instance.isInternetAvailable())
		{
			if(FacebookHelper.instance.isUserLoggedIn())
			{
				StartLoadingIndicator();
				string description ="I've just completed level - 1 in Balloon Paradise by Sample Games. Fun Puzzle Game!";
				string tital ="Level- 1 Completed";
				FacebookHelper.instance.PostMessageDialog (Constants.FBSTORELINK,description, "http://www.games.example/Balloon_Blitz/Facebook_CommonShare.jpg",tital,PostHandler1);
			}
			else
			{
				FBLogin();
			}
		}
		else
		{
			GameController.instance.ShowMessage(true);
		}
	}

	void PostHandler1(bool isresult)
	{
		// The bar is removed on success or failure alike.
		StopLoadingIndicator();
		if(isresult)
		{
			// Only a successful post disables the button and fades it to half alpha.
			Transform container=this.transform.FindChild("Conatainer");
			container.FindChild("btn_fb").GetComponent<Collider>().enabled = false;
			container.FindChild("btn_fb/imgGlow").gameObject.SetActive(false);
			container.FindChild("btn_fb").GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,0.5f);
		}
	}
}
