/*
 * Supplies the current local time, with its UTC offset, through IClock.
 */
using System;
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common
{
    public class SystemClock : IClock
    {
        public DateTimeOffset Now => DateTimeOffset.Now;
    }
}
