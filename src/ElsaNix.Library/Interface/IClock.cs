/*
 * Supplies the current time, with its offset, through a replaceable abstraction.
 */
using System;

namespace ElsaNix.Library.Interface
{
    public interface IClock
    {
        DateTimeOffset Now { get; }
    }
}
