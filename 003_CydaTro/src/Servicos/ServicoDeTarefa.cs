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

namespace CydaTro.Servicos
{
    public partial class ServicoDeTarefa
    {
        private static ServicoDeTarefa _instancia;
        private static MapeadorDeTarefa Mapeador { get; set; }
        static IMqttServiceFacade _MqttServiceFacade;

        #region [ Construtor ]
        /// <summary>
        /// Stores the facade in a static field, so the last instance built this way supplies it to
        /// every instance, including the shared one.
        /// </summary>
        public ServicoDeTarefa(IMqttServiceFacade _iMqttServiceFacade)
        {
            _MqttServiceFacade = _iMqttServiceFacade;
        }

        public ServicoDeTarefa() { }


        /// <summary>
        /// Lazily creates one shared instance and its MapeadorDeTarefa. Instance methods use the
        /// static Mapeador, so creating the service with a constructor before this call leaves
        /// Mapeador null.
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
        public void EditeTarefa(int CodigoInterno, double Latitude, double Longitude)
        {
            Mapeador.EditeTarefa(CodigoInterno, Latitude, Longitude);
        }

        public void EditeTarefaToServer(Tarefa T)
        {
            // On-premise setups use the REST client and all others use SOAP.
            if (UtilAmbiente.ehOnPremise)
            {
                WebserviceRest.WebServiceTarefa.EditeTarefa(T);
            }
            else
            {
                WebServiceSoap.WebServiceTarefa.EditeTarefa(T);
            }

        }

        public async Task SincronizarTarefasManual()
        {
            // On-premise syncing reloads all tasks through REST and skips the local reconcile
            // below.
            if (UtilAmbiente.ehOnPremise)
            {
                await WebserviceRest.WebServiceTarefa.CarregueTodasTarefasAsync();
            }
            else
            {
                // The window runs from four days before now to seven days after. Local tasks
                // outside it are neither deleted nor updated, even if the server no longer lists
                // them.
                var listaTarefasLocal = Mapeador.ObtenhaTarefasApresentacao(DateTime.Now.AddDays(-4), DateTime.Now.AddDays(7));

                // Only tasks that already have a server code (CodigoTarefa not 0) and no valid
                // DataOriginal go on to deletion or editing. Tasks created offline with code 0 are
                // never removed here.
                listaTarefasLocal = listaTarefasLocal.Where(x => !UtilData.DataEhValida(x.DataOriginal) && x.CodigoTarefa != 0).ToList();

                var listaDeTarefas = await WebServiceSoap.WebServiceTarefa.CarregueListaDeTarefasDoDia();

                if (listaDeTarefas == null)
                    return;

                if (listaDeTarefas.Any())
                {
                    foreach (Tarefa tDO in listaDeTarefas)
                    {
                        // Looks up the task by server code. Tasks the server sends that have no
                        // local copy are skipped, so this loop never inserts anything.
                        Tarefa T = ObtenhaServico().ObtenhaTarefa(tDO.CodigoTarefa);

                        // Reschedules only when the date differs. An orientation change alone is
                        // not applied in this loop.
                        if (T != null && tDO.DataDaTarefa != T.DataDaTarefa)
                            ObtenhaServico().ReagendeTarefaApp(T.CodigoInterno, tDO.DataDaTarefa, tDO.Orientacao);
                    }

                }

                // Runs even when the server list is empty, so an empty server answer deletes every
                // local task kept by the filter above. Only a null answer skips this step.
                foreach (Tarefa tarefaLocal in listaTarefasLocal)
                {
                    if (!listaDeTarefas.Any(x => x.CodigoTarefa == tarefaLocal.CodigoTarefa))
                    {
                        ExcluaTarefa(tarefaLocal);
                    }
                    else
                    {
                        // Cannot be null here, because the Any check above found a match for the
                        // same code.
                        var tarefaDesserializada = listaDeTarefas.FirstOrDefault(x => x.CodigoTarefa == tarefaLocal.CodigoTarefa);

                        // The local products, services, extra costs and discount are passed on, so
                        // the server's date, priority, visit type, checklist and orientation
                        // replace local values while the costs stay as they are on the device.
                        var custosTemporarios = new CustosTemporariosNovaTarefa { ProdutosAssociados = tarefaLocal.ProdutosAssociados, ServicosAssociados = tarefaLocal.ServicosAssociados, CustosAdicionaisAssociados = tarefaLocal.CustosAdicionaisAssociados, Desconto = tarefaLocal.Desconto, TipoDesconto = tarefaLocal.TipoDesconto };

                        Mapeador.EditeTarefaAppGestor(tarefaLocal, tarefaDesserializada.DataDaTarefa, tarefaDesserializada.PrioridadeEnum, tarefaDesserializada.TipoDaVisita, tarefaDesserializada.CodigoCheckList, tarefaDesserializada.Orientacao, custosTemporarios, true);
                    }
                }
            }
        }

