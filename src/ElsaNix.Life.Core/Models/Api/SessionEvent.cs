/*
 * Converts a stored session event into its API form, copying type and description and turning
 * receive time into Unix milliseconds under "t".
 */
using System;
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class SessionEvent
    {
        public SessionEvent(ElsaNix.Library.Models.SessionEvent sessionEvent)
        {
            this.StartTimestamp = sessionEvent.RecivedTime.ToUnixTimeMilliseconds();
            // Type and Description are copied as they are; Newtonsoft writes a null one as JSON
            // null by default.
            this.Description = sessionEvent.Description;
            this.Type = sessionEvent.Type;

        }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "t")]
        public long StartTimestamp { get; set; }

        [JsonProperty(PropertyName = "rr")]
        public int Value { get; set; }
    }
}
