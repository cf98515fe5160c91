/*
 * Downloads the logged-in user's groups from the SOAP service and stores each group with its
 * member list locally. DescarreGrupos logs any failure and reports false, while TaskDescarreGrupos
 * turns the event-based SOAP completion into an awaitable result with a semaphore released by the
 * callback or by the catch block.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Servicos;
using FenraVex.Utilidades;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace CydaTro.WebServiceSoap
{
    public class WebServiceGrupo
    {
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Exceptions are logged and swallowed, so callers only see true or false.
        /// </summary>
        public static async Task<bool> DescarreGrupos()
        {
            try
            {
                return await TaskDescarreGrupos();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }

            return false;
        }

        private static async Task<bool> TaskDescarreGrupos()
        {
            // Starts at 0 so the wait blocks until the completion handler or the catch block
            // releases it.
            System.Threading.SemaphoreSlim semaforoWs = new System.Threading.SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap();
                if (WebService == null)
                    return false;

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.ObtenhaGruposDoUsuarioCompleted += (object s, ObtenhaGruposDoUsuarioCompletedEventArgs NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {

                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            // Each group is saved as it is read. If SalveGrupo throws partway
                            // through, earlier groups stay saved and AtualizeGruposSincronizados
                            // is not reached.
                            foreach (var item in NT.Result)
                            {
                                List<UsuarioGrupo> Membros = new List<UsuarioGrupo>();

                                Grupo g = new Grupo(item.Codigo, item.Nome, item.Foto64);

                                foreach (int UsuarioCodigo in item.Membros)
                                {
                                    // Member codes arrive as int and are widened to long for
                                    // UsuarioGrupo.
                                    Membros.Add(new UsuarioGrupo(item.Codigo, (long)UsuarioCodigo));
                                }

                                ServicoDeGrupo.ObtenhaServico().SalveGrupo(g, Membros);
                            }


                            ServicoDeAmbiente.ObtenhaServico().AtualizeGruposSincronizados();

                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                        UtilNewRelic.RecordException(ex);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                WebService.ObtenhaGruposDoUsuarioAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }

            // Waits at most one minute. On timeout exWs is null and retornoWs is still false, so
            // false is returned without an exception.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
    }
}
