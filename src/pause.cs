/*
 * Runs the in-game pause window. While it is enabled it mutes audio, marks the game paused and,
 * after a short delay, sets time scale to zero. On disable it undoes all of this, unless replay or
 * menu has handed off to a quit-confirm popup. Taps and mouse clicks are raycast against UI
 * colliders and matched by object name to the sound, music, resume, close, replay, menu and help
 * buttons. Most button work runs in coroutines that wait on real time, because time scale is zero
 * while the window is open.
 */
using UnityEngine;
using System.Collections;

public class pause:MonoBehaviour{

public GameObject btnSound;

public GameObject btnMusic;

public LayerMask uiLayer;

/// <summary>
/// Set when replay or menu opens the quit-confirm popup. OnDisable then skips restoring the paused
/// flag, time scale and orientation, so the game stays frozen under the popup.
/// </summary>
private bool ClickedForQuitConfirm;

private void Awake ()
{
// Syncs the sound and music icons before the window is first shown.
UpdateAudioStatus();
}

void OnEnable(){

// Zero listener volume mutes all audio while paused. Every button press sets it back to 1, and
// OnDisable does the same.
AudioListener.volume = 0;

// Touch and mouse-button input share one handler, and OnDisable removes both subscriptions.
Gesture.onTouchDownE += OnTouchDownEvent;
Gesture.onMouse1DownE += OnTouchDownEvent;
GameController.instance.isGamePaused=true;
 OrientationDetector.instance.LockOrientation(false);
}

IEnumerator Start()
{
 OrientationDetector.instance.LockOrientation(true);
// WaitForSeconds runs on scaled time. This wait finishes only because time scale is still normal
// at this point; it drops to zero afterwards.
yield return new WaitForSeconds(.7f) ;
Time.timeScale=0;
}

void OnDisable(){

AudioListener.volume = 1;

Gesture.onTouchDownE -= OnTouchDownEvent;
Gesture.onMouse1DownE -= OnTouchDownEvent;
if(!ClickedForQuitConfirm)
	{
	GameController.instance.isGamePaused=false;
	// GameSpeed is held as text and parsed with the invariant culture, so a value such as "1.5"
	// reads the same under locales that use a decimal comma.
	Time.timeScale =  float.Parse (Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
	GameController.instance.DisableTouchForDelay(.6f);
    OrientationDetector.instance.UnlockOrientation(true);
	}	
}

void OnTouchDownEvent(Vector2 pos)
{
	Ray r = GameController.instance.UICamera.ScreenPointToRay(pos);
	// Casts up to 10 units along the UI camera ray and hits only colliders on the layers in
	// uiLayer. The buttons are then told apart by collider name.
	RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10, uiLayer.value);
	if(hit.collider != null){
		if(hit.collider.name == "btn-sound"){
			// Each button acts only when the controller reports touch as available. It then
			// restores volume, disables touch (here for 0.6 s) and plays the button touch effect
			// before doing its own work.
			if (GameController.instance.isTouchAvailable()) {
				 AudioListener.volume = 1; 
				GameController.instance.DisableTouchForDelay(.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform,true);
				StartCoroutine("OnSoundButtonPressed");
			}
		}
		
		if(hit.collider.name == "btn-music"){
			if (GameController.instance.isTouchAvailable()) {
				 AudioListener.volume = 1; 
				GameController.instance.DisableTouchForDelay(.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform,true);
				StartCoroutine("OnMusicButtonPressed");
			}
		}
		
		if(hit.collider.name == "btn-resume"){
			if (GameController.instance.isTouchAvailable()) {
				 AudioListener.volume = 1; 
				GameController.instance.DisableTouchForDelay(.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform,true);
				// Resume and the close button take exactly the same path.
				GameController.instance.OnCloseButtonPressed(true);
			}
		}
		
		if(hit.collider.name == "btn-replay"){
			if (GameController.instance.isTouchAvailable()) {
				 AudioListener.volume = 1; 
				// Replay and menu call DisableTouch with no delay, unlike the 0.6 s timed disable
				// used by the other buttons.
				GameController.instance.DisableTouch();
				GameController.instance.AddButtonTouchEffect(hit.transform,true);
				StartCoroutine("OnReplayButtonPressed");
			}
		}
		if(hit.collider.name == "btn-menu"){
			if (GameController.instance.isTouchAvailable()) {
				 AudioListener.volume = 1; 
				GameController.instance.DisableTouch();
				GameController.instance.AddButtonTouchEffect(hit.transform,true);
				StartCoroutine("OnMenuButtonPressed");
			}
		}
		
		if(hit.collider.name == "btn-help"){
			if (GameController.instance.isTouchAvailable()) {
				 AudioListener.volume = 1; 
				GameController.instance.DisableTouchForDelay(.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform,true);
				StartCoroutine("OnHelpButtonPressed");
			}
		}
		
		if(hit.collider.name == "btn-close-pause"){
			if (GameController.instance.isTouchAvailable()) {
				 AudioListener.volume = 1; 
				GameController.instance.DisableTouchForDelay(.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform,true);
				GameController.instance.OnCloseButtonPressed(true);
			}
		}
	}
}

IEnumerator OnSoundButtonPressed(){		
	// Waits half a second of real time, frame by frame. This still advances while time scale is
	// zero, which WaitForSeconds would not. The same wait opens every button coroutine.
	float pauseTime = Time.realtimeSinceStartup + 0.5f;
	while(Time.realtimeSinceStartup < pauseTime){
		yield return 0;
	}
	// Toggles the setting, reports On or Off for its new state, then refreshes the icons.
	GameController.instance.SwitchSoundStatus();
	if(GameController.instance.isSoundEnabled)
	{ 
	GameController.instance.LogFlurryEvent("Setting_Screen","1_Sound","On");
	}
	else
	{
		GameController.instance.LogFlurryEvent("Setting_Screen","1_Sound","Off"); 
	}
	UpdateAudioStatus();
}

IEnumerator OnMusicButtonPressed(){
	float pauseTime = Time.realtimeSinceStartup + 0.5f;
	while(Time.realtimeSinceStartup < pauseTime){
		yield return 0;
	}
	GameController.instance.SwitchMusicStatus();
	if(GameController.instance.isMusicEnabled)
	{ 
		GameController.instance.LogFlurryEvent("Setting_Screen","2_Music","On"); 
	}
	else
	{
		GameController.instance.LogFlurryEvent("Setting_Screen","2_Music","Off");  
	}
	UpdateAudioStatus();
}

IEnumerator OnReplayButtonPressed(){
	float pauseTime = Time.realtimeSinceStartup + 0.5f;
	while(Time.realtimeSinceStartup < pauseTime){
		yield return 0;
	}
		bool doQuitConfirm = false;
		// Confirmation is needed only for a numbered level with a live GamePlay instance, and
		// never with infinite energy. For example, level 3 in play without infinite energy gives
		// true, while level 0 gives false.
		if(int.Parse(Constants.LevelNo) >= 1){
			if(GamePlay.instance != null)
				doQuitConfirm = true;
		}
		if (GameController.instance.CheckForInfiniteEnergy()) {
			doQuitConfirm = false;
		}		

	if(doQuitConfirm == true)
	{       
	            ClickedForQuitConfirm=true;
	            GetComponent<WindowTransition>().doRemoveBackLayOnDestroy = false;
		
				GameObject QuitConfirm = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_QuitConfirm" ,false);
	            (QuitConfirm.transform.FindChild("PopupBox").GetComponent<Animator>()).enabled = false;
				
	            // The popup's Animator is switched off and the box scales up from zero over 0.2 s
	            // instead. ignoreTimeScale lets the tween run while time scale is zero.
	            iTween.ScaleFrom(QuitConfirm.transform.FindChild("PopupBox").gameObject, iTween.Hash("x",0, "y", 0, "time", .2f,"easeType",iTween.EaseType.linear,"ignoreTimeScale", true));
				
				// IsRetryCalled marks this confirmation as coming from replay; the menu path
				// leaves it unset.
				QuitConfirm.GetComponent<s_quitConfirm>().IsRetryCalled = true;
				// The pause window is closed before the confirmation popup is pushed.
				GameController.instance.OnCloseButtonPressed(true);
				GameController.instance.PushWindow(QuitConfirm);
	}
	else
	{
			SetServerUserTime();
			CallLoading_indicator();
	}
}
	
