using System.Collections.Generic;
using System.Linq;
using ElsaNix.Library.Models;
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class SessionWithSessionEvent
    {
        public SessionWithSessionEvent(Session session, IEnumerable<ElsaNix.Library.Models.SessionEvent> sesisonEvents)
        {
            this.UserId = session.UserId;
            this.SesssionEvents = sesisonEvents.Select(x => new SessionEvent(x)).ToList();
            this.StartTimestamp = session.StartTime.ToUnixTimeMilliseconds();
        }
        [JsonProperty(PropertyName = "sessionTimestamp")]
        public long StartTimestamp { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "events")]
        public List<SessionEvent> SesssionEvents { get; set; }
    }
}
