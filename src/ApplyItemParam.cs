using System.IO;

/// <summary>
/// Sent with APPLY_ITEM to the kart an item hits: the index of the kart that used it, as one byte.
/// </summary>
public class ApplyItemParam : ItemParam
{
	public int senderId_;

	public ApplyItemParam( int senderId )
	{
		senderId_ = senderId;
	}

	public override void WriteTo(BinaryWriter writer)
	{
		writer.Write((byte)senderId_);
	}

	public override void ReadFrom(BinaryReader reader)
	{
		senderId_ = reader.ReadByte();
	}
}
