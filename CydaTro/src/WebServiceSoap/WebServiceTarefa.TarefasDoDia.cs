/*
 * Downloads tasks and their related data from the SOAP web service and stores them through the
 * local task services. Four loaders call the service the same way: each gets a client, attaches a
 * Completed handler, starts the Async call, then awaits a semaphore created at zero. The handler
 * releases that semaphore when it finishes, so the caller resumes only after the response has been
 * converted and saved, or after the timeout. Results and errors pass from the handler to the
 * caller through captured local variables, and a captured exception is rethrown after the wait.
 * The private converters turn service objects into local Tarefa and PauseTarefa models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Objetos.Fatura;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydaTro.WebServiceSoap
{
    public partial class WebServiceTarefa
    {

        /// <summary>
        /// Fetches the month's tasks and saves them in one batch. Returns true on success. Returns
        /// false when no client is available, when the call was cancelled without an error, or when
        /// the wait times out before the handler sets the flag. Throws the service or processing
        /// exception otherwise.
        /// </summary>
        private static async Task<Boolean> CarregueDemaisTarefas()
        {

            Velnevia_WebServiceSoapClient WebService;

            long startTime;

            // Starts at zero so the WaitAsync below blocks until the handler or the outer catch
            // calls Release. The handler is async void, so this semaphore is the only way the
            // caller learns that its awaits have finished.
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return false;
                }

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                // Runs when the response arrives. Every path, including exceptions thrown while
                // converting or saving, ends in the finally that releases the semaphore.
                WebService.ObtenhaTarefasDoMesCompleted += async delegate (Object s, ObtenhaTarefasDoMesCompletedEventArgs NT)
                {

                    try
                    {

                        if (!NT.Cancelled && NT.Error == null)
                        {

                            Velnevia_WebService.TarefaApp[] dataSoap = NT.Result != null ? NT.Result : new TarefaApp[0];

                            // Records the call with startTime, under a name made of the endpoint
                            // URI plus the event-args text with the namespace prefix and the
                            // CompletedEventArgs suffix removed.
                            FenraVex.Utilidades.UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            // Unlike the daily loader, this one collects the parameters for every
                            // task first and saves them in a single call after the loop. A failure
                            // while converting any task therefore saves none of them.
                            List<ParametrosSalveTarefaFromServer> parametrosSalvarTarefasFromServer = new List<ParametrosSalveTarefaFromServer>();

                            foreach (Velnevia_WebService.TarefaApp tarefa in dataSoap)
                            {

                                List<OrcamentoFull> orcamentos = ServicoDeProduto.Instancia.OrcamentoSoapToFull(tarefa.Orcamentos);

                                List<EquipamentoFull> equipamentos = ServicoDeEquipamento.Instancia.EquipamentoSoapToFull(tarefa.Equipamentos);

                                // ToList needs TarefaProdutos, TarefaServicos,
                                // TarefaCustosAdicionais and Faturas to be non-null. A null array
                                // throws here, lands in the catch and is rethrown to the caller
                                // after the wait.
                                List<ProdutoAssociadoTarefa> tarefaProdutos = ProdutosAppToProdutos(tarefa.TarefaProdutos.ToList());

                                List<ServicoAssociadoTarefa> tarefaServicos = ServicosAppToServicos(tarefa.TarefaServicos.ToList());

                                List<CustoAdicionalAssociadoTarefa> tarefaCustosAdicionais = CustosAdicionaisAppToCustosAdicionais(tarefa.TarefaCustosAdicionais.ToList());

                                List<FaturaFull> faturas = ServicoDeFatura.Instancia.FaturasAppToFaturas(tarefa.Faturas.ToList());

                                // Checklist answers are converted on a thread-pool thread and
                                // awaited, so the handler yields while that conversion runs.
                                List<Resposta> respostas = await Task.Run(() => { return RespostaAppToResposta(tarefa, tarefa.RespostasChecklist); });

                                parametrosSalvarTarefasFromServer.Add(new ParametrosSalveTarefaFromServer(TarefaAppToTarefa(tarefa), tarefa.Relato, tarefa.Assinatura64, tarefa.NomeAssinatura, tarefa.DocAssinatura, respostas,  AnexoAppToAnexo(tarefa, tarefa.Anexos), TagTarefaAppToTagTarefa(tarefa.Tags), orcamentos, equipamentos, PausaTarefaAppToPausa(tarefa.Pausas), tarefaProdutos, tarefaServicos, tarefaCustosAdicionais, faturas));

                            }

                            // Runs once after the loop. An empty response still reaches this call,
                            // with an empty list.
                            await ServicoDeTarefa.ObtenhaServico().SalveTarefasFromServerAsync(parametrosSalvarTarefasFromServer);

                            retornoWs = true;

                            return;

                        }
                        else
                        {

                            // A cancelled call leaves NT.Error null, so in that case the method
                            // returns false instead of throwing.
                            exWs = NT.Error;

                            return;

                        }

                    }
                    catch (Exception ex)
                    {

                        // Reported to monitoring here, then rethrown to the caller once the
                        // semaphore wait ends.
                        exWs = ex;

                        FenraVex.Utilidades.UtilNewRelic.RecordException(ex);

                        return;

                    }
                    finally
                    {

                        /// Termina semáforo
                        semaforoWs.Release();

                    }

                };

                // The handler has to be attached before this call starts the request. Any
                // exception thrown synchronously here goes to the outer catch.
                WebService.ObtenhaTarefasDoMesAsync(

                    UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);

            }
            catch (Exception ex)
            {

                UtilExcessao.TrateExcessao(ex);

                exWs = ex;

                // Releasing here makes the wait below return at once instead of running out the
                // timeout when the request never started.
                semaforoWs.Release();

            }

            /// AGUARDE PROCESSO NO SERVIDOR E REQUISIÇÃO DO WEBSERVICE TERMINAR
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            // If the timeout elapses first, WaitAsync returns false, which is ignored, and the
            // flags hold whatever the handler had set by then.
            if (exWs != null)
            {

                throw exWs;

            }

            return retornoWs;

        }

        /// <summary>
        /// Same flow as the monthly loader, but for the day's tasks. Each task is saved with its
        /// own call as soon as it is converted, and no invoices are passed. A service error or
        /// cancellation makes it return false rather than throw; only exceptions raised while
        /// converting or saving are rethrown.
        /// </summary>
        public static async Task<Boolean> CarregueTarefasDoDia()
        {

            Velnevia_WebServiceSoapClient WebService;

            long startTime;

            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {

                WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return false;
                }

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.ObtenhaTarefasDoDia2Completed += async delegate (Object s, ObtenhaTarefasDoDia2CompletedEventArgs NT)
                {

                    try
                    {

                        if (!NT.Cancelled && NT.Error == null)
                        {

                            // A null result is treated as an empty array, so an empty day still
                            // counts as success and returns true, as in the monthly and list variants.
                            Velnevia_WebService.TarefaApp[] dataSoap = NT.Result != null ? NT.Result : new TarefaApp[0];

                            FenraVex.Utilidades.UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            foreach (Velnevia_WebService.TarefaApp tarefa in dataSoap)
                            {

                                List<OrcamentoFull> orcamentos = ServicoDeProduto.Instancia.OrcamentoSoapToFull(tarefa.Orcamentos);

                                List<EquipamentoFull> equipamentos = ServicoDeEquipamento.Instancia.EquipamentoSoapToFull(tarefa.Equipamentos);

                                List<ProdutoAssociadoTarefa> tarefaProdutos = ProdutosAppToProdutos(tarefa.TarefaProdutos.ToList());

                                List<ServicoAssociadoTarefa> tarefaServicos = ServicosAppToServicos(tarefa.TarefaServicos.ToList());

                                List<CustoAdicionalAssociadoTarefa> tarefaCustosAdicionais = CustosAdicionaisAppToCustosAdicionais(tarefa.TarefaCustosAdicionais.ToList());

                                List<Resposta> respostas = await Task.Run(() => { return RespostaAppToResposta(tarefa, tarefa.RespostasChecklist); });

                                // Because tasks are saved one by one, tasks before a failing one
                                // are already stored when the exception is rethrown.
                                await ServicoDeTarefa.ObtenhaServico().SalveTarefasFromServerAsync(TarefaAppToTarefa(tarefa), tarefa.Relato, tarefa.Assinatura64, tarefa.NomeAssinatura, tarefa.DocAssinatura, respostas, AnexoAppToAnexo(tarefa, tarefa.Anexos), TagTarefaAppToTagTarefa(tarefa.Tags), orcamentos, equipamentos, PausaTarefaAppToPausa(tarefa.Pausas), tarefaProdutos, tarefaServicos, tarefaCustosAdicionais, "", "soap");

                            }

                            retornoWs = true;

                            return;

                        }
                        else
                        {

                            // NT.Error is not copied to exWs here, so the service error is dropped
                            // and the caller only sees false.
                            retornoWs = false;

                            return;

                        }

                    }
                    catch (Exception ex)
                    {

                        // Processing errors are kept and rethrown after the wait, but unlike the
                        // monthly loader they are not reported to monitoring.
                        exWs = ex;

                        return;

                    }
                    finally
                    {

                        /// Termina semáforo
                        semaforoWs.Release();

                    }

                };

                WebService.ObtenhaTarefasDoDia2Async(

                    UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);

            }
            catch (Exception ex)
            {

                exWs = ex;

                semaforoWs.Release();

            }

            /// AGUARDE PROCESSO NO SERVIDOR E REQUISIÇÃO DO WEBSERVICE TERMINAR
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {

                throw exWs;

            }

            return retornoWs;

        }

        /// <summary>
        ///     Carrega checklist da tarefa de consulta, caso existir já respondido não fará nada (anteriormente era utilizado sql extra)
        /// </summary>
        /// <param name="CodigoTarefa"></param>
        public static async Task<Boolean> CarregueChecklistByTarefaAsync(Int64 CodigoTarefa)
        {

            Velnevia_WebServiceSoapClient WebService;

            long startTime;

            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {

                // Uses a one-minute client timeout and asks GetSoap to validate the logged user.
                // The semaphore wait below still uses TIME_OUT_SEMAFOROS_WS.
                WebService = UtilWs.GetSoap(Timeout: TimeSpan.FromMinutes(value: 1), ValidaUserLogado: true);

                if (WebService == null)
                {
                    return false;
                }

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                // This handler is synchronous, so its whole body completes before the finally
                // releases the semaphore.
                WebService.GetChecklistByTarefaCompleted += delegate (Object s, GetChecklistByTarefaCompletedEventArgs NT)
                {

                    try
                    {

                        if (!NT.Cancelled && NT.Error == null)
                        {

                            // Unlike the task loaders, a null result is not replaced by an empty
                            // array; it is passed as is to RespostaAppToResposta.
                            Velnevia_WebService.RespostaApp[] Data = NT.Result;

                            FenraVex.Utilidades.UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            // The local task has to exist already, because its CodigoInterno keys
                            // both the local answers read below and the answers saved. If it is
                            // missing, the property access throws, and that exception is rethrown
                            // to the caller.
                            Tarefa T = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(CodigoTarefa);

                            List<Resposta> respostasServer = RespostaAppToResposta(CodigoTarefa, Data);

                            List<Resposta> respostasLocal = ServicoDeChecklist.ObtenhaServico().ObtenhaResposta(T.CodigoInterno);

                            // Local answers take precedence: a server answer is saved only when no
                            // local answer has the same CodigoCheckList, and it is first tied to
                            // the local task through CodigoTarefaInterno. For example, server
                            // answers for checklist items 10, 11 and 12, with a local answer for
                            // 11, store only 10 and 12.
                            foreach (var respostaServer in respostasServer)
                            {

                                if (!respostasLocal.Select(x => x.CodigoCheckList).Where(x => x == respostaServer.CodigoCheckList).Any())
                                {

                                    respostaServer.CodigoTarefaInterno = T.CodigoInterno;

                                    ServicoDeTarefa.ObtenhaServico().SalveRespostaToTarefaFromServer(respostaServer);

                                }

                            }

                            retornoWs = true;

                        }
                        else
                        {

                            // A cancelled call leaves Error null, so the method returns false
                            // without throwing.
                            exWs = NT.Error;

                        }

                        return;

                    }
                    catch (Exception ex)
                    {

                        exWs = ex;

                        semaforoWs.Release();

                        return;
                    }
                    finally
                    {

                        /// Termina semáforo
                        semaforoWs.Release();

                    }

                };

                WebService.GetChecklistByTarefaAsync(

                    UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, CodigoTarefa);

            }
            catch (Exception ex)
            {

                exWs = ex;

                FenraVex.Utilidades.UtilNewRelic.RecordException(ex);

                semaforoWs.Release();

            }

            /// AGUARDE PROCESSO NO SERVIDOR E REQUISIÇÃO DO WEBSERVICE TERMINAR
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {

                throw exWs;

            }

            return retornoWs;

        }

        /// <summary>
        ///     Carrega históricos de eventos rastreados pelo gestor
        /// </summary>
        /// <param name="codigoExternoCliente"></param>
        public static async Task<List<HistoricoEvento>> CarregueHistoricoEventos(String codigoExternoCliente)
        {


            SemaphoreSlim semaforoLocal = new SemaphoreSlim(1);

            Exception exLocal = null;

            try
            {

                /// AGUARDA CASO OUTRA PROCESSO ESTEJA EXECUTANDO
                await semaforoLocal.WaitAsync(TIME_OUT_LOCK);

                // Returns the list loaded by TaskCarregueHistoricoEventosAssync. Any exception
                // from it goes to TrateExcessao and is then rethrown below.
                return await TaskCarregueHistoricoEventosAssync(codigoExternoCliente);
            }
            catch (Exception ex)
            {

                UtilExcessao.TrateExcessao(ex);

                exLocal = ex;

                semaforoLocal.Release();

            }
            finally
            {

                semaforoLocal.Release();

            }

            if (exLocal != null)
            {

                throw exLocal;

            }

            return new List<HistoricoEvento>();

        }

        /// <summary>
        ///     Método que carrega todo o histórico da tarefa
        /// </summary>
        public static async Task<List<Tarefa>> CarregueListaDeTarefasDoDia()
        {

            Velnevia_WebServiceSoapClient WebService;

            long startTime;

            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            List<Tarefa> retornoWs = new List<Tarefa>();
            // The result stays null when the wait times out or the call is cancelled without an
            // error, while a missing client yields an empty list, so callers must handle both.
            retornoWs = null;
            Exception exWs = null;

            try
            {

                WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return new List<Tarefa>();
                }

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                // Subscribes to the same daily completion event as CarregueTarefasDoDia and saves
                // each task the same way. It also builds the list of tasks that this method
                // returns.
                WebService.ObtenhaTarefasDoDia2Completed += async delegate (Object s, ObtenhaTarefasDoDia2CompletedEventArgs NT)
                {

                    try
                    {

                        if (!NT.Cancelled && NT.Error == null)
                        {

                            // Set to a fresh list on success, so an empty day returns an empty
                            // list rather than null.
                            retornoWs = new List<Tarefa>();

                            Velnevia_WebService.TarefaApp[] dataSoap = NT.Result != null ? NT.Result : new TarefaApp[0];

                            FenraVex.Utilidades.UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            List<Tarefa> listaTarefas = new List<Tarefa>();

                            foreach (Velnevia_WebService.TarefaApp tarefa in dataSoap)
                            {

                                List<OrcamentoFull> orcamentos = ServicoDeProduto.Instancia.OrcamentoSoapToFull(tarefa.Orcamentos);

                                List<EquipamentoFull> equipamentos = ServicoDeEquipamento.Instancia.EquipamentoSoapToFull(tarefa.Equipamentos);

                                List<ProdutoAssociadoTarefa> tarefaProdutos = ProdutosAppToProdutos(tarefa.TarefaProdutos.ToList());

                                List<ServicoAssociadoTarefa> tarefaServicos = ServicosAppToServicos(tarefa.TarefaServicos.ToList());

                                List<CustoAdicionalAssociadoTarefa> tarefaCustosAdicionais = CustosAdicionaisAppToCustosAdicionais(tarefa.TarefaCustosAdicionais.ToList());

                                // Pauses are converted once here and reused both for saving and
                                // for the date adjustment below.
                                List<PauseTarefa> tarefaPausas = PausaTarefaAppToPausa(tarefa.Pausas);

                                List<Resposta> respostas = await Task.Run(() => { return RespostaAppToResposta(tarefa, tarefa.RespostasChecklist); });

                                // The task is saved with its server date. The pause adjustment
                                // below changes only the copy returned in the list.
                                await ServicoDeTarefa.ObtenhaServico().SalveTarefasFromServerAsync(TarefaAppToTarefa(tarefa), tarefa.Relato, tarefa.Assinatura64, tarefa.NomeAssinatura, tarefa.DocAssinatura, respostas, AnexoAppToAnexo(tarefa, tarefa.Anexos), TagTarefaAppToTagTarefa(tarefa.Tags), orcamentos, equipamentos, tarefaPausas, tarefaProdutos, tarefaServicos, tarefaCustosAdicionais, "", "soap");

                                if (tarefaPausas != null && tarefaPausas.Any())
                                {
                                    /// Realizando a troca da data da tarefa caso existir alguma pausa anterior que a data que a tarefa está marcada
                                    if (tarefaPausas.Where(x => x.FimPausa != DateTime.MinValue).Count() > 0)
                                    {

                                        // Pauses without an end carry DateTime.MinValue and sort
                                        // first, so the last item is the pause with the latest
                                        // end. For example, ends of MinValue, 09:00 and 14:00 pick
                                        // the 14:00 pause. If that pause is not the current one,
                                        // the task date becomes its end.
                                        var ultimaPausa = tarefaPausas.OrderBy(x => x.FimPausa).LastOrDefault();

                                        if (ultimaPausa.ehPausaVigente == false && ultimaPausa != null && ultimaPausa.FimPausa != null && ultimaPausa.FimPausa != DateTime.MinValue)
                                        {
                                            // Changes the service object itself, so the
                                            // TarefaAppToTarefa call below sees the new date.
                                            tarefa.DataDatarefa = ultimaPausa.FimPausa;
                                        }

                                    }
                                }

                                // A second conversion is made here instead of reusing the saved
                                // one, because the date may have just changed.
                                listaTarefas.Add(TarefaAppToTarefa(tarefa));

                            }

                            retornoWs = listaTarefas;

                            return;

                        }
                        else
                        {

                            exWs = NT.Error;

                            return;

                        }

                    }
                    catch (Exception ex)
                    {

                        exWs = ex;

                        FenraVex.Utilidades.UtilNewRelic.RecordException(ex);

                        return;

                    }
                    finally
                    {

                        /// Termina semáforo
                        semaforoWs.Release();

                    }

                };

                WebService.ObtenhaTarefasDoDia2Async(

                    UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);

            }
            catch (Exception ex)
            {

                exWs = ex;

                semaforoWs.Release();

            }

            /// AGUARDE PROCESSO NO SERVIDOR E REQUISIÇÃO DO WEBSERVICE TERMINAR
            await semaforoWs.WaitAsync(TimeSpan.FromMinutes(value: 3));

            // This loader waits up to three minutes rather than TIME_OUT_SEMAFOROS_WS.
            if (exWs != null)
            {

                throw exWs;

            }

            return retornoWs;

        }

        /// <summary>
        /// Converts server pauses one to one. The pausas array must be non-null, since foreach over
        /// null throws. Dates that are missing or fail to parse become DateTime.MinValue, the
        /// marker the list loader uses for a pause with no end. The app-side codes are left at 0
        /// and Sync is set true.
        /// </summary>
        private static List<PauseTarefa> PausaTarefaAppToPausa(PauseTarefaApp[] pausas)
        {

            List<PauseTarefa> listaPausas = new List<PauseTarefa>();

            foreach (PauseTarefaApp pausa in pausas)
            {

                listaPausas.Add(

                    new PauseTarefa()
                    {

                        Codigo = pausa.Codigo,
                        CodigoApp = 0,
                        CodigoTarefa = pausa.CodigoTarefa,
                        CodigoTarefaApp = 0,
                        InicioPausa = UtilString.StringToDateTime(pausa.InicioPausa) == null ? DateTime.MinValue : UtilString.StringToDateTime(pausa.InicioPausa) ?? DateTime.MinValue,
                        FimPausa = UtilString.StringToDateTime(pausa.FimPausa) == null ? DateTime.MinValue : UtilString.StringToDateTime(pausa.FimPausa) ?? DateTime.MinValue,
                        Justificativa = pausa.Justificativa,
                        Motivo = pausa.Motivo,
                        ehPausaVigente = pausa.ehPausaVigente,
                        Sync = true

                    }

                );

            }

            return listaPausas;

        }

        /// <summary>
        /// Builds a local Tarefa from a service task. The check-in and check-out flags are true
        /// only when their dates pass DataEhValida. The Sync flags copy those flags, Visualizada
        /// and the receipt-date check.
        /// </summary>
        private static Tarefa TarefaAppToTarefa(TarefaApp T)
        {

            Tarefa t = new Tarefa()
            {
                CodigoTarefa = T.Codigo,
                CodigoTarefaPai = T.CodigoTarefaPai,
                CodigoDe = T.CodigoDe,
                DataDaTarefa = T.DataDatarefa,
                Endereco = T.Endereco,
                Orientacao = T.Orientacao,
                Prioridade = T.Prioridade,
                Latitude = T.Latitude,
                Longitude = T.Longitude,
                CheckIn = UtilData.DataEhValida(T.DataCheckIn),
                DataCheckin = T.DataCheckIn,
                CheckOut = UtilData.DataEhValida(T.DataCheckOut),
                DataCheckOut = T.DataCheckOut,
                Visualizada = T.Visualizada,
                SyncVisualizada = T.Visualizada,
                DataVisualizacao = T.DataVisualizacao,
                TipoDaVisita = Convert.ToInt32(T.TipoTarefa),
                CodigoCliente = T.CodigoCliente,
                CodigoCheckList = T.CodigoChecklist,
                Finalizacao = T.Finalizacao
            };

            // A missing or invalid receipt date is replaced with the current time, and
            // SyncRecebida is then false. Only a receipt date that came from the server counts as
            // synced.
            t.DataRecebimento = UtilData.DataEhValida(T.DataRecebimento) ? T.DataRecebimento : UtilData.Now();
            t.SyncRecebida = UtilData.DataEhValida(T.DataRecebimento);
            t.SyncKm = true;
            t.Quilometragem = T.Quilometragem;
            t.CheckinManual = T.CheckInManual;
            t.CheckOutManual = T.CheckOutManual;
            t.QuilometragemAprovada = T.KmAprovado;
            t.EmPausa = T.emPause;
            t.TempoDuracao = T.TempoDuracao;
            t.CodigoTicket = T.CodigoTicket;
            t.Guid = T.Guid;
            t.ChaveAcesso = T.ChaveAcesso;
            // This is a plain cast: a number with no matching ClassificacaoPeriodicidade member is
            // kept as an unnamed enum value without raising an error.
            t.ClassificacaoPeriodicidade = (Enumeradores.ClassificacaoPeriodicidade)T.ClassificacaoPeriodicidade;
            t.CodigoExterno = T.CodigoExterno;
            t.SyncCheckin = t.CheckIn;
            t.SyncCheckout = t.CheckOut;
            t.CodigoPmoc = T.CodigoPmoc;
            t.Desconto = T.Desconto;

            //Dados NovoTicket
            t.TipoDesconto = T.TipoDesconto;
            t.TelefoneCliente = T.TelefoneCliente;
            t.CategoriaFinanceira = T.CategoriaFinanceira;

            return t;

        }

    }
}
