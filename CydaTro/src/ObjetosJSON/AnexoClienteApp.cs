/*
 * Holds a client attachment as it arrives in the app's JSON objects. ClienteApp.ToAnexoCliente
 * reads these fields when it builds AnexoCliente records.
 */
using System;
namespace CydaTro.ObjetosJSON
{
    public class AnexoClienteApp
    {
        public AnexoClienteApp()
        {
        }

        /// <summary>
        /// Each parameter shadows the property of the same name, so this. is needed for the values
        /// to reach the properties.
        /// </summary>
        public AnexoClienteApp(long Codigo, long CodigoCliente,
             string Descricao, long CodigoDono, string Nome,
             string Url, string Extensao, DateTime Data)
        {
            this.Codigo = Codigo;
            this.CodigoCliente = CodigoCliente;
            this.Descricao = Descricao;
            this.CodigoDono = CodigoDono;
            this.Nome = Nome;
            this.Url = Url;
            this.Extensao = Extensao;
            this.Data = Data;
        }

        public long Codigo { get; set; }

        public long CodigoCliente { get; set; }

        public string Descricao { get; set; }

        public long CodigoDono { get; set; }

        public string Nome { get; set; }

        public string Url { get; set; }

        public string Extensao { get; set; }

        public DateTime Data { get; set; }
    }
}
