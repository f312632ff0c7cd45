/*
 * Shows a popup that lists pending Facebook app requests (lives and moves that friends sent or
 * asked for) and lets the player act on each one. OnEnable subscribes the touch handlers, shows a
 * loading bar and starts Facebook_EmailLoading, which copies
 * FacebookHelper.instance.lstappRequestsData into MsgAppRequestData. Facebook_EmailMessage then
 * builds one row per entry, or shows the invite-friends panel when there are none. A tapped row
 * button's index, read from its "btn_msg_N" name, selects the entry. After an accept or a
 * successful send, Facebook_MoveUp deletes the row, removes the request from both lists and shifts
 * later rows up. isTap blocks new taps while an action runs, and indexid carries the tapped index
 * into the send callbacks.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;
public class FB_MessageBox : MonoBehaviour
{

	/// <summary>
	/// Local copy of the requests. An entry's index equals the N in its row names
	/// "FB_MessageContainer_N" and "btn_msg_N", and Facebook_MoveUp keeps the names and the indices
	/// in step after each removal.
	/// </summary>
	private List<MsgLife> MsgAppRequestData;
	/// <summary>
	/// Holds the four request fields the box needs; data holds the request kind, which is compared
	/// against "send_life", "ask_life", "send_move" and "ask_move".
	/// </summary>
	public class MsgLife
	{

		public string request_id = string.Empty;
		public string sender_uid = string.Empty;
		public string data = string.Empty;
		public string SenderName = string.Empty;

		public void set(string reqId, string sUid, string Data, string senderName)
		{

			request_id = reqId;
			sender_uid = sUid;
			data = Data;
			SenderName = senderName;

		}

	}
	/// <summary>
	/// Parent of all message rows. It is assigned in Facebook_EmailMessage only when there are
	/// messages, and Facebook_MoveUp looks rows up under it.
	/// </summary>
	private GameObject FBMoveContainer;
	private Material font_yellow;
	
	/// <summary>
	/// Row index of the pending send action. Both send callbacks set it to -1 after answering, and
	/// they remove a row only while it is above -1.
	/// </summary>
	private int indexid;
	/// <summary>
	/// Cleared when a button press is accepted and set again once the action ends or fails, so only
	/// one action runs at a time.
	/// </summary>
	private bool isTap;
	private Transform thisTransform;

    private GameObject LoadingBar;

	private void Awake()
	{

		// Every later lookup of FBMoveContainer and InviteFriendContainer starts from this cached
		// "PopupBox" child.
		thisTransform = this.transform.FindChild("PopupBox");
	
	}

	private void OnEnable()
	{
        Gesture.onTouchDownE += OnTouchDownEvent;
        Gesture.onMouse1DownE += OnTouchDownEvent;
        isTap = true;
        // The loading bar is shown before the coroutine starts, so it stays visible during the up
        // to 2.5 s wait; Facebook_EmailMessage removes it.
        StartLoadingIndicator();
		StartCoroutine("Facebook_EmailLoading");

		GameController.instance.GoogleAnalyticsLogScreens("Messages");

	}
	
	/// <summary>
	/// Fills FacebookHelper.instance.lstappRequestsData with a fixed set of request records and
	/// replaces whatever list it held. Each record is converted to FbAppRequestData: "ask_life"
	/// gets the status "request_received" and "send_life" gets "life_received".
	/// </summary>
	private void AddDataInFacebook()
	{
		
		List<AppRequestsClass> data2 = new List<AppRequestsClass>();
		
		AppRequestsClass data3 = new AppRequestsClass();
		data3.reqId = "550955228312358_100000000000002";
		data3.senderUid = "100000000000001";
		data3.senderName = "JaneSampleJane Sample";
		data3.data = "ask_life|";
		data3.message = "sample";
		data3.createdTime = "2013-12-04T11:44:52+0000";
		data2.Add(data3);
		
		data3 = new AppRequestsClass();
		data3.reqId = "594676473954239_100000000000002";
		data3.senderUid = "100000000000001";
		data3.senderName = "JaneSampleJane Sample";
		data3.data = "send_life|";
		data3.message = "sample";
		data3.createdTime = "2013-12-02T14:15:36+0000";
		data2.Add(data3);
		
		data3 = new AppRequestsClass();
		data3.reqId = "594676473954239_100000000000002";
		data3.senderUid = "100000000000001";
		data3.senderName = "JaneSampleJane Sample";
		data3.data = "send_life|";
		data3.message = "sample";
		data3.createdTime = "2013-12-02T14:15:36+0000";
		data2.Add(data3);
		data3 = new AppRequestsClass();
		data3.reqId = "594676473954239_100000000000002";
		data3.senderUid = "100000000000001";
		data3.senderName = "JaneSampleJane Sample";
		data3.data = "send_life|";
		data3.message = "sample";
		data3.createdTime = "2013-12-02T14:15:36+0000";
		data2.Add(data3);
		data3 = new AppRequestsClass();
		data3.reqId = "594676473954239_100000000000002";
		data3.senderUid = "100000000000001";
		data3.senderName = "JaneSampleJane Sample";
		data3.data = "send_life|";
		data3.message = "sample";
		data3.createdTime = "2013-12-02T14:15:36+0000";
		data2.Add(data3);
		data3 = new AppRequestsClass();
		data3.reqId = "594676473954239_100000000000002";
		data3.senderUid = "100000000000001";
		data3.senderName = "JaneSampleJane Sample";
		data3.data = "send_life|";
		data3.message = "sample";
		data3.createdTime = "2013-12-02T14:15:36+0000";
		data2.Add(data3);
		data3 = new AppRequestsClass();
		data3.reqId = "594676473954239_100000000000002";
		data3.senderUid = "100000000000001";
		data3.senderName = "JaneSampleJane Sample";
		data3.data = "send_life|";
		data3.message = "sample";
		data3.createdTime = "2013-12-02T14:15:36+0000";
		data2.Add(data3);
		data3 = new AppRequestsClass();
		data3.reqId = "594676473954239_100000000000002";
		data3.senderUid = "100000000000001";
		data3.senderName = "JaneSampleJane Sample";
		data3.data = "send_life|";
		data3.message = "sample";
		data3.createdTime = "2013-12-02T14:15:36+0000";
		data2.Add(data3);
		data3 = new AppRequestsClass();
		data3.reqId = "594676473954239_100000000000002";
		data3.senderUid = "100000000000001";
		data3.senderName = "JaneSampleJane Sample";
		data3.data = "send_life|";
		data3.message = "sample";
		data3.createdTime = "2013-12-02T14:15:36+0000";
		data2.Add(data3);
		data3 = new AppRequestsClass();
		data3.reqId = "594676473954239_100000000000002";
		data3.senderUid = "100000000000001";
		data3.senderName = "JaneSampleJane Sample";
		data3.data = "send_life|";
		data3.message = "sample";
		data3.createdTime = "2013-12-02T14:15:36+0000";
		data2.Add(data3);
		
		List<FacebookHelper.FbAppRequestData> Data = new List<FacebookHelper.FbAppRequestData>();
		FacebookHelper.FbAppRequestData Data2 = null;
		foreach (AppRequestsClass temp in data2) {
				
			Data2 = new FacebookHelper.FbAppRequestData();
			string Message = string.Empty;
			string Additional = string.Empty;
			// The part of data before '|' is the request kind and the part after it is passed on
			// as Additional; for example, "ask_life|" gives Message "ask_life" and Additional
			// empty.
			string[] msgs = temp.data.Split('|');
				
			if(msgs.Count() > 0) {
				Message = msgs[0];
				Additional = msgs[1];
			} else {
				Message = temp.data;
			}
				if(Message.Equals("ask_life")) {
				Data2.set(temp.reqId, temp.senderUid, Message, temp.senderName, temp.message, temp.createdTime, "request_received", Additional);
			} else if(Message.Equals("send_life")) {
				Data2.set(temp.reqId, temp.senderUid, Message, temp.senderName, temp.message, temp.createdTime, "life_received", Additional);
			}

			if(Data2.request_id!=null)
				Data.Add(Data2);
			Data2 = null;
		}
		// Sorts ascending by comparing the timestamp strings. In this fixed format with the same
		// offset, a character-by-character comparison follows time order, so after Reverse the
		// latest request comes first.
		Data.Sort(delegate (FacebookHelper.FbAppRequestData appRequests, FacebookHelper.FbAppRequestData appRequests2)
		{
			return String.Compare(appRequests.createdTime.ToString(),  appRequests2.createdTime.ToString());
		});
		Data.Reverse();
		FacebookHelper.instance.lstappRequestsData = Data;
		
	}
	

	/// <summary>
	/// Undoes the subscriptions made in OnEnable so a hidden box no longer receives taps, and tells
	/// the helper that the request view closed.
	/// </summary>
	private void OnDisable()
	{
        FacebookHelper.instance.AppRequestClose(true);
        Gesture.onTouchDownE -= OnTouchDownEvent;
        Gesture.onMouse1DownE -= OnTouchDownEvent;
	}

    /// <summary>
    /// Casts a ray from the UI camera through the screen point and runs a 2D raycast 10 units long,
    /// then tells buttons apart by a substring of their name. Every branch requires isTap and
    /// GameController's touch availability, clears isTap and locks touch for a short delay. Row
    /// buttons act at once, while close and invite run 0.5 s later through Invoke, matching the
    /// lock.
    /// </summary>
    private void OnTouchDownEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f);
        if (hit.collider != null)
        {
            if (hit.transform.name.Contains("btn_msg_"))
            {
				if(isTap) {
					if(GameController.instance.isTouchAvailable()) {

						// Facebook_BtnClickMessage sets isTap back to true and clears it again
						// only when an action really starts. The close and invite branches leave
						// it false because the box is leaving.
						isTap = false;
                        GameController.instance.DisableTouchForDelay(1f);
						GameController.instance.AddButtonTouchEffect(hit.transform, true);
						Facebook_BtnClickMessage(hit.transform.gameObject);
					}
				}
				
            } else if (hit.transform.name.Contains("btn-close-fbmessage"))
            {
				if(isTap) {
					
					if(GameController.instance.isTouchAvailable()) {
						
						isTap = false;
						
                        GameController.instance.DisableTouchForDelay(0.5f);
						GameController.instance.AddButtonTouchEffect(hit.transform, true);
						Invoke("OnCloseClick", 0.5f);
						
					}
				}
			}

			else if (hit.transform.name.Contains("btn_fbInviteFriends"))
			{

				if (isTap) {
					
					if (GameController.instance.isTouchAvailable()) {
						
						isTap = false;
						
                        GameController.instance.DisableTouchForDelay(0.5f);
						GameController.instance.AddButtonTouchEffect(hit.transform, true);
						Invoke("OnInviteClick", 0.5f);
						
					}
				}
			}
        }
    }

	private void OnInviteClick()
	{

		// Closes this box before the invite popup is spawned, then loads the invite data and
		// pushes the new popup onto the window stack.
		GameController.instance.OnCloseButtonPressed(true);
   		GameObject fbInviter = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBInviteFriends", false);
		fbInviter.GetComponent<s_FBInviteFriends>().LoadInviteFriendsData(false);
		GameController.instance.PushWindow(fbInviter);
	}

	private void OnCloseClick()
	{
        GameController.instance.OnCloseButtonPressed(true);
	}

	
	/// <summary>
	/// If the helper has no requests, it asks for them and waits a fixed 2 s rather than for a
	/// reply; whatever the list holds then is copied. After another 0.5 s it calls
	/// AppRequestClose(false) and builds the rows.
	/// </summary>
	private IEnumerator Facebook_EmailLoading()
	{
		
		if (FacebookHelper.instance.lstappRequestsData.Count <= 0)
		{
			FacebookHelper.instance.CheckAppRequest(null);
			yield return new WaitForSeconds(2f);
		}
		// A fresh list is made on every enable, so reopening the box rebuilds from the helper list
		// instead of appending to old entries.
		MsgAppRequestData = new List<MsgLife>();
		foreach (FacebookHelper.FbAppRequestData temp in FacebookHelper.instance.lstappRequestsData)
		{
			MsgLife Life1 = new MsgLife();
			Life1.set(temp.request_id, temp.sender_uid, temp.data, temp.SenderName);
			this.MsgAppRequestData.Add(Life1);
		}
		
		yield return new WaitForSeconds(0.5f);
		FacebookHelper.instance.AppRequestClose(false);
		Facebook_EmailMessage();
	}
	
    /// <summary>
    /// Spawns the bar only if none exists, parents it to this box, places it at the origin with z
    /// -9.5, hides its backlay and tints its text.
    /// </summary>
    private void StartLoadingIndicator()
    {
        if (LoadingBar == null)
        {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar", true);
            LoadingBar.transform.position = new Vector3(0f, 0f, -9.5f);
            LoadingBar.transform.parent = this.transform;

            LoadingBar.transform.FindChild("background-backlay").gameObject.SetActive(false);
            LoadingBar.transform.FindChild("txt").GetComponent<TextMesh>().color = new Color(0.27f, 0.31f, 0.11f, 1f);

        }
    }

    private void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }

	/// <summary>
	/// Lays rows out top-down from local y 2.3 in steps of 1.2 and sets the scroll length to count
	/// × 1.2. For 3 messages the rows sit at y 2.3, 1.1 and -0.1, and ContentLength is 3.6.
	/// </summary>
	private void Facebook_EmailMessage()
	{
		if (MsgAppRequestData.Count > 0)
		{
			FBMoveContainer = thisTransform.FindChild("FBMoveContainer").FindChild("Content-FBFriends").gameObject;
			FBMoveContainer.SetActive(false);
			
			GameObject FB_MessageContainer;
			
			float FB_Height = 2.3f;
			int Id = 0;

			FBMoveContainer.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = MsgAppRequestData.Count * 1.2f;	// for scroller

			FBMoveContainer.SetActive(true);
			
			foreach (MsgLife temp in MsgAppRequestData) {
				

				FB_MessageContainer = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBMessageContainer", false);
				FB_MessageContainer.name = "FB_MessageContainer_" + Id;
				FB_MessageContainer.transform.parent = FBMoveContainer.transform;
				FB_MessageContainer.transform.localScale = Vector3.one;
				FB_MessageContainer.transform.localPosition = new Vector3(0, FB_Height, 0);	
				
				// If the sender is in the server friend list, an already-loaded photo is applied
				// directly; otherwise s_FBImageUpdate is added with the friend's id. Senders not
				// in the list keep the prefab image.
				int lstServerFriendIndex = FacebookHelper.instance.lstServerFriendData.FindIndex(f => f.id == temp.sender_uid);
				if (lstServerFriendIndex > -1) {
					if (FacebookHelper.instance.lstServerFriendData[lstServerFriendIndex].isImageLoaded) {
						FB_MessageContainer.transform.FindChild("img-fbuserframe").FindChild("FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = FacebookHelper.instance.lstServerFriendData[lstServerFriendIndex].photoTexture;
					}else{
						FB_MessageContainer.transform.FindChild("img-fbuserframe/FBLevelFRImg").gameObject.AddComponent <s_FBImageUpdate>().id = FacebookHelper.instance.lstServerFriendData[lstServerFriendIndex].id;
					}
				}
				 
				LocaleText custLocaleTxt = FB_MessageContainer.transform.FindChild("txt-message").GetComponent<LocaleText>();	
				if(OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
				{
					custLocaleTxt.TextWrapWidth = 1.7f;
				}

				string formatedSendername = Regex.Unescape(temp.SenderName.Split(' ')[0]);
				
				// The request kind picks the localized text, with "###" replaced by the name. The
				// ask kinds switch the button sprite to "Send_Btn" with label "txt_send", and the
				// move kinds switch the icon to "moves". Any other kind keeps the prefab text.
				if(temp.data.Equals("send_life")) {
					custLocaleTxt.SetLocaleFormattedTextID_DefaultWrap("txt_fbmsglifeaccept", "###", formatedSendername);				
				}else if(temp.data.Equals("ask_life")) {
					
					custLocaleTxt.SetLocaleFormattedTextID_DefaultWrap("txt_fbmsglifesend", "###", formatedSendername);				
					tk2dSprite SendBtn = FB_MessageContainer.transform.FindChild("btn_msg").GetComponent<tk2dSprite>();
					SendBtn.spriteId = SendBtn.GetSpriteIdByName("Send_Btn");
					FB_MessageContainer.transform.FindChild("btn_msg/txt-btn").GetComponent<LocaleText>().SetLocaleTextID("txt_send");

					
				}else if(temp.data.Equals("send_move")) {

					custLocaleTxt.SetLocaleFormattedTextID_DefaultWrap("txt_fbmsgmoveaccept", "###", formatedSendername);				
					
					tk2dSprite picture = FB_MessageContainer.transform.FindChild("btn_msg/img-icon").GetComponent<tk2dSprite>();
					picture.spriteId = picture.GetSpriteIdByName("moves");
					
				} else if(temp.data.Equals("ask_move")) {
					
					custLocaleTxt.SetLocaleFormattedTextID_DefaultWrap("txt_fbmsgmovesend", "###", formatedSendername);				
					
					tk2dSprite SendBtn = FB_MessageContainer.transform.FindChild("btn_msg").GetComponent<tk2dSprite>();
					SendBtn.spriteId = SendBtn.GetSpriteIdByName("Send_Btn");
					
					tk2dSprite picture = FB_MessageContainer.transform.FindChild("btn_msg/img-icon").GetComponent<tk2dSprite>();
					picture.spriteId = picture.GetSpriteIdByName("moves");
					FB_MessageContainer.transform.FindChild("btn_msg/txt-btn").GetComponent<LocaleText>().SetLocaleTextID("txt_send");
					
				}
				

				FB_Height -= 1.2f;

				// Renames the button with the same Id as its row. OnTouchDownEvent matches
				// "btn_msg_", and Facebook_BtnClickMessage parses the number back out of the name.
				FB_MessageContainer.transform.FindChild("btn_msg").name = "btn_msg_" + Id;
				Id++;
				
			}
		}else{
			// With no messages, the list is hidden and the invite panel is shown with the player's
			// own photo, found by MeId.
			thisTransform.FindChild("FBMoveContainer").gameObject.SetActive(false);
			
			int lstServerFriendIndex = FacebookHelper.instance.lstServerFriendData.FindIndex(f => f.id == FacebookHelper.instance.MeId);
			if (lstServerFriendIndex > -1) {
				if (FacebookHelper.instance.lstServerFriendData[lstServerFriendIndex].isImageLoaded) {
					thisTransform.FindChild("InviteFriendContainer/p_FBFriendContainer/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = FacebookHelper.instance.lstServerFriendData[lstServerFriendIndex].photoTexture;
				}else{
					thisTransform.FindChild("InviteFriendContainer/p_FBFriendContainer/FBLevelFRImg").gameObject.AddComponent <s_FBImageUpdate>().id = FacebookHelper.instance.lstServerFriendData[lstServerFriendIndex].id;
				}
			}

			thisTransform.FindChild("InviteFriendContainer").gameObject.SetActive(true);
		}
      
        StopLoadingIndicator();
	}
	
	private void Facebook_BtnClickMessage(GameObject hit)
	{
		// Splitting on '_' gives "btn", "msg" and N, so "btn_msg_3" selects MsgAppRequestData[3].
		int id = System.Int32.Parse(hit.transform.name.Split('_')[2]);
		isTap = true;

		// The action starts only when the user is logged in, the kind matches and the internet is
		// available. Then isTap is cleared and indexid is set; otherwise isTap stays true and the
		// row stays tappable.
		if (FacebookHelper.instance.isUserLoggedIn()) {

			if (MsgAppRequestData[id].data.Equals("send_life")) {
				if (GameController.instance.isInternetAvailable()) {
					
					isTap = false;
					indexid = id;
					Facebook_AcceptLife();
				}
			}
			
			else if (MsgAppRequestData[id].data.Equals("ask_life")) {
				if (GameController.instance.isInternetAvailable()) {
					isTap = false;
					indexid = id;
					Facebook_SendLife(MsgAppRequestData[id].sender_uid);					
				}
			
			} else if (MsgAppRequestData[id].data.Equals("send_move")) {
				if (GameController.instance.isInternetAvailable()) {
					isTap = false;
					indexid = id;
					Facebook_AccpetMove(id);
				}
				
			} else if (MsgAppRequestData[id].data.Equals("ask_move")) {
				if (GameController.instance.isInternetAvailable()) {
					isTap = false;
					indexid = id;
					Facebook_SendMove(MsgAppRequestData[id].sender_uid);					
				}
			}
			
		} else {
			isTap = true;
		}
	}
	
	private void Facebook_AcceptLife()
	{

		// A life is added only while energy is below full. Otherwise a full-energy note is shown
		// and the request and its row stay in place.
		if (s_Energy.Full_Energy > s_Energy.Energy) {
            GameController.instance.LogFlurryEvent("Energy", "5_Life_Increase_With_Ask_Frien", "1");
            GameController.instance.LogFlurryEvent("Social", "9_Message_Box_Activity", "Accept_Life");
            GameController.instance.EnergyPlus(1);
			StartCoroutine("Facebook_MoveUp", indexid);
		} else {
			isTap = true;
			GameController.instance.DisableTouchForDelay(0.25f);	
			GameController.instance.ShowMessage("txt_note", "txt_FBFullEnergy", false);
		} 

	}
	
	/// <summary>
	/// Sends a "send_life" request to one friend. The PlayerPrefs flag "LifeSentFromMessage" is set
	/// before the request goes out, and the result arrives in SendEnergy_Callback.
	/// </summary>
	private void Facebook_SendLife(string FriendID)
	{

		string notification = "Send Life!";
		string addmsg = FacebookHelper.instance.MeName + " Sent You A Life In Balloon Paradise!";
		List<string> data = new List<string>();
		List<string> toData = new List<string>();
		
		toData.Add(FriendID);
		PlayerPrefs.SetInt("LifeSentFromMessage", 1);

		FacebookHelper.instance.SendAppRequest(notification, addmsg, toData, "send_life", string.Empty, data, SendEnergy_Callback);
	}
	
	/// <summary>
	/// On success it logs analytics and removes the row at indexid; on failure it re-enables taps.
	/// indexid is reset to -1 in both cases.
	/// </summary>
	private void SendEnergy_Callback(bool isSent)
	{
		
		if (isSent) {
            GameController.instance.LogFlurryEvent("Social", "9_Message_Box_Activity", "Send_Life");
            GameController.instance.LogFlurryEvent("Social", "6_Send_Gift_From", "Message_Box");
			
			if (indexid > -1) {
				StartCoroutine("Facebook_MoveUp", indexid);
			}
		} else {
			isTap = true;
		}
		indexid = -1;
		
	}

	
	/// <summary>
	/// Works like Facebook_SendLife but sends a "send_move" request, sets no PlayerPrefs flag, and
	/// reports back to SendMove_Callback.
	/// </summary>
	private void Facebook_SendMove(string FriendID)
	{
		
        string notification = "Send Moves!";
        string addmsg = FacebookHelper.instance.MeName + " Sent You Extra Move In Balloon Paradise!";
		List<string> data = new List<string>();
		List<string> toData = new List<string>();
		
		toData.Add(FriendID);
		
		FacebookHelper.instance.SendAppRequest(notification, addmsg, toData, "send_move", string.Empty, data, SendMove_Callback);
		
	}
	
	/// <summary>
	/// Same flow as SendEnergy_Callback, without the analytics events.
	/// </summary>
	private void SendMove_Callback(bool isSent)
	{
		
		if (isSent) {
			if (indexid > -1) {
				StartCoroutine("Facebook_MoveUp", indexid);
			}
		} else {
			isTap = true;
			
		}
		indexid = -1;
		
	}
	
	/// <summary>
	/// Unlike accepting a life, there is no cap here. It increments the static extra-move count,
	/// saves it to PlayerPrefs and removes the row.
	/// </summary>
	private void Facebook_AccpetMove(int Id)
	{
		
		GameController.GetExtraMoves += 1;
		PlayerPrefs.SetInt("GetExtraMoves", GameController.GetExtraMoves);
		
		
		StartCoroutine("Facebook_MoveUp", Id);
		
	}
	
	
	/// <summary>
	/// Destroys row index, deletes the matching helper request by request_id and removes the local
	/// entry. After 0.05 s it moves each later row into the previous row's position and renames it
	/// to the lower index. For example, with rows 0–3 and index 1, row 2 takes row 1's old position
	/// and becomes 1, and row 3 takes row 2's old position and becomes 2.
	/// </summary>
	private IEnumerator Facebook_MoveUp(int index)
	{

		Vector3 Position = FBMoveContainer.transform.FindChild("FB_MessageContainer_" + index).transform.position;
		Vector3 UpPosition = Vector3.zero;
		
		GameObject FB_Container = FBMoveContainer.transform.FindChild("FB_MessageContainer_" + index).gameObject;
		// Destroy takes effect only at the end of the frame, so the row is renamed first to keep
		// later lookups of "FB_MessageContainer_N" from finding the dying object.
		FB_Container.name = "deleteContainer";
		Destroy(FB_Container);
		FB_Container = null;
		int Msgindex;
		
		if (FacebookHelper.instance.lstappRequestsData.Count > 0) {
			// Must run before MsgAppRequestData.RemoveAt(index), because it reads that entry's
			// request_id.
			Msgindex = FacebookHelper.instance.lstappRequestsData.FindIndex(list => list.request_id == MsgAppRequestData[index].request_id);
			
			if (Msgindex > -1) {
				FacebookHelper.instance.lstappRequestsData[Msgindex].deleteRequest();
				FacebookHelper.instance.lstappRequestsData.RemoveAt(Msgindex);
			}
		} 
		
		MsgAppRequestData.RemoveAt(index);
		
		FacebookHelper.instance.AppRequestClose(false);
		yield return new WaitForSeconds(0.05f);
		
		if (MsgAppRequestData.Count > 0) {
			GameObject FBData;
			// After the removal, Count is one less than the old count, so i runs from index to
			// Count-1 and incre reaches the last old row.
			for (int i = index; i < MsgAppRequestData.Count; i++) {

				int incre = i + 1;
				FBData = FBMoveContainer.transform.FindChild("FB_MessageContainer_" + incre).gameObject;
				UpPosition = FBData.transform.position;
				FBData.transform.position = Position;
				FBData.name = "FB_MessageContainer_" + i;
				FBData.transform.FindChild("btn_msg_" + incre).name = "btn_msg_" + i;
				Position = UpPosition;
				
			}
			FBData = null;
			FBMoveContainer.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = MsgAppRequestData.Count * 1.2f;	// For scroller
            yield return new WaitForSeconds(0.4f);
			
		} else {
			// When the last message is gone, the invite panel is shown. Unlike the first build, an
			// unloaded photo gets no s_FBImageUpdate here.
			thisTransform.FindChild("FBMoveContainer").gameObject.SetActive(false);
			
			int lstServerFriendIndex = FacebookHelper.instance.lstServerFriendData.FindIndex(f => f.id == FacebookHelper.instance.MeId);
			if (lstServerFriendIndex > -1) {
				if (FacebookHelper.instance.lstServerFriendData[lstServerFriendIndex].isImageLoaded) {
					thisTransform.FindChild("InviteFriendContainer/p_FBFriendContainer/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = FacebookHelper.instance.lstServerFriendData[lstServerFriendIndex].photoTexture;
				}
			}

			thisTransform.FindChild("InviteFriendContainer").gameObject.SetActive(true);
		}

		// Taps are re-enabled only after this last wait, so the rows finish shifting before
		// another button can be pressed.
		yield return new WaitForSeconds(0.5f);
		isTap = true;
	}
	

}
