/*
 * Shows a popup for one of three retention milestones, picked by retentionFlag, plays its reveal
 * animation, grants the matching reward when the claim button is tapped, and closes itself through
 * GameController. Progress is kept in the PlayerPrefs keys isDoneStatus1 to isDoneStatus3, where 2
 * is written when the popup opens over the main screen and 1 is written on claim. Each write is
 * mirrored to WebCallBack.Set_StoreData. Taps arrive through the Gesture events subscribed in
 * OnEnable and are resolved by a 2D raycast against collider names. A Reward coroutine must set sp
 * and currentColor before the backlay fade methods have anything to fade, and for the third reward
 * a balloon tap must set powerClaimed before a claim is accepted.
 */
using UnityEngine;
using System.Collections;

public class s_RetentionReward : MonoBehaviour {

	public string RewardToShow;
	public int retentionFlag;
	Transform thisTransform;
	SpriteRenderer sp;
	/// <summary>
	/// Stays 0 until a balloon is tapped. btnClaimClicked maps 1, 2 and 3 to the GameDataManager
	/// power ids 1, 4 and 2.
	/// </summary>
	int powerClaimed; //1 - wrap, 2 - scissor, 3 - swap
	public AudioClip Box_UpperSound, ShakingSound, BalloonTap;
	/// <summary>
	/// claimed blocks a second claim tap. ClaimButtonClicked tells OnRemoveCalled that a reward was
	/// granted.
	/// </summary>
	bool claimed, ClaimButtonClicked;
	/// <summary>
	/// Holds the RGB of the active reward's wb sprite so the fades change only its alpha.
	/// </summary>
	Color currentColor = new Color(1f, 1f, 1f, 1f);

	void Awake(){
		// The day boxes and the close button are all looked up under this cached PopupBox child.
		thisTransform = transform.FindChild ("PopupBox");
	}

	void OnEnable(){
		// Touch and mouse downs share one handler. OnDisable removes both, so the subscriptions
		// stay paired across enable and disable.
		Gesture.onTouchDownE += OnTouchDownEvent;
		Gesture.onMouse1DownE += OnTouchDownEvent;
	}

	// Use this for initialization
	void Start () {
		// The status marks are restored from the values stored before this opening. The switch
		// below writes 2 only after these checks, so its write shows up the next time the popup
		// starts.
		if(PlayerPrefs.GetInt("isDoneStatus1", 0) == 1)
		{
			thisTransform.FindChild("Day7Box/img-status").gameObject.SetActive(true);
			thisTransform.FindChild("Day7Box/Day7BoxBadge").gameObject.SetActive(false);	
		}
		
		if(PlayerPrefs.GetInt("isDoneStatus2", 0) == 1)
		{
			thisTransform.FindChild("Day15Box/img-status").gameObject.SetActive(true);
			thisTransform.FindChild("Day15Box/Day15BoxBadge").gameObject.SetActive(false);
		}
		
		if(PlayerPrefs.GetInt("isDoneStatus3", 0) == 1)
		{
			thisTransform.FindChild("Day30Box/img-status").gameObject.SetActive(true);
			thisTransform.FindChild("Day30Box/Day30BoxBadge").gameObject.SetActive(false);
		}

		// Status 2 swaps the status image for its _wrong variant. It does not touch the badge,
		// unlike status 1.
		if(PlayerPrefs.GetInt("isDoneStatus1", 0) == 2)
		{
			thisTransform.FindChild("Day7Box/img-status").gameObject.SetActive(false);
			thisTransform.FindChild("Day7Box/img-status_wrong").gameObject.SetActive(true);	
		}
		
		if(PlayerPrefs.GetInt("isDoneStatus2", 0) == 2)
		{
			thisTransform.FindChild("Day15Box/img-status").gameObject.SetActive(false);
			thisTransform.FindChild("Day15Box/img-status_wrong").gameObject.SetActive(true);
		}
		
		if(PlayerPrefs.GetInt("isDoneStatus3", 0) == 2)
		{
			thisTransform.FindChild("Day30Box/img-status").gameObject.SetActive(false);
			thisTransform.FindChild("Day30Box/img-status_wrong").gameObject.SetActive(true);
		}

		// The close button is hidden when the popup sits over MainScreen. There the popup can only
		// be left by claiming.
		thisTransform.FindChild ("btn-close-reward").gameObject.SetActive (true);
		if (GameController.instance.PeekScreen () == "MainScreen") {
			thisTransform.FindChild ("btn-close-reward").gameObject.SetActive (false);		
		}

		// Values of retentionFlag other than 1 to 3 start no reveal. The coroutines are started by
		// string name, so renaming Reward1, Reward2 or Reward3 silently breaks this.
		switch (retentionFlag) {
		case 1:
			if (GameController.instance.PeekScreen () == "MainScreen") {
				PlayerPrefs.SetInt ("isDoneStatus1", 2);
				WebCallBack.instance.Set_StoreData ("isDoneStatus1", PlayerPrefs.GetInt ("isDoneStatus1").ToString ());
			}
			StartCoroutine ("Reward1");
			break;
		case 2:
			if (GameController.instance.PeekScreen () == "MainScreen") {
				PlayerPrefs.SetInt ("isDoneStatus2", 2);
				WebCallBack.instance.Set_StoreData ("isDoneStatus2", PlayerPrefs.GetInt ("isDoneStatus2").ToString ());
			}
			StartCoroutine ("Reward2");
			break;
		case 3:
			if (GameController.instance.PeekScreen () == "MainScreen") {
				PlayerPrefs.SetInt ("isDoneStatus3", 2);
				WebCallBack.instance.Set_StoreData ("isDoneStatus3", PlayerPrefs.GetInt ("isDoneStatus3").ToString ());
			}
			StartCoroutine ("Reward3");
			break;
		}

		// Logs the popup as a screen view and sends the queued hits right away.
		GameController.instance.googleAnalytics.LogScreen("Daily Reward");
		GameController.instance.googleAnalytics.DispatchHits();
	}