        public async Task GetTarefasJsonAsync()
        {
            try
            {
                var usuario = UtilAmbiente.UserLogado;
                var url = Environment.GetEnvironmentVariable("QUAROTRO_URL_NOTIFICACOES") ?? "https://notificacoes.example/default/garantia-de-entrega-busca-notificacao-nao-enviada";

                // Asks the notification service for notifications not yet delivered. codigoMinutos
                // is sent as 30.
                var content = new StringContent(JsonConvert.SerializeObject(new { codigoAdm = usuario.CodigoAdm, codigoUsuario = usuario.Codigo, codigoMinutos = 30 }), System.Text.Encoding.UTF8, "application/json");
                using (var httpClient = new HttpClient())
                {
                    var response = await httpClient.PostAsync(url, content);
                    if (response.IsSuccessStatusCode)
                    {
                        var notificacoes = JsonConvert.DeserializeObject<List<ObjetosJSON.NotificacaoApp>>(await response.Content.ReadAsStringAsync());

                        // Each notification is processed before its return message is published.
                        // If processing throws, the rest of the batch is left and the catch below
                        // handles it.
                        foreach (var item in notificacoes)
                        {
                            await GerenteDeAlteracaoDeTarefa.ObtenhaGerente().ProcesseAlteracaoDeTarefaAsync(item, ToqueWebhook: "garantia");

                            // Publishing happens only when an MQTT facade was supplied through the
                            // constructor that takes one. Otherwise this step is skipped.
                            _MqttServiceFacade?.PublishMessage("geral-push-return", JsonConvert.SerializeObject(item));
                        }

                    }
                    else
                    {
                        // A status that is not a success is turned into an exception, so it goes
                        // through the same handling as network failures.
                        throw new Exception("Erro: " + response.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are handled here and not passed to the caller, so the awaiting code sees
                // the call complete normally.
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        public void AtualizeEdicaoTarefaSync(int CodigoInternoTarefa)
        {
            Mapeador.AtualizeEdicaoTarefaSync(CodigoInternoTarefa);
        }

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

        public async Task SalveTarefasFromServerAsync(List<ParametrosSalveTarefaFromServer> parametros)
        {
            await Mapeador.SalveTarefaFromServerAsync(parametros);
        }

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
            // A null argument is passed to the mapper and no filter is applied here.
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

        public List<Tarefa> ObtenhaTarefasApresentacao(DateTime Data, List<Enumeradores.FiltroShowTarefa> FiltroShow)
        {
            List<Tarefa> Lista = Mapeador.ObtenhaTarefasApresentacao(Data);

            // An empty filter list returns every task for the date. Otherwise a task is kept if it
            // matches any one filter.
            if (FiltroShow.Any())
            {
                List<Tarefa> ListaNova = new List<Tarefa>();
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
            foreach (var F in FiltroShow)
            {
                switch (F)
                {
                    case Enumeradores.FiltroShowTarefa.EmAberto:
                        // Counts as open only when there is no check-in, no check-out and
                        // Finalizacao is 0.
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

        public async Task<int?> ObtenhaQtdePendencias(Tarefa T)
        {
            // Historical tasks use the count stored on the object. Nothing is recalculated for
            // them.
            if (T.ehHistorico)
            {
                return T.QtdePendenciasHistorico;
            }
            else
            {
                int total = await ObtenhaPendenciasDaTarefa(T);
                // Zero means nothing is pending and is returned as null, so callers can tell "no
                // badge" apart from a count.
                if (total > 0)
                {
                    return total;
                }
            }
            return null;
        }

        bool ValidaPendencia(Tarefa T)
        {
            // Fills in the local id from the server code when only the server code is known,
            // because the attachment checks below look up by CodigoInterno.
            if (T.CodigoTarefa != 0 && T.CodigoInterno == 0)
            {
                T.CodigoInterno = ObtenhaServico().ObtenhaCodigoInternoTarefa(T.CodigoTarefa);
            }

            // Tasks dated before UtilData.DataValidacaoPendencia are never recalculated. They
            // return whatever count is already on the object.
            return (T.DataDaTarefa.Date >= UtilData.DataValidacaoPendencia);
        }

        public async Task<int> ObtenhaPendenciasDaTarefa(Tarefa tarefa)
        {
            try
            {
                if (ValidaPendencia(tarefa))
                {
                    List<ObgTipoTarefa> Pendencias = new List<ObgTipoTarefa>();
                    List<PendenciaChecklist> PendenciasChecklist = new List<PendenciaChecklist>();
                    List<ObgTipoTarefa> ObgsPendentes = new List<ObgTipoTarefa>();

                    // Recalculates only after check-in and while the first-calculation flag is
                    // set. Otherwise the stored count is returned, so a stale count stays until
                    // that flag is set again.
                    if (tarefa.CheckIn && tarefa.PrimeiroCalculo)
                    {
                        tarefa.QntdPendenciaTarefa = 0;
                        Pendencias = ObtenhaObrigacoesTarefa(tarefa.TipoDaVisita);
                        PendenciasChecklist = await ObtenhaPendenciasChecklist(tarefa);

                        ObgsPendentes = ObtenhaObrigacoesGeraisPendentes(tarefa, Pendencias);

                        // Each unmet general obligation counts as one. All checklist items
                        // together add only one more, so 2 missing obligations plus 5 open
                        // checklist items give 3.
                        tarefa.QntdPendenciaTarefa = ObgsPendentes.Count;

                        if (PendenciasChecklist.Any())
                        {
                            tarefa.QntdPendenciaTarefa += 1;
                        }
                        if (!ObgsPendentes.Any() && !PendenciasChecklist.Any())
                        {
                            tarefa.QntdPendenciaTarefa = 0; //setar sempre zero caso nao tenha pendencia
                        }

                        // Clears the first-calculation flag before storing the count, so later
                        // calls return the stored value without running these queries again.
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
            // Reached only when an exception is handled. Callers then get 0, which is the same as
            // "no pending items".
            return 0;
        }

        List<ObgTipoTarefa> ObtenhaObrigacoesGeraisPendentes(Tarefa T, List<ObgTipoTarefa> Pendencias)
        {
            bool Pendente = false;
            List<ObgTipoTarefa> ObgsPendentes = new List<ObgTipoTarefa>();
            // With no visit type (0 or less), no general obligation can be pending.
            if (T.TipoDaVisita > 0)
            {
                foreach (var Pend in Pendencias)
                {
                    // Each Valor selects one check. A true result means the obligation is met, and
                    // only unmet ones are collected.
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
                        // Value 1 is skipped here, so it never adds to the count.
                        case 1:
                            continue;
                    }

                    if (!Pendente)
                    {
                        ObgsPendentes.Add(Pend);
                    }
                }
            }
            return ObgsPendentes;
        }

        bool ValideObgEmail(Tarefa T)
        {
            // The e-mail obligation is met when e-mail sending is off for the task, or when at
            // least one send record exists.
            if (T.HabilitaEnvioEmailRelatorio && ObtenhaRegistrosEnvioTarefaPorEmail(T.CodigoTarefa).Count <= 0)
            {
                return false;
            }
            return true;
        }

        bool ValideKmRodado(Tarefa T)
        {
            return T.Quilometragem > 0;
        }


        bool ValideFotos(Tarefa T, ObgTipoTarefa O)
        {
            List<AnexoTarefa> ListaFotos = ObtenhaAnexos(T.CodigoInterno, Objetos.Enumeradores.TipoAnexo.Foto, Enumeradores.FiltroArquivoTarefa.Todos);

            // ChaveNumero is the minimum photo count. A value of 3 needs 3 or more photo
            // attachments of any file state.
            return (ListaFotos.Count >= O.ChaveNumero);
        }

        bool ValideRelato(Tarefa T)
        {
            // The report text is read from the Observacao field of the signature attachment. Only
            // the first attachment returned is looked at.
            List<AnexoTarefa> ListAuxiliar = ObtenhaAnexos(T.CodigoInterno, Objetos.Enumeradores.TipoAnexo.Assinatura, Enumeradores.FiltroArquivoTarefa.Nenhum);

            foreach (var assTrf in ListAuxiliar)
                return !string.IsNullOrWhiteSpace(assTrf.Observacao);
            return false;
        }

        bool ValideAssinatura(Tarefa T)
        {
            List<AnexoTarefa> ListAuxiliar = ObtenhaAnexos(T.CodigoInterno, Objetos.Enumeradores.TipoAnexo.Assinatura, Enumeradores.FiltroArquivoTarefa.Nenhum);

            // A signature counts as present either once it is uploaded (Url) or while only a
            // temporary file exists, so the obligation is met before the sync finishes.
            bool ExisteAssinatura = ListAuxiliar.Any(anx => !string.IsNullOrWhiteSpace(anx.Url));
            bool ExisteAssinaturaTemp = ListAuxiliar.Any(anx => !string.IsNullOrWhiteSpace(anx.NomeArquivoTemp));

            return (ExisteAssinatura || ExisteAssinaturaTemp);

        }

        public async Task<List<PendenciaChecklist>> ObtenhaPendenciasChecklist(Tarefa T)
        {
            List<PendenciaChecklist> pendenciasCheckList = new List<PendenciaChecklist>();

            foreach (var chk in await ServicoDeChecklist.ObtenhaServico().ObtenhaResumoChecklist(T))
            {
                if (chk.TemPendencia)
                {
                    // A summary row without a checklist is recorded under code 0, but it still
                    // counts as pending.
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

        public void DeleteTagTarefa(int CodigoInternoTarefa, long CodigoTag, bool ApenasAtualiza)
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


    }
}
