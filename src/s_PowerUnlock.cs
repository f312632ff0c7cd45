/*
 * Shows an unlocked-power popup and handles its close and share buttons. UnlockedPower, set before
 * the object is enabled, chooses the message and which power image scales in. Sharing needs an
 * internet connection and a Facebook login; without a login it logs in first and retries the share
 * once login succeeds.
 */
using UnityEngine;
using System;

public class s_PowerUnlock : MonoBehaviour
{
	
	
	public string UnlockedPower = string.Empty;
	
	
	private void OnEnable()
	{
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(this.OnTap);
		Gesture.onTouchDownE += new Gesture.TouchDownHandler(this.OnTap);
		Transform messageText = base.transform.FindChild("txt-main-msg");
		// Only bomb, swap and trigger are handled, and any other value leaves the message unset
		// and every image hidden. Each image grows to full scale over 0.5 s after a 1 s delay.
		if (this.UnlockedPower == "bomb")
		{
			messageText.GetComponent<LocaleText>().SetLocaleTextID("txt_UnlockBombPower", 1f);
			base.transform.FindChild("img-Power_bomb").gameObject.SetActive(true);
			iTween.ScaleTo(base.transform.FindChild("img-Power_bomb").gameObject, iTween.Hash("delay", 1, "x", 1, "y", 1, "time", 0.5f));
		}
		else if (this.UnlockedPower == "swap")
		{
			messageText.GetComponent<LocaleText>().SetLocaleTextID("txt_UnlockSwapPower", 1f);
			base.transform.FindChild("img-Power_swap").gameObject.SetActive(true);
			iTween.ScaleTo(base.transform.FindChild("img-Power_swap").gameObject, iTween.Hash("delay", 1, "x", 1, "y", 1, "time", 0.5f));
		}
		else if (this.UnlockedPower == "trigger")
		{
			messageText.GetComponent<LocaleText>().SetLocaleTextID("txt_UnlockTriggerPower", 1f);
			base.transform.FindChild("img-Power_trigger").gameObject.SetActive(true);
			iTween.ScaleTo(base.transform.FindChild("img-Power_trigger").gameObject, iTween.Hash("delay", 1, "x", 1, "y", 1, "time", 0.5f));
		}
	}
	

	private void OnDisable()
	{
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(this.OnTap);
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler(this.OnTap);
	}
	

	private void OnTap(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		// With no layer mask, the first collider on any layer within 10 units is tested.
		RaycastHit2D raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f);
		if (raycastHit2D.collider != null && GameController.instance.isTouchAvailable())
		{
			if (raycastHit2D.collider.name == "btn-close_powerUnlock")
			{
				this.OnButtonClick(raycastHit2D.transform);
				base.Invoke("OnCloseButtonPressed", GameController.instance.Invokedelay);
			}
			else if (raycastHit2D.collider.name == "btn-share")
			{
				this.OnButtonClick(raycastHit2D.transform);
				base.Invoke("OnShareButtonClick", GameController.instance.Invokedelay);
			}
		}
	}
	

	private void OnButtonClick(Transform hit)
	{
		// Input is locked for 0.6 s so a second tap cannot schedule the action twice.
		GameController.instance.DisableTouchForDelay(0.6f);
		GameController.instance.AddButtonTouchEffect(hit, true);
	}
	

	private void OnCloseButtonPressed()
	{
		GameController.instance.OnCloseButtonPressed(true);
	}
    

    /// <summary>
    /// After a successful login the share is tried again, and a failed login ends silently.
    /// </summary>
    private void FBLogin()
    {
        FacebookHelper.instance.Login(delegate(bool IsUserLogedIn)
        {
            if (IsUserLogedIn)
            {
                OnShareButtonClick();
            }
        });    
    }
    
	private void OnShareButtonClick()
	{
        // Without internet the tap does nothing beyond its touch effect.
        if (GameController.instance.isInternetAvailable())
        {
            if (FacebookHelper.instance.isUserLoggedIn())
            {
                string content2 = "I've just completed level in Archery Blitz by Sample Makers. Fun arrow shooting game!";
                string headText2 = "Area  Cleared!";
                // PostHandler1 receives whether the post went through.
                FacebookHelper.instance.facebookInstance.PostDialog(Constants.FBSTORELINK, content2, "http://www.samplemakers.example/Balloon_Blitz/Facebook_CommonShare.jpg", headText2, new Action<bool>(this.PostHandler1));
            }
            else
            {
                FBLogin();
            }
        }
	}
    

    private void PostHandler1(bool isresult)
    {
        // On success the share button is hidden and the popup closes; on failure the popup stays
        // open.
        if (isresult)
        {
            transform.FindChild("EpisodePhoto/btn-FBShare").gameObject.SetActive(false);
            OnCloseButtonPressed();
        }
    }
}
