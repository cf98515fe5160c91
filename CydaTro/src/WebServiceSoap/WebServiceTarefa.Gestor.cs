/*
 * Wraps the SOAP operations GetResumoTarefasAppGestor, SalveTarefaGestor, EditeTarefaAppGestor and
 * ExcluaTarefaAppGestor in awaitable methods, and stores the fetched summary rows locally. Each
 * public method calls a private worker that gets the client from UtilWs.GetSoap, subscribes a
 * one-off completion handler, starts the event-based call and then awaits a SemaphoreSlim. The
 * handler or the worker's catch block releases that semaphore. The handler writes the outcome into
 * locals the worker captured, and the worker rethrows any captured exception after the wait.
 * Before a save or edit, the task's costs are copied into product, service and extra-cost arrays
 * for the service.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using FenraVex.Utilidades;

namespace CydaTro.WebServiceSoap
{
    public partial class WebServiceTarefa
    {
        #region RecarregueResumoDeTarefasApp
        /// <summary>
        /// Any exception is passed to UtilExcessao.TrateExcessao and turned into false, so this
        /// caller never sees an exception. False also covers a missing client, a cancelled or
        /// failed call and a timeout.
        /// </summary>
        public static async Task<bool> RecarregueResumoDeTarefasApp(string Filtro)
        {
            try
            {
                return await RecarregueResumoDeTarefasAppAsync(Filtro);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
            return false;
        }

        private static async Task<bool> RecarregueResumoDeTarefasAppAsync(string Filtro)
        {
            // The count starts at 0, so WaitAsync below blocks until a single Release comes from
            // the handler or the catch block. The handler reaches retornoWs and exWs through its
            // closure.
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                var WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    // With no client the worker returns at once, without starting a call or
                    // waiting on the semaphore.
                    return false;
                }
                // Start time in Unix milliseconds, handed to GravaTransacao so the recorded
                // transaction spans from here to the completion event.
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                // The handler is attached before the call starts, so the completion cannot be
                // missed. Its finally block releases the semaphore on every path through it.
                WebService.GetResumoTarefasAppGestorCompleted += ((object s, GetResumoTarefasAppGestorCompletedEventArgs NT) =>
                {
                    try
                    {
                        // A cancelled or failed call only sets false here and keeps no exception.
                        // The save, edit and delete workers instead pass NT.Error on to be
                        // rethrown.
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            List<Objetos.ResumoTarefasAppGestor> resumo = new List<Objetos.ResumoTarefasAppGestor>();
                            // The transaction name is the endpoint URI plus the short operation
                            // name. For example,
                            // "CydaTro.Velnevia_WebService.GetResumoTarefasAppGestorCompletedEventArgs"
                            // becomes "GetResumoTarefasAppGestor". This holds only while ToString
                            // returns the type name.
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);
                            foreach (var item in NT.Result)
                            {
                                // Each server item is copied field by field, with CodigoApp fixed
                                // at 0 and the other nine fields taken unchanged.
                                resumo.Add(new Objetos.ResumoTarefasAppGestor()
                                {
                                    CodigoApp = 0,
                                    CodigoUser = item.CodigoUser,
                                    DataInfo = item.DataInfo,
                                    QuantidadeCheckins = item.QuantidadeCheckins,
                                    QuantidadeEmAberto = item.QuantidadeEmAberto,
                                    QuantidadeTarefas = item.QuantidadeTarefas,
                                    QuantidadeEmDeslocamento = item.QuantidadeEmDeslocamento,
                                    QuantidadePausa = item.QuantidadePausa,
                                    QuantideFimComPendencia = item.QuantideFimComPendencia,
                                    QuantideFimSemPendencia = item.QuantideFimSemPendencia
                                });

                                // One breadcrumb is recorded per row with the same values, so a
                                // summary of 12 rows adds 12 breadcrumbs.
                                UtilNewRelic.RecordBreadCrumb("Class: WebServiceTarefa | Method: RecarregueResumoDeTarefasAppAsync", new Dictionary<string, object>
                                {
                                    { "CodigoApp", 0},
                                    { "CodigoUser", item.CodigoUser},
                                    { "DataInfo", item.DataInfo},
                                    { "QuantidadeCheckins", item.QuantidadeCheckins},
                                    { "QuantidadeEmAberto", item.QuantidadeEmAberto},
                                    { "QuantidadeTarefas", item.QuantidadeTarefas},
                                    { "QuantidadeEmDeslocamento", item.QuantidadeEmDeslocamento},
                                    { "QuantidadePausa", item.QuantidadePausa},
                                    { "QuantideFimComPendencia", item.QuantideFimComPendencia},
                                    { "QuantideFimSemPendencia", item.QuantideFimSemPendencia},
                                });
                            }

                            // The whole list is saved in one call after the loop. True is set only
                            // once that save returns, so a failed save leaves false and its
                            // exception is rethrown after the wait.
                            Servicos.ServicoDeTarefa.ObtenhaServico().SalveResumoTarefaAppGestor(resumo);

                            retornoWs = true;
                        }
                        else
                        {
                            retornoWs = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Recorded here because the handler runs outside the worker's try block;
                        // the stored exception is rethrown once the wait ends.
                        UtilNewRelic.RecordException(ex);
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                });
                // Sends UtilAmbiente.idApp and the logged-in user's Codigo with the filter. If
                // UserLogado is null, the NullReferenceException lands in the catch below.
                WebService.GetResumoTarefasAppGestorAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, Filtro);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                exWs = ex;
                // Releasing here lets the wait below return at once when the call never started,
                // and exWs makes the worker rethrow.
                semaforoWs.Release();
            }

            // WaitAsync returns false on timeout and that result is not checked. A timed-out call
            // therefore returns retornoWs as it stands, normally false, and the handler may still
            // run afterwards.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
        #endregion

        #region SalveTarefaGestor
        /// <summary>
        /// Logs any exception through TrateExcessao and then rethrows it, so the caller must handle
        /// failures. A null result means no client, a timeout, or a call cancelled without an
        /// error.
        /// </summary>
        public static async Task<List<string>> SalveTarefaGestor(string Data, int Prioridade, long CodigoColaborador, long CodigoCliente, string Equipamentos, long CodigoTipoTarefa, string TempoDuracao, long Questionario, string Descricao, string UtcLocal, CustosTemporariosNovaTarefa custos)
        {
            Exception ex = null;
            try
            {
                return await SalveTarefaGestorAsync(Data, Prioridade, CodigoColaborador, CodigoCliente, Equipamentos, CodigoTipoTarefa, TempoDuracao, Questionario, Descricao, UtcLocal, custos);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                ex = e;
            }
            if (ex != null)
            {
                throw ex;
            }

            return null;
        }

        private static async Task<List<string>> SalveTarefaGestorAsync(string Data, int Prioridade, long CodigoColaborador, long CodigoCliente, string Equipamentos, long CodigoTipoTarefa, string TempoDuracao, long Questionario, string Descricao, string UtcLocal, CustosTemporariosNovaTarefa custos)
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            List<string> retornoWs = null;
            Exception exWs = null;
            try
            {
                var WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return null;
                }
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.SalveTarefaGestorCompleted += ((object s, SalveTarefaGestorCompletedEventArgs NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);
                            // On success the server's string array is returned as a list.
                            var lista = NT.Result.ToList();
                            retornoWs = lista;
                        }
                        else
                        {
                            // If the call was cancelled with no Error, exWs stays null and the
                            // worker returns null without throwing.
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

                // The costs are mapped after the handler is attached but before the call. A null
                // custos or list, or a Codigo that Convert.ToInt32 cannot turn into an int, throws
                // into the catch, which releases the semaphore so the exception is rethrown.
                var tarefaProdutos = new List<TarefaProdutosApp>();

                foreach (var produto in custos.ProdutosAssociados)
                {
                    // Here ProdutoId takes produto.Id. ValorUnitario goes through
                    // UtilString.ToDecimalSafe, so the string form held in the costs is converted
                    // at this point.
                    tarefaProdutos.Add(new TarefaProdutosApp()
                    {
                        DescontoTipo = produto.DescontoTipo,
                        DescontoValor = produto.DescontoValor,
                        ProdutoId = produto.Id,
                        Codigo = Convert.ToInt32(produto.Codigo),
                        Quantidade = produto.Quantidade,
                        TarefaId = produto.TarefaId,
                        ValorUnitario = UtilString.ToDecimalSafe(produto.ValorUnitario),
                    });
                }
                var tarefaServicos = new List<TarefaServicosApp>();

                foreach (var servico in custos.ServicosAssociados)
                {
                    tarefaServicos.Add(new TarefaServicosApp()
                    {
                        DescontoTipo = servico.DescontoTipo,
                        DescontoValor = servico.DescontoValor,
                        Id = servico.Id,
                        ServicoId = servico.ServicoId,
                        Quantidade = servico.Quantidade,
                        TarefaId = servico.TarefaId,
                        ValorUnitario = UtilString.ToDecimalSafe(servico.ValorUnitario),
                    });
                }
                var tarefaCustosAdicionais = new List<TarefaCustosAdicionaisApp>();

                foreach (var custoAdicional in custos.CustosAdicionaisAssociados)
                {
                    tarefaCustosAdicionais.Add(new TarefaCustosAdicionaisApp()
                    {
                        Id = custoAdicional.Id,
                        CustoAdicionalId = custoAdicional.CustoAdicionalId,
                        TarefaId = custoAdicional.TarefaId,
                        Codigo = Convert.ToInt32(custoAdicional.Codigo),
                        ValorUnitario = UtilString.ToDecimalSafe(custoAdicional.ValorUnitario),
                    });
                }

                // Empty cost lists go as empty arrays. Custos.Desconto and TipoDesconto are sent
                // once for the whole task, beside the per-item discounts.
                WebService.SalveTarefaGestorAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, Data, Prioridade, CodigoColaborador, CodigoCliente, Equipamentos, CodigoTipoTarefa, TempoDuracao, Questionario, Descricao, UtcLocal, tarefaProdutos.ToArray(), tarefaServicos.ToArray(), tarefaCustosAdicionais.ToArray(), custos.Desconto, custos.TipoDesconto);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
        #endregion

        #region EditeTarefaAppGestor
        /// <summary>
        /// Converts the DateTime to the API string with UtilData.DateToDateApi and calls the string
        /// overload. Any exception comes back as a one-element list holding its message, so errors
        /// and server messages share one return shape. A null from the worker passes through
        /// unchanged.
        /// </summary>
        public static async Task<List<string>> EditeTarefaAppGestorAsync(long CodigoTarefa, int codigoInternoTarefa, long CodigoNovoUser, DateTime Data, int Prioridade, long NovoTipoTarefa, long NovoQuestionario, string NovaDescricao, CustosTemporariosNovaTarefa CustosTemporariosTarefa, Guid categoriaFinanceira)
        {
            try
            {
                var data = UtilData.DateToDateApi(Data);
                return await EditeTarefaAppGestorAsync(CodigoTarefa, codigoInternoTarefa, CodigoNovoUser, data, Prioridade, NovoTipoTarefa, NovoQuestionario, NovaDescricao, CustosTemporariosTarefa, categoriaFinanceira);
            }
            catch (Exception e)
            { return new List<string>() { e.Message }; }
        }

        /// <summary>
        /// The only date format here is the one DateToDateApi produced. Products and services
        /// missing a server identifier are resolved locally before anything is sent.
        /// </summary>
        private static async Task<List<string>> EditeTarefaAppGestorAsync(long CodigoTarefa, int codigoInternoTarefa, long CodigoNovoUser, string Data, int Prioridade, long NovoTipoTarefa, long NovoQuestionario, string NovaDescricao, CustosTemporariosNovaTarefa custos, Guid categoriaFinanceira)
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            List<string> retornoWs = null;
            Exception exWs = null;
            try
            {
                var WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return null;
                }
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.EditeTarefaAppGestorCompleted += ((object s, EditeTarefaAppGestorCompletedEventArgs NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            MapeadorDeTarefa mapeador = new MapeadorDeTarefa();
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);
                            var lista = NT.Result.ToList();
                            // After the server accepts the edit, EditeSyncEdicaoTarefa is called
                            // with the local code, the server code and true. If it throws, the
                            // exception replaces the list and is rethrown.
                            mapeador.EditeSyncEdicaoTarefa(codigoInternoTarefa, CodigoTarefa, true);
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
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                });

                var tarefaProdutos = new List<TarefaProdutosApp>();
                foreach (var produto in custos.ProdutosAssociados)
                {
                    // A product with Codigo 0 takes its code from the local product found by
                    // CodigoProdutoApp. The code is written back into the caller's costs object.
                    if (produto.Codigo == 0)
                    {
                        var produtoServico = ServicoDeProduto.Instancia.GetProduto(produto.CodigoProdutoApp);
                        if (produtoServico != null && produtoServico.Codigo != 0)
                        {
                            produto.Codigo = produtoServico.Codigo;
                        }
                        else
                        {
                            produto.Codigo = 0;
                        }

                        if (produto.Codigo == 0)
                        {
                            // If the code is still 0, the worker returns null at once, before the
                            // server call and without waiting. Products earlier in the list keep
                            // the codes already written into them, and the attached handler stays
                            // subscribed.
                            return retornoWs;
                        }
                    }
                    decimal decOutPut = 0.0M;

                    if ((produto.ValorUnitario.Contains(",") && !produto.ValorUnitario.Contains(".")) || (produto.ValorUnitario.Contains(",") && produto.ValorUnitario.Contains(".")))
                    {
                        if (!(decimal.TryParse(produto.ValorUnitario, NumberStyles.Any, new CultureInfo("pt-BR"), out decOutPut)))
                        {
                        }
                    }
                    else if (produto.ValorUnitario.Contains(".") && !produto.ValorUnitario.Contains(","))
                    {
                        if (!(decimal.TryParse(produto.ValorUnitario, NumberStyles.Any, CultureInfo.InvariantCulture, out decOutPut)))
                        {
                        }
                    }
                    else if (!produto.ValorUnitario.Contains(",") && !produto.ValorUnitario.Contains("."))
                    {
                        decimal.TryParse(produto.ValorUnitario, out decOutPut);
                    }

                    // Unlike the save path, ProdutoId comes from produto.ProdutoId. ValorUnitario
                    // is converted from the original string by ToDecimalSafe.
                    tarefaProdutos.Add(new TarefaProdutosApp()
                    {
                        DescontoTipo = produto.DescontoTipo,
                        DescontoValor = produto.DescontoValor,
                        ProdutoId = produto.ProdutoId,
                        Codigo = Convert.ToInt32(produto.Codigo),
                        Quantidade = produto.Quantidade,
                        TarefaId = produto.TarefaId,
                        ValorUnitario = UtilString.ToDecimalSafe(produto.ValorUnitario),
                    });
                }
                var tarefaServicos = new List<TarefaServicosApp>();

                foreach (var servico in custos.ServicosAssociados)
                {
                    // A service whose ServicoId is Guid.Empty is looked up with that empty id and
                    // its CodigoServicoApp. A non-empty id found this way is written back into the
                    // caller's object.
                    if (servico.ServicoId == Guid.Empty)
                    {
                        var produtoServico = ServicoDeProduto.Instancia.GetServicoOrcamento(servico.ServicoId, servico.CodigoServicoApp);
                        if (produtoServico != null && produtoServico.Id != Guid.Empty)
                        {
                            servico.ServicoId = produtoServico.Id;
                        }
                        else
                        {
                            servico.ServicoId = Guid.Empty;
                        }

                        if (servico.ServicoId == Guid.Empty)
                        {
                            // An unresolved service ends the worker with null in the same way as
                            // an unresolved product, with no server call and no wait.
                            return retornoWs;
                        }
                    }

                    tarefaServicos.Add(new TarefaServicosApp()
                    {
                        DescontoTipo = servico.DescontoTipo,
                        DescontoValor = servico.DescontoValor,
                        Id = servico.Id,
                        ServicoId = servico.ServicoId,
                        Quantidade = servico.Quantidade,
                        TarefaId = servico.TarefaId,
                        ValorUnitario = UtilString.ToDecimalSafe(servico.ValorUnitario),
                    });
                }
                var tarefaCustosAdicionais = new List<TarefaCustosAdicionaisApp>();

                foreach (var custoAdicional in custos.CustosAdicionaisAssociados)
                {
                    // Extra costs need no lookup; their Codigo goes through Convert.ToInt32 as on
                    // the save path.
                    tarefaCustosAdicionais.Add(new TarefaCustosAdicionaisApp()
                    {
                        Id = custoAdicional.Id,
                        CustoAdicionalId = custoAdicional.CustoAdicionalId,
                        TarefaId = custoAdicional.TarefaId,
                        Codigo = Convert.ToInt32(custoAdicional.Codigo),
                        ValorUnitario = UtilString.ToDecimalSafe(custoAdicional.ValorUnitario),
                    });
                }

                // CodigoNovoUser comes before CodigoTarefa in this call, followed by the costs,
                // the overall discount, the literal true and categoriaFinanceira last.
                WebService.EditeTarefaAppGestorAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, CodigoNovoUser, CodigoTarefa, Data, Prioridade, NovoTipoTarefa, NovoQuestionario, NovaDescricao, tarefaProdutos.ToArray(), tarefaServicos.ToArray(), tarefaCustosAdicionais.ToArray(), custos.Desconto, custos.TipoDesconto, true, categoriaFinanceira);
            }

            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                exWs = ex;
                semaforoWs.Release();
            }

            // Same timed wait as the other workers. A timeout returns null, and the sync flag is
            // set only if the handler later runs.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
        #endregion

        #region ExcluaTarefa
        /// <summary>
        /// Logs any exception through TrateExcessao and rethrows it. False means no client, a
        /// timeout, or a cancelled call without an error.
        /// </summary>
        public static async Task<bool> ExcluaTarefa(Tarefa tarefa)
        {
            Exception ex = null;
            try
            {
                return await ExcluaTarefaAsync(tarefa);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                ex = e;
            }
            if (ex != null)
            {
                throw ex;
            }

            return false;
        }

        private static async Task<bool> ExcluaTarefaAsync(Tarefa tarefa)
        {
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
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                // This completion carries no result, so success is only an event with neither
                // Cancelled nor Error set. GravaTransacao receives true as its result argument.
                WebService.ExcluaTarefaAppGestorCompleted += ((object s, AsyncCompletedEventArgs NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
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
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                });
                // Only tarefa.CodigoTarefa is sent. A null tarefa throws before the call; the
                // catch releases the semaphore, and the exception is rethrown.
                WebService.ExcluaTarefaAppGestorAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, tarefa.CodigoTarefa);
            }

            catch (Exception ex)
            {
                // This catch records the exception with RecordException instead of TrateExcessao.
                // The public wrapper then passes the rethrown exception to TrateExcessao as well.
                exWs = ex;
                UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
        #endregion

        /// <summary>
        /// Two answers are equal when CodigoTarefaInterno, CodigoCheckList, CodigoPergunta and Id
        /// all match.
        /// </summary>
        private class RespostaComFotoComparer : IEqualityComparer<Objetos.Resposta>
        {
            public bool Equals(Objetos.Resposta x, Objetos.Resposta y)
            {
                // If either side is null, including when both are, the answers count as different.
                if (x == null || y == null)
                {
                    return false;
                }

                return x.CodigoTarefaInterno == y.CodigoTarefaInterno
                    && x.CodigoCheckList == y.CodigoCheckList
                    && x.CodigoPergunta == y.CodigoPergunta
                    && x.Id == y.Id;
            }

            public int GetHashCode(Objetos.Resposta resposta)
            {
                if (resposta == null)
                {
                    return 0;
                }

                // The hash adds the same four fields, so equal answers always hash alike; in an
                // unchecked context the sum wraps on overflow. For example, 5 + 2 + 7 with an Id
                // hash of 100 gives 114. Values 7, 2, 5 give the same hash, and Equals still tells
                // the two apart.
                return resposta.CodigoTarefaInterno + (int)resposta.CodigoCheckList + (int)resposta.CodigoPergunta + resposta.Id.GetHashCode();
            }
        }
    }
}
