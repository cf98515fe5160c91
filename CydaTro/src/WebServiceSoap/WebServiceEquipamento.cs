/*
 * Uploads unsent equipment, equipment movements and movement reversals to the SOAP web service,
 * and pages equipment categories and equipment down from it into local storage. Every server call
 * follows one pattern: get a client from UtilWs.GetSoap, attach a completion handler that writes
 * local state and releases a SemaphoreSlim that starts at zero, start the event-based call, then
 * wait up to TIME_OUT_SEMAFOROS_WS and rethrow any error the handler captured. LockDownload
 * serializes downloads and LockRollBack serializes reversal uploads. Each request carries the app
 * id and the logged-in user's code from UtilAmbiente.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FenraVex.Utilidades;
using CydaTro.Servicos;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Velnevia_WebService;
using static Enumeradores;


namespace CydaTro.WebServiceSoap
{
    public class WebServiceEquipamento
    {
        /// <summary>
        /// Longest wait for a completion handler's Release; when it elapses the method goes on with
        /// whatever retornoWs and exWs hold at that moment, which is normally false and null.
        /// </summary>
        static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);

        #region Sincronize
        /// <summary>
        /// Enviar equipamento e histórico do equipamento
        /// </summary>
        /// <returns></returns>
        public static async Task<Boolean> SincronizeAsync(Boolean stopSeErro = false)
        {

            // The order is fixed: equipment first, then movements, then reversals; each group is
            // read from local storage by its own "not sent" query.
            try
            {
                UtilNewRelic.RecordBreadCrumb("SincronizeAsyncEquipamento");

                //Envia equipamento
                foreach (var E in ServicoDeEquipamento.Instancia.GetEquipamentosNaoEnviados())
                {
                    // SalveEquipamentoAsync logs its own errors and does not rethrow, so one
                    // failing item does not stop the loop.
                    await SalveEquipamentoAsync(E);
                }

                //Envia movimentacao
                foreach (var Movimentacao in ServicoDeEquipamento.Instancia.GetMovimentacoesNaoEnviadas())
                {
                    // Only the movement upload receives stopSeErro; with it true, the first failed
                    // movement ends the whole sync through the catch below.
                    await SalveMovimentacaoDeEquipamentoAsync(Movimentacao, stopSeErro);
                }

                //Envia Rollback Equipamentos
                foreach (var R in ServicoDeEquipamento.Instancia.GetRollBacksEquipamentosNaoEnviados())
                {
                    // Reversal uploads also log their errors internally, so they never reach the
                    // catch below.
                    await SalveRollBackMovEquipamentoServerAsync(R);
                }

                // True means all three loops ran to the end, not that every item reached the
                // server.
                return true;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);

                // With stopSeErro the exception is logged and rethrown to the caller instead of
                // the method returning false.
                if (stopSeErro) throw;
            }

            return false;
        }

        #endregion

        #region DoServidor

        /// <summary>
        /// Initial count 1 lets only one equipment download run at a time; a second caller waits up
        /// to LockDownloadTimeout.
        /// </summary>
        static SemaphoreSlim LockDownload = new SemaphoreSlim(1);
        static TimeSpan LockDownloadTimeout = TimeSpan.FromMinutes(1);

        public static async Task<Boolean> CarregueEquipamentosAsync(TimeSpan? T = null, Boolean atualizeEquipamentos = false)
        {
            Boolean lockObtido = false;
            try
            {
                // When the timed wait elapses, the download is skipped and the lock is not
                // released by this call.
                lockObtido = await LockDownload.WaitAsync(LockDownloadTimeout);
                if (!lockObtido) return false;

                // Categories are loaded before equipment, and an exception from either skips the
                // environment update and the end-of-download event.
                await CarregueCategoriasFromServer(T);

                await CarregueEquipamentosFromServer(T, atualizeEquipamentos);

                /*Atualiza o ambiente*/
                ServicoDeAmbiente.ObtenhaServico().AtualizeEquipamentosSincronizados();

                // Listeners are told that the equipment download finished only after both
                // downloads and the environment update succeed.
                CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadEquipamentos);

                return true;
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
            }
            finally
            {
                if (lockObtido) LockDownload.Release();
            }
            return false;
        }

        /// <summary>
        /// Busca as categorias
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static async Task<Boolean> CarregueCategoriasFromServer(TimeSpan? timeout)
        {

            Velnevia_WebServiceSoapClient WebService;

            // Start time in Unix milliseconds, passed to GravaTransacao so the completed call can
            // be timed.
            var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            /*Controle da thread bloqueada */
            var semaforoWs = new SemaphoreSlim(0);

            /*Controle das variaveis locais*/
            Boolean retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap(timeout);

                // Without a client the method returns false at once, before anything waits on the
                // semaphore.
                if (WebService == null) return false;

                WebService.GetCategoriasDoEquipamentoCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // The transaction name is the endpoint URL plus the event-args type
                            // name with its namespace and "CompletedEventArgs" suffix removed;
                            // with the default object ToString this turns
                            // GetCategoriasDoEquipamentoCompletedEventArgs into
                            // ".../GetCategoriasDoEquipamento".
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);
                            foreach (var Item in NT.Result)
                            {

                                // Each returned category is stored one at a time; only Codigo and
                                // Descricao are copied.
                                ServicoDeEquipamento.Instancia.SalveCategoria(new EquipamentoCategoria
                                {
                                    Codigo = Item.Codigo,
                                    Descricao = Item.Descricao
                                });
                            }

                            retornoWs = true;
                        }
                        else
                        { exWs = NT.Error; }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex; UtilNewRelic.RecordException(ex);
                    }
                    finally
                    {
                        // Release sits in finally so the waiting caller wakes on success, on a
                        // server error and on a local exception alike.
                        semaforoWs.Release();
                    }
                };

                WebService.GetCategoriasDoEquipamentoAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex; UtilNewRelic.RecordException(ex);
                // Releasing here when starting the call throws keeps the wait below from running
                // for the full timeout.
                semaforoWs.Release();
            }

            // The wait's boolean result is ignored; after a timeout the handler may still run
            // later and write to local storage.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null) { throw exWs; }

            return retornoWs;

        }

        private static async Task CarregueEquipamentosFromServer(TimeSpan? timeout, Boolean atualizeEquipamentos = false)
        {
            // Pages through the server list: each call sends the last code stored so far and asks
            // for the next page, and the loop stops when a page comes back empty, fails or times
            // out. Example: a page whose last item has Codigo 120 stores 120, the next iteration
            // reads it back and sends 120, and an empty reply ends the loop.
            Boolean itsMore = true;

            while (itsMore)
            {
                var UltimoID = UtilAmbiente.Ambiente.UltimoIDEquipamentoFromServer;

                itsMore = await CarregueEquipamentosAsync(timeout, UltimoID, atualizeEquipamentos);
            }

            // The synced-equipment environment update also runs here, after the last page, before
            // the caller runs it again.
            ServicoDeAmbiente.ObtenhaServico().AtualizeEquipamentosSincronizados();
        }

        private static async Task<Boolean> CarregueEquipamentosAsync(TimeSpan? Timeout, Int64 UltimoIDApp, Boolean atualizeEquipamentos = false)
        {

            Velnevia_WebServiceSoapClient WebService;

            var servico = ServicoDeEquipamento.Instancia;

            var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            /*Controle da thread bloqueada */
            var semaforoWs = new SemaphoreSlim(0);

            /*Controle das variaveis locais*/
            Boolean retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap(Timeout);

                if (WebService == null) return false;

                WebService.GetListaDeEquipamentosCompleted += (s, NT) =>
                  {
                      try
                      {
                          if (!NT.Cancelled && NT.Error == null)
                          {
                              UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                              var EquipamentosReturn = NT.Result;

                              // Stays 0 for an empty page, so the stored cursor is left unchanged.
                              int UltId = 0;

                              List<EquipamentoFull> equipamentos = new List<EquipamentoFull>();
                              foreach (var Item in EquipamentosReturn)
                                  equipamentos.Add(servico.EquipamentoSoapToFull(Item));

                              // atualizeEquipamentos picks AtualizeEquipamentos over
                              // SalveEquipamentos for the converted page; both get the whole page
                              // at once.
                              if (atualizeEquipamentos)
                                  servico.AtualizeEquipamentos(equipamentos);
                              else
                                  servico.SalveEquipamentos(equipamentos);

                              /* Array, pegar o último */
                              UltId = EquipamentosReturn.Length > 0 ? EquipamentosReturn[EquipamentosReturn.Length - 1].Codigo : 0;

                              /*Atualiza o ambiente*/
                              if (UltId > 0) { ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIdAbsEquipamentoFromServer(UltId); }

                              /* Baixar mais equipamentos caso a lista vier com algum item*/
                              retornoWs = (EquipamentosReturn.Length > 0);
                          }
                          else
                          { exWs = NT.Error; }
                      }
                      catch (Exception ex)
                      {
                          exWs = ex; UtilNewRelic.RecordException(ex);
                      }
                      finally
                      {
                          semaforoWs.Release();
                      }
                  };

                WebService.GetListaDeEquipamentosAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, UltimoIDApp);
            }
            catch (Exception ex)
            {
                exWs = ex; UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null) { throw exWs; }

            return retornoWs;
        }

        #endregion

        #region SalveMovimentacao

        /// <summary>
        /// Skips movements without a positive task and equipment code. The one-argument call binds
        /// to the Task&lt;Boolean&gt; overload, because that overload needs no default argument,
        /// and it is not awaited, so this method returns as soon as the request is started.
        /// </summary>
        public static void SalveMovimentacaoDeEquipamento(EquipamentoMovimentacao E)
        {
            if (E.CodigoTarefa > 0 && E.CodigoEquipamento > 0)
                SalveMovimentacaoDeEquipamentoAsync(E);
        }

        /// <summary>
        /// Wrapper used by SincronizeAsync: it logs failures and rethrows them only when stopSeErro
        /// is true.
        /// </summary>
        private static async Task SalveMovimentacaoDeEquipamentoAsync(EquipamentoMovimentacao E, Boolean stopSeErro = false)
        {
            try
            {
                // With one argument this binds to the Task<Boolean> overload, so the method does
                // not call itself.
                if (E.CodigoTarefa > 0 && E.CodigoEquipamento > 0)
                    await SalveMovimentacaoDeEquipamentoAsync(E);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                if (stopSeErro) throw;
            }
        }

        private static async Task<Boolean> SalveMovimentacaoDeEquipamentoAsync(EquipamentoMovimentacao E)
        {
            Velnevia_WebServiceSoapClient WebService;

            var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            var semaforoWs = new SemaphoreSlim(0);

            Boolean retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();

                if (WebService == null) return false;

                WebService.SalveMovimentacaoDeEquipamentoCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            /*Chama metodo local*/
                            ServicoDeEquipamento.Instancia.AtualizeMovimentacaoSync(E.CodigoApp);

                            retornoWs = true;
                        }
                        else
                        { exWs = NT.Error; }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex; UtilNewRelic.RecordException(ex);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                // The date goes as the preformatted DataStr; the completion handler above is
                // attached before this call starts.
                WebService.SalveMovimentacaoDeEquipamentoAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, E.CodigoEquipamento, E.CodigoCliente, E.CodigoUsuario, E.CodigoTarefa, E.DataStr);
            }
            catch (Exception ex)
            {
                exWs = ex; UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null) { throw exWs; }

            return retornoWs;
        }

        #endregion

        #region SalveEquipamento
        /// <summary>
        /// Salva as informações do equipamento no servidor
        /// </summary>
        /// <returns></returns>
        public static async Task SalveEquipamentoAsync(Equipamento equipamento)
        {
            try
            {
                var eqp = ServicoDeEquipamento.Instancia.GetEquipamento(equipamento.CodigoApp);
                // A stored record already flagged Sync is not sent again.
                if (eqp.Sync) return;

                /*Faz o upload e atualiza no banco caso não tenha*/
                await UploadFotoEquipamentoAsync(equipamento);
                // The photo upload may store a new URL through AtualizeUrlEquipamento, so the
                // object is replaced by Reload's result before its fields are sent.
                equipamento = equipamento.Reload();

                /*Atualiza os dados*/
                await TaskSalvaEquipamento(equipamento);
            }
            catch (Exception e)
            { UtilExcessao.TrateExcessao(e, false); }
        }

        private static async Task<Boolean> TaskSalvaEquipamento(Equipamento equipamento)
        {
            Velnevia_WebServiceSoapClient WebService;

            var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            var semaforoWs = new SemaphoreSlim(0);

            Boolean retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();

                if (WebService == null) return false;

                WebService.SalveEquipamentoCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, (NT.Result));

                            var retorno = NT.Result;

                            if (retorno != null)
                            {
                                var servico = ServicoDeEquipamento.Instancia;

                                // The server's Codigo and Identificador are written back onto the
                                // local record found by CodigoApp.
                                servico.AtualizeEquipamentoSalvoServer(equipamento.CodigoApp, retorno.Codigo, retorno.Identificador);

                                retornoWs = true;
                            }
                            else
                            {
                                // A null result is not treated as an error: nothing is written
                                // locally and the method returns false.
                                retornoWs = false;
                            }
                        }
                        else
                        { exWs = NT.Error; }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex; UtilNewRelic.RecordException(ex);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                // The linked entity's code goes into one of two slots by Vinculo. Colaborador and
                // OutroColaborador fill CodigoUsuario, and Cliente fills CodigoCliente. Example:
                // Cliente with entity 57 sends user 0 and client 57; any other Vinculo sends 0 for
                // both.
                Int64 CodigoUsuario = (equipamento.Vinculo == Enumeradores.VinculoEquipamento.Colaborador) ? equipamento.CodigoEntidadeVinculado : 0;
                if (CodigoUsuario == 0) CodigoUsuario = (equipamento.Vinculo == Enumeradores.VinculoEquipamento.OutroColaborador) ? equipamento.CodigoEntidadeVinculado : 0;
                Int64 CodigoCliente = (equipamento.Vinculo == Enumeradores.VinculoEquipamento.Cliente) ? equipamento.CodigoEntidadeVinculado : 0;
                // Warranty dates are formatted with DateToDateApi only when present; missing ones
                // go as null.
                String GarantiaInicio = (equipamento.GarantiaInicio.HasValue) ? UtilData.DateToDateApi(equipamento.GarantiaInicio.Value) : null;
                String GarantiaFim = (equipamento.GarantiaFim.HasValue) ? UtilData.DateToDateApi(equipamento.GarantiaFim.Value) : null;

                WebService.SalveEquipamentoAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, equipamento.Codigo, equipamento.Nome, equipamento.Identificador, equipamento.UrlImagem, CodigoUsuario, CodigoCliente, equipamento.Descricao, equipamento.CodigoCategoria, GarantiaInicio, GarantiaFim);
            }
            catch (Exception ex)
            {
                exWs = ex; UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null) { throw exWs; }

            return retornoWs;
        }

        #endregion

        #region Upload De Foto
        private static async Task<String> UploadFotoEquipamentoAsync(Equipamento equipamento)
        {
            // An image that already has a URL is not uploaded again, and its URL is returned
            // unchanged.
            if (!string.IsNullOrEmpty(equipamento?.UrlImagem)) { return equipamento.UrlImagem; }
            var stream = await equipamento?.FotoStreamAsync();
            if (stream != null)
            {
                // The photo stream goes to S3 under AnexoPara.Equipamento with a ".png" extension,
                // and the returned URL is stored on the local record.
                string urlImagem = await UtilAwsS3.UploadFileAsync(stream, Enumeradores.AnexoPara.Equipamento, ".png");
                ServicoDeEquipamento.Instancia.AtualizeUrlEquipamento(equipamento.CodigoApp, urlImagem);
                return urlImagem;
            }
            // With no photo stream, nothing is uploaded or stored and an empty string is returned.
            return String.Empty;
        }

        #endregion

        #region SalveRollBackMovEquipamentoServer
        public static void SalveRollBackMovEquipamentoServer(EquipamentoRollBackMov rollback)
        {
            // The task is not awaited; the call only starts the reversal upload.
            SalveRollBackMovEquipamentoServerAsync(rollback);
        }

        /// <summary>
        /// Initial count 1 sends one reversal at a time, so two callers cannot submit the same
        /// record together.
        /// </summary>
        static SemaphoreSlim LockRollBack = new SemaphoreSlim(1);
        static TimeSpan LockRollBackTimeout = TimeSpan.FromMinutes(1);

        public static async Task SalveRollBackMovEquipamentoServerAsync(EquipamentoRollBackMov rollback)
        {
            // After the timed wait expires the reversal is skipped; otherwise the finally block always calls Release.
            if (!await LockRollBack.WaitAsync(LockRollBackTimeout)) return;

            try
            {
                var RollBackAtual = ServicoDeEquipamento.Instancia.GetRollBackMovEquipamento(rollback.CodigoApp);

                // A reversal no longer in local storage, for example one deleted after an earlier
                // successful send, is skipped.
                if (RollBackAtual == null) return;

                await TaskSalveRollBackMovEquipamentoServerAsync(rollback);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                return;
            }
            finally
            {
                LockRollBack.Release();
            }
        }

        private static async Task<Boolean> TaskSalveRollBackMovEquipamentoServerAsync(EquipamentoRollBackMov rollback)
        {
            Velnevia_WebServiceSoapClient WebService;

            var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            var semaforoWs = new SemaphoreSlim(0);

            Boolean retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();

                if (WebService == null) return false;

                WebService.GereRollBackMovimentacaoCancelamentoCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            // A reversal the server accepted is deleted locally, and the check
                            // before the send then skips any repeat.
                            ServicoDeEquipamento.Instancia.DelRollBackMovEquipamento(rollback.CodigoApp);

                            retornoWs = true;
                        }
                        else
                        { exWs = NT.Error; }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex; UtilNewRelic.RecordException(ex);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                // RollBackApenasTarefa is passed to the server together with the equipment and
                // task codes.
                WebService.GereRollBackMovimentacaoCancelamentoAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, rollback.CodigoEquipamento, rollback.CodigoTarefa, rollback.RollBackApenasTarefa);
            }
            catch (Exception ex)
            {
                exWs = ex; UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null) { throw exWs; }

            return retornoWs;
        }
        #endregion
    }
}
