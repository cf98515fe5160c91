using System;

namespace CydaTro.Objetos
{
    /// <summary>
    /// Contato apresentado nas telas de contatos, vindo de um contato de cliente, de orçamento ou
    /// do contato corporativo do cliente
    /// </summary>
    public class ContatoGenerico
    {
        /// <summary>
        /// Identifica o contato enquanto ele está na tela
        /// </summary>
        public Guid Key { get; } = Guid.NewGuid();
        public Guid Id { get; set; }
        public long Codigo { get; set; }
        public long CodigoAbsoluto { get; set; }
        public int CodigoApp { get; set; }
        public long CodigoCliente { get; set; }
        public int CodigoInterno { get; set; }
        public int CodigoInternoCliente { get; set; }
        public string Nome { get; set; }
        public string Cargo { get; set; }
        public string Email { get; set; }
        public string Fone { get; set; }
        public bool PodeAlterar { get; set; }
        public bool Selecionado { get; set; }
        public bool EhContatoCorporativo { get; set; }
        public object ObjetoFrom { get; set; }
    }
}
