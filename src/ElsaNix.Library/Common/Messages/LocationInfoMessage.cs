/*
 * Holds one location fix. ConvertToEntity copies only latitude, longitude, accuracy and
 * RecivedTime into a Position, so altitude, heading and speed are not stored.
 */
using System;
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common.Messages
{
    public class LocationInfoMessage : IMessage
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double Accuracy { get; set; }
        public double AltitudeAccuracy { get; set; }
        public double Heading { get; set; }
        public double Speed { get; set; }
        public DateTimeOffset RecivedTime { get; set; }
    }
}
