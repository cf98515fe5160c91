/*
 * Holds a private message from the server and turns it into a MensagemPrivada through
 * ToMensagemPrivada.
 */
using CydaTro.Objetos;
using System;

namespace CydaTro.ObjetosJSON
{
    public class MsgPvtApp
    {
        public long CodigoMsg { get; set; }

        public long CodigoDe { get; set; }

        public long CodigoPara { get; set; }

        public DateTime DataLocal { get; set; }

        public DateTime DataServidor { get; set; }

        public bool Visualizada { get; set; }

        public DateTime DataVisualizacao { get; set; }

        public bool Entregue { get; set; }

        public DateTime DataEntrega { get; set; }

        public int TipoMsg { get; set; }

        public string Msg { get; set; }

        /// <summary>
        /// The received DataLocal fills both DataLocal and DataRemetente, DataRecebimento takes the
        /// current local time, and EntregueServidor is always true. ehMsgEnviada is true when the
        /// sender is the logged-in user, so UtilAmbiente.UserLogado must be set before calling.
        /// MsgBase64 is left empty and ehDivData false.
        /// </summary>
        public MensagemPrivada ToMensagemPrivada()
        {
            return new MensagemPrivada(
                CodigoAbs: CodigoMsg,
                CodigoDe: CodigoDe,
                CodigoPara: CodigoPara,
                Tipo: TipoMsg,
                DataLocal: DataLocal,
                DataRemetente: DataLocal,
                DataEntrega: DataEntrega,
                DataRecebimento: UtilData.Now(),
                DataVisualizacao: DataVisualizacao,
                EntregueServidor: true,
                EntregueDestino: Entregue,
                Visualizada: Visualizada,
                ehMsgEnviada: CodigoDe == UtilAmbiente.UserLogado.Codigo,
                MsgTexto: this.Msg,
                MsgBase64: "",
                ehDivData: false
            );
        }

    }
}
