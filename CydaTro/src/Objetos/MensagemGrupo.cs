/*
 * SQLite row for tbMensagemGrupo describing one group chat message: sender, group, type, text or
 * base64 content, and the delivery stages tracked by dates and flags. The same type also serves as
 * a divider entry, marked by AddDivisoria and dated by DataLocal.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using CydaTro.Servicos;
using Newtonsoft.Json.Linq;
using static Enumeradores;

namespace CydaTro.Objetos
{
    [Table("tbMensagemGrupo")]
    public class MensagemGrupo
    {
        /// <summary>
        /// Divider entry: only AddDivisoria and DataLocal are set. Codes stay 0, strings stay null,
        /// the other dates stay DateTime.MinValue and the flags stay false.
        /// </summary>
        public MensagemGrupo(bool AddDivisoria, DateTime DataDivisoria)
        {
            this.AddDivisoria = AddDivisoria;
            this.DataLocal = DataDivisoria;
        }
        /// <summary>
        /// ehMensagemEnviada is stored in ehMsgEnviada and MsgBase64 in msgBase64. ErroNoEnvio,
        /// SyncRecebida, SyncVisualizada, Enviando and CodigoInterno are not parameters, so they
        /// start false or 0.
        /// </summary>
        public MensagemGrupo(long CodigoAbs, long CodigoDe, long CodigoGrupo, int Tipo, DateTime DataLocal, DateTime DataRemetente, DateTime DataEntrega, DateTime DataRecebimento, DateTime DataVisualizacao, bool EntregueServidor, bool EntregueDestino, bool Visualizada, bool ehMensagemEnviada, string MsgTexto, string MsgBase64, string UsersEnvio)
        {
            this.CodigoAbs = CodigoAbs;
            this.CodigoDe = CodigoDe;
            this.CodigoGrupo = CodigoGrupo;
            this.Tipo = Tipo;
            this.DataLocal = DataLocal;
            this.DataRemetente = DataRemetente;
            this.DataEntrega = DataEntrega;
            this.DataRecebimento = DataRecebimento;
            this.DataVisualizacao = DataVisualizacao;
            this.EntregueServidor = EntregueServidor;
            this.EntregueDestino = EntregueDestino;
            this.Visualizada = Visualizada;
            this.ehMsgEnviada = ehMensagemEnviada;
            this.MsgTexto = MsgTexto;
            this.msgBase64 = MsgBase64;
            this.UsersEnvio = UsersEnvio;
        }

        /// <summary>
        /// Parameterless constructor, which sqlite-net needs to build rows read from the table.
        /// </summary>
        public MensagemGrupo()
        {

        }

        /// <summary>
        /// Local auto-increment key stored in column _CodigoInterno, separate from CodigoAbs and
        /// assigned on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_CodigoInterno")]
        public int CodigoInterno { get; set; }
        public long CodigoAbs { get; set; }
        public long CodigoDe { get; set; }
        public long CodigoGrupo { get; set; }
        public int Tipo { get; set; }
        public DateTime DataLocal { get; set; }
        public DateTime DataRemetente { get; set; }
        public DateTime DataEntrega { get; set; }
        public DateTime DataRecebimento { get; set; }
        public DateTime DataVisualizacao { get; set; }
        public bool EntregueServidor { get; set; }
        public bool EntregueDestino { get; set; }
        public bool Visualizada { get; set; }
        public bool ErroNoEnvio { get; set; }
        public bool SyncRecebida { get; set; }
        public bool SyncVisualizada { get; set; }
        public string MsgTexto { get; set; }
        public string msgBase64 { get; set; }
        public bool ehMsgEnviada { get; set; }
        public bool AddDivisoria { get; set; }
        public bool Enviando { get; set; }
        public string UsersEnvio { get; set; }
    }
}
