/*
 * Holds a color string with an optional brightness and the time it was received.
 */
using System;

namespace ElsaNix.Library.Models
{
    public class HueColor
    {
        public string Color { get; set; }
        public byte? Brightness { get; set; }
        public DateTimeOffset RecivedTime { get; set; }
    }
}
