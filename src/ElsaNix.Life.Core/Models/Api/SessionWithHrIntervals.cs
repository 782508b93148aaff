/*
 * Wraps a session's user id and its start time, as Unix milliseconds, with its heart-rate
 * intervals converted one by one into API HrInterval objects under "points".
 */
using System.Collections.Generic;
using System.Linq;
using ElsaNix.Library.Models;
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class SessionWithHrIntervals
    {
        public SessionWithHrIntervals(Session session, IEnumerable<ElsaNix.Library.Models.HrInterval> intervals)
        {
            this.UserId = session.UserId;
            // ToList converts the intervals once, at construction; an empty sequence gives an
            // empty list.
            this.Intervals = intervals.Select(x => new HrInterval(x)).ToList();
            this.StartTimestamp = session.StartTime.ToUnixTimeMilliseconds();
        }

        [JsonProperty(PropertyName = "sessionTimestamp")]
        public long StartTimestamp { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "points")]
        public List<HrInterval> Intervals { get; set; }
    }
}
