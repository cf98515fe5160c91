/*
 * Holds one client contact. The parameterized constructor turns a missing name, phone or email
 * into an empty string.
 */
using System;

namespace CydaTro.ObjetosJSON
{
	public class ContatoClienteApp
	{
        /// <summary>
        /// Nome, Telefone and Email become "" when they are null or empty, but Cargo is stored
        /// exactly as passed and may be null.
        /// </summary>
        public ContatoClienteApp(long CodigoAbs, Guid Id, long CodigoCliente, long CodigoAdmin, string Nome, string Email, string Telefone, string Cargo)
        {
			this.CodigoAbsoluto = CodigoAbs;
            this.Id = Id;
			this.CodigoCliente = CodigoCliente;
			this.CodigoAdmin = CodigoAdmin;
            this.Nome = String.IsNullOrEmpty(Nome) ? "" : Nome;
            this.Telefone = String.IsNullOrEmpty(Telefone) ? "" : Telefone;
            this.Email = String.IsNullOrEmpty(Email) ? "" : Email;
            this.Cargo = Cargo;
        }

        /// <summary>
        /// Performs no normalization, so an instance filled property by property can still hold
        /// null strings.
        /// </summary>
        public ContatoClienteApp() { }

		public long CodigoAbsoluto { get; set; }

		public Guid Id{ get; set; }

		public long CodigoCliente { get; set; }

		public long CodigoAdmin { get; set; }

		public string Nome { get; set; }

		public string Email { get; set; }

		public string Telefone { get; set; }

		public string Cargo { get; set; }

	}
}
