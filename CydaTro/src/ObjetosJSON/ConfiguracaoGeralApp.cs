/*
 * Holds account-wide feature switches read from a single JSON object. Keys missing from the JSON
 * leave the matching flag at the bool default of false, so an empty object "{}" turns every
 * feature off.
 */
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class ConfiguracaoGeralApp
    {
        public bool AtivaCarteiraDeCliente { get; set; }

        public bool ObrigaTipoDeTarefa { get; set; }

        public bool AlteraVisibilidadeChat { get; set; }

        public bool NovaVersaoApp { get; set; }

        public bool SolicitacaoGps { get; set; }

        public bool AlteracaoDeEquipe { get; set; }
        
        public bool BloqueiaTarefaMesmaHora { get; set; }

        public bool EscolhaCategoriaFinanceira { get; set; }

        public bool EscolhaCategoriaFinanceiraObrigatorio { get; set; }

        /// <summary>
        /// Deserializes one object. Json.NET matches property names case-insensitively by default.
        /// </summary>
        public static ConfiguracaoGeralApp JsonToConfigGeralApp(string Json)
        {
            return JsonConvert.DeserializeObject<ConfiguracaoGeralApp>(Json);
        }

    }
}
