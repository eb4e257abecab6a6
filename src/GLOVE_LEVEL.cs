/// <summary>
/// Glove levels 1 to 5, with 0 reserved as the invalid level.
/// </summary>
public enum GLOVE_LEVEL
{
	GLOVE_LEVEL_INVALID	= 0,
	GLOVE_LEVEL1		= 1,
	GLOVE_LEVEL2		= 2,
	GLOVE_LEVEL3		= 3,
	GLOVE_LEVEL4		= 4,
	GLOVE_LEVEL5		= 5,
};
