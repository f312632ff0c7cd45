// Stands in for 2D Toolkit's tk2dSpriteAnimationClip: a named clip with a length in seconds, played once or looped (no frames: there is no art).
public class tk2dSpriteAnimationClip
{
	public string name;
	public float duration = 1f;
	public bool loop;
}
