/*
 * Downloads tasks and payment forms from the SOAP service into local storage, and sends tag
 * changes and check-ins to it. Each server call follows one pattern: subscribe a handler to the
 * client's Completed event, start the Async call, then await a SemaphoreSlim created with count
 * zero, which the handler or the outer catch releases once. The handler stores either a result or
 * an exception in locals, and the caller rethrows that exception after the wait. Tag and check-in
 * operations have three layers: a void wrapper that discards the task, an Assync method that
 * serialises callers through a static lock and only logs errors unless StopSeErro is set, and a
 * Task method that performs the request. Successful calls record their timing with
 * UtilNewRelic.GravaTransacao.
 */
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Velnevia_WebService;
using CydaTro.Servicos;
using CydaTro.SignalR;
using CydaTro.Utilidades;
using FenraVex.Utilidades;
using static Enumeradores;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Objetos.Fatura;
using CydaTro.Objetos.Produtos;

namespace CydaTro.WebServiceSoap
{
    public partial class WebServiceTarefa
    {

        #region [ Métodos Públicos ]

        /// <summary>
        /// Fetches the tasks of one batch operation, starting after O.UltimoID, and converts each
        /// TarefaApp to a Tarefa. Afterwards it stores the CodigoTarefa of the last returned task
        /// as the operation's new last ID, so the next call for the same operation continues from
        /// there. Returns an empty list without contacting the server when no SOAP client is
        /// available. Rethrows any error raised by the request.
        /// </summary>
        public static async Task<List<Tarefa>> ObtenhaTarefasByOperacaoEmLote(OperacaoEmLote O)
        {
            // Starts at zero, so WaitAsync blocks until the completion handler or the catch below
            // calls Release exactly once.
            SemaphoreSlim semaforoWs = new(0);
            // Stays an empty list unless the call completes without error and without being
            // cancelled.
            List<Tarefa> retornoWs = new();
            Exception exWs = null;
            try
            {
                // The client is created before the handler is attached, and the handler closes
                // over it to read the endpoint for the timing record.
                var WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return new List<Tarefa>();
                }
                // Unix time in milliseconds, taken before the request starts, so the recorded
                // transaction covers the whole round trip.
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.ObtenhaTarefasByAlteracaoLoteCompleted += (s, NT) =>
                 {
                     try
                     {
                         // A cancelled call with no Error leaves exWs null, so the method returns
                         // the still-empty list instead of throwing.
                         if (!NT.Cancelled && NT.Error == null)
                         {
                             // The transaction name is the endpoint URI plus the event-args type
                             // name with its namespace and the CompletedEventArgs suffix removed,
                             // e.g. ".../ObtenhaTarefasByAlteracaoLote".
                             UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
                             List<Tarefa> L = new();
                             foreach (TarefaApp tarefaApp in NT.Result)
                             {
                                 L.Add(TarefaAppToTarefa(tarefaApp));
                             }
                             retornoWs = L;
                         }
                         else
                         {
                             exWs = NT.Error;
                         }
                     }
                     catch (Exception ex)
                     {
                         exWs = ex;
                     }
                     finally
                     {
                         // Releasing in finally means the waiter wakes even when converting a
                         // result throws, so that case does not wait out the timeout.
                         semaforoWs.Release();
                     }
                 };
                WebService.ObtenhaTarefasByAlteracaoLoteAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, O.CodigoAlteracao, O.UltimoID);
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);
                UtilExcessao.TrateExcessao(ex, false);
                // If starting the call throws, no Completed event will follow, so the signal is
                // released here to let the wait return at once with exWs set.
                semaforoWs.Release();
            }
            // The wait has a timeout; if the completion event does not fire in time the call
            // fails instead of returning an empty list.
            if (!await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS))
            {
                throw new TimeoutException();
            }
            if (exWs != null)
            {
                throw exWs;
            }
            // The last element in server order is used. For a batch whose codes run 301..350 the
            // value is 350; an empty batch gives 0 and leaves the stored ID unchanged.
            long ultimoIdTarefa = retornoWs.Count > 0 ? retornoWs[retornoWs.Count - 1].CodigoTarefa : 0;
            if (ultimoIdTarefa > 0)
            {
                ServicoDeOperacaoEmLote.Instancia.AtualizeUltimoIDOpLote(O.Codigo, ultimoIdTarefa);
            }
            return retornoWs;
        }

        /// <summary>
        /// Pages through every task newer than the stored last ID, converting each batch and saving
        /// it locally, and stops when the server returns an empty batch. Only after that empty
        /// batch does it flag that all past tasks have been received. Errors are handled through
        /// UtilExcessao rather than thrown, and the returned value is false on every path.
        /// </summary>
        public static async Task<bool> CarregueTodasTarefasAsync()
        {
            try
            {
                // Incremented once per downloaded task across all batches.
                bool temTarefas = true;
                int count = 0;
                while (temTarefas)
                {
                    // The starting ID is read again on every pass of the loop, so each request
                    // continues from whatever UltimoIDTarefaFromServer holds at that moment.
                    List<TarefaApp> tarefas = await ObtenhaTarefasByLote(UtilAmbiente.Ambiente.UltimoIDTarefaFromServer);
                    // ObtenhaTarefasByLote returns null when no client is available and throws on
                    // a timeout, so neither ends the loop as if there were no more tasks.
                    if (tarefas == null)
                    {
                        return false;
                    }

                    // The parameters for a whole batch are collected first and then saved together
                    // in a single SalveTarefasFromServerAsync call.
                    List<ParametrosSalveTarefaFromServer> parametrosSalvaTarefas = new();

                    foreach (TarefaApp tarefa in tarefas)
                    {

                        count++;

                        // Each nested server collection (quotes, equipment, products, services,
                        // extra costs, invoices) is converted to its local type before the task
                        // itself.
                        List<OrcamentoFull> Orcamentos = ServicoDeProduto.Instancia.OrcamentoSoapToFull(tarefa.Orcamentos);
                        List<EquipamentoFull> Equipamento = ServicoDeEquipamento.Instancia.EquipamentoSoapToFull(tarefa.Equipamentos);
                        List<ProdutoAssociadoTarefa> tarefaProdutos = ProdutosAppToProdutos(tarefa.TarefaProdutos.ToList());
                        List<ServicoAssociadoTarefa> tarefaServicos = ServicosAppToServicos(tarefa.TarefaServicos.ToList());
                        List<CustoAdicionalAssociadoTarefa> tarefaCustosAdicionais = CustosAdicionaisAppToCustosAdicionais(tarefa.TarefaCustosAdicionais.ToList());
                        List<FaturaFull> faturas = ServicoDeFatura.Instancia.FaturasAppToFaturas(tarefa.Faturas.ToList());

                        // The checklist-answer conversion runs on the thread pool but is awaited,
                        // so tasks are still processed one at a time in server order.
                        List<Resposta> retRep = await Task.Run(() => RespostaAppToResposta(tarefa, tarefa.RespostasChecklist));

                        parametrosSalvaTarefas.Add(new ParametrosSalveTarefaFromServer(
                            TarefaAppToTarefa(tarefa),
                            tarefa.Relato,
                            tarefa.Assinatura64,
                            tarefa.NomeAssinatura,
                            tarefa.DocAssinatura,
                            retRep,
                            AnexoAppToAnexo(tarefa, tarefa.Anexos),
                            TagTarefaAppToTagTarefa(tarefa.Tags),
                            Orcamentos,
                            Equipamento,
                            PausaTarefaAppToPausa(tarefa.Pausas),
                            tarefaProdutos,
                            tarefaServicos,
                            tarefaCustosAdicionais,
                            faturas
                        ));
                    }
                    await ServicoDeTarefa.ObtenhaServico().SalveTarefasFromServerAsync(parametrosSalvaTarefas);
                    // The server code of the last task in the batch is saved as the new high-water
                    // mark. For codes 101..150 this stores 150; an empty batch stores nothing.
                    long ultimoIDTarefa = tarefas.Count > 0 ? tarefas[tarefas.Count - 1].Codigo : 0;
                    if (ultimoIDTarefa > 0)
                    {
                        ServicoDeTarefa.ObtenhaServico().AtualizeUltimoIDAbsTarefa(ultimoIDTarefa);
                    }
                    // An empty batch is the only normal exit from the loop. A null batch returns
                    // early, and an exception jumps to the catch; neither sets the flag below.
                    temTarefas = (tarefas.Count > 0);
                }
                // Reached only after an empty batch has been returned, i.e. after every page has
                // been downloaded and saved.
                ServicoDeAmbiente.ObtenhaServico().AtualizeTodasTarefasDoPassadoRecebidas();

            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }

        #endregion

        #region [ Métodos Privados ]

        /// <summary>
        /// Asks the server how many tasks newer than UltimoIDTarefaFromServer are waiting to be
        /// downloaded. Returns 0 when no client is available.
        /// </summary>
        private static async Task<long> ObtenhaQuantidadeTarefasParaDownload()
        {
            SemaphoreSlim semaforoWs = new(0);
            long retornoWs = 0;
            Exception exWs = null;
            try
            {
                var WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return retornoWs;
                }
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.ObtenhaQtdeTarefasParaDownloadCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            retornoWs = NT.Result;
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilNewRelic.RecordException(ex);
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };
                WebService.ObtenhaQtdeTarefasParaDownloadAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, UtilAmbiente.Ambiente.UltimoIDTarefaFromServer);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }
            // The result of this wait is not checked. After a timeout the method returns retornoWs
            // as it stands, which is 0 if the handler has not run yet.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }

        /// <summary>
        /// Fetches one page of raw TarefaApp objects that follow UltimoIDTarefa, refreshing the
        /// authentication token first. A null result means no client was available; an empty list
        /// means the server had no further tasks.
        /// </summary>
        private static async Task<List<TarefaApp>> ObtenhaTarefasByLote(long UltimoIDTarefa)
        {
            SemaphoreSlim semaforoWs = new(0);
            List<TarefaApp> retornoWs = new();
            Exception exWs = null;
            try
            {
                var WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return null;
                }
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.ObtenhaTarefasByLoteCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // The results are copied into a new list that replaces retornoWs only
                            // after every element has been added.
                            List<TarefaApp> L = new();
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            foreach (TarefaApp tarefaApp in NT.Result)
                            {
                                L.Add(tarefaApp);
                            }
                            retornoWs = L;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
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
                // The handler is already attached before this await, and the request starts only
                // once the token has been obtained. If obtaining the token throws, the catch below
                // releases the signal.
                string token = await UtilAmbiente.RecarregarAutenticacaoAsync();
                WebService.ObtenhaTarefasByLoteAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, UltimoIDTarefa, token);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                UtilNewRelic.RecordException(ex);
                exWs = ex;
                semaforoWs.Release();
            }
            if (!await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS))
            {
                throw new TimeoutException();
            }
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }

        /// <summary>
        /// Downloads the payment forms and, if every form was saved locally, records the
        /// payment-form sync in the environment service. Errors are handled here and not rethrown.
        /// </summary>
        public static async Task CarregueFormasPagamentoAsync()
        {
            try
            {
                if (await ObtenhaFormasPagamento())
                {
                    ServicoDeAmbiente.ObtenhaServico().AtualizeFormasPagamentoSync();
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Calls the server for all payment forms and saves each one locally through
        /// SalveFormaPagamentoFatura inside the completion handler. Returns true only when the
        /// whole result was saved.
        /// </summary>
        private static async Task<bool> ObtenhaFormasPagamento()
        {
            SemaphoreSlim semaforoWs = new(0);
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
                WebService.ObtenhaFormasPagamentoCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
                            // Each server record maps to a FormaPagamento, with
                            // QuantidadeMaxParcelas becoming NumeroMaxParcela. If a save throws
                            // part way, the earlier forms stay saved, but exWs is set and the
                            // method throws.
                            foreach (FormaPagamentoApp formasPagamentoWS in NT.Result)
                            {
                                ServicoDeFatura.Instancia.SalveFormaPagamentoFatura(new FormaPagamento
                                {
                                    Id = formasPagamentoWS.Id,
                                    Ativo = formasPagamentoWS.Ativo,
                                    Descricao = formasPagamentoWS.Descricao,
                                    NumeroMaxParcela = formasPagamentoWS.QuantidadeMaxParcelas,
                                    Removido = formasPagamentoWS.Removido
                                });
                            }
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
                // The token is refreshed for every request, after the handler is attached and
                // before the call starts.
                string token = await UtilAmbiente.RecarregarAutenticacaoAsync();
                WebService.ObtenhaFormasPagamentoAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, token);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }

        /// <summary>
        /// Starts the arrival-date update and discards its task. The caller cannot await it or
        /// observe its exceptions.
        /// </summary>
        public static void AtualizeDataChegada(Tarefa T, Gps Posicao = null)
        {
            _ = AtualizeDataChegadaAssync(T, Posicao);
        }

        /// <summary>
        /// Starts the departure-date update and discards its task, just as the arrival wrapper
        /// does.
        /// </summary>
        public static void AtualizeDataSaida(Tarefa T, Gps PosicaoSaida = null)
        {
            _ = AtualizeDataSaidaAssync(T, PosicaoSaida);
        }

        #endregion

        #region [ <public> <static> AddTagTarefa ]

        /// <summary>
        /// Fire-and-forget entry point. With StopSeErro left false, any failure is only passed to
        /// UtilExcessao.
        /// </summary>
        public static void AddTagTarefa(AssociacaoTagTarefa Tag)
        {
            _ = AddTagTarefaAssync(Tag);
        }

        /// <summary>
        /// With StopSeErro true, an error is still logged but is then rethrown after the lock has
        /// been released, so callers can stop a sequence of syncs.
        /// </summary>
        private static async Task AddTagTarefaAssync(AssociacaoTagTarefa Tag, bool StopSeErro = false)
        {
            Exception _ex = null;
            bool lockObtido = false;
            try
            {
                // LockSyncTag serialises tag additions so that one request runs at a time; after
                // a timeout the request fails and the lock is not released.
                lockObtido = await LockSyncTag.WaitAsync(LockSyncTagTimeout);
                if (!lockObtido) throw new TimeoutException();
                await TaskAddTagTarefaAssync(Tag);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro) _ex = ex;
            }
            finally
            {
                // Releases the lock only when it was actually acquired. Releasing after a failed
                // wait would raise the count and let two requests run at once.
                if (lockObtido)
                    LockSyncTag.Release();
            }
            if (_ex != null) throw _ex;
        }

        /// <summary>
        /// Sends one tag association to the server and, when it succeeds, marks the tag as synced
        /// locally. Returns false without calling the server when no client exists or when the task
        /// still has no server code.
        /// </summary>
        private static async Task<bool> TaskAddTagTarefaAssync(AssociacaoTagTarefa Tag)
        {
            SemaphoreSlim semaforoWs = new(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                var WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return false;
                }
                // A zero CodigoTarefa means the tag was created before its task had a server code.
                // That code is looked up through the local internal code.
                if (Tag.CodigoTarefa == 0)
                {
                    Tarefa T = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(Tag.CodigoInternoTarefa);
                    if (T != null && T.CodigoTarefa != 0)
                    {
                        // Writes the server code onto the stored tag as well as onto the Tag
                        // object. For example, a tag with internal task 7 whose task now has
                        // CodigoTarefa 5012 is updated to 5012, and the request below sends 5012.
                        ServicoDeTarefa.ObtenhaServico().AtualizeCodigoTarefaTag(T.CodigoTarefa, Tag.CodigoTag, T.CodigoInterno);
                        Tag.CodigoTarefa = T.CodigoTarefa;
                    }
                    else
                    {
                        // The task is missing or not yet on the server, so nothing is sent and the
                        // tag stays unsynced for a later attempt.
                        return retornoWs;
                    }
                }
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.AddTagTarefaCompleted += (s, e) =>
                 {
                     try
                     {
                         if (!e.Cancelled && e.Error == null)
                         {
                             UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + e.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
                             ServicoDeTarefa.ObtenhaServico().AtualizeTagTarefaSyncServer(Tag.CodigoTarefa, Tag.CodigoTag);
                             retornoWs = true;
                         }
                         else
                         {
                             exWs = e.Error;
                         }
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
                // The request sends Tag.CodigoTarefa, which carries the server code after the
                // fix-up above.
                WebService.AddTagTarefaAsync(UtilAmbiente.idApp, Tag.CodigoUser, Tag.CodigoTarefa, Tag.CodigoTag, UtilData.DateToDateApi(Tag.Data));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }
            // The wait result is ignored, so after a timeout the method returns false unless the
            // handler has already set its values.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }
        #endregion

        #region [ <public> <static> DelTagTarefa ]

        /// <summary>
        /// Fire-and-forget entry point for removing a tag. Failures are only logged.
        /// </summary>
        public static void DeleteTag(AssociacaoTagTarefa Tag)
        {
            _ = DeleteTagAssync(Tag);
        }

        /// <summary>
        /// Serialises tag deletions through LockDelTag, which is separate from the lock for
        /// additions, so an add and a delete can run at the same time.
        /// </summary>
        private static async Task DeleteTagAssync(AssociacaoTagTarefa Tag, bool StopSeErro = false)
        {
            Exception _ex = null;
            bool lockObtido = false;
            try
            {
                lockObtido = await LockDelTag.WaitAsync(LockDelTagTimeout);
                if (!lockObtido) throw new TimeoutException();
                await DeleteTagAssyncTask(Tag);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro) _ex = ex;
            }
            finally
            {
                if (lockObtido)
                    LockDelTag.Release();
            }
            if (_ex != null) throw _ex;
        }

        /// <summary>
        /// Removes the tag on the server and, only when that succeeds, deletes the local
        /// association. After a failure the local tag is kept.
        /// </summary>
        private static async Task<bool> DeleteTagAssyncTask(AssociacaoTagTarefa Tag)
        {
            SemaphoreSlim semaforoWs = new(0);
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
                WebService.DeleteTagTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
                            // The local delete is keyed by the internal task code, while the
                            // server request uses Tag.CodigoTarefa. No fix-up for a zero server
                            // code is made on this path.
                            ServicoDeTarefa.ObtenhaServico().DeleteTagTarefa(Tag.CodigoInternoTarefa, Tag.CodigoTag, false);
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
                WebService.DeleteTagTarefaAsync(UtilAmbiente.idApp, Tag.CodigoTarefa, Tag.CodigoTag);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }

        #endregion

        #region [ SalveCheckIn ]

        /// <summary>
        /// Fire-and-forget entry point for sending a check-in. Errors are only logged.
        /// </summary>
        public static void SalveCheckIn(Tarefa T, Gps PosicaoDoCheckin = null)
        {
            _ = SalveCheckInAssync(T, PosicaoDoCheckin);
        }

        /// <summary>
        /// Marks the task as syncing its check-in, sends it under LockCheckin, and clears the mark
        /// once done. When the lock times out, neither the mark nor the clear happens.
        /// </summary>
        public static async Task SalveCheckInAssync(Tarefa T, Gps PosicaoDoCheckin = null, bool StopSeErro = false)
        {
            Exception _ex = null;
            bool lockObtido = false;
            try
            {
                lockObtido = await LockCheckin.WaitAsync(LockCheckinTimeout);
                if (!lockObtido) throw new TimeoutException();
                // Set after the lock is acquired and before the request, so the local state shows
                // a check-in in progress for the whole call.
                ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(T.CodigoInterno, SyncTarefa.CheckIn);
                await TaskSalveCheckInAssync(T, PosicaoDoCheckin);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro) _ex = ex;
            }
            finally
            {
                if (lockObtido)
                {
                    LockCheckin.Release();
                    // Cleared whenever the lock was held, whether the request succeeded or failed.
                    ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(T.CodigoInterno, SyncTarefa.CheckIn, false);
                }
            }
            if (_ex != null) throw _ex;
        }

        /// <summary>
        /// Sends the check-in with optional GPS data. It returns true once the server answers, even
        /// when the task was rescheduled.
        /// </summary>
        public static async Task<bool> TaskSalveCheckInAssync(Tarefa T, Gps PosicaoDoCheckin = null)
        {
            SemaphoreSlim semaforoWs = new(0);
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
                WebService.SalveStatusTarefaCompleted += (s, NT) =>
                 {
                     try
                     {
                         if (!NT.Cancelled && NT.Error == null)
                         {
                             RetCadStatusTarefa X = NT.Result;
                             UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);

                             // When the server reports the task as rescheduled, the check-in is
                             // not marked as saved locally and no SignalR notification is sent.
                             if (!X.TarefaReagendada)
                             {
                                 ServicoDeTarefa.ObtenhaServico().AtualizeCheckInSalvoServidor(T.CodigoInterno);
                                 if (T.NotificaSignalR)
                                 {
                                     SignalRCliente.NotifiqueCheckin(T.CodigoTarefa, T.DataCheckin);
                                 }
                             }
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
                // Without a position all location fields are sent as zero or empty, and Log_Data
                // tells the server that no location was logged.
                double latitude = 0;
                double longitude = 0;
                int Log_Precisao = 0;
                int Log_NivelBateria = 0;
                int Log_Provider = 0;
                string Log_Operadora = "";
                bool Log_Data = PosicaoDoCheckin != null;
                if (Log_Data)
                {
                    latitude = PosicaoDoCheckin.Latitude;
                    longitude = PosicaoDoCheckin.Longitude;
                    Log_Precisao = Convert.ToInt32(PosicaoDoCheckin.Precisao);
                    Log_NivelBateria = PosicaoDoCheckin.NivelBateria;
                    Log_Provider = PosicaoDoCheckin.ProviderInt;
                    Log_Operadora = PosicaoDoCheckin.Operadora;
                    // The distance is computed only when none is stored yet, so an existing
                    // nonzero value is sent unchanged. Convert.ToInt32 rounds to the nearest
                    // integer, with ties going to the even number.
                    if (T.DistanciaLocalCheckIn == 0)
                    {
                        T.DistanciaLocalCheckIn = Convert.ToInt32(UtilGps.DistanciaEntre(latitude, longitude, T.Latitude, T.Longitude));
                    }
                }
                WebService.SalveStatusTarefaAsync(UtilAmbiente.idApp, T.CodigoTarefa, 2, UtilData.DateToDateApi(T.DataCheckin), Log_Data, latitude, longitude, Log_Precisao, Log_NivelBateria, Log_Provider, false, Log_Operadora, T.OperacaoGpsCheckIn, T.FezCheckInManual, T.DistanciaLocalCheckIn, UtilData.DateToDateApi(T.DataDaTarefa));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }
            // As in the other Task methods, a timeout falls through and returns false unless the
            // handler has already run.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }

        #endregion

        #region [ SalveCheckOut ]

        /// <summary>
        /// Fire-and-forget entry point for sending a check-out. Errors are only logged.
        /// </summary>
        public static void SalveCheckOut(Tarefa T, Gps PosicaoDoCheckout = null)
        {
            _ = SalveCheckoutAssync(T, PosicaoDoCheckout);
        }

        /// <summary>
        /// Does the same as the check-in path, but uses LockCheckOut and the CheckOut sync state,
        /// which is cleared in finally only if the lock was obtained.
        /// </summary>
        public static async Task SalveCheckoutAssync(Tarefa T, Gps PosicaoDoCheckout = null, bool StopSeErro = false)
        {
            Exception _ex = null;
            bool lockObtido = false;
            try
            {
                lockObtido = await LockCheckOut.WaitAsync(LockCheckOutTimeout);
                if (!lockObtido) throw new TimeoutException();
                ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(T.CodigoInterno, SyncTarefa.CheckOut);
                await TaskSalveCheckoutAssync(T, PosicaoDoCheckout);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro) _ex = ex;
            }
            finally
            {
                if (lockObtido)
                {
                    LockCheckOut.Release();
                    ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(T.CodigoInterno, SyncTarefa.CheckOut, false);
                }
            }
            if (_ex != null) throw _ex;
        }

        #endregion
    }
}
