/*
 * Runs a social sign-in popup. OnEnable subscribes to touch and mouse gestures and to the helper's
 * login-response event, and OnDisable removes them. When the "FBFirstLogin" pref is 1, it hides
 * the coin reward elements and swaps the main message. Taps are raycast against 2D colliders. The
 * login button schedules FBLogin and the close button schedules OnClosePress, each after half a
 * second.
 */
using UnityEngine;
using System.Collections;

public class FB_Login : MonoBehaviour {

	GameObject LoadingBar;
	Transform thisTransform;
	bool isLoginPressed;

	void OnEnable(){
		Gesture.onTouchDownE += OnTouchDownEvent;
		Gesture.onMouse1DownE += OnTouchDownEvent;
		// Reset on every enable, so a press from an earlier showing cannot stop an outside login
		// response from closing the popup.
		isLoginPressed = false;
		
		thisTransform = transform.FindChild ("PopupBox");
		if (PlayerPrefs.GetInt("FBFirstLogin", 0) == 1) {
			thisTransform.FindChild ("txt-main-msg-2").gameObject.SetActive(false);
			thisTransform.FindChild("txt-Coins").gameObject.SetActive(false) ;
			thisTransform.FindChild("img-Coins").gameObject.SetActive(false) ;
			thisTransform.FindChild("txt-main-msg").GetComponent<LocaleText>().SetLocaleTextID("txt_LoginScreenmsg" , 4f) ;
		}

		thisTransform.FindChild ("LevelScreen").gameObject.SetActive (false);
		thisTransform.FindChild ("dragonContainer").gameObject.SetActive (true);
		FacebookHelper.OnFBLoginResponse += HandleOnFBLoginResponse;
	}

	void OnDisable(){
		Gesture.onTouchDownE -= OnTouchDownEvent;
		Gesture.onMouse1DownE -= OnTouchDownEvent;
		FacebookHelper.OnFBLoginResponse -= HandleOnFBLoginResponse;
	}

	void HandleOnFBLoginResponse ()
	{
		// After a press here, FBLogin's callback does the closing and logging, so this handler
		// leaves that case alone.
		if (FacebookHelper.instance.isUserLoggedIn() && !isLoginPressed) {
			OnClosePress();
		}
	}

	void OnTouchDownEvent(Vector2 pos) {
		Ray ray= GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit= Physics2D.Raycast(ray.origin, ray.direction, 10);
		if(hit.collider!= null) {
			if (hit.collider.name == "btn_fbLogin") {
				if(GameController.instance.isTouchAvailable())
				{
					// Touch stays off for 0.6 s, longer than the 0.5 s Invoke delay, so a second
					// tap cannot schedule another call first.
					GameController.instance.DisableTouchForDelay(.6f ) ;
					GameController.instance.AddButtonTouchEffect(hit.transform, true) ;
					isLoginPressed = true;
					Invoke("FBLogin" , .5f);
				}
			} else if (hit.collider.name == "close_FBLogin") {
				if(GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(.6f ) ;
					GameController.instance.AddButtonTouchEffect(hit.transform , true) ;
					Invoke ("OnClosePress", .5f);
				}
			}
		}
	}

	void OnClosePress(){
		GameController.instance.OnCloseButtonPressed (true);
	}

	void StartLoadingIndicator() {
		if (LoadingBar == null) {
			LoadingBar=GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar",false) ;
			LoadingBar.transform.position = new Vector3(0,0,-9.5f);
			LoadingBar.transform.parent = transform;
			StartCoroutine("StartThresholdTimer") ;
		}
	}

	IEnumerator StartThresholdTimer(){
		// realtimeSinceStartup ignores Time.timeScale, so the 10 s limit still runs out while the
		// game is paused.
		float pauseTime = Time.realtimeSinceStartup + 10.0f;
		while( Time.realtimeSinceStartup < pauseTime ){
			yield return 0;
		}
		GameController.instance.EnableTouch() ;
		StopLoadingIndicator() ;
	}

	void StopLoadingIndicator() {
		if (LoadingBar != null) {
			StopCoroutine("StartThresholdTimer") ;
			Destroy(LoadingBar);
			LoadingBar = null;
		}
	}

	void FBLogin() {
		if(GameController.instance.isInternetAvailable())
		{
			// A failed login only removes the loading bar and leaves the popup open.
			StartLoadingIndicator();
			FacebookHelper.instance.Login((bool IsUserLogedIn) => {
				StopLoadingIndicator();
				if(IsUserLogedIn) {
					GameController.instance.LogFlurryEvent("Social" , "2_Facebook_Login_From" , "Message_Box");
					OnClosePress ();
				}
			});
		}else{
			// With no connection, a message is shown and no login is tried.
			GameController.instance.ShowMessage(true) ;
		}
	}
}
