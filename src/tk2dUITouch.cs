/*
 * Holds one touch or mouse contact as a value whose fields are set only by a constructor, either
 * from five explicit values or by copying a Unity Touch; MOUSE_POINTER_FINGER_ID fixes one finger
 * id value, 9999.
 */
using UnityEngine;

/// <summary>
/// Representation of touches or mouse click+drag
/// </summary>
public struct tk2dUITouch 
{
	public TouchPhase phase { get; private set; }
	public int fingerId { get; private set; }
	public Vector2 position { get; private set; }
	public Vector2 deltaPosition { get; private set; }
	public float deltaTime { get; private set; }
	
	public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) {
		phase = _phase;
		fingerId = _fingerId;
		position = _position;
		deltaPosition = _deltaPosition;
		deltaTime = _deltaTime;
	}
	
	public tk2dUITouch(Touch touch) {
		phase = touch.phase;
		fingerId = touch.fingerId;
		position = touch.position;
		deltaPosition = touch.deltaPosition;
		deltaTime = touch.deltaTime;
	}
	
    public override string ToString ()
    {
        // Joins the five fields with commas in the order phase, finger id, position, delta
        // position, delta time.
        return phase.ToString() + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
    }
	
	public const int MOUSE_POINTER_FINGER_ID = 9999;
}
