/*
 * Device message carrying a color string, an optional brightness byte and its receive time, all
 * given at construction.
 */
using System;
namespace ElsaNix.Library.Interface.Messages
{
    public class ColorDataMessage : IDeviceDataMessage
    {
        public ColorDataMessage(string color, byte? brightness, DateTimeOffset receiveTime)
        {
            this.Color = color;
            this.Brightness = brightness;
            this.ReceiveTime = receiveTime;
        }
        public string Color { get; set; }
        /// <summary>
        /// Null means no brightness; otherwise it ranges from 0 to 255.
        /// </summary>
        public byte? Brightness { get; set; }
        public DateTimeOffset ReceiveTime { get; set; }
    }
}
