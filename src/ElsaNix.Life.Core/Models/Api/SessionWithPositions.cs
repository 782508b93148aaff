/*
 * Wraps a session's user id and its start time, as Unix milliseconds, with its positions converted
 * one by one into API Positions objects under "points".
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class SessionWithPositions
    {
        public SessionWithPositions(ElsaNix.Library.Models.Session session, IEnumerable<ElsaNix.Library.Models.Position> inputPositions)
        {
            this.UserId = session.UserId;
            // ToList converts the positions once, at construction; an empty sequence gives an
            // empty list.
            this.positions = inputPositions.Select(x => new Positions(x)).ToList();
            this.StartTimestamp = session.StartTime.ToUnixTimeMilliseconds();
        }

        [JsonProperty(PropertyName = "sessionTimestamp")]
        public long StartTimestamp { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "points")]
        public List<Positions> positions { get; set; }
    }
}
