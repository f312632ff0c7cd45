/*
 * Shows a particle object at random intervals while this component is enabled, and hides it again
 * once its effect or sound has run. A coroutine waits 4 to 8 seconds, shows the object, waits
 * TimeToCallDelayAgain and then restarts itself by name. With the default of 4 seconds,
 * activations start 8 to 12 seconds apart.
 */
using System;
using UnityEngine;
using System.Collections;

public class s_ParticleDelayForEpisodes : MonoBehaviour
{
	
	public GameObject particleObject;
	
	
	public AudioClip ClipToPlay;
	
	
	public bool DoLoopSound;
	
	
	public bool PlaySound = true;
	
	
	public float TimeToCallDelayAgain = 4f;
	
	
	private void OnEnable()
	{
		// Started by name so that OnDisable can stop it with the same name.
		base.StartCoroutine("CallParticle");
	}
	

	private IEnumerator CallParticle()
	{
		yield return new WaitForSeconds((float)UnityEngine.Random.Range(4, 9));
		this.ActiveParticle();
		yield return new WaitForSeconds(this.TimeToCallDelayAgain);
		base.StartCoroutine("CallParticle");
	}
	

	private void ActiveParticle()
	{
		this.particleObject.SetActive(true);
		if (this.particleObject.GetComponent<ParticleSystem>())
		{
			// The hide time follows the particle system's duration. Without a particle system the
			// clip length is used instead, so ClipToPlay must be set.
			base.Invoke("Disableparticle", this.particleObject.GetComponent<ParticleSystem>().duration);
			if (this.PlaySound && GameController.instance.isSoundEnabled)
			{
				if (this.DoLoopSound)
				{
					this.particleObject.GetComponent<AudioSource>().clip = this.ClipToPlay;
					this.particleObject.GetComponent<AudioSource>().loop = true;
					this.particleObject.GetComponent<AudioSource>().Play();
				}
				else
				{
					this.particleObject.GetComponent<AudioSource>().PlayOneShot(this.ClipToPlay);
				}
			}
		}
		else
		{
			base.Invoke("Disableparticle", this.ClipToPlay.length);
			if (this.PlaySound && GameController.instance.isSoundEnabled)
			{
				if (this.DoLoopSound)
				{
					this.particleObject.GetComponent<AudioSource>().clip = this.ClipToPlay;
					this.particleObject.GetComponent<AudioSource>().loop = true;
					this.particleObject.GetComponent<AudioSource>().Play();
				}
				else
				{
					this.particleObject.GetComponent<AudioSource>().PlayOneShot(this.ClipToPlay);
				}
			}
		}
	}
	

	private void Disableparticle()
	{
		this.particleObject.gameObject.SetActive(false);
		// Looping audio is stopped and its loop flag reset, so the next showing can still choose
		// one-shot play.
		if (this.particleObject.GetComponent<AudioSource>().isPlaying)
		{
			this.particleObject.GetComponent<AudioSource>().Stop();
			this.particleObject.GetComponent<AudioSource>().loop = false;
		}
	}
	

	private void OnDisable()
	{
		base.StopCoroutine("CallParticle");
		this.Disableparticle();
	}
}
