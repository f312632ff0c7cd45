using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Script to delete after delay
/// </summary>
public class DeleteObject : MonoBehaviour {

	public float Delay;
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(Delay);
		Destroy(gameObject);
		
	}
}
