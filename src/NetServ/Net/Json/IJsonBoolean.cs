/*
 * JSON boolean contract that supports equality with bool and with other IJsonBoolean values.
 */
using System;

namespace NetServ.Net.Json
{
    public interface IJsonBoolean : IEquatable<bool>, IEquatable<IJsonBoolean>, IJsonType
    {
        bool Value { get; }
    }
}
