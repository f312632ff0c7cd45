// Stands in for 2D Toolkit's tk2dSpriteAnimator: plays a clip over the engine's time and calls AnimationCompleted when a one-shot clip has run its length.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	// The clip that Play() without a name starts; a prefab sets it as an attribute.
	public string defaultClip = string.Empty;

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	tk2dSpriteAnimationClip currentClip;
	float clipTime;
	bool playing;

	public void Play()
	{
		Play(defaultClip);
	}

	// A clip the library does not know plays once for the default clip length.
	public void Play(string name)
	{
		currentClip = Library != null ? Library.GetClipByName(name) : null;
		if (currentClip == null)
			currentClip = new tk2dSpriteAnimationClip { name = name };
		clipTime = 0f;
		playing = true;
	}

	public bool IsPlaying(string name)
	{
		return playing && currentClip.name == name;
	}

	public virtual void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}

	public void UpdateAnimation(float deltaTime)
	{
		if (!playing)
			return;
		clipTime += deltaTime;
		if (clipTime < currentClip.duration)
			return;
		if (currentClip.loop)
		{
			clipTime = currentClip.duration > 0f ? clipTime % currentClip.duration : 0f;
			return;
		}
		playing = false;
		if (AnimationCompleted != null)
			AnimationCompleted(this, currentClip);
	}
}
