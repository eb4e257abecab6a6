/// <summary>
/// TextManager text types (the Type of TextDefinition entries), as ints for getValue.
/// </summary>
public static class TextKind
{
	public const int CHARACTER = 0;
	public const int KART = 1;
	public const int TRACK = 2;
	public const int MISSION = 4;
}
