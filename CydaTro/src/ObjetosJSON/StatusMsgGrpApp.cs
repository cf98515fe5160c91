/*
 * Holds one user's status for a group message, with its date and a Processado flag; MsgGrpApp
 * keeps a list of these.
 */
using System;

namespace CydaTro.ObjetosJSON
{
    public class StatusMsgGrpApp
    {
        public long Codigo { get; set; }

        public long CodigoMensagem { get; set; }

        public long CodigoUsuario { get; set; }

        public int Status { get; set; }

        public DateTime DataStatus { get; set; }

        public bool Processado { get; set; }
    }
}
