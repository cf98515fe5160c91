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
    /// Group chat service. ObtenhaServico returns a new instance on every call, but all the
    /// semaphores are static, so their locks apply across every instance.
    /// </summary>
    public class ServicoDeMensagemGrupo
    {
        private MapeadorDeMensagemGrupo Mapeador { get; set; }
        public static ServicoDeMensagemGrupo ObtenhaServico()
        {
            return new ServicoDeMensagemGrupo();
        }
        public long ObtenhaUltimoIDAbs(long CodigoGrupo)
        {
            return ObtenhaMapeador().ObtenhaUltimoIDAbs(CodigoGrupo);
        }
        public void AtualizeMensagensEnviandoComErro()
        {
            ObtenhaMapeador().AtualizeTodasMensagensEnviandoErro();
        }
        //IdStatus
        // 1 - enviada
        // 2 - entregue servidor
        // 3 - entregue destino
        // 4 - visualizada
        // 5 - erro envio
        public void TrateMensagemDeGrupoVisualizada(long CodigoStatus, int CodigoUser, long CodigoMsg, int CodigoInterno, bool ProcessaStatus = true)
        {
            try
            {
                StatusMsgGrp status = new StatusMsgGrp(CodigoStatus, CodigoMsg, CodigoUser, 4, UtilData.Now());
                if (ObtenhaMapeador().SalveSTatusMsgVisualizadaGrupo(status))
                {
                    CentralDeEventos.LanceEventoMsgGrupoVisualizadaPorTodos(CodigoMsg);
                }
                if (ProcessaStatus)
                {
                    ProcesseStatusMsgGrupoAsync(CodigoStatus, status.DataStatus);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }
        }
        /// <summary>
        /// Sets the local sync flag only when the hub returns true. A false result leaves the
        /// status in the unsynced list for the next retry.
        /// </summary>
        public async Task ProcesseStatusMsgGrupoAsync(long CodigoStatus, DateTime DataProc)
        {
            if (await SignalRCliente.ProcesseStatusMsgGrupoAsync(CodigoStatus, DataProc))
            {
                ObtenhaMapeador().AtualizeSyncStatusMsg(CodigoStatus);
            }
        }
        /// <summary>
        /// Same flow as the viewed case, but with status 3 (delivered at destination) and the
        /// delivered-to-all event.
        /// </summary>
        public void TrateMensagemGrupoEntregueNoDestino(long CodigoStatus, int CodigoPara, long CodigoMsg, int CodigoInterno, bool ProcessaStatus = true)
        {
            try
            {
                StatusMsgGrp status = new StatusMsgGrp(CodigoStatus, CodigoMsg, CodigoPara, 3, UtilData.Now());
                if (ObtenhaMapeador().SalveStatusMsgEntregueGrupo(status))
                {
                    CentralDeEventos.LanceEventoMsgGrupoEntregueParaTodos(CodigoMsg);
                }
                if (ProcessaStatus)
                {
                    ProcesseStatusMsgGrupoAsync(CodigoStatus, status.DataStatus);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }
        }
        /// <summary>
        /// Ignores messages whose CodigoAbs is already stored, and messages flagged as off, so a
        /// message the hub delivers twice is saved and announced only once.
        /// </summary>
        public void TrateNovaMensagemRecebida(MensagemGrupo M, bool ehOff = false, int CodInternoOrigem = 0)
        {
            try
            {
                if (!MensagemJaFoiRecebida(M.CodigoAbs) && !ehOff)
                {
                    ServicoDeGrupo.ObtenhaServico().AtualizeDataUltimaMensagem(M.CodigoGrupo, M.DataLocal);
                    // The message is saved before the events fire, so listeners receive M with the
                    // local CodigoInterno already filled in.
                    int CodInterno = SalveMensagem(M);
                    M.CodigoInterno = CodInterno;
                    CentralDeEventos.LanceEventoMsgGrupoRecebida(M);
                    CentralDeEventos.LanceEventoItemNaoVisualizado(Enumeradores.Menu.Grupos);
                    // The delivery receipt is not awaited. If it fails, the message stays unsynced
                    // and SyncMsgRecebidasAssync sends the receipt again with internal origin 0.
                    NotifiqueMensagemEntregueAsync(M.CodigoAbs, CodInternoOrigem, M.CodigoDe, M.DataLocal);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }
        }
        /// <summary>
        /// Exceptions are handled here, because the callers do not await this task.
        /// </summary>
        private async Task NotifiqueMensagemEntregueAsync(long CodigoAbs, int CodigoInternoRemetente, long CodigoDe, DateTime DataEntrega)
        {
            try
            {
                if (await SignalRCliente.NotifiqueMensagemTextoGrupoEntregueAsync(CodigoAbs, CodigoInternoRemetente, CodigoDe, DataEntrega))
                {
                    ObtenhaMapeador().AtualizeSyncMensagemEntregue(CodigoAbs, DataEntrega);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }
        }
        public int SalveMensagem(MensagemGrupo M)
        {
            return ObtenhaMapeador().SalveMensagem(M);
        }
        public bool MensagemJaFoiRecebida(long codigoAbs)
        {
            return ObtenhaMapeador().MensagemJaFoiRecebida(codigoAbs);
        }
        public int ObtenhaQtdeMsgGrupoNaoVisualizadas()
        {
            return ObtenhaMapeador().ObtenhaQtdeMsgGrupoNaoVisualizadas();
        }
        private static readonly TimeSpan LockSyncVisualizadaTelaChatTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSyncVisualizadaTelaChat = new SemaphoreSlim(initialCount: 1);
        /// <summary>
        /// Sends one viewed receipt per unread message in the group, one after another. The
        /// per-message call takes a different semaphore, so holding this one does not block it.
        /// </summary>
        public async Task AtualizeTodasMensagensVisualizadasTelaChatAsync(long CodigoGrupo)
        {
            if (!await LockSyncVisualizadaTelaChat.WaitAsync(LockSyncVisualizadaTelaChatTimeout)) return;
            try
            {
                List<MensagemGrupo> ListaNaoVis = ObtenhaMapeador().ObtenhaMsgGrupoNaoVisualizadas(CodigoGrupo);
                foreach (MensagemGrupo M in ListaNaoVis)
                {
                    await NotifiqueMensagemVisualizadaAssync(Convert.ToInt32(M.CodigoDe), M.CodigoAbs, 0, UtilData.Now());
                }
                CentralDeEventos.LanceEventoItemNaoVisualizado(Enumeradores.Menu.Grupos);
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
        private static readonly TimeSpan LockMsgVisualizadaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockMsgVisualizada = new SemaphoreSlim(initialCount: 1);
        /// <summary>
        /// The local viewed date is written before the hub call. If the hub fails, the message
        /// still counts as viewed and SyncVisualizadasAsync sends the receipt later.
        /// </summary>
        private async Task NotifiqueMensagemVisualizadaAssync(long CodigoDe, long CodigoAbs, int CodigoInternoOrigem, DateTime DataVisualizacao)
        {
            if (!await LockMsgVisualizada.WaitAsync(LockMsgVisualizadaTimeout)) return;
            try
            {
                ObtenhaMapeador().AtualizeMensagemVisualizada(CodigoAbs, DataVisualizacao);
                if (await SignalRCliente.NotifiqueMensagemTextoGrupoVisualizadaAsync(CodigoDe, CodigoAbs, CodigoInternoOrigem, DataVisualizacao))
                {
                    ObtenhaMapeador().AtualizeSyncMensagemVisualizada(CodigoAbs);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }
            finally
            {
                LockMsgVisualizada.Release();
            }
        }
        public List<MensagemGrupo> ObtenhaHistorico(long CodigoGrupo, int indexInicio, int count)
        {
            return ObtenhaMapeador().ObtenhaHistoricoDeMensagem(CodigoGrupo, indexInicio, count);
        }
        public int ObtenhaQtdeMsgGrupoNaoVisualizadas(long CodigoGrupo)
        {
            return ObtenhaMapeador().ObtenhaQtdeMsgGrupoNaoVisualizadas(CodigoGrupo);
        }
        /// <summary>
        /// Envia a mensagem para o servidor, atualiza o status no servidor para recebida, atualiza o status local
        /// e retorna o ID da mensagem no ABS
        /// </summary>
        private static readonly TimeSpan LockEnvioMsgTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockEnvioMsg = new SemaphoreSlim(initialCount: 1);
        /// <summary>
        /// Only one send runs at a time, across all instances. The message is flagged as sending
        /// while the hub call is in progress.
        /// </summary>
        public async Task<long> EnvieMensagemGrupoAsync(MensagemGrupo M)
        {
            long CodigoAbs = 0;
            bool LockObtido = false;
            try
            {
                //Lock
                LockObtido = await LockEnvioMsg.WaitAsync(LockEnvioMsgTimeout);
                if (!LockObtido)
                {
                    TrateErroEnvioMsgGrupo(M);
                    return CodigoAbs;
                }
                ObtenhaMapeador().AtualizeStatusEnvioMensagem(M.CodigoInterno, true);
                CodigoAbs = await SignalRCliente.EnvieMensagemTextoGrupoAsync(M);
                // A positive CodigoAbs means the server accepted the message. Zero, or an
                // exception, marks the message as an error, raises the error event and makes the
                // method return 0.
                if (CodigoAbs > 0)
                {
                    ObtenhaMapeador().AtualizeDataUltimaMensagem(M.CodigoGrupo, M.DataLocal);
                    ObtenhaMapeador().AtualizeMensagemEntregueServidor(M.CodigoInterno, CodigoAbs);
                    CentralDeEventos.LanceEventoMsgTxtGrupoEntregueSrv(M.CodigoInterno, CodigoAbs);
                    // Returning from here still runs finally, which releases the lock and clears
                    // the sending flag.
                    return CodigoAbs;
                }
                TrateErroEnvioMsgGrupo(M);
            }
            catch (Exception Ex)
            {
                TrateErroEnvioMsgGrupo(M);
                UtilExcessao.TrateExcessao(Ex);
            }
            finally
            {
                if (LockObtido)
                {
                    LockEnvioMsg.Release();
                }
                ObtenhaMapeador().AtualizeStatusEnvioMensagem(M.CodigoInterno, false);
            }
            return CodigoAbs;
        }
        private void TrateErroEnvioMsgGrupo(MensagemGrupo M)
        {
            ObtenhaMapeador().AtualizeErroEnvioMensagem(M.CodigoInterno);
            CentralDeEventos.LanceEventoErroEnvioMsgTxtGrupo(M.CodigoInterno);
        }
        /// <summary>
        /// Builds a list of the group's member codes, leaving out the logged-in user, each padded
        /// to 5 digits and separated by ';'. For example, members 12, 345 and 7 with user 12 logged
        /// in give "00345;00007". If the group has no other member, the result is "".
        /// </summary>
        public string ObtenhaUsersEnvio(long CodigoGrupo)
        {
            string Retorno = "";
            Usuario U = UtilAmbiente.UserLogado;
            List<Usuario> Users = ObtenhaMapeador().ObtenhaUsersDoGrupo(CodigoGrupo);
            foreach (Usuario User in Users)
            {
                if (!User.Codigo.Equals(U.Codigo))
                {
                    Retorno = Retorno + ";" + User.Codigo.ToString("00000");
                }
            }
            if (!string.IsNullOrEmpty(Retorno))
            {
                // Removes the leading ';' that the loop adds before every code.
                return Retorno.Substring(1);
            }
            return Retorno;
        }
        private static readonly TimeSpan LockSyncRecebidaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSyncRecebida = new SemaphoreSlim(initialCount: 1);
        /// <summary>
        /// Resends the delivery receipts the server never confirmed. The internal origin code is
        /// not kept, so 0 is sent in its place.
        /// </summary>
        public async Task SyncMsgRecebidasAssync()
        {
            if (!await LockSyncRecebida.WaitAsync(LockSyncRecebidaTimeout)) return;
            try
            {
                List<MensagemGrupo> Lista = ObtenhaMapeador().ObtenhaMensagensGrupoRecebidasNaoSync();
                foreach (MensagemGrupo M in Lista)
                {
                    await NotifiqueMensagemEntregueAsync(M.CodigoAbs, 0, Convert.ToInt32(M.CodigoDe), M.DataLocal);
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
        /// <summary>
        /// Resends viewed receipts using the viewed date already stored, not the current time.
        /// </summary>
        public async Task SyncVisualizadasAsync()
        {
            if (!await LockSyncVisualizada.WaitAsync(LockSyncVisualizadaTimeout)) return;
            try
            {
                List<MensagemGrupo> Lista = ObtenhaMapeador().ObtenhaMensagensVisualizadasNaoSync();
                foreach (MensagemGrupo M in Lista)
                {
                    await NotifiqueMensagemVisualizadaAssync(Convert.ToInt32(M.CodigoDe), M.CodigoAbs, 0, M.DataVisualizacao);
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
        private static readonly TimeSpan LockSyncStatusTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSyncStatus = new SemaphoreSlim(initialCount: 1);
        /// <summary>
        /// Resends the stored status changes that were never confirmed, one at a time, with their
        /// original dates.
        /// </summary>
        public async Task SyncStatusMsgsGrupoAssync()
        {
            if (!await LockSyncStatus.WaitAsync(LockSyncStatusTimeout)) return;
            try
            {
                List<StatusMsgGrp> Lista = ObtenhaMapeador().ObtenhaStatusMsgGrupoNaoSync();
                foreach (StatusMsgGrp S in Lista)
                {
                    await ProcesseStatusMsgGrupoAsync(S.Codigo, S.DataStatus);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex);
            }
            finally
            {
                LockSyncStatus.Release();
            }
        }
        /// <summary>
        /// The mapper is created once per service instance, on first use.
        /// </summary>
        private MapeadorDeMensagemGrupo ObtenhaMapeador()
        {
            if (Mapeador == null) { Mapeador = new MapeadorDeMensagemGrupo(); }
            return Mapeador;
        }

    }
}
