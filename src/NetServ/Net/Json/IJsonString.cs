/*
 * JSON string contract with equality and ordering against strings and other IJsonString values.
 */
using System;

namespace NetServ.Net.Json
{
    public interface IJsonString : IEquatable<string>, IEquatable<IJsonString>, IComparable<string>, IComparable<IJsonString>, IJsonType
    {
        string Value { get; }
    }
}
