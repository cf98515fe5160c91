/*
 * Pulls new group chat messages from the web service for each group held locally and hands each
 * message, with its delivered and viewed statuses, to the group message service. SincronizeAssync
 * runs under a static one-slot semaphore, so only one pass runs at a time. For each group, the
 * highest absolute message code stored locally is sent along with the request. Sincronize starts
 * the same pass without awaiting it, and any error is reported through UtilExcessao rather than
 * propagated.
 */
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro.WebserviceRest
{
    public class WebServiceChatGrupo
    {
        public static async Task SincronizeAssync()
        {
            bool lockObtido = false;
            try
            {
                // The wait gives up after one minute without throwing; the sync is then skipped
                // and the semaphore is only released when it was obtained.
                lockObtido = await LockSync.WaitAsync(LockSyncTimeout);
                if (!lockObtido)
                {
                    return;
                }
                List<Grupo> lstMeusGrupos = ServicoDeGrupo.ObtenhaServico().ObtenhaGrupos(0, int.MaxValue, "");
                // Groups are handled one after another, and each server call is awaited before the
                // next group starts. An exception in any group ends the whole pass through the
                // catch below.
                foreach (Grupo Grupo in lstMeusGrupos)
                {
                    long UltimoCodigoAbsMsg = ServicoDeMensagemGrupo.ObtenhaServico().ObtenhaUltimoIDAbs(Grupo.Codigo);
                    // A group with no stored message (code 0 or less) is not requested at all.
                    if (UltimoCodigoAbsMsg > 0)
                    {
                        await SincronizeByGrupoAsync(Grupo.Codigo, UltimoCodigoAbsMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                if (lockObtido)
                {
                    LockSync.Release();
                }
            }
        }
        public static void Sincronize()
        {
            // The task is discarded, so the caller returns before the sync ends. Exceptions are
            // already caught inside SincronizeAssync.
            _ = SincronizeAssync();
        }
        static readonly TimeSpan LockSyncTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// An initial count of 1 makes this a mutex shared by every call in the process. It is
        /// separate from the private chat lock.
        /// </summary>
        static readonly SemaphoreSlim LockSync = new SemaphoreSlim(1);
        private static async Task SincronizeByGrupoAsync(long CodigoGrupo, long UltimoCodigoAbsMsg)
        {
            UtilWs util = UtilWs.ObtenhaUtil();
            string CMD = "sincronizemensagensgrupo";
            ParamWsChatGrupo param = new ParamWsChatGrupo
            {
                CodigoGrupo = CodigoGrupo,
                CodigoMaiorQue = UltimoCodigoAbsMsg
            };
            // CodigoMaiorQue carries the last local absolute code, so the request is bounded by
            // what is already stored.
            List<MsgGrpApp> lstMsgsDoServidor = await util.InvokeAsync<List<MsgGrpApp>>(CMD, param);
            MensagemGrupo MsgLocal;
            foreach (MsgGrpApp MsgDoServidor in lstMsgsDoServidor)
            {
                // Reception times are set to UtilData.Now() while the sender's DataLocal is kept.
                // The message is flagged as the user's own when the logged-in user's code equals
                // CodigoDe.
                MsgLocal = new MensagemGrupo(MsgDoServidor.Codigo, MsgDoServidor.CodigoDe, MsgDoServidor.CodigoGrupo, MsgDoServidor.Tipo,
                    UtilData.Now(), MsgDoServidor.DataLocal, UtilData.Now(), UtilData.Now(),
                    DateTime.MinValue, true, false, false, UtilAmbiente.UserLogado.Codigo == MsgDoServidor.CodigoDe, MsgDoServidor.Mensagem, MsgDoServidor.Mensagem64, MsgDoServidor.UsersEnvio);
                ServicoDeMensagemGrupo.ObtenhaServico().TrateNovaMensagemRecebida(MsgLocal, false, 0);
                foreach (StatusMsgGrpApp msgStatusApp in MsgDoServidor.TodosStatus)
                {
                    // Only status 3 (delivered handler) and status 4 (viewed handler) are applied,
                    // and other values are ignored. The last argument passed is the negation of
                    // the server's Processado flag.
                    switch (msgStatusApp.Status)
                    {
                        case 3:
                            ServicoDeMensagemGrupo.ObtenhaServico().TrateMensagemGrupoEntregueNoDestino(msgStatusApp.Codigo, Convert.ToInt32(msgStatusApp.CodigoUsuario), msgStatusApp.CodigoMensagem, 0, !msgStatusApp.Processado);
                            break;
                        case 4:
                            ServicoDeMensagemGrupo.ObtenhaServico().TrateMensagemDeGrupoVisualizada(msgStatusApp.Codigo, Convert.ToInt32(msgStatusApp.CodigoUsuario), msgStatusApp.CodigoMensagem, 0, !msgStatusApp.Processado);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
