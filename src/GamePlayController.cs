/*
 * Singleton that shows the right UI when a level ends. It spawns the completion, failure or rescue
 * UI through GameController, hands it the level data and pushes it onto GameController's screen or
 * window stack. For completion and failure it then removes the gameplay screen after a short
 * delay. Each entry point first looks up its target object by name, so a call made while that UI
 * is already present does nothing. ReloadGame despawns the gameplay screen and spawns a new one a
 * frame later.
 */
using UnityEngine;
using System.Collections;

public class GamePlayController : MonoBehaviour
{
	public static GamePlayController instance;
	public GameObject GamePlayRoot;

	/// <summary>
	/// The first instance survives scene loads, and any later copy destroys its whole GameObject,
	/// so instance keeps pointing at the first one.
	/// </summary>
	void Awake()
	{	
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}

	}
	public void OnLevelCompleted(LevelCompleteData levelCompleteData)
	{
		if(GameObject.Find("LevelComplete") == null){
			
			// The screen is filled and pushed before the coroutine runs, so the result screen and
			// gameplay both exist until the delayed despawn.
			GameObject LevelCompleteScreen =  GameController.instance.SpawnUIScreen("LevelComplete");
			LevelCompleteScreen.GetComponent<LevelComplete>().SetDataToXml(levelCompleteData);
			GameController.instance.PushScreen("LevelComplete");
			StartCoroutine(LoadLevelCompleteFromGamePlay(LevelCompleteScreen,GamePlayRoot));
		}
	}

	public void OnLevelFailed(LevelFailedData levelFailData)
	{
		if(GameObject.Find("LevelFailed") == null){
			GameObject LevelFailedScreen =  GameController.instance.SpawnUIScreen("LevelFailed");
			LevelFailedScreen.GetComponent<LevelFailed>().SetDataToXml(levelFailData);
			GameController.instance.PushScreen("LevelFailed");
			StartCoroutine(LoadLevelFailFromGamePlay(LevelFailedScreen,GamePlayRoot));
		}
	}

	public void OnLevelRescue(LevelRescueData levelRescueData)
	{
		if(GameObject.Find("Rescue") == null){
			// Rescue is loaded from Resources and pushed as a window rather than a screen, and no
			// despawn follows, so gameplay stays in place beneath it.
			GameObject rescueScreen =  GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Rescue");

			GameController.instance.objList.Clear ();
			// GameController's objective list is replaced by the rescue data's objectives.
			GameController.instance.objList = levelRescueData.objectives;

			rescueScreen.GetComponent<Rescue>().setRescueData(levelRescueData);
			rescueScreen.GetComponent<Rescue>().CheckForCoinValue = true;
			GameController.instance.PushWindow(rescueScreen);
		}
	}

	IEnumerator LoadLevelCompleteFromGamePlay(GameObject levelComplete, GameObject gamePlayScreen)
	{
		// After 0.3 seconds GamePlayRoot is despawned, and the completion sound plays only when
		// music is enabled.
		yield return new WaitForSeconds(0.3f);
		GameController.instance.DespawnUIScreen(GamePlayRoot.transform);
		if (GameController.instance.isMusicEnabled)
		{
			GameController.instance.levelCompleteSound.Play ();
		}
	}

	IEnumerator LoadLevelFailFromGamePlay(GameObject levelFail, GameObject gamePlayScreen)
	{
		yield return new WaitForSeconds(0.1f);
		GameController.instance.DespawnUIScreen(GamePlayRoot.transform);

	}

	public void ReloadGame()
	{
		StartCoroutine("ReloadGamePlay");
	}

	IEnumerator ReloadGamePlay()
	{
		GameController.instance.DespawnUIScreen(GamePlayRoot.transform);
		// Waiting to frame end gives the despawn a frame to take effect before the name lookup
		// decides whether to spawn a new GamePlay screen.
		yield return new WaitForEndOfFrame();
		if(GameObject.Find("GamePlay") == null){
			GameController.instance.SpawnUIScreen("GamePlay");
		}
	}
}
