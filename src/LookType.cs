/*
 * What a window transition (WindowInit / WindowRemove, from GameControllerExtentions) animates:
 * Position moves the window between the positions given in its table.
 */
public enum LookType
{
	Position
}
