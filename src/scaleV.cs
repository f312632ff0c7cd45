/*
 * Makes the object pulse vertically. It first squashes the height to 0.9 over 0.1 s, then loops
 * forever, easing y to 1.1 and back to 0.9 every 0.5 s while x stays at 1.
 */
using UnityEngine;
using System.Collections;

public class scaleV : MonoBehaviour
{
	IEnumerator Start()
	{
		iTween.ScaleTo(gameObject,iTween.Hash("y",0.9f,"x",1f,"time",0.1f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds (0.11f);
		StartCoroutine (scaleAnim ());
	}

	IEnumerator scaleAnim()
	{
		iTween.ScaleTo(gameObject,iTween.Hash("y",1.1f,"x",1f,"time",0.5f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds (0.5f);
		iTween.ScaleTo(gameObject,iTween.Hash("y",0.9f,"x",1f,"time",0.5f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (scaleAnim ());
	}

	void OnDisable()
	{
		iTween.Stop(gameObject);
		// Because the component removes itself, re-enabling the object does not restart the pulse.
		Destroy(gameObject.GetComponent<scaleV>());
	}
}
