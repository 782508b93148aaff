/*
 * Converts a stored colour reading into its API form, with receive time in Unix milliseconds, a
 * '#'-prefixed colour string and an optional brightness.
 */
using ElsaNix.Library.Models;
using Newtonsoft.Json;

namespace ElsaNix.Life.Core.Models.Api
{
    public class HueColor
    {
        public HueColor(ElsaNix.Library.Models.HueColor color)
        {
            this.StartTimestamp = color.RecivedTime.ToUnixTimeMilliseconds();
            // Prefixes '#', so "FF8800" becomes "#FF8800".
            this.Color = $"#{color.Color}";
            this.Brightness = color.Brightness;
        }
        [JsonProperty(PropertyName = "t")]
        public long StartTimestamp { get; set; }

        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }

        [JsonProperty(PropertyName = "brightness")]
        public byte? Brightness { get; set; }
    }
}
