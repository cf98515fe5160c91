/*
 * Holds one user's status for a group message as a row of tbStatusMsgGrp: the message code, the
 * user code, a status value and when it was set. Unlike most records here, none of its properties
 * is marked as a primary key.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbStatusMsgGrp")]
    public class StatusMsgGrp
    {
        /// <summary>
        /// The CodigoMsg argument is stored in CodigoMensagem; Sync is not set and stays false.
        /// </summary>
        public StatusMsgGrp(long Codigo, long CodigoMsg, long CodigoUsuario, int Status, DateTime DataStatus)
        {
            this.Codigo = Codigo;
            this.CodigoMensagem = CodigoMsg;
            this.CodigoUsuario = CodigoUsuario;
            this.Status = Status;
            this.DataStatus = DataStatus;
        }
        public StatusMsgGrp()
        {
            //Método Vazio, necessário para algumas conversões 
            //não acontecerem.
        }
        public long Codigo { get; set; }
        public long CodigoMensagem { get; set; }
        public long CodigoUsuario { get; set; }
        public int Status { get; set; }
        public DateTime DataStatus { get; set; }
        public bool Sync { get; set; }
    }
}
