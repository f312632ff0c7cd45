/*
 * Drives the game-complete popup, whose Facebook, Twitter, rate and close buttons are found by
 * raycasting each touch or right-click down through the UI camera. A tap plays a button effect and
 * blocks touch briefly. The matching handler is then invoked by name after GameController's
 * Invokedelay. The share handlers check connectivity and log in first when needed. On a confirmed
 * share they store a PlayerPrefs flag and grey out that button, and OnEnable reads the same flags
 * so a finished share stays disabled on later openings. A loading bar with a ten-second real-time
 * timeout covers the wait for login or posting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class s_gameComplete : MonoBehaviour {

    Transform popup_container;
    GameObject LoadingBar;
    Transform thisTransform;
    float delay = 1.0f;

    void Awake()
    {
        // PopupBox is cached once here and every button lookup below goes through it, so OnEnable
        // relies on Awake having run first, which Unity does on the same object.
        thisTransform = transform.FindChild("PopupBox");
    }

    void OnEnable()
    {
        // Records that the popup has been shown; the value is set to 1 on every enable.
        PlayerPrefs.SetInt("GameCompleteShow", 1);

        Gesture.onTouchDownE += onShortTap;
        Gesture.onMouse1DownE += onShortTap;

        // A stored 1 means an earlier share succeeded. The button then loses its collider, which
        // the raycast in onShortTap needs, and gets the selected sprite.
        if (PlayerPrefs.GetInt("GameComplete_FBShare", 0) == 1)
        {
            thisTransform.FindChild("Buttons/btn-fb").GetComponent<Collider2D>().enabled = false;
            thisTransform.FindChild("Buttons/btn-fb").GetComponent<tk2dSprite>().SetSprite("select_shin");
        }
        if (PlayerPrefs.GetInt("GameComplete_TWShare", 0) == 1)
        {
            thisTransform.FindChild("Buttons/btn-tw").GetComponent<Collider2D>().enabled = false;
            thisTransform.FindChild("Buttons/btn-tw").GetComponent<tk2dSprite>().SetSprite("select_shin");
        }
    }

    void Start()
    {
        
    }

    void OnDisable()
    {
        Gesture.onTouchDownE -= onShortTap;
        Gesture.onMouse1DownE -= onShortTap;
    }

    void onShortTap(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        // The mask 1 << 9 (512) limits the ray to colliders on layer 9, and only hits within 10
        // units count.
        RaycastHit2D h = Physics2D.Raycast(ray.origin, ray.direction, 10f, 1 << 9);

        if (h.collider != null)
        {
            // Collider names are matched exactly, and each branch also requires isTouchAvailable,
            // so taps during a DisableTouchForDelay window are dropped.
            if (h.collider.name == "btn-fb" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(h.collider.transform);
                // Invoke finds the handler by its method name string, so renaming a handler
                // without updating this string makes the button do nothing.
                Invoke("OnFB_Click", GameController.instance.Invokedelay);
            }
            else if (h.collider.name == "btn-g+" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(h.collider.transform);
                Invoke("OnGplusClick", GameController.instance.Invokedelay);
            }
            else if (h.collider.name == "btn-rate" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(h.collider.transform);
                Invoke("OnRate_Click", GameController.instance.Invokedelay);
            }
            else if (h.collider.name == "btn-close-GameComplete" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(h.collider.transform);
                Invoke("OnClose_Click", GameController.instance.Invokedelay);
            }
            else if (h.collider.name == "btn-tw" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(h.collider.transform);
                Invoke("OnTwClick", GameController.instance.Invokedelay);
            }
        }
    }

    void StartLoadingIndicator()
    {
        // The null check keeps a single loading bar; calls while one exists do not restart the
        // timeout.
        if (LoadingBar == null)
        {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar", true);
            // Parented to the popup so it goes away with it, and placed at world z -9.5.
            LoadingBar.transform.parent = this.transform;
            LoadingBar.transform.position = new Vector3(0f, 0f, -9.5f);
            StartCoroutine("StartThresholdTimer");
        }
    }

    IEnumerator StartThresholdTimer()
    {
        // Uses real time so the ten-second timeout also runs out when Time.timeScale is zero.
        float pauseTime = Time.realtimeSinceStartup + 10.0f;
        while (Time.realtimeSinceStartup < pauseTime)
        {
            yield return 0;
        }
        // On timeout touch is re-enabled and the bar removed, so a login or post callback that
        // never arrives cannot leave the popup blocked.
        GameController.instance.EnableTouch();
        StopLoadingIndicator();
    }

    void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            Destroy(LoadingBar);
            LoadingBar = null;
            // Stopping the timeout here means a callback that arrives in time cancels the forced
            // EnableTouch.
            StopCoroutine("StartThresholdTimer");
        }
    }

    void OnTwClick()
    {
        // Offline taps show a common message and block touch for 0.6 seconds instead of opening
        // Twitter.
        if (GameController.instance.isInternetAvailable()) 
        {
            if (!FacebookHelper.instance.twitterInstance.isUserLoggin())
            {
                StartLoadingIndicator();     
		        // The bar is removed on any login result, and posting follows only a successful
		        // login.
		        FacebookHelper.instance.twitterInstance.Login((bool IsUserLogedIn) => {
			        StopLoadingIndicator();
			        if (IsUserLogedIn) {
                        TwittwePost();
                    }
                });
            }
		    else{
                TwittwePost();
            }
        }
        else
        {
            GameController.instance.DisableTouchForDelay(0.6f);
            GameController.instance.ShowMessage("txt_note", "common_msg_1", true);
            
        }
    }

    void TwittwePost()
    {
        string twPostText = "Amazing game!  Balloon Paradise is an addictive puzzle game.  See if you can beat it, like i did!";
        // Only a reported share (isShare true) stores GameComplete_TWShare and disables the
        // button; a cancelled dialog leaves it usable.
        FacebookHelper.instance.twitterInstance.PostDialog(twPostText, (bool isShare) => {
            if (isShare)
            {
                PlayerPrefs.SetInt("GameComplete_TWShare", 1);
                thisTransform.FindChild("Buttons/btn-tw").GetComponent<Collider2D>().enabled = false;
                thisTransform.FindChild("Buttons/btn-tw").GetComponent<tk2dSprite>().SetSprite("select_shin");
            }
        });
    }

    void OnGplusClick()
    {
    }

    void OnFB_Click()
    {
        if (GameController.instance.isInternetAvailable()) 
        {
            // A logged-in user goes straight to the post dialog, whose result is handled in
            // PostHandler1.
            if(FacebookHelper.instance.isUserLoggedIn())
            {
                StartLoadingIndicator();
                GameController.instance.DisableTouchForDelay(0.6f);       
                string description = "Amazing game! Balloon Paradise is an addictive puzzle game. See if you can beat it, like i did!";
                string caption = "Balloon Paradise Completed! ";
                FacebookHelper.instance.PostMessageDialog(Constants.FBSTORELINK, description,"http://www.studio.example/Balloon_Blitz/Facebook_CommonShare.jpg", caption, PostHandler1);
            }
            else
            {
                // FBLogin re-runs this method after a successful login, so the post follows
                // without a second tap.
                FBLogin();
            }
        }
        else
        {
            GameController.instance.DisableTouchForDelay(0.6f);
            GameController.instance.ShowMessage(true);
        }
    }

    void PostHandler1(bool isresult)
    {
        // The bar is removed whatever the result; only a true result stores GameComplete_FBShare
        // and disables the button.
        StopLoadingIndicator();
        if (isresult)
        {
            PlayerPrefs.SetInt("GameComplete_FBShare", 1);
            thisTransform.FindChild("Buttons/btn-fb").GetComponent<Collider2D>().enabled = false;
            thisTransform.FindChild("Buttons/btn-fb").GetComponent<tk2dSprite>().SetSprite("select_shin");
        }
    }

    void FBLogin()
    {
        FacebookHelper.instance.Login((bool IsUserLogedIn) => {
            if(!IsUserLogedIn)
            {
                StopLoadingIndicator();
                GameController.instance.DisableTouchForDelay(0.6f);
            }
            else
            {
                // The half-second delay re-enters OnFB_Click, which now takes the logged-in
                // branch.
                Invoke("OnFB_Click", 0.5f);
            }
        });
    }
    
    void OnRate_Click()
    {
        GameController.instance.OpenApplicationReviewPage();
    }

    void OnClose_Click() 
    {
        GameController.instance.OnCloseButtonPressed(true);
    }

    void OnButtonClick(Transform tapped_object)
    {
        // Every button blocks touch for 0.6 seconds and shows the touch effect before its handler
        // is invoked.
        GameController.instance.DisableTouchForDelay(0.6f);
        GameController.instance.AddButtonTouchEffect(tapped_object,true);        
    }
}
