/*
 * Turns a place-search JSON response into at most 15 Endereco values. Each place's title, address
 * label and position are read, and newlines are replaced with spaces. Place mirrors the lowercase
 * keys of one result item through JsonProperty attributes.
 */
using CydaTro.Objetos;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class JsonHereAutoComplete
    {
        public List<Place> results { get; set; }

        /// <summary>
        /// Deserializes into ListPlace, and ToEndereco then reads its Items.
        /// </summary>
        private static ListPlace FromJson(string J)
        {
            return JsonConvert.DeserializeObject<ListPlace>(J);
        }

        /// <summary>
        /// Keeps the service's order and returns only the first 15 results. For example, 20 usable
        /// places give items 0 to 14.
        /// </summary>
        public static List<Endereco> ToEndereco(string J)
        {
            List<Endereco> Retorno = new List<Endereco>();

            foreach(Place End in FromJson(J).Items)
            {
                // If an entry throws while it is mapped, for example because its title or position
                // is null, only that entry is dropped and the loop goes on with the next one.
                try
                {
                    Retorno.Add(new Endereco
                    {
                        NomeLocal = End.Title.Replace("\n", " "),
                        DescricaoEndereco = string.IsNullOrEmpty(End.Address.Label)
                            ? ""
                            : End.Address.Label.Replace("\n", " "),
                        Latitude = End.LatLong.Lat,
                        Longitude = End.LatLong.Lng
                    });
                }
                catch(System.Exception) { }
            }

            if(Retorno.Count > 15)
                return Retorno.GetRange(0, 15);

            return Retorno;
        }
    }

    /// <summary>
    /// Maps one result item. The JSON key "position" is read into LatLong, which supplies the
    /// coordinates that ToEndereco copies.
    /// </summary>
    public class Place
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("resultType")]
        public string ResultType { get; set; }

        [JsonProperty("address")]
        public WelcomeAddress Address { get; set; }

        [JsonProperty("position")]
        public Position LatLong { get; set; }

        [JsonProperty("access")]
        public Position[] Access { get; set; }

        [JsonProperty("distance")]
        public long Distance { get; set; }

        [JsonProperty("categories")]
        public Category[] Categories { get; set; }

        [JsonProperty("references")]
        public Reference[] References { get; set; }

        [JsonProperty("foodTypes")]
        public Category[] FoodTypes { get; set; }

        [JsonProperty("highlights")]
        public Highlights Highlights { get; set; }
    }
}
