/*
 * Holds a segment code and description, built from JSON by JsonToSegmento, which returns null for
 * JSON null.
 */
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class SegmentoApp
    {
        public long Codigo { get; set; }

        public string Descricao { get; set; }

        public static SegmentoApp JsonToSegmento(string Json)
        {
            return JsonConvert.DeserializeObject<SegmentoApp>(Json);
        }
    }
}
