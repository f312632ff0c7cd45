/*
 * Singleton that plays popup and popup-button sounds through this object's AudioSource, and a
 * later duplicate destroys its own GameObject.
 */
using UnityEngine;

public class PopUpAudio : MonoBehaviour {
	
	public AudioClip PopupSound;
	public AudioClip PopupButtonSound;
	public static PopUpAudio instance;
	// Use this for initialization
	void Awake ()
	{
		if(instance == null){
			instance = this;
		}else{
			Destroy(this.gameObject);
		}
	}
	
	public void PlayPopupSound(float delay = 0f)
	{
		// A positive delay assigns the clip and uses PlayDelayed, which takes over the source's
		// clip. Zero or less plays at once with PlayOneShot, which can overlap other sounds.
		if(delay > 0)
		{
			this.GetComponent<AudioSource>().clip = PopupSound;
			this.GetComponent<AudioSource>().PlayDelayed(delay);
		}
		else{
			this.GetComponent<AudioSource>().PlayOneShot(PopupSound);
		}
	}	
	
	public void PlayPopupButtonSound(float delay = 0f)
	{
		if(delay > 0)
		{
			this.GetComponent<AudioSource>().clip = PopupButtonSound;
			this.GetComponent<AudioSource>().PlayDelayed(delay);
		}
		else{
			this.GetComponent<AudioSource>().PlayOneShot(PopupButtonSound);
		}
	}
}
