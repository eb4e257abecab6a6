/*
 * JSON value kinds, numbered in listed order starting with String at 0.
 */
using System;

namespace NetServ.Net.Json
{
    [Serializable]
    public enum JsonTypeCode
    {
        String,
        Number,
        Boolean,
        Null,
        Object,
        Array,
    }

}
