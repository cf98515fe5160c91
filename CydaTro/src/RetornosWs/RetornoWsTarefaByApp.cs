/*
 * Response data for one task: its task and client codes, an address, a Guid string and an access
 * key, each with a public setter.
 */
using System;

namespace CydaTro.RetornosWs
{
    public class RetornoWsTarefaByApp
    {
        public long CodigoTarefa { get; set; }

        public long CodigoCliente { get; set; }

        public string Endereco { get; set; }

        public string Guid { get; set; }

        public string ChaveAcesso { get; set; }
    }
}
