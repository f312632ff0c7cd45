/*
 * The spring frog sitting on a special rock (Frog_Spring, parented to the candy by GamePlay).
 * GamePlay picks a frog now and then to bounce on its spring (StartJumpContinueAnimation) or to
 * pull a face (StartFaceAnimation); when the frog jumps (StartJumpAnimation, then
 * StartJumpOverAnimation after a delay) it leaps and lands. JumpAnimationRunning is true while a
 * jump or bounce plays. Each move is a trigger of the frog's Animator.
 */
using UnityEngine;
using System.Collections;

public class s_frogAnimation : MonoBehaviour
{
	public bool JumpAnimationRunning;
	public float JumpTime = 0.8f;
	public float JumpContinueTime = 1.5f;
	public float JumpOverTime = 0.6f;

	Animator frogAnimator;

	void Awake()
	{
		frogAnimator = GetComponent<Animator>();
	}

	void SetTrigger(string trigger)
	{
		if (frogAnimator != null)
		{
			frogAnimator.enabled = true;
			frogAnimator.SetTrigger(trigger);
		}
	}

	public void StartFaceAnimation()
	{
		if (!JumpAnimationRunning)
			SetTrigger("FaceAnim");
	}

	public void StartJumpAnimation()
	{
		StopCoroutine("EndJump");
		JumpAnimationRunning = true;
		SetTrigger("JumpAnim");
		StartCoroutine("EndJump", JumpTime);
	}

	public void StartJumpContinueAnimation()
	{
		if (JumpAnimationRunning)
			return;

		JumpAnimationRunning = true;
		SetTrigger("JumpContinueAnim");
		StartCoroutine("EndJump", JumpContinueTime);
	}

	public IEnumerator StartJumpOverAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);
		StopCoroutine("EndJump");
		JumpAnimationRunning = true;
		SetTrigger("JumpOverAnim");
		StartCoroutine("EndJump", JumpOverTime);
	}

	IEnumerator EndJump(float time)
	{
		yield return new WaitForSeconds(time);
		JumpAnimationRunning = false;
		SetTrigger("IdleAnim");
	}
}
