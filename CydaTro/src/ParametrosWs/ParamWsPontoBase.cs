namespace CydaTro.ParametrosWs
{
    /// <summary>
    /// Position request; the coordinates are strings and are sent as given.
    /// </summary>
    public class ParamWsPontoBase
    {
        /// <summary>
        /// Construtor que carrega chaves do usuário logado
        /// </summary>
        public ParamWsPontoBase()
        {
            AppKey = "YOUR_APP_KEY";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }


        #region Propriedades

        // Chave fixa
        public string AppKey { get; set; }

        //Chave de identificação do usuario
        public long CodigoUser { get; set; }

        /// <summary>
        /// Recebe a Latitude do ponto
        /// </summary>
        public string Latitude { get; set; }

        /// <summary>
        /// Recebe a Longitude do ponto
        /// </summary>
        public string Longitude { get; set; }

        #endregion
    }
}
