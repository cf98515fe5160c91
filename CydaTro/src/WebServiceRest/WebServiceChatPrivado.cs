/*
 * Fetches new private chat messages from the web service for each contact of the logged-in user
 * and stores them through the private message service. A static one-slot semaphore keeps to one
 * pass at a time. For each contact, the highest absolute code stored for that conversation is sent
 * with the request. Sincronize starts the pass without awaiting it, and errors go to UtilExcessao.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;

namespace CydaTro.WebserviceRest
{
    public class WebServiceChatPrivado
    {
        public static async Task SincronizeAssync()
        {
            bool lockObtido = false;
            try
            {
                // The one-minute wait returns false on timeout; in that case this sync is skipped
                // and the semaphore is not released.
                lockObtido = await LockSync.WaitAsync(LockSyncTimeout);
                if (!lockObtido)
                {
                    return;
                }

                List<Usuario> lstMeusContatos = ServicoDeUsuario.ObtenhaServico().ObtenhaListaDeContatos(0, int.MaxValue, "", false);
                foreach (Usuario user in lstMeusContatos)
                {
                    // The last code is looked up for the pair of logged-in user and contact. A
                    // pair with no stored message (0 or less) is skipped.
                    long UltimoCodigoAbsMsg = ServicoDeMensagemPrivada.ObtenhaServico().ObtenhaUltimoIDAbs(UtilAmbiente.UserLogado.Codigo, user.Codigo);
                    if (UltimoCodigoAbsMsg > 0)
                    {
                        await SincronizeByUserAsync(user.Codigo, UltimoCodigoAbsMsg);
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
            // Fire-and-forget: failures are already handled inside SincronizeAssync.
            _ = SincronizeAssync();
        }
        static readonly TimeSpan LockSyncTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Separate from the group chat lock, so a private sync and a group sync can overlap.
        /// </summary>
        static readonly SemaphoreSlim LockSync = new SemaphoreSlim(1);
        private static async Task SincronizeByUserAsync(long CodigoUserPara, long UltimoIDAbs)
        {
            UtilWs util = UtilWs.ObtenhaUtil();
            string CMD = "sincronizemensagensPvt";
            ParamWsChatPvt param = new ParamWsChatPvt
            {
                CodigoPara = CodigoUserPara,
                CodigoMaiorQue = UltimoIDAbs
            };
            // Each server message is converted by ToMensagemPrivada and handed over one at a time;
            // no status list is processed here.
            List<MsgPvtApp> lstMsgPvts = await util.InvokeAsync<List<MsgPvtApp>>(CMD, param);
            foreach (MsgPvtApp MsgPvt in lstMsgPvts)
            {
                ServicoDeMensagemPrivada.ObtenhaServico().TrateNovaMensagemRecebida(MsgPvt.ToMensagemPrivada(), false, 0);
            }
        }
    }
}
