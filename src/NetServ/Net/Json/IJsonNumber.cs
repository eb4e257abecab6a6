/*
 * JSON number contract holding a double, with equality, ordering and formatting against doubles
 * and other IJsonNumber values.
 */
using System;

namespace NetServ.Net.Json
{
    public interface IJsonNumber : IEquatable<double>, IEquatable<IJsonNumber>, IComparable<double>, IComparable<IJsonNumber>,
                                    IFormattable, IJsonType
    {
        double Value { get; }
    }
}
