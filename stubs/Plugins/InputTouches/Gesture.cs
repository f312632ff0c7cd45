// Stands in for the touch-gesture library's Gesture class: static events for presses, releases, drags and swipes, fed by BasicDetector.
using UnityEngine;
using System;

public class Gesture : MonoBehaviour
{
	public delegate void TouchDownHandler(Vector2 pos);
	public delegate void TouchUpHandler(Vector2 pos);
	public delegate void Mouse1DownHandler(Vector2 pos);
	public delegate void Mouse1UpHandler(Vector2 pos);

	public static event TouchDownHandler onTouchDownE;
	public static event TouchUpHandler onTouchUpE;
	public static event Mouse1DownHandler onMouse1DownE;
	public static event Mouse1UpHandler onMouse1UpE;

	public static event Action<DragInfo> onDraggingStartE;
	public static event Action<DragInfo> onDraggingE;
	public static event Action<SwipeInfo> onSwipingE;
	public static event Action<SwipeInfo> onSwipeEndE;

	// Pixels the pointer must move from its press point before a drag starts.
	public const float DragThreshold = 5f;
	// A release ends in a swipe when it comes within this many seconds of the press...
	public const float SwipeMaxDuration = 0.5f;
	// ...and this many pixels away from the press point.
	public const float SwipeMinDistance = 15f;

	static bool pressed;
	static bool dragging;
	static Vector2 pressPos;
	static Vector2 lastPos;
	static float pressTime;

	public static void OnTouchDown(Vector2 pos)
	{
		Press(pos);
		if (onTouchDownE != null)
			onTouchDownE(pos);
	}

	public static void OnTouch(Vector2 pos)
	{
		Hold(pos);
	}

	public static void OnTouchUp(Vector2 pos)
	{
		Hold(pos);
		if (onTouchUpE != null)
			onTouchUpE(pos);
		Release(pos);
	}

	public static void OnMouse1Down(Vector2 pos)
	{
		Press(pos);
		if (onMouse1DownE != null)
			onMouse1DownE(pos);
	}

	public static void OnMouse1(Vector2 pos)
	{
		Hold(pos);
	}

	public static void OnMouse1Up(Vector2 pos)
	{
		Hold(pos);
		if (onMouse1UpE != null)
			onMouse1UpE(pos);
		Release(pos);
	}

	// The right button has no listener in the game: it raises nothing.
	public static void OnMouse2Down(Vector2 pos) { }
	public static void OnMouse2(Vector2 pos) { }
	public static void OnMouse2Up(Vector2 pos) { }

	static void Press(Vector2 pos)
	{
		pressed = true;
		dragging = false;
		pressPos = pos;
		lastPos = pos;
		pressTime = Time.realtimeSinceStartup;
	}

	// A held pointer that has moved: starts a drag past the threshold, then reports each step.
	static void Hold(Vector2 pos)
	{
		if (!pressed || (pos.x == lastPos.x && pos.y == lastPos.y))
			return;
		if (!dragging)
		{
			if (Vector2.Distance(pos, pressPos) <= DragThreshold)
				return;
			dragging = true;
			if (onDraggingStartE != null)
				onDraggingStartE(new DragInfo(pos, pos - pressPos));
		}
		DragInfo drag = new DragInfo(pos, pos - lastPos);
		lastPos = pos;
		if (onDraggingE != null)
			onDraggingE(drag);
		if (onSwipingE != null)
			onSwipingE(Swipe(pos));
	}

	static void Release(Vector2 pos)
	{
		if (!pressed)
			return;
		pressed = false;
		if (dragging && Time.realtimeSinceStartup - pressTime <= SwipeMaxDuration && Vector2.Distance(pos, pressPos) >= SwipeMinDistance)
		{
			if (onSwipeEndE != null)
				onSwipeEndE(Swipe(pos));
		}
		dragging = false;
	}

	static SwipeInfo Swipe(Vector2 pos)
	{
		float length = Vector2.Distance(pos, pressPos);
		Vector2 d = pos - pressPos;
		Vector2 direction = length > 0 ? new Vector2(d.x / length, d.y / length) : new Vector2(0, 0);
		return new SwipeInfo(direction, Time.realtimeSinceStartup - pressTime);
	}
}
