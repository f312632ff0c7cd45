/*
 * Shows a popup that lists the player's Facebook friends with a tick box per row, and sends "ask
 * life" app requests to the ticked ones. Display_FBContainer builds one row per friend, excluding
 * the player's own id, and adds invitable friends only while the all-friends tab is active. It
 * records each row in lstFriendData, where the Id field holds the tick state (0 or 1) and Index
 * matches both the row's child position and the number in its name. OnTouchDownEvent raycasts each
 * tap and dispatches to toggling, select-all, tab switching, closing or sending. Sending runs as a
 * loop: InviteFriend sends up to 50 ids, the request callback schedules InviteFriend again, and an
 * empty queue ends the loop by rebuilding the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text.RegularExpressions;

public class s_FBAskLife : MonoBehaviour
{
	/// <summary>
	/// Cached "PopupBox" child set in Awake; every later FindChild path on the popup starts from
	/// it.
	/// </summary>
	private Transform thisTransform;
	private GameObject FBDetails;
	private int Tapid;
	private GameObject LoadingBar;
	private List<string> friends_id = new List<string>();
	private bool isAllFriendsSelected = true;

	private bool isSendInviteFriend;
	/// <summary>
	/// Rows currently on screen; entry i belongs to the child named "FB_FriendsContainer_i", and
	/// its Id flips between 0 and 1 as the tick toggles.
	/// </summary>
	private List<FriendsData> lstFriendData;
	private List<FriendsData> lstFriendSort;
	/// <summary>
	/// Queue of ticked friends still waiting to be sent; InviteFriend removes each batch from its
	/// front.
	/// </summary>
	private List<FriendsData> lstSendFriendData;
	private int Check_Counter;

	public class FriendsData
	{
		public int Id;
		public int Buck_Id;
		public int Index;
		public string friendUid;
		public string friendName;
		public bool isAppinstalled;
		public bool isImageDownload;
		public Texture2D UserPhoto;

		public FriendsData (int index, int id, string uid, string fname, bool isimagedownload, Texture2D userphoto, int buck_Id)
		{
			this.Index = index;
			this.Id = id;
			this.Buck_Id = buck_Id;
			this.friendUid = uid;
			this.friendName = fname;
			this.isImageDownload = isimagedownload;
			this.UserPhoto = userphoto;
		}

		public FriendsData (int index, int id, string uid, string fname, bool isimagedownload, Texture2D userphoto)
		{
			this.Index = index;
			this.Id = id;
			this.friendUid = uid;
			this.friendName = fname;
			this.isImageDownload = isimagedownload;
			this.UserPhoto = userphoto;
		}
	   
	}

	void Awake ()
	{
		thisTransform = transform.FindChild ("PopupBox");
	}

	void Start ()
	{
		StartLoadingIndicator (false);
		Display_FriendContainer ();
	}

	void OnEnable ()
	{
		// Touch and right-mouse-button presses go to one handler; OnDisable removes both so a
		// disabled popup gets no taps.
		Gesture.onTouchDownE += OnTouchDownEvent;
		Gesture.onMouse1DownE += OnTouchDownEvent;
	}

	void OnDisable ()
	{
		Gesture.onTouchDownE -= OnTouchDownEvent;
		Gesture.onMouse1DownE -= OnTouchDownEvent;
	}

	void OnTouchDownEvent (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		// 2D raycast from the UI camera, limited to distance 10, finds the collider under the tap.
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10);
		if (hit.collider != null) {
			
			// Row taps are recognised by the parent's name, because the collider sits on a child
			// of the spawned row.
			if (hit.transform.parent.name.Contains ("FB_FriendsContainer_")) {
				if (GameController.instance.isTouchAvailable ()) {
					GameController.instance.AddButtonTouchEffect (hit.transform, true);
					GameController.instance.DisableTouchForDelay (1.0f);
					// Splitting the parent's name on '_' gives the row index, e.g.
					// "FB_FriendsContainer_3" gives ["FB", "FriendsContainer", "3"] and so entry 3
					// of lstFriendData.
					int Id = int.Parse (hit.transform.parent.name.Split ('_') [2]);
					FriendsData f = lstFriendData [Id];
					f.Id = lstFriendData [Id].Id == 0 ? 1 : 0;
					// Shows the hit object's first child while the entry is ticked and hides it
					// while unticked, then refreshes the select-all and send button states.
					hit.transform.GetChild (0).gameObject.SetActive (lstFriendData [Id].Id == 1 ? true : false);
					CheckSelectAll ();
				}
			} else if (hit.transform.name.Contains ("btn_asklive")) {
				if (GameController.instance.isTouchAvailable ()) {
					GameController.instance.DisableTouchForDelay (1.0f);
					GameController.instance.AddButtonTouchEffect (hit.transform, true);
					// Snapshots the ticked entries at tap time; later tick changes do not affect
					// the batches being sent.
					lstSendFriendData = lstFriendData.FindAll ((FriendsData f) => {
						return f.Id == 1;
					});

					// With false, the spawned loading bar has no backlay and starts no timeout
					// timer.
					StartLoadingIndicator (false); 
					Invoke ("InviteFriend", GameController.instance.Invokedelay);
				}
			} else if (hit.transform.name.Contains ("btn_selectall")) {                
				if (GameController.instance.isTouchAvailable ()) {
					GameController.instance.DisableTouchForDelay (1.0f);
					GameController.instance.AddButtonTouchEffect (hit.transform, true);
					SelectAll_InviteFriend ();
				}
			} else if (hit.transform.name == "btn-close-fbFriend") {
				if (GameController.instance.isTouchAvailable ()) {
					GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit.transform, true);
					Invoke ("OnClosePress", 0.5f);
				}
			} else if (hit.transform.name.Contains ("btn_fbInviteFriends")) {
				if (GameController.instance.isTouchAvailable ()) {
					GameController.instance.DisableTouchForDelay (0.5f);
					GameController.instance.AddButtonTouchEffect (hit.transform, true);
					Invoke ("OnInviteClick", 0.5f);
				}
			} else if (hit.transform.name == "btn_selectAllFriend") {
				// Each tab button only reacts when the other tab is active: it highlights itself,
				// greys the other tab, and rebuilds the list after 0.5 s, which resets every tick.
				if (GameController.instance.isTouchAvailable () && !isAllFriendsSelected) {
					isAllFriendsSelected = true;
					GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit.transform, true);
					hit.transform.FindChild ("txt-allfriends").GetComponent<TextMesh> ().color = new Color (1f, 1f, 1f);
					hit.transform.FindChild ("img-disable").gameObject.SetActive (false);
					thisTransform.transform.FindChild ("btn_selectGameFriend/txt-gamefriend").GetComponent<TextMesh> ().color = new Color (0.55f, 0.44f, 0.55f);
					thisTransform.transform.FindChild ("btn_selectGameFriend/img-disable").gameObject.SetActive (true);
					Invoke ("Display_FBContainer", 0.5f);
				}
			} else if (hit.transform.name == "btn_selectGameFriend") {
				if (GameController.instance.isTouchAvailable () && isAllFriendsSelected) {
					isAllFriendsSelected = false;
					GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit.transform, true);
					hit.transform.FindChild ("txt-gamefriend").GetComponent<TextMesh> ().color = new Color (1f, 1f, 1f);
					hit.transform.FindChild ("img-disable").gameObject.SetActive (false);
					thisTransform.transform.FindChild ("btn_selectAllFriend/txt-allfriends").GetComponent<TextMesh> ().color = new Color (0.55f, 0.44f, 0.55f);
					thisTransform.transform.FindChild ("btn_selectAllFriend/img-disable").gameObject.SetActive (true);
					Invoke ("Display_FBContainer", 0.5f);
				}
			}
		}
	}

	private void OnInviteClick ()
	{
		GameController.instance.OnCloseButtonPressed (true);
		// Closes this popup, then opens the invite-friends popup and pushes it onto the window
		// stack.
		GameObject container = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/p_FBInviteFriends", false);
		container.GetComponent<s_FBInviteFriends> ().LoadInviteFriendsData (false);
		GameController.instance.PushWindow (container);
	}

	private void OnClosePress ()
	{
		GameController.instance.OnCloseButtonPressed (true);
	}

	/// <summary>
	/// Spawns the loading bar only if none exists, so a second call while one is showing ignores
	/// isEnabled; only with isEnabled true does it show the backlay and start the 10-second
	/// timeout.
	/// </summary>
	void StartLoadingIndicator (bool isEnabled = true)
	{
		if (LoadingBar == null) {
			LoadingBar = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/LoadingBar", true);
			LoadingBar.transform.parent = transform;
			LoadingBar.transform.localPosition = new Vector3 (0, 0, -1.0f);
			LoadingBar.transform.FindChild ("background-backlay").GetComponent<Renderer> ().enabled = isEnabled;
			LoadingBar.transform.FindChild ("txt").GetComponent<TextMesh> ().color = new Color (0.27f, 0.31f, 0.11f, 1f);
			if (isEnabled)
				StartCoroutine ("StartThresholdTimer");
		}
	}

	IEnumerator StartThresholdTimer ()
	{
		// Uses real time, so the 10-second limit holds even when Time.timeScale is changed; the
		// loop yields once per frame until then.
		var pauseTime = Time.realtimeSinceStartup + 10f;
		while (Time.realtimeSinceStartup < pauseTime)
			yield return 0;
		// On timeout, touch is re-enabled and the bar removed, so the popup cannot stay blocked
		// indefinitely.
		GameController.instance.EnableTouch ();
		StopLoadingIndicator ();
	}

	void StopLoadingIndicator ()
	{
		if (LoadingBar != null) {
			// Stops the timeout by name (it was started by name) before destroying the bar, so a
			// finished load does not later trigger the timeout's EnableTouch.
			StopCoroutine ("StartThresholdTimer");
			Destroy (LoadingBar);
			LoadingBar = null;
		}
	}

	void Display_FriendContainer ()
	{
		Display_FBContainer ();
	}

	void Display_FBContainer ()
	{
		FBDetails = thisTransform.gameObject;
		StartLoadingIndicator ();
		// Removes every existing row before rebuilding; the rebuilt rows all start unticked.
		foreach (Transform item in FBDetails.transform.FindChild("FBMoveContainer").FindChild ("Content-FBFriends")) {
			Destroy (item.gameObject);
		}

		List<FacebookHelper.ServerFriendsData> lstServerData = new List<FacebookHelper.ServerFriendsData> ();
		if(lstFriendData == null)
			lstFriendData = new List<FriendsData> ();
		lstFriendData.Clear ();
		
		List<FriendsData> lstFriendsData = new List<FriendsData> ();
		
		// Excludes the player's own entry, matched against MeId.
		List<FacebookHelper.ServerFriendsData> list = FacebookHelper.instance.lstServerFriendData.FindAll ((FacebookHelper.ServerFriendsData f) => {
			return f.id != FacebookHelper.instance.MeId;
		});
		
		foreach (FacebookHelper.ServerFriendsData item in list) {
			lstFriendsData.Add (new FriendsData (0, 0, item.id, item.name, item.isImageLoaded, item.photoTexture));
		}
		// Invitable friends are appended only on the all-friends tab; the game-friends tab shows
		// server friends only.
		if (isAllFriendsSelected) {
			List<FacebookHelper.InviteFriendsData> lstInviteData = FacebookHelper.instance.lstInviteFriendData;
			if (lstInviteData.Count > 0) {
				foreach (FacebookHelper.InviteFriendsData item in lstInviteData) {
					lstFriendsData.Add (new FriendsData (0, 0, item.id, item.name, item.isImageLoaded, item.photoTexture));
				}
			}
		}

		if (lstFriendsData.Count > 0) {

			GameObject TempContent = FBDetails.transform.FindChild ("FBMoveContainer/Content-FBFriends").gameObject;
			// The content is kept inactive while rows are spawned and reactivated once all are
			// placed.
			TempContent.SetActive (false);

			friends_id.Clear ();
			if (lstFriendSort == null)
				lstFriendSort = new List<FriendsData> ();
			lstFriendSort.Clear ();
			// Rows start at y = 1.7 and step down by 1.2; for 3 friends they sit at 1.7, 0.5 and
			// -0.7, and the scroll length is 3 × 1.2 = 3.6.
			float ypos = 1.7f;
			GameObject tempFriendsContainer;
		
			int i = 0;
			float offset = 1.2f;
			int countfriendsnumber = lstFriendsData.Count;
			List<FriendsData> lstTempFriendData = lstFriendsData;
			int lastCount = 0;
			if (lstFriendsData.Count > countfriendsnumber) {
				int k = 0;
				if (lstFriendsData.Count - k >= countfriendsnumber) {
					lstTempFriendData = lstFriendsData.GetRange (k, countfriendsnumber);
				} else {
					lstTempFriendData = lstFriendsData.GetRange (k, lstFriendsData.Count - k);
				}
				foreach (FriendsData temp in lstTempFriendData) {
					lstFriendSort.Add (new FriendsData (0, 0, temp.friendUid, temp.friendName, temp.isImageDownload, temp.UserPhoto));
				}
				if (lstFriendSort.Count < countfriendsnumber) {
					int remainder = countfriendsnumber - lstFriendSort.Count;
					lstTempFriendData = lstFriendsData.GetRange (0, remainder);
					foreach (FriendsData temp in lstTempFriendData) {
						lstFriendSort.Add (new FriendsData (0, 0, temp.friendUid, temp.friendName, temp.isImageDownload, temp.UserPhoto));
					}
					lastCount = remainder;
				} else {
					lastCount = k + countfriendsnumber;
				}
				PlayerPrefs.SetInt ("AskLifeDispalyList", lastCount);
			} else {
				foreach (FriendsData temp in lstFriendsData) {
					lstFriendSort.Add (new FriendsData (0, 0, temp.friendUid, temp.friendName, temp.isImageDownload, temp.UserPhoto));
				}
			}

			TempContent.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = lstFriendSort.Count * offset;

			foreach (FriendsData item in lstFriendSort) {
				tempFriendsContainer = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/p_FBInviteFriendContainer", false);
				tempFriendsContainer.name = "FB_FriendsContainer_" + i;
				tempFriendsContainer.transform.parent = TempContent.transform;
				tempFriendsContainer.transform.localScale = Vector3.one;
				tempFriendsContainer.transform.localPosition = new Vector3 (0, ypos, 0);

				// Unescapes the stored name, then shortens anything over 19 characters to its
				// first 18 plus "..", so a 25-character name shows as 20 characters while a
				// 19-character name is kept whole.
				string str = Regex.Unescape (item.friendName);
				if (str.Length > 19) {
					str = str.Substring (0, 18) + "..";    
				}
				tempFriendsContainer.transform.FindChild ("txt-username").GetComponent<TextMesh> ().text = str;
				str = string.Empty;
				// Uses the already downloaded photo when there is one; otherwise it attaches
				// s_FBImageUpdate to the image object with the friend's uid.
				if (item.isImageDownload) {
					tempFriendsContainer.transform.FindChild ("img-fbuserframe/FBLevelFRImg").GetComponent<Renderer> ().material.mainTexture = item.UserPhoto; 
				} else {
					tempFriendsContainer.transform.FindChild ("img-fbuserframe/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate> ().id = item.friendUid;               
				}
				// Registered with Index i and Id 0, which keeps lstFriendData order, row names and
				// child order in step for the index lookups in the tap handler and
				// SelectAll_InviteFriend.
				lstFriendData.Add (new FriendsData (i, 0, item.friendUid, item.friendName, item.isImageDownload, item.UserPhoto));
				tempFriendsContainer.transform.FindChild ("btn_select/img-icon").gameObject.SetActive (false);
				i++;
				ypos -= offset;
			}
			tempFriendsContainer = null;
			CheckSelectAll ();

			TempContent.SetActive (true);

			// The cut-image mask is shown only when there are 5 or more friends.
			if (lstFriendsData.Count >= 5) {
				FBDetails.transform.FindChild ("FBMoveContainer/Masks/cut-image").gameObject.SetActive (true);
			} else {
				FBDetails.transform.FindChild ("FBMoveContainer/Masks/cut-image").gameObject.SetActive (false);
			}

			lstFriendsData = null;
		} else {
			// With no friends at all, the list and every action button are hidden and only the
			// "dontplayalone" text is shown.
			FBDetails.transform.FindChild ("FBMoveContainer/Masks/cut-image").gameObject.SetActive (false);
			thisTransform.FindChild ("FBMoveContainer").gameObject.SetActive (false);
			thisTransform.FindChild ("btn_asklive").gameObject.SetActive (false);
			thisTransform.FindChild ("btn_selectall").gameObject.SetActive (false);
			thisTransform.FindChild ("btn_selectGameFriend").gameObject.SetActive (false);
			thisTransform.FindChild ("btn_selectAllFriend").gameObject.SetActive (false);
			thisTransform.FindChild ("txt-dontplayalone").gameObject.SetActive (true);
		}

		StopLoadingIndicator ();
	}

	/// <summary>
	/// The select-all tick shows only when the list is non-empty and every entry is ticked; the
	/// send button's disable overlay shows when nothing is ticked.
	/// </summary>
	void CheckSelectAll ()
	{
		List<FriendsData> temp = lstFriendData.FindAll ((FriendsData f) => {
			return f.Id == 1;
		});
		int totalselect = temp.Count;
		if (lstFriendData.Count == 0)
			thisTransform.FindChild ("btn_selectall/img-icon").gameObject.SetActive (false);
		else
			thisTransform.FindChild ("btn_selectall/img-icon").gameObject.SetActive (totalselect == lstFriendData.Count ? true : false);
		thisTransform.FindChild ("btn_asklive/img-disable").gameObject.SetActive (totalselect == 0 ? true : false);
	}

	/// <summary>
	/// Works as a toggle: if any entry is unticked, all become ticked; if all are already ticked,
	/// all become unticked. Rows are found by GetChild(Index), so child order must match
	/// lstFriendData.
	/// </summary>
	void SelectAll_InviteFriend ()
	{
		List<FriendsData> temp = lstFriendData.FindAll ((FriendsData data) => {
			return data.Id == 0;
		});
		GameObject TempContent = FBDetails.transform.FindChild ("FBMoveContainer/Content-FBFriends").gameObject;
		if (temp.Count > 0) {
			foreach (FriendsData item in temp) {
				GameObject g = TempContent.transform.GetChild (item.Index).gameObject;
				item.Id = 1;
				g.transform.FindChild ("btn_select/img-icon").gameObject.SetActive (true);
			}
		} else {
			temp = lstFriendData.FindAll ((FriendsData data) => {
				return data.Id == 1;
			});
			foreach (FriendsData item in temp) {
				GameObject g = TempContent.transform.GetChild (item.Index).gameObject;
				item.Id = 0;
				g.transform.FindChild ("btn_select/img-icon").gameObject.SetActive (false);
			}
		}
		CheckSelectAll ();
	}

	private void InviteFriend ()
	{
		// A non-empty queue sends the next batch; an empty queue ends the send loop by removing
		// the loading bar and rebuilding the list.
		if (lstSendFriendData.Count > 0) {
			// While a request is pending, the flag stops a second batch from being sent.
			if (!isSendInviteFriend) {
				int countfriendsnumber = lstSendFriendData.Count;
				// Each request carries at most 50 ids; 120 ticked friends go out as batches of 50,
				// 50 and 20, followed by one more call that finds the queue empty.
				if (countfriendsnumber > 50)
					countfriendsnumber = 50;
				var temp = lstSendFriendData.FindAll ((FriendsData f) => {
					return f.Id == 1;
				}).Take (countfriendsnumber);
				List<string> lstFriendId = new List<string> ();
				lstFriendId.Clear ();
				foreach (FriendsData item in temp) {
					lstFriendId.Add (item.friendUid);
				}
				// Every queued entry was ticked when snapshotted, so removing the first
				// countfriendsnumber entries drops exactly the ids just collected.
				lstSendFriendData.RemoveRange (0, countfriendsnumber);
				Fb_InviteFriend (lstFriendId);
			}
		} else {
			StopLoadingIndicator (); 
			Transform TempContent = FBDetails.transform.FindChild ("FBMoveContainer/Content-FBFriends");
			foreach (Transform item in TempContent) {
				Destroy (item.gameObject);
			}
			Display_FBContainer ();
		}
	}

	void Fb_InviteFriend (List<string> friendId)
	{
		string content = "Ask Life!";
		// The message uses only the first space-separated word of the player's name.
		string title = FacebookHelper.instance.MeName.Split (' ') [0] + " has asked you to send life. True friend always helps!";
		List<string> filters = new List<string> ();
		// Set before the request so InviteFriend will not send again until invite_Callback clears
		// it.
		isSendInviteFriend = true;
		FacebookHelper.instance.SendAppRequest (content, title, friendId, "ask_life", string.Empty, filters, invite_Callback);
		filters.Clear ();
		filters = null;
		content = null;
		title = null;
	}

	/// <summary>
	/// Whatever the result, InviteFriend runs again after 0.5 s; on failure the queue is cleared
	/// first, so that run rebuilds the list instead of sending more batches.
	/// </summary>
	void invite_Callback (bool isSent)
	{
		isSendInviteFriend = false;
		if (isSent) {
		   
		} else {
			lstSendFriendData.Clear ();
		}
		Invoke ("InviteFriend", 0.5f);
	}

	void Device_Callback ()
	{
		// Destroys every row under Content-FBFriends.
		Transform TempContent = FBDetails.transform.FindChild ("FBMoveContainer").FindChild ("Content-FBFriends");
		foreach (Transform item in TempContent) {
			Destroy (item.gameObject);
		}
		StartCoroutine ("Display_FBContainer");
	}
}
