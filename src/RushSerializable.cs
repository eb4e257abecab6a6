/*
 * Contract for types that write themselves to, and read themselves from, binary streams.
 */
using System.IO;

public interface RushSerializable
{
    void WriteTo(BinaryWriter writer);
    void ReadFrom(BinaryReader reader);
}
