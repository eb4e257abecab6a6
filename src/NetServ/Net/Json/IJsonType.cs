/*
 * Base JSON value contract that reports its JsonTypeCode and writes itself to an IJsonWriter.
 */
namespace NetServ.Net.Json
{
    public interface IJsonType
    {
        JsonTypeCode JsonTypeCode { get; }
        void Write(IJsonWriter writer);
    }
}
