namespace CydaTro.RetornosWs
{
    /// <summary>
    /// Generic server reply. The property names form the serialized contract, so renaming one
    /// changes what is read from the response.
    /// </summary>
    public class RetornoWsGenerico
    {
        /// <summary>
        /// Chave q a requisição do app pediu para voltar
        /// </summary>
        public long Chave { get; set; }

        /// <summary>
        /// Codigo da alteração A ser preenchido para poder dar baixa no controle do serv do app
        /// </summary>
        public long CodigoAlteracao { get; set; }

        /// <summary>
        /// Codigo generico do retorno
        /// </summary>
        public long ValorLong { get; set; }

        /// <summary>
        /// Codigo generico do retorno
        /// </summary>
        public string ValorStr { get; set; }

        /// <summary>
        /// Spelled Valorbool here but ValorBool in ParamWsGenerico. Each name must match its own
        /// side of the payload.
        /// </summary>
        public bool Valorbool { get; set; }
    }
}
