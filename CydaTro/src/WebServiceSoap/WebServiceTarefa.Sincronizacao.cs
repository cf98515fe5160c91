/*
 * Pushes locally stored, unsent task data to the server in a fixed order. SincronizeAsync is the
 * entry point: it runs a throttled attachment resilience check and loads task types. Then, for
 * each kind of pending change (open tasks, checklist answers, arrival and departure dates,
 * check-ins, check-outs, reschedules, displacements, views, deliveries, deleted attachments, km,
 * captions, edits, tags, e-mails, pauses, absences), it asks the local service for the pending
 * list and sends each item. Non-image attachments returned by the answer step are held back and
 * sent last. Static fields hold shared state: the time and interval of the resilience check, and
 * per-operation semaphores created with a count of one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using FenraVex.Utilidades;
using Tarefa = CydaTro.Objetos.Tarefa;

namespace CydaTro.WebServiceSoap
{
    public partial class WebServiceTarefa
    {
        /// <summary>
        /// Each SemaphoreSlim below is created with an initial count of 1, so only one holder can
        /// be inside at a time, and each is paired with a one-minute timeout field.
        /// </summary>
        private static readonly TimeSpan LockEmailTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockEmail = new SemaphoreSlim(1);
        private static readonly TimeSpan LockPausaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockPausa = new SemaphoreSlim(1);
        /// <summary>
        /// Time of the last resilience check. It starts at DateTime.MinValue, so the elapsed-time
        /// test in ExecutarChecagemDeResilienciaAsync passes on the first non-manual sync.
        /// </summary>
        public static DateTime UltimaChecagemDeAnexos { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Minimum seconds between non-manual resilience checks. ExecutarChecagemDeResilienciaAsync
        /// changes it only when it is 0 and the check throws, setting it to 60.
        /// </summary>
        public static int IntervaloDaProximaConsultaEmSegundos { get; set; } = 180; //3 minutos
        /// <summary>
        /// Hour window passed to ObtenhaCodigosDeTarefasPorHoras to choose which tasks the
        /// resilience check inspects.
        /// </summary>
        public static int FaixaDeHorasLimiteDeHorasParaListagemDeTarefas { get; set; } = 48; //48 horas

        /// <summary>
        /// A general semaphore with count 1, plus two one-minute timeouts, held alongside the
        /// per-operation locks.
        /// </summary>
        private static SemaphoreSlim Semaforo { get; set; } = new SemaphoreSlim(1);
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);
        private static TimeSpan TIME_OUT_LOCK = TimeSpan.FromMinutes(1);

        private static readonly TimeSpan LockSyncTagTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSyncTag = new SemaphoreSlim(1);

        private static readonly TimeSpan LockDelTagTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDelTag = new SemaphoreSlim(1);

        private static readonly TimeSpan LockCheckinTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockCheckin = new SemaphoreSlim(1);

        private static readonly TimeSpan LockCheckOutTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockCheckOut = new SemaphoreSlim(1);

        private static readonly TimeSpan LockDelAnexoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDelAnexo = new SemaphoreSlim(1);

        private static readonly TimeSpan LockEditLegendaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockEditLegenda = new SemaphoreSlim(1);

        private static readonly TimeSpan LockKmTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockKm = new SemaphoreSlim(1);

        private static readonly TimeSpan LockDeslocamentoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDeslocamento = new SemaphoreSlim(1);

        private static readonly TimeSpan LockCancelDeslocamentoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockCancelDeslocamento = new SemaphoreSlim(1);

        private static readonly TimeSpan LockTaskVisualizadaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockTaskVisualizada = new SemaphoreSlim(1);

        private static readonly TimeSpan LockChegadaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockChegada = new SemaphoreSlim(1);

        private static readonly TimeSpan LockSaidaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSaida = new SemaphoreSlim(1);

        private static readonly TimeSpan LockSyncEdicaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSyncEdicao = new SemaphoreSlim(1);

        /// <summary>
        /// Kept as settable static properties, unlike the readonly lock fields above, so they can
        /// be replaced at runtime.
        /// </summary>
        private static SemaphoreSlim LockCarregueMotivosPausa { get; set; } = new SemaphoreSlim(1);
        private static SemaphoreSlim LockCarregueTiposTarefa { get; set; } = new SemaphoreSlim(1);

        /// <summary>
        /// Returns true only when every step below finishes. On an exception it logs and returns
        /// false, or, when stopSeErro is true, rethrows after logging. Most per-item send calls
        /// also receive stopSeErro.
        /// </summary>
        public static async Task<bool> SincronizeAsync(bool stopSeErro = false, bool ehSyncManual = false)
        {
            // Holds the exception outside the catch block so it can be rethrown after logging when
            // stopSeErro is set.
            Exception _ex = null;
            try
            {
                // The breadcrumb uses the logged user's code as the dictionary key and the user's
                // name as its value, next to the two flags.
                UtilNewRelic.RecordBreadCrumb("SincronizeAsync", new Dictionary<string, object>
                {
                    { nameof(ehSyncManual), ehSyncManual },
                    { nameof(stopSeErro), stopSeErro },
                    { UtilAmbiente.UserLogado.Codigo.ToString(), UtilAmbiente.UserLogado.Nome }
                });


                // Como o sync é uma iteração bem grande onde temos recursividade, diminuimos a chance de lentidão
                // criando novas variáveis com os dados que irão ser utilizados. O nosso sync não funciona EXATAMENTE
                // como o BO, ele nas versões mais novas permite trabalhar offline, então a recursividade usada no BO
                // atualmente não se aplica a este projeto
                await ExecutarChecagemDeResilienciaAsync(ehSyncManual);

                // A failure while loading task types is logged and swallowed, so the rest of the
                // sync still runs.
                try
                {
                    await CarregueTiposDeTarefa();
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                }

                // Tasks created locally are sent before the answer and attachment step. That step
                // resolves a missing task code from the task's internal code and skips attachments
                // whose code is still 0.
                List<Tarefa> tarefasAbertasSemSync = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasAbertaNoLocalNaoEnviadas();
                foreach (Tarefa t in tarefasAbertasSemSync)
                    await SalveTarefaAbertaNoLocalAsync(t, stopSeErro);

                /// Esse método não faz nada se não tiver equipamento vinculado
                ServicoDeTarefa.ObtenhaServico().AtualizeCodigosTarefasDeEquipamentosVinculados();

                // Sends checklist answers and image attachments now. The returned list holds the
                // remaining attachments, which are sent at the end of this method.
                List<AnexoTarefa> anexosOutros = await SincronizeRespostasNaoEnviadas(stopSeErro);

                var syncDataChegada = ServicoDeTarefa.ObtenhaServico().ObtenhaSyncDataChegadaNaoEnviado();
                foreach (Tarefa tarefa in syncDataChegada)
                    await AtualizeDataChegadaAssync(tarefa, null, stopSeErro);

                var syncDataSaida = ServicoDeTarefa.ObtenhaServico().ObtenhaSyncDataSaidaNaoEnviado();
                foreach (Tarefa tarefa in syncDataSaida)
                    await AtualizeDataSaidaAssync(tarefa, null, stopSeErro);

                var syncCheckIn = ServicoDeTarefa.ObtenhaServico().ObtenhaCheckInsNaoEnviados();
                foreach (Tarefa tarefa in syncCheckIn)
                    await SalveCheckInAssync(tarefa, null, stopSeErro);

                var syncCheckOut = ServicoDeTarefa.ObtenhaServico().ObtenhaCheckOutsNaoEnviados();
                // A check-out is sent only when its task's check-in is already synced. Otherwise
                // it stays pending for a later sync.
                foreach (Tarefa tarefa in syncCheckOut)
                    if (tarefa.SyncCheckin) // O bo agora também verifica isso
                        await SalveCheckoutAssync(tarefa, null, stopSeErro);

                List<Tarefa> tarefasReagendadas = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasReagendadasNoSync();
                foreach (Tarefa tarefa in tarefasReagendadas)
                    await ReagendeTarefaAssync(tarefa, stopSeErro);

                var deslocamentos = ServicoDeTarefa.ObtenhaServico().ObtenhaDeslocamentosNaoEnviados();
                foreach (Tarefa tarefa in deslocamentos)
                    await AtualizeDeslocamentoAssync(tarefa, stopSeErro);

                var cancelamentosDeslocamentosNaoEnviados = ServicoDeTarefa.ObtenhaServico().ObtenhaCancelamentosDeslocamentosNaoEnviados();
                foreach (Tarefa tarefa in cancelamentosDeslocamentosNaoEnviados)
                    await AtualizeDeslocamentoCanceladoAssync(tarefa, stopSeErro);

                var tarefasVisualizadasNaoSync = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasVisualizadasNaoSync();
                foreach (Tarefa tarefa in tarefasVisualizadasNaoSync)
                    await TaskAtualizetarefasVisualizadasAssync(tarefa);

                var tarefasEntreguesNaoSync = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEntreguesNaoSync();
                foreach (Tarefa tarefa in tarefasEntreguesNaoSync)
                    await AtualizeTarefaEntregueAssync(tarefa, stopSeErro);

                List<AnexoTarefa> anexosExcluidos = ServicoDeTarefa.ObtenhaServico().ObtenhaAnexosExcluidosNaoEnviados();
                foreach (AnexoTarefa anexoTarefa in anexosExcluidos)
                    await ExcluaAnexoAssync(anexoTarefa.CodigoAbs, stopSeErro);

                List<Tarefa> tarefasKm = ServicoDeTarefa.ObtenhaServico().ObtenhaKmNaoSync();
                foreach (Tarefa tarefa in tarefasKm)
                    await AtualizeKmTarefaAssync(tarefa.CodigoTarefa, tarefa.Quilometragem, stopSeErro);

                List<AnexoTarefa> legendasAnexos = ServicoDeTarefa.ObtenhaServico().ObtenhaLegendasNaoEnviadas();
                foreach (AnexoTarefa anexo in legendasAnexos)
                    await AtualizeLegendaAnexoAssync(anexo.CodigoAbs, anexo.Observacao, stopSeErro);
                // Each locally edited task is resent with its costs, products, services and
                // discount packed into a CustosTemporariosNovaTarefa.
                List<Tarefa> tarefasEditadas = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEditadasNaoSync();
                foreach (Tarefa tarefa in tarefasEditadas)
                {
                    // The logged user's code is passed as the client code for every edited task.
                    long codigoCliente = UtilAmbiente.UserLogado.Codigo;
                    var custosTemporariosAppGestor = new CustosTemporariosNovaTarefa
                    {
                        CustosAdicionaisAssociados = tarefa.CustosAdicionaisAssociados,
                        ProdutosAssociados = tarefa.ProdutosAssociados,
                        ServicosAssociados = tarefa.ServicosAssociados,
                        Desconto = tarefa.Desconto,
                        TipoDesconto = tarefa.TipoDesconto
                    };
                    // The edit is marked synced only when the call returns an empty collection.
                    // Any returned item leaves the task pending.
                    if (!(await EditeTarefaAppGestorAsync(tarefa.CodigoTarefa, tarefa.CodigoInterno, codigoCliente, tarefa.DataDaTarefa, tarefa.Prioridade, tarefa.TipoDaVisita, tarefa.CodigoCheckList, tarefa.Orientacao, custosTemporariosAppGestor, tarefa.CategoriaFinanceira)).Any())
                        ServicoDeTarefa.ObtenhaServico().AtualizeEdicaoTarefaSync(tarefa.CodigoInterno);
                }

                var tags = ServicoDeTarefa.ObtenhaServico().ObtenhaTagsTarefaNaoSync();
                foreach (AssociacaoTagTarefa a in tags)
                    await AddTagTarefaAssync(a, stopSeErro);

                var dels = ServicoDeTarefa.ObtenhaServico().ObtenhaTagsDelNaoSync();
                foreach (AssociacaoTagTarefa a in dels)
                    await DeleteTagAssync(a, stopSeErro);

                var emailsNaoEnviados = ServicoDeTarefa.ObtenhaServico().GetEmailsTarefaNaoEnviados();
                foreach (var item in emailsNaoEnviados)
                    await EnvieRelatorioTarefaPorEmailAsync(item);
                // Pauses are sent in list order and the loop stops at the first failure. Later
                // pauses are not sent while an earlier one is unsent.
                var pausasNaoSync = ServicoDeTarefa.ObtenhaServico().GetPausasNaoSync();
                foreach (var item in pausasNaoSync)
                {
                    bool sucesso = await PauseContinueTaskAsync(item);
                    if (!sucesso)
                        break;
                }
                // Each absence is sent with its attachments. SalveAusenciaServidorAsync catches
                // its own errors, so one failing absence does not stop the others.
                var ausenciasNaoSynced = ServicoDeAusencia.Instancia.GetAusenciasNaoSync();
                foreach (var ausencia in ausenciasNaoSynced)
                {
                    var anexos = ServicoDeAusencia.Instancia.ObtenhaAnexosAusencia(ausencia.CodigoInterno);
                    await SalveAusenciaServidorAsync(ausencia, anexos);
                }

                // sempre sincronizar assinatura depois de sincronizar o CheckoutAssync
                foreach (AnexoTarefa anexo in anexosOutros)
                {
                    // Signatures are routed to SalveAssinaturaAsync, with a breadcrumb of the
                    // attachment. All other deferred attachments go to SalveAnexoAsync.
                    if (anexo.TipoAnexo == Enumeradores.TipoAnexo.Assinatura)
                    {
                        UtilNewRelic.RecordBreadCrumb($"AnexoTarefa{Enumeradores.TipoAnexo.Assinatura}", new Dictionary<string, object>
                        {
                            { "Anexo" + nameof(Enumeradores.TipoAnexo.Assinatura), anexo },
                            { nameof(stopSeErro), stopSeErro },
                        });
                        await SalveAssinaturaAsync(anexo, stopSeErro);
                        continue;
                    }
                    await SalveAnexoAsync(anexo, stopSeErro);
                }
                // Reached only when no step threw past its own handling.
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                // With stopSeErro false the exception is only logged and the method falls through
                // to return false.
                if (stopSeErro)
                    _ex = ex;
            }
            if (_ex != null)
                throw _ex;
            return false;
        }

        /// <summary>
        /// Rotina para verificar se a ausencia synced, para usar no SyncAsync, caso ela nao esteja synced, inicia a rotina delas no server.
        /// <para>Caso ausencia seja synced, tenta atualizar os anexos dela.</para>
        /// </summary>
        /// <param name="ausencia"></param>
        /// <param name="anexos"></param>
        public static async Task SalveAusenciaServidorAsync(AusenciaTarefa ausencia, List<AnexoAusenciaTarefa> anexos)
        {
            // Exceptions are logged and not rethrown, so callers in a loop keep going.
            try
            {
                // An absence that already has a server Id and is flagged as synced is skipped. A
                // missing Id or an unset flag sends it again.
                if (ausencia.Id != Guid.Empty && ausencia.Sync)
                    return;

                await TaskSalveAusenciaServidorAsync(ausencia, anexos); //cria a ausencia no webservice, e, caso não de erro, salva os anexos da mesma e atualiza o syncstatus no local dela
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }

        /// <summary>
        /// Throttles the resilience check. For example, with the default interval of 180, a
        /// non-manual sync 120 seconds after the last check skips it, and one 180 or more seconds
        /// after runs it. A manual sync always runs it.
        /// </summary>
        public static async Task ExecutarChecagemDeResilienciaAsync(bool ehSyncManual)
        {
            // O sync da bastante trabalho para realizar as verificações mesmo sem alteração nenhuma,
            // Por isso, não faz sentido rodar sempre tentando verificar situações que gerem as
            // requisições pendentes. Podemos tentar essas situações no máximo 1x a cada intervalo definido.
            // Exceto no caso de ser uma sync manual
            if (ehSyncManual || DateTime.Now.Subtract(UltimaChecagemDeAnexos).TotalSeconds >= IntervaloDaProximaConsultaEmSegundos)
            {
                try
                {
                    // The timestamp is updated before the call, so a check that throws still waits
                    // a full interval before the next non-manual attempt.
                    UltimaChecagemDeAnexos = DateTime.Now;
                    // The task codes come from the local service for the configured hour window
                    // and are passed as an array.
                    await AvalieAnexosNaoSincronizadosResilienciaSync(ServicoDeTarefa.ObtenhaServico().ObtenhaCodigosDeTarefasPorHoras(FaixaDeHorasLimiteDeHorasParaListagemDeTarefas).ToArray());
                }
                catch (Exception)
                {
                    // The exception is swallowed without logging. Only an interval of 0 is raised
                    // to 60; any other value is left unchanged.
                    if (IntervaloDaProximaConsultaEmSegundos == 0)
                        IntervaloDaProximaConsultaEmSegundos = 60;
                }
            }
        }

        /// <summary>
        /// Sends unsent checklist answers, photo answers first, then the rest, then deleted
        /// answers. Returns the non-image attachments for the caller to send later.
        /// </summary>
        private static async Task<List<AnexoTarefa>> SincronizeRespostasNaoEnviadas(bool stopSeErro)
        {
            List<AnexoTarefa> anexosOutros = new List<AnexoTarefa>();
            // While a questionnaire is open and auto-save is off, nothing is sent and an empty
            // list is returned, so the caller also has no deferred attachments.
            if (UtilAmbiente.ObterEstaEmQuestionario() && !UtilAmbiente.Ambiente.SalvamentoAutomaticoQuestionario)
                return anexosOutros;
            List<Resposta> respostasNaoEnviadas = ServicoDeChecklist.ObtenhaServico().ObtenhaRespostasNaoEnviadasServer();
            // Answers whose question has TipoResposta 12 take the photo path. Answers with a null
            // Pergunta fall to the other path.
            List<Resposta> respostasComFoto = respostasNaoEnviadas.Where(x => x.Pergunta?.TipoResposta == 12).ToList();

            await SincronizeRespostasComFoto(respostasComFoto);

            // Except compares with the type's equality, so the non-photo list is every unsent
            // answer not picked as a photo answer.
            anexosOutros = await SincronizeRespostasSemFoto(respostasNaoEnviadas.Except(respostasComFoto).ToList(), stopSeErro);
            // Deleted answers are sent after the new ones.
            await SincronizeRespostasExcluidas(stopSeErro);
            
            return anexosOutros;
        }

        private static async Task SincronizeRespostasComFoto(List<Resposta> respostasComFoto)
        {
            // A null or empty list sends nothing.
            if (respostasComFoto == null || !respostasComFoto.Any())
                return;

            // Selects only the answer groups (by Id) that mix entries with an equipment code above
            // 0 and entries with code 0. Those groups are handed to ReatribuirEquipamentoResposta
            // before sending.
            List<IGrouping<string, Resposta>> chunks = respostasComFoto.GroupBy(x => x.Id).Where(g => g.Any(item => item.CodigoEquipamento > 0) && g.Any(item => item.CodigoEquipamento == 0)).ToList();

            if (chunks?.Any() == true)
                ReatribuirEquipamentoResposta(chunks);

            var dicGrupo = new Dictionary<string, List<Resposta>>();

            // For each distinct photo answer, per RespostaComFotoComparer, all photos of that
            // question are reloaded from the local store and keyed by ChaveAgrupaFoto. A later
            // item with the same key overwrites the earlier list.
            foreach (var item in respostasComFoto.Distinct(new RespostaComFotoComparer()))
            {
                var chunkDaPergunta = ServicoDeChecklist.ObtenhaServico().ObtenhaFotosDaPergunta(
                        item.CodigoTarefaInterno,
                        item.CodigoCheckList,
                        item.CodigoPergunta,
                        item.Id);

                dicGrupo[item.ChaveAgrupaFoto] = chunkDaPergunta;
            }

            foreach (var key in dicGrupo.Keys)
            {
                var listaDeRespostas = dicGrupo[key];
                // Each key is sent once with its whole photo list. The identifiers come from the
                // first entry with SequencialFoto above 0; a list with no such entry is not sent.
                var respostaEnvio = listaDeRespostas.FirstOrDefault(x => x.SequencialFoto > 0);
                if (respostaEnvio != null) await WebServiceChecklist.RespondaPerguntaComFotoAsync(respostaEnvio.CodigoTarefaAbs, respostaEnvio.CodigoCheckList, respostaEnvio.CodigoPergunta, respostaEnvio.Id, listaDeRespostas);
            }
        }

        private static async Task<List<AnexoTarefa>> SincronizeRespostasSemFoto(List<Resposta> respostasNaoEnviadas, bool stopSeErro)
        {
            // Same equipment regrouping as the photo path, applied to the non-photo answers.
            var chunks = respostasNaoEnviadas.GroupBy(x => x.Id).Where(g => g.Any(item => item.CodigoEquipamento > 0) && g.Any(item => item.CodigoEquipamento == 0)).ToList();

            if (chunks?.Any() == true)
                ReatribuirEquipamentoResposta(chunks);

            // Non-photo answers are sent one at a time, each call receiving stopSeErro.
            foreach (var resposta in respostasNaoEnviadas)
                await WebServiceChecklist.RespondaChecklistAsync(resposta, stopSeErro);

            var anexosNaoSync = ServicoDeTarefa.ObtenhaServico().ObtenhaAnexosNaoEnviados();

            // A intenção de separar os assim é somente para fazer com que anexos jpg e png sejam enviados primeiro para que tenham tempo de serem otimizados durante as outras sincronizacoes
            List<AnexoTarefa> anexosCritico = anexosNaoSync.Where(x => x.Extensao.ToLower().Contains(".jpg") || x.Extensao.ToLower().Contains(".png")).ToList();
            // Everything that is not jpg or png is returned to SincronizeAsync and sent at the end
            // of the sync.
            List<AnexoTarefa> anexosOutros = anexosNaoSync.Except(anexosCritico).ToList();

            foreach (AnexoTarefa anexo in anexosCritico)
            {
                // An attachment saved before its task reached the server has code 0. The external
                // code is looked up by internal code and, when found, is written to the attachment
                // and to the local store.
                if (anexo.CodigoTarefa == 0 && anexo.CodigoInternoTarefa > 0)
                {
                    long codigoTarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaCodigoExternoPeloInterno(anexo.CodigoInternoTarefa);
                    if (codigoTarefa > 0)
                    {
                        anexo.CodigoTarefa = codigoTarefa;
                        ServicoDeTarefa.ObtenhaServico().AtualizeCodigoTarefaNoAnexo(anexo.Codigo, anexo.CodigoInternoTarefa, codigoTarefa);
                    }
                }

                // Attachments whose task code is still 0 are not sent and remain pending for a
                // later sync.
                if (anexo.CodigoTarefa > 0)
                {
                    // sempre sincronizar assinatura depois de sincronizar o CheckoutAssync
                    if (anexo.TipoAnexo == Enumeradores.TipoAnexo.Assinatura)
                    {
                        // Signatures take their own save path, and continue skips the generic
                        // SalveAnexoAsync call.
                        await SalveAssinaturaAsync(anexo, stopSeErro);
                        continue;
                    }

                    await SalveAnexoAsync(anexo, stopSeErro);
                }
            }

            return anexosOutros;
        }
    }
}
