/*
 * Board codes compared with a candy's tag or a block's _BlockType: CORE_PIECE a plain candy (tag
 * 0), LIQUORICE the licorice made by GenerateObjectBreak (8), BUG a bug (18), OBJECT_C the
 * balloon-eater monster (24), ADS a dart (25); MOVING_BLOCK the plain block that holds a candy (46).
 */
public enum TYPES
{
	CORE_PIECE = 0,
	LIQUORICE = 8,
	BUG = 18,
	OBJECT_C = 24,
	ADS = 25,
	MOVING_BLOCK = 46
}
