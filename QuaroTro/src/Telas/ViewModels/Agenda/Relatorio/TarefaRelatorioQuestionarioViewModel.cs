/*
 * Runs a screen that lists the questionnaires suggested for one task, optionally narrowed to a
 * single piece of equipment. Show gets summaries from GetSugestoes, groups them by checklist code
 * into Sugestoes, and turns each group into a cell with QuestionarioAgrupadoToCell; the view binds
 * to ItensQuestionario. Both picking a cell and adding a new questionnaire go through
 * RespondaQuestionario, which opens either the answer screen or the history screen. PosConstrutor
 * dereferences Navegacao, so Navegacao must be assigned before it runs; it then wires the save
 * button and starts the first Show with a forced download.
 */
using QuaroTro.Telas.Models;
using Xamarin.Forms;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using static Enumeradores;
using QuaroTro.Telas.ViewModels.Sync;
using QuaroTro.Telas.Views.Sync;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;
using QuaroTro.Telas.Views.Agenda.Relatorio.Questionario;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using QuaroTro.Util;
using System.Threading.Tasks;
using CydaTro.Utilidades;
using System;
using System.Linq;
using CydaTro;
using QuaroTro.Telas.ViewModels.Interfaces;

namespace QuaroTro.Telas.ViewModels.Agenda.Relatorio
{
    public class TarefaRelatorioQuestionarioViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Reload compares incoming tasks against this task's CodigoInterno. AddQuestionarioAsync
        /// and GetSugestoes check the result of Tarefa.Reload() rather than this cached instance.
        /// </summary>
        public readonly Tarefa Tarefa;
        /// <summary>
        /// When non-null, it narrows the summaries to this equipment, appends its name to every
        /// cell title, turns on the equipment notice, and is passed on to the answer and history
        /// screens.
        /// </summary>
        private readonly EquipamentoFull EquipamentoFiltro;
        private bool _ShowInfo;
        private bool _isRefreshView;
        private bool _showNovoQuestionario;
        private bool _showAvisoEquipamento;

        public TarefaRelatorioQuestionarioViewModel(Tarefa tarefa, EquipamentoFull equipamentoFiltro)
        {
            Tarefa = tarefa;
            EquipamentoFiltro = equipamentoFiltro;
            // The add button's visibility comes from the task's edit state at construction and is
            // not recomputed anywhere in this class.
            ShowNovoQuestionario = (Tarefa.PodeEditar == EdicaoTarefa.Ok);
            ItensQuestionario = new ObservableCollection<CelulaGenericaViewModel>();
        }

        public NavegacaoViewModel Navegacao { get; set; }
        /// <summary>
        /// Its can-execute reads EnableNovoQuestionario, which AddQuestionarioAsync clears while an
        /// add is starting.
        /// </summary>
        public Command NovoQuestionario => new Command(async () => await AddQuestionarioAsync(), () => EnableNovoQuestionario);
        public Command DownloadQuestionarios
        {
            get
            {
                return new Command(async () => await DownloadQuestionariosFromServer());
            }
        }

        public ObservableCollection<CelulaGenericaViewModel> ItensQuestionario { get; set; }

        public bool ShowInfo
        {
            get { return _ShowInfo; }
            set { SetProperty(ref _ShowInfo, value); }
        }

        public bool isRefreshView
        {
            get { return _isRefreshView; }
            set { SetProperty(ref _isRefreshView, value); }
        }

        /// <summary>
        /// Starts true so the add command is available until AddQuestionarioAsync clears it.
        /// </summary>
        private bool _enableNovoQuestionario = true;
        public bool EnableNovoQuestionario
        {
            get => _enableNovoQuestionario;
            set
            {
                SetProperty(ref _enableNovoQuestionario, value);
                NovoQuestionario.ChangeCanExecute();
            }
        }

        public bool ShowNovoQuestionario
        {
            get { return _showNovoQuestionario; }
            set { SetProperty(ref _showNovoQuestionario, value); }
        }

        public bool showAvisoEquipamento
        {
            get { return _showAvisoEquipamento; }
            set { SetProperty(ref _showAvisoEquipamento, value); }
        }

