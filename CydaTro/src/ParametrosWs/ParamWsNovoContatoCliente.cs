namespace CydaTro.ParametrosWs
{
    public class ParamWsNovoContatoCliente
    {
        /// <summary>
        /// Construtor que carrega chaves do usuário logado
        /// </summary>
        public ParamWsNovoContatoCliente()
        {
            AppKey = "YOUR_APP_KEY";
            // Captures the current user at construction, so build this only after login.
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        // Chave fixa
        public string AppKey { get; set; }

        //Chave de identificação do usuario
        public long CodigoUser { get; set; }

        /// <summary>
        /// Server code of the client that receives the new contact.
        /// </summary>
        public long CodigoCliente { get; set; }

        public string Nome { get; set; }

        public string Email { get; set; }

        public string Telefone { get; set; }

        public string Cargo { get; set; }
    }
}
