/*
 * Lists the saved answers of one questionnaire for a task and lets the user open or delete them,
 * optionally narrowed to equipment whose identifier contains a filter text. The constructor stores
 * the task, questionnaire code and equipment filter, then StartAsync builds the cells from the
 * summary list. GetResumo loads that list from the checklist service and keeps it in _ResumoChk
 * until Reload or Search clear it. Choosing an entry either hands its codes back through Responder
 * or deletes its answers and reloads. Scanning a code resolves an equipment and reruns Search with
 * its identifier.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario
{
    public class QuestionarioShowHistoricoViewModel : BaseViewModel, INavegacaoView
    {

        private ObservableCollection<CelulaGenericaViewModel> _itensQuestionario;

        private bool _ShowExplicacao;
        /// <summary>
        /// Notifica se é para mostrar a explicacao da view
        /// </summary>
        public bool ShowExplicacao
        {
            get => _ShowExplicacao;
            set => SetProperty(ref _ShowExplicacao, value);
        }

        private bool _ShowInfo;
        /// <summary>
        /// Notifica que é para não mostrar o botão de responder o questionário
        /// pois a tarefa terminou
        /// </summary>
        public bool ShowInfo
        {
            get => _ShowInfo;
            set => SetProperty(ref _ShowInfo, value);
        }

        private string _NomeQuestionario;
        /// <summary>
        /// Nome do questionário atual que está sendo mostrado
        /// </summary>
        public string NomeQuestionario
        {
            get => _NomeQuestionario;
            set => SetProperty(ref _NomeQuestionario, value);
        }

        private string _TextoFiltroEquipamento;
        /// <summary>
        /// Texto que contem o filtro do equipamento
        /// </summary>
        public string TextoFiltroEquipamento
        {
            get => _TextoFiltroEquipamento;
            set => SetProperty(ref _TextoFiltroEquipamento, value);
        }


        private string _ResumoQuestionario;

        /// <summary>
        /// Resumo do questionário usado em um label
        /// </summary>
        public string ResumoQuestionario
        {
            get => _ResumoQuestionario;
            set => SetProperty(ref _ResumoQuestionario, value);
        }

        private bool _showResponderQuestionario;
        /// <summary>
        /// Notifica se é para mostrar o botão de responder
        /// </summary>
        public bool ShowResponderQuestionario
        {
            get => _showResponderQuestionario;
            set => SetProperty(ref _showResponderQuestionario, value);
        }

        private bool _isRefresh;
        /// <summary>
        /// Notifica que a view está em processo de refresh 
        /// </summary>
        public bool isRefresh
        {
            get => _isRefresh;
            set => SetProperty(ref _isRefresh, value);
        }

        public Tarefa Tarefa { get; set; }

        private long CodigoQuestionario { get; set; }

        private EquipamentoFull EquipamentoFiltro { get; set; }

        /// <summary>
        /// Respostas do questionário mostradas na view.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> itensQuestionario { get => _itensQuestionario; set => SetProperty(ref _itensQuestionario, value); }

        /// <summary>
        /// Action que responte qual Item foi selecionado
        /// </summary>
        public Action<long, string> Responder { get; set; }

        #region ACTIONS

        #region PRIVATE
        /// <summary>
        /// Cache behind GetResumo. Setting it to null makes the next read of GetResumo query the
        /// service again.
        /// </summary>
        private ObservableCollection<ResumoChk> _ResumoChk;
        /// <summary>
        /// Retorna o resumo do questionário da tarefa atual.
        /// </summary>
        private ObservableCollection<ResumoChk> GetResumo
        {
            get
            {
                // An empty cache is also treated as not loaded, so a questionnaire with no
                // summaries queries the service again on every read.
                if (_ResumoChk == null || _ResumoChk.Count == 0)
                {
                    // Task.Run(...).Result blocks the calling thread until the service call
                    // returns, so the getter stays synchronous.
                    var Res = Task.Run(() =>
                    {
                        // ValidaData goes to the service as the date-filter flag. The constructor,
                        // Reload and Search each set it to false before a query.
                        return ServicoDeChecklist.ObtenhaServico().ObtenhaResumoChecklist(Tarefa.Reload(false), CodigoQuestionario, EquipamentoFiltro, ValidaData);

                    }).Result;

                    _ResumoChk = new ObservableCollection<ResumoChk>(Res);
                }

                return _ResumoChk;
            }
        }

        #endregion
        #endregion
        #region COMANDOS SYNC


        /// <summary>
        /// Comando para responder o questionário atual
        /// </summary>
        public Xamarin.Forms.Command ResponderQuestionario
        {
            get => new Xamarin.Forms.Command(AbraQuestionarioParaResposta);
        }
        #endregion

        /// <summary>
        ///     Controle de navegação dos botões iniciais do topo da view
        /// </summary>
        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        ///     Implmentação por causa da interface
        /// </summary>
        /// <param name="r"></param>
        /// <param name="o"></param>
        public void Reload(Enumeradores.Reload r, object o, string filtroEquipamento = null)
        {
            // MostreItensAsync is not awaited below, so isRefresh returns to false as soon as the
            // rebuild starts, not when it finishes.
            isRefresh = true;
            try
            {
                //Não vai usar o filtro de data neste caso
                if (r == Enumeradores.Reload.Tarefa && o != null)
                {
                    // Only a Reload.Tarefa request carrying a task with the same CodigoInterno as
                    // the shown one rebuilds the list. Other reload kinds do nothing.
                    if ((o as Tarefa).CodigoInterno == Tarefa.CodigoInterno)
                    {
                        // Clearing the cache forces GetResumo to fetch fresh summaries before the
                        // cells are rebuilt.
                        _ResumoChk = null;
                        ValidaData = false;
                        MostreItensAsync(filtroEquipamento);
                    }
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
            finally
            {
                isRefresh = false;
            }
        }


        /// <summary>
        /// Does the same rebuild as Reload but has no task check. The filter only narrows the
        /// listed cells, while the service query still uses EquipamentoFiltro from construction.
        /// </summary>
        public void Search(string filtroEquipamento = null)
        {
            isRefresh = true;
            try
            {
                _ResumoChk = null;
                ValidaData = false;
                MostreItensAsync(filtroEquipamento);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
            finally
            {
                isRefresh = false;
            }
        }

        /// <summary>
        /// Filtro data para resumo
        /// </summary>
        private bool ValidaData { get; set; } = true;

        /// <summary>
        /// Construtora que recebe a tarefa e o questionário cujas respostas serão mostradas na View.
        /// </summary>
        /// <param name="Task">Dados da tarefa atual</param>
        /// <param name="questionario">Código do questionário</param>
        /// <param name="equipamentofiltro">Equipamento usado como filtro do resumo</param>
        public QuestionarioShowHistoricoViewModel(Tarefa Task, long questionario, EquipamentoFull equipamentofiltro)
        {
            Tarefa = Task;
            CodigoQuestionario = questionario;
            EquipamentoFiltro = equipamentofiltro;
            ValidaData = false;
            // The answer button is shown only when the task's PodeEditar is Ok.
            ShowResponderQuestionario = Tarefa.PodeEditar == Enumeradores.EdicaoTarefa.Ok;
            itensQuestionario = new ObservableCollection<CelulaGenericaViewModel>();
            // StartAsync is not awaited, so the constructor returns before the cells and the
            // summary text are filled.
            StartAsync();
        }


        public async Task StartAsync()
        {
            await _ResumoChk.ClearSafeAsync();
            // The cells are built first because MostreDadosQuestionario counts itensQuestionario
            // to write ResumoQuestionario.
            await MostreItensAsync();
            MostreDadosQuestionario();
        }

        private void MostreDadosQuestionario()
        {
            try
            {
                var Question = ServicoDeChecklist.ObtenhaServico().ObtenhaChecklist(CodigoQuestionario);

                // "Desconhecido" is shown when the service returns no checklist for
                // CodigoQuestionario.
                NomeQuestionario = Question == null ? "Desconhecido" : UtilString.FormataNome(Question.Descricao);
                if (itensQuestionario.Any())
                {
                    // With 1 cell the text reads "respondido 1 vez". With 3 cells it reads
                    // "respondido 3 vezes". With no cells, ResumoQuestionario keeps its previous
                    // value.
                    var msg = itensQuestionario.Count.Equals(1) ? "vez" : "vezes";

                    ResumoQuestionario = $"Este questionário foi respondido {itensQuestionario.Count} {msg}";
                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }

        private void AbraQuestionarioParaResposta()
        {
            // Sends the questionnaire code with an empty item id. ShowItem sends the chosen
            // summary's IDItem instead.
            Responder?.Invoke(CodigoQuestionario, "");
        }

        /// <summary>
        /// Monta as células com as respostas do questionário, opcionalmente filtradas pelo identificador do equipamento
        /// </summary>
        /// <returns></returns>
        private async Task MostreItensAsync(string filtroEquipamento = null)
        {
            try
            {
                // Old cells are removed first so that a rebuild never appends to the previous
                // list.
                await itensQuestionario.ClearSafeAsync();

                // Reading GetResumo fills _ResumoChk, which is why the loop can then iterate the
                // field directly.
                if (GetResumo.Count > 0)
                {
                    foreach (var itemResumo in _ResumoChk)
                    {
                        // These flags are set inside the loop, so a single summary is enough to
                        // show the explanation.
                        ShowInfo = false;
                        ShowExplicacao = true;

                        // The title is the formatted last-answer date when it is valid, plus the
                        // bracketed equipment name when one exists. With neither, it falls back to
                        // NomeChecklist, or an empty string when that is null.
                        var TituloQuestionario = UtilData.DataEhValida(itemResumo.DataUltimaResposta) ? UtilString.FormataData(itemResumo.DataUltimaResposta) : string.Empty;

                        if (!string.IsNullOrEmpty(itemResumo?.Equipamento?.Nome))
                        {
                            TituloQuestionario += $" [{UtilString.FormataNome(itemResumo.Equipamento.Nome)}]";
                        }

                        if (string.IsNullOrEmpty(TituloQuestionario))
                            TituloQuestionario = itemResumo.NomeChecklist ?? "";

                        // The filter is a case-insensitive substring match on Identificador. For
                        // example, "ab" matches "XAB12". Summaries without equipment or without an
                        // identifier are skipped while a filter is set.
                        if (!string.IsNullOrWhiteSpace(filtroEquipamento))
                        {
                            //Certifica que o equipamento está dentro do contexto do resumo antes de listar na view.
                            if (itemResumo?.Equipamento != null && !string.IsNullOrWhiteSpace(itemResumo.Equipamento.Identificador)
                                && itemResumo.Equipamento.Identificador.ToLower().Contains(filtroEquipamento.ToLower()))
                            {
                                await itensQuestionario.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica
                                    (string.Empty, TituloQuestionario,
                                    itemResumo.TextoPendencias, itemResumo, itemResumo.IndicadorToHistorico,
                                    $"id: {itemResumo?.Equipamento?.Identificador}"));
                            }
                        }
                        else
                        {
                            // The unfiltered branch adds with the plain Add, while the filtered
                            // branch uses AddSafeAsync.
                            itensQuestionario.Add(UtilCelula.Instancia.CrieCelulaGenerica
                            (string.Empty, TituloQuestionario,
                             itemResumo.TextoPendencias, itemResumo, itemResumo.IndicadorToHistorico,
                             $"id: {itemResumo?.Equipamento?.Identificador}"));
                        }
                    }

                    // When the filter matched no summary, ShowInfo turns on while ShowExplicacao
                    // stays true from the loop.
                    if (itensQuestionario.Count() == 0)
                        ShowInfo = true;
                }
                else
                {
                    // With no summaries at all, the info message replaces the explanation.
                    ShowInfo = true;
                    ShowExplicacao = false;
                }

            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
        }

        public Xamarin.Forms.Command Scan
        {
            get => new Xamarin.Forms.Command(Scaneie);
        }

        private async void Scaneie()
        {
            var result = await UtilEquipamento.Intancia.ScanEquipamento();

            // An empty scan result, for example a cancelled scan, leaves the current filter
            // unchanged.
            if (!string.IsNullOrEmpty(result))
            {
                // result is passed by ref, so the service may change the scanned text before it is
                // used.
                var equipamentoFull = ServicoDeEquipamento.Instancia.GetEquipamentoByQrcodeIdentificador(ref result);

                if (equipamentoFull != null)
                {
                    // Both the filter box and the search use the identifier of the resolved
                    // equipment, not the raw scanned text.
                    TextoFiltroEquipamento = equipamentoFull.Equipamento?.Identificador;
                    Search(equipamentoFull.Equipamento?.Identificador);
                }
            }
        }

        /// <summary>
        /// Ao clicar numa resposta do questionário, oferece as opções de responder ou excluir
        /// </summary>
        /// <param name="R"></param>
        public async void TrateItemEscolhido(ResumoChk R)
        {
            try
            {
                // The alert for a finalized task appears before the options, and the flow
                // continues after it.
                await ShowAlertaNaoPodeMaisEditar();
                var Itens = await ShowOpcaoEditarResponder();

                if (Itens != null)
                {
                    // Index 1 opens the answers and index 2 deletes them. A null choice or any
                    // other index does nothing.
                    switch (Itens.Index)
                    {
                        case 1://Visualizar
                            ShowItem(R);
                            break;
                        case 2://Excluir
                            ExcluaItem(R);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }

        private void ShowItem(ResumoChk R)
        {
            Responder?.Invoke(R.Checklist.Codigo, R.IDItem);
        }
        private async void ExcluaItem(ResumoChk resumo)
        {
            var Result = await UtilDisplayAlert.DisplayAlertYesNo("Confirma a exclusão deste questionário? Todas as respostas serão removidas");

            if (Result)
            {
                // Every answer of the summary is deleted inside one progress display, and then the
                // list is reloaded.
                await UtilProgressao.InvokeShowAsync(async () =>
                {
                    var Task = Tarefa.Reload(false);

                    foreach (var resposta in resumo.Respostas)
                    {
                        // The flags passed are whether the task has a positive CodigoTarefa and
                        // whether the task's CodigoCheckList equals this summary's checklist code.
                        ServicoDeChecklist.ObtenhaServico().ExcluaRespostaChecklist(resposta, Task.CodigoTarefa > 0, Task.CodigoCheckList == resumo.Checklist.Codigo);
                        // Server-side deletion is awaited one answer at a time, and only for tasks
                        // with a positive CodigoTarefa.
                        if (Task.CodigoTarefa > 0)
                            await ServicoDeChecklist.ObtenhaServico().ExcluaItemChecklistToServerAsync(resposta);
                    }

                    // Passes the shown task itself, so the CodigoInterno check in Reload matches
                    // and the cache is rebuilt.
                    Reload(Enumeradores.Reload.Tarefa, Tarefa);
                    UtilTrace.Instancia.TraceAcao("Tarefa/Questionario/Exclusão questionário");
                });
            }
        }

        private async Task<ItemPopup> ShowOpcaoEditarResponder()
        {
            ItemPopup Resumo = new ItemPopup(1, FontAwesome.FAThList, "Responder", "");
            ItemPopup Excluir = new ItemPopup(2, FontAwesome.FATrash, "Excluir", "");

            // An editable task offers both options in a popup. Otherwise the "Responder" option is
            // returned without asking, so TrateItemEscolhido goes straight to ShowItem.
            if (Tarefa.Reload(false).PodeEditar == Enumeradores.EdicaoTarefa.Ok)
                return await UtilPopup.ShowAsync(new List<ItemPopup> { Resumo, Excluir }, "O que você deseja?");
            else
                return Resumo;
        }
        /// <summary>
        /// Only a task blocked by NaoPodeByFinalizacao gets the alert. Other non-editable states
        /// get none.
        /// </summary>
        private async Task ShowAlertaNaoPodeMaisEditar()
        {
            //Então mostra a mensagem que nenhum item poderá ser editado
            if (Tarefa.Reload(false).PodeEditar == Enumeradores.EdicaoTarefa.NaoPodeByFinalizacao)
                await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa();
        }

        public void PosConstrutor() { }
    }
}
