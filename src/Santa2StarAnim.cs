/*
 * While enabled, repeats a 16-second cycle: wait 1 second, play the tk2d animator's current clip
 * and a whistle if sound is on, then wait 15 seconds. OnDisable stops the loop.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Spine.Unity;
using Spine;


public class Santa2StarAnim : MonoBehaviour { 
	
	tk2dSpriteAnimator anim ;

	public AudioClip a_whistle;

	void OnEnable(){
		anim = GetComponent<tk2dSpriteAnimator>();
		StartCoroutine ("Santa2StarAnimation");
	}


	IEnumerator Santa2StarAnimation(){
		while (true) {
			yield return new WaitForSeconds (1f);
			anim.Play();

		if (GameController.instance.isSoundEnabled)
				{
					GetComponent<AudioSource> ().PlayOneShot (a_whistle);
				}

			yield return new WaitForSeconds (15f);
		}
	}

	void OnDisable()
	{
		StopCoroutine("Santa2StarAnimation");
	}
}
