namespace CydaTro.ParametrosWs
{
    public class ParamWsReagendaTarefa
    {
        /// <summary>
        /// Construtor que carrega chaves do usuário logado
        /// </summary>
        public ParamWsReagendaTarefa()
        {
            AppKey = "YOUR_APP_KEY";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        // Chave fixa
        public string AppKey { get; set; }

        //Chave de identificação do usuario
        public long CodigoUser { get; set; }

        public long CodigoTarefa { get; set; }

        /// <summary>
        /// The new date travels as a string.
        /// </summary>
        public string DataReagendamento { get; set; }

        public string NovaOrientacao { get; set; }
    }
}
