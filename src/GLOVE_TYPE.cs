/// <summary>
/// Glove types: six base colors (0-5), their _STAR forms at base + 6 (6-11), -1 as invalid, and
/// GLOVE_TYPE_SIZE equal to 12.
/// </summary>
public enum GLOVE_TYPE			{	GLOVE_INVALID	= -1,
											GLOVE_YELLOW	= 0,
											GLOVE_GREEN		= 1,
											GLOVE_BLUE		= 2,
											GLOVE_RED		= 3,	
											GLOVE_BLACK		= 4,	
											GLOVE_RAINBOW	= 5,
											GLOVE_YELLOW_STAR	= 6,
											GLOVE_GREEN_STAR	= 7,
											GLOVE_BLUE_STAR		= 8,
											GLOVE_RED_STAR		= 9,
											GLOVE_BLACK_STAR	= 10,
											GLOVE_RAINBOW_STAR	= 11,
											GLOVE_TYPE_SIZE	};
