/*
 * Converts a stored heart-rate interval into its API form: receive time as Unix milliseconds under
 * "t" and the Rr value under "rr".
 */
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class HrInterval
    {
        public HrInterval(ElsaNix.Library.Models.HrInterval interval)
        {
            this.StartTimestamp = interval.RecivedTime.ToUnixTimeMilliseconds();
            this.Value = interval.Rr;
        }

        [JsonProperty(PropertyName = "t")]
        public long StartTimestamp { get; set; }

        [JsonProperty(PropertyName = "rr")]
        public int Value { get; set; }
    }
}
