/*
 * Plays one of four assigned bird clips at random intervals for as long as this component runs.
 */
using UnityEngine;
using System.Collections;

public class randomBirdSound : MonoBehaviour {

	public AudioClip Bird1;
	public AudioClip Bird2;
	public AudioClip Bird3;
	public AudioClip Bird4;

	// Use this for initialization
	void Start () {
		StartCoroutine (playRandomSound ());
	}
	IEnumerator playRandomSound() {
		// Integer Random.Range excludes its maximum, so the wait is a whole 5 to 9 seconds.
		yield return new WaitForSeconds (Random.Range (5, 10));
		// Gives 1 to 4, so each clip is equally likely.
		int val = Random.Range (1, 5);
		if (val == 1) {
			StartCoroutine (PlayClip (Bird1));
		} else if (val == 2) {
			StartCoroutine (PlayClip (Bird2));
		} else if (val == 3) {
			StartCoroutine (PlayClip (Bird3));
		} else if (val == 4) {
			StartCoroutine (PlayClip (Bird4));
		} 
		StartCoroutine (playRandomSound ()); 
	}
	/// <summary>
	/// Does nothing when sound is off; a Delay of 0 plays at once.
	/// </summary>
	IEnumerator PlayClip(AudioClip CurrentClip, float Delay = 0)
	{
		if(GameController.instance.isSoundEnabled) {
			if(Delay != 0)
			{
				yield return new WaitForSeconds(Delay);
				GetComponent<AudioSource>().PlayOneShot(CurrentClip);
			}
			else
			{
				GetComponent<AudioSource>().PlayOneShot(CurrentClip);
			}
		}
	}
	
}
