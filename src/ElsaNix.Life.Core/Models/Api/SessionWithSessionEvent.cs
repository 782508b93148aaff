/*
 * Wraps a session's user id and its start time, as Unix milliseconds, with its events converted
 * into API SessionEvent objects under "events".
 */
using System.Collections.Generic;
using System.Linq;
using ElsaNix.Library.Models;
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class SessionWithSessionEvent
    {
        public SessionWithSessionEvent(Session session, IEnumerable<ElsaNix.Library.Models.SessionEvent> sessionEvents)
        {
            this.UserId = session.UserId;
            // ToList converts the events once, at construction, so later changes to the source
            // sequence do not reach this payload.
            this.SessionEvents = sessionEvents.Select(x => new SessionEvent(x)).ToList();
            this.StartTimestamp = session.StartTime.ToUnixTimeMilliseconds();
        }
        [JsonProperty(PropertyName = "sessionTimestamp")]
        public long StartTimestamp { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "events")]
        public List<SessionEvent> SessionEvents { get; set; }
    }
}
