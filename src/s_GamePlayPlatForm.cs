/*
 * Plays a character's reaction to game events: each event name sets an Animator trigger and picks
 * a clip, which plays on the assigned audioSource only when sound is enabled. Clapping sounds go
 * through this object's own AudioSource component, separately from the chosen clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class s_GamePlayPlatForm : MonoBehaviour
{
	
    public AudioClip[] LevelCompleteSound;
	
	public AudioClip[] ObjectiveSound;
	
	public AudioClip[] MotivationSound;
	
	public AudioClip[] BallonSuggest;
	
	public AudioClip PowerSound;
	
	public AudioClip LevelFailedSound;
	
	public bool animatorAvailable = true;
	
	public AudioClip GirlClapping;
	
	private Animator GirlAnimation;
	
	public AudioSource audioSource;
	
    private static Dictionary<string, int> ave;
	
	
	
	private void OnEnable()
	{
		GirlAnimation = GetComponent<Animator>();
	}
	

	
	/// <summary>
	/// audioNumber is 1-based and read only for Star, so 2 selects MotivationSound[1] and 0 picks a
	/// random motivation clip. Unknown names do nothing, and the loop names only set a trigger
	/// without playing a clip.
	/// </summary>
	public void playAudio(string audioType, int audioNumber = 0)
	{
		AudioClip clip = null;
		switch (audioType)
		{
		case "LevelComplete":
			playAnimation("jump");
			// Always the second clip, so this array needs at least two entries.
			clip = LevelCompleteSound[1];
			break;
		case "LevelFailed":
			playAnimation("sad");
			clip = LevelFailedSound;
			break;
		case "Power":
			playAnimation("clap");
			if (GameController.instance.isSoundEnabled)
			{
				GetComponent<AudioSource>().PlayOneShot(GirlClapping);
			}
			clip = PowerSound;
			break;
		case "Star":
			playAnimation("clap");
			if (GameController.instance.isSoundEnabled)
			{
				GetComponent<AudioSource>().PlayOneShot(GirlClapping);
			}
			if (audioNumber != 0)
			{
				clip = MotivationSound[audioNumber - 1];
			}
			else
			{
				clip = MotivationSound[UnityEngine.Random.Range(0, MotivationSound.Length)];
			}
			break;
		case "Objective":
			playAnimation("hi");
			clip = ObjectiveSound[UnityEngine.Random.Range(0, ObjectiveSound.Length)];
			break;
		case "IdealState":
			playAnimation("hi");
			clip = BallonSuggest[UnityEngine.Random.Range(0, BallonSuggest.Length)];
			break;
		case "LoopAnimationJump":
			playAnimation("LoopAnimationJump");
			break;
		case "LoopAnimationClap":
			playAnimation("LoopAnimationClap");
			break;
		}
		if (clip != null && GameController.instance.isSoundEnabled)
		{
			audioSource.PlayOneShot(clip);
		}
	}
	

	/// <summary>
	/// When animatorAvailable is false no trigger is set and the Animator is never touched.
	/// </summary>
	private void playAnimation(string clipName)
	{
		if (animatorAvailable)
		{
			GirlAnimation.SetTrigger(clipName);
		}
	}
	

	public void StopLoop()
	{
		playAnimation("stop");
	}
}
