// Stand-in for Unity's audio: AudioSource keeps play state on simulated time (playing until the clip's length elapses, or while looping); nothing is heard.
namespace UnityEngine
{
	/// <summary>
	/// Plays no sound: AudioSource only tracks play state against simulated time, and PlayOneShot
	/// just counts calls and keeps the last clip, ignoring volumeScale.
	/// </summary>
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		float m_StartAt = -1f;
		float m_PausedAt = -1f;
		public int OneShots;
		public AudioClip LastOneShot;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }

		public bool isPlaying
		{
			get
			{
				if (m_StartAt < 0f || m_PausedAt >= 0f || clip == null) return false;
				float t = Time.realtimeSinceStartup;
				return t >= m_StartAt && (loop || t < m_StartAt + clip.length / System.Math.Max(0.01f, System.Math.Abs(pitch)));
			}
		}

		public void Play() { m_StartAt = Time.realtimeSinceStartup; m_PausedAt = -1f; }
		public void PlayDelayed(float delay) { m_StartAt = Time.realtimeSinceStartup + delay; m_PausedAt = -1f; }
		public void Stop() { m_StartAt = -1f; m_PausedAt = -1f; }

		public void Pause()
		{
			if (isPlaying) m_PausedAt = Time.realtimeSinceStartup;
		}

		public void UnPause()
		{
			if (m_PausedAt < 0f) return;
			m_StartAt += Time.realtimeSinceStartup - m_PausedAt;
			m_PausedAt = -1f;
		}

		public void PlayOneShot(AudioClip clip) { OneShots++; LastOneShot = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
	}
}
