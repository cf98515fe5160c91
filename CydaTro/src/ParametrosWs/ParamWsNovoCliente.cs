/*
 * Carries the fields for creating a client on the web service. The constructor stamps the fixed
 * key and the logged-in user's code, so UtilAmbiente.UserLogado must be available when an instance
 * is created.
 */
namespace CydaTro.ParametrosWs
{
    public class ParamWsNovoCliente
    {
        /// <summary>
        /// Construtor que carrega chaves do usuário logado
        /// </summary>
        public ParamWsNovoCliente()
        {
            AppKey = "YOUR_APP_KEY";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        // Chave fixa
        public string AppKey { get; set; }

        //Chave de identificação do usuario
        public long CodigoUser { get; set; }

        public string Nome { get; set; }

        public string Contato { get; set; }

        public string Endereco { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }

        /// <summary>
        /// Segmento and Grupo are passed as numeric codes, while coordinates travel as strings.
        /// </summary>
        public long Segmento { get; set; }

        public string Complemento { get; set; }

        public long Grupo { get; set; }

        public string CPFouCnpj { get; set; }
    }
}
