// Stands in for the touch-gesture library's SwipeInfo: the unit direction of a swipe on screen and the seconds since its press.
using UnityEngine;

public class SwipeInfo
{
	public Vector2 direction;
	public float duration;

	public SwipeInfo(Vector2 direction, float duration)
	{
		this.direction = direction;
		this.duration = duration;
	}
}
