/*
 * Formats bytes 10 to 15 of a Guid, its final six, as uppercase colon-separated hex; a Guid ending
 * in 0102030405a6 gives 01:02:03:04:05:A6.
 */
using System;
using System.Linq;

namespace ElsaNix.Library.Common.Convertors
{
    public static class MacGuidConverter
    {
        public static string MacAddressToString(Guid uuid)
        {
            return string.Join(":", uuid.ToByteArray().Skip(10).Select(x => x.ToString("X2")));
        }
    }
}
