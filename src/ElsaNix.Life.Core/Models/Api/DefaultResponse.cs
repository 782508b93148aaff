/*
 * Maps the JSON field "ok" of a response to an integer status.
 */
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class DefaultResponse
    {
        [JsonProperty(PropertyName = "ok")]
        public int status { get; set; }
    }
}
