namespace CydaTro.ParametrosWs
{
    /// <summary>
    /// Batch request identified by CodigoAlteracao; UltimoIDApp is the last id the app already
    /// holds.
    /// </summary>
    public class ParamWsProcessamentoLote
    {
        /// <summary>
        /// Construtor que carrega chaves do usuário logado
        /// </summary>
        public ParamWsProcessamentoLote()
        {
            AppKey = "YOUR_APP_KEY";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }


        #region Propriedades

        // Chave fixa
        public string AppKey { get; set; }

        //Chave de identificação do usuario
        public long CodigoUser { get; set; }

        public long CodigoAlteracao { get; set; }
        /// <summary>
        /// The highest id already on the device, sent with the batch request.
        /// </summary>
        public long UltimoIDApp { get; set; }
        #endregion
    }
}
