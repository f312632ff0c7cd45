/*
 * Plays the shaking and appear clips through the AudioSource, each only when GameController sound
 * is enabled.
 */
using UnityEngine;

public class s_eggObject : MonoBehaviour 
{
	public AudioClip EggShaking;
	public AudioClip Appear;
	public void PlayShakingSound()
	{
		if(GameController.instance.isSoundEnabled)
			GetComponent<AudioSource>().PlayOneShot(EggShaking);
	}
	
	public void PlayAppearSound()
	{

		if(GameController.instance.isSoundEnabled)
			GetComponent<AudioSource>().PlayOneShot(Appear);
	}
}
