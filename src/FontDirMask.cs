/// <summary>
/// Direction flags; XY equals X|Y (1|2 = 3), while ZIGZAG_X and ZIGZAG_Y use 10 and 100.
/// </summary>
public enum FontDirMask
{
    X = 1,
    Y = 2,
    XY = 3,
    ZIGZAG_X = 10,
    ZIGZAG_Y = 100,
}
