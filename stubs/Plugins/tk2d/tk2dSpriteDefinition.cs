// Stands in for 2D Toolkit's tk2dSpriteDefinition: one sprite of a collection, known here by its name alone (no art).
public class tk2dSpriteDefinition
{
	public string name;
}
