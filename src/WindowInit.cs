/*
 * Opening transition added by GameControllerExtentions.AddWindowInitTransition: init(table)
 * places the window at "oldposition" and moves it to "position" over "time" with "easetype"
 * after "delay" (the window faces "looktarget" while it moves), then removes itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

public class WindowInit : MonoBehaviour
{
	public void init(Hashtable hs)
	{
		LookType lookType = hs.ContainsKey("Ltype") ? (LookType)hs["Ltype"] : LookType.Position;
		if (lookType == LookType.Position)
		{
			if (hs.ContainsKey("oldposition"))
				transform.localPosition = (Vector3)hs["oldposition"];

			Hashtable args = iTween.Hash("position", hs["position"], "islocal", true,
				"time", ToFloat(hs["time"]), "delay", hs.ContainsKey("delay") ? ToFloat(hs["delay"]) : 0f,
				"easetype", hs["easetype"], "ignoretimescale", true,
				"oncomplete", "OnTransitionDone", "oncompletetarget", gameObject);
			if (hs.ContainsKey("looktarget"))
				args["looktarget"] = hs["looktarget"];
			iTween.MoveTo(gameObject, args);
		}
	}

	void OnTransitionDone()
	{
		Destroy(this);
	}

	public static float ToFloat(object value)
	{
		return Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}
}
