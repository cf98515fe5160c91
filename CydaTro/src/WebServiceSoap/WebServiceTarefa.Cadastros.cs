/*
 * Downloads task reference data from the SOAP web service into local storage and converts
 * server-side task pieces (answers, attachments, tags, obligations, products, services, extra
 * costs) into local records. Each Task… loader gets a client from UtilWs.GetSoap, subscribes to
 * the operation's Completed event, starts the call, and waits on a SemaphoreSlim created with
 * count 0. Either the handler or the setup catch releases that semaphore, and results and errors
 * come back through captured locals. The public Carregue… wrappers guard loads with shared static
 * locks, pass failures to UtilExcessao and rethrow them after releasing the lock. Successful loads
 * save the items through a local service and then flag that data as synchronized in
 * ServicoDeAmbiente, while one loader instead posts JSON over HttpClient to fetch alarm event
 * history.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Servicos;
using FenraVex.Utilidades;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro.WebServiceSoap
{
    public partial class WebServiceTarefa
    {
        #region Conversoes
        /// <summary>
        /// Converts the server answers of one task into local Resposta records, in the order
        /// received. Answers to the same checklist question get consecutive SequencialFoto values.
        /// </summary>
        // Os itens da tarefa vêm no formato SOAP; os conversores são os dos gêmeos JSON.
        private static List<Objetos.Produtos.ProdutoAssociadoTarefa> ProdutosAppToProdutos(List<TarefaProdutosApp> Itens) =>
            ObjetosJSON.TarefaProdutosApp.TarefaAssociadoProduto(UtilWs.ConvertaSoap<List<ObjetosJSON.TarefaProdutosApp>>(Itens));

        /// <summary>
        /// Services follow the same two-step path as products: ConvertaSoap turns the SOAP items
        /// into the JSON twin type, and that type's converter builds the local associations.
        /// </summary>
        private static List<ServicoAssociadoTarefa> ServicosAppToServicos(List<TarefaServicosApp> Itens) =>
            ObjetosJSON.TarefaServicosApp.TarefaAssociadoServico(UtilWs.ConvertaSoap<List<ObjetosJSON.TarefaServicosApp>>(Itens));

        /// <summary>
        /// Additional costs use the same two-step conversion through their JSON twin type.
        /// </summary>
        private static List<Objetos.Produtos.CustoAdicionalAssociadoTarefa> CustosAdicionaisAppToCustosAdicionais(List<TarefaCustosAdicionaisApp> Itens) =>
            ObjetosJSON.TarefaCustosAdicionaisApp.TarefaAssociadoCustoAdicional(UtilWs.ConvertaSoap<List<ObjetosJSON.TarefaCustosAdicionaisApp>>(Itens));

        /// <summary>
        /// Async overload for callers that have the whole TarefaApp: it loads the equipment list
        /// once, then for each answer maps the server equipment code to a local CodigoApp and
        /// assigns a photo sequence. Example: with answers A1, A2 and A3 to the same checklist and
        /// question, A1 takes the first-answer branch (0, or 1 if it counts as an image), A2 adds 1
        /// and A3 adds 2 to the value the Resposta constructor set.
        /// </summary>
        private async static Task<List<Resposta>> RespostaAppToResposta(TarefaApp TaskApp, RespostaApp[] RespApp)
        {
            List<Resposta> Retorno = new List<Resposta>();

            // The equipment list is fetched on a thread-pool thread through Task.Run and is read
            // once for the whole loop rather than once per answer.
            List<Objetos.Equipamentos.Equipamento> equipamentos = await Task.Run(() =>ServicoDeEquipamento.Instancia.GetEquipamentos());

            foreach (RespostaApp R in RespApp)
            {
                // 0 means no local equipment, used when the answer has no equipment code or no
                // loaded equipment matches it; e.g. CodigoEquipamento 15 matching an equipment
                // whose CodigoApp is 3 gives 3.
                int sequenciaEquipamento = 0;
                if (R.CodigoEquipamento > 0)
                    sequenciaEquipamento = equipamentos.FirstOrDefault(e => e.Codigo == R.CodigoEquipamento)?.CodigoApp ?? 0;

                // The fourth argument is passed as 0, the task code comes from the TarefaApp, and
                // the mapped local equipment sequence goes last.
                Resposta r = new Resposta(R.CodigoChecklist,
                                          R.CodigoPergunta,
                                          TaskApp.Codigo,
                                          0,
                                          R.Resposta,
                                          R.Data,
                                          R.ItemID,
                                          R.Observacao,
                                          R.CodigoEquipamento,
                                          sequenciaEquipamento);

                // CodigoEquipamento is set again from the server answer after construction, so the
                // record carries the server code whatever the constructor stored.
                r.CodigoEquipamento = R.CodigoEquipamento;

                // Only answers already added in this call are searched, so the sequence depends on
                // the order of RespApp and ignores answers from other calls.
                List<Resposta> respostasOfPergunta = Retorno
                    .Where(x => x.CodigoCheckList == R.CodigoChecklist
                                && x.CodigoPergunta == R.CodigoPergunta).ToList();

                if (respostasOfPergunta.Any())
                {
                    // A later answer to the same checklist question adds the count of earlier ones
                    // to the constructor's SequencialFoto, giving each answer its own offset.
                    r.SequencialFoto += respostasOfPergunta.Count();
                }
                else
                {
                    // The question definition is looked up in the local checklist service only for
                    // the first answer of each checklist question, and it may be null when the
                    // question is unknown locally.
                    Pergunta p = ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(R.CodigoPergunta);
                    r.SequencialFoto = 0;

                    // The first answer counts as photo 1 only when its text is not blank and
                    // either the question type is ImagensComDescricao or the record's description
                    // contains the file-storage base address, which is read from an environment
                    // variable with a fixed fallback; otherwise it stays 0.
                    if ((p != null && p.TipoResposta == (int)Enumeradores.TipoCampoRelatorio.ImagensComDescricao) ||
                        (!string.IsNullOrEmpty(r.DescricaoResposta)? r.DescricaoResposta.Contains(Environment.GetEnvironmentVariable("QUAROTRO_URL_ARQUIVOS") ?? "https://producao-arquivos.storage.example") : false))
                        if (!string.IsNullOrWhiteSpace(R.Resposta))
                            r.SequencialFoto = 1;
                }
                Retorno.Add(r);
            }

            return Retorno;
        }
        /// <summary>
        /// Synchronous twin of the overload above for callers that only have the task code. It
        /// loads equipment on the calling thread and applies the same equipment mapping and
        /// SequencialFoto rules, so a change to one overload needs the same change in the other.
        /// </summary>
        private static List<Resposta> RespostaAppToResposta(long codigoTarefa, RespostaApp[] RespApp)
        {
            List<Resposta> Retorno = new List<Resposta>();
            List<Objetos.Equipamentos.Equipamento> equipamentos = ServicoDeEquipamento.Instancia.GetEquipamentos();
            foreach (RespostaApp R in RespApp)
            {
                int sequenciaEquipamento = 0;
                if (R.CodigoEquipamento > 0)
                    sequenciaEquipamento = equipamentos.FirstOrDefault(e => e.Codigo == R.CodigoEquipamento)?.CodigoApp ?? 0;

                Resposta r = new Resposta(R.CodigoChecklist,
                                          R.CodigoPergunta,
                                          codigoTarefa,
                                          0,
                                          R.Resposta,
                                          R.Data,
                                          R.ItemID,
                                          R.Observacao,
                                          R.CodigoEquipamento,
                                          sequenciaEquipamento);

                r.CodigoEquipamento = R.CodigoEquipamento;

                List<Resposta> respostasOfPergunta = Retorno
                    .Where(x => x.CodigoCheckList == R.CodigoChecklist
                                && x.CodigoPergunta == R.CodigoPergunta).ToList();

                if (respostasOfPergunta.Any())
                {
                    r.SequencialFoto += respostasOfPergunta.Count();
                }
                else
                {
                    Pergunta p = ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(R.CodigoPergunta);
                    r.SequencialFoto = 0;

                    if ((p != null && p.TipoResposta == (int)Enumeradores.TipoCampoRelatorio.ImagensComDescricao) ||
                        (!string.IsNullOrEmpty(r.DescricaoResposta)? r.DescricaoResposta.Contains(Environment.GetEnvironmentVariable("QUAROTRO_URL_ARQUIVOS") ?? "https://producao-arquivos.storage.example") : false))
                        if (!string.IsNullOrWhiteSpace(R.Resposta))
                            r.SequencialFoto = 1;
                }
                Retorno.Add(r);
            }

            return Retorno;
        }
        /// <summary>
        /// Builds one AnexoTarefa per server attachment and casts the numeric TipoAnexo directly to
        /// Enumeradores.TipoAnexo; an empty array yields an empty list.
        /// </summary>
        private static List<AnexoTarefa> AnexoAppToAnexo(TarefaApp tarefaApp, AnexoApp[] anexosApp)
        {
            List<AnexoTarefa> Retorno = new List<AnexoTarefa>();
            foreach (AnexoApp anexo in anexosApp)
            {
                // cod is always 0 here; it fills the constructor's second argument and is logged
                // under CodigoInternoTarefa.
                int cod = 0;
                AnexoTarefa a = new AnexoTarefa(anexo.CodigoAnexo,
                                                cod,
                                                tarefaApp.Codigo,
                                                (Enumeradores.TipoAnexo)anexo.TipoAnexo,
                                                anexo.Descricao,
                                                anexo.Rotacao,
                                                anexo.Url,
                                                anexo.CodigoDono,
                                                anexo.Extensao,
                                                anexo.NomeArquivo);

                // A New Relic breadcrumb is recorded for every attachment with its codes,
                // description, rotation, URL, owner, extension and file name before the attachment
                // is added to the result.
                UtilNewRelic.RecordBreadCrumb("Class: WebServiceTarefa | Method: AnexoAppToAnexo",
                    new Dictionary<string, object>
                    {
                        { "CodigoAnexo", anexo.CodigoAnexo },
                        { "CodigoInternoTarefa", cod },
                        { "Codigo", tarefaApp.Codigo },
                        { "Descricao", anexo.Descricao },
                        { "Rotacao", anexo.Rotacao },
                        { "Url", anexo.Url },
                        { "CodigoDono", anexo.CodigoDono },
                        { "Extensao", anexo.Extensao },
                        { "NomeArquivo", anexo.NomeArquivo }
                    });
                Retorno.Add(a);
            }

            return Retorno;
        }
        /// <summary>
        /// Copies each server tag association into a local one. Tag, task, user and date come from
        /// the server item, the third argument is always 0 and the last is always true.
        /// </summary>
        private static List<AssociacaoTagTarefa> TagTarefaAppToTagTarefa(AssTagTarefaApp[] Tags)
        {
            List<AssociacaoTagTarefa> Retorno = new List<AssociacaoTagTarefa>();

            foreach (AssTagTarefaApp T in Tags)
            {
                Retorno.Add(new AssociacaoTagTarefa(T.CodigoTag,
                                                    T.CodigoTarefa,
                                                    0,
                                                    T.CodigoUser,
                                                    T.Data,
                                                    true));
            }

            return Retorno;
        }
        /// <summary>
        /// Maps each server obligation of a task type one-to-one into ObgTipoTarefa, keeping code,
        /// task type, value and note; TaskCarregueTiposDeTarefa uses it for each type's Obrigacoes.
        /// </summary>
        private static List<ObgTipoTarefa> ObgTipoTarefaAppToTipoTarefaApp(ObgTipoTarefaApp[] O)
        {
            List<ObgTipoTarefa> Retorno = new List<ObgTipoTarefa>();

            foreach (ObgTipoTarefaApp P in O)
            {
                Retorno.Add(new ObgTipoTarefa(P.Codigo,
                                              P.TipoTarefa,
                                              P.Valor,
                                              P.Observacao));
            }

            return Retorno;
        }
        #endregion

        #region Motivos De Pausa
        /// <summary>
        /// Carrega os motivos de pausa do WS.</summary>
        /// <param name="Timeout">O tempo que o app irá esperar pela rsposta do ws</param>
        public static async Task<bool> CarregueMotivosPausa(TimeSpan? Timeout = null)
        {
            // Ex carries the exception out of the catch, so it can be rethrown after the finally
            // block has released the lock.
            Exception Ex = null;
            // Records whether WaitAsync granted the lock, so finally releases only a lock that is
            // actually held; an extra Release would raise the semaphore's count.
            bool lockAdquirido = false;
            try
            {
                // If TIME_OUT_LOCK runs out, the load is skipped and the lock is not released.
                lockAdquirido = await LockCarregueMotivosPausa.WaitAsync(TIME_OUT_LOCK);
                // When the wait times out, the method returns false without contacting the server.
                if (!lockAdquirido)
                    return false;
                var retorno = await TaskCarregueMotivosPausa(Timeout);                
                return retorno;
            }
            catch (Exception e)
            {
                // The error goes to UtilExcessao.TrateExcessao first and is then rethrown to the
                // caller after the lock is released.
                UtilExcessao.TrateExcessao(e, false);
                Ex = e;
            }
            finally
            {
                if (lockAdquirido)
                    LockCarregueMotivosPausa.Release();
            }

            if (Ex != null)
                throw Ex;

            return false;
        }
        /// <summary>
        /// Metodo que controla o carregamento de Motivos de pausa
        /// e emite o erro caso tenha falhado
        /// </summary>
        private async static Task<bool> TaskCarregueMotivosPausa(TimeSpan? Timeout)
        {
            CydaTro.Velnevia_WebService.Velnevia_WebServiceSoapClient WebService;
            // The semaphore starts at 0, so the wait below blocks until the Completed handler or
            // the setup catch calls Release.
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            Boolean retornoWs = false;
            Exception exWs = null;

            // Variaveis para verificar se os motivos de pausas estão sincronizadas
            try
            {
                // A null client ends the load with false and no exception, before any handler is
                // attached.
                WebService = UtilWs.GetSoap(Timeout, true);
                if (WebService == null)
                {
                    return false;
                }

                // The start time in Unix milliseconds is later passed to GravaTransacao to time
                // the call.
                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                //Usa este evento para obter o resutado da solicitação
                WebService.GetMotivosPausaCompleted += (s, NT) =>
                {
                    // The finally in this handler releases the semaphore whether saving succeeds
                    // or throws, so the awaiting code wakes up in both cases.
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // The transaction name is the endpoint URI plus the event-args type
                            // name with its namespace and the CompletedEventArgs suffix removed;
                            // e.g. CydaTro.Velnevia_WebService.GetMotivosPausaCompletedEventArgs
                            // becomes GetMotivosPausa, provided ToString returns the type's full
                            // name.
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime); //NewRelic

                            //Itera os motivos do Resultado e salva um por um
                            foreach (MotivoPausaTarefaApp MT in NT.Result)
                            {
                                // Each motive is saved on its own with CodigoApp 0. The sync flag
                                // below is set only after the loop finishes, so an exception
                                // partway through leaves the flag unset and is reported as the
                                // error.
                                ServicoDeTarefa.ObtenhaServico().SalveMotivoPausaTarefa(new MotivoPausaTarefa
                                {
                                    Codigo = MT.Codigo,
                                    Ativo = MT.Ativo,
                                    Descricao = MT.Descricao,
                                    CodigoApp = 0
                                });
                            }

                            //Marca os motivos de pausa como sincronizados
                            ServicoDeAmbiente.ObtenhaServico().AtualizeMotivosPausaTarefaSync();

                            //Marca informação de retorno da chamada
                            retornoWs = true;
                        }
                        else
                        {
                            // A cancelled call with no Error leaves exWs null, so the method
                            // returns false instead of throwing.
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception Ex) { exWs = Ex; }
                    finally { semaforoWs.Release(); }
                };

                //Chama o método assincorono do serviço Soap
                WebService.GetMotivosPausaAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception e)
            {
                exWs = e;
                //NewRelic
                UtilNewRelic.RecordException(e);

                // Releasing here lets the wait below end at once when setup or starting the call
                // throws, instead of waiting for the timeout.
                semaforoWs.Release();
            }

            //Aguarda a tarefa ser completada
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            // This is reached after the handler signals or TIME_OUT_SEMAFOROS_WS elapses. On
            // timeout nothing has been set, so the method returns false; an error captured by the
            // handler or the setup is rethrown here to the caller.
            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
        #endregion

        //carrega os tipos do server e atualiza no app, motivo da pausa e tipo coknsiderar
        public static async Task<bool> CarregueTiposDeTarefa(TimeSpan? Timeout = null)
        {
            // Waits on LockCarregueTiposTarefa with no timeout. CarregueTiposDeAusencia and
            // CarregueCategoriasFinanceira take the same lock, so these three loads run one at a
            // time.
            Exception Ex = null;
            try
            {
                await LockCarregueTiposTarefa.WaitAsync();
                var retorno = await TaskCarregueTiposDeTarefa(Timeout);

                if (retorno)
                {
                    // The end-of-download event for task types is raised only when the load
                    // returned true.
                    CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadTiposDeTarefa);
                }
                return retorno;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                Ex = e;
            }
            finally
            {
                LockCarregueTiposTarefa.Release();
            }

            if (Ex != null)
                throw Ex;

            return false;
        }
        //carrega os tipos de ausencia do server e atualiza no app
        public static async Task<bool> CarregueTiposDeAusencia(TimeSpan? Timeout = null)
        {
            // Follows the same lock, log and rethrow pattern as CarregueTiposDeTarefa and shares
            // its lock, but raises no end-of-download event.
            Exception Ex = null;
            try
            {
                await LockCarregueTiposTarefa.WaitAsync();
                var retorno = await TaskCarregueTiposDeAusencia(Timeout);

                return retorno;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                Ex = e;
            }
            finally
            {
                LockCarregueTiposTarefa.Release();
            }

            if (Ex != null)
                throw Ex;

            return false;
        }
        public static async Task<bool> CarregueCategoriasFinanceira(TimeSpan? Timeout = null)
        {
            // Same pattern again for financial categories, holding the shared task-type lock while
            // the load runs.
            Exception Ex = null;
            try
            {
                await LockCarregueTiposTarefa.WaitAsync();
                var retorno = await TaskCarregueCategoriasFinanceira(Timeout);

                return retorno;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                Ex = e;
            }
            finally
            {
                LockCarregueTiposTarefa.Release();
            }

            if (Ex != null)
                throw Ex;

            return false;
        }
        /// <summary>
        /// Because this loader is public, it can also be called directly without the lock that
        /// CarregueTiposDeTarefa takes.
        /// </summary>
        public async static Task<bool> TaskCarregueTiposDeTarefa(TimeSpan? Timeout = null)
        {            
            CydaTro.Velnevia_WebService.Velnevia_WebServiceSoapClient WebService;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            Boolean retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap(Timeout, true);
                if (WebService == null)
                {
                    return false;
                }

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                //Usa este evento para obter o resutado da solicitação
                WebService.ObtenhaTiposDeTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            TipoTarefaApp[] tiposTarefas = (TipoTarefaApp[])NT.Result;
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime);

                            //Itera os tipos do Resultado e salva tipo por tipo
                            foreach (TipoTarefaApp TT in tiposTarefas)
                            {
                                // Each type is saved together with its obligation list, converted
                                // by ObgTipoTarefaAppToTipoTarefaApp. Task types are flagged as
                                // synchronized only after all of them are saved.
                                ServicoDeTarefa.ObtenhaServico().SalveTipoTarefa(new TipoTarefa(TT.Codigo,
                                                                                                 TT.Descricao,
                                                                                                 TT.TempoPadrao,
                                                                                                 TT.ChecklistPadrao,
                                                                                                 TT.Ativo,
                                                                                                 TT.CategoriaFinanceira),
                                                                                 ObgTipoTarefaAppToTipoTarefaApp(TT.Obrigacoes));
                            }
                            //Marca os tipos de tarefas como sincronizados
                            ServicoDeAmbiente.ObtenhaServico().AtualizeTipoTarefaSincronizada();

                            //Marca informação de retorno da chamada
                            retornoWs = true;
                        }
                        else
                        {
                            // On failure, the stack trace is recorded as a breadcrumb keyed by the
                            // endpoint URI, and a network failure is noticed for that URI with the
                            // current time.
                            exWs = NT.Error;

                            //NewRelic
                            UtilNewRelic.RecordBreadCrumb(WebService.Endpoint.Address.Uri.ToString(), new Dictionary<string, object>
                            {
                                { WebService.Endpoint.Address.Uri.ToString(), exWs.StackTrace}
                            });
                            UtilNewRelic.NoticeNetworkFailure(WebService.Endpoint.Address.Uri.ToString(), DateTimeOffset.Now.ToUnixTimeMilliseconds());
                        }
                    }
                    catch (Exception Ex) { exWs = Ex; }
                    finally { semaforoWs.Release(); }
                };

                //Chama o método assincorono do serviço Soap
                WebService.ObtenhaTiposDeTarefaAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, true);
            }
            catch (Exception e)
            {
                exWs = e;

                //NewRelic
                UtilNewRelic.RecordException(e);

                semaforoWs.Release();
            }

            //Aguarda a tarefa ser completada
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
        /// <summary>
        /// Unlike the task-type loader, this one collects all absence types into one list, saves
        /// them with a single SalveTiposDeAusencia call and records no New Relic transaction.
        /// </summary>
        public async static Task<bool> TaskCarregueTiposDeAusencia(TimeSpan? Timeout = null)
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            Boolean retornoWs = false;
            Exception exWs = null;

            try
            {
                CydaTro.Velnevia_WebService.Velnevia_WebServiceSoapClient WebService = UtilWs.GetSoap(Timeout, true);
                if (WebService == null)
                {
                    return false;
                }

                //Usa este evento para obter o resutado da solicitação
                WebService.ObtenhaTiposDeAusenciaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            MotivoAusenciaApp[] tiposAusencia = NT.Result;
                            List<MotivoAusencia> tipos = new List<MotivoAusencia>();

                            //Itera os tipos do Resultado e monta a lista
                            foreach (MotivoAusenciaApp TT in tiposAusencia)
                            {
                                tipos.Add(new MotivoAusencia(id: TT.Id,
                                                                          descricao: TT.Descricao,
                                                                          descricaoObrigatoria: TT.DescricaoObrigatoria,
                                                                          anexoObrigatorio: TT.AnexoObrigatorio,
                                                                          adesaoId: TT.AdesaoId,
                                                                          removido: TT.Removido));
                            }

                            // The whole list is saved before the absence-type sync flag is set; if
                            // saving throws, the flag stays unset and the error is rethrown after
                            // the wait.
                            ServicoDeAusencia.Instancia.SalveTiposDeAusencia(tipos);

                            //Marca os tipos de ausencia como sincronizados
                            ServicoDeAmbiente.ObtenhaServico().AtualizeTipoAusenciaSincronizada();

                            //Marca informação de retorno da chamada
                            retornoWs = true;
                        }
                        else
                            exWs = NT.Error;
                    }
                    catch (Exception Ex) { exWs = Ex; }
                    finally { semaforoWs.Release(); }
                };

                // The authentication key is refreshed after the handler is attached and before the
                // call starts, and it is sent as the third request argument. If the refresh
                // throws, the catch below captures the error and releases the semaphore.
                string key = await UtilAmbiente.RecarregarAutenticacaoAsync(true, false);
                //Chama o método assincorono do serviço Soap
                WebService.ObtenhaTiposDeAusenciaAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, key);
            }
            catch (Exception e)
            {
                exWs = e;
                semaforoWs.Release();
            }

            //Aguarda a tarefa ser completada
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }

        /// <summary>
        /// Posts a JSON body with the logged user's CodigoAdm and the given client code to the
        /// alarm-event endpoint, whose address comes from an environment variable with a fixed
        /// fallback. A success status turns each returned event into a HistoricoEvento. Any
        /// failure, including deserialization and a non-success status, is logged to New Relic and
        /// yields an empty list, so callers cannot tell an error from having no events.
        /// </summary>
        private static async Task<List<HistoricoEvento>> TaskCarregueHistoricoEventosAssync(string codigoExternoCliente)
        {
            try
            {
                Usuario usuarioLogado = UtilAmbiente.UserLogado;

                string urlUpload = Environment.GetEnvironmentVariable("QUAROTRO_URL_EVENTOS") ?? $"https://eventos-alarme.api.example/default/get-sigma-events";

                var codigoAdm_codigoExternoCliente = new
                {
                    CodigoAdm = usuarioLogado.CodigoAdm,
                    codigoExternoCliente = codigoExternoCliente
                };

                List<HistoricoEvento> listaHistoricoReturn = new List<HistoricoEvento>();

                // The anonymous object is serialized with the property names as written, CodigoAdm
                // and codigoExternoCliente, and sent as UTF-8 application/json.
                HttpContent content = new StringContent(JsonConvert.SerializeObject(codigoAdm_codigoExternoCliente), Encoding.UTF8, "application/json");

                // A new HttpClient is created and disposed for each call.
                using (HttpClient httpClient = new HttpClient())
                {
                    HttpResponseMessage responseMessage = await httpClient.PostAsync(urlUpload, content);

                    if (responseMessage.IsSuccessStatusCode)
                    {
                        var eventosRetorno = JsonConvert.DeserializeObject<List<ObjetosJSON.EventosDeAlarmeApp>>(await responseMessage.Content.ReadAsStringAsync());
                        foreach (var u in eventosRetorno)
                        {
                            // DataRegistro is display text: the prefix "Registrado em " followed
                            // by the start date in the current culture's short date format.
                            listaHistoricoReturn.Add(new HistoricoEvento
                            {
                                CodigoEvento = u.Code,
                                DataRegistro = "Registrado em " + u.StartDate.ToShortDateString(),
                                Particao = u.PartitionCode,
                                Descricao = u.Description
                            });
                        }

                        return listaHistoricoReturn;
                    }
                    else
                    {
                        // A non-success status becomes an exception carrying the status code, so
                        // it takes the same logging and empty-list path as other failures.
                        throw new Exception("Erro: " + responseMessage.StatusCode.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordException(ex);
                return new List<HistoricoEvento>();
            }
        }
        /// <summary>
        /// Saves each financial category with its Id, description and Removido flag and then flags
        /// categories as synchronized. As in the absence loader, the request carries a freshly
        /// refreshed authentication key.
        /// </summary>
        public async static Task<bool> TaskCarregueCategoriasFinanceira(TimeSpan? Timeout = null)
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            Boolean retornoWs = false;
            Exception exWs = null;

            try
            {
                CydaTro.Velnevia_WebService.Velnevia_WebServiceSoapClient WebService = UtilWs.GetSoap(Timeout, true);
                if (WebService == null)
                {
                    return false;
                }

                //Usa este evento para obter o resutado da solicitação
                WebService.ObtenhaCategoriasFinanceirasCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {

                            //Itera as categorias do Resultado e salva uma por uma
                            foreach (CategoriaFinanceiraApp item in NT.Result)
                            {
                                ServicoDeTarefa.ObtenhaServico().SalveCategoriaFinanceiraTarefa(new CategoriaFinanceiraTarefa(item.Id, item.Descricao, item.Removido));
                            }

                            ServicoDeAmbiente.ObtenhaServico().AtualizeCategoriasFinanceirasSincronizada();

                            //Marca informação de retorno da chamada
                            retornoWs = true;
                        }
                        else
                            exWs = NT.Error;
                    }
                    catch (Exception Ex) { exWs = Ex; }
                    finally { semaforoWs.Release(); }
                };

                string key = await UtilAmbiente.RecarregarAutenticacaoAsync(true, false);
                //Chama o método assincorono do serviço Soap
                WebService.ObtenhaCategoriasFinanceirasAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, key);
            }
            catch (Exception e)
            {
                exWs = e;
                semaforoWs.Release();
            }

            //Aguarda a tarefa ser completada
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
        /// <summary>
        /// Unlike the other public loaders, this one takes no lock and does not rethrow: any
        /// exception is passed to TrateExcessao and the result is false.
        /// </summary>
        public static async Task<bool> CarregueHistoricoRelatorioTarefaEmail()
        {
            try
            {
                var retorno = await TaskCarregueHistoricoRelatorioTarefaEmail();
                return retorno;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }

            return false;
        }
        private async static Task<bool> TaskCarregueHistoricoRelatorioTarefaEmail()
        {
            CydaTro.Velnevia_WebService.Velnevia_WebServiceSoapClient WebService;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            Boolean retornoWs = false;
            Exception exWs = null;

            try
            {
                // A null timeout is passed to GetSoap here, unlike the other loaders, which
                // forward their Timeout argument.
                WebService = UtilWs.GetSoap(null, true);
                if (WebService == null)
                {
                    return false;
                }

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                //Usa este evento para obter o resutado da solicitação
                WebService.ObtenhaHistoricoEnvioRelatorioTarefaEmailCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            List<RegistroEmailTarefa> registroEnviosEmailTarefa = new List<RegistroEmailTarefa>();
                            RegistroEmailApp[] registroEnviosEmailTarefaApp = (RegistroEmailApp[])NT.Result;

                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime);

                            //Itera os registros do Resultado e monta a lista
                            foreach (RegistroEmailApp registroEnvioEmailTarefaApp in registroEnviosEmailTarefaApp)
                            {
                                // Each record is linked to the local task found by its server
                                // code; when no task is found, the internal code is 0.
                                var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(registroEnvioEmailTarefaApp.CodigoTarefa, "");
                                registroEnviosEmailTarefa.Add(new RegistroEmailTarefa(registroEnvioEmailTarefaApp.CodigoTarefa,
                                                                                      tarefa?.CodigoInterno ?? 0,
                                                                                      registroEnvioEmailTarefaApp.CodigoUser,
                                                                                      registroEnvioEmailTarefaApp.Destinatario,
                                                                                      registroEnvioEmailTarefaApp.Data));
                            }

                            // All records are saved in one call, and only then is the email
                            // history flagged as loaded.
                            ServicoDeTarefa.ObtenhaServico().SalveRegistroEnvioEmailTarefabyServer(registroEnviosEmailTarefa);
                            ServicoDeAmbiente.ObtenhaServico().AtualizeHistoricoEmailTarefaCarregado();

                            //Marca informação de retorno da chamada
                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception Ex) { exWs = Ex; }
                    finally { semaforoWs.Release(); }
                };

                //Chama o método assincorono do serviço Soap
                WebService.ObtenhaHistoricoEnvioRelatorioTarefaEmailAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception e)
            {
                // Setup failures are reported to TrateExcessao and New Relic here and are rethrown
                // after the wait.
                UtilExcessao.TrateExcessao(e, false);
                UtilNewRelic.RecordException(e);
                exWs = e;
                semaforoWs.Release();
            }

            //Aguarda a tarefa ser completada
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
    }
}
