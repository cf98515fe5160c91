/*
 * Stores one private chat message as a row of the SQLite table tbMensagemPrivada. The same type
 * also stands for a date divider row in the chat list, marked by AddDivisoria. Constructors only
 * copy values into properties, and nothing here reads them back or checks them.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using CydaTro.Servicos;
using Newtonsoft.Json.Linq;
using static Enumeradores;
namespace CydaTro.Objetos
{
    [Table("tbMensagemPrivada")]
    public class MensagemPrivada
    {
        /// <summary>
        /// Builds a date divider row. Only AddDivisoria and DataLocal, which holds the divider
        /// date, are set.
        /// </summary>
        public MensagemPrivada(bool ehDivData, DateTime DataDiv)
        {
            this.AddDivisoria = ehDivData;
            // Every other field keeps its default, so a divider has CodigoAbs 0 and
            // DateTime.MinValue in the other date fields.
            this.DataLocal = DataDiv;
        }

        
        /// <summary>
        /// The last argument sets AddDivisoria, so passing true turns a real message into a
        /// divider. Error, sync and sending flags start false.
        /// </summary>
        public MensagemPrivada(long CodigoAbs, long CodigoDe, long CodigoPara, int Tipo, DateTime DataLocal, DateTime DataRemetente, DateTime DataEntrega, DateTime DataRecebimento, DateTime DataVisualizacao, bool EntregueServidor, bool EntregueDestino, bool Visualizada, bool ehMsgEnviada, string MsgTexto, string MsgBase64, bool ehDivData)
        {
            this.CodigoAbs = CodigoAbs;
            this.CodigoDe = CodigoDe;
            this.CodigoPara = CodigoPara;
            this.Tipo = Tipo;
            this.DataLocal = DataLocal;
            this.DataRemetente = DataRemetente;
            this.DataEntrega = DataEntrega;
            this.DataRecebimento = DataRecebimento;
            this.DataVisualizacao = DataVisualizacao;
            this.EntregueServidor = EntregueServidor;
            this.EntregueDestino = EntregueDestino;
            this.Visualizada = Visualizada;
            this.ehMsgEnviada = ehMsgEnviada;
            this.MsgTexto = MsgTexto;
            // The MsgBase64 argument is stored in the lower-case msgBase64 property, which is also
            // its column name.
            this.msgBase64 = MsgBase64;
            this.AddDivisoria = ehDivData;
        }

        /// <summary>
        /// sqlite-net needs a parameterless constructor to build instances when it reads rows back
        /// from the table.
        /// </summary>
        public MensagemPrivada()
        {

        }

        /// <summary>
        /// The local auto-increment key, separate from CodigoAbs.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_CodigoInterno")]
        public int CodigoInterno { get; set; }
        public long CodigoAbs { get; set; }
        public long CodigoDe { get; set; }
        /// <summary>
        /// A single recipient code, where the group message class has CodigoGrupo and UsersEnvio
        /// instead.
        /// </summary>
        public long CodigoPara { get; set; }
        public int Tipo { get; set; }
        public DateTime DataLocal { get; set; }
        public DateTime DataRemetente { get; set; }
        public DateTime DataEntrega { get; set; }
        public DateTime DataRecebimento { get; set; }
        public DateTime DataVisualizacao { get; set; }
        public bool EntregueServidor { get; set; }
        public bool EntregueDestino { get; set; }
        public bool Visualizada { get; set; }
        /// <summary>
        /// Neither constructor sets ErroNoEnvio, SyncRecebida, SyncVisualizada or Enviando, so they
        /// change only through their setters.
        /// </summary>
        public bool ErroNoEnvio { get; set; }
        public bool SyncRecebida { get; set; }
        public bool SyncVisualizada { get; set; }
        public string MsgTexto { get; set; }
        public string msgBase64 { get; set; }
        public bool ehMsgEnviada { get; set; }
        public bool AddDivisoria { get; set; }
        public bool Enviando { get; set; }
    }
}
