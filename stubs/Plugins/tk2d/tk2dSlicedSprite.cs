// Stands in for 2D Toolkit's tk2dSlicedSprite: a nine-sliced sprite whose size and borders are kept as state.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public float borderLeft;
	public float borderBottom;
	public float borderRight;
	public float borderTop;

	Vector2 _dimensions = new Vector2(50f, 50f);

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}

	public void SetBorder(float left, float bottom, float right, float top)
	{
		borderLeft = left;
		borderBottom = bottom;
		borderRight = right;
		borderTop = top;
	}
}
