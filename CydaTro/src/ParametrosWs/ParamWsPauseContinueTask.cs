namespace CydaTro.ParametrosWs
{
    /// <summary>
    /// Carries both ends of a pause as strings; Codigo identifies the pause record and Motivo a
    /// pause reason code.
    /// </summary>
    public class ParamWsPauseContinueTask
    {
        /// <summary>
        /// Construtor que carrega chaves do usuário logado
        /// </summary>
        public ParamWsPauseContinueTask()
        {
            AppKey = "YOUR_APP_KEY";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        // Chave fixa
        public string AppKey { get; set; }

        //Chave de identificação do usuario
        public long CodigoUser { get; set; }

        public long Codigo { get; set; }

        public long CodigoTarefa { get; set; }

        public string InicioPausa { get; set; }
        public string FimPausa { get; set; }
        public long Motivo { get; set; }
        public string Justificativa { get; set; }
    }
}
