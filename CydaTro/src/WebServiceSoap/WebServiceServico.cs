/*
 * Keeps the local budget-service records in step with the SOAP web service. Download runs
 * TaskCarregueServicosAsync, then CarregueServicosFromServerNG, which merges the server list into
 * local storage. Upload runs SincronizeAssync, which sends unsynced local records one at a time
 * and then sends pending deletions. Each server call follows the same pattern: subscribe a
 * Completed handler that stores the outcome in locals and releases a semaphore created at zero,
 * start the Async call, then await the semaphore with a timeout and rethrow any captured
 * exception.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using FenraVex.Utilidades;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro.WebServiceSoap
{
    public class WebServiceServico
    {
        /// <summary>
        /// Upper bound on how long the save and download calls wait for their Completed event; the
        /// delete call passes its own five-minute wait instead.
        /// </summary>
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);
        static object LockDownload { get; set; } = new object();
        static object LockSync { get; set; } = new object();

        #region SincronizarServico
        /// <summary>
        /// Download entry point: errors are passed to UtilExcessao and the result is false, unless
        /// stopSeErro is true, in which case the exception is rethrown after being handled.
        /// </summary>
        public static async Task<bool> SincronizeAsync(bool stopSeErro = false)
        {
            try
            {
                return await TaskCarregueServicosAsync();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);

                if (stopSeErro)
                    throw;
            }

            return false;
        }

        /// <summary>
        /// Upload entry point: saves come before deletions, and each item is awaited in turn, so
        /// only one server call runs at a time. Per-item failures are handled inside
        /// SalveServicoAssync and ExcluaServicoAsync, so one bad record does not stop the rest;
        /// only errors from reading the local lists reach the catch here.
        /// </summary>
        public static async Task<bool> SincronizeAssync(bool stopSeErro = false)
        {
            try
            {
                List<CydaTro.Objetos.Servicos> listaSalvarServidor = ServicoDeProduto.Instancia.GetServicosNaoSincronizados();

                foreach (CydaTro.Objetos.Servicos serv in listaSalvarServidor)
                {
                    await SalveServicoAssync(serv);
                }

                List<CydaTro.Objetos.Servicos> Lista = ServicoDeProduto.Instancia.GetServicosExcluidosNaoSincronizados();

                foreach (Objetos.Servicos serv in Lista)
                {
                    await ExcluaServicoAsync(serv);
                }
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);

                if (stopSeErro)
                    throw;
            }

            return false;
        }

        /// <summary>
        /// Handles the failure and swallows it, so the loop in SincronizeAssync goes on with the
        /// next record; the bool result is dropped.
        /// </summary>
        private static async Task ExcluaServicoAsync(CydaTro.Objetos.Servicos servico)
        {
            try
            {
                await TaskExcluaServicoAsync(servico);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        /// <summary>
        /// Efetua a Exclusão de uma serviço no servidor.
        /// O Retorno da função diz se o serviço foi excluído com sucesso no servidor ou não
        /// </summary>
        private static async Task<bool> TaskExcluaServicoAsync(CydaTro.Objetos.Servicos servico)
        {
            // Starts at zero so WaitAsync blocks until the handler or the setup catch calls
            // Release.
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return false;
                }

                // Start time for the transaction timing sent to UtilNewRelic when the call
                // completes.
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.ExcluaServicoCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // The transaction name is the endpoint URI plus the event-args text,
                            // with the namespace prefix and the CompletedEventArgs suffix removed.
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime);

                            // The local record is removed only after the server reports the
                            // deletion without error, so a failed call leaves it in local storage.
                            ServicoDeProduto.Instancia.RemoverServicoOrcamento(servico.Codigointerno);

                            retornoWs = true;
                        }
                        else
                            exWs = NT.Error;
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                        UtilNewRelic.RecordException(ex);
                    }
                    finally
                    {
                        // Released in finally so the waiting method resumes whether the handler
                        // succeeded or threw.
                        semaforoWs.Release();
                    }
                };

                // Authentication is reloaded right before the call, and its key is passed as the
                // last argument.
                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync();
                var CodigoUsuario = UtilAmbiente.UserLogado.Codigo;

                WebService.ExcluaServicoAsync(UtilAmbiente.idApp, servico.Id, CodigoUsuario, chave);
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);

                // Setup failed before any Completed event could fire, so releasing here keeps the
                // wait from lasting the full timeout.
                semaforoWs.Release();
            }

            // The wait's own result is not checked: on timeout the method goes on with retornoWs
            // still false and exWs still null, and returns false.
            await semaforoWs.WaitAsync(TimeSpan.FromMinutes(5));

            // Errors captured in the handler or during setup are rethrown here, in the caller's
            // flow.
            if (exWs != null)
                throw exWs;

            return retornoWs;
        }

        /// <summary>
        /// Reloads the record first and skips it when it is already marked Sync, so a record synced
        /// after the list was read is not sent again.
        /// </summary>
        private static async Task SalveServicoAssync(Objetos.Servicos servico)
        {
            try
            {
                var servicoReload = servico.Reload();
                if (servicoReload.Sync)
                    return;

                await TaskSalveServico(servico);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        private static async Task<bool> TaskSalveServico(Objetos.Servicos servico)
        {
            var semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return false;
                }

                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.SalveEditeServicoCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // A response that arrives without a transport error can still carry
                            // errors in Erros; those make the method return false without
                            // throwing.
                            RetornoSalvaServico retorno = NT.Result;

                            if (retorno != null && (retorno.Erros == null || retorno.Erros.Count() == 0))
                            {
                                // Passes the Id the server returned, keyed by the local
                                // Codigointerno.
                                ServicoDeProduto.Instancia.AtualizeServicoSalvoServer(servico.Codigointerno, retorno.Id);
                                retornoWs = true;
                            }
                            else
                                retornoWs = false;
                        }
                        else
                            exWs = NT.Error;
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

                // Maps the local record to the wire type; Preco is a double locally and is
                // converted to decimal here, so 12.5 becomes 12.5m.
                var servicoApp = new ServicoOrcamentoApp()
                {
                    Id = servico.Id,
                    Ativo = servico.Ativo,
                    Excluido = servico.Excluido,
                    Preco = Convert.ToDecimal(servico.Preco),
                    Titulo = servico.Titulo,
                    Descricao = servico.Descricao
                };

                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync();
                var CodigoUsuario = UtilAmbiente.UserLogado.Codigo;

                WebService.SalveEditeServicoAsync(UtilAmbiente.idApp, servicoApp, CodigoUsuario, chave);
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);

                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }



        /// <summary>
        /// Efetua o Download de todos os serviços do servidor sem usar o FastServices.
        /// Retorno da função diz se a operação de download funcionou ou não.
        /// </summary>
        public static async Task<bool> TaskCarregueServicosAsync()
        {
            // The environment's synced-services update runs only when the download succeeded.
            var integrado = await CarregueServicosFromServerNG();

            if (integrado)
            {
                ServicoDeAmbiente.ObtenhaServico().AtualizeServicosOrcamentoSincronizados();
            }

            return integrado;
        }

        public static async Task<bool> CarregueServicosFromServerNG()
        {
            var semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                Velnevia_WebServiceSoapClient WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return false;
                }

                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.ObtenhaServicoOrcamentoAppCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            // Snapshot of the local records taken before the inserts below; it is
                            // compared against the server ids afterwards.
                            var listaLocal = ServicoDeProduto.Instancia.GetServicos();

                            // Each server record is written with Sync = true, since it mirrors the
                            // server's state.
                            foreach (var servico in NT.Result)
                                ServicoDeProduto.Instancia.InserirServicoOrcamento(new Objetos.Servicos()
                                {
                                    Id = servico.Id,
                                    Titulo = servico.Titulo,
                                    Preco = (double)servico.Preco,
                                    Ativo = servico.Ativo,
                                    Excluido = servico.Excluido,
                                    Sync = true
                                });

                            // Example: with local ids {1, 2, 3} and server ids {2, 3, 4}, records
                            // 2, 3 and 4 are written from the server. Local 1 is not in the set,
                            // so it is marked inactive and excluded and written back.
                            var idsNTResult = NT.Result.Select(x => x.Id).ToHashSet();

                            //Removendo registros que não existem no NT.Result
                            foreach (var servico in listaLocal.Where(s => !idsNTResult.Contains(s.Id)).ToList())
                            {
                                servico.Ativo = false;
                                servico.Excluido = true;

                                ServicoDeProduto.Instancia.InserirServicoOrcamento(servico);
                            }

                            retornoWs = true;
                        }
                        else
                            exWs = NT.Error;
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync();

                WebService.ObtenhaServicoOrcamentoAppAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, chave);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }

        #endregion
    }
}
