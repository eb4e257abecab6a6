/*
 * Binary serialization contract with WriteTo for a BinaryWriter and ReadFrom for a BinaryReader.
 */
using System;
using System.IO;

public interface Serializable
{
    void WriteTo(BinaryWriter writer);
    void ReadFrom(BinaryReader reader);
}
