using System.IO;

/// <summary>
/// The launching and targeted kart indices of a rocket, each sent as one byte, launcher first.
/// </summary>
public class ItemRocketParam : ItemParam
{
	public int srcKartIndex_;
	public int targetKartIndex_;

	public ItemRocketParam()
	{
	}

	public ItemRocketParam( int src , int target )
	{
		srcKartIndex_ = src;
		targetKartIndex_ = target;
	}

	public override void WriteTo(BinaryWriter writer)
	{
		writer.Write((byte)srcKartIndex_);
		writer.Write((byte)targetKartIndex_);
	}

	public override void ReadFrom(BinaryReader reader)
	{
		srcKartIndex_ = reader.ReadByte();
		targetKartIndex_ = reader.ReadByte();
	}
}