	void OnDisable(){
		Gesture.onTouchDownE -= OnTouchDownEvent;
		Gesture.onMouse1DownE -= OnTouchDownEvent;
	}
	
	void OnTouchDownEvent(Vector2 pos){
		// Casts from the UI camera through the tapped point for 10 units. Only the first collider
		// hit is examined, matched by its GameObject name.
		Ray r =GameController.instance.UICamera.ScreenPointToRay((Vector3)pos);
		RaycastHit2D Hit = Physics2D.Raycast(r.origin,r.direction,10f);
		if(Hit.collider != null){
			if(Hit.collider.name == "btn-close-reward"){
				// Every branch checks isTouchAvailable and then disables touch for 0.6 s, so rapid
				// repeat taps are filtered through GameController.
				if(GameController.instance.isTouchAvailable()){
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(Hit.transform, true);
					// Closing is delayed by Invokedelay so the button touch effect can play first.
					// OnOkButtonPressed is found by name.
					Invoke("OnOkButtonPressed", GameController.instance.Invokedelay);
				}
			}
			else if(Hit.collider.name == "balloon1") {
				if(GameController.instance.isTouchAvailable()){
					Hit.transform.GetComponent<Animator>().enabled = false;
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(Hit.transform, true);
					// The integer Random.Range excludes its upper bound, so powerType is 1, 2 or
					// 3.
					int powerType = UnityEngine.Random.Range(1, 4);
					powerClaimed = powerType;
					// The power object is a sibling of the balloon's parent, named Power1 to
					// Power3. It starts at the balloon's position with zero scale so it can grow
					// in.
					Transform powerObj = Hit.transform.parent.parent.FindChild("Power" + powerType);
					powerObj.position = Hit.transform.position;
					powerObj.gameObject.SetActive(true);
					powerObj.localScale = new Vector3(0f, 0f, 1f);	

					Transform Reward3 = transform.FindChild("Reward3");

					// Only this branch reparents the balloon-part under the power object, so it
					// follows the icon's move. It sits 0.7 units higher and 2 units nearer in z.
					GameObject partObj = Reward3.FindChild("PopupBox/PowerIcon/Balloon-part").gameObject;
					partObj.transform.SetParent(powerObj.transform);
					partObj.transform.position = new Vector3(Hit.transform.position.x, Hit.transform.position.y + 0.7f, Hit.transform.position.z - 2f);
					partObj.SetActive(true);
					
					// Grows over 1.2 s and slides to x = 0 with a cubic ease-out, at the same
					// time.
					iTween.ScaleTo(powerObj.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1.2f));
					iTween.MoveTo(powerObj.gameObject, iTween.Hash("x", 0, "time", 1.2f, "easeType", iTween.EaseType.easeOutCubic));

					if (GameController.instance.isSoundEnabled)
						GetComponent<AudioSource>().PlayOneShot(BalloonTap);
					// Builds the text id from the roll, for example powerType 2 gives
					// "txt_retentionPower2".
					Reward3.FindChild("PopupBox/background/txt-powerdetails2").GetComponent<LocaleText>().SetLocaleTextID("txt_retentionPower" + powerType, 4.5f);
					// Deactivating the balloon's parent also disables the colliders beneath it, so
					// they stop answering raycasts. The claim button appears only after a power
					// has been chosen.
					Hit.transform.parent.gameObject.SetActive(false);
					transform.FindChild("Reward3/PopupBox/background/btnClaim").gameObject.SetActive(true);
				}
			}
			else if(Hit.collider.name == "balloon2") {
				if(GameController.instance.isTouchAvailable()){
					Hit.transform.GetComponent<Animator>().enabled = false;
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(Hit.transform, true);
					int powerType = UnityEngine.Random.Range(1, 4);
					powerClaimed = powerType;
					Transform powerObj = Hit.transform.parent.parent.FindChild("Power" + powerType);
					powerObj.position = Hit.transform.position;
					powerObj.gameObject.SetActive(true);
					powerObj.localScale = new Vector3(0f, 0f, 1f);	
					
					// This balloon only scales in over 0.5 s. The icon stays where the balloon
					// was.
					iTween.ScaleTo(powerObj.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f));

					Transform Reward3 = transform.FindChild("Reward3");
					
					GameObject partObj = Reward3.FindChild("PopupBox/PowerIcon/Balloon-part").gameObject;
					partObj.SetActive(true);
					if (GameController.instance.isSoundEnabled)
						GetComponent<AudioSource>().PlayOneShot(BalloonTap);
					// The part is placed after activation, 0.7 units up and 0.1 nearer in z, and
					// is not reparented.
					partObj.transform.position = new Vector3(Hit.transform.position.x, Hit.transform.position.y + 0.7f, Hit.transform.position.z - 0.1f);
					Reward3.FindChild("PopupBox/background/txt-powerdetails2").GetComponent<LocaleText>().SetLocaleTextID("txt_retentionPower" + powerType, 4.5f);
					Hit.transform.parent.gameObject.SetActive(false);
					transform.FindChild("Reward3/PopupBox/background/btnClaim").gameObject.SetActive(true);
				}
			}
			else if(Hit.collider.name == "balloon3") {
				if(GameController.instance.isTouchAvailable()){
					Hit.transform.GetComponent<Animator>().enabled = false;
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(Hit.transform, true);
					int powerType = UnityEngine.Random.Range(1, 4);
					powerClaimed = powerType;
					Transform powerObj = Hit.transform.parent.parent.FindChild("Power" + powerType);
					powerObj.position = Hit.transform.position;
					powerObj.gameObject.SetActive(true);
					powerObj.localScale = new Vector3(0f, 0f, 1f);		
					
					iTween.ScaleTo(powerObj.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f));
					// The slide to x = 0 waits 0.5 s, until the scale-up is done.
					iTween.MoveTo(powerObj.gameObject, iTween.Hash("delay", 0.5f, "x", 0, "time", 0.5f));

					Transform Reward3 = transform.FindChild("Reward3");
					
					GameObject partObj = Reward3.FindChild("PopupBox/PowerIcon/Balloon-part").gameObject;
					partObj.SetActive(true);
					if (GameController.instance.isSoundEnabled)
						GetComponent<AudioSource>().PlayOneShot(BalloonTap);
					partObj.transform.position = new Vector3(Hit.transform.position.x, Hit.transform.position.y + 0.7f, Hit.transform.position.z - 0.1f);
					Reward3.FindChild("PopupBox/background/txt-powerdetails2").GetComponent<LocaleText>().SetLocaleTextID("txt_retentionPower" + powerType, 4.5f);
					Hit.transform.parent.gameObject.SetActive(false);
					transform.FindChild("Reward3/PopupBox/background/btnClaim").gameObject.SetActive(true);
				}
			}
			else if(Hit.collider.name == "btnClaim"){
				// For the third reward a balloon must be chosen first. For example, with
				// retentionFlag 3 and powerClaimed still 0, the tap is ignored.
				if(!claimed && GameController.instance.isTouchAvailable() && (retentionFlag != 3 || (retentionFlag == 3 && powerClaimed > 0))){		
					GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect(Hit.transform, true);
					// Set before the coroutine starts, so taps during its 0.5 s wait are rejected.
					claimed = true;
					StartCoroutine(btnClaimClicked());
				}
			}
		}
	}

	// rewards
	IEnumerator Reward1(){
		Transform RewardObj1 = transform.FindChild("Reward1");
		RewardObj1.gameObject.SetActive(true);
		sp = RewardObj1.FindChild ("wb").GetComponent<SpriteRenderer> ();
		// The fade methods rebuild sp.color from this RGB and a changing alpha.
		currentColor = sp.color;

		yield return new WaitForSeconds(1f);
		
		ActivateWindowBackLay1(0f);
		
		// A zero-second wait still yields until the next frame.
		yield return new WaitForSeconds(0f);

		//do animation;
		
		RewardObj1.transform.FindChild ("PopupBox/PrizeBox").gameObject.SetActive (true);
		// iTween treats these coordinates as world space here, since isLocal is not set.
		iTween.MoveTo (RewardObj1.transform.FindChild ("PopupBox/PrizeBox").gameObject, iTween.Hash ("x", 0, "y", -1f, "time", 1f));

		yield return new WaitForSeconds(1f);

		RewardObj1.transform.FindChild ("PopupBox/PrizeBox").transform.GetComponent<Animator> ().SetTrigger ("prize");
		
		yield return new WaitForSeconds(1.2f);

		RewardObj1.transform.FindChild ("PopupBox/blastEffect").gameObject.SetActive(true);
		
		GameObject powers = RewardObj1.transform.FindChild ("PopupBox/PowerIcon").gameObject;
		powers.SetActive (true);
		iTween.ScaleTo (powers, iTween.Hash ("x", 1, "y", 1, "time", 0.8f));

		powers.transform.FindChild ("img-bomb-power").gameObject.SetActive (true);
		powers.transform.FindChild ("stars of buy power").gameObject.SetActive (true);
		powers.transform.FindChild ("buy power backlit").gameObject.SetActive (true);

		if (GameController.instance.isSoundEnabled)
			GetComponent<AudioSource> ().Play ();

		// This move is local, unlike the prize box move.
		iTween.MoveTo (powers, iTween.Hash("isLocal", true, "x", 0, "y", 1.07f, "time", 1f));

		yield return new WaitForSeconds(0.8f);

		// Slides the background panel to x = 0 while the icon is still settling.
		iTween.MoveTo (RewardObj1.transform.FindChild ("PopupBox/background").gameObject, iTween.Hash ("x", 0, "time", 1f));
		
		yield return new WaitForSeconds(5f);
	}

	/// <summary>
	/// Same as Reward1, but with a 1.5 s opening wait, an icon height that depends on orientation,
	/// and a "heart reward" child shown near the end.
	/// </summary>
	IEnumerator Reward2(){
		Transform RewardObj1 = transform.FindChild("Reward2");
		RewardObj1.gameObject.SetActive(true);
		sp = RewardObj1.FindChild ("wb").GetComponent<SpriteRenderer> ();
		currentColor = sp.color;		
		
		yield return new WaitForSeconds(1.5f);
		
		ActivateWindowBackLay1(0f);
		
		yield return new WaitForSeconds(0f);

		//do animation;
		
		RewardObj1.transform.FindChild ("PopupBox/PrizeBox").gameObject.SetActive (true);
		iTween.MoveTo (RewardObj1.transform.FindChild ("PopupBox/PrizeBox").gameObject, iTween.Hash ("x", 0, "y", -1f, "time", 1f));

		yield return new WaitForSeconds(1f);

		RewardObj1.transform.FindChild ("PopupBox/PrizeBox").transform.GetComponent<Animator> ().SetTrigger ("prize");
		
		yield return new WaitForSeconds(1.2f);
		
		RewardObj1.transform.FindChild ("PopupBox/blastEffect").gameObject.SetActive(true);
		
		GameObject powers = RewardObj1.transform.FindChild ("PopupBox/PowerIcon").gameObject;
		powers.SetActive (true);
		iTween.ScaleTo (powers, iTween.Hash ("x", 1, "y", 1, "time", 0.8f));
		
		powers.transform.FindChild ("img-bomb-power").gameObject.SetActive (true);
		powers.transform.FindChild ("stars of buy power").gameObject.SetActive (true);
		powers.transform.FindChild ("buy power backlit").gameObject.SetActive (true);
		
		if (GameController.instance.isSoundEnabled)
			GetComponent<AudioSource> ().Play ();

		// Only exactly Portrait takes the first height. Any other orientation value uses 1.16.
		if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait){
			iTween.MoveTo (powers, iTween.Hash("isLocal", true, "x", 0, "y", 1.07f, "time", 1f));
		}else{
			iTween.MoveTo (powers, iTween.Hash("isLocal", true, "x", 0, "y", 1.16f, "time", 1f));
		}
		
		yield return new WaitForSeconds(0.8f);

		powers.transform.FindChild ("heart reward").gameObject.SetActive (true);
		iTween.MoveTo (RewardObj1.transform.FindChild ("PopupBox/background").gameObject, iTween.Hash ("x", 0, "time", 1f));

		yield return new WaitForSeconds(5f);
	}

	/// <summary>
	/// Same opening as Reward1. Here the icon moves in world space and is then corrected in local
	/// space by setposition, which runs in parallel.
	/// </summary>
	IEnumerator Reward3(){
		Transform RewardObj1 = transform.FindChild("Reward3");
		RewardObj1.gameObject.SetActive(true);
		sp = RewardObj1.FindChild ("wb").GetComponent<SpriteRenderer> ();
		currentColor = sp.color;
		
		yield return new WaitForSeconds(1f);
		
		ActivateWindowBackLay1(0f);
		
		yield return new WaitForSeconds(0f);
		
		//do animation;
		
		RewardObj1.transform.FindChild ("PopupBox/PrizeBox").gameObject.SetActive (true);
		iTween.MoveTo (RewardObj1.transform.FindChild ("PopupBox/PrizeBox").gameObject, iTween.Hash ("x", 0, "y", -1f, "time", 1f));
		
		yield return new WaitForSeconds(1f);
		
		RewardObj1.transform.FindChild ("PopupBox/PrizeBox").transform.GetComponent<Animator> ().SetTrigger ("prize");
		
		yield return new WaitForSeconds(1.2f);
		
		RewardObj1.transform.FindChild ("PopupBox/blastEffect").gameObject.SetActive(true);
		
		GameObject powers = RewardObj1.transform.FindChild ("PopupBox/PowerIcon").gameObject;
		powers.SetActive (true);
		iTween.ScaleTo (powers, iTween.Hash ("x", 1, "y", 1, "time", 0.8f));
		
		powers.transform.FindChild ("img-bomb-power").gameObject.SetActive (true);
		powers.transform.FindChild ("stars of buy power").gameObject.SetActive (true);
		powers.transform.FindChild ("buy power backlit").gameObject.SetActive (true);
		
		if (GameController.instance.isSoundEnabled)
			GetComponent<AudioSource> ().Play ();

		if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait){
			// Portrait targets world y 2.1 and every other orientation targets 1.4. The final
			// local height is set later.
			iTween.MoveTo (powers, iTween.Hash ("x", 0, "y", 2.1f, "time", 1f));
		}else{
			iTween.MoveTo (powers, iTween.Hash ("x", 0, "y", 1.4f, "time", 1f));
		}

		// Started by name with the transform as its argument, so setposition receives
		// powers.transform. It runs on its own while this coroutine keeps going.
		StartCoroutine ("setposition", powers.transform);

		yield return new WaitForSeconds(0.8f);

		iTween.MoveTo (RewardObj1.transform.FindChild ("PopupBox/background").gameObject, iTween.Hash ("x", 0, "time", 1f));

		yield return new WaitForSeconds (0f);
		powers.transform.FindChild ("heart reward").gameObject.SetActive (true);
	}

	/// <summary>
	/// Waits 1.2 s, which is past the 1 s move tween, then fixes local y at 2.16 for Portrait or
	/// 2.26 otherwise. X and z are kept.
	/// </summary>
	IEnumerator setposition(Transform powers){
		yield return new WaitForSeconds (1.2f);
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
			powers.localPosition = new Vector3 (powers.localPosition.x, 2.16f, powers.localPosition.z);
		} else {
			powers.localPosition = new Vector3 (powers.localPosition.x, 2.26f, powers.localPosition.z);
		}
	}

	// end - rewards

	IEnumerator btnClaimClicked(){
		// Only the first reward shows the coin collect effect. Every claim fades the backlay out
		// before the 0.5 s wait.
		if (retentionFlag == 1) {
			Transform testObj = transform.FindChild ("Reward1");
			testObj.FindChild ("PopupBox/PowerIcon/coin_collect").gameObject.SetActive (true);
		}
		DeactivateWindowBackLay1(0f);

		yield return new WaitForSeconds(0.5f);

		// Each case assigns the popup to hide at the end. The case for reward 3 assigns it partway
		// through, after the power grant.
		Transform RewardObj = null;
		switch (retentionFlag) {
		case 1:
			RewardObj = transform.FindChild ("Reward1");
			PlayerPrefs.SetInt ("isDoneStatus1", 1);
			WebCallBack.instance.Set_StoreData ("isDoneStatus1", PlayerPrefs.GetInt ("isDoneStatus1").ToString ());
			thisTransform.FindChild ("Day7Box/img-status").gameObject.SetActive (true);
			thisTransform.FindChild ("Day7Box/Day7BoxBadge").gameObject.SetActive (false);
			// Grants 15 coins and adds the same 15 to the stored FreeCoinStatus total, for example
			// 30 becomes 45, then syncs the total.
			GameController.Coins += 15;
			GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "1_Coming_Back_On_7_15_30_Days_To_Get_Reward", "7th_Day_15_Coins");
			GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "10_Retention_Analysis", "Players_Coming_On_7th_Day");
			GameController.instance.UpdateGameCurrencyFromConstans(0);
			int lastStatus = PlayerPrefs.GetInt("FreeCoinStatus", 0);
			lastStatus += 15;
			PlayerPrefs.SetInt("FreeCoinStatus", lastStatus);
			WebCallBack.instance.Set_StoreData ("FreeCoinStatus", PlayerPrefs.GetInt ("FreeCoinStatus").ToString ());
			ClaimButtonClicked = true;
			// Only this case waits one more second before the popup is hidden.
			yield return new WaitForSeconds(1f);	
			break;
		case 2:
			RewardObj = transform.FindChild ("Reward2");
			PlayerPrefs.SetInt ("isDoneStatus2", 1);
			WebCallBack.instance.Set_StoreData ("isDoneStatus2", PlayerPrefs.GetInt ("isDoneStatus2").ToString ());
			thisTransform.FindChild ("Day15Box/img-status").gameObject.SetActive (true);
			thisTransform.FindChild ("Day15Box/Day15BoxBadge").gameObject.SetActive (false);
			// Starts infinite energy by storing the start timestamp now and an end timestamp
			// later. Both are synced.
			PlayerPrefs.SetString ("InfiniteEnergyStarted", "started");
			PlayerPrefs.SetString ("InfiniteEnergyStartTime", s_Energy.instance.GetCurrentTimeStamp ().ToString ());
			WebCallBack.instance.Set_StoreData ("InfiniteEnergyStarted", PlayerPrefs.GetString ("InfiniteEnergyStarted"));
			WebCallBack.instance.Set_StoreData ("InfiniteEnergyStartTime", PlayerPrefs.GetString ("InfiniteEnergyStartTime"));
			GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "1_Coming_Back_On_7_15_30_Days_To_Get_Reward", "15th_Day_Free_Life_For_2_Hours");
			GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "10_Retention_Analysis", "Players_Coming_On_15th_Day");
			// Debug builds end it 300 timestamp units later. Release builds add
			// retentionEnergyHours times 3600, for example 2 hours adds 7200.
			if (Debug.isDebugBuild)
				PlayerPrefs.SetString ("InfiniteEnergyEndTime", (s_Energy.instance.GetCurrentTimeStamp () + 300).ToString ());
			else
				PlayerPrefs.SetString ("InfiniteEnergyEndTime", (s_Energy.instance.GetCurrentTimeStamp () + Constants.retentionEnergyHours * 3600).ToString ());
			WebCallBack.instance.Set_StoreData ("InfiniteEnergyEndTime", PlayerPrefs.GetString ("InfiniteEnergyEndTime"));
			// Lets an open episode screen react to the new energy state.
			OnEnergyClaim();
			ClaimButtonClicked = true;
			break;
		case 3:
			PlayerPrefs.SetInt ("isDoneStatus3", 1);
			WebCallBack.instance.Set_StoreData ("isDoneStatus3", PlayerPrefs.GetInt ("isDoneStatus3").ToString ());
			thisTransform.FindChild ("Day30Box/img-status").gameObject.SetActive (true);
			thisTransform.FindChild ("Day30Box/Day30BoxBadge").gameObject.SetActive (false);
			// Increments the rolled power and saves it under its own id while keeping its current
			// status. A powerClaimed of 0 matches no case.
			switch (powerClaimed) {
			case 1:
				GameController.WrapPowerCount ++;
				GameDataManager.instance.setPowerCount (1, GameController.WrapPowerCount, GameDataManager.instance.getPowerStatus (1));
				break;
			case 2:
				GameController.ScissorPowerCount ++;
				GameDataManager.instance.setPowerCount (4, GameController.ScissorPowerCount, GameDataManager.instance.getPowerStatus (4));
				break;
			case 3:
				GameController.SwapPowerCount ++;
				GameDataManager.instance.setPowerCount (2, GameController.SwapPowerCount, GameDataManager.instance.getPowerStatus (2));
				break;
			}
			GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "1_Coming_Back_On_7_15_30_Days_To_Get_Reward", "30th_Day_Free_Life_For_2_Hours_And_Free_Power_From_Surprise_block");
			GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "10_Retention_Analysis", "Players_Coming_On_30th_Day");
			RewardObj = transform.FindChild ("Reward3");
			PlayerPrefs.SetString ("InfiniteEnergyStarted", "started");
			PlayerPrefs.SetString ("InfiniteEnergyStartTime", s_Energy.instance.GetCurrentTimeStamp ().ToString ());
			WebCallBack.instance.Set_StoreData ("InfiniteEnergyStarted", PlayerPrefs.GetString ("InfiniteEnergyStarted"));
			WebCallBack.instance.Set_StoreData ("InfiniteEnergyStartTime", PlayerPrefs.GetString ("InfiniteEnergyStartTime"));
			// Debug builds add 600 units. Release builds use retentionEnergyHours2 hours at 3600
			// each.
			if (Debug.isDebugBuild)
				PlayerPrefs.SetString ("InfiniteEnergyEndTime", (s_Energy.instance.GetCurrentTimeStamp () + 600).ToString ());
			else
				PlayerPrefs.SetString ("InfiniteEnergyEndTime", (s_Energy.instance.GetCurrentTimeStamp () + Constants.retentionEnergyHours2 * 3600).ToString ());
			WebCallBack.instance.Set_StoreData ("InfiniteEnergyEndTime", PlayerPrefs.GetString ("InfiniteEnergyEndTime"));
			OnEnergyClaim();
			ClaimButtonClicked = true;
			break;
		}


		// Hides the reward popup and then closes the window through GameController.
		RewardObj.gameObject.SetActive (false);
		GameController.instance.OnCloseButtonPressed (true);
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so nothing happens when no active EpisodeScreen
	/// exists. The second Find repeats the lookup.
	/// </summary>
	void OnEnergyClaim(){
		if (GameObject.Find ("EpisodeScreen"))
			GameObject.Find ("EpisodeScreen").GetComponent<s_episodeScreen> ().OnClaimButtonPressed ();
	}

	/// <summary>
	/// Reached through Invoke by name from the close button tap.
	/// </summary>
	void OnOkButtonPressed(){
		GameController.instance.OnCloseButtonPressed (true);
	}
	
	/// <summary>
	/// Removes the popup from GameController's window stack. Over EpisodeScreen it is always
	/// removed. Over MainScreen it is removed only after a claim, and the daily spin popup may
	/// follow.
	/// </summary>
	public void OnRemoveCalled () {
		if (GameController.instance.PeekScreen () == "EpisodeScreen") {
			GameObject popup = GameController.instance.PopWindow ();
			WindowTransition ppScript = popup.GetComponent<WindowTransition>();
			// Uses the window's own removal transition when it has one, otherwise destroys it
			// directly.
			if (ppScript != null) {
				ppScript.RemoveThisWindow ();
			} else {
				Destroy (popup);
			}
		} else if (ClaimButtonClicked && GameController.instance.PeekScreen () == "MainScreen") {
			GameObject popup = GameController.instance.PopWindow ();
			WindowTransition ppScript = popup.GetComponent<WindowTransition>();
			if (ppScript != null) {
				ppScript.RemoveThisWindow ();
			} else {
				Destroy (popup);
			}
			// The spin popup needs ShowDailyBonus and a last unlocked level above 10, so level 11
			// qualifies and level 10 does not. The flag is cleared first so the popup is spawned
			// only once.
			if (s_Energy.instance.ShowDailyBonus && GameController.LastUnlockedLevel > 10) {
				s_Energy.instance.ShowDailyBonus = false;
				GameObject dailySpinPopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_DailySpin", false);
				GameController.instance.PushWindow (dailySpinPopup);
			}
		}
		// Cleared on every path, including when neither branch ran.
		s_Energy.instance.ShowDailyBonus = false;
	}

	/// <summary>
	/// Fades the cached backlay from alpha 0 to 0.8, linearly at speed 2. When sp was never set,
	/// nothing happens.
	/// </summary>
	void ActivateWindowBackLay1(float delay)
	{
		if(sp) {	
			sp.gameObject.SetActive(true);
			sp.color =  new Color(currentColor.r, currentColor.g, currentColor.b, 0f);
			
			// With time scale at 0 or below, the tween ignores time scale and drops its delay so
			// the fade still runs while the game is paused.
			bool ignoreTimeScale = (Time.timeScale <= 0f)?true:false;
			delay = (Time.timeScale <= 0f)?0f:delay;						
			iTween.ValueTo(sp.gameObject, iTween.Hash("from", 0f, "to", 0.8f, "delay", delay,"speed", 2f, "easetype", "linear", "onupdate", "OnWindowBackOpacityUpdate1",  "onupdatetarget", this.gameObject, "ignoretimescale", ignoreTimeScale));	
		}
	}

	/// <summary>
	/// Reverse of the fade in, from 0.8 to 0. On completion it deactivates the backlay object.
	/// </summary>
	void DeactivateWindowBackLay1(float delay)
	{
		if(sp) {			
			sp.color =  new Color(currentColor.r, currentColor.g, currentColor.b, 0.8f);
			
			bool ignoreTimeScale = (Time.timeScale <= 0f)?true:false;
			delay = (Time.timeScale <= 0f)?0f:delay;		
			iTween.ValueTo(sp.gameObject, iTween.Hash("from", 0.8f, "to", 0f, "delay", delay,"speed", 2f, "easetype", "linear", "onupdate", "OnWindowBackOpacityUpdate1", "oncomplete", "OnWindowBackLayInvisible1", "onupdatetarget", this.gameObject, "oncompletetarget", this.gameObject, "ignoretimescale", ignoreTimeScale));	
		}
	}

	/// <summary>
	/// iTween update callback, named in both fades. It keeps the stored RGB and applies only the
	/// tweened alpha.
	/// </summary>
	void OnWindowBackOpacityUpdate1(float opacity) {
		sp.color = new Color(currentColor.r, currentColor.g, currentColor.b, opacity);
	}
	
	/// <summary>
	/// Completion callback of the fade out only. It hides the backlay once it is fully transparent.
	/// </summary>
	void OnWindowBackLayInvisible1() {
		sp.gameObject.SetActive(false);
	}
}
