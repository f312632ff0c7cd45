/*
 * Drives a fish's Animator and AudioSource. A coroutine loop fires the fish animation trigger at
 * random intervals, and public methods stop that loop, play a clamped love sound after a short
 * delay, or play the hook and move sounds. The Animator is switched on half a second after Start.
 * Every sound first checks the global sound setting on GameController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class FishAnimation : MonoBehaviour {
	
	public Animator FishAnim;
	public AudioClip[] Fish_Love;
	public AudioClip Fish_hook;
	public AudioClip Fish_Move;
	
	
	void Awake()
	{
		FishAnim = GetComponent<Animator>();	
	}
 
    IEnumerator Start()
	{
		yield return new WaitForSeconds(0.5f);
        GetComponent<Animator>().enabled = true;
	}
	
	void StartAnimation()
	{
		StartCoroutine("StartFishAnimation");
	}
	
	IEnumerator StartFishAnimation()
	{
		// The int overload of Random.Range excludes its upper bound, so the pause is 4 to 8 whole
		// seconds.
		yield return new WaitForSeconds(Random.Range(4,9));
		FishAnim.SetTrigger("FishAnim1");
		// The short wait lets the trigger take effect first, so the clip read from layer 0 next
		// sets how long the wait lasts.
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(FishAnim.GetCurrentAnimatorClipInfo(0)[0].clip.length);
		StopCoroutine("StartFishAnimation");
		FishAnim.SetTrigger("StopFishAnim");
		// Stopping by name and then restarting keeps the loop going until StopCurrentAnimation
		// stops the coroutine and resets the trigger.
		StartCoroutine("StartFishAnimation");
	}
	
	public void StopCurrentAnimation()
	{
		if(IsInvoking("StartAnimation"))
		CancelInvoke("StartAnimation");
		StopCoroutine("StartFishAnimation");
		
		FishAnim.SetTrigger("StopFishAnim");
		FishAnim.ResetTrigger("FishAnim1");
	}
	
	public void CallFishLoveSound(int Id)
	{
		if(gameObject.activeInHierarchy)
		{
			// A coroutine cannot start on an inactive object, hence the activeInHierarchy check;
			// the string form lets it be stopped by name.
			StartCoroutine("PlayFishLoveSound",Id);
		}
	}
	
	public IEnumerator PlayFishLoveSound(int id)
	{
		// Clamps id into the clip array: with 4 clips, an id of -2 plays clip 0 and an id of 9
		// plays clip 3.
		if(id < 0)
		id = 0;
		
		if(id > Fish_Love.Length - 1)
		id = Fish_Love.Length - 1;
		yield return new WaitForSeconds(0.5f);
		if (GameController.instance.isSoundEnabled) {
			GetComponent<AudioSource>().clip = Fish_Love[id];
			GetComponent<AudioSource>().Play();
		}
	}
	
	public void PlayFishHookSound()
	{
		if (GameController.instance.isSoundEnabled) {
			// Stopping the current clip first keeps the hook sound from overlapping a love sound.
			if(GetComponent<AudioSource>().isPlaying)GetComponent<AudioSource>().Stop ();
			GetComponent<AudioSource>().PlayOneShot(Fish_hook);
		}
	}
	
	public void StartVerticleMoveAnimation()
	{
		if (GameController.instance.isSoundEnabled) {
			if(GetComponent<AudioSource>().isPlaying)GetComponent<AudioSource>().Stop ();
			GetComponent<AudioSource>().PlayOneShot(Fish_Move);
		}
		FishAnim.SetTrigger("FishMoveAnim");
	}
}
