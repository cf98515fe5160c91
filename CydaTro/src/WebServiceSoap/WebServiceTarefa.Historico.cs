/*
 * Turns the event-based SOAP proxy from UtilWs.GetSoap into awaitable methods that fetch tasks and
 * task history, reschedule tasks and send task pauses. Most methods share one shape: attach a
 * handler to the proxy's Completed event, start the Async call, then wait on a SemaphoreSlim(0).
 * The handler stores a result or an exception in captured locals and releases the semaphore in its
 * finally block, and the caller then rethrows that exception or returns the result. Fetched
 * history goes through SoapToHistoricoTarefa and SoapTarefaToHistorico into HistoricoTarefa
 * records that hold the task as JSON, while ObtenhaTarefaPorCodigo saves each fetched task locally
 * through ServicoDeTarefa. Rescheduling completes a TaskCompletionSource instead, and pause sends
 * go one at a time through LockPausa before TaskPauseContinueTask makes the call.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.SignalR;
using CydaTro.Utilidades;
using CydaTro.WebServiceSoap;
using FenraVex.Utilidades;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Enumeradores;

namespace CydaTro.WebServiceSoap
{
    public partial class WebServiceTarefa
    {

        /// <summary>
        /// Fetches the task with this server code, saves each returned TarefaApp locally and
        /// returns the tasks as reloaded from the local store. A cancelled or failed call leaves
        /// the list empty and raises no exception, because this handler stores no exception for
        /// those cases. Only exceptions from starting the call or from converting and saving are
        /// rethrown.
        /// </summary>
        public async static Task<List<Tarefa>> ObtenhaTarefaPorCodigo(long codigoTarefa)
        {
            // Starts at zero, so the WaitAsync below blocks until the handler or the outer catch
            // releases it.
            var semaforoWs = new SemaphoreSlim(0);
            var retornoWs = new List<Tarefa>();
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap(null, true);

                if (WebService == null)
                {
                    // With no proxy available, the method returns an empty list without calling
                    // the server.
                    return new List<Tarefa>();
                }

                // The handler is async, so its finally block, and with it the release, runs only
                // after every task has been converted, saved and reloaded. The caller's wait
                // therefore covers the local persistence too, up to TIME_OUT_SEMAFOROS_WS.
                WebService.ObtenhaTarefasPorFiltroCodigoCompleted += (async (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {

                            // A null result is treated as an empty array, so the loop adds nothing
                            // and the method returns an empty list.
                            var tasks = NT.Result != null ? NT.Result : new TarefaApp[0];

                            foreach (var tarefa in tasks)
                            {

                                // Budgets and equipment are converted by the product and equipment
                                // services. Products, services and additional costs are converted
                                // by this class's own converters, and all of them are passed to
                                // the single save call below.
                                var orcamentos = Servicos.ServicoDeProduto.Instancia.OrcamentoSoapToFull(tarefa.Orcamentos);
                                var equipamentos = Servicos.ServicoDeEquipamento.Instancia.EquipamentoSoapToFull(tarefa.Equipamentos);

                                // Each ToList runs on a SOAP array, so a null array throws here.
                                // The catch below stores that exception, and the waiting caller
                                // rethrows it.
                                var tarefaProdutos = ProdutosAppToProdutos(tarefa.TarefaProdutos.ToList());
                                var tarefaServicos = ServicosAppToServicos(tarefa.TarefaServicos.ToList());
                                var tarefaCustosAdicionais = CustosAdicionaisAppToCustosAdicionais(tarefa.TarefaCustosAdicionais.ToList());

                                // converter repostas em paralelo para evitar travamento de thread da UI
                                var respostas = await Task.Run(() =>
                                {
                                    return RespostaAppToResposta(tarefa, tarefa.RespostasChecklist);
                                });
                                // Saves the converted task with its report, signature, checklist
                                // answers, attachments, tags, budgets, equipment, pauses,
                                // products, services and additional costs. The call is awaited, so
                                // the lookup on the next lines reads the saved state.
                                await ServicoDeTarefa.ObtenhaServico().SalveTarefasFromServerAsync(TarefaAppToTarefa(tarefa),
                                                                                              tarefa.Relato, tarefa.Assinatura64,
                                                                                             tarefa.NomeAssinatura,
                                                                                             tarefa.DocAssinatura,
                                                                                              respostas,
                                                                                              AnexoAppToAnexo(tarefa, tarefa.Anexos),
                                                                                              TagTarefaAppToTagTarefa(tarefa.Tags),
                                                                                              orcamentos,
                                                                                              equipamentos,
                                                                                              PausaTarefaAppToPausa(tarefa.Pausas),
                                                                                              tarefaProdutos,
                                                                                              tarefaServicos,
                                                                                              tarefaCustosAdicionais);

                                // obtém objeto relacional
                                var tarAtualizada = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(tarefa.Codigo);
                                // The list receives the local Tarefa looked up by the server code
                                // after saving, not the converted SOAP object.
                                retornoWs.Add(tarAtualizada);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // Tasks already added stay in retornoWs but are not returned, because the
                        // caller throws this exception instead.
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                });
                WebService.ObtenhaTarefasPorFiltroCodigoAsync(UtilAmbiente.idApp,
                                                                   codigoTarefa,
                                                                   UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                // Covers failures in GetSoap, in attaching the handler or in starting the call.
                // Releasing here lets the wait below end at once instead of running until the
                // timeout.
                exWs = ex;
                semaforoWs.Release();
            }

            // The bool from WaitAsync is ignored. If the timeout elapses first, the method goes on
            // with whatever the handler has stored so far, which here can be an empty or partly
            // filled list.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                // Rethrows the stored exception object to the caller.
                throw exWs;
            }

            return retornoWs;
        }


        /// <summary>
        /// Obtem os registros do histórico de um cliente.
        /// </summary>
        /// <param name="CodigoCliente">Código do cliente</param>
        /// <param name="CodigoEquipamento">Código do equipamento a ser filtrado</param>
        /// <returns>Retorna o total de registros</returns> 
        private async static Task<long> ObtenhaQtdeHistoricoParaDownload(long CodigoCliente, long CodigoEquipamento)
        {
            // Same wait pattern as above. The count stays 0 if the wait times out before the
            // handler runs.
            var semaforoWs = new SemaphoreSlim(0);
            var retornoWs = (long)0;
            Exception exWs = null;

            try
            {

                // The proxy gets a 30-second timeout, against 900 seconds for the history
                // downloads below.
                var WebService = UtilWs.GetSoap(TimeSpan.FromSeconds(30));

                if (WebService == null)
                {
                    // An unavailable proxy is reported as a count of 0, not as an error.
                    return 0;
                }

                // Taken before the call starts, so the transaction recorded in the handler spans
                // from here to completion.
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.ObtenhaQtdeTarefasHistoricoToDownloadCompleted += ((s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // The transaction name is the endpoint URI plus the event-args type
                            // name, with its namespace prefix and the CompletedEventArgs suffix
                            // removed. For example,
                            // ObtenhaQtdeTarefasHistoricoToDownloadCompletedEventArgs becomes
                            // .../ObtenhaQtdeTarefasHistoricoToDownload. NT.Result is passed as
                            // the last argument.
                            UtilNewRelic.GravaTransacao($"{WebService.Endpoint.Address.Uri.AbsoluteUri}/{NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", "")}", startTime, 0, 0, NT.Result);

                            retornoWs = NT.Result;
                        }
                        else
                        {
                            // A cancelled call also lands here, with a null Error, so exWs stays
                            // null and the method returns 0 without throwing.
                            exWs = NT.Error;
                        }



                    }
                    catch (Exception ex)
                    {
                        // Failures inside the handler are sent to UtilNewRelic, while failures
                        // before the call is sent go to UtilExcessao in the outer catch.
                        UtilNewRelic.RecordException(ex);
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                });

                // The last history ID stored locally for this client and equipment is sent as the
                // start point of the range. The current date, converted by UtilData.DateToDateApi,
                // is sent as its end.
                var startSyncTime = ServicoDeTarefa.ObtenhaServico().ObtenhaUltimoIDHistoricoTarefa(CodigoCliente, CodigoEquipamento);
                WebService.ObtenhaQtdeTarefasHistoricoToDownloadAsync(UtilAmbiente.idApp,
                                                                      CodigoCliente,
                                                                      UtilAmbiente.UserLogado.Codigo,
                                                                      startSyncTime,
                                                                      UtilData.DateToDateApi(UtilData.Now()),
                                                                      CodigoEquipamento);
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
        /// Obtem os registros do histórico de um cliente.
        /// </summary>
        /// <param name="CodigoCliente">Código do cliente</param>
        /// <param name="CodigoEquipamento">Código do equipamento a ser filtrado</param>
        /// <param name="UltimoID">Código interno externo a partir do qual deverão ser baixado os registros</param>
        /// <returns>Retorna a lista de histórico de tarefas</returns> 
        private async static Task<List<HistoricoTarefa>> ObtenhaHistoricoDeTarefasByCliente(long CodigoCliente, long CodigoEquipamento, long UltimoID)
        {
            // Same wait pattern. A timeout returns the empty list created on the next line.
            var semaforoWs = new SemaphoreSlim(0);
            var retornoWs = new List<HistoricoTarefa>();
            Exception exWs = null;

            try
            {

                // Uses a 900-second proxy timeout, the longest in this class, for the history
                // download.
                var WebService = UtilWs.GetSoap(TimeSpan.FromSeconds(900));

                if (WebService == null)
                {
                    // Unlike the count method, which returns 0, an unavailable proxy gives null
                    // here. Callers therefore see null, an empty list or a filled list.
                    return null;
                }

                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.ObtenhaHistoricoDeTarefasClienteCompleted += ((s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao($"{WebService.Endpoint.Address.Uri.AbsoluteUri}/{NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", "")}", startTime, 0, 0, NT.Result);

                            // Every record is stamped with the requested equipment code rather
                            // than one read from the task. A null result array throws inside
                            // SoapToHistoricoTarefa and is caught below as the call's exception.
                            var lista = SoapToHistoricoTarefa(NT.Result, CodigoEquipamento);
                            retornoWs = lista;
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
                });
                // UltimoID is sent as the start point and the current date as the end, matching
                // the range used by the count request.
                WebService.ObtenhaHistoricoDeTarefasClienteAsync(UtilAmbiente.idApp,
                                                                     CodigoCliente,
                                                                     UtilAmbiente.UserLogado.Codigo,
                                                                     UltimoID,
                                                                     UtilData.DateToDateApi(UtilData.Now()),
                                                                     CodigoEquipamento);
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
        /// Obtem o histórico de uma tarefa específica.
        /// </summary>
        /// <param name="CodigoCliente">Código do cliente</param>
        /// <param name="CodigoEquipamento">Código do equipamento a ser filtrado</param>
        /// <param name="CodigoTarefa">Código da tarefa</param>
        /// <returns>Retorna a lista de histórico de tarefas</returns> 
        private async static Task<HistoricoTarefa> ObtenhaHistoricoDeTarefaByCodigoTarefa(long CodigoCliente, long CodigoEquipamento, long CodigoTarefa)
        {
            var semaforoWs = new SemaphoreSlim(0);
            // Starts as an empty HistoricoTarefa, not null. A timeout therefore returns an object
            // with default values, while an unavailable proxy returns null.
            var retornoWs = new HistoricoTarefa();
            Exception exWs = null;

            try
            {

                var WebService = UtilWs.GetSoap(TimeSpan.FromSeconds(900));

                if (WebService == null)
                {
                    return null;
                }

                // Unlike the other history calls, this handler records no transaction and sends no
                // exception to UtilNewRelic.
                WebService.ObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompleted += ((s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // Maps the single SOAP task with the same converter used for the
                            // lists, stamping the requested equipment code.
                            var objService = SoapTarefaToHistorico(NT.Result, CodigoEquipamento);
                            retornoWs = objService;
                        }
                        else
                        {
                            // A cancelled call has a null Error, so it ends up returning the empty
                            // HistoricoTarefa without throwing.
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
                });
                WebService.ObtenhaHistoricoDeTarefaClienteByCodigoTarefaAsync(UtilAmbiente.idApp,
                                                                             CodigoCliente,
                                                                             UtilAmbiente.UserLogado.Codigo,
                                                                             CodigoTarefa,
                                                                             CodigoEquipamento);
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
        /// Obtem o histórico de tarefas do APP
        /// </summary>
        /// <param name="Filtro">Filtro de pesquisa</param>
        /// <param name="OutrasAgendas">Se deve trazer as tarefas de outras agendas</param>
        /// <returns>Retorna a lista de histórico de tarefas</returns> 
        public async static Task<List<HistoricoTarefa>> GetTarefasAppGestor(string Filtro, bool OutrasAgendas)
        {
            try
            {
                return await GetTarefasAppGestorAsync(Filtro, OutrasAgendas);
            }
            catch (Exception e)
            {
                // This wrapper only adds handling through UtilExcessao; throw; then rethrows the
                // same exception with its stack trace intact.
                UtilExcessao.TrateExcessao(e, false);
                throw;
            }
        }

        private async static Task<List<HistoricoTarefa>> GetTarefasAppGestorAsync(string Filtro, bool OutrasAgendas)
        {
            var semaforoWs = new SemaphoreSlim(0);
            // Starts as null, so both a timeout and an unavailable proxy return null rather than
            // an empty list.
            List<HistoricoTarefa> retornoWs = null;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap(TimeSpan.FromMinutes(1));

                if (WebService == null)
                {
                    return null;
                }

                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.GetTarefasAppGestorPaginacaoCompleted += ((s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao($"{WebService.Endpoint.Address.Uri.AbsoluteUri}/{NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", "")}", startTime, 0, 0, NT.Result);

                            // Passes 0 as the equipment code because this search takes no
                            // equipment filter.
                            var lista = SoapToHistoricoTarefa(NT.Result, 0);
                            retornoWs = lista;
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
                });

                // Authentication is reloaded after the handler is attached but before the request
                // is sent, and the returned value travels with the request. If the reload throws,
                // the catch below releases the semaphore, so the wait does not run until the
                // timeout.
                string auth = await UtilAmbiente.RecarregarAutenticacaoAsync(true);

                WebService.GetTarefasAppGestorPaginacaoAsync(UtilAmbiente.idApp,
                                                           UtilAmbiente.UserLogado.Codigo,
                                                           Filtro,
                                                           OutrasAgendas,
                                                           auth);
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
        /// Converts the SOAP tasks in order. An empty array gives an empty list, and a null array
        /// makes the foreach throw a NullReferenceException.
        /// </summary>
        private static List<HistoricoTarefa> SoapToHistoricoTarefa(CydaTro.Velnevia_WebService.TarefaApp[] tarefasoap, long codigoEquipamentoFiltrado)
        {
            var lista = new List<HistoricoTarefa>();
            foreach (var tarsoap in tarefasoap)
            {
                lista.Add(SoapTarefaToHistorico(tarsoap, codigoEquipamentoFiltrado));
            }

            return lista;
        }

        /// <summary>
        /// Inside this method the parameter named Task hides the Task type, so every Task member
        /// access here reads the SOAP object. Each nested collection is copied into its ObjetosJSON
        /// counterpart, and a null collection makes its foreach throw.
        /// </summary>
        private static HistoricoTarefa SoapTarefaToHistorico(CydaTro.Velnevia_WebService.TarefaApp Task, long CodigoEquipamentoFiltrado)
        {
            var anexos = new List<ObjetosJSON.AnexoApp>();
            foreach (var anx in Task.Anexos)
            {
                anexos.Add(new ObjetosJSON.AnexoApp(anx.CodigoAnexo,
                                                                anx.Rotacao,
                                                                anx.DataAnexo,
                                                                anx.Url,
                                                                anx.Descricao,
                                                                anx.TipoAnexo,
                                                                anx.CodigoDono,
                                                                anx.Extensao,
                                                                anx.NomeArquivo));
            }

            var respostas = new List<ObjetosJSON.RespostaApp>();
            foreach (var rsp in Task.RespostasChecklist)
            {
                respostas.Add(new ObjetosJSON.RespostaApp(rsp.CodigoPergunta,
                                                                        rsp.CodigoResposta,
                                                                        rsp.Resposta,
                                                                        rsp.Data,
                                                                        rsp.ItemID,
                                                                        rsp.CodigoChecklist,
                                                                        rsp.Observacao,
                                                                        rsp.CodigoEquipamento));
            }

            var tags = new List<ObjetosJSON.AssTagTarefaApp>();
            foreach (var tag in Task.Tags)
            {
                tags.Add(new ObjetosJSON.AssTagTarefaApp(tag.CodigoTag,
                                                                      tag.CodigoTarefa,
                                                                      tag.CodigoUser,
                                                                      tag.Data));
            }

            var pausas = new List<ObjetosJSON.PauseTarefaApp>();
            foreach (var p in Task.Pausas)
            {
                // Each pause keeps only its codes, start and end, justification and reason.
                pausas.Add(new ObjetosJSON.PauseTarefaApp()
                {
                    Codigo = p.Codigo,
                    CodigoTarefa = p.CodigoTarefa,
                    InicioPausa = p.InicioPausa,
                    FimPausa = p.FimPausa,
                    Justificativa = p.Justificativa,
                    Motivo = p.Motivo,
                });
            }

            var equipamentos = new List<ObjetosJSON.Equipamentos.EquipamentoApp>();
            foreach (var e in Task.Equipamentos)
            {
                // Only the code and name of each equipment item are kept.
                equipamentos.Add(new ObjetosJSON.Equipamentos.EquipamentoApp()
                {
                    Codigo = e.Codigo,
                    Nome = e.Nome
                });
            }

            var produtos = new List<ObjetosJSON.TarefaProdutosApp>();
            foreach (var p in Task.TarefaProdutos)
            {
                produtos.Add(new ObjetosJSON.TarefaProdutosApp()
                {

                    DescontoTipo = p.DescontoTipo,
                    DescontoValor = p.DescontoValor,
                    Id = p.Id,
                    ProdutoId = p.ProdutoId,
                    Quantidade = p.Quantidade,
                    TarefaId = p.TarefaId,
                    ValorUnitario = p.ValorUnitario
                });
            }


            var servicos = new List<ObjetosJSON.TarefaServicosApp>();
            foreach (var s in Task.TarefaServicos)
            {
                servicos.Add(new ObjetosJSON.TarefaServicosApp()
                {
                    DescontoTipo = s.DescontoTipo,
                    DescontoValor = s.DescontoValor,
                    Id = s.Id,
                    ServicoId = s.ServicoId,
                    Quantidade = s.Quantidade,
                    TarefaId = s.TarefaId,
                    ValorUnitario = s.ValorUnitario
                });
            }

            var custosadicionais = new List<ObjetosJSON.TarefaCustosAdicionaisApp>();
            foreach (var s in Task.TarefaCustosAdicionais)
            {
                custosadicionais.Add(new ObjetosJSON.TarefaCustosAdicionaisApp()
                {
                    Id = s.Id,
                    CustoAdicionalId = s.CustoAdicionalId,
                    TarefaId = s.TarefaId,
                    ValorUnitario = s.ValorUnitario,
                });
            }


            // The JSON task is built from the SOAP scalar fields plus the copied attachment,
            // answer and tag lists. The object initializer then sets Guid, pauses, equipment,
            // pending count, pause state, products, services, additional costs, discount and
            // access key. ClassificacaoPeriodicidade is cast from the SOAP value to the enum.
            var Tarefa = new ObjetosJSON.TarefaApp(Task.Codigo,
                                                   Task.CodigoDe,
                                                                          Task.CodigoPara,
                                                                          Task.NomePara,
                                                                          Task.CodigoTarefaPai,
                                                                          Task.DataDatarefa,
                                                                          Task.Endereco,
                                                                          Task.Orientacao,
                                                                          Task.Prioridade,
                                                                          Task.TipoTarefa,
                                                                          Task.Latitude,
                                                                          Task.Longitude,
                                                                          Task.DataCheckIn,
                                                                          Task.DataCheckOut,
                                                                          Task.Finalizacao,
                                                                          Task.CodigoCliente,
                                                                          Task.CodigoChecklist,
                                                                          Task.Visualizada,
                                                                          Task.DataVisualizacao,
                                                                          Task.Relato,
                                                                          Task.Assinatura64,
                                                                          anexos, respostas,
                                                                          Task.Quilometragem,
                                                                          Task.CheckInManual,
                                                                          Task.KmAprovado,
                                                                          Task.DataUltimoDeslocamento,
                                                                          Task.DataCancelamentoUltimoDeslocamento,
                                                                          tags,
                                                                          Task.CheckOutManual,
                                                                          Task.NomeCliente,
                                                                          Task.CodigoTicket,
                                                                          Task.CodigoPmoc,
                                                                          (ClassificacaoPeriodicidade)Task.ClassificacaoPeriodicidade,
                                                                          Task.CodigoExterno,
                                                                          Task.TempoDuracao,
                                                                          "")
            { Guid = Task.Guid, Pausas = pausas, Equipamentos = equipamentos, EmDeslocamento = Task.EmDeslocamento, QtdePendencias = Task.QuantidadePendencias, emPausa = Task.emPause, TarefaProdutos = produtos, TarefaServicos = servicos, TarefaCustosAdicionais = custosadicionais, Desconto = Task.Desconto, TipoDesconto = Task.TipoDesconto, ChaveAcesso = Task.ChaveAcesso };


            // The record holds copied key fields plus the whole task serialized in TarefaJson.
            // CodigoEquipamento comes from the filter argument, CodigoUser and NomeUser come from
            // the task's Para fields, and FiltroStatus is computed by
            // HistoricoTarefa.ObtenhaFiltro from the JSON task.
            var retHistorico = new HistoricoTarefa()
            {
                CodigoTarefa = Tarefa.Codigo,
                CodigoCliente = Tarefa.CodigoCliente,
                CodigoEquipamento = CodigoEquipamentoFiltrado,
                CodigoUser = Tarefa.CodigoPara,
                NomeUser = Tarefa.NomePara,
                NomeCliente = Tarefa.NomeCliente,
                DataTarefa = Tarefa.DataDatarefa,
                FiltroStatus = HistoricoTarefa.ObtenhaFiltro(Tarefa),
                TarefaJson = Tarefa.ToJson()
            };

            return retHistorico;
        }

        /// <summary>
        /// Runs the reschedule on a pool thread with StopSeErro false and discards the task it
        /// returns, so the caller learns neither the outcome nor a failure. An exception thrown
        /// before the request is sent only faults the StartNew task, which nothing observes.
        /// </summary>
        public static void ReagendeTarefa(Tarefa T)
        {
            Task.Factory.StartNew(() =>
            {
                ReagendeTarefaAssync(T, false);
            });

        }

        /// <summary>
        /// Not async: exceptions from GetSoap or from starting ReagendeTarefaAsync reach the caller
        /// directly instead of through the returned task. That task has no timeout and completes
        /// only when the Completed handler runs. With no proxy, it is returned already completed.
        /// </summary>
        private static Task ReagendeTarefaAssync(Tarefa T, bool StopSeErro)
        {
            var WebService = UtilWs.GetSoap();

            if (WebService == null)
            {
                return Task.CompletedTask;
            }

            // RunContinuationsAsynchronously keeps code that awaits this task from running inline
            // inside the SOAP completion handler when the result is set.
            var Concluido = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            WebService.ReagendeTarefaCompleted += ((s, NT) =>
            {
                try
                {
                    if (!NT.Cancelled && NT.Error == null)
                    {
                        UtilNewRelic.GravaTransacao($"{WebService.Endpoint.Address.Uri.AbsoluteUri}/{NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", "")}", startTime, 0, 0, true);

                        // Records the reschedule as synced on the local task found by its internal
                        // code, before the refresh message is sent and before any awaiting caller
                        // resumes.
                        ServicoDeTarefa.ObtenhaServico().SetReagendamentoSync(T.CodigoInterno);

                        // Sends the "Refresh" message with the string "refresh" as sender through
                        // Xamarin.Forms MessagingCenter. Subscribers to that message from string
                        // senders receive it.
                        Xamarin.Forms.MessagingCenter.Send<string>("refresh", "Refresh");
                        Concluido.SetResult(true);
                    }
                    else
                    {
                        UtilExcessao.TrateExcessao(NT.Error, false);
                        // The error reaches whoever awaits the reschedule (the sync); ReagendeTarefa does not.
                        if (StopSeErro)
                            throw new Exception(NT.Error.ToString());
                        // Without StopSeErro, the failure has already gone to UtilExcessao and the
                        // task simply completes with false.
                        Concluido.SetResult(false);
                    }
                }
                catch (Exception ex)
                {
                    // Whatever fails here still ends the awaited reschedule, so the sync does not wait forever.
                    if (StopSeErro)
                        Concluido.TrySetException(ex);
                    else
                        Concluido.TrySetResult(false);
                }
            });
            // The handler is attached before the request is sent, so its completion cannot be
            // missed. The task date is converted with UtilData.DateToDateApi, like the other date
            // parameters.
            WebService.ReagendeTarefaAsync(UtilAmbiente.idApp,
                                           UtilAmbiente.UserLogado.Codigo,
                                           T.CodigoTarefa,
                                           UtilData.DateToDateApi(T.DataDaTarefa),
                                           T.Orientacao);
            return Concluido.Task;
        }

        /// <summary>
        /// Drops the bool task from PauseContinueTaskAsync, so callers do not learn whether the
        /// pause was sent. That method handles its own failures.
        /// </summary>
        public static void PauseContinueTarefa(PauseTarefa pausa)
        {
            PauseContinueTaskAsync(pausa);
        }

        /// <summary>
        /// Returns true when the stored pause was already synced or is sent now. Returns false when
        /// the lock times out, the pause is not found, the send times out or fails, or anything
        /// throws.
        /// </summary>
        private async static Task<bool> PauseContinueTaskAsync(PauseTarefa pausa)
        {
            var lockObtido = false;

            try
            {
                // LockPausa lets only one pause be sent at a time, which keeps a pause and its
                // resume in order. If the lock is not obtained within LockPausaTimeout, the pause
                // is not sent and stays unsynced, and the lock is not released.
                lockObtido = await LockPausa.WaitAsync(LockPausaTimeout);
                if (!lockObtido)
                    return false;

                // Reloads the pause by its app code, so the stored state is sent rather than the
                // object passed in. A pause that is not found returns false without calling the
                // server.
                var pausaEnvio = ServicoDeTarefa.ObtenhaServico().GetPausa(pausa.CodigoApp);
                if (pausaEnvio == null)
                    return false;

                // A pause with no server task code but with a local task code gets the task's
                // external code looked up and saved into the pause. For example, CodigoTarefa 0
                // with CodigoTarefaApp 15, whose task now has external code 900, is sent with 900.
                // If no external code is found, the pause is still sent with 0.
                if (pausaEnvio.CodigoTarefa == 0 && pausaEnvio.CodigoTarefaApp > 0)
                {
                    var codigoExterno = ServicoDeTarefa.ObtenhaServico().ObtenhaCodigoExternoPeloInterno(pausaEnvio.CodigoTarefaApp);

                    if (codigoExterno > 0)
                    {
                        pausaEnvio.CodigoTarefa = codigoExterno;
                        ServicoDeTarefa.ObtenhaServico().AtualizeCodigoTarefaNaPausa(pausaEnvio.CodigoApp, pausaEnvio.CodigoTarefaApp, codigoExterno);
                    }
                }

                // An already synced pause is not sent again. This also covers a second queued call
                // for the same pause that waited on the lock while the first call sent it.
                if (pausaEnvio?.Sync == true)
                {
                    return true;
                }

                return (await TaskPauseContinueTask(pausaEnvio));
            }
            catch (Exception e)
            {
                // Any failure, including one rethrown by TaskPauseContinueTask, is handled here
                // and ends with false, and the pause keeps its unsynced state.
                UtilExcessao.TrateExcessao(e);
            }
            finally
            {
                if (lockObtido)
                    LockPausa.Release();
            }
            return false;
        }

        private async static Task<bool> TaskPauseContinueTask(PauseTarefa pausa)
        {
            // Same wait pattern. A timeout returns false, because the result is only set to true
            // by a successful handler.
            var semaforoWs = new SemaphoreSlim(0);
            var retornoWs = false;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return false;
                }

                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.PauseContinueTarefaCompleted += ((s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao($"{WebService.Endpoint.Address.Uri.AbsoluteUri}/{NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", "")}", startTime, 0, 0, NT.Result);
                            // Stores the server's result for the local pause, found by CodigoApp,
                            // and then calls SignalRCliente.NotifiquePausa with the pause's task
                            // code.
                            ServicoDeTarefa.ObtenhaServico().AtualizePausaSync(pausa.CodigoApp, NT.Result);

                            SignalRCliente.NotifiquePausa(pausa.CodigoTarefa);
                            retornoWs = true;
                        }
                        else
                        {
                            // A cancelled call has a null Error, so the method returns false
                            // without throwing.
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
                });
                // Sends the pause with the task code resolved by PauseContinueTaskAsync and with
                // its start and end dates in their API form.
                WebService.PauseContinueTarefaAsync(UtilAmbiente.idApp,
                                                    UtilAmbiente.UserLogado.Codigo,
                                                    pausa.Codigo,
                                                    pausa.CodigoTarefa,
                                                    pausa.Motivo,
                                                    pausa.DataInicioApi,
                                                    pausa.DataFimApi,
                                                    pausa.Justificativa);
            }
            catch (Exception ex)
            {
                // Failures before the request is sent are handled, stored and released the same
                // way as the handler's, so the caller rethrows them below.
                UtilExcessao.TrateExcessao(ex);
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
    }
}
