using CydaTro.ParametrosWs;
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbContatoCliente")]
    public class ContatoCliente
    {
        public ContatoCliente()
        {
        }

        public ContatoCliente(long CodigoAbsoluto, Guid Id, int CodigoInterno, long CodigoCliente, string Nome, string Email, string Telefone, string Cargo, bool Sync)
        {
            this.CodigoAbsoluto = CodigoAbsoluto;
            this.Id = Id;
            this.CodigoInterno = CodigoInterno;
            this.CodigoCliente = CodigoCliente;
            this.Nome = Nome;
            this.Email = Email;
            this.Telefone = Telefone;
            this.Cargo = Cargo;
            this.Sync = Sync;
        }

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoInterno { get; set; }

        public long CodigoAbsoluto { get; set; }
        public Guid Id { get; set; }

        /// <summary>
        /// Server code of the client; CodigoInternoCliente is its local key.
        /// </summary>
        public long CodigoCliente { get; set; }
        public int CodigoInternoCliente { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Telefone { get; set; }
        public string Cargo { get; set; }
        public bool Sync { get; set; }

        public ParamWsContatoCliente ToParamContatoCliente()
        {
            return new ParamWsContatoCliente
            {
                CodigoContato = CodigoAbsoluto,
                CodigoCliente = CodigoCliente,
                Nome = Nome,
                Email = Email,
                Telefone = Telefone,
                Cargo = Cargo
            };
        }

        public ParamWsNovoContatoCliente ToParamNovoContatoCliente()
        {
            return new ParamWsNovoContatoCliente
            {
                CodigoCliente = CodigoCliente,
                Nome = Nome,
                Email = Email,
                Telefone = Telefone,
                Cargo = Cargo
            };
        }
    }
}
