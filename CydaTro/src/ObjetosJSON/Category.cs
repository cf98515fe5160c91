/*
 * Maps a category JSON object with lowercase keys; Primary is nullable, and null values are
 * skipped when reading or writing it.
 */
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class Category
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("primary", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Primary { get; set; }
    }
}
