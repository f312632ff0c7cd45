// Stands in for the AudioPlayer plugin: plays one clip at a time through its own AudioSource.
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
	static AudioPlayer _instance;
	AudioSource source;

	// Made on first use (its own object with an AudioSource) unless one was placed in the scene.
	public static AudioPlayer instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("AudioPlayer");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AudioPlayer>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null)
			_instance = this;
	}

	AudioSource Source
	{
		get
		{
			if (source == null)
			{
				source = GetComponent<AudioSource>();
				if (source == null)
					source = gameObject.AddComponent<AudioSource>();
			}
			return source;
		}
	}

	public void PlayAudio(AudioClip clip, bool loop)
	{
		Source.clip = clip;
		Source.loop = loop;
		Source.Play();
	}

	public void StopAudio()
	{
		Source.Stop();
	}
}
