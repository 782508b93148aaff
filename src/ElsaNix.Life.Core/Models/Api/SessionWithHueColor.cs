/*
 * Wraps a session's user id and start time with its colour readings converted into API HueColor
 * objects. Unlike the other session wrappers, this one sends the user id as "code" and the start
 * time as "startTimestamp".
 */
using System.Collections.Generic;
using System.Linq;
using ElsaNix.Library.Models;
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class SessionWithHueColor
    {
        public SessionWithHueColor(Session session, IEnumerable<ElsaNix.Library.Models.HueColor> colors)
        {
            this.UserId = session.UserId;
            this.Colors = colors.Select(x => new HueColor(x)).ToList();
            this.StartTimestamp = session.StartTime.ToUnixTimeMilliseconds();
        }
        [JsonProperty(PropertyName = "code")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "startTimestamp")]
        public long StartTimestamp { get; set; }

        [JsonProperty(PropertyName = "colors")]
        public List<HueColor> Colors { get; set; }
    }
}
