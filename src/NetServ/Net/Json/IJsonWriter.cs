/*
 * Writer contract for JSON structure tokens; names go through WriteName, and every value is passed
 * to WriteValue as a string.
 */
namespace NetServ.Net.Json
{
    public interface IJsonWriter
    {
        void WriteBeginArray();

        void WriteEndArray();

        void WriteBeginObject();

        void WriteEndObject();

        void WriteName(string value);

        void WriteValue(string value);
    }
}
