/*
 * Keeps the saved sound and music flags in line with what an Android plugin says about audio
 * focus, which it reaches through the current Unity activity fetched in Awake. On Start and
 * whenever the app regains focus, it reads both flags, asks the plugin whether focus is available
 * for each enabled one, and saves the result to PlayerPrefs and WebCallBack. Only the Start path
 * also plays or stops BackgroundMusic. Losing focus gives audio focus back.
 */
using UnityEngine;
using System;

public class AudioChecker : MonoBehaviour {
	private  AndroidJavaClass AudioPlugin; 
	private  AndroidJavaObject AudioActivity;
	public static AudioChecker instance;
	public static event Action<bool> OnSoundStatusChanged;
	void Awake(){
		// Only the first instance is kept, and the static checks always call through it.
		if(instance==null){
			instance=this;
		}
		this.InitAudioChecker ();
	}


	public void InitAudioChecker(){

		// The handles are created only once, so repeated InitAudioChecker calls reuse them.
		if (AudioPlugin == null) {
			
			AudioPlugin = new AndroidJavaClass("com.lannolin.androidunityplugin.PluginUtilityCollection");
			
			AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			AudioActivity = jclass.GetStatic<AndroidJavaObject>("currentActivity");
		}

	}
	
	// Use this for initialization
	void Start () {

		checkForAudioStatus();

	}

	
	public bool checkForPermanentMusicStatus(){
		
		if(AudioPlugin != null && AudioActivity != null){
			
			bool isAudioAvailablePermenant = AudioPlugin.CallStatic<bool>("requestForAudioAvailablePermenant",AudioActivity);

			return isAudioAvailablePermenant;
		}
		// Without plugin handles, the answer is true, so the saved setting stands unchanged.
		return true;
	} 
	
	public bool CheckForAudioAvailableTrancient(){
		
		if(AudioPlugin != null && AudioActivity != null){	

			bool isAudioAvailableTransient = AudioPlugin.CallStatic<bool>("requestForAudioAvailableTrancient",AudioActivity);

			return isAudioAvailableTransient;
		}
		return true;
	}
	public void SetAbandonAudioFocus(){
		
		if(AudioPlugin != null && AudioActivity != null){
			
			AudioPlugin.CallStatic ("setabandonAudioFocus",AudioActivity);
			
		}
	}


	void OnApplicationFocus(bool focus)
	{
		if(!focus){
			SetAbandonAudioFocus();
		}else{
			GameController.instance.initAudioStatus();
			checkForAudioStatusFromPause();
		}
	}

	public void soundStatusChange(){

		// The event is null when nothing subscribes, and listeners receive the current
		// isSoundEnabled.
		if (OnSoundStatusChanged != null) {
			
			OnSoundStatusChanged(GameController.instance.isSoundEnabled);
		}
	}
	
	private static void checkForAudioStatus(){
		
		if(GameController.instance != null){
			
			// The stored values are inverted: 0, or a missing key, means enabled and 1 means
			// disabled. On a fresh install the default 0 reads as true.
			GameController.instance.isSoundEnabled = PlayerPrefs.GetInt("isSoundEnabled", 0) == 0?true:false;
			GameController.instance.isMusicEnabled = PlayerPrefs.GetInt("isMusicEnabled", 0) == 0?true:false; 

			// Focus is requested only when music is wanted. A refusal turns music off and persists
			// it as 1.
			if(GameController.instance.isMusicEnabled){

				bool isMusicAvailable = instance.checkForPermanentMusicStatus();
				GameController.instance.isMusicEnabled = isMusicAvailable; 
			}
			
			PlayerPrefs.SetInt("isMusicEnabled", GameController.instance.isMusicEnabled?0:1);
			// This sends the just-written value, "0" or "1", as a string.
			WebCallBack.instance.Set_StoreData("isMusicEnabled",PlayerPrefs.GetInt("isMusicEnabled").ToString());

			if (GameController.instance.isMusicEnabled) {
				GameController.instance.BackgroundMusic.Play();
			} else {
				GameController.instance.BackgroundMusic.Stop();
			}
			
			if(GameController.instance.isSoundEnabled){
				
				bool isAudioAvailable = instance.CheckForAudioAvailableTrancient();
				GameController.instance.isSoundEnabled = isAudioAvailable; 
			}
			
			PlayerPrefs.SetInt("isSoundEnabled", GameController.instance.isSoundEnabled?0:1);
			WebCallBack.instance.Set_StoreData("isSoundEnabled",PlayerPrefs.GetInt("isSoundEnabled").ToString());
		}
	}

	/// <summary>
	/// Does the same as checkForAudioStatus but leaves BackgroundMusic untouched.
	/// </summary>
	private static void checkForAudioStatusFromPause(){
		
		if(GameController.instance != null){
			
			GameController.instance.isSoundEnabled = PlayerPrefs.GetInt("isSoundEnabled", 0) == 0?true:false;
			GameController.instance.isMusicEnabled = PlayerPrefs.GetInt("isMusicEnabled", 0) == 0?true:false; 
			
			if(GameController.instance.isMusicEnabled){
				
				bool isMusicAvailable = instance.checkForPermanentMusicStatus();
				GameController.instance.isMusicEnabled = isMusicAvailable; 
			}
			
			PlayerPrefs.SetInt("isMusicEnabled", GameController.instance.isMusicEnabled?0:1);
			WebCallBack.instance.Set_StoreData("isMusicEnabled",PlayerPrefs.GetInt("isMusicEnabled").ToString());


			
			if(GameController.instance.isSoundEnabled){
				
				bool isAudioAvailable = instance.CheckForAudioAvailableTrancient();
				GameController.instance.isSoundEnabled = isAudioAvailable; 
			}
			
			PlayerPrefs.SetInt("isSoundEnabled", GameController.instance.isSoundEnabled?0:1);
			WebCallBack.instance.Set_StoreData("isSoundEnabled",PlayerPrefs.GetInt("isSoundEnabled").ToString());
		}
	}

	public void releaseSoundFocus(){
		SetAbandonAudioFocus();
	}	       	
}
