using System.IO;

/// <summary>
/// Parameters an item carries in its messages; each kind writes and reads its own fields.
/// </summary>
public abstract class ItemParam
{
	public abstract void WriteTo(BinaryWriter writer);
	public abstract void ReadFrom(BinaryReader reader);
}
