/*
 * Sends GPS positions that haven't been sent yet to the web service, one at a time in list order,
 * then pushes the latest known position over SignalR. A one-slot semaphore keeps at most one sync
 * running, and a caller that waits more than a minute simply returns.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using CydaTro.SignalR;

namespace CydaTro.WebserviceRest
{
    public class WebServiceGps
    {
        private static readonly TimeSpan LockSyncTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSync = new SemaphoreSlim(1);

        /// <summary>
        /// Starts the sync without awaiting it, so the caller can't observe when it ends or whether
        /// it worked.
        /// </summary>
        public static void Sincronize()
        {
            SincronizeAssync();
        }

        public static async Task SincronizeAssync()
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockSync.WaitAsync(LockSyncTimeout);
                if (!lockObtido)
                {
                    return;
                }

                // Nothing is sent while no user is logged in, and finally still releases the lock.
                if (!UtilAmbiente.Logado)
                {
                    return;
                }

                List<Gps> GpsNaoEnviado = ServicoDeGps.ObtenhaServico().ObtenhaTodasPosicoesNaoEnviadas();

                foreach (var Gps in GpsNaoEnviado)
                {
                    // Stops at the first failed send, leaving that position and later ones unsent
                    // and skipping the notification. For example, with five pending and the third
                    // failing, only the first two are marked sent.
                    if (!await SendGpsServerAsync(Gps))
                    {
                        return;
                    }
                }

                // Notifies only when this run had at least one pending position, all of them were
                // sent, and a last position exists.
                if (GpsNaoEnviado.Count > 0 && UtilGps.UltimaPosicao != null)
                {
                    SignalRCliente.NotifiqueNovaPosicao(UtilGps.UltimaPosicao);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
            finally
            {
                if (lockObtido)
                {
                    LockSync.Release();
                }
            }
        }

        /// <summary>
        /// Returns false instead of throwing, and the error isn't passed to UtilExcessao. The
        /// position is marked saved only after the server call returns.
        /// </summary>
        public static async Task<bool> SendGpsServerAsync(Gps G)
        {
            try
            {
                await UtilWs.ObtenhaUtil().InvokeAsync("salveposicao", G.ToParamWsGps());

                ServicoDeGps.ObtenhaServico().AtualizePosicaoSalvaServer(G.CodigoInterno);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
