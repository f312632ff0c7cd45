/*
 * Fires the StartDiscoBallAnimation trigger at random intervals of 4 to 9 whole seconds, because
 * the int Random.Range excludes 10.
 */
using UnityEngine;
using System.Collections;

public class s_discoball : MonoBehaviour {

	void Start()
	{
		StartCoroutine("StartAnimation");
	}

	IEnumerator StartAnimation()
	{
		yield return new WaitForSeconds(Random.Range(4,10));
		GetComponent<Animator>().SetTrigger("StartDiscoBallAnimation");
		StopCoroutine("StartAnimation");
		StartCoroutine("StartAnimation");
	}

}