        /// <summary>
        /// Read by SalveFake, so a screen whose list later became empty can still leave without the
        /// "no questionnaire" prompt.
        /// </summary>
        private bool IniciouComQuestionario { get; set; }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "Salvar";
            Navegacao.SegundoBotao = new Command(SalveFake);
            // Read before Show(true) below, because Show clears and refills ItensQuestionario.
            IniciouComQuestionario = ItensQuestionario.Count > 0;
            // Not awaited: the forced download and list rebuild keep running after PosConstrutor
            // returns.
            Show(true);
        }

        /// <summary>
        /// The save button writes no data here; it only confirms and navigates back. With items
        /// present, or with an empty list that started with items, it shows the success alert and
        /// leaves. Otherwise it asks yes/no and leaves only on yes.
        /// </summary>
        private async void SalveFake()
        {
            var sairAgora = false;
            if (ItensQuestionario.Count > 0 || (ItensQuestionario.Count.Equals(0) && IniciouComQuestionario))
            {
                await UtilDisplayAlert.DisplayAlertOk("Informações salvas com sucesso", false);
                sairAgora = true;
            }
            else
            {
                sairAgora = await UtilDisplayAlert.DisplayAlertYesNo("Você não inseriu nenhum questionário, deseja sair?");
            }

            if (sairAgora)
            {
                // Navigating back runs on a started task after a 500 ms pause.
                await Task.Factory.StartNew(async () =>
                {
                    await Task.Delay(500);
                    VelneviaNavegacao.Voltar(true);
                });
            }
        }

        private bool _ValidouAdd;
        /// <summary>
        /// The not-started-task check runs until it is accepted once on this screen; later adds
        /// skip it and return true. A refusal stops the add.
        /// </summary>
        private async Task<bool> ValideAdd()
        {
            if (!_ValidouAdd)
            {
                _ValidouAdd = await UtilTarefa.Instancia.ValideInsercaoDeDadosTarefaNaoIniciada(Tarefa);
                return _ValidouAdd;
            }
            return true;
        }

        /// <summary>
        /// The EnableNovoQuestionario check and reset prevent a second add from starting while one
        /// is being set up, and finally always restores the flag. BeginInvokeOnMainThread only
        /// queues the block, so finally re-enables the command once the block is queued, not after
        /// the picker closes.
        /// </summary>
        private async Task AddQuestionarioAsync()
        {
            try
            {
                if (!EnableNovoQuestionario)
                {
                    return;
                }
                EnableNovoQuestionario = false;
                // A refused not-started-task validation ends the add here; finally still restores
                // the flag.
                if (!await ValideAdd()) return;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Edit permission is checked on the reloaded task. If the task is not
                    // editable, only the cannot-edit alert is shown.
                    if ((Tarefa.Reload().PodeEditar == EdicaoTarefa.Ok))
                    {
                        // The search is told whether an equipment filter is active. A null result,
                        // meaning nothing was chosen, ends the add without a message.
                        Checklist Questionario = await PesquisaItem.Instancia.PesquiseQuestionario(EquipamentoFiltro != null);
                        if (Questionario != null)
                        {
                            // ehAddNovo true sends the choice straight to a blank answer screen
                            // with an empty item id.
                            RespondaQuestionario(Questionario.Codigo, true, string.Empty);
                        }
                    }
                    else
                    {
                        await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa(true);
                    }
                });
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
            finally
            {
                EnableNovoQuestionario = true;
            }
        }

        /// <summary>
        /// Refreshes only for Reload.Tarefa notices whose object is a Tarefa with the same
        /// CodigoInterno. Every other concept or task is ignored, and Show is not awaited.
        /// </summary>
        public void Reload(Enumeradores.Reload conceito, object objeto)
        {
            if (conceito == Enumeradores.Reload.Tarefa)
            {
                Tarefa tarefa = objeto as Tarefa;
                if (tarefa != null && tarefa.CodigoInterno == Tarefa.CodigoInterno)
                {
                    Show();
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch each call. ShowInfo ends true only when GetSugestoes
        /// returns no groups. Example: three groups where one filters down to nothing and yields a
        /// null cell give two cells and ShowInfo false. Exceptions are shown on screen and handled
        /// rather than rethrown.
        /// </summary>
        public async Task Show(bool forcaDownloadQuestionarios = false)
        {
            try
            {
                isRefreshView = true;

                if (forcaDownloadQuestionarios)
                    await ForcaDownloadQuestionariosFromServer();

                showAvisoEquipamento = EquipamentoFiltro != null;

                await ItensQuestionario.ClearSafeAsync();
                Sugestoes = await GetSugestoes();
                if (Sugestoes.Count > 0)
                {
                    ShowInfo = false;
                    foreach (long key in Sugestoes.Keys)
                    {
                        List<ResumoChk> resumo = Sugestoes[key];
                        CelulaGenericaViewModel c = QuestionarioAgrupadoToCell(resumo);
                        if (c != null)
                        {
                            await ItensQuestionario.AddSafeAsync(c);
                        }
                    }
                    // Returning here still runs finally, so isRefreshView is cleared on this path
                    // too.
                    return;
                }
                ShowInfo = true;
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
                UtilExcessao.TrateExcessao(e);
            }
            finally
            {
                // The refresh indicator stays up for 300 ms after the work ends, on both the
                // success and error paths.
                await Task.Delay(300);
                isRefreshView = false;
            }
        }

        /// <summary>
        /// Downloads each suggested checklist code for the task in turn. Each failed code shows the
        /// same alert, so three failures give three alerts. Exceptions are shown on screen and
        /// swallowed, so Show carries on with whatever is stored locally.
        /// </summary>
        private async Task ForcaDownloadQuestionariosFromServer()
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                try
                {
                    var codigosChecklists = ServicoDeChecklist.ObtenhaServico().ObtenhaChecklistsSugestaoParaDownload(Tarefa);

                    foreach (var codigo in codigosChecklists)
                    {
                        var carregou = await ServicoDeChecklist.ObtenhaServico()
                                    .GetChecklistFromServerAsync(codigo);

                        if (!carregou)
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Não conseguimos fazer download do(s) questionário(s). Verifique sua conexão com a internet e tente novamente");
                        }
                    }
                }
                catch (Exception e)
                {
                    UtilEx.MostreExTela(e);
                }
            });
        }

        /// <summary>
        /// Manual download runs only for a task with a positive CodigoTarefa. It stops with a
        /// message on a Regular connection status or when unsent answers exist. Otherwise it loads
        /// the task's checklists and then the questionnaire set, which has a one-minute timeout.
        /// </summary>
        public async Task DownloadQuestionariosFromServer()
        {
            IsBusy = true;
            await UtilProgressao.InvokeShowAsync("Buscando questionários", async () =>
            {
                try
                {
                    if (Tarefa != null &&
                        Tarefa.CodigoTarefa > 0)
                    {
                        // Only the Regular status is stopped here; every other status goes on to
                        // the server calls.
                        if (UtilAmbiente.StatusConexaoInternet == Enumeradores.StatusInternet.Regular)
                        {
                            bool resp = await UtilDisplayAlert.DisplayAlertCustom("Não conseguimos completar, parece que sua conexão com a internet está ruim", "Mais informações", "Sair");
                            if (resp)
                            {
                                await VelneviaNavegacao.PushNavegacao<InternetViewModel, InternetView>();
                            }
                            return;
                        }

                        List<Resposta> respondidosNaoEnviados = ServicoDeChecklist.ObtenhaServico().ObtenhaRespostasNaoEnviadasServer();
                        // Answers that have not been sent block the download before any server
                        // call is made.
                        if (respondidosNaoEnviados != null && respondidosNaoEnviados.Count > 0)
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Você possui itens pendentes de sincronia, favor verificar e após sincronizados, realizar a ação novamente.");
                            return;
                        }

                        bool carregou = await ServicoDeChecklist.ObtenhaServico()
                                    .GetChecklistByTarefaFromServerAsync(Tarefa.CodigoTarefa);


                        bool carregou2 = await ServicoDeChecklist.ObtenhaServico().CarregueQuestionariosFromServerAsync(Timeout: TimeSpan.FromMinutes(1), todosQuestionarios: false);

                        // Both loads run whatever the first one returns. The list is refreshed
                        // only when both return true, and that Show is not awaited.
                        if (carregou && carregou2)
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Os questionários da tarefa foram carregados com sucesso");
                            Show();
                        }
                        else
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Falha ao carregar os dados da tarefa.");
                        }
                    }
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                    await UtilDisplayAlert.DisplayAlertOk("Não foi possível fazer a sincronização dos questionários. Verifique sua conexão com a internet e tente novamente");
                }
                finally
                {
                    // IsBusy is cleared inside the progress block, so early returns also clear it.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Builds one cell from a group of summaries that share a checklist code. For a
        /// non-standard periodicity classification, it first drops disabled-periodicity questions,
        /// then answers to dropped questions, then summaries with no questions left. These removals
        /// change the lists held in Sugestoes. An emptied group returns null, and Show skips it.
        /// </summary>
        private CelulaGenericaViewModel QuestionarioAgrupadoToCell(List<ResumoChk> Resumo)
        {
            string Titulo;
            if (Tarefa.ClassificacaoPeriodicidade != ClassificacaoPeriodicidade.Padrao)
            {
                foreach (var item in Resumo)
                {
                    var periodicidadesHabilitadas = UtilClassificacaoPeriodicidadeTarefa.ObtenhaPeriodicidades(Tarefa.ClassificacaoPeriodicidade);
                    item.Perguntas.RemoveAll(p => (!periodicidadesHabilitadas.Contains((EnumPeriodicidade)p.Periodicidade)));

                    IEnumerable<long> codigosPerguntas = item.Perguntas.Select(p => p.Codigo);

                    // An answer is kept only if its CodigoPergunta belongs to a question that
                    // survived the filter, so the answered and pending checks below see only
                    // enabled questions.
                    item.Respostas.RemoveAll(r => !codigosPerguntas.Contains(r.CodigoPergunta));
                }

                Resumo.RemoveAll(q => !q.Perguntas.Any());
            }

            ResumoChk ItemResumo = Resumo.FirstOrDefault();
            if (ItemResumo == null)
                return null;

            // The group counts as answered only when every summary in it is answered. Otherwise
            // the cell gets the inconsistency indicator and an empty subtitle.
            var respondeu = Resumo.All(i => i.JaFoiRespondido);
            Titulo = UtilString.FormataNome(ItemResumo.NomeChecklist);
            if (EquipamentoFiltro != null)
            {
                Titulo += " [" + UtilString.FormataNome(EquipamentoFiltro.Equipamento.Nome) + "]";
            }

            if (respondeu)
            {
                // GetSugestoes grouped by checklist code, so this FindAll returns the whole group.
                // Example: two summaries with TemPendencia give "2 pendências" and the
                // inconsistency indicator; none give an empty subtitle and Check.
                int qdePendentes = GetQdeQuestionarioPendente(Resumo.FindAll(c => c.Checklist.Codigo == ItemResumo.Checklist.Codigo));
                string Subtitulo = qdePendentes > 0 ? qdePendentes > 1 ? $"{qdePendentes} pendências" : $"1 pendência" : string.Empty;
                var EnumIndicador = qdePendentes > 0 ? Enumeradores.IndicadorCellView.Inconsistencia : Enumeradores.IndicadorCellView.Check;
                // Only the first summary's answers are inspected. A single answer with a blank
                // DescricaoResposta forces the inconsistency indicator even when the pending count
                // is zero.
                var ListaResposta = Resumo.Select(x => x.Respostas).FirstOrDefault();

                //Marca com X caso exista um checklist e ele esteja sem resposta
                if (ListaResposta.Count() == 1 && string.IsNullOrWhiteSpace(ListaResposta.FirstOrDefault().DescricaoResposta)) { EnumIndicador = Enumeradores.IndicadorCellView.Inconsistencia; }

                return UtilCelula.Instancia.CrieCelulaGenerica("", Titulo, Subtitulo, ItemResumo, EnumIndicador);
            }
            else
            {
                return UtilCelula.Instancia.CrieCelulaGenerica("", Titulo, "", ItemResumo, Enumeradores.IndicadorCellView.Inconsistencia);
            }
        }

        /// <summary>
        /// Counts the summaries flagged TemPendencia; an empty list gives 0.
        /// </summary>
        private int GetQdeQuestionarioPendente(List<ResumoChk> resumo)
        {
            var QdePendecia = 0;
            foreach (var item in resumo)
            {
                if (item.TemPendencia)
                {
                    QdePendecia++;
                }
            }
            return QdePendecia;
        }

        /// <summary>
        /// With an equipment filter and CodigoPmoc 0, a summary is kept if it belongs to that
        /// equipment or its checklist is linked to equipment. With CodigoPmoc above 0, both
        /// conditions are required. Example: a summary for equipment B on a linked checklist is
        /// kept under filter A with CodigoPmoc 0 but dropped with CodigoPmoc 5. Without a filter,
        /// every summary is kept and grouped by checklist code.
        /// </summary>
        private async Task<Dictionary<long, List<ResumoChk>>> GetSugestoes()
        {
            Dictionary<long, List<ResumoChk>> Retorno = new Dictionary<long, List<ResumoChk>>();

            List<ResumoChk> resumo = await ServicoDeChecklist.ObtenhaServico().ObtenhaResumoChecklist(Tarefa.Reload(), EquipamentoFiltro);

            if (EquipamentoFiltro != null && Tarefa.CodigoPmoc == 0)
            {
                resumo = resumo.Where(x => (x.Equipamento?.CodigoApp == EquipamentoFiltro?.Equipamento?.CodigoApp) || x.Checklist.VinculadoEquipamento).ToList();
            }
            else if (EquipamentoFiltro != null && Tarefa.CodigoPmoc > 0)
            {
                resumo = resumo.Where(x => x.Equipamento?.CodigoApp == EquipamentoFiltro?.Equipamento?.CodigoApp && x.Checklist.VinculadoEquipamento).ToList();
            }

            foreach (var item in resumo)
            {
                if (!Retorno.ContainsKey(item.Checklist.Codigo))
                {
                    Retorno.Add(item.Checklist.Codigo, new List<ResumoChk>());
                }
                Retorno[item.Checklist.Codigo].Add(item);
            }
            return Retorno;
        }

        /// <summary>
        /// The IsBusy gate drops a selection made while another is still opening. The answer and
        /// history paths clear IsBusy once their screen is pushed.
        /// </summary>
        public async Task TrateItemSelecionado(ResumoChk I)
        {
            await UtilProgressao.InvokeShowAsync("Carregando respostas", async () =>
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                RespondaQuestionario(I.Checklist.Codigo, false, I.IDItem);
            });
        }

        /// <summary>
        /// Pushes the answer screen with the task, checklist code, item id and equipment filter,
        /// then clears IsBusy. On Android, the environment is also marked as being inside a
        /// questionnaire.
        /// </summary>
        private async void AbraQuestionarioParaResponder(long CodigoQuestionario, string IdItem)
        {
            if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android)
            {
                UtilAmbiente.DefinirEstaEmQuestionario(true);
                await VelneviaNavegacao.PushNavegacao<TarefaRelatorioResponderQuestionarioViewModel, TarefaRelatorioResponderQuestionarioView>(true, Tarefa, CodigoQuestionario, IdItem, EquipamentoFiltro);
                IsBusy = false;
                UtilAmbiente.DefinirEstaEmQuestionario(true);
            }
            else
            {
                await VelneviaNavegacao.PushNavegacao<TarefaRelatorioResponderQuestionarioViewModel, TarefaRelatorioResponderQuestionarioView>(true, Tarefa, CodigoQuestionario, IdItem, EquipamentoFiltro);
                IsBusy = false;
            }
        }

        private QuestionarioShowHistoricoView ViewHistoricoQuestionario { get; set; }
        public Dictionary<long, List<ResumoChk>> Sugestoes { get; private set; }
        /// <summary>
        /// Builds the history screen and sets its Responder callback, so choosing an entry there
        /// opens the answer screen through AbraQuestionarioParaResponder. The push is not awaited,
        /// and IsBusy is cleared right after it.
        /// </summary>
        private void AbraHistoricoQuestionario(long CodigoQuestionario)
        {
            ViewHistoricoQuestionario = VelneviaNavegacao.ObtenhaView<QuestionarioShowHistoricoViewModel, QuestionarioShowHistoricoView>(Tarefa, CodigoQuestionario, EquipamentoFiltro);
            ViewHistoricoQuestionario.ViewModel.Responder = delegate (long codigo, string idItem)
            {
                AbraQuestionarioParaResponder(codigo, idItem);
            };
            VelneviaNavegacao.PushNavegacao(ViewHistoricoQuestionario, true);

            IsBusy = false;
        }

        /// <summary>
        /// New adds go straight to a blank answer screen. For a selection, it finds the Sugestoes
        /// group that holds the checklist code. A group with one unanswered summary opens that
        /// summary's IDItem directly; a larger or already answered group opens the history. An
        /// empty group opens the answer screen with the given itemId.
        /// </summary>
        private void RespondaQuestionario(long CodigoQuestionario, bool ehAddNovo, string itemId)
        {
            if (!ehAddNovo)
            {
                var questionariosRespondiveis = Sugestoes.FirstOrDefault(c => c.Value.Any(a => a.Checklist.Codigo == CodigoQuestionario)).Value;

                if (questionariosRespondiveis.Count > 0)
                {
                    if (questionariosRespondiveis.Count == 1 && !questionariosRespondiveis.FirstOrDefault().JaFoiRespondido)
                    {
                        AbraQuestionarioParaResponder(CodigoQuestionario, questionariosRespondiveis.FirstOrDefault().IDItem);
                    }
                    else
                    {
                        AbraHistoricoQuestionario(CodigoQuestionario);
                    }
                }
                else
                {
                    AbraQuestionarioParaResponder(CodigoQuestionario, itemId);
                }
            }
            else
            {
                UtilTrace.Instancia.TraceAcao("Tarefa/Questionario/Novo questionario");
                AbraQuestionarioParaResponder(CodigoQuestionario, string.Empty);
            }
        }
    }
}
