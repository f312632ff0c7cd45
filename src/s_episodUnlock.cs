/*
 * Shows an episode-unlocked popup and handles its buttons. On enable it works out the episode from
 * the last unlocked level, loads that episode's icon and localized text, and subscribes to touch
 * and mouse taps. Taps on the two buttons play a touch effect, then close the popup after a delay.
 * On disable it unsubscribes and, if the episode screen exists, starts its level animation.
 */
using UnityEngine;

public class s_episodUnlock : MonoBehaviour 
{
	Transform popup_container;
	public int unlocked_episod;
	Transform thisTransform;
	float delay = 1f;

	void Awake()
	{
		// Lookups in OnEnable search under this PopupBox child, not the root; Awake runs before
		// the first OnEnable, so the child is found first.
		thisTransform = transform.FindChild ("PopupBox");
	}

	void OnEnable()
	{
		Gesture.onTouchDownE    += new Gesture.TouchDownHandler(onShortTap);
		Gesture.onMouse1DownE   += new Gesture.Mouse1DownHandler(onShortTap);

		// Fifteen levels per episode, rounded up: level 16 gives 16/15 ≈ 1.07, so episode 2; level
		// 15 gives 1; level 0 gives 0 and skips the icon and text.
		unlocked_episod = Mathf.CeilToInt (float.Parse (GameController.LastUnlockedLevel.ToString()) / 15f);
		if(unlocked_episod != 0)
		{
			Transform temp = thisTransform.FindChild ("img-unlock_bg/img-unlock-icon");
			temp.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("EpisodeUnlockIcons/episode_icon_" + unlocked_episod);

			thisTransform.FindChild ("txt-unlocked").GetComponent<LocaleText> ().SetLocaleTextID ("txt_Episode"+unlocked_episod,5f);
		}
	}

	void OnDisable()
	{
		// Removal works because delegates built from the same method on the same instance compare
		// equal.
		Gesture.onTouchDownE    -= new Gesture.TouchDownHandler(onShortTap);
		Gesture.onMouse1DownE   -= new Gesture.Mouse1DownHandler(onShortTap);

		GameObject go = GameObject.Find ("EpisodeScreen");
		if (go != null) 
		{
			Transform animationTrans = go.GetComponent<s_episodeScreen> ().episod_container.FindChild ("level-1").transform;
			// The flag is set before the call that starts the animation.
			s_episodeScreen.DoLevelAnimation = true;
			go.GetComponent<s_episodeScreen> ().CallLastLevelAnimation(animationTrans);
		}
	}
	void onShortTap(Vector2 pos)
	{
		Ray ray              = GameController.instance.UICamera.ScreenPointToRay(pos);
		// Only colliders on layer 9 within 10 units are hit.
		RaycastHit2D hit2D   = Physics2D.Raycast(ray.origin, ray.direction, 10f,1<<9);
		if(hit2D.collider != null)
		{
			if(hit2D.collider.name =="btn-great" && GameController.instance.isTouchAvailable())
			{
				OnButtonClick (hit2D.collider.transform);
				// The delay lets the touch effect play before the popup closes.
				Invoke("OnOKClick",GameController.instance.Invokedelay);
			}
			else if(hit2D.collider.name == "btn-close-episodUnlock" && GameController.instance.isTouchAvailable())
			{
				OnButtonClick (hit2D.collider.transform);
				Invoke ("OnCloseClick",GameController.instance.Invokedelay);
			}
		}
	}

	void OnOKClick()
	{
		GameController.instance.OnCloseButtonPressed (true);
	}
	void OnButtonClick(Transform tapped_object)
	{
		GameController.instance.DisableTouchForDelay(1f);
		GameController.instance.AddButtonTouchEffect (tapped_object,true);
	}

	void OnCloseClick()
	{
		GameController.instance.OnCloseButtonPressed (true);
	}
	private void FBLogin() 
	{
		// Sharing is retried only when the login callback reports success.
		GameController.instance.gameObject.GetComponent<FacebookHelper>().Login(IsUserLogedIn => 
			{
				if(IsUserLogedIn)
				{
					OnShareClick();
				}
			}
		);
	}
	private void OnShareClick()
	{
		if(GameController.instance.isInternetAvailable())
		{
			if(FacebookHelper.instance.isUserLoggedIn())      
			{
				string fbDescriptionStr = "I've just completed level in Archery Blitz by LannoLin. Fun arrow shooting game!";
				string fbCaptionStr		= "Area  Cleared!";
				FacebookHelper.instance.facebookInstance.PostDialog( Constants.FBSTORELINK,fbDescriptionStr , "http://www.garteria.com/Balloon_Blitz/Facebook_CommonShare.jpg",fbCaptionStr, PostHandler1);

			}
			else
			{
				FBLogin ();
			}
		}
	}
	void PostHandler1(bool isresult)
	{
		if(isresult)
		{

		}
	}
}
