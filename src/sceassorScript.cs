/*
 * Plays the object's AudioSource once on start, and only when music is enabled.
 */
using UnityEngine;

public class sceassorScript : MonoBehaviour
{

	void Start ()
	{
		if(GameController.instance.isMusicEnabled){
			GetComponent<AudioSource>().Play();
		}
	}
}
