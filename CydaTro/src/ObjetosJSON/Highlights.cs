/*
 * Maps highlight data from a search result: Title holds start and end pairs read from the title
 * array, and the address part keeps its label entries as untyped objects.
 */
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class Highlights
    {
        [JsonProperty("title")]
        public Title[] Title { get; set; }

        [JsonProperty("address")]
        public HighlightsAddress Address { get; set; }
    }
    public class HighlightsAddress
    {
        [JsonProperty("label")]
        public object[] Label { get; set; }
    }
    public class Title
    {
        [JsonProperty("start")]
        public long Start { get; set; }

        [JsonProperty("end")]
        public long End { get; set; }
    }
}
