/*
 * Plays one of two assigned clips through this object's AudioSource, unless sound is off, the clip
 * is unassigned or the renderer is off screen.
 */
using UnityEngine;

public class playAudios : MonoBehaviour {
	
	public AudioClip audioClip;
	public AudioClip audioClip2;
	
	public void playClip () {
		bool play = true;
		// An object without a Renderer counts as visible.
		if(GetComponent<Renderer>() != null && !GetComponent<Renderer>().isVisible) {
			play = false;
		}
		if(GameController.instance.isSoundEnabled && audioClip!=null && play) {
			GetComponent<AudioSource>().PlayOneShot(audioClip);
		}
	}
	public void playClip2 () {
		bool play = true;
		if(GetComponent<Renderer>() != null && !GetComponent<Renderer>().isVisible) {
			play = false;
		}
		if(GameController.instance.isSoundEnabled && audioClip2 != null && play) {
			GetComponent<AudioSource>().PlayOneShot(audioClip2);
		}
	}
}
