using System;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class MsgGrpApp
    {
        public long Codigo { get; set; }

        public long CodigoGrupo { get; set; }

        public long CodigoDe { get; set; }

        public int Tipo { get; set; }

        /// <summary>
        /// Local and server timestamps are kept separately.
        /// </summary>
        public DateTime DataLocal { get; set; }

        public DateTime DataServidor { get; set; }

        public string Mensagem { get; set; }

        public string Mensagem64 { get; set; }

        public string UsersEnvio { get; set; }

        public List<StatusMsgGrpApp> TodosStatus { get; set; }
    }
}
