/*
 * Holds a client group's code and description, read from a single JSON object.
 */
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class GrupoClienteApp
    {
        public long Codigo { get; set; }

        public string Descricao { get; set; }

        public static GrupoClienteApp JsonToGrupoClienteApp(string Json)
        {
            return JsonConvert.DeserializeObject<GrupoClienteApp>(Json);
        }
    }
}
