// Stands in for the Spine runtime's AnimationState: animations set by name on tracks, with a Complete event after each run of an animation.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event CompleteDelegate Complete;

		// Seconds of one run of an animation (the skeleton data with the real lengths is absent).
		public const float DefaultDuration = 1f;

		class Track
		{
			public string name;
			public bool loop;
			public float time;
			public int loopCount;
			public bool done;
		}

		SortedDictionary<int, Track> tracks = new SortedDictionary<int, Track>();

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Track track = new Track();
			track.name = animationName;
			track.loop = loop;
			tracks[trackIndex] = track;
		}

		public void ClearTracks()
		{
			tracks.Clear();
		}

		// The name of the animation on the track, or null.
		internal string GetAnimationName(int trackIndex)
		{
			Track track;
			return tracks.TryGetValue(trackIndex, out track) ? track.name : null;
		}

		// Advances every track; a run that reaches its end raises Complete (a non-looping animation stays on its last frame).
		public void Update(float delta)
		{
			foreach (KeyValuePair<int, Track> pair in new List<KeyValuePair<int, Track>>(tracks))
			{
				Track track = pair.Value;
				if (track.done)
					continue;
				track.time += delta;
				if (track.time < DefaultDuration)
					continue;
				if (track.loop)
					track.time -= DefaultDuration;
				else
					track.done = true;
				track.loopCount++;
				if (Complete != null)
					Complete(this, pair.Key, track.loopCount);
			}
		}

		// The names of the animations on the tracks, as the completion handlers compare them.
		public override string ToString()
		{
			List<string> names = new List<string>();
			foreach (Track track in tracks.Values)
				names.Add(track.name);
			return string.Join(", ", names.ToArray());
		}
	}
}
