/*
 * Checks a remote server once for a newer game version and shows an update popup if there is one.
 * init creates the host object under the GameController's parent. Awake keeps only the first
 * instance and, when the internet is reachable, shows a loading bar and starts the
 * GameUpdate_Version coroutine. That coroutine downloads XML and hands it to GameUpdate_Fatch,
 * which reads the version attributes, raises OnGameUpdateResponse and may push the popup. Each way
 * the request can end removes the loading bar.
 */
using System;
using System.Collections;
using System.Xml.Linq;
using UnityEngine;

public class GameUpdateManager : MonoBehaviour
{

	/// <summary>
	/// A failed download or unparsable response raises it with true; otherwise it carries the
	/// parsed isUpdateAvailable value.
	/// </summary>
	public static event Action<bool> OnGameUpdateResponse;

	public static GameUpdateManager instance;

	XDocument GameUpdate_Data;
	int live_currentVersion;
	bool game_isUpdateAvailable;
	bool game_isForcedUpdate;
	/// <summary>
	/// Stops this instance from opening a second update popup.
	/// </summary>
	bool isAlreadyPopupOpen;

	GameObject LoadingBar;
	//Version Check for Live Version
	void Awake()
	{
		if (instance == null)
		{
			instance = this;

			if(GameController.instance.isInternetAvailable()){
				StartLoadingIndicator();
				//Checking for Ver
				StartCoroutine("GameUpdate_Version");
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}
	public static void init()
	{
		GameObject N = new GameObject("GameUpdateManager");
		N.AddComponent(typeof(GameUpdateManager));
		N.transform.parent = GameController.instance.transform.parent;
	}

	IEnumerator GameUpdate_Version()
	{
		WWW GameUpdte_Www = new WWW("http://203.0.113.10/ForceUpdate/check_update_ios.php?id=1&CurrentVersion=1");
		yield return GameUpdte_Www;
		if (GameUpdte_Www.error == null)
		{
			try
			{
				GameUpdate_Data = XDocument.Parse(GameUpdte_Www.text);
				GameUpdate_Fatch();
			}
			catch (Exception)
			{
				if(OnGameUpdateResponse != null)
				{
					OnGameUpdateResponse(true);
				}
				StopLoadingIndicator();
			}
		}
		else
		{

			if(OnGameUpdateResponse != null)
			{
				OnGameUpdateResponse(true);
			}
			StopLoadingIndicator();
		}
	}
	void GameUpdate_Fatch()
	{
		// If several Game_Version elements exist, the last one's attributes win; if there are
		// none, the fields keep their earlier values.
		foreach (XElement xEle in GameUpdate_Data.Descendants("Game_Version"))
		{
			live_currentVersion = int.Parse(xEle.Attribute("currentVersion").Value);
			game_isUpdateAvailable = bool.Parse(xEle.Attribute("isUpdateAvailable").Value);
			game_isForcedUpdate = bool.Parse(xEle.Attribute("isForcedUpdate").Value);
		}

		if(OnGameUpdateResponse != null)
		{
			OnGameUpdateResponse(game_isUpdateAvailable);
		}

		if (game_isUpdateAvailable && !isAlreadyPopupOpen) {

			isAlreadyPopupOpen = true;

			GameObject temp = (GameObject)Instantiate(Resources.Load("Prefabs/Popups/p_GameUpdate"));
			temp.GetComponent<s_GameUpdate>().isForceUpdate = game_isForcedUpdate;
			GameController.instance.PushWindow(temp);
	
		}

		StopLoadingIndicator();
	}
	void StartLoadingIndicator()
	{
		if (LoadingBar == null) {
				
			LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar",false);
			LoadingBar.transform.position = new Vector3 (0, 0, -9);

		} 
	}
	void StopLoadingIndicator()
	{
		if(LoadingBar != null){
			Destroy(LoadingBar);
			LoadingBar = null;
		}
	}
}
