/*
 * Uploads app audit records that have not yet been sent. SincronizeAsync walks the unsent list in
 * order and stops at the first record that SalveAuditoriaAppAsync fails to save, leaving that
 * record and the rest for a later run. A save also fails when the lock wait times out. Each save
 * runs under a single-slot semaphore, so only one upload runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using Xamarin.Forms;

namespace CydaTro.WebserviceRest
{
    public class WebServiceAuditoriaApp
    {
        private static readonly TimeSpan LockSaveTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Single-slot semaphore, so one upload runs at a time; a waiter gives up after one minute.
        /// </summary>
        private static readonly SemaphoreSlim LockSave = new SemaphoreSlim(1);

        public static async Task SincronizeAsync()
        {
            try
            {
                List<Objetos.AuditoriaApp> A = ServicoDeAuditoriaApp.ObtenhaServico().ObtenhaAuditoriasNaoEnviadas();
                foreach (var item in A)
                {
                    if (!await SalveAuditoriaAppAsync(item))
                        break;
                }
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
        }
        
        public static async Task<Boolean> SalveAuditoriaAppAsync(Objetos.AuditoriaApp A)
        {
            bool lockTaken = false;
            try
            {
                // This lock wait sits inside the try; the finally releases the lock only when it
                // was actually taken.
                lockTaken = await LockSave.WaitAsync(LockSaveTimeout);
                if (!lockTaken)
                    return false;
                // The record is marked as saved only after the server call returns. If the call
                // throws, the catch passes the error on and the method returns false.
                await UtilWs.ObtenhaUtil().InvokeAsync("salveauditoriaapp", A.ToParamWsAuditoriaApp());
                ServicoDeAuditoriaApp.ObtenhaServico().AtualizeAuditoriaSalvaNoServidor(A.Codigo);
                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
            finally
            {
                if (lockTaken)
                    LockSave.Release();
            }

            return false;
        }
    }
}
