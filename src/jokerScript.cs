/*
 * Drives a Spine-animated boss and its health bar. Public methods mostly set flags, and
 * jokerAnimationsCompleteCallbacks reads them on each Spine Complete event, in a fixed priority,
 * to pick the next animation. Entry plays entry, laugh, then idle flying; hits, stun, power
 * generate/throw, dance and defeat branch from there. setHealth tweens the main bar and
 * setHealthAfterMove later makes the trailing bar catch up.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using UnityEngine.UI;
using Spine;
using AnimationState = Spine.AnimationState;

public class jokerScript : MonoBehaviour {

	/// <summary>
	/// Fetched in Start and used by every animation call, including the unsubscribe in OnDestroy.
	/// </summary>
	SkeletonAnimation skeletonAnimation;
	public Transform healthBarCanvas;
	public Sprite HealthRed;
	Image healthBarImage;
	/// <summary>
	/// Trailing bar that setHealthAfterMove moves toward the main bar's fill.
	/// </summary>
	Image healthBarAfterMoveImage;
	Text healthText;
	[HideInInspector]
	public bool jokerLose;
	[HideInInspector]
	public bool jokerWin;
	[HideInInspector]
	public bool bossReady;
	bool jokerStuned;
	bool jokerPowerGenerateMove;
	bool jokerThrowingPower;
	bool jokerLaughOnce;
	/// <summary>
	/// One-shot flag: the next Complete event switches to idle flying and clears it.
	/// </summary>
	bool changeStatusForStunned;

	void Start () {
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		if (GameController.instance.isSoundEnabled){
			AudioPlayer.instance.PlayAudio(JokerSounds.instance.FanLoop,true);
		}
		// Landscape-left picks the landscape entry pair; its End animation is chosen when the
		// Start one finishes.
		if(OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			skeletonAnimation.state.SetAnimation(0, "Joker_Entry_For_Landscap_Start", false);
		} else {
			skeletonAnimation.state.SetAnimation(0, "Joker_Entry_Start", false);
		}
		// Every track completion goes through this handler; OnDestroy removes it.
		skeletonAnimation.state.Complete += jokerAnimationsCompleteCallbacks;	
		healthBarImage = healthBarCanvas.FindChild("healthBar").GetComponent<UnityEngine.UI.Image>();	
		healthBarAfterMoveImage = healthBarCanvas.FindChild("healthBarAfterMove").GetComponent<UnityEngine.UI.Image>();
		healthText = healthBarCanvas.FindChild("healthText").GetComponent<Text>();
		GetComponent<Renderer>().enabled = true;
	}

	void OnDestroy(){
		skeletonAnimation.state.Complete -= jokerAnimationsCompleteCallbacks;
	}
	/// <summary>
	/// Passing bossKilled false also clears jokerLose. Negative values become 0. The main bar
	/// tweens over 0.5 seconds, calling updateHealthBar each step, and still runs with time scale
	/// 0.
	/// </summary>
	public void setHealth (float value, bool bossKilled=false) {
		jokerLose = bossKilled;
		if (value < 0) {
			value = 0;
		}
		iTween.ValueTo (healthBarImage.gameObject, iTween.Hash ("from", healthBarImage.fillAmount, "to", value, "time", 0.5f, "easetype", "linear", "onupdate", "updateHealthBar", "onupdatetarget", gameObject,"ignoretimescale",true));
	}
	/// <summary>
	/// Must be started as a coroutine. After 2 seconds it tweens the trailing bar over 1 second
	/// from its own fill to whatever the main bar shows then.
	/// </summary>
	public IEnumerator setHealthAfterMove(){
		yield return new WaitForSeconds(2f);
		if(healthBarAfterMoveImage != null){
			iTween.ValueTo (healthBarAfterMoveImage.gameObject, iTween.Hash ("from", healthBarAfterMoveImage.fillAmount, "to", healthBarImage.fillAmount, "time", 1f, "easetype", "linear", "onupdate", "updateHealthBarAfterMove", "onupdatetarget", gameObject,"ignoretimescale",true));
		}
	}
	
	public void jokerStunned (bool enable) {
		// A stun request after win or loss falls to the else branch, so it acts like an un-stun.
		if(enable && !jokerLose && !jokerWin) {
			changeStatusForStunned = false;
			jokerStuned = true;
			transform.FindChild("clown_power").gameObject.SetActive(false);
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Joker_Dizziness_Loop", true);		 
			// Plays the dizziness sound now and every 7 seconds for as long as the dizziness loop
			// is still the current animation.
			StartCoroutine(playDizzinessLoop());
		} else {
			changeStatusForStunned = true;
			jokerStuned = false;
		}
	}
	IEnumerator playDizzinessLoop () {
		StartCoroutine (PlayClip (JokerSounds.instance.dizziness));	
		yield return new WaitForSeconds(7f);
		if(skeletonAnimation.AnimationName == "Joker_Dizziness_Loop") {
			StartCoroutine(playDizzinessLoop());
		}
	}
	public void jokerPowerGenerate () {
		jokerPowerGenerateMove = true;
	}
	public void jokerLaughCall () {
		jokerLaughOnce = true;
	}
	/// <summary>
	/// With stunnedMove true, only the generate flag is cleared and no throw animation plays.
	/// </summary>
	public void jokerPowerThrow (bool stunnedMove) {
		if(!jokerLose && !jokerWin) {
			jokerPowerGenerateMove = false;
			if(!stunnedMove) {
				// Blocks jokerHit until afterThrow clears the flag about 1.5 seconds later.
				jokerThrowingPower = true;
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Power_Throw_Final", false);
			}
		}
	}
	public void jokerHit (bool dart=false) {
		if(!jokerLose && !jokerWin && !jokerThrowingPower) {
			transform.FindChild("clown_power").gameObject.SetActive(false);
			if(dart) {
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Hit_By_Dart_Final", false);
				StartCoroutine (PlayClip (JokerSounds.instance.dartHitPunch));	
				StartCoroutine (PlayClip (JokerSounds.instance.dartHitVoice));	
			} else {
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Hit_By_Balloons_Loop", false);
			}
		}
	}
	/// <summary>
	/// The percentage is truncated, e.g. 0.756 shows 75%, and any positive value under 0.01 shows
	/// 1%, so 0% appears only at zero fill.
	/// </summary>
	void updateHealthBar (float val) {
		int healthText1 = (int)(val * 100);
		if(val > 0 && healthText1==0) {
			healthText1 = 1;
		}
		healthText.text = healthText1 + "%";
		healthBarImage.fillAmount = val;
    }
    void updateHealthBarAfterMove (float val) {
		healthBarAfterMoveImage.fillAmount = val;
	}

	/// <summary>
	/// Break effect at 0.4 s, smoke and break sounds at 0.5 s, hand shake at 0.75 s, fall at 1.65
	/// s.
	/// </summary>
	IEnumerator playFanBlastParticle () {
		yield return new WaitForSeconds(0.4f);
		transform.FindChild("clown_fan_break").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		StartCoroutine (PlayClip (JokerSounds.instance.fanBreakSmoke));	
		StartCoroutine (PlayClip (JokerSounds.instance.fanBreak));	
		yield return new WaitForSeconds(0.25f);
		StartCoroutine (PlayClip (JokerSounds.instance.handShake));	
		yield return new WaitForSeconds(0.9f);
		StartCoroutine (PlayClip (JokerSounds.instance.clownFall));	
	}
	
	/// <summary>
	/// Does nothing when sound is off; a Delay of 0 plays at once.
	/// </summary>
	IEnumerator PlayClip(AudioClip CurrentClip, float Delay = 0)
	{
		if(GameController.instance.isSoundEnabled) {
			if(Delay != 0)
			{
				yield return new WaitForSeconds(Delay);
				GetComponent<AudioSource>().PlayOneShot(CurrentClip);
			}
			else
			{
				GetComponent<AudioSource>().PlayOneShot(CurrentClip);
			}
		}
	}
	
	/// <summary>
	/// Priority: win, then loss, then end of stun, then stun, then power generate, then transitions
	/// chosen by matching the state's string form against animation names. A branch without a
	/// SetAnimation call leaves the current animation running.
	/// </summary>
	void jokerAnimationsCompleteCallbacks (AnimationState state, int trackIndex, int loopCount) {
		if(jokerWin) {
			transform.FindChild("clown_power").gameObject.SetActive(false);
			// Win: any finished animation other than the dance loop leads to the pose, and the
			// pose leads to the looping dance.
			if(state.ToString().Equals("Joker_Dance_Pose")) {
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Dance_Loop", true);
			}else if(!state.ToString().Equals("Joker_Dance_Loop")) {
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Dance_Pose", false);
			}
		}else if(jokerLose) {
			transform.FindChild("clown_power").gameObject.SetActive(false);
			// Loss takes two completions: first Level_Complete_Final plays with the fan break,
			// then the object is destroyed and the landing sound plays through GameController's
			// AudioSource.
			if(state.ToString().Equals("Joker_Level_Complete_Final")) {
				Destroy(gameObject);
				if(GameController.instance.isSoundEnabled && GameController.instance.GetComponent<AudioSource>()) {
					GameController.instance.GetComponent<AudioSource>().PlayOneShot(JokerSounds.instance.clownHitSurface);
				}
            }else{
				// Moves the whole hierarchy to layer 9 for the defeat animation.
				gameObject.SetLayerRecursively (9);
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Level_Complete_Final", false);
				StartCoroutine (playFanBlastParticle ());
			}	
		}else if(changeStatusForStunned) {
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Joker_Idle_Flying_New", true);
			changeStatusForStunned = false;
		} else if(jokerStuned) {
			transform.FindChild("clown_power").gameObject.SetActive(false);
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Joker_Dizziness_Loop", true);
		} else if(jokerPowerGenerateMove) {
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Joker_Power_Generate_Loop", true);
			Transform powerEffect = transform.FindChild("clown_power");	
			powerEffect.gameObject.SetLayerRecursively(9);
			powerEffect.gameObject.SetActive(true);
		}else if(state.ToString().Equals("Joker_Dance_Loop")) {
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Joker_Dance_Pose_Reverse", false);
		} else if(state.ToString().Equals("Joker_Dance_Pose_Reverse")) {
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Joker_Idle_Flying_New", true);
		} else if(state.ToString().Equals("Joker_Entry_Start") || state.ToString().Equals("Joker_Entry_For_Landscap_Start")) {
			// When an entry Start animation finishes, the health bar canvas is set up and shown,
			// the boss moves to layer 13, and the matching End animation plays.
			Camera backgroundCamera = GameObject.Find("Camera-Background").GetComponent<Camera>();		
			healthBarCanvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
			healthBarCanvas.GetComponent<Canvas>().worldCamera = backgroundCamera;
			healthBarCanvas.gameObject.SetActive(true);
			gameObject.SetLayerRecursively (13);
			healthBarCanvas.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
			healthBarCanvas.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.35f, 0);
			healthBarCanvas.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0);
			// The fan loop was started through AudioPlayer in Start; StopAudio is called as the
			// entry finishes.
			AudioPlayer.instance.StopAudio();
			StartCoroutine(PlayClip(JokerSounds.instance.clownApear));
			if(state.ToString().Equals("Joker_Entry_Start")) {
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Entry_End", false);
			} else {
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Entry_For_Landscap_End", false);
			}
		} else if(state.ToString().Equals("Joker_Entry_End") || state.ToString().Equals("Joker_Entry_For_Landscap_End")) {
			// bossReady turns true only once an entry End animation finishes.
			bossReady = true;
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Joker_Idle_Laughing_Final", false);
			StartCoroutine(PlayClip(JokerSounds.instance.clownLaugh));
			StartCoroutine(startBGSoundForBoss());
		} else if(state.ToString().Equals("Joker_Idle_Laughing_Final")) {
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Joker_Idle_Flying_New", true);
		} else if(state.ToString().Equals("Joker_Idle_Flying_New")) {
			// Each idle loop completion checks this flag, so a requested laugh plays once and
			// returns to idle through Joker_Idle_Laughing_Final.
			if(jokerLaughOnce) {
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Idle_Laughing_Final", false);
				StartCoroutine(PlayClip(JokerSounds.instance.clownLaugh));
				jokerLaughOnce = false;
			}
		} else if(state.ToString().Equals("Joker_Hit_By_Dart_Final") || state.ToString().Equals("Joker_Hit_By_Balloons_Loop")) {
			transform.FindChild("clown_power").gameObject.SetActive(false);
			if(jokerStuned) {
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Dizziness_Loop", true);
			} else if(jokerPowerGenerateMove) {
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Power_Generate_Loop", true);
				Transform powerEffect = transform.FindChild("clown_power");	
				powerEffect.gameObject.SetLayerRecursively(9);	
				powerEffect.gameObject.SetActive(true);
			} else {
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Joker_Idle_Flying_New", true);
			}
		} else if(state.ToString().Equals("Joker_Power_Throw_Final")) {
			StartCoroutine(afterThrow());
		}
	}

	/// <summary>
	/// The boss clip is always assigned but plays only when no power is in use and music is
	/// enabled.
	/// </summary>
	IEnumerator startBGSoundForBoss () {
		yield return new WaitForSeconds(0.7f);
		GameController.instance.BackgroundMusic.clip = JokerSounds.instance.clownBg;
		if(!GameController.instance.isPowerInUse && GameController.instance.isMusicEnabled) {
			GameController.instance.BackgroundMusic.Play();
		}
	}

	/// <summary>
	/// Voice at 0.5 s, laugh at 1 s, and hits are accepted again from 1.5 s.
	/// </summary>
	IEnumerator afterThrow () {
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(PlayClip(JokerSounds.instance.throwVoice));
		yield return new WaitForSeconds(0.5f);
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Joker_Idle_Laughing_Final", false);
		StartCoroutine(PlayClip(JokerSounds.instance.clownLaugh));
		yield return new WaitForSeconds(0.5f);
		jokerThrowingPower = false;
	}

	/// <summary>
	/// Leaves bossReady, changeStatusForStunned and the current animation unchanged.
	/// </summary>
	public void resetJoker(){
		jokerLose = false;
		jokerWin = false;
		jokerStuned = false;
		jokerPowerGenerateMove = false;
		jokerThrowingPower = false;
		jokerLaughOnce = false;
    }
}
