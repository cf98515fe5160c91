/*
 * Maps a reference JSON object with its own id and a nested supplier object that has only an id.
 */
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class Reference
    {
        [JsonProperty("supplier")]
        public Supplier Supplier { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }
    }

    public class Supplier
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
