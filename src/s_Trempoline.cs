/*
 * Plays the trampoline clips only when GameController sound is on; the down clip is
 * TrempolineDownC in s_episodeScreen special mode and TrempolineDown otherwise.
 */
using UnityEngine;

public class s_Trempoline : MonoBehaviour {

	public AudioClip TrempolineDown;
	public AudioClip TrempolineUp;
	public AudioClip TrempolineDownC;

	public void PlayDownSound()
	{
		if(GameController.instance.isSoundEnabled)
		{
			if(s_episodeScreen.IsSpecialMode)
				GetComponent<AudioSource>().PlayOneShot(TrempolineDownC);
			else
				GetComponent<AudioSource>().PlayOneShot(TrempolineDown);
		}

	}
	public void PlayUpSound()
	{
		if(GameController.instance.isSoundEnabled)
			GetComponent<AudioSource>().PlayOneShot(TrempolineUp);
	}
}
