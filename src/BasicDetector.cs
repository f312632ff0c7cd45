/*
 * Each frame, forwards presses, holds and releases to the static Gesture handler. It uses touches
 * when any exist, and the left and right mouse buttons otherwise.
 */
using UnityEngine;

public class BasicDetector : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{
		if(Input.touchCount > 0)
		{
			// Moved, stationary and cancelled touches all go to OnTouch.
			for(int i=0; i<Input.touches.Length; i++)
			{
				Touch touch = Input.touches[i];
				if(touch.phase == TouchPhase.Began)
				{
					Gesture.OnTouchDown(touch.position);
				}
				else if(touch.phase == TouchPhase.Ended)
				{
					Gesture.OnTouchUp(touch.position);
				}
				else
				{
					Gesture.OnTouch(touch.position);
				}
			}
			return;
		}
		else if(Input.touchCount == 0)
		{
			if(Input.GetMouseButtonDown(0))
			{
				Gesture.OnMouse1Down(Input.mousePosition);
			}
			else if(Input.GetMouseButtonUp(0))
			{
				Gesture.OnMouse1Up(Input.mousePosition);
			}
			else if(Input.GetMouseButton(0))
			{
				Gesture.OnMouse1(Input.mousePosition);				
			}

			// The right button is checked apart from the left, so both can report in one frame.
			if(Input.GetMouseButtonDown(1))
			{
				Gesture.OnMouse2Down(Input.mousePosition);
			}
			else if(Input.GetMouseButtonUp(1))
			{
				Gesture.OnMouse2Up(Input.mousePosition);
			}
			else if(Input.GetMouseButton(1))
			{
				Gesture.OnMouse2(Input.mousePosition);
			}

		}
	}
}
