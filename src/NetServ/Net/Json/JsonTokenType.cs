/*
 * Kinds of JSON token, with None (0) meaning no token.
 */
using System;

namespace NetServ.Net.Json
{
    [Serializable]
    public enum JsonTokenType
    {
        None = 0,
        BeginArray,
        EndArray,
        BeginObject,
        EndObject,
        Name,
        Value,
    }
}
