namespace CydaTro.ParametrosWs
{
    /// <summary>
    /// Push registration; So is an integer code for the device operating system.
    /// </summary>
    public class ParamWsRegSns
    {
        /// <summary>
        /// Construtor que carrega chaves do usuário logado
        /// </summary>
        public ParamWsRegSns()
        {
            AppKey = "YOUR_APP_KEY";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }


        // Chave fixa
        public string AppKey { get; set; }

        //Chave de identificação do usuario
        public long CodigoUser { get; set; }

        /// <summary>
        /// Token do aparelho
        /// </summary>
        public string Token { get; set; }
        public string Login { get; set; }
        public int  So { get; set; }
    }
}
