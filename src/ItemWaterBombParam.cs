/*
 * Holds the index of the kart that placed a water bomb. The index is written and read as a single
 * byte, so WriteTo and ReadFrom must stay in step.
 */
using UnityEngine;
using System.IO;

//-----------------------------
// enemy info in item message
//-----------------------------
public class ItemWaterBombParam : ItemParam
{
	public int srcKartIndex_ ;									// 設置した人

	public ItemWaterBombParam()
	{
	}

	public ItemWaterBombParam( int src )
	{
		srcKartIndex_ = src;
	}

	public override string ToString()
	{
		return( srcKartIndex_.ToString() );
	}

	public override void WriteTo(System.IO.BinaryWriter writer)
	{
		// Values above 255 do not survive the byte cast.
		writer.Write((byte)srcKartIndex_);
	}

	public override void ReadFrom(System.IO.BinaryReader reader)
	{
		srcKartIndex_ = reader.ReadByte();
	}
}
