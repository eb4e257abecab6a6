/// <summary>
/// iOS controller kinds, numbered 0 to 2 in listed order.
/// </summary>
public enum iOSControllerType
{
    iPhone1_1,
    iPhone1_3,
    iPhone2,
}
