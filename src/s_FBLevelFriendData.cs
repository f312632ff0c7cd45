/*
 * Shows one friend from FacebookHelper's server friend list in a popup with send-life and
 * send-moves buttons, each disabled when the friend's record says that gift cannot be sent.
 * SetFriendData must be called with the friend's uid to fill in the name, photo and button states.
 * A touched button waits 0.5 s, then sends one app request to that friend under a loading bar; on
 * success the event is logged and the popup closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class s_FBLevelFriendData : MonoBehaviour
{
    int indexId;
    string userId;
    Transform thisTransform;
    GameObject LoadingBar;
    void Awake()
    {
		// Every button and the friend's name and photo are looked up under this child.
		thisTransform = transform.FindChild("PopupBox");
    }
    void OnEnable()
    {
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
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10.0f);
        if (hit.collider != null)
        {
            // Buttons are matched by the exact name of the collider that was hit.
            if (hit.collider.name == "btn_sendlife")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);

                    GameController.instance.AddButtonTouchEffect(hit.transform);
                    // The send runs 0.5 s later, inside the 0.6 s touch lock, so the button effect
                    // shows first.
                    Invoke("OnSendLifeButtonClicked", 0.5f);
                }
            }
			else if (hit.collider.name == "btn_sendmoves")
		    {
			  if (GameController.instance.isTouchAvailable())
			  {
				GameController.instance.DisableTouchForDelay(0.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform);
				Invoke("OnSendMovesButtonClicked", 0.5f);
			   }
			 }
            else if (hit.collider.name == "close_FBSendGift")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);

                    GameController.instance.AddButtonTouchEffect(hit.transform);
                    Invoke("OnCloseButtonClicked", 0.5f);
                }
            }
        }
    }

    void OnSendLifeButtonClicked()
    {
        Fb_SendAppRequest("Life");
    }
    
    void OnSendMovesButtonClicked()
    {
        Fb_SendAppRequest("Moves");
    }
    void OnCloseButtonClicked()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }
    public void SetFriendData(string uId)
    {
      userId = uId; 
        // The uid must be in lstServerFriendData, since FindIndex returns -1 otherwise and the
        // indexing below would throw. indexId has to be set before SuccessfulluGiftSent, which
        // reads it.
        indexId = FacebookHelper.instance.lstServerFriendData.FindIndex(f=>f.id == uId);
        SuccessfulluGiftSent();
        // Only the first word of the name is shown, cut to 9 characters plus two dots when it is
        // longer than 10.
        string sName = FacebookHelper.instance.lstServerFriendData[indexId].name.Split(' ')[0];
        if (sName.Length > 10)
        {
            sName = sName.Substring(0,9)+"..";
        }
        thisTransform.FindChild("p_FBFriendContainer/txt-name").GetComponent<TextMesh>().text = sName;

        if (FacebookHelper.instance.lstServerFriendData[indexId].isImageLoaded)
        {
            thisTransform.transform.FindChild("p_FBFriendContainer/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = FacebookHelper.instance.lstServerFriendData[indexId].photoTexture;
        }
        else
        {
            thisTransform.transform.FindChild("p_FBFriendContainer/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id= FacebookHelper.instance.lstServerFriendData[indexId].id;
        }
       
    }
	
	void StartLoadingIndicator()
	{
		if (LoadingBar == null)
		{
			LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar", false); 
			// The world position is set before parenting, and assigning transform.parent keeps it,
			// so the bar stays at z = -9.5.
			LoadingBar.transform.position = new Vector3(0, 0, -9.5f);
			LoadingBar.transform.parent = this.transform;
			StartCoroutine("StartThresholdTimer");
		}
	}
	
	void StopLoadingIndicator()
	{
		if (LoadingBar != null)
		{
			StopCoroutine("StartThresholdTimer");
			Destroy(LoadingBar);
			LoadingBar = null;
		}
	}
	IEnumerator StartThresholdTimer()
	{
		// After 10 real seconds, unaffected by time scale, touch is re-enabled and the bar removed
		// if no callback has done so already.
		float pauseTime = Time.realtimeSinceStartup + 10.0f;
		while (Time.realtimeSinceStartup < pauseTime)
			yield return 0;
		GameController.instance.EnableTouch();
		StopLoadingIndicator ();
	}

    void Fb_SendAppRequest(string hitName)
    {
        StartLoadingIndicator ();
     
        List<string> fbIds = new List<string>();
      
        string m_Title = "Send Life!";
        // Life is the default; only Moves switches the title, message and request id.
        string m_Message = FacebookHelper.instance.MeName + " sent you a life in Balloon Paradise!";
		string id = "send_life";
        if (hitName == "Moves")
        {
            m_Title = "Send Move!";
            m_Message = FacebookHelper.instance.MeName + " sent you a move in Balloon Paradise!";
			id = "send_move";
        }

        List<string> m_Tags = new List<string>();

        // The request goes to this one friend only.
        fbIds.Add(userId);
        FacebookHelper.instance.SendAppRequest(m_Title, m_Message, fbIds, id, string.Empty, m_Tags, SendAppRequest_Callback);
  
        m_Tags.Clear();
        m_Tags = null;
        fbIds.Clear();
        fbIds = null;
        m_Title = null;
        m_Message = null;
    }
    void SendAppRequest_Callback(bool isSent)
    {
    	// The bar is removed on any result; the popup closes only when the request was sent.
    	StopLoadingIndicator ();
        if (isSent)
        {
            GameController.instance.LogFlurryEvent("Social", "6_Send_Gift_From", "Click_On_One_Friend_Popup_Episode_Screen");
            OnCloseButtonClicked();
        }
    }
    void SuccessfulluGiftSent()
    {
        // Each button whose gift is not allowed loses its collider, so the raycast no longer finds
        // it, and shows its disabled overlay; nothing here enables them again.
        if (!FacebookHelper.instance.lstServerFriendData[indexId].canSendMove)
        {
			thisTransform.FindChild("design_box/btn_sendmoves").GetComponent<BoxCollider2D>().enabled = false;
            thisTransform.FindChild("design_box/btn_sendmoves/img-disable").gameObject.SetActive(true);

        }
        if (!FacebookHelper.instance.lstServerFriendData[indexId].canSendLife)
        {
            thisTransform.FindChild("design_box/btn_sendlife").GetComponent<BoxCollider2D>().enabled = false;
            thisTransform.FindChild("design_box/btn_sendlife/img-disable").gameObject.SetActive(true);

        }
    }
}
