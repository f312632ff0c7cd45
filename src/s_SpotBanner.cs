/*
 * Runs the promotional banner popup. Start shows the child banner named by the banner string. Taps
 * are raycast against layer 9, and the hit object's name picks the download or close action.
 * Gesture handlers are attached in OnEnable and removed in OnDisable, so taps count only while the
 * popup is enabled. Each press disables touch, plays the button effect and runs its action after
 * GameController.instance.Invokedelay.
 */
using UnityEngine;

public class s_SpotBanner : MonoBehaviour 
{
	public Transform Icp_banner;
	public Transform ChristmasBanner;
	public string banner;
	
	void OnEnable()
	{
		Gesture.onTouchDownE += new Gesture.TouchDownHandler (onShortTap);
		Gesture.onMouse1DownE += onShortTap;
	}
	
	void Start () 
	{
		if(banner=="Christmas")
		{
			ChristmasBanner.gameObject.SetActive(true);
		}
		else if(banner=="ICP")
		{
			Icp_banner.gameObject.SetActive(true);
		}
		else
		{
			// Any banner value other than "Christmas" or "ICP" shows nothing and closes the popup
			// through the back-button path.
			GameController.instance.OnBackButtonPressed(true);
		}
	}
	
	void OnDisable()
	{
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler (onShortTap);
		Gesture.onMouse1DownE -= onShortTap;
	}

	void onShortTap (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		// Casts a ray of length 10 that only hits colliders on layer 9.
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10, 1 << 9);
		if (hit.collider != null) 
		{
			if(hit.transform.name == "btn-Download" && GameController.instance.isTouchAvailable())
			{
				OnButtonClick(hit.transform);
				Invoke("OnOkClick", GameController.instance.Invokedelay);
			}
			else if(hit.transform.name == "btn-closeSpotad" && GameController.instance.isTouchAvailable())
			{
				OnButtonClick(hit.transform);
				Invoke("OnCloseClick", GameController.instance.Invokedelay);
			}
		}
	}

	void OnCloseClick () {
		GameController.instance.OnCloseButtonPressed(true);
	}
	
	void OnOkClick()
	{
		// Writing -1 stops s_SpotAdAnimation from showing its banner again, since it only shows
		// while this key reads 0.
		PlayerPrefs.SetInt ("ShowChristmasBanner", -1);
		GameController.instance.OnCloseButtonPressed(true);
		if(banner=="Christmas")
		{
			Application.OpenURL ("market://details?id=com.lannolin.christmascookie");
		}
		else if(banner=="ICP")
		{
			Application.OpenURL("market://details?id=com.lannolin.match3.ice.cream.puzzle.game&referrer=utm_source%3Dspotad%26utm_campaign%3Dballoonparadise");

		}
		
		// GameObject.Find returns null for absent or inactive objects, so each screen is checked
		// before its spot ad button is hidden.
		if(GameObject.Find("EpisodeScreen")){
			GameObject.Find("EpisodeScreen").transform.FindChild("EpisodeContainer/common_elements/leftColumn/btn-spotad").gameObject.SetActive(false);
		}
		
		if(GameObject.Find("MainScreen")){
			GameObject.Find("MainScreen").transform.FindChild("thisTransform/btn-spotad").gameObject.SetActive(false);
		}
	}
	
	void OnButtonClick (Transform tapped_object) 
	{
		GameController.instance.DisableTouch ();
		GameController.instance.AddButtonTouchEffect (tapped_object, true);
	}
}
