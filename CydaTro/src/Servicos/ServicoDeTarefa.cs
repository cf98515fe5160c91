/*
 * Acts as the task service for the app: it wraps one shared MapeadorDeTarefa for local storage and
 * hands work to either the REST or the SOAP task web service, choosing REST only where
 * UtilAmbiente.ehOnPremise is checked. Most members pass straight through to the mapper. A few
 * hold real logic: the manual sync that reconciles local tasks with the server list, the
 * pending-count calculation built from the task type's obligations and checklists, display
 * filters, the same-minute conflict check, pause and continue, the summary of unsynced items and
 * the GPS impact check. The instance, the mapper and the MQTT facade are static and shared.
 * ObtenhaServico must run before any call that uses Mapeador, because it is the only place that
 * creates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CydaTro.Gerentes;
using CydaTro.Objetos;
using System.Threading.Tasks;
using CydaTro.Mapeadores;
using CydaTro.WebServiceSoap;
using CydaTro.WebserviceRest;
using System.Net.Http;
using FenraVex.Interfaces;
using Newtonsoft.Json;
using CydaTro.Objetos.Produtos;
using CydaTro.Objetos.Equipamentos;

namespace CydaTro.Servicos
{
    public partial class ServicoDeTarefa
    {
        /// <summary>
        /// Singleton created lazily by ObtenhaServico and returned by it afterwards.
        /// </summary>
        private static ServicoDeTarefa _instancia;
        /// <summary>
        /// Static mapper shared by every instance. It is assigned only in ObtenhaServico, so an
        /// instance built with either constructor throws on any mapper call until ObtenhaServico
        /// has run once.
        /// </summary>
        private static MapeadorDeTarefa Mapeador { get; set; }
        /// <summary>
        /// Static, so each call to the one-argument constructor replaces the facade for all
        /// instances. GetTarefasJsonAsync reads it with ?., so while it is null nothing is
        /// published.
        /// </summary>
        static IMqttServiceFacade _MqttServiceFacade;

        #region [ Construtor ]
        /// <summary>
        /// Sets only the shared MQTT facade. It neither creates the mapper nor registers itself as
        /// _instancia, so it must be paired with ObtenhaServico.
        /// </summary>
        public ServicoDeTarefa(IMqttServiceFacade _iMqttServiceFacade)
        {
            _MqttServiceFacade = _iMqttServiceFacade;
        }

        /// <summary>
        /// Leaves the static facade as it was; ObtenhaServico uses this constructor for the
        /// singleton.
        /// </summary>
        public ServicoDeTarefa() { }


        /// <summary>
        /// On the first call both the singleton and the mapper are created. Every later call
        /// returns that same instance and leaves the mapper untouched. Static helpers in this
        /// class, such as RecarregueTask, go through here.
        /// </summary>
        public static ServicoDeTarefa ObtenhaServico()
        {
            if (_instancia == null)
            {
                _instancia = new ServicoDeTarefa();
                Mapeador = new MapeadorDeTarefa();
            }
            return _instancia;
        }
        #endregion
        /// <summary>
        /// Changes only the local copy of the task's coordinates; sending to the server is left to
        /// the caller.
        /// </summary>
        public void EditeTarefa(int CodigoInterno, double Latitude, double Longitude)
        {
            Mapeador.EditeTarefa(CodigoInterno, Latitude, Longitude);
        }

        /// <summary>
        /// Sends the edited task through the REST client when the environment is on-premise, and
        /// through the SOAP client otherwise. The local store is not touched here.
        /// </summary>
        public void EditeTarefaToServer(Tarefa T)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                WebserviceRest.WebServiceTarefa.EditeTarefa(T);
            }
            else
            {
                WebServiceSoap.WebServiceTarefa.EditeTarefa(T);
            }

        }

        /// <summary>
        /// On-premise, the REST client reloads every task and nothing is reconciled here. Otherwise
        /// the server's list of the day drives two passes: the first applies changed dates to
        /// matching local tasks, and the second deletes or overwrites the filtered local tasks
        /// depending on whether the server still lists them.
        /// </summary>
        public async Task SincronizarTarefasManual()
        {
            if (UtilAmbiente.ehOnPremise)
            {
                await WebserviceRest.WebServiceTarefa.CarregueTodasTarefasAsync();
            }
            else
            {
                // The local window runs from four days before now to seven days after. Tasks
                // outside it are never deleted or overwritten by this method.
                var listaTarefasLocal = Mapeador.ObtenhaTarefasApresentacao(DateTime.Now.AddDays(-4), DateTime.Now.AddDays(7));

                // Keeps only tasks whose DataOriginal fails UtilData.DataEhValida and that carry a
                // server code. Tasks created on the phone and not yet sent have CodigoTarefa 0, so
                // they are protected from the deletion below.
                listaTarefasLocal = listaTarefasLocal.Where(x => !UtilData.DataEhValida(x.DataOriginal) && x.CodigoTarefa != 0).ToList();

                var listaDeTarefas = await WebServiceSoap.WebServiceTarefa.CarregueListaDeTarefasDoDia();

                // A null list stops the sync before any local change. An empty list is handled
                // differently: it skips the first pass, and in the second pass every filtered
                // local task is missing from it, so all of them are deleted.
                if (listaDeTarefas == null)
                    return;

                if (listaDeTarefas.Any())
                {
                    foreach (Tarefa tDO in listaDeTarefas)
                    {
                        // Looks up the local copy through the singleton. Which ObtenhaTarefa
                        // overload runs depends on the static type of CodigoTarefa: an int goes to
                        // the internal-code lookup, a long to the server-code lookup.
                        Tarefa T = ObtenhaServico().ObtenhaTarefa(tDO.CodigoTarefa);

                        // A rescheduled task is detected only by a differing DataDaTarefa. The
                        // server's date and orientation are then written locally through
                        // ReagendeTarefaApp, and this step does not call the server. Example:
                        // local date 10:00, server date 14:00, so the local task moves to 14:00.
                        if (T != null && tDO.DataDaTarefa != T.DataDaTarefa)
                            ObtenhaServico().ReagendeTarefaApp(T.CodigoInterno, tDO.DataDaTarefa, tDO.Orientacao);
                    }

                }

                // Iterates the local list filtered before the server call, so tasks rescheduled in
                // the first pass keep their old in-memory values here.
                foreach (Tarefa tarefaLocal in listaTarefasLocal)
                {
                    // Matching is by server code only. A local task whose code the server no
                    // longer lists for the day is deleted from the store.
                    if (!listaDeTarefas.Any(x => x.CodigoTarefa == tarefaLocal.CodigoTarefa))
                    {
                        Mapeador.ExcluaTarefa(tarefaLocal);
                    }
                    else
                    {
                        // The Any check just above guarantees this returns a match. With duplicate
                        // codes in the server list, the first one wins.
                        var tarefaDesserializada = listaDeTarefas.FirstOrDefault(x => x.CodigoTarefa == tarefaLocal.CodigoTarefa);

                        // The local products, services, additional costs and discount are packed
                        // so the edit below keeps them. Only scheduling and type data come from
                        // the server.
                        var custosTemporarios = new CustosTemporariosNovaTarefa { ProdutosAssociados = tarefaLocal.ProdutosAssociados, ServicosAssociados = tarefaLocal.ServicosAssociados, CustosAdicionaisAssociados = tarefaLocal.CustosAdicionaisAssociados, Desconto = tarefaLocal.Desconto, TipoDesconto = tarefaLocal.TipoDesconto };

                        // Overwrites the local task with the server's date, priority, visit type,
                        // checklist code and orientation, together with the preserved local costs.
                        Mapeador.EditeTarefaAppGestor(tarefaLocal, tarefaDesserializada.DataDaTarefa, tarefaDesserializada.PrioridadeEnum, tarefaDesserializada.TipoDaVisita, tarefaDesserializada.CodigoCheckList, tarefaDesserializada.Orientacao, custosTemporarios, true);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the notification endpoint for notifications not yet delivered, applies each one to
        /// its task and echoes it over MQTT. Every failure is caught and handed to
        /// UtilExcessao.TrateExcessao with false, including a non-success status, a missing logged
        /// user or a bad body. The caller therefore never sees an exception. Items processed before
        /// a failure stay applied.
        /// </summary>
        public async Task GetTarefasJsonAsync()
        {
            try
            {
                var usuario = UtilAmbiente.UserLogado;
                // The endpoint comes from an environment variable when it is set, and from the
                // built-in default address otherwise.
                var url = Environment.GetEnvironmentVariable("QUAROTRO_URL_NOTIFICACOES") ?? "https://notificacoes.example/default/garantia-de-entrega-busca-notificacao-nao-enviada";

                // The body is a JSON object of the form {"codigoAdm": adm, "codigoUsuario": user,
                // "codigoMinutos": 30}, sent as UTF-8 with content type application/json.
                var content = new StringContent(JsonConvert.SerializeObject(new { codigoAdm = usuario.CodigoAdm, codigoUsuario = usuario.Codigo, codigoMinutos = 30 }), System.Text.Encoding.UTF8, "application/json");
                // A new HttpClient is created and disposed on each call.
                using (var httpClient = new HttpClient())
                {
                    var response = await httpClient.PostAsync(url, content);
                    if (response.IsSuccessStatusCode)
                    {
                        // The whole body is read as text and deserialized as a list of
                        // NotificacaoApp. The items are handled in the order the server returned
                        // them.
                        var notificacoes = JsonConvert.DeserializeObject<List<ObjetosJSON.NotificacaoApp>>(await response.Content.ReadAsStringAsync());

                        foreach (var item in notificacoes)
                        {
                            // Each notification is applied to its task, with the save path
                            // "garantia", before it is published. A message is therefore only
                            // echoed after its change has been processed.
                            await GerenteDeAlteracaoDeTarefa.ObtenhaGerente().ProcesseAlteracaoDeTarefaAsync(item, caminhoSalveTarefa: "garantia");

                            // Publishes on the "geral-push-return" topic, with the notification
                            // serialized back to JSON. This is skipped when no facade was set
                            // through the constructor.
                            _MqttServiceFacade?.PublishMessage("geral-push-return", JsonConvert.SerializeObject(item));
                        }

                    }
                    else
                    {
                        // Turns a non-success status into an exception, so it reaches the same
                        // handler as network and parsing errors.
                        throw new Exception("Erro: " + response.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        public void AtualizeEdicaoTarefaSync(int CodigoInternoTarefa)
        {
            Mapeador.AtualizeEdicaoTarefaSync(CodigoInternoTarefa);
        }

        /// <summary>
        /// Static reload through the singleton. It returns what the store holds for the task's
        /// internal code, and the object passed in is left unchanged.
        /// </summary>
        public static Tarefa RecarregueTask(Tarefa TarefaAtual)
        {
            return ObtenhaServico().ObtenhaTarefa(TarefaAtual.CodigoInterno);
        }

        public List<Tarefa> ObtenhaTarefasEditadasNaoSync()
        {
            return Mapeador.ObtenhaTarefasEditadasNaoSync();
        }

        public void AtualizeSyncDataChegada(int CodigoInterno)
        {
            Mapeador.AtualizeSyncDataChegada(CodigoInterno);
        }

        /// <summary>
        /// Overload for a batch: the whole parameter list is passed to the mapper in one call.
        /// </summary>
        public async Task SalveTarefasFromServerAsync(List<ParametrosSalveTarefaFromServer> parametros)
        {
            await Mapeador.SalveTarefaFromServerAsync(parametros);
        }

        /// <summary>
        /// Overload for a single task with all its related data. By default urlAssinatura is empty
        /// and caminhoSalveTarefa is "soap". The result is the mapper's success flag.
        /// </summary>
        public async Task<bool> SalveTarefasFromServerAsync(Tarefa tarefa, string relato, string assinatura64, string nomeAssinatura, string docAssinatura, List<CydaTro.Objetos.Resposta> respostasChecklist, List<AnexoTarefa> anexos, List<AssociacaoTagTarefa> tags, List<CydaTro.Objetos.Produtos.OrcamentoFull> orcamentos, List<CydaTro.Objetos.Equipamentos.EquipamentoFull> equipamentos, List<PauseTarefa> pausas, List<CydaTro.Objetos.Produtos.ProdutoAssociadoTarefa> tarefaProdutos, List<ServicoAssociadoTarefa> tarefaServicos, List<CydaTro.Objetos.Produtos.CustoAdicionalAssociadoTarefa> tarefaCustosAdicionais, string urlAssinatura = "", string caminhoSalveTarefa = "soap")
        {
            return await Mapeador.SalveTarefaFromServerAsync(tarefa, relato, assinatura64, nomeAssinatura, docAssinatura, respostasChecklist, anexos, tags, orcamentos, equipamentos, pausas, tarefaProdutos, tarefaServicos, tarefaCustosAdicionais, urlAssinatura, caminhoSalveTarefa);
        }

        public void SalveRespostaToTarefaFromServer(Resposta respostaChecklist)
        {
            Mapeador.SalveRespostaToTarefaServer(respostaChecklist);
        }

        public void AtualizeSyncDataSaida(int CodigoInterno)
        {
            Mapeador.AtualizeSyncDataSaida(CodigoInterno);
        }

        public List<Tarefa> ObtenhaSyncDataSaidaNaoEnviado()
        {
            return Mapeador.ObtenhaSyncDataSaidaNaoEnviado();
        }

        public List<Tarefa> ObtenhaSyncDataChegadaNaoEnviado()
        {
            return Mapeador.ObtenhaSyncDataChegadaNaoEnviado();
        }

        public void SalveTipoTarefa(TipoTarefa Tipo, List<ObgTipoTarefa> Obrigacoes)
        {
            Mapeador.SalveTipoTarefa(Tipo, Obrigacoes);
        }

        public void SalveRegistroEnvioEmailTarefabyServer(List<RegistroEmailTarefa> L)
        {
            Mapeador.SalveRegistroEnvioEmailTarefabyServer(L);
        }

        public DateTime ObtenhaDataMaisAntigaTarefa()
        {
            return Mapeador.ObtenhaDataMaisAntigaTarefa();
        }

        public void ResetFlagsControleTarefa()
        {
            Mapeador.ResetFlagsControleTarefa();
        }

        public List<Tarefa> ObtenhaTarefasProcessamento()
        {
            // Always passes null as the mapper's argument.
            // ObtenhaTarefasQueSofreraoImpactoByPosicao takes its candidates from this list.
            return Mapeador.ObtenhaTarefasProcessamento(null);
        }

        public void AtualizeChegadaNoLocal(int CodigoTarefaInterno, DateTime DataChegada)
        {
            Mapeador.AtualizeChegadaNoLocal(CodigoTarefaInterno, DataChegada);
        }

        public void AtualizeSaidaLocal(int CodigoTarefaInterno, DateTime DataSaida)
        {
            Mapeador.AtualizeSaidaLocal(CodigoTarefaInterno, DataSaida);
        }

        /// <summary>
        /// The tasks of the given date come from the mapper. An empty filter list returns them
        /// unfiltered, while a non-empty one keeps a task when it passes at least one filter.
        /// Example: with filters {EmPausa, Finalizadas}, a paused task and a finished task are
        /// kept, and an open task is dropped. A null filter list throws on Any.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasApresentacao(DateTime Data, List<Enumeradores.FiltroShowTarefa> FiltroShow)
        {
            List<Tarefa> Lista = Mapeador.ObtenhaTarefasApresentacao(Data);

            if (FiltroShow.Any())
            {
                List<Tarefa> ListaNova = new List<Tarefa>();
                // Builds a new list, so the mapper's list is returned untouched only in the
                // unfiltered case.
                foreach (var Tar in Lista)
                {
                    if (PassaFiltroShow(Tar, FiltroShow))
                        ListaNova.Add(Tar);
                }
                return ListaNova;
            }

            return Lista;
        }

        bool PassaFiltroShow(Tarefa tarefa, List<Enumeradores.FiltroShowTarefa> FiltroShow)
        {
            // Stops at the first filter the task satisfies. A filter value without a case here
            // never matches.
            foreach (var F in FiltroShow)
            {
                switch (F)
                {
                    case Enumeradores.FiltroShowTarefa.EmAberto:
                        // A task counts as open only when it has no check-in, no check-out and a
                        // Finalizacao of 0. A task that is checked in but not finished does not
                        // match this filter.
                        if (!tarefa.CheckIn && !tarefa.CheckOut && tarefa.Finalizacao == 0)
                            return true;
                        break;
                    case Enumeradores.FiltroShowTarefa.EmExecucao:
                        if (tarefa.EstaEmExecucao)
                            return true;
                        break;
                    case Enumeradores.FiltroShowTarefa.EmPausa:
                        if (tarefa.EmPausa)
                            return true;
                        break;
                    case Enumeradores.FiltroShowTarefa.Finalizadas:
                        if (tarefa.EstaFinalizada)
                            return true;
                        break;
                    case Enumeradores.FiltroShowTarefa.Pendentes:
                        if (tarefa.TemPendencias)
                            return true;
                        break;
                }
            }

            return false;
        }

        public List<Tarefa> ObtenhaTarefasEmPausa()
        {
            return Mapeador.ObtenhaTarefasEmPausa();
        }

        /// <summary>
        /// A history task returns its stored QtdePendenciasHistorico unchanged. For other tasks the
        /// count is computed, and a total of 0 becomes null, which lets callers treat "no
        /// pendencies" as "no badge". Example: 3 gives 3, and 0 gives null.
        /// </summary>
        public async Task<int?> ObtenhaQtdePendencias(Tarefa T)
        {
            if (T.ehHistorico)
            {
                return T.QtdePendenciasHistorico;
            }
            else
            {
                int total = await ObtenhaPendenciasDaTarefa(T);
                if (total > 0)
                {
                    return total;
                }
            }
            return null;
        }

        /// <summary>
        /// Has a side effect: a task that has a server code but no internal code gets its internal
        /// code filled from the store. The date gate then requires the task's date to be on or
        /// after UtilData.DataValidacaoPendencia.
        /// </summary>
        bool ValidaPendencia(Tarefa T)
        {
            // Fills the internal code before the photo, signature and report checks run, because
            // those look attachments up by CodigoInterno.
            if (T.CodigoTarefa != 0 && T.CodigoInterno == 0)
            {
                T.CodigoInterno = ObtenhaServico().ObtenhaCodigoInternoTarefa(T.CodigoTarefa);
            }

            return (T.DataDaTarefa.Date >= UtilData.DataValidacaoPendencia);
        }

        /// <summary>
        /// Recalculates only for a checked-in task whose PrimeiroCalculo is true. In every other
        /// case, including tasks dated before the validation date, it returns the
        /// QntdPendenciaTarefa already on the object. An exception is handed to TrateExcessao and
        /// the result is 0.
        /// </summary>
        public async Task<int> ObtenhaPendenciasDaTarefa(Tarefa tarefa)
        {
            try
            {
                if (ValidaPendencia(tarefa))
                {
                    List<ObgTipoTarefa> Pendencias = new List<ObgTipoTarefa>();
                    List<PendenciaChecklist> PendenciasChecklist = new List<PendenciaChecklist>();
                    List<ObgTipoTarefa> ObgsPendentes = new List<ObgTipoTarefa>();

                    // A task without check-in is never recalculated here, so its cached count is
                    // what callers see.
                    if (tarefa.CheckIn && tarefa.PrimeiroCalculo)
                    {
                        tarefa.QntdPendenciaTarefa = 0;
                        // The obligations come from the task's type, keyed by TipoDaVisita.
                        Pendencias = ObtenhaObrigacoesTarefa(tarefa.TipoDaVisita);
                        PendenciasChecklist = await ObtenhaPendenciasChecklist(tarefa);

                        ObgsPendentes = ObtenhaObrigacoesGeraisPendentes(tarefa, Pendencias);

                        // The count is the number of unmet general obligations plus one when any
                        // checklist item is pending. All checklist items together add at most one.
                        // Example: two unmet obligations and five pending checklist items give 3.
                        tarefa.QntdPendenciaTarefa = ObgsPendentes.Count;

                        if (PendenciasChecklist.Any())
                        {
                            tarefa.QntdPendenciaTarefa += 1;
                        }
                        if (!ObgsPendentes.Any() && !PendenciasChecklist.Any())
                        {
                            tarefa.QntdPendenciaTarefa = 0; //setar sempre zero caso nao tenha pendencia
                        }

                        // Persists two things by server code: PrimeiroCalculo is cleared and the
                        // new count is stored. The object's own PrimeiroCalculo is not changed, so
                        // passing the same instance again recalculates.
                        AtualizePendenciaTarefa(false, tarefa.CodigoTarefa);
                        AtualizeQntdPendenciaTarefa(tarefa.CodigoTarefa, tarefa.QntdPendenciaTarefa);
                    }
                    else
                    {
                        return tarefa.QntdPendenciaTarefa;
                    }
                }
                return tarefa.QntdPendenciaTarefa;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return 0;
        }

        /// <summary>
        /// Maps each obligation's Valor to a validator: 2 is the report text, 3 the signature, 4
        /// photos, 5 kilometres and 6 the e-mail report. Obligations with Valor 1 are skipped. A
        /// task with TipoDaVisita of 0 or less yields an empty list, whatever obligations are
        /// passed in.
        /// </summary>
        List<ObgTipoTarefa> ObtenhaObrigacoesGeraisPendentes(Tarefa T, List<ObgTipoTarefa> Pendencias)
        {
            bool Pendente = false;
            List<ObgTipoTarefa> ObgsPendentes = new List<ObgTipoTarefa>();
            if (T.TipoDaVisita > 0)
            {
                foreach (var Pend in Pendencias)
                {
                    switch (Pend.Valor)
                    {
                        case 2:
                            Pendente = ValideRelato(T);
                            break;
                        case 3:
                            Pendente = ValideAssinatura(T);
                            break;
                        case 4:
                            Pendente = ValideFotos(T, Pend);
                            break;
                        case 5:
                            Pendente = ValideKmRodado(T);
                            break;
                        case 6:
                            Pendente = ValideObgEmail(T);
                            break;
                        case 1:
                            // Valor 1 jumps straight to the next obligation, so it is never added
                            // as pending here.
                            continue;
                    }

                    // The validators return true when the requirement is met. A false result
                    // therefore adds the obligation to the pending list.
                    if (!Pendente)
                    {
                        ObgsPendentes.Add(Pend);
                    }
                }
            }
            return ObgsPendentes;
        }

        /// <summary>
        /// The e-mail obligation fails only when report e-mails are enabled and the store holds no
        /// send record for the task's server code. With e-mails disabled it is always met.
        /// </summary>
        bool ValideObgEmail(Tarefa T)
        {
            if (T.HabilitaEnvioEmailRelatorio && ObtenhaRegistrosEnvioTarefaPorEmail(T.CodigoTarefa).Count <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Met only by a positive mileage. A value of 0 or less leaves the obligation pending.
        /// </summary>
        bool ValideKmRodado(Tarefa T)
        {
            return T.Quilometragem > 0;
        }


        bool ValideFotos(Tarefa T, ObgTipoTarefa O)
        {
            List<AnexoTarefa> ListaFotos = ObtenhaAnexos(T.CodigoInterno, Enumeradores.TipoAnexo.Foto, Enumeradores.FiltroArquivoTarefa.Todos);

            return (ListaFotos.Count >= O.ChaveNumero);
        }

        /// <summary>
        /// The report text is read from the Observacao of the task's signature attachments.
        /// </summary>
        bool ValideRelato(Tarefa T)
        {
            List<AnexoTarefa> ListAuxiliar = ObtenhaAnexos(T.CodigoInterno, Enumeradores.TipoAnexo.Assinatura, Enumeradores.FiltroArquivoTarefa.Nenhum);

            // Only the first signature attachment decides: a non-blank Observacao on it meets the
            // obligation. With no signature attachment the obligation is not met.
            foreach (var assTrf in ListAuxiliar)
                return !string.IsNullOrWhiteSpace(assTrf.Observacao);
            return false;
        }

        bool ValideAssinatura(Tarefa T)
        {
            List<AnexoTarefa> ListAuxiliar = ObtenhaAnexos(T.CodigoInterno, Enumeradores.TipoAnexo.Assinatura, Enumeradores.FiltroArquivoTarefa.Nenhum);

            // A signature counts when any signature attachment has a server URL or a local
            // temporary file name. An image not yet uploaded therefore already meets the
            // obligation.
            bool ExisteAssinatura = ListAuxiliar.Any(anx => !string.IsNullOrWhiteSpace(anx.Url));
            bool ExisteAssinaturaTemp = ListAuxiliar.Any(anx => !string.IsNullOrWhiteSpace(anx.NomeArquivoTemp));

            return (ExisteAssinatura || ExisteAssinaturaTemp);

        }

        /// <summary>
        /// Collects one PendenciaChecklist for each summary item that is flagged pending, taken
        /// from ServicoDeChecklist's summary for the task.
        /// </summary>
        public async Task<List<PendenciaChecklist>> ObtenhaPendenciasChecklist(Tarefa T)
        {
            List<PendenciaChecklist> pendenciasCheckList = new List<PendenciaChecklist>();

            foreach (var chk in await ServicoDeChecklist.ObtenhaServico().ObtenhaResumoChecklist(T))
            {
                if (chk.TemPendencia)
                {
                    // Items without a Checklist object are recorded with checklist code 0 rather
                    // than skipped.
                    var codigoChecklist = chk.Checklist != null ? chk.Checklist.Codigo : 0;
                    pendenciasCheckList.Add(new PendenciaChecklist(codigoChecklist, chk.IDItem));
                }
            }

            return pendenciasCheckList;
        }

        public List<RegistroEmailTarefa> ObtenhaRegistrosEnvioTarefaPorEmail(long CodigoTarefa)
        {
            return Mapeador.ObtenhaRegistrosEnvioTarefaPorEmail(CodigoTarefa);
        }

        public List<ObgTipoTarefa> ObtenhaObrigacoesTarefa(long TipoTarefa)
        {
            return Mapeador.ObtenhaObrigacoesTarefa(TipoTarefa);
        }

        public bool PrimeiraPendenciaTarefa(long CodigoTarefa)
        {
            return Mapeador.PrimeiraPendenciaTarefa(CodigoTarefa);
        }

        public void AtualizePendenciaTarefa(bool primeiroCalculo, long CodigoTarefa)
        {
            Mapeador.AtualizePendenciaTarefa(primeiroCalculo, CodigoTarefa);
        }

        public void AtualizeQntdPendenciaTarefa(long CodigoTarefa, int qtde)
        {
            Mapeador.AtualizeQntdPendenciaTarefa(CodigoTarefa, qtde);
        }

        public void AtualizeQntdPendenciaQuestionarioTarefa(long CodigoTarefa, int qtde)
        {
            Mapeador.QntdPendenciaQuestionarioTarefa(CodigoTarefa, qtde);
        }

        public int ObtenhaQntdPendenciaTarefa(long CodigoTarefa)
        {
            return Mapeador.ObtenhaQntdPendenciaTarefa(CodigoTarefa);
        }

        public List<AnexoTarefa> ObtenhaAnexos(int CodigoTarefaInterno, Enumeradores.TipoAnexo Tipo, Enumeradores.FiltroArquivoTarefa FiltroArquivo = Enumeradores.FiltroArquivoTarefa.Nenhum)
        {
            return Mapeador.ObtenhaAnexos(CodigoTarefaInterno, Tipo, FiltroArquivo);
        }

        public List<AnexoTarefa> ObtenhaAnexosEnviandoTrue()
        {
            return Mapeador.ObtenhaAnexosEnviandoTrue();
        }

        public List<AnexoTarefa> ObtenhaAnexos(int CodigoTarefaInterno)
        {
            return Mapeador.ObtenhaAnexos(CodigoTarefaInterno);
        }

        public List<ObgTipoTarefa> ObtenhaObrigacoesChecklistTarefa(long TipoTarefa)
        {
            return Mapeador.ObtenhaObrigacoesChecklistTarefa(TipoTarefa);
        }

        public TipoTarefa ObtenhaTipoTarefa(long Codigo)
        {
            return Mapeador.ObtenhaTipoTarefa(Codigo);
        }

        public List<AssociacaoTagTarefa> ObtenhaTagsAssociadaTarefa(int CodigoInternoTarefa)
        {
            return Mapeador.ObtenhaTagsAssociadaTarefa(CodigoInternoTarefa);
        }

        /// <summary>
        /// Overload by internal code. The long overload below looks a task up by its server code,
        /// with an optional id.
        /// </summary>
        public Tarefa ObtenhaTarefa(int CodigoInterno)
        {
            return Mapeador.ObtenhaTarefa(CodigoInterno);
        }

        public long ObtenhaCodigoExternoPeloInterno(int CodigoInterno)
        {
            return Mapeador.ObtenhaCodigoCodigoTarefaPeloInterno(CodigoInterno);
        }

        public Tarefa ObtenhaTarefa(long CodigoAbs, string id = "")
        {
            return Mapeador.ObtenhaTarefa(CodigoAbs, id);
        }

        public int ObtenhaCodigoInternoTarefa(long CodigoAbs)
        {
            return Mapeador.ObtenhaCodigoInternoTarefa(CodigoAbs);
        }

        public void AddTagTarefa(AssociacaoTagTarefa A)
        {
            Mapeador.AddTagTarefa(A);
        }

        public void AtualizeTagTarefaSyncServer(long CodigoTarefa, long CodigoTag)
        {
            Mapeador.AtualizeTagTarefaSyncServer(CodigoTarefa, CodigoTag);
        }
        public void AtualizeCodigoTarefaTag(long CodigoTarefa, long CodigoTag, int codigoInternoTarefa)
        {
            Mapeador.AtualizeCodigoTarefaTag(CodigoTarefa, CodigoTag, codigoInternoTarefa);
        }

        public void DeleteTagTarefa(int CodigoInternoTarefa, long CodigoTag, bool ApenasAtualiza = false)
        {
            Mapeador.DeleteTagTarefa(CodigoInternoTarefa, CodigoTag, ApenasAtualiza);
        }

        public List<AssociacaoTagTarefa> ObtenhaTagsTarefaNaoSync()
        {
            return Mapeador.ObtenhaTagsTarefaNaoSync();
        }

        public List<AssociacaoTagTarefa> ObtenhaTagsDelNaoSync()
        {
            return Mapeador.ObtenhaTagsDelNaoSync();
        }

        public void AtualizeNovoCheckInViaWeb(int CodigoTarefaInterno, DateTime DataCheckIn, int DistanciaLocalCheckin, int OperacaoCheckin, bool CheckinManual, bool ehInsercao)
        {
            Mapeador.AtualizeNovoCheckInViaWeb(CodigoTarefaInterno, DataCheckIn, DistanciaLocalCheckin, OperacaoCheckin, CheckinManual, ehInsercao);
        }

        public void AtualizeNovoPausaViaWeb(int codigoTarefaInterno, DateTime inicioPausa, DateTime fimPausa, int motivo, string justificativa, long codigoPausa, bool ehInsercao)
        {
            Mapeador.AtualizeNovoPausaViaWeb(codigoTarefaInterno, inicioPausa, fimPausa, motivo, justificativa, codigoPausa, ehInsercao);
        }

        public void AtualizaPausaViaWeb(int codigoTarefaInterno, DateTime inicioPausa, DateTime fimPausa, int motivo, string justificativa, long codigoPausa)
        {
            Mapeador.AtualizaPausaViaWeb(codigoTarefaInterno, inicioPausa, fimPausa, motivo, justificativa, codigoPausa);
        }

        public void AtualizeNovoCheckOutViaWeb(int CodigoTarefaInterno, DateTime DataCheckOut, int DistanciaLocalCheckout, int OperacaoCheckout, bool CheckoutManual, int finalizacao, bool ehInsercao)
        {
            Mapeador.AtualizeNovoCheckOutViaWeb(CodigoTarefaInterno, DataCheckOut, DistanciaLocalCheckout, OperacaoCheckout, CheckoutManual, finalizacao, ehInsercao);
        }

        public void AtualizeNovoTarefaEmDeslocamentoViaWeb(Tarefa UltimaTarefaEmDeslocamento, double latitude, double longitude, int codigoInternoTarefa, DateTime DataDeslocamento, bool ehInsercao)
        {
            Mapeador.AtualizeNovoTarefaEmDeslocamentoViaWeb(UltimaTarefaEmDeslocamento, latitude, longitude, codigoInternoTarefa, DataDeslocamento, ehInsercao);
        }

        public void AtualizeCheckIn(int CodigoTarefaInterno, DateTime DataCheckIn, int DistanciaLocalCheckin, int OperacaoCheckin, bool CheckinManual)
        {
            Mapeador.AtualizeCheckIn(CodigoTarefaInterno, DataCheckIn, DistanciaLocalCheckin, OperacaoCheckin, CheckinManual);
        }


    

        #region [ Mapeador ]
        /// <summary>
        /// Exposes the shared static mapper. It is null until ObtenhaServico has run.
        /// </summary>
        public MapeadorDeTarefa ObtenhaMapeador()
        {
            return Mapeador;
        }

        public void AssocieProdutosTarefa(int CodigoInternoTarefa, long CodigoTarefa, List<ProdutoAssociadoTarefa> Produtos)
        {
            Mapeador.AssociaProdutoTarefa(CodigoInternoTarefa, CodigoTarefa, Produtos);
        }

        public void AssocieServicosTarefa(int CodigoInternoTarefa, long CodigoTarefa, List<ServicoAssociadoTarefa> Servicos)
        {
            Mapeador.AssociaServicoTarefa(CodigoInternoTarefa, CodigoTarefa, Servicos);
        }

        public void AssocieCustosAdicionaisTarefa(int CodigoInternoTarefa, long CodigoTarefa, List<CustoAdicionalAssociadoTarefa> Custos)
        {
            Mapeador.AssociaCustosAdiconaisTarefa(CodigoInternoTarefa, CodigoTarefa, Custos);
        }

        public void DeletaCustoTarefa(int CodigoInternoTarefa, long CodigoTarefa, Guid CustoId)
        {
            Mapeador.DeletaCustosAdiconaisTarefa(CodigoInternoTarefa, CodigoTarefa, CustoId);
        }

        public void EditeDescontoTarefa(int CodigoInternoTarefa, long CodigoTarefa, decimal Desconto, int TipoDesconto)
        {
            Mapeador.EditarDescontoTarefa(CodigoInternoTarefa, CodigoTarefa, Desconto, TipoDesconto);
        }

        public PauseTarefa NovoPauseTarefa(PauseTarefa Pausa)
        {
            return Mapeador.PauseTarefa(Pausa);
        }

        public List<Tarefa> ObtenhaTarefasAbertaNoLocalNaoEnviadas()
        {
            return Mapeador.ObtenhaTarefasAbertaNoLocalNaoEnvidas();
        }

        /// <summary>
        /// Counts the list the mapper returns for the date, so the full list is loaded just to be
        /// counted.
        /// </summary>
        public int QtdeTarefasNaoVisualizadas(DateTime Data)
        {
            return Mapeador.ObtenhaTarefasNaoVisualizadas(Data).Count;
        }

        /// <summary>
        /// A reschedule made on the phone: it stays pending until the server has it.
        /// </summary>
        public void ReagendeTarefaApp(int CodigoTarefaInterno, DateTime NovaData, string Descricao)
        {
            // Writes only to the local store. ReagendeTarefa further down makes the same local
            // change and also sends it through SOAP.
            Mapeador.ReagendeTarefa(CodigoTarefaInterno, NovaData, Descricao, false);
        }

        public void AtualizeStatusRecebimentoAnexo(int CodigoInternoAnexo, bool Recebendo)
        {
            Mapeador.AtualizeStatusRecebimento(CodigoInternoAnexo, Recebendo);
        }

        internal void AtualizeAnexosNaoSalvosNoServidor(Velnevia_WebService.RetornoDeConsultaDeResilienciaDeAnexo[] Retorno)
        {
            Mapeador.AtualizeAnexosNaoSalvosNoServidor(Retorno);
        }

        /// <summary>
        /// Where the next download of tasks by batch starts.
        /// </summary>
        public void AtualizeUltimoIDAbsTarefa(long UltimoID)
        {
            // Stored through the environment service rather than the task mapper.
            ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIDAbsTarefaFromServer(UltimoID);
        }

        public async Task<RetornoDownload> FacaDownloadAnexoFromServer(AnexoTarefa A, string Nome)
        {
            // Always uses the SOAP client, whether or not the environment is on-premise; this
            // holds for most server calls below.
            return await WebServiceSoap.WebServiceTarefa.FacaDownloadAnexo(A, Nome);
        }

        public async Task<List<Tarefa>> ObtenhaTarefasParaProcessamentoEmLoteFromServerAsync(OperacaoEmLote O)
        {
            return await WebServiceSoap.WebServiceTarefa.ObtenhaTarefasByOperacaoEmLote(O);
        }

        public Task<bool> SincronizeAsync(bool StopSeErro, bool EhSyncManual)
        {
            return WebServiceSoap.WebServiceTarefa.SincronizeAsync(StopSeErro, EhSyncManual);
        }

        /// <summary>
        /// Copies each web service product item field by field into its JSON counterpart, then
        /// builds the domain list from those copies. An empty input gives an empty list of copies,
        /// and a null input throws in Select.
        /// </summary>
        public static List<ProdutoAssociadoTarefa> ProdutosAppToProdutos(List<Velnevia_WebService.TarefaProdutosApp> Produtos)
        {
            return ObjetosJSON.TarefaProdutosApp.TarefaAssociadoProduto(Produtos.Select(P => new ObjetosJSON.TarefaProdutosApp
            {
                Id = P.Id, AdesaoId = P.AdesaoId, TarefaId = P.TarefaId, ProdutoId = P.ProdutoId, Quantidade = P.Quantidade, ValorUnitario = P.ValorUnitario,
                DescontoTipo = P.DescontoTipo, DescontoValor = P.DescontoValor, DataCadatro = P.DataCadatro, DataEdicao = P.DataEdicao
            }).ToList());
        }

        /// <summary>
        /// Same conversion as for products, applied to services, with the same fields copied.
        /// </summary>
        public static List<ServicoAssociadoTarefa> ServicosAppToServicos(List<Velnevia_WebService.TarefaServicosApp> Servicos)
        {
            return ObjetosJSON.TarefaServicosApp.TarefaAssociadoServico(Servicos.Select(S => new ObjetosJSON.TarefaServicosApp
            {
                Id = S.Id, AdesaoId = S.AdesaoId, TarefaId = S.TarefaId, ServicoId = S.ServicoId, Quantidade = S.Quantidade, ValorUnitario = S.ValorUnitario,
                DescontoTipo = S.DescontoTipo, DescontoValor = S.DescontoValor, DataCadatro = S.DataCadatro, DataEdicao = S.DataEdicao
            }).ToList());
        }

        /// <summary>
        /// Unlike products and services, additional costs carry no quantity or discount fields in
        /// this copy.
        /// </summary>
        public static List<CustoAdicionalAssociadoTarefa> CustosAdicionaisAppToCustosAdicionais(List<Velnevia_WebService.TarefaCustosAdicionaisApp> Custos)
        {
            return ObjetosJSON.TarefaCustosAdicionaisApp.TarefaAssociadoCustoAdicional(Custos.Select(C => new ObjetosJSON.TarefaCustosAdicionaisApp
            {
                Id = C.Id, AdesaoId = C.AdesaoId, TarefaId = C.TarefaId, CustoAdicionalId = C.CustoAdicionalId, ValorUnitario = C.ValorUnitario,
                DataCadatro = C.DataCadatro, DataEdicao = C.DataEdicao
            }).ToList());
        }

        public void AltereDataDaTarefa(long CodigoTarefa, DateTime NovaData)
        {
            Mapeador.AltereDataDaTarefa(CodigoTarefa, NovaData);
        }

        public void AltereOrientacaoDaTarefa(long CodigoTarefa, string NovaOrientacao)
        {
            Mapeador.AltereOrientacaoDaTarefa(CodigoTarefa, NovaOrientacao);
        }

        public void AltereTipoTarefa(long CodigoTarefaAbs, long CodigoTipoTarefa)
        {
            Mapeador.AltereTipoTarefa(CodigoTarefaAbs, CodigoTipoTarefa);
        }

        public void AssocieEquipamentosToTarefa(Tarefa T, List<Equipamento> Equipamentos, bool DeletaTudoAntes, bool AssociadoPorMim)
        {
            Mapeador.AssocieEquipamentosToTarefa(T, Equipamentos, DeletaTudoAntes, AssociadoPorMim);
        }

        public void AssocieOrcamentosToTarefa(Tarefa T, List<ProdutoOrcamento> Orcamentos, bool DeletaTudoAntes, bool AssociadoPorMim)
        {
            Mapeador.AssocieOrcamentosToTarefa(T, Orcamentos, DeletaTudoAntes, AssociadoPorMim);
        }

        public void AtualizeAnexoExcluidoServidor(long CodigoAnexo)
        {
            Mapeador.AtualizeAnexoExcluidoServidor(CodigoAnexo);
        }

        public void AtualizeAnexoSalvoNoServidor(long CodigoAbsAnexo, int CodigoAnexoInterno)
        {
            Mapeador.AtualizeAnexoSalvoNoServidor(CodigoAbsAnexo, CodigoAnexoInterno);
        }

        public void AtualizeAprovacaoKmTarefa(long CodigoTarefa, bool Aprovado)
        {
            Mapeador.AtualizeAprovacaoKmTarefa(CodigoTarefa, Aprovado);
        }

        public void AtualizeCancelamentoDeslocamentoSalvoServer(int CodigoTarefaInterno)
        {
            Mapeador.AtualizeCancelamentoDeslocamentoSalvoServer(CodigoTarefaInterno);
        }

        public void AtualizeCategoriaFinanceiraTarefa(long codigoTarefa, Guid categoriaFinanceiraId)
        {
            Mapeador.AtualizeCategoriaFinanceiraTarefa(codigoTarefa, categoriaFinanceiraId);
        }

        public void AtualizeCheckInSalvoServidor(int CodigoTarefaInterno)
        {
            Mapeador.AtualizeCheckInSalvoServidor(CodigoTarefaInterno);
        }

        public void AtualizeCheckListTarefa(long CodigoTarefaAbs, long CodigoChecklist, long CodigoChecklistAtual)
        {
            Mapeador.AtualizeCheckListTarefa(CodigoTarefaAbs, CodigoChecklist, CodigoChecklistAtual);
        }

        public void AtualizeCheckOut(int CodigoTarefaInterno, DateTime DataCheckOut, int DistanciaLocalCheckOut, int OperacaoCheckOut, bool CheckOutManual)
        {
            Mapeador.AtualizeCheckOut(CodigoTarefaInterno, DataCheckOut, DistanciaLocalCheckOut, OperacaoCheckOut, CheckOutManual);
        }

        public void AtualizeCheckOutSalvoServidor(int CodigoTarefaInterno)
        {
            Mapeador.AtualizeCheckOutSalvoServidor(CodigoTarefaInterno);
        }

        public void AtualizeCheckinAlteradoViaWeb(long codigoTarefa, DateTime dataCheckin)
        {
            Mapeador.AtualizeCheckinAlteradoViaWeb(codigoTarefa, dataCheckin);
        }

        public void AtualizeCheckoutAlteradoViaWeb(long codigoTarefa, DateTime dataCheckout)
        {
            Mapeador.AtualizeCheckoutAlteradoViaWeb(codigoTarefa, dataCheckout);
        }

        public void AtualizeClassificacaoPeriodicidade(long tarefaCodigo, int classificacaoPeriodicidade)
        {
            Mapeador.AtualizeClassificacaoPeriodicidade(tarefaCodigo, classificacaoPeriodicidade);
        }

        public void AtualizeCodigoExternoTarefa(long tarefaCodigo, string codigoExterno)
        {
            Mapeador.AtualizeCodigoExternoTarefa(tarefaCodigo, codigoExterno);
        }

        public void AtualizeCodigoTarefaNaPausa(int codigoInternoPausa, int codigoTarefaInterno, long codigoTarefa)
        {
            Mapeador.AtualizeCodigoTarefaNaPausa(codigoInternoPausa, codigoTarefaInterno, codigoTarefa);
        }

        public void AtualizeCodigoTarefaNoAnexo(int codigoInternoAnexo, int codigoTarefaInterno, long codigoTarefa)
        {
            Mapeador.AtualizeCodigoTarefaNoAnexo(codigoInternoAnexo, codigoTarefaInterno, codigoTarefa);
        }

        public void AtualizeCodigosTarefasDeEquipamentosVinculados()
        {
            Mapeador.AtualizeCodigosTarefasDeEquipamentosVinculados();
        }

        public void AtualizeDeslocamentoAlteradoViaWeb(long codigoTarefa, DateTime dataUltimoDeslocamento)
        {
            Mapeador.AtualizeDeslocamentoAlteradoViaWeb(codigoTarefa, dataUltimoDeslocamento);
        }

        public void AtualizeDeslocamentoSalvoServer(int CodigoTarefaInterno)
        {
            Mapeador.AtualizeDeslocamentoSalvoServer(CodigoTarefaInterno);
        }

        public void AtualizeDuracaoAlteradoViaWeb(long codigoTarefa, DateTime duracao)
        {
            Mapeador.AtualizeDuracaoAlteradoViaWeb(codigoTarefa, duracao);
        }

        public void AtualizeKmSyncServidor(long CodigoTarefaAbs)
        {
            Mapeador.AtualizeKmSyncServidor(CodigoTarefaAbs);
        }

        /// <summary>
        /// Two overloads share this name. An int argument updates by internal code and a long
        /// argument by server code, so the static type of the argument decides which row changes.
        /// </summary>
        public void AtualizeKmTarefa(int CodigoInterno, double Km)
        {
            Mapeador.AtualizeKmTarefa(CodigoInterno, Km);
        }

        public void AtualizeKmTarefa(long CodigoAbs, double Km)
        {
            Mapeador.AtualizeKmTarefa(CodigoAbs, Km);
        }

        public void AtualizeLegendaAtualizada(long CodigoAbsAnexo)
        {
            Mapeador.AtualizeLegendaAtualizada(CodigoAbsAnexo);
        }

        public void AtualizeLegendaFotoTarefa(AnexoTarefa anexo)
        {
            Mapeador.AtualizeLegendaFotoTarefa(anexo);
        }

        public void AtualizeNomeArquivoTemporarioAnexo(int CodigoInternoAnexo, string NomeArquivoTemp)
        {
            Mapeador.AtualizeNomeArquivoTemporarioAnexo(CodigoInternoAnexo, NomeArquivoTemp);
        }

        public void AtualizePausaViaWeb(List<ObjetosJSON.PauseTarefaApp> pausas)
        {
            Mapeador.AtualizePausaViaWeb(pausas);
        }

        public void AtualizePrioridadeTarefa(long CodigoAbsTarefa, int Prioridade)
        {
            Mapeador.AtualizePrioridadeTarefa(CodigoAbsTarefa, Prioridade);
        }

        public void AtualizeRegistroEmailSync(int CodigoApp)
        {
            Mapeador.AtualizeRegistroEmailSync(CodigoApp);
        }

        public void AtualizeStatusEnvioAnexo(int CodigoInternoAnexo, bool Enviando)
        {
            Mapeador.AtualizeStatusEnvioAnexo(CodigoInternoAnexo, Enviando);
        }

        public void AtualizeSyncEntregue(int CodigoInternoTarefa)
        {
            Mapeador.AtualizeSyncEntregue(CodigoInternoTarefa);
        }

        public void AtualizeSyncTarefa(int CodigoTarefaInterno, Enumeradores.SyncTarefa Sync, bool Enviando = false)
        {
            Mapeador.AtualizeSyncTarefa(CodigoTarefaInterno, Sync, Enviando);
        }

        public void AtualizeSyncVisualizacao(int CodigoInternoTarefa)
        {
            Mapeador.AtualizeSyncVisualizacao(CodigoInternoTarefa);
        }

        public void AtualizeTarefaAbertaNoLocalSalvaNoServer(int CodigoTarefaInterno, int CodigoClienteInterno, long NovoCodigoTarefa, long NovoCodigoCliente, string Endereco, string guid, string chaveAcesso)
        {
            Mapeador.AtualizeTarefaAbertaNoLocalSalvaNoServer(CodigoTarefaInterno, CodigoClienteInterno, NovoCodigoTarefa, NovoCodigoCliente, Endereco, guid, chaveAcesso);
        }

        public void AtualizeTarefaVisualizada(int CodigoInternoTarefa, DateTime DataVisualizacao)
        {
            Mapeador.AtualizeTarefaVisualizada(CodigoInternoTarefa, DataVisualizacao);
        }

        public void AtualizeThumbAnexo(int CodigoInternoAnexo, string Path)
        {
            Mapeador.AtualizeThumbAnexo(CodigoInternoAnexo, Path);
        }

        public void AtualizeTipoCheckInTarefa(long CodigoTarefa, bool CheckInManual, bool CheckoutManual)
        {
            Mapeador.AtualizeTipoCheckInTarefa(CodigoTarefa, CheckInManual, CheckoutManual);
        }

        public void AtualizeUrlAnexo(int CodigoInterno, string Url, string hash)
        {
            Mapeador.AtualizeUrlAnexo(CodigoInterno, Url, hash);
        }

        public void DeletaProdutoTarefa(int codigoInternoTarefa, long codigoTarefa, Guid produtoId)
        {
            Mapeador.DeletaProdutoTarefa(codigoInternoTarefa, codigoTarefa, produtoId);
        }

        public void DeletaServicoTarefa(int codigoInternoTarefa, long codigoTarefa, Guid servicoId)
        {
            Mapeador.DeletaServicoTarefa(codigoInternoTarefa, codigoTarefa, servicoId);
        }

        public void DeleteHistoricoTarefa(long CodigoTarefa)
        {
            Mapeador.DeleteHistoricoTarefa(CodigoTarefa);
        }

        public void DeleteMotivoPausaTarefa(long Codigo)
        {
            Mapeador.DeleteMotivoPausaTarefa(Codigo);
        }

        public void DeletePausa(int codigoInternoTarefa, long codigoPausa)
        {
            Mapeador.DeletePausa(codigoInternoTarefa, codigoPausa);
        }

        public void EditeCategoriaFinanceiraTarefa(CategoriaFinanceiraTarefa categoria)
        {
            Mapeador.EditeCategoriaFinanceiraTarefa(categoria);
        }

        public void ExcluaAnexo(int CodigoInterno)
        {
            Mapeador.ExcluaAnexo(CodigoInterno);
        }

        public void ExcluaCategoriaFinanceiraTarefa(Guid categoriaId)
        {
            Mapeador.ExcluaCategoriaFinanceiraTarefa(categoriaId);
        }

        public void ExcluaCheckListDaTarefa(long CodigoTarefaAbs)
        {
            Mapeador.ExcluaCheckListDaTarefa(CodigoTarefaAbs);
        }

        public void ExcluaTarefa(Tarefa T)
        {
            Mapeador.ExcluaTarefa(T);
        }

        public void ExcluaTipoTarefa(long CodigoTipo)
        {
            Mapeador.ExcluaTipoTarefa(CodigoTipo);
        }

        public void FinalizeTarefaManualmente(long CodigoAbsTarefa)
        {
            Mapeador.FinalizeTarefaManualmente(CodigoAbsTarefa);
        }

        public List<RegistroEmailTarefa> GetEmailsTarefaNaoEnviados()
        {
            return Mapeador.GetEmailsTarefaNaoEnviados();
        }

        public PauseTarefa GetPausa(int CodigoInterno)
        {
            return Mapeador.GetPausa(CodigoInterno);
        }

        public RegistroEmailTarefa GetRegistroEnvioEmail(int CodigoApp)
        {
            return Mapeador.GetRegistroEnvioEmail(CodigoApp);
        }

        public List<Tarefa> GetTodasTarefaParaResponderQuestionario()
        {
            return Mapeador.GetTodasTarefaParaResponderQuestionario();
        }

        public AnexoTarefa ObtenhaAnexo(int CodigoInterno)
        {
            return Mapeador.ObtenhaAnexo(CodigoInterno);
        }

        /// <summary>
        /// Also overloaded on int and long: an int is an internal code and a long a server code.
        /// </summary>
        public AnexoTarefa ObtenhaAnexo(long CodigoABs)
        {
            return Mapeador.ObtenhaAnexo(CodigoABs);
        }

        public List<AnexoTarefa> ObtenhaAnexosExcluidosNaoEnviados()
        {
            return Mapeador.ObtenhaAnexosExcluidosNaoEnviados();
        }

        public List<AnexoTarefa> ObtenhaAnexosNaoEnviados()
        {
            return Mapeador.ObtenhaAnexosNaoEnviados();
        }

        public List<AnexoTarefa> ObtenhaApenasAnexosSync(int CodigoTarefaInterno, Enumeradores.TipoAnexo Tipo)
        {
            return Mapeador.ObtenhaApenasAnexosSync(CodigoTarefaInterno, Tipo);
        }

        public AnexoTarefa ObtenhaAssinatura(int CodigoTarefaInterno)
        {
            return Mapeador.ObtenhaAssinatura(CodigoTarefaInterno);
        }

        public List<Tarefa> ObtenhaCancelamentosDeslocamentosNaoEnviados()
        {
            return Mapeador.ObtenhaCancelamentosDeslocamentosNaoEnviados();
        }

        public CategoriaFinanceiraTarefa ObtenhaCategoriaFinanceiraTarefa(Guid id)
        {
            return Mapeador.ObtenhaCategoriaFinanceiraTarefa(id);
        }

        public List<Tarefa> ObtenhaCheckInsNaoEnviados()
        {
            return Mapeador.ObtenhaCheckInsNaoEnviados();
        }

        public List<Tarefa> ObtenhaCheckOutsNaoEnviados()
        {
            return Mapeador.ObtenhaCheckOutsNaoEnviados();
        }

        public List<int> ObtenhaCodigosDeTarefasPorHoras(int faixaDeHorasLimiteDeHorasParaListagemDeTarefas)
        {
            return Mapeador.ObtenhaCodigosDeTarefasPorHoras(faixaDeHorasLimiteDeHorasParaListagemDeTarefas);
        }

        public List<Tarefa> ObtenhaDeslocamentosNaoEnviados()
        {
            return Mapeador.ObtenhaDeslocamentosNaoEnviados();
        }

        public HistoricoTarefa ObtenhaHistoricoClienteByTarefa(long CodigoTarefa)
        {
            return Mapeador.ObtenhaHistoricoClienteByTarefa(CodigoTarefa);
        }

        public List<Tarefa> ObtenhaKmNaoSync()
        {
            return Mapeador.ObtenhaKmNaoSync();
        }

        public List<AnexoTarefa> ObtenhaLegendasNaoEnviadas()
        {
            return Mapeador.ObtenhaLegendasNaoEnviadas();
        }

        public MotivoPausaTarefa ObtenhaMotivoPausaTarefa(long Codigo)
        {
            return Mapeador.ObtenhaMotivoPausaTarefa(Codigo);
        }

        public List<Tarefa> ObtenhaTarefasByCliente(long CodigoCliente)
        {
            return Mapeador.ObtenhaTarefasByCliente(CodigoCliente);
        }

        public List<Tarefa> ObtenhaTarefasEntreguesNaoSync()
        {
            return Mapeador.ObtenhaTarefasEntreguesNaoSync();
        }

        public List<Tarefa> ObtenhaTarefasNaoVisualizadas(DateTime Data)
        {
            return Mapeador.ObtenhaTarefasNaoVisualizadas(Data);
        }

        public List<Tarefa> ObtenhaTarefasReagendadasNoSync()
        {
            return Mapeador.ObtenhaTarefasReagendadasNoSync();
        }

        public List<Tarefa> ObtenhaTarefasVisualizadasNaoSync()
        {
            return Mapeador.ObtenhaTarefasVisualizadasNaoSync();
        }

        public long ObtenhaUltimoIDHistoricoTarefa(long CodigoCliente, long CodigoEquipamento)
        {
            return Mapeador.ObtenhaUltimoIDHistoricoTarefa(CodigoCliente, CodigoEquipamento);
        }

        public void RemovaTarefaRecorrente(Tarefa T)
        {
            Mapeador.RemovaTarefaRecorrente(T);
        }

        public void RevertaDadosTarefaReagendada(int CodigoInternoTarefa)
        {
            Mapeador.RevertaDadosTarefaReagendada(CodigoInternoTarefa);
        }

        public int SalveAnexo(AnexoTarefa A)
        {
            return Mapeador.SalveAnexo(A);
        }

        public void SalveCategoriaFinanceiraTarefa(CategoriaFinanceiraTarefa categoria)
        {
            Mapeador.SalveCategoriaFinanceiraTarefa(categoria);
        }

        public void SalveHistoricoTarefa(HistoricoTarefa H)
        {
            Mapeador.SalveHistoricoTarefa(H);
        }

        public void SalveMotivoPausaTarefa(MotivoPausaTarefa motivo)
        {
            Mapeador.SalveMotivoPausaTarefa(motivo);
        }

        public void SalveResumoTarefaAppGestor(List<ResumoTarefasAppGestor> Resumo)
        {
            Mapeador.SalveResumoTarefaAppGestor(Resumo);
        }

        public void SalveTagsByAlteracaoTarefa(long CodigoTarefaAbs, List<AssociacaoTagTarefa> Tags)
        {
            Mapeador.SalveTagsByAlteracaoTarefa(CodigoTarefaAbs, Tags);
        }

        public void SetReagendamentoSync(int CodigoInternoTarefa)
        {
            Mapeador.SetReagendamentoSync(CodigoInternoTarefa);
        }

        public void TrateAlteracaoAnexo(List<AnexoTarefa> AnexoAdd, List<AnexoTarefa> AnexoDel)
        {
            Mapeador.TrateAlteracaoAnexo(AnexoAdd, AnexoDel);
        }

        public void UpdateParaDeSugerirQuestionarioPadrao(int CodigoInternoTarefa)
        {
            Mapeador.UpdateParaDeSugerirQuestionarioPadrao(CodigoInternoTarefa);
        }

        public void AtualizeAnexoExcluido(int CodigoInterno)
        {
            Mapeador.AtualizeAnexoExcluido(CodigoInterno);
        }

        public void AtualizeAnexoSincronizado(int codigoAnexoInterno, bool sincronizado)
        {
            Mapeador.AtualizeAnexoSincronizado(codigoAnexoInterno, sincronizado);
        }

        public void AtualizeLegendaAnexo(int CodigoInternoAnexo, string Legenda)
        {
            Mapeador.AtualizeLegendaAnexo(CodigoInternoAnexo, Legenda);
        }

        public List<Tarefa> GetTarefasComPendenciaLembrete()
        {
            return Mapeador.GetTarefasComPendenciaLembrete();
        }

        public ResumoTarefasAppGestor GetUltimoResumoAppGestor(long CodigoUser)
        {
            return Mapeador.GetUltimoResumoAppGestor(CodigoUser);
        }

        public void LimpeResumoTarefasAppGestor()
        {
            Mapeador.LimpeResumoTarefasAppGestor();
        }

        public List<CategoriaFinanceiraTarefa> ObtenhaCategoriasFinanceirasTarefaEscolha(string Descricao)
        {
            return Mapeador.ObtenhaCategoriasFinanceirasTarefaEscolha(Descricao);
        }

        public List<MotivoPausaTarefa> ObtenhaMotivosPausaTarefaEscolha(string Descricao)
        {
            return Mapeador.ObtenhaMotivosPausaTarefaEscolha(Descricao);
        }

        public List<Tarefa> ObtenhaTarefasEmExecucaoCheckoutPendente(int? CodigoInternoTarefaParaIgnorar)
        {
            return Mapeador.ObtenhaTarefasEmExecucaoCheckoutPendente(CodigoInternoTarefaParaIgnorar);
        }

        public List<TipoTarefa> ObtenhaTiposDeTarefaEscolha(string Descricao)
        {
            return Mapeador.ObtenhaTiposDeTarefaEscolha(Descricao);
        }

        public Tarefa ObtenhaUltimaTarefaEmDeslocamento()
        {
            return Mapeador.ObtenhaUltimaTarefaEmDeslocamento();
        }

        public void UpdatePathAssinatura(int CodigoTarefaInterno, string Path)
        {
            Mapeador.UpdatePathAssinatura(CodigoTarefaInterno, Path);
        }

        /// <summary>
        /// Sets AbertaNoLocal on the caller's object before saving, so the flag stays set even if
        /// the save fails. The save runs on the thread pool, and the result is whatever int? the
        /// mapper returns.
        /// </summary>
        public Task<int?> SalveTarefa(Tarefa T, bool isAberta)
        {
            T.AbertaNoLocal = isAberta;
            return Task.Run(() => Mapeador.SalveTarefa(T));
        }

        public async Task SalveNovaTarefaToServerAsync(Tarefa T)
        {
            await WebServiceSoap.WebServiceTarefa.SalveTarefaAbertaNoLocalAsync(T);
        }

        /// <summary>
        /// A task already scheduled at the same hour and minute of the day, or a user who may not take tasks, stops or warns.
        /// </summary>
        public ValidacaoAberturaTarefaByHora ValideNovaTarefaByHora(DateTime Data)
        {
            // Checked first, so an unavailable user is blocked even when no other task is at the
            // same time. The result is blocking, with task code 0. When no user is logged in, this
            // check is skipped.
            if (UtilAmbiente.UserLogado != null && UtilAmbiente.UserLogado.IndisponivelParaExecutarTarefas)
            {
                return new ValidacaoAberturaTarefaByHora(Enumeradores.ValidacaoAberturaTarefa.IndisponivelParaExecutarTarefas, true, 0)
                {
                    Mensagem = "Você está indisponível para executar tarefas."
                };
            }

            // Loads that date's tasks and takes the first one sharing the same date, hour and
            // minute; seconds are ignored. Example: an existing task at 14:30:00 conflicts with a
            // new one at 14:30:45, but not with one at 14:31.
            var concorrente = Mapeador.ObtenhaTarefasApresentacao(Data.Date)
                .FirstOrDefault(T => T.DataDaTarefa.Date == Data.Date && T.DataDaTarefa.Hour == Data.Hour && T.DataDaTarefa.Minute == Data.Minute);
            if (concorrente != null)
            {
                // Whether the conflict blocks or only warns comes from the environment setting
                // BloqueiaAberturaTarefaMesmoHorario. The conflicting task's internal code is
                // returned so the caller can point to it.
                return new ValidacaoAberturaTarefaByHora(Enumeradores.ValidacaoAberturaTarefa.TarefaNaMesmaHora, UtilAmbiente.Ambiente.BloqueiaAberturaTarefaMesmoHorario, concorrente.CodigoInterno)
                {
                    Mensagem = $"Já existe uma tarefa agendada para {Data:dd/MM/yyyy} às {Data:HH:mm}."
                };
            }

            // No conflict: status Ok, not blocking, and no related task.
            return new ValidacaoAberturaTarefaByHora(Enumeradores.ValidacaoAberturaTarefa.Ok, false, 0);
        }

        public void ReagendeTarefa(int CodigoTarefaInterno, DateTime NovaData, string Descricao)
        {
            Mapeador.ReagendeTarefa(CodigoTarefaInterno, NovaData, Descricao, false);
            // The task is reloaded after the local reschedule, so the server receives the stored
            // state with the new date.
            WebServiceSoap.WebServiceTarefa.ReagendeTarefa(ObtenhaTarefa(CodigoTarefaInterno));
        }

        /// <summary>
        /// The server is asked first. The local copy is deleted only when the server reports
        /// success, so a false result leaves the local store unchanged.
        /// </summary>
        public async Task<bool> ExcluaTarefaAppGestor(Tarefa T)
        {
            var excluiu = await WebServiceSoap.WebServiceTarefa.ExcluaTarefa(T);
            if (excluiu)
            {
                Mapeador.ExcluaTarefa(T);
            }
            return excluiu;
        }

        public async Task<List<Tarefa>> ObtenhaTarefasByBusca(string FiltroPalavra, List<Enumeradores.FiltroTarefasApp> Filtros)
        {
            // The mapper does the word search, and the results are then filtered in memory by each
            // task's TarefaPassaNoFiltroByBusca. Both steps run on the thread pool.
            return await Task.Run(() => Mapeador.ObtenhaTarefasByBusca(FiltroPalavra).Where(T => T.TarefaPassaNoFiltroByBusca(Filtros)).ToList());
        }

        public async Task<List<Tarefa>> ObtenhaTarefasPorFiltroCodigo(long CodigoTarefa)
        {
            return await WebServiceSoap.WebServiceTarefa.ObtenhaTarefaPorCodigo(CodigoTarefa);
        }

        public List<HistoricoTarefa> ObtenhaHistoricoCliente(long CodigoCliente, long CodigoEquipamento, int Paginacao, string Filtro, List<Enumeradores.FiltroTarefasApp> FiltroFinalizacao)
        {
            return Mapeador.ObtenhaHistoricoTarefa(CodigoCliente, CodigoEquipamento, Paginacao, Filtro, FiltroFinalizacao);
        }

        public async Task<bool> FacaDownloadHistoricoCliente(long CodigoCliente, long CodigoEquipamento)
        {
            return await WebServiceSoap.WebServiceTarefa.FacaDownloadHistoricoTarefasBycliente(CodigoCliente, CodigoEquipamento);
        }

        public async Task<bool> FazerDownloadHistoricoClienteByCodigoTarefa(HistoricoTarefa Historico)
        {
            return await WebServiceSoap.WebServiceTarefa.FazerDownloadHistoricoTarefaByCodigoTarefa(Historico);
        }

        public async Task<List<HistoricoEvento>> ObtenhaHistoricoEventosApresentacao(string CodigoExternoCliente)
        {
            return await WebServiceSoap.WebServiceTarefa.CarregueHistoricoEventos(CodigoExternoCliente);
        }

        public async Task<List<HistoricoTarefa>> GetTarefasAppGestor(string Filtro, bool OutrasAgendas)
        {
            return await WebServiceSoap.WebServiceTarefa.GetTarefasAppGestor(Filtro, OutrasAgendas);
        }

        public async Task<bool> RecarregueResumoDeTarefasApp(string Filtro)
        {
            return await WebServiceSoap.WebServiceTarefa.RecarregueResumoDeTarefasApp(Filtro);
        }

        public int GetQuantidadeTarefasDia()
        {
            // Counts the tasks shown for today according to UtilData.Now. Like
            // QtdeTarefasNaoVisualizadas, it loads the full list only to count it.
            return Mapeador.ObtenhaTarefasApresentacao(UtilData.Now().Date).Count;
        }

        /// <summary>
        /// Tasks of the whole team in the last summary downloaded.
        /// </summary>
        public int GetQuantidadeTarefasResumo()
        {
            // Adds up QuantidadeTarefas over every summary row the mapper returns. With no rows
            // the result is 0.
            return Mapeador.GetUltimoResumoAppGestor().Sum(R => R.QuantidadeTarefas);
        }

        public async Task<bool> DownloadCategoriasFinanceirasManualAsync(TimeSpan Timeout)
        {
            return await WebServiceSoap.WebServiceTarefa.CarregueCategoriasFinanceira(Timeout);
        }

        public async Task<bool> DownloadListaMotivosPausaAsync(TimeSpan Timeout)
        {
            return await WebServiceSoap.WebServiceTarefa.CarregueMotivosPausa(Timeout);
        }

        public async Task<bool> DownloadListaTiposTarefaFromServer(TimeSpan Timeout)
        {
            return await WebServiceSoap.WebServiceTarefa.CarregueTiposDeTarefa(Timeout);
        }

        public bool TemMovitosPausaTarefa()
        {
            // An empty description is passed so the lookup is not narrowed. The result is true as
            // soon as the mapper returns any reason.
            return Mapeador.ObtenhaMotivosPausaTarefaEscolha(string.Empty).Any();
        }

        /// <summary>
        /// Pause opens a pause with the chosen reason; Continue closes the pause in force. Both go to the server.
        /// </summary>
        public void PauseContinueTask(Tarefa T, Enumeradores.AcaoPausaTarefa Acao, MotivoPausaTarefa Motivo)
        {
            PauseTarefa pausa;
            if (Acao == Enumeradores.AcaoPausaTarefa.Pause)
            {
                // Opens a pause starting now, with FimPausa at DateTime.MinValue while it runs,
                // marked as current and not synced. A null reason gives reason code 0 and an empty
                // justification. The reason's description becomes the justification only when the
                // reason's code is 0. The stored pause returned by the mapper is what gets sent.
                pausa = Mapeador.PauseTarefa(new PauseTarefa
                {
                    CodigoTarefaApp = T.CodigoInterno,
                    CodigoTarefa = T.CodigoTarefa,
                    InicioPausa = UtilData.Now(),
                    FimPausa = DateTime.MinValue,
                    Motivo = Motivo?.Codigo ?? 0,
                    Justificativa = Motivo?.Codigo == 0 ? Motivo.Descricao : string.Empty,
                    ehPausaVigente = true,
                    Sync = false
                });
            }
            else
            {
                // Continue looks for the task's current pause in the store.
                pausa = Mapeador.GetPausaVigente(T.CodigoInterno);
                if (pausa == null)
                {
                    // With no current pause, the task is resumed locally and the method returns
                    // before any server call.
                    Mapeador.ContinueTarefa(T.CodigoInterno);
                    return;
                }
                // Closes the pause at the current time, clears its current flag and marks it
                // unsynced before saving.
                pausa.FimPausa = UtilData.Now();
                pausa.ehPausaVigente = false;
                pausa.Sync = false;
                Mapeador.ContinueTarefa(pausa);
            }
            // Reached after opening a pause or closing an existing one, so both actions go to the
            // server with the stored pause.
            WebServiceSoap.WebServiceTarefa.PauseContinueTarefa(pausa);
        }

        public async Task AtualizeTarefaEmDeslocamentoAsync(Tarefa UltimaTarefaEmDeslocamento, Tarefa TarefaAtual, DateTime DataDeslocamento)
        {
            // Updates the local store first, so the reloads below send the new state.
            Mapeador.AtualizeTarefaEmDeslocamento(UltimaTarefaEmDeslocamento, TarefaAtual, DataDeslocamento);
            // When another task was already in transit, its cancellation is sent before the new
            // transit. A null previous task skips that step.
            if (UltimaTarefaEmDeslocamento != null)
            {
                await WebServiceSoap.WebServiceTarefa.AtualizeDeslocamentoCanceladoAssync(RecarregueTask(UltimaTarefaEmDeslocamento), false);
            }
            // The current task's transit is always sent, reloaded from the store after the local
            // update.
            await WebServiceSoap.WebServiceTarefa.AtualizeDeslocamentoAssync(RecarregueTask(TarefaAtual), false);
        }

        public async Task CanceleDeslocamentoAsync(Tarefa T, DateTime DataCancelamento)
        {
            // Cancels locally, then sends the cancellation using the reloaded task.
            Mapeador.CanceleDeslocamento(T.CodigoInterno, DataCancelamento);
            await WebServiceSoap.WebServiceTarefa.AtualizeDeslocamentoCanceladoAssync(RecarregueTask(T), false);
        }

        public async Task EnvieRelatorioTarefaPorEmailAsync(Tarefa T, string Destinatarios)
        {
            // Saves a send record for the task's server and internal codes, the logged user, the
            // recipients and the current time. The record returned by the mapper is then sent. A
            // missing logged user throws here before anything is stored.
            var registro = Mapeador.SalveRegistroEnvioEmail(new RegistroEmailTarefa(T.CodigoTarefa, T.CodigoInterno, UtilAmbiente.UserLogado.Codigo, Destinatarios, UtilData.Now(), false));
            await WebServiceSoap.WebServiceTarefa.EnvieRelatorioTarefaPorEmailAsync(registro);
        }

        public void AddTagTarefaToServer(AssociacaoTagTarefa Tag)
        {
            WebServiceSoap.WebServiceTarefa.AddTagTarefa(Tag);
        }

        public void DeleteTagTarefaToServer(AssociacaoTagTarefa Tag)
        {
            WebServiceSoap.WebServiceTarefa.DeleteTag(Tag);
        }

        /// <summary>
        /// Sends the mileage only for a task found in the store that already has a server code. A
        /// task known only on the phone is skipped, and the local mileage is not touched by this
        /// method.
        /// </summary>
        public void AtualizeKmTarefaToServer(int CodigoInterno, double Km)
        {
            var T = ObtenhaTarefa(CodigoInterno);
            if (T != null && T.CodigoTarefa > 0)
            {
                WebServiceSoap.WebServiceTarefa.AtualizeKmTarefa(T.CodigoTarefa, Km);
            }
        }

        public void AtualizeLegendaAnexoToServer(long CodigoAbsAnexo, string Legenda)
        {
            WebServiceSoap.WebServiceTarefa.AtualizeLegendaAnexo(CodigoAbsAnexo, Legenda);
        }

        public void ExcluaAnexoToServer(long CodigoAbsAnexo)
        {
            WebServiceSoap.WebServiceTarefa.ExcluaAnexo(CodigoAbsAnexo);
        }

        /// <summary>
        /// What of each task still waits for the server, one line per kind with its count.
        /// </summary>
        public List<ItemNotSyncDetail> GetTarefasItensNotSync()
        {
            // Groups every unsynced item by internal task code into one entry per task. Each entry
            // lists its kinds as Tuple(count, description). Example: one unsent check-in and two
            // unsent attachments for the same task give a single entry with (1, "Check-in
            // pendente") and (2, "Anexo pendente"). Entries and kinds appear in the order the
            // queries below run.
            var itens = new List<ItemNotSyncDetail>();
            void Adicione(int CodigoInternoTarefa, string Descricao)
            {
                // Entries are found by a linear search over the list built so far.
                var item = itens.FirstOrDefault(x => x.CodigoObjeto == CodigoInternoTarefa);
                if (item == null)
                {
                    // The task is loaded once, when its entry is created. A task missing from the
                    // store gets the title "Não identificado", and its ItemPendente is null.
                    var tarefa = ObtenhaTarefa(CodigoInternoTarefa);
                    item = new ItemNotSyncDetail
                    {
                        TituloItem = tarefa == null ? "Não identificado" : $"#{tarefa.CodigoTarefa} {tarefa.EnderecoFormatado}",
                        CodigoObjeto = CodigoInternoTarefa,
                        ItemPendente = tarefa,
                        SubItensPendentes = new List<Tuple<int, string>>()
                    };
                    itens.Add(item);
                }
                // Counts per description. Tuple is immutable, so a repeat kind replaces the tuple
                // with count plus one instead of changing it in place.
                var i = item.SubItensPendentes.FindIndex(s => s.Item2 == Descricao);
                if (i < 0)
                    item.SubItensPendentes.Add(new Tuple<int, string>(1, Descricao));
                else
                    item.SubItensPendentes[i] = new Tuple<int, string>(item.SubItensPendentes[i].Item1 + 1, Descricao);
            }

            foreach (var T in ObtenhaTarefasAbertaNoLocalNaoEnviadas()) Adicione(T.CodigoInterno, "Tarefa pendente");
            foreach (var T in ObtenhaCheckInsNaoEnviados()) Adicione(T.CodigoInterno, "Check-in pendente");
            foreach (var T in ObtenhaCheckOutsNaoEnviados()) Adicione(T.CodigoInterno, "Check-out pendente");
            foreach (var T in ObtenhaTarefasReagendadasNoSync()) Adicione(T.CodigoInterno, "Reagendamento pendente");
            foreach (var T in ObtenhaKmNaoSync()) Adicione(T.CodigoInterno, "Quilometragem pendente");
            foreach (var T in ObtenhaTarefasEditadasNaoSync()) Adicione(T.CodigoInterno, "Edição pendente");
            // Attachments, attachment deletions, captions and pauses are grouped under the task
            // they belong to, not under their own codes.
            foreach (var A in ObtenhaAnexosNaoEnviados()) Adicione(A.CodigoInternoTarefa, "Anexo pendente");
            foreach (var A in ObtenhaAnexosExcluidosNaoEnviados()) Adicione(A.CodigoInternoTarefa, "Exclusão de anexo pendente");
            foreach (var A in ObtenhaLegendasNaoEnviadas()) Adicione(A.CodigoInternoTarefa, "Legenda pendente");
            foreach (var P in GetPausasNaoSync()) Adicione(P.CodigoTarefaApp, "Pausa pendente");
            return itens;
        }
        /// <summary>
        /// Tasks whose automatic arrival, departure, check-in or check-out this position would register.
        /// </summary>
        public List<TarefaImpactadaByPosicao> ObtenhaTarefasQueSofreraoImpactoByPosicao(Gps Posicao)
        {
            var impactadas = new List<TarefaImpactadaByPosicao>();
            // Only tasks from ObtenhaTarefasProcessamento that have GeolocalizacaoOk are
            // considered. Each task appears at most once in the result.
            foreach (var T in ObtenhaTarefasProcessamento().Where(T => T.GeolocalizacaoOk))
            {
                // UtilGps picks the task's next automatic action, and that action decides which
                // radius is checked.
                var acao = UtilGps.ObtenhaAcaoByPosicaoTarefa(T);
                bool impacta = false;
                // Arrival and check-in are tested against the check-in radius around the task's
                // coordinates, while departure and check-out use the check-out radius. Any other
                // action leaves impacta false, so the task is not listed.
                if (acao == Enumeradores.AcaoByPosicaoGps.RegistrarChegada || acao == Enumeradores.AcaoByPosicaoGps.RegistrarCheckin)
                    impacta = UtilGps.EstaNoRaioDeCheckIn(Posicao.Latitude, Posicao.Longitude, T.Latitude, T.Longitude);
                else if (acao == Enumeradores.AcaoByPosicaoGps.RegistrarSaida || acao == Enumeradores.AcaoByPosicaoGps.RegistrarCheckout)
                    impacta = UtilGps.EstaNoRaioDeCheckOut(Posicao.Latitude, Posicao.Longitude, T.Latitude, T.Longitude);

                // Each listed task carries the action the position would trigger.
                if (impacta)
                    impactadas.Add(new TarefaImpactadaByPosicao { Task = T, AcaoByPosicao = acao });
            }
            return impactadas;
        }
        #endregion
    }
}
