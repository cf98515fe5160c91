/*
 * Maps an address object that carries only its lowercase label key.
 */
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class WelcomeAddress
    {
        [JsonProperty("label")]
        public string Label { get; set; }
    }
}
