/*
 * Converts a stored position into its API form, with receive time in Unix milliseconds and
 * latitude, longitude and accuracy under short JSON names.
 */
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class Positions
    {
        public Positions(ElsaNix.Library.Models.Position position)
        {
            // One second after the Unix epoch gives 1000; earlier times give negative values.
            this.StartTimestamp = position.RecivedTime.ToUnixTimeMilliseconds();
            this.Latitude = position.Latitude;
            this.Longitude = position.Longitude;
            this.Accuracy = position.Accuracy;
        }

        [JsonProperty(PropertyName = "t")]
        public long StartTimestamp { get; set; }

        [JsonProperty(PropertyName = "lat")]
        public double Latitude { get; set; }

        [JsonProperty(PropertyName = "lon")]
        public double Longitude { get; set; }

        [JsonProperty(PropertyName = "acc")]
        public double Accuracy { get; set; }
    }
}
