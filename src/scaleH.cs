/*
 * Makes the object pulse horizontally. It first squashes the width to 0.9 over 0.1 s, then loops
 * forever, easing x to 1.1 and back to 0.9 every 0.5 s while y stays at 1.
 */
using UnityEngine;
using System.Collections;

public class scaleH : MonoBehaviour
{
	IEnumerator Start()
	{
		iTween.ScaleTo(gameObject,iTween.Hash("x",0.9f,"y",1f,"time",0.1f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds (0.11f);
		StartCoroutine (scaleAnim ());
	}

	IEnumerator scaleAnim()
	{
		iTween.ScaleTo(gameObject,iTween.Hash("x",1.1f,"y",1f,"time",0.5f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds (0.5f);
		iTween.ScaleTo(gameObject,iTween.Hash("x",0.9f,"y",1f,"time",0.5f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (scaleAnim ());
	}

	void OnDisable()
	{
		iTween.Stop(gameObject);
		// Because the component removes itself, re-enabling the object does not restart the pulse.
		Destroy(gameObject.GetComponent<scaleH>());
	}
}
