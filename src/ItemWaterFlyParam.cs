/*
 * Holds the launching and targeted kart indices for a flying water item. Each index is sent as one
 * byte, launcher first and target second.
 */
using UnityEngine;
using System.IO;

//-----------------------------
// enemy info in item message
//-----------------------------
public class ItemWaterFlyParam : ItemParam
{
	public int srcKartIndex_ ;									// 発光した人
	public int targetKartIndex_ ;								// 狙った人

	public ItemWaterFlyParam()
	{
	}

	public ItemWaterFlyParam( int src , int target )
	{
		srcKartIndex_ = src;
		targetKartIndex_ = target;
	}

	public override string ToString()
	{
		return( srcKartIndex_.ToString() + " " + targetKartIndex_.ToString() );
	}

	public override void WriteTo(System.IO.BinaryWriter writer)
	{
		// ReadFrom reads the bytes back in this same order, so reordering one side breaks the
		// other.
		writer.Write((byte)srcKartIndex_);
		writer.Write((byte)targetKartIndex_);
	}

	public override void ReadFrom(System.IO.BinaryReader reader)
	{
		srcKartIndex_ = reader.ReadByte();
		targetKartIndex_ = reader.ReadByte();
	}
}
