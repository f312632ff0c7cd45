// Stands in for the Spine runtime's SkeletonRenderer and SkeletonAnimation: a skeleton whose AnimationState runs on the game's time.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		[System.NonSerialized]
		Spine.AnimationState animationState;

		public Spine.AnimationState state
		{
			get
			{
				if (animationState == null)
					animationState = new Spine.AnimationState();
				return animationState;
			}
		}

		// The animation on track 0.
		public string AnimationName
		{
			get { return state.GetAnimationName(0); }
		}

		void Awake()
		{
			animationState = new Spine.AnimationState();
		}

		void Update()
		{
			state.Update(Time.deltaTime);
		}
	}
}
