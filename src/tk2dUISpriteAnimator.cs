/*
 * Steps sprite animation each LateUpdate by tk2dUITime.deltaTime, so it keeps playing when
 * timeScale is zero.
 */
using UnityEngine;

/// <summary>
/// A Sprite Animator, which doesn't get influenced by Time.timeScale being set to 0
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator 
{
	public override void LateUpdate()
	{
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}
