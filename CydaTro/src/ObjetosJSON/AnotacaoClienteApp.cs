/*
 * Holds one client note: the note code, the client, the writing user, the text and its date.
 * ClienteApp.ToAnotacao converts it.
 */
using System;

namespace CydaTro.ObjetosJSON
{
    public class AnotacaoClienteApp
    {

        /// <summary>
        /// Copies the five values straight across, without checks or defaults.
        /// </summary>
        public AnotacaoClienteApp(long Codigo, long CodigoCliente, long CodigoUsuario,
            string Anotacao, DateTime Data)
        {
            this.Codigo = Codigo;
            this.CodigoCliente = CodigoCliente;
            this.CodigoUsuario = CodigoUsuario;
            this.Anotacao = Anotacao;
            this.Data = Data;
        }

        public AnotacaoClienteApp() { }

        public long Codigo { get; set; }

        public long CodigoCliente { get; set; }

        public long CodigoUsuario { get; set; }

        public string Anotacao { get; set; }

        public DateTime Data { get; set; }
    }

}
