/*
 * Swings the object between -8 and 8 degrees on z for ten seconds, holds it upright for five, then
 * repeats. Each enable restarts the cycle.
 */
using UnityEngine;
using System.Collections;

public class ShopDealAnimation : MonoBehaviour
{

	void OnEnable ()
	{
		StartAnimation ();
	}

	

	void StartAnimation ()
	{
		transform.localEulerAngles = new Vector3 (0, 0, -8);
		
		iTween.RotateTo (gameObject, iTween.Hash ("z", 8, "time", 2f, "loopType",iTween.LoopType.pingPong,"easeType", iTween.EaseType.linear));

		if (gameObject.activeSelf)
			StartCoroutine("stopAnimation");
	}
	IEnumerator stopAnimation(){
		yield return new WaitForSeconds(10f);
		iTween.Stop(gameObject);
		transform.localEulerAngles = Vector3.zero;
		yield return new WaitForSeconds(5f);
		StartAnimation ();

	}
	
}
