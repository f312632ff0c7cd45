/*
 * Keeps a joker hidden for half a second after each enable, then loops its Spine flying animation.
 * It schedules a laugh 15.5 seconds later that plays only if sound is on, the episode screen is on
 * top with no window open, and the renderer is visible.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Spine.Unity;
using Spine;


public class JokerStart: MonoBehaviour{

	SkeletonAnimation skeletonAnimation;
	public AudioClip clownLaugh;
	// Use this for initialization
	void OnEnable () {
	
		// The renderer and animation are switched off on every enable, so the joker stays hidden
		// until StartAnimation turns them back on.
		this.GetComponent<MeshRenderer>().enabled = false;
		GetComponent<SkeletonAnimation>().enabled = false;
		StartCoroutine ("StartAnimation");
	}

	IEnumerator StartAnimation(){
		yield return new WaitForSeconds(0.5f);
		this.GetComponent<MeshRenderer>().enabled = true;
		GetComponent<SkeletonAnimation>().enabled = true;
		skeletonAnimation = this.GetComponent<SkeletonAnimation>();
		skeletonAnimation.state.SetAnimation(0, "Joker_Episode_Flying", true);
		StartCoroutine("Hahaha");
		// OnDisable removes this Complete handler, so enabling the joker again does not stack
		// subscriptions.
		skeletonAnimation.state.Complete += HandleComplete;
	}



	void HandleComplete( Spine.AnimationState state, int trackIndex, int loopCount ){

		if (state.ToString().Equals("Joker_Episode_Flying"))
				{
			StartCoroutine("Hahaha");
				}
	}

	IEnumerator Hahaha(){
		yield return new WaitForSeconds(15.5f);
		if(GameController.instance.isSoundEnabled && GameController.instance.PeekScreen()=="EpisodeScreen" && GameController.instance.PeekWindow()==null && GetComponent<Renderer>().isVisible){
		AudioPlayer.instance.PlayAudio(clownLaugh,false);
		}
	}

	void OnDisable()
	{
		if (skeletonAnimation != null)
			skeletonAnimation.state.Complete -= HandleComplete;
		StopCoroutine("Hahaha");
		StopCoroutine("StartAnimation");
	}
}
