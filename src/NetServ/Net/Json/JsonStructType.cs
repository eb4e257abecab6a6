/*
 * Marks which JSON structure is open: None, Array or Object.
 */
using System;

namespace NetServ.Net.Json
{
    [Serializable]
    public enum JsonStructType
    {
        None = 0,
        Array,
        Object,
    }
}
