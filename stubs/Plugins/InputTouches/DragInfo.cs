// Stands in for the touch-gesture library's DragInfo: where a drag is and how far it moved since its last report (screen pixels).
using UnityEngine;

public class DragInfo
{
	public Vector2 pos;
	public Vector2 delta;

	public DragInfo(Vector2 pos, Vector2 delta)
	{
		this.pos = pos;
		this.delta = delta;
	}
}
