/*
 * Uploads tracking audit records that have not yet been sent. Sincronize starts SincronizeAssync
 * without awaiting it. That method takes a single-slot semaphore, waiting at most one minute, so
 * an overlapping run gives up rather than running in parallel. It then sends each unsent record in
 * order through SalveAuditoriaAsync. That method builds the request from the record and the
 * logged-in user and marks the record saved on success.
 */
using CydaTro.Objetos;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CydaTro.WebserviceRest
{
    public class WebServiceAuditoriaRastreio
    {
        private static readonly TimeSpan LockSyncTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSync = new SemaphoreSlim(1);

        public static void Sincronize() => SincronizeAssync();

        private static async Task SincronizeAssync()
        {
            bool LockObtido = false;
            try
            {
                LockObtido = await LockSync.WaitAsync(LockSyncTimeout);
                if (!LockObtido)
                    return;
                List<AuditoriaRastreio> As = ServicoDeAuditoriaRastreio.ObtenhaServico().ObtenhaAuditoriasNaoEnviadas();
                foreach (var item in As)
                {
                    // SalveAuditoriaAsync either returns true or rethrows. A failed upload
                    // therefore ends the loop through the catch below rather than through this
                    // break, and the remaining records stay unsent.
                    if (!await SalveAuditoriaAsync(item))
                        break;
                }
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
            finally
            {
                // Releases only when the wait succeeded, so a run that timed out does not free the
                // slot held by another run.
                if (LockObtido)
                    LockSync.Release();
            }
        }

        public static async Task<Boolean> SalveAuditoriaAsync(AuditoriaRastreio A)
        {
            try
            {
                ParamWsAuditoriaRastreio P = new ParamWsAuditoriaRastreio()
                {
                    AppKey = "YOUR_APP_KEY",
                    CodigoUsuario = UtilAmbiente.UserLogado.Codigo,
                    Data = UtilData.DateToDateApi(A.Data),
                    ForcaSinal = A.ForcaSinalGsm,
                    IntervaloConfigurado = A.IntervaloConfigurado,
                    IntervaloUtilizado = A.IntervaloUtilizado,
                    NomeRedeDados = A.NomeRedeDados,
                    Precisao = A.Precisao,
                    Sucesso = A.Sucesso,
                    Validacao = A.Validacao
                };

                await UtilWs.ObtenhaUtil().InvokeAsync("salveauditoriarastreio", P);
                ServicoDeAuditoriaRastreio.ObtenhaServico().AtualizeAuditoriaSalvaServidor(A.Codigo);
                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
                throw;
            }
        }
    }
}
