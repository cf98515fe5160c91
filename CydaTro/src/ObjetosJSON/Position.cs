/*
 * Latitude and longitude read from lowercase lat and lng keys; geocoding items use this type.
 */
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class Position
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }
}
