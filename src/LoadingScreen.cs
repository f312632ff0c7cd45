/*
 * Startup script that sets portrait orientation when GameEditor.withCreator is set and quits
 * unless the bundle identifier matches the expected one. It then initializes push notifications
 * and loads the MainScreen scene asynchronously.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
	bool isLoadMainScreen;
	GameObject sideScreen;

	void Awake()
	{
	}

	void Start()
	{
		if(GameEditor.withCreator){
			Screen.orientation = ScreenOrientation.Portrait;
		}
		
		if(Application.bundleIdentifier != "com.lannolin.match3_balloon_puzzle_game")
		{
			Application.Quit();
		}
		ParsePushNotificationPlugin.getInstance().initialize();
		StartCoroutine("LoadMainScreen");
	}

	public void LoadingMainScreen ()
	{

	}

	IEnumerator LoadMainScreen()
	{
		// The isLoadMainScreen flag lets the scene load start only once, even if the coroutine is
		// started again.
		if (!isLoadMainScreen) {
			isLoadMainScreen = true;
			yield return new WaitForSeconds (0.1f);
		
			AsyncOperation loadOp = Application.LoadLevelAsync("MainScreen");
			
			// Wait until the asynchronous scene fully loads
			while (!loadOp.isDone) {
				yield return 0;
			}
		}
	}

}
