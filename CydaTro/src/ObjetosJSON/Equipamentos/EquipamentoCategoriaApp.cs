/*
 * Converts an equipment category code and description from JSON into the local
 * EquipamentoCategoria model.
 */
using CydaTro.Objetos.Equipamentos;

namespace CydaTro.ObjetosJSON.Equipamentos
{
    public class EquipamentoCategoriaApp
    {
        public int Codigo { get; set; }
        public string Descricao { get; set; }

        public EquipamentoCategoria ToEquipamentoCategoria()
        {
            // Codigo keeps the value from the JSON, while CodigoApp is always set to 0.
            var eqCategoria = new EquipamentoCategoria
            {
                CodigoApp = 0,
                Codigo = Codigo,
                Descricao = Descricao,
            };
            return eqCategoria;
        }

        public static EquipamentoCategoriaApp FromJson(string jsonCategoria)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<EquipamentoCategoriaApp>(jsonCategoria);
        }
    }
}
