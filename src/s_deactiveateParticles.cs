/*
 * Turns the object off TimerToDeativate seconds after each enable, treating 0 as 0.5; disabling
 * early cancels the pending call.
 */
using UnityEngine;

public class s_deactiveateParticles : MonoBehaviour 
{
	public float TimerToDeativate;
	public AudioClip BlastClip;

	void OnEnable()
	{
		if(TimerToDeativate==0)
		{
			TimerToDeativate=0.5f;
		}
			Invoke("deactivateObject",	TimerToDeativate);
	}
	void deactivateObject()
	{
		gameObject.SetActive(false);
	}

	void OnDisable()
	{


		CancelInvoke("deactivateObject");
	}

}