	/// <summary>
	/// Despawns the gameplay root, closes the pause window and restores the game-speed time scale.
	/// It then opens a loading indicator whose LastScreen is "pause".
	/// </summary>
	private void CallLoading_indicator(){
		GameController.instance.DespawnUIScreen(GamePlayController.instance.GamePlayRoot.transform);
			GameController.instance.OnCloseButtonPressed(true);	
			Time.timeScale =  float.Parse (Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
		
		GameObject Loading_Indi = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingTips/Loading_indicator" ,false);					
		Loading_Indi.GetComponent<LoadingIndicator>().LastScreen="pause";
		GameController.instance.PushWindow(Loading_Indi);
	}
	
IEnumerator OnHelpButtonPressed(){
	float pauseTime = Time.realtimeSinceStartup + 0.5f;
	while(Time.realtimeSinceStartup < pauseTime){
		yield return 0;
	}
}

IEnumerator OnMenuButtonPressed(){
	float pauseTime = Time.realtimeSinceStartup + 0.5f;
	while(Time.realtimeSinceStartup < pauseTime){
		yield return 0;
	}
		// Uses the same confirmation rule as replay.
		bool doQuitConfirm = false;
		if(int.Parse(Constants.LevelNo) >= 1){
			if(GamePlay.instance != null)
				doQuitConfirm = true;
		}
		if (GameController.instance.CheckForInfiniteEnergy()) {
			doQuitConfirm = false;
		}		
	if(doQuitConfirm == true)
	{	
		
		ClickedForQuitConfirm=true;
		GetComponent<WindowTransition>().doRemoveBackLayOnDestroy = false;
					        
		GameObject QuitConfirm = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_QuitConfirm" ,false);
					
		(QuitConfirm.transform.FindChild("PopupBox").GetComponent<Animator>()).enabled = false;
					
		iTween.ScaleFrom(QuitConfirm.transform.FindChild("PopupBox").gameObject, iTween.Hash("x",0, "y", 0, "time", .2f,"easeType",iTween.EaseType.linear,"ignoreTimeScale", true));
						
		GameController.instance.OnCloseButtonPressed(true);
		GameController.instance.PushWindow(QuitConfirm);
			
		}
		else
		{
		    // Without confirmation, menu goes straight to DoExitFromGameplay instead of the
		    // loading indicator.
		    SetServerUserTime();
			DoExitFromGameplay();
		}
}

private void SetServerUserTime()
{
	// Nothing is sent in special mode. Otherwise the player's own entry for the current level is
	// looked up; FindIndex gives -1 when there is none, and then nothing is sent.
	if(!s_episodeScreen.IsSpecialMode)
	{
		int LevelNo=int.Parse(Constants.LevelNo);
		
		int indexid=(FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex(f => f.id == FacebookHelper.instance.MeId && f.level == LevelNo));
		if(indexid>-1 && FacebookHelper.instance.lstPlayingFriendLevelData[indexid].score < 1)// score <1 when not played  that episode
		{
			ServerDataManager.instance.UpdateUserCurrentTime(LevelNo);
		}
	}
}

private void DoExitFromGameplay()
{
	// For numbered levels, one EnergyDecuctionSlot is added back when energy is below Full_Energy.
	if(int.Parse(Constants.LevelNo) >= 1)
	{
			if(s_Energy.Energy < s_Energy.Full_Energy)
			s_Energy.Energy += s_Energy.EnergyDecuctionSlot;
	}
	GameController.instance.OnCloseButtonPressed(true);	
		
	// isGamePlay is cleared between the two close calls.
	GameController.instance.isGamePlay = false;
	GameController.instance.OnCloseButtonPressed(true);
}

IEnumerator EnableButtonTouch(){
	// Waits one real second, then re-enables touch.
	float pauseTime = Time.realtimeSinceStartup + 1;
	while(Time.realtimeSinceStartup < pauseTime){
		yield return 0;
	}
	GameController.instance.EnableTouch();
}

void UpdateAudioStatus(){
 	// Child index 1 of each button is shown when that audio setting is off and hidden when it is
 	// on, so each button needs at least two children.
 	btnSound.transform.GetChild(1).gameObject.SetActive(GameController.instance.isSoundEnabled ? false : true);
	btnMusic.transform.GetChild(1).gameObject.SetActive(GameController.instance.isMusicEnabled ? false : true);
}

}
