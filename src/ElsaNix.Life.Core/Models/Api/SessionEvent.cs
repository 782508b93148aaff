using System;
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class SessionEvent
    {
        public SessionEvent(ElsaNix.Library.Models.SessionEvent sesisonEvent)
        {
            this.StartTimestamp = sesisonEvent.RecivedTime.ToUnixTimeMilliseconds();
            this.Description = sesisonEvent.Description;
            this.Type = sesisonEvent.Type;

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
