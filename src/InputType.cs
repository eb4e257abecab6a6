/// <summary>
/// Input kinds; INPUT_TYPE_SIZE is 6, the count of kinds before it.
/// </summary>
public enum InputType
{
    LEFT = 0,
    RIGHT,
    UP,
    DOWN,
    DRIFT,
    ITEM,
    INPUT_TYPE_SIZE,
}
