// Stands in for 2D Toolkit's tk2dSprite: the plain sprite; all its state is on tk2dBaseSprite.
public class tk2dSprite : tk2dBaseSprite
{
}
