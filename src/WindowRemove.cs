/*
 * Closing transition added by GameControllerExtentions.AddWindowRemoveTransition: init(table)
 * moves the window to "position2" over "time2" with "easetype" after "delay", then takes it off
 * GameController's window stack (if it is still on top) and out of the scene.
 */
using UnityEngine;
using System.Collections;

public class WindowRemove : MonoBehaviour
{
	public void init(Hashtable hs)
	{
		LookType lookType = hs.ContainsKey("Ltype") ? (LookType)hs["Ltype"] : LookType.Position;
		if (lookType == LookType.Position)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", hs["position2"], "islocal", true,
				"time", WindowInit.ToFloat(hs["time2"]), "delay", hs.ContainsKey("delay") ? WindowInit.ToFloat(hs["delay"]) : 0f,
				"easetype", hs["easetype"], "ignoretimescale", true,
				"oncomplete", "OnTransitionDone", "oncompletetarget", gameObject));
		}
	}

	void OnTransitionDone()
	{
		if (GameController.instance != null && GameController.instance.PeekWindow() == gameObject)
			GameController.instance.PopWindow();
		Destroy(gameObject);
	}
}
