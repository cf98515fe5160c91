/*
 * Gathers the fields of a task sent to a web service, with dates and coordinates carried as
 * strings. The constructor stamps AppKey and the logged-in user's code, so UtilAmbiente.UserLogado
 * must be non-null whenever an instance is built, including by a deserializer.
 */
using CydaTro.Objetos;

namespace CydaTro.ObjetosJSON
{
    public class ParamWsTarefaByApp
    {
        public ParamWsTarefaByApp()
        {
            // Read once; if no user is logged in, reading User.Codigo below throws a
            // NullReferenceException.
            var User = UtilAmbiente.UserLogado;

            AppKey = "YOUR_APP_KEY";
            CodigoUser = User.Codigo;
        }

        public string AppKey { get; set; }

        public long CodigoUser { get; set; }


        public long CodigoCliente { get; set; }

        public long CodigoChecklist { get; set; }

        public string NomeCliente { get; set; }

        public string Contato { get; set; }

        public string Endereco { get; set; }

        public string Orientacao { get; set; }

        public string Relato { get; set; }

        public int Prioridade { get; set; }

        /// <summary>
        /// Coordinates are strings, so their number format is set by whoever fills them, not by
        /// this class.
        /// </summary>
        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public string DataTarefa { get; set; }

        public string DataCheckin { get; set; }

        public string DataCheckout { get; set; }

        public string DataVisualizacao { get; set; }

        public bool ehRetorno { get; set; }

        public int TipoDeVisita { get; set; }

        public int OperacaoGpsCheckin { get; set; }

        public bool CheckinManual { get; set; }

        public int OperacaoGpsCheckout { get; set; }

        public bool CheckoutManual { get; set; }

        public int DistanciaCheckOut { get; set; }

        public long CodigoGrupoCliente { get; set; }

        public long CodigoSegmento { get; set; }

        public string UtcDataCriacao { get; set; }

        public string Complemento { get; set; }
    }
}
