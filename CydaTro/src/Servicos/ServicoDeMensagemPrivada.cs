using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.SignalR;

namespace CydaTro.Servicos
{
    /// <summary>
    /// Private chat service. ObtenhaServico returns a new instance on every call, while the static
    /// semaphores are shared by all instances.
    /// </summary>
    public class ServicoDeMensagemPrivada
    {
        private MapeadorDeMensagemPrivada Mapeador { get; set; }
        public static ServicoDeMensagemPrivada ObtenhaServico()
        {
            return new ServicoDeMensagemPrivada();
        }
        public long ObtenhaUltimoIDAbs(long CodigoDe ,long CodigoPara)
        {
            return ObtenhaMapeador().ObtenhaUltimoIDAbs(CodigoDe, CodigoPara);
        }
        public void AtualizeMensagensEnviandoComErro()
        {
            ObtenhaMapeador().AtualizeTodasMensagensEnviandoErro();
        }
        //Envia uma notificacao quando a mensagem chega
        //Entrega a msg
        public void TrateNovaMensagemRecebida(MensagemPrivada Msg ,bool ehMsgOff = false, int CodigoInternoMsgOrigem = 0)
        {
            try
            {
                if (!MensagemJaFoiRecebida(Msg.CodigoAbs) && !ehMsgOff)
                {
                    long CodigoUsuario = (Msg.ehMsgEnviada) ? Msg.CodigoPara : Msg.CodigoDe;
                    // The delivery date is set before saving so that it is stored with the
                    // message.
                    Msg.DataEntrega = UtilData.Now();
                    ServicoDeUsuario.ObtenhaServico().AtualizeDataUltimaMsg(CodigoUsuario, Msg.DataEntrega);
                    int CodInterno = SalveMsgPrivada(Msg);
                    Msg.CodigoInterno = CodInterno;
                    CentralDeEventos.LanceEventoNovaMsgPrivadaRecebida(Msg);
                    CentralDeEventos.LanceEventoItemNaoVisualizado(Enumeradores.Menu.Contatos);
                    // Not awaited and has no catch of its own, so any fault in the receipt is left
                    // to the task. Receipts that are not confirmed are resent by
                    // SyncMsgRecebidasNaoNotificadasAsync.
                    NotifiqueMensagemTextoPrivadaEntregueAsync(Msg.CodigoAbs, CodigoInternoMsgOrigem, Msg.CodigoDe, UtilData.Now());
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }
        }
        public async Task NotifiqueMensagemTextoPrivadaEntregueAsync(long CodigoMsg, int CodigoInterno, long CodigoDe, DateTime DataEntrega)
        {
            if (await SignalRCliente.NotifiqueMensagemTextoPrivadaEntregueAsync(CodigoMsg, CodigoInterno, CodigoDe, DataEntrega))
            {
                ObtenhaMapeador().AtualizeMensagemRecebidaSyncEntregue(CodigoMsg);
            }
        }
        /// <summary>
        /// Status 4 (viewed) for a message sent from this device. If the message is not found
        /// locally, the event falls back to the CodigoInterno that was passed in. Exceptions
        /// propagate to the caller.
        /// </summary>
        public async Task AtualizeMensagemVisualizadaAsync(long CodigoMsg, int CodigoInterno)
        {
            ObtenhaMapeador().AtualizeMensagemVisualizada(CodigoMsg, CodigoInterno);
            MensagemPrivada M = ObtenhaMapeador().GetMensagemPrivada(CodigoMsg);
            CentralDeEventos.LanceEventoMsgPvtVisualizada(CodigoMsg, (M == null ? CodigoInterno : M.CodigoInterno));
            await SignalRCliente.ProcesseStatusMsgPrivadaAsync(4, CodigoMsg);
        }
        /// <summary>
        /// Status 3 (delivered at destination). Same lookup fallback as the viewed case, but errors
        /// are handled here.
        /// </summary>
        public async Task AtualizeMensagemEntregueNoDestinoAsync(long CodigoMsg,int CodigoInterno)
        {
            try
            {
                ObtenhaMapeador().AtualizeMensagemEntregueNoDestino(CodigoMsg, CodigoInterno);
                MensagemPrivada M = ObtenhaMapeador().GetMensagemPrivada(CodigoMsg);                
                CentralDeEventos.LanceEventoMsPvtgEntregueDestino(CodigoMsg, (M==null?CodigoInterno: M.CodigoInterno));
                await SignalRCliente.ProcesseStatusMsgPrivadaAsync(3, CodigoMsg);
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }

        }
        public int SalveMsgPrivada(MensagemPrivada M)
        {
            return ObtenhaMapeador().SalveMsgPrivada(M);
        }
        public bool MensagemJaFoiRecebida(long codigoAbs)
        {
            return ObtenhaMapeador().MensagemJaFoiRecebida(codigoAbs);
        }
        public int ObtenhaQtdeMensagensRecebidasNaoVisualizadas()
        {
            return ObtenhaMapeador().ObtenhaQtdeMensagensRecebidasNaoVisualizadas();
        }
        public int ObtenhaQtdeMensagensRecebidasNaoVisualizadas(long CodigoUsuario)
        {
            return ObtenhaMapeador().ObtenhaMensagensRecebidasNaoVisualizadas(CodigoUsuario).Count;
        }
        private static readonly TimeSpan LockSyncVisualizadaTelaChatTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSyncVisualizadaTelaChat = new SemaphoreSlim(initialCount: 1);
        /// <summary>
        /// Sends a viewed receipt for each unread message received from codigoUsuario, stamped with
        /// the current time. Each receipt is awaited before the next one starts.
        /// </summary>
        public async Task AtualizeTodasMensagensVisualizadasTelaChatAsync(long codigoUsuario)
        {
            if (!await LockSyncVisualizadaTelaChat.WaitAsync(LockSyncVisualizadaTelaChatTimeout)) return;
            try
            {
                List<MensagemPrivada> ListaNaoVis = ObtenhaMapeador().ObtenhaMensagensRecebidasNaoVisualizadas(codigoUsuario);
                foreach (MensagemPrivada M in ListaNaoVis)
                {
                    await NotifiqueMensagemTextoPrivadaVisualizadaAsync(M.CodigoAbs, M.CodigoDe, UtilData.Now());
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }
            finally
            {
                LockSyncVisualizadaTelaChat.Release();
            }
        }
        private static readonly TimeSpan LockMsgRecebidaVisualizadaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockMsgRecebidaVisualizada = new SemaphoreSlim(initialCount: 1);
        /// <summary>
        /// There is no catch here, so hub exceptions reach the caller; finally still releases the
        /// lock. The local viewed update is made before the hub call, so it is kept even if the hub
        /// call fails.
        /// </summary>
        public async Task NotifiqueMensagemTextoPrivadaVisualizadaAsync(long CodigoMsg, long CodigoDe, DateTime DataVisualizacao)
        {
            if (!await LockMsgRecebidaVisualizada.WaitAsync(LockMsgRecebidaVisualizadaTimeout)) return;
            try
            {
                ObtenhaMapeador().AtualizeMensagemRecebidaVisualizada(CodigoMsg, DataVisualizacao);
                if (await SignalRCliente.NotifiqueMensagemTextoPrivadaVisualizadaAsync(CodigoMsg, CodigoDe, 0, DataVisualizacao))
                {
                    ObtenhaMapeador().AtualizeMensagemRecebidaSyncVisualizada(CodigoMsg);
                }
            }
            finally
            {
                LockMsgRecebidaVisualizada.Release();
            }
        }
        public List<MensagemPrivada> ObtenhaHistoricoMsg(long CodigoUsuario, int indexInicio, int count)
        {
            return ObtenhaMapeador().ObtenhaHistoricoMsg(CodigoUsuario, indexInicio, count);
        }
        public List<MensagemPrivada> ObtenhaMensagensRecebidas(long codigoUsuario)
        {
            return ObtenhaMapeador().ObtenhaMensagensRecebidas(codigoUsuario);
        }
        /// <summary>
        /// Envia a mensagem para o servidor, atualiza o status no servidor para recebida, atualiza o status local
        /// e retorna o ID da mensagem no ABS
        /// </summary>
        private static readonly TimeSpan LockEnvioMsgTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockEnvioMsg = new SemaphoreSlim(initialCount: 1);
        /// <summary>
        /// One private send at a time across all instances. A CodigoAbs greater than 0 means the
        /// server accepted the message; anything else marks it as an error and returns 0.
        /// </summary>
        public async Task<long> EnvieMsgPrivadaAsync(MensagemPrivada M)
        {
            long CodigoAbs = 0;
            //Lock
            if (!await LockEnvioMsg.WaitAsync(LockEnvioMsgTimeout))
            {
                TrateErroEnvioMsgPrivada(M);
                return CodigoAbs;
            }
            try
            {
                ObtenhaMapeador().AtualizeStatusEnvioMensagem(M.CodigoInterno, true);
                CodigoAbs = await SignalRCliente.EnvieMensagemTextoPrivadaAsync(M);
                if (CodigoAbs > 0)
                {
                    ObtenhaMapeador().AtualizeMensagemEntregueServidor(M.CodigoInterno, CodigoAbs, UtilData.Now());
                    ServicoDeUsuario.ObtenhaServico().AtualizeDataUltimaMsg(M.CodigoPara, UtilData.Now());
                    CentralDeEventos.LanceEventoMsgEntregueServidor(M.CodigoInterno, CodigoAbs, UtilData.Now());
                    // Returning here still runs finally, which releases the lock and clears the
                    // sending flag.
                    return CodigoAbs;
                }
                TrateErroEnvioMsgPrivada(M);
            }
            catch (Exception Ex)
            {
                TrateErroEnvioMsgPrivada(M);
                UtilExcessao.TrateExcessao(Ex);
            }
            finally
            {
                LockEnvioMsg.Release();
                ObtenhaMapeador().AtualizeStatusEnvioMensagem(M.CodigoInterno, false);
            }
            return CodigoAbs;
        }
        private void TrateErroEnvioMsgPrivada(MensagemPrivada M)
        {
            ObtenhaMapeador().AtualizeMensagemErro(M.CodigoInterno);
            CentralDeEventos.LanceEventoMsgPrivadaErro(M.CodigoInterno);
        }
        private static readonly TimeSpan LockSyncRecebidaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSyncRecebida = new SemaphoreSlim(initialCount: 1);
        public async Task SyncMsgRecebidasNaoNotificadasAsync()
        {
            if (!await LockSyncRecebida.WaitAsync(LockSyncRecebidaTimeout)) return;
            try
            {
                var Lista = ObtenhaMapeador().ObtenhaMensagemsRecebidaNaoSync();
                foreach (MensagemPrivada M in Lista)
                {
                    // Resends delivery receipts with the stored delivery date. The internal origin
                    // code is not kept, so 0 is used.
                    await NotifiqueMensagemTextoPrivadaEntregueAsync(M.CodigoAbs, 0, Convert.ToInt32(M.CodigoDe), M.DataEntrega);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }
            finally
            {
                LockSyncRecebida.Release();
            }
        }
        private static readonly TimeSpan LockSyncVisualizadaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSyncVisualizada = new SemaphoreSlim(initialCount: 1);
        public async Task SyncMsgVisualizadaRecebidaNaoNotificadaAsync()
        {
            if (!await LockSyncVisualizada.WaitAsync(LockSyncVisualizadaTimeout)) return;
            try
            {
                List<MensagemPrivada> Lista = ObtenhaMapeador().ObtenhaMensagemsRecebidasVisualizadasNaoSync();
                foreach (MensagemPrivada M in Lista)
                {
                   // Unlike the group version, the receipt is resent with the current time rather
                   // than a stored viewed date.
                   await NotifiqueMensagemTextoPrivadaVisualizadaAsync(M.CodigoAbs, M.CodigoDe, UtilData.Now());
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }
            finally
            {
                LockSyncVisualizada.Release();
            }
        }
        private MapeadorDeMensagemPrivada ObtenhaMapeador()
        {
            if (Mapeador == null) { Mapeador = new MapeadorDeMensagemPrivada(); }
            return Mapeador;
        }
    }
}
