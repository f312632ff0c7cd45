/*
 * Loops a staggered bounce over the listed buttons while this object is enabled, starting the
 * coroutine by name so OnDisable can stop it by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class shopButtonHighlight : MonoBehaviour
{
	public List<GameObject> shopButton = new List<GameObject>();

	private void OnEnable()
	{
		if (this.shopButton.Count > 0)
		{
			foreach (GameObject button in this.shopButton)
			{
				// Resets scale so a bounce cut short by disabling leaves no button out of size.
				button.transform.localScale = Vector3.one;
			}
		}
		base.StartCoroutine("StartButtonAnimation");
	}

	private IEnumerator StartButtonAnimation()
	{
		yield return new WaitForSeconds(2f);
		if (this.shopButton.Count > 0)
		{
			foreach (GameObject obj in this.shopButton)
			{
				iTween.PunchScale(obj, iTween.Hash("x", -0.15f, "y", 0.2f, "time", 0.8f));
				// Settles the button back to scale 1 once the 0.8-second punch ends.
				iTween.ScaleTo(obj, iTween.Hash("delay", 0.8f, "x", 1, "y", 1, "time", 0.1f));
				yield return new WaitForSeconds(0.2f);
			}
		}
		yield return new WaitForSeconds(4f);
		// A cycle with two buttons takes 2 + 0.4 + 4 = 6.4 seconds.
		base.StartCoroutine("StartButtonAnimation");
		yield break;
	}

	private void OnDisable()
	{
		base.StopCoroutine("StartButtonAnimation");
	}
}
