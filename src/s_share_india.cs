/*
 * Runs a share popup shown after an episode unlock. Taps are raycast to find the close or Facebook
 * share button; each button disables touch, plays a touch effect, then invokes its handler after
 * GameController's delay. Facebook sharing needs internet and a logged-in user, otherwise it
 * starts a login, and the display-screen event re-enters OnShareClick once the user is logged in.
 * While a post is pending, a LoadingBar child is shown, with a 10 second timeout that re-enables
 * touch and removes it. A successful post hides its button, sets a PlayerPrefs flag and closes the
 * popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class s_share_india : MonoBehaviour {

    /// <summary>
    /// Null means no indicator is shown; StartLoadingIndicator checks this to avoid spawning a
    /// second one, and StopLoadingIndicator checks it so extra stops do nothing.
    /// </summary>
    GameObject LoadingBar;

    void OnEnable() {
        // Each handler added here is removed in OnDisable, so a disabled popup ignores taps and
        // login events.
        Gesture.onTouchUpE   += new Gesture.TouchUpHandler(onShortTap);
        Gesture.onMouse1UpE  += new Gesture.Mouse1UpHandler(onShortTap);
        FacebookHelper.OnFBDisplayScreen +=new System.Action(this.HandleOnResponse);
        Invoke("EnableParticle", 0.5f);
    }

    void OnDisable() {
        Gesture.onTouchUpE   -= new Gesture.TouchUpHandler(onShortTap);
        Gesture.onMouse1UpE  -= new Gesture.Mouse1UpHandler(onShortTap);
        FacebookHelper.OnFBDisplayScreen -=new System.Action(this.HandleOnResponse);
    }

    void EnableParticle() {
        transform.FindChild("PopupBox/FireParticle").gameObject.SetActive(true);
    }

    void onShortTap(Vector2 pos) {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        // Only colliders in layer mask 512 (layer 9) within 10 units along the ray can be hit.
        RaycastHit2D rayhit = Physics2D.Raycast(ray.origin, ray.direction, 10.0F, 512);

        if (rayhit.collider != null) {
            // Both buttons need isTouchAvailable; OnButtonClick then disables touch, so a second
            // tap before the delayed Invoke is ignored.
            if (rayhit.transform.name == "btn-closeShare" && GameController.instance.isTouchAvailable()== true) {
                OnButtonClick(rayhit.transform);
                Invoke("OnCloseClick", GameController.instance.Invokedelay);
            } 
            else if (rayhit.transform.name == "btn-FBShare" && GameController.instance.isTouchAvailable() == true) {
                OnButtonClick(rayhit.transform);
                Invoke("OnShareClick",GameController.instance.Invokedelay);
            }
        }
    }
    void OnCloseClick()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }
    /// <summary>
    /// Runs when FacebookHelper raises its display-screen event; if the user is now logged in, the
    /// share goes on without another tap.
    /// </summary>
    void HandleOnResponse() {
        if(FacebookHelper.instance.isUserLoggedIn())
        {
           OnShareClick();
        }
    }
    void StartLoadingIndicator()
    {
        if(LoadingBar == null)
        {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar", true);
            LoadingBar.transform.parent = this.transform;
            LoadingBar.transform.position = new Vector3(0,0,-9);
            // Started by name so that StopCoroutine with the same string in StopLoadingIndicator
            // can cancel it.
            this.StartCoroutine("StartThresholdTimer");
        }
    }
    IEnumerator StartThresholdTimer(){
        // realtimeSinceStartup keeps the 10 s timeout running even when Time.timeScale is zero.
        float pauseTime = Time.realtimeSinceStartup + 10f;
        while (Time.realtimeSinceStartup < pauseTime)
           yield return 0;
       GameController.instance.EnableTouch();
       StopLoadingIndicator();
    }

    void StopLoadingIndicator()
    {
        if(LoadingBar != null)
        {
            // Cancelling the timer stops it from later re-enabling touch for a request that has
            // already finished.
            this.StopCoroutine("StartThresholdTimer");
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }

    void FBLogin()
    {
        // No share is started in this callback: success only logs an event, and failure removes
        // any indicator still showing.
        FacebookHelper.instance.Login(IsUserLogedIn =>
        {
            if(IsUserLogedIn)
            {
                GameController.instance.LogFlurryEvent("Social","2_Facebook_Login_From","Episode_Unlocked");
           }
           else
           {
            StopLoadingIndicator();
        }
    });
    }

    void OnShareClick()
    {
        int opensharepopupforIndia=PlayerPrefs.GetInt("opensharepopupforIndia",1);

        if (GameController.instance.isInternetAvailable() == true) 
        {
            
            if(FacebookHelper.instance.isUserLoggedIn() == true)
            {
                StartLoadingIndicator();
                // Touch is blocked for 2 s while the dialog opens; the indicator's 10 s timer is
                // the fallback that re-enables it.
                GameController.instance.DisableTouchForDelay(2f);
                SetPostImage();
            }
            else
            {
                FBLogin();
            }
        }
        else 
            GameController.instance.ShowMessage(true);
  }

  void SetPostImage()
{
     string PostMessage ="I've unlocked in Balloon Paradise!";
      string PostonLevel ="Episode Unlocked!";
      string postname = "banner_english.jpg";
      
      
      // Any locale not listed keeps the English banner set above.
      if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
      {
          postname = "banner_english.jpg";

      }
      else if(LocaleManager.instance.currentLocale == LocaleManager.Locales.GUJ)
      {
           postname = "banner_gujarati.jpg";
       }
       else if(LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN)
      {
           postname = "banner_hindi.jpg";
       }
       else if(LocaleManager.instance.currentLocale == LocaleManager.Locales.MTH)
      {
           postname = "banner_marathi.jpg";
       }
       else if(LocaleManager.instance.currentLocale == LocaleManager.Locales.PAN)
      {
           postname = "banner_panjabi.jpg";
       }

// No separator is added, so FBPost_Image_Path must supply one, e.g. a path ending in "/" plus
// "banner_hindi.jpg".
string PostImageUrl =  FacebookHelper.instance.FBPost_Image_Path+postname;
     
     FacebookHelper.instance.PostMessageDialog(Constants.FBSTORELINK,PostMessage,PostImageUrl,PostonLevel,PostHandler1);  
 }
/// <summary>
/// The indicator is stopped for every result; on failure the share button stays visible for another
/// try.
/// </summary>
void PostHandler1(bool isresult)
{
     StopLoadingIndicator();

        if(isresult == true)
      {   
            GameController.instance.LogFlurryEvent("Social","8_Facebook_Share","Episode_Unlocked");
            transform.FindChild("EpisodePhoto/btn-FBShare").gameObject.SetActive(false);
            PlayerPrefs.SetInt("FBEpisodeShare",1);
           Invoke("OnCloseClick",0.5f);
      }
}

/// <summary>
/// Logs in to Twitter first if needed, with the indicator shown during login, and posts only after
/// a successful login.
/// </summary>
void OnTWShare()
{
    if(FacebookHelper.instance.isInternetAvailable())
    	{
    		if(!FacebookHelper.instance.twitterInstance.isUserLoggin())
    		{
                StartLoadingIndicator();
    			FacebookHelper.instance.twitterInstance.Login(IsUserLogedIn =>
    				{
                        StopLoadingIndicator();
    					if(IsUserLogedIn == true)
    					{
    						OnSuccessfullyTwittwePost();
    					}
    				});
    		}
    		else
    		{
    			OnSuccessfullyTwittwePost();
    		}
    	}
    	else
    	{
       GameController.instance.DisableTouchForDelay(0.6f);
       GameController.instance.ShowMessage("txt_note","common_msg_1",false);
    	}
}

void OnSuccessfullyTwittwePost()
{
     StartLoadingIndicator();
     string txtTweetMsg = LocaleManager.instance.GetLocaleString("txt_tweetpost_episode_unlocked");
     string textToPost = txtTweetMsg + " " + Constants.TWITTERLINK;
     // Disabling the collider blocks a second tweet while the dialog is open; it is enabled again
     // only when the post fails.
     transform.FindChild("EpisodePhoto/btn-TWShare").GetComponent<Collider2D>().enabled = false;
     FacebookHelper.instance.twitterInstance.PostDialog(textToPost,isShare =>
                {
                    StopLoadingIndicator();
                    if(isShare == true)
                    {
                        // The reward adds 10 to Coins and the same 10 to the FreeCoinStatus total
                        // in PlayerPrefs, e.g. 20 becomes 30.
                        GameController.Coins += 10;
                        GameController.instance.UpdateGameCurrencyFromConstans(0);

                        int FreeCoinStatus = PlayerPrefs.GetInt("FreeCoinStatus", 0);
                        FreeCoinStatus += 10;
                        PlayerPrefs.SetInt("FreeCoinStatus",FreeCoinStatus);
                        transform.FindChild("EpisodePhoto/btn-TWShare").gameObject.SetActive(false);
                        PlayerPrefs.SetInt("TWLevelCompletedShare",1);
                        Invoke("OnCloseClick",0.5f);
                    }
                    else
                    {
                         transform.FindChild("EpisodePhoto/btn-TWShare").GetComponent<Collider2D>().enabled = true;
                     }
 });

}
/// <summary>
/// Shared first step for every button: touch is disabled here and is expected to be re-enabled by
/// the action that follows.
/// </summary>
void OnButtonClick(Transform tapped_object) {
        GameController.instance.DisableTouch();
        GameController.instance.AddButtonTouchEffect(tapped_object,true);
    }
}
