// Stands in for 2D Toolkit's tk2dUIScrollableArea: keeps the content and visible lengths; OnScrolling is the static scroll event the code subscribes to.
using System;

public class tk2dUIScrollableArea : tk2dUIBaseItemControl
{
	public float contentLength;
	public float visibleAreaLength = 1f;

	// Raised with true while the area scrolls; this stand-in has no scroll input, so nothing raises it.
	public static event Action<bool> OnScrolling;

	public float ContentLength
	{
		get { return contentLength; }
		set { contentLength = value; }
	}

	public float VisibleAreaLength
	{
		get { return visibleAreaLength; }
		set { visibleAreaLength = value; }
	}
}
