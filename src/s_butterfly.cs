/*
 * On each enable, stops any running tween and loops the object along path_points at constant
 * speed, one pass every 25 seconds.
 */
using UnityEngine;

public class s_butterfly : MonoBehaviour {

	public Vector3[] path_points;

	void OnEnable()
	{
		if(GetComponent<iTween>()!=null)
		{
			iTween.Stop(gameObject);
		}
		iTween.MoveTo(gameObject,iTween.Hash("movetopath",true, "path",path_points,"time",25f,"loopType",iTween.LoopType.loop,"easeType",iTween.EaseType.linear));

	}

}
