/*
 * Describes one checklist question, with its answer type, order, whether it is mandatory, and
 * whether geographic data goes into photos, and is built from JSON by JsonToPerguntaApp.
 */
using CydaTro.Objetos;

namespace CydaTro.ObjetosJSON
{
    public class PerguntaApp
    {
        public long Codigo { get; set; }

        public string Descricao { get; set; }

        public string SubDescricao { get; set; }

        public int TipoResposta { get; set; }

        public int Ordem { get; set; }

        public bool Obrigatoria { get; set; }

        public long CodigoChecklist { get; set; }

        public int Periodicidade { get; set; }

        public bool IncluirDadosGeograficosNaFoto { get; set; }

        /// <summary>
        /// Returns null for the JSON literal null.
        /// </summary>
        public static PerguntaApp JsonToPerguntaApp(string Json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PerguntaApp>(Json);
        }
    }
}
