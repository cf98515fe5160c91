/*
 * Runs a screen for choosing services and quantities for a quote, a task or an invoice, and hands
 * the chosen list back through a callback. Each constructor picks one of three flows and seeds
 * that flow's chosen list; the other two lists stay empty for that instance. After construction
 * the caller must set Navegacao and then call PosConstrutor, which wires the save and back buttons
 * and snapshots the list so that leaving without saving restores it. ShowItens pages catalog
 * services into ItensView and moves the chosen ones to the top. AddRemoveServicoAsync edits the
 * active list and then triggers a redraw on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using Xamarin.Forms;
using static Enumeradores;

namespace QuaroTro.Telas.ViewModels.Servicos
{
    using Servicos = CydaTro.Objetos.Servicos;

    public class PesquisaServicosToOrcamentoViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Snapshot copies made in PosConstrutor for the quote flow; the back action returns them
        /// instead of the edited list.
        /// </summary>
        private List<ServicoAssociadoOrcamento> ListaAtual = new List<ServicoAssociadoOrcamento>();
        /// <summary>
        /// Task-flow snapshot, filled by PosConstrutor and returned when the user leaves without
        /// saving.
        /// </summary>
        private List<ServicoAssociadoTarefa> TarefaListaAtual = new List<ServicoAssociadoTarefa>();
        /// <summary>
        /// Invoice-flow snapshot, filled by PosConstrutor and returned when the user leaves without
        /// saving.
        /// </summary>
        private List<ServicoAssociadoFatura> FaturaListaAtual = new List<ServicoAssociadoFatura>();

        public NavegacaoViewModel Navegacao { get; set; }
        /// <summary>
        /// Zero-based page of the catalog listing; ShowItens sets it to null when a fetch returns
        /// no services, and PagineAsync then stops asking for more pages.
        /// </summary>
        public int? Paginacao { get; set; }
        /// <summary>
        /// Both semaphores are static, so paging and add/remove calls are serialized across every
        /// instance of this view model, not just one screen.
        /// </summary>
        private static readonly TimeSpan LockPaginacaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockPaginacao = new SemaphoreSlim(1);
        private static readonly TimeSpan lockAddRemoveServicoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim lockAddRemoveServico = new SemaphoreSlim(1);
        public bool TarefaFinalizada { get; set; }
        /// <summary>
        /// Called with the current list on save or with the snapshot on back; only the callback
        /// that matches the active flow is ever invoked.
        /// </summary>
        public Action<List<ServicoAssociadoOrcamento>> FimEscolha { get; set; }
        public Action<List<ServicoAssociadoTarefa>> TarefaFimEscolha { get; set; }
        public Action<List<ServicoAssociadoFatura>> FaturaFimEscolha { get; set; }
        /// <summary>
        /// The list being edited for the quote flow; its entries are the caller's objects, so
        /// quantity and price edits change them in place.
        /// </summary>
        private List<ServicoAssociadoOrcamento> ServicosEscolhidos { get; set; } = new List<ServicoAssociadoOrcamento>();
        private List<ServicoAssociadoTarefa> TarefaServicosEscolhidos { get; set; } = new List<ServicoAssociadoTarefa>();
        private List<ServicoAssociadoFatura> FaturaServicosEscolhidos { get; set; } = new List<ServicoAssociadoFatura>();

        /// <summary>
        /// Cells of the items that were already chosen at construction; the non-reordering path of
        /// ShowItens only re-adds chosen cells whose service appears here.
        /// </summary>
        private List<CelulaOrcamentoViewModel> listaServicosInseridos = new List<CelulaOrcamentoViewModel>();
        /// <summary>
        /// FluxoTarefa and FluxoFatura are set only by their constructors; when both are false the
        /// instance runs the quote flow.
        /// </summary>
        private bool FluxoTarefa;
        private bool FluxoFatura;
        /// <summary>
        /// True while a text search is showing, so that clearing the search box in AutoComplete
        /// restores the paged listing.
        /// </summary>
        private bool Pesquisou;

        /// <summary>
        /// Cells of services removed from the quote or task list since the last reorder; ShowItens
        /// moves them to the bottom and then empties this list.
        /// </summary>
        private List<CelulaOrcamentoViewModel> ServicosExcluidos = new List<CelulaOrcamentoViewModel>();

        private ObservableCollection<CelulaOrcamentoViewModel> _itensView = new ObservableCollection<CelulaOrcamentoViewModel>();
        public ObservableCollection<CelulaOrcamentoViewModel> ItensView
        {
            get => _itensView;
            set => SetProperty(ref _itensView, value);
        }

        /// <summary>
        /// Quote flow: seeds the chosen list before loading page 0, so the first listing can
        /// already lift the suggested services to the top.
        /// </summary>
        public PesquisaServicosToOrcamentoViewModel(List<ServicoAssociadoOrcamento> sugestoes)
        {
            ServicosEscolhidos.AddRange(sugestoes);
            Paginacao = 0;
            ShowItens(Paginacao.Value);
            listaServicosInseridos = GetCellsItensJaEscolhidos();
        }

        /// <summary>
        /// Task flow; when the task is finished, the shared edit flag is set to the user's checkout
        /// permission before the first load, so catalog cells built by ServicoToCell carry it.
        /// </summary>
        public PesquisaServicosToOrcamentoViewModel(List<ServicoAssociadoTarefa> sugestoes, bool tarefaFinalizada = false)
        {
            FluxoTarefa = true;
            TarefaFinalizada = tarefaFinalizada;
            TarefaServicosEscolhidos.AddRange(sugestoes);
            Paginacao = 0;
            if (TarefaFinalizada)
            {
                permissaoEditar = UtilAmbiente.UserLogado.EditaTarefaCheckout;
            }

            ShowItens(Paginacao.Value);
            listaServicosInseridos = GetCellsItensJaEscolhidos();
        }

        /// <summary>
        /// Invoice flow: seeds the invoice list and loads page 0 with the chosen services lifted to
        /// the top.
        /// </summary>
        public PesquisaServicosToOrcamentoViewModel(List<ServicoAssociadoFatura> sugestoes)
        {
            FluxoFatura = true;
            FaturaServicosEscolhidos.AddRange(sugestoes);
            Paginacao = 0;
            ShowItens(Paginacao.Value);
            listaServicosInseridos = GetCellsItensJaEscolhidos();
        }

        public Command LimpaItens => new Command(LimpaEscolha);

        /// <summary>
        /// Does nothing when the active list is already empty or the user declines the prompt;
        /// otherwise it clears only the active flow's list and reloads page 0 from an empty view.
        /// The snapshot is untouched, so the back button can still restore the old selection.
        /// </summary>
        private async void LimpaEscolha()
        {
            if (!FluxoTarefa && !FluxoFatura)
            {
                if (ServicosEscolhidos.Count.Equals(0)) return;
                if (!await UtilDisplayAlert.DisplayAlertYesNo("Deseja limpar a seleção atual?", "Velnevia", "Sim", "Não")) return;
                ServicosEscolhidos.Clear();

                // The view must be emptied first, because ShowItens fetches services again only
                // when the view is empty or the page is above zero.
                ItensView.Clear();
                Paginacao = 0;
                ShowItens(Paginacao.Value);
            }
            else if (FluxoFatura)
            {
                if (FaturaServicosEscolhidos.Count.Equals(0)) return;
                if (!await UtilDisplayAlert.DisplayAlertYesNo("Deseja limpar a seleção atual?", "Velnevia", "Sim", "Não")) return;
                FaturaServicosEscolhidos.Clear();

                ItensView.Clear();
                Paginacao = 0;
                ShowItens(Paginacao.Value);
            }
            else
            {
                if (TarefaServicosEscolhidos.Count.Equals(0)) return;
                if (!await UtilDisplayAlert.DisplayAlertYesNo("Deseja limpar a seleção atual?", "Velnevia", "Sim", "Não")) return;
                TarefaServicosEscolhidos.Clear();

                ItensView.Clear();
                Paginacao = 0;
                ShowItens(Paginacao.Value);
            }
        }

        private bool permissaoEditar = true;
        public new Command NovoServico => new Command(CadastrarNovoServico);
        private bool _ShowCadastrarNovoServico;
        public bool ShowCadastrarNovoServico
        {
            get => _ShowCadastrarNovoServico;
            set => SetProperty(ref _ShowCadastrarNovoServico, value);
        }

        private string _txtValor;
        public string txtValor
        {
            get => _txtValor;
            set => SetProperty(ref _txtValor, value);
        }

        private bool _showLimparSelecao;
        public bool showLimparSelecao
        {
            get => _showLimparSelecao;
            set => SetProperty(ref _showLimparSelecao, value);
        }
        private string _TextoPesquisa;
        public string TextoPesquisa
        {
            get => _TextoPesquisa;
            set => SetProperty(ref _TextoPesquisa, value);
        }
        private bool _ShowInfo;
        public bool ShowInfo
        {
            get => _ShowInfo;
            set => SetProperty(ref _ShowInfo, value);
        }

        /// <summary>
        /// Last cell currently shown, or null when the view is empty; PagineAsync compares it with
        /// the cell passed in.
        /// </summary>
        private CelulaOrcamentoViewModel UltimaCellDaView
        {
            get
            {
                if (_itensView.Count > 0)
                    return _itensView.ElementAt(_itensView.Count - 1);
                return null;
            }
        }

        /// <summary>
        /// Must run after Navegacao is set, since it dereferences it. The save button hands over
        /// the live list, while the back button hands over the snapshot taken at the end of this
        /// method.
        /// </summary>
        public void PosConstrutor()
        {
            ShowCadastrarNovoServico = UtilAmbiente.UserLogado.PodeVisualizarCadastrarServico;
            Navegacao.TextoSegundoBotao = "Salvar";
            Navegacao.SegundoBotao = new Command(() =>
            {
                if (!FluxoTarefa && !FluxoFatura)
                    FimEscolha?.Invoke(ServicosEscolhidos);
                else if (FluxoFatura)
                    FaturaFimEscolha?.Invoke(FaturaServicosEscolhidos);
                else
                    TarefaFimEscolha?.Invoke(TarefaServicosEscolhidos);

                VelneviaNavegacao.Voltar(true);
            });

            // The exit prompt is skipped for a finished task; in every other case declining it
            // leaves the screen open and the lists unchanged.
            Navegacao.AcaoVoltar = async (b) =>
            {
                var sair = true;
                if (!TarefaFinalizada)
                    sair = await UtilDisplayAlert.DisplayAlertYesNo("Os itens não salvos serão perdidos, deseja sair?", "Velnevia", "Sim", "Não");

                if (!sair) return;

                // The active list is swapped for its snapshot, so edits made on this screen are
                // dropped before the callback receives the list.
                if (!FluxoTarefa && !FluxoFatura)
                {
                    ServicosEscolhidos = ListaAtual;
                    FimEscolha?.Invoke(ServicosEscolhidos);
                    VelneviaNavegacao.Voltar(true);
                }
                else if (FluxoFatura)
                {
                    FaturaServicosEscolhidos = FaturaListaAtual;
                    FaturaFimEscolha?.Invoke(FaturaServicosEscolhidos);
                    VelneviaNavegacao.Voltar(true);
                }
                else
                {
                    TarefaServicosEscolhidos = TarefaListaAtual;
                    TarefaFimEscolha?.Invoke(TarefaServicosEscolhidos);
                    VelneviaNavegacao.Voltar(true);
                }
            };

            // Builds new objects field by field instead of reusing the entries, so the in-place
            // quantity, discount and price edits made by AddRemoveServicoAsync never reach the
            // snapshot.
            if (!FluxoTarefa && !FluxoFatura)
            {
                foreach (var original in ServicosEscolhidos)
                {
                    ListaAtual.Add(new ServicoAssociadoOrcamento
                    {
                        CodigoApp = original.CodigoApp,
                        CodigoOrcamento = original.CodigoOrcamento,
                        CodigoOrcamentoApp = original.CodigoOrcamentoApp,
                        CodigoServico = original.CodigoServico,
                        CodigoServicoApp = original.CodigoServicoApp,
                        DataAdd = original.DataAdd,
                        Id = original.Id,
                        TituloServico = original.TituloServico,
                        Quantidade = original.Quantidade,
                        TipoDesconto = original.TipoDesconto,
                        ValorDesconto = original.ValorDesconto,
                        Preco = original.Preco,
                    });
                }
            }
            else if (FluxoFatura)
            {
                foreach (var original in FaturaServicosEscolhidos)
                {
                    FaturaListaAtual.Add(new ServicoAssociadoFatura
                    {
                        CodigoApp = original.CodigoApp,
                        CodigoTarefa = original.CodigoTarefa,
                        CodigoTarefaApp = original.CodigoTarefaApp,
                        ServicoId = original.ServicoId,
                        CodigoServicoApp = original.CodigoServicoApp,
                        DataAdd = original.DataAdd,
                        FaturaId = original.FaturaId,
                        CodigoFaturaApp = original.CodigoFaturaApp,
                        Id = original.Id,
                        UsuarioResponsavelCodigo = original.UsuarioResponsavelCodigo,
                        TituloServico = original.TituloServico,
                        Quantidade = original.Quantidade,
                        DescontoTipo = original.DescontoTipo,
                        DescontoValor = original.DescontoValor,
                        ValorUnitario = original.ValorUnitario,
                    });
                }
            }
            else
            {
                foreach (var original in TarefaServicosEscolhidos)
                {
                    TarefaListaAtual.Add(new ServicoAssociadoTarefa
                    {
                        CodigoApp = original.CodigoApp,
                        CodigoTarefa = original.CodigoTarefa,
                        CodigoTarefaApp = original.CodigoTarefaApp,
                        ServicoId = original.ServicoId,
                        CodigoServicoApp = original.CodigoServicoApp,
                        DataAdd = original.DataAdd,
                        Id = original.Id,
                        UsuarioResponsavelCodigo = original.UsuarioResponsavelCodigo,
                        TituloServico = original.TituloServico,
                        Quantidade = original.Quantidade,
                        DescontoTipo = original.DescontoTipo,
                        DescontoValor = original.DescontoValor,
                        ValorUnitario = original.ValorUnitario,
                    });
                }
            }
        }

        /// <summary>
        /// Opens the service details screen with no service given; the result does not flow back
        /// into this view model through this call.
        /// </summary>
        public void CadastrarNovoServico()
        {
            UtilProduto.Instancia.MostreDetalhesServico(null, false, 0, null, null, false, true);
        }

        /// <summary>
        /// Loads the next page only when the given cell is the last one shown, no search text is
        /// set, paging has not ended, and at least 100 cells are present. For example, with page 0
        /// showing 100 cells, reaching the last one loads page 1; a search result never pages.
        /// </summary>
        public async Task PagineAsync(CelulaOrcamentoViewModel Cell)
        {
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);
            try
            {
                if (UltimaCellDaView != null && UltimaCellDaView.objToServico.Id == Cell.objToServico.Id
                    && string.IsNullOrEmpty(TextoPesquisa))
                {
                    if (Paginacao != null && _itensView.Count >= 100)
                    {
                        Paginacao = Paginacao + 1;
                        ShowItens(Paginacao.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown on screen and not rethrown; the finally block still releases
                // the semaphore so later paging calls are not blocked.
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                LockPaginacao.Release();
            }
        }

        /// <summary>
        /// With text, it clears the view and lists matches. With empty text after a search, it
        /// returns to page 0 of the catalog. With empty text and no prior search, it does nothing,
        /// so the current listing stays.
        /// </summary>
        public async Task AutoComplete()
        {
            try
            {
                if (!string.IsNullOrEmpty(TextoPesquisa))
                {
                    ItensView.Clear();
                    Paginacao = 0;
                    Pesquisou = true;
                    await ShowItens(TextoPesquisa);
                }
                else if (Pesquisou)
                {
                    ItensView.Clear();
                    Pesquisou = false;
                    Paginacao = 0;
                    ShowItens(Paginacao.Value);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Looks up the existing entry by Codigointerno when the service Id is Guid.Empty,
        /// otherwise by Id. A positive quantity updates that entry or adds a new one; zero or less
        /// removes it if present and otherwise changes nothing.
        /// </summary>
        public async Task AddRemoveServicoAsync(Servicos Servico, int quantidade, bool atualizeTela = true)
        {
            await lockAddRemoveServico.WaitAsync(lockAddRemoveServicoTimeout);
            try
            {
                if (!FluxoTarefa && !FluxoFatura)
                {
                    var servEscolhidoAnterior = Servico.Id.Equals(Guid.Empty) ?
                        ServicosEscolhidos.FirstOrDefault(x => x.CodigoServicoApp == Servico.Codigointerno) :
                        ServicosEscolhidos.FirstOrDefault(x => x.CodigoServico == Servico.Id);

                    // An existing entry takes the new quantity, discount and unit price from the
                    // Servico passed in, so the values from the details screen replace the stored
                    // ones.
                    if (quantidade > 0)
                    {
                        if (servEscolhidoAnterior != null)
                        {
                            var index = ServicosEscolhidos.IndexOf(servEscolhidoAnterior);
                            servEscolhidoAnterior.Quantidade = quantidade;
                            servEscolhidoAnterior.TipoDesconto = Servico.TipoDesconto;
                            servEscolhidoAnterior.ValorDesconto = Servico.ValorDesconto;
                            servEscolhidoAnterior.Preco = Servico.ValorUnitario;
                            ServicosEscolhidos[index] = servEscolhidoAnterior;
                        }
                        else
                        {
                            ServicosEscolhidos.Add(ServicoAssociadoOrcamento.FromEscolha(Servico, quantidade));
                        }
                    }
                    else if (servEscolhidoAnterior != null)
                    {
                        var index = ServicosEscolhidos.IndexOf(servEscolhidoAnterior);
                        ServicosEscolhidos.RemoveAt(index);
                        // The removed service is fetched again so its cell can be rebuilt and
                        // queued in ServicosExcluidos, which makes ShowItens move it below the
                        // chosen items.
                        Servicos servico = ServicoDeProduto.Instancia.GetServicoOrcamento(servEscolhidoAnterior.CodigoServico, servEscolhidoAnterior.CodigoServicoApp);
                        ServicosExcluidos.Add(ServicoToCell(servico));
                    }
                }
                else if (FluxoFatura)
                {
                    var servEscolhidoAnterior = Servico.Id.Equals(Guid.Empty) ?
                        FaturaServicosEscolhidos.FirstOrDefault(x => x.CodigoServicoApp == Servico.Codigointerno) :
                        FaturaServicosEscolhidos.FirstOrDefault(x => x.ServicoId == Servico.Id);

                    if (quantidade > 0)
                    {
                        if (servEscolhidoAnterior != null)
                        {
                            var index = FaturaServicosEscolhidos.IndexOf(servEscolhidoAnterior);
                            servEscolhidoAnterior.Quantidade = quantidade;
                            servEscolhidoAnterior.DescontoTipo = Servico.TipoDesconto;
                            servEscolhidoAnterior.DescontoValor = Servico.ValorDesconto;
                            servEscolhidoAnterior.ValorUnitario = Servico.ValorUnitario;
                            // An entry with no responsible user (code 0) is assigned to the
                            // logged-in user when edited; an existing responsible user is kept.
                            servEscolhidoAnterior.UsuarioResponsavelCodigo = servEscolhidoAnterior.UsuarioResponsavelCodigo == 0 ? UtilAmbiente.UserLogado.Codigo : servEscolhidoAnterior.UsuarioResponsavelCodigo;
                            FaturaServicosEscolhidos[index] = servEscolhidoAnterior;
                        }
                        else
                        {
                            // New invoice entries stop at 50; the 51st distinct service only shows
                            // the limit message and is not added, while updates to existing
                            // entries are still allowed.
                            if (FaturaServicosEscolhidos.Count < 50)
                            {
                                FaturaServicosEscolhidos.Add(ServicoAssociadoFatura.FromEscolha(Servico, quantidade));
                            }
                            else
                            {
                                await UtilDisplayAlert.DisplayAlertOk("Limite de 50 itens adicionados. Remova itens existentes na Fatura ou selecione menos itens novos para serem adicionados.", false);
                            }
                        }
                    }
                    else if (servEscolhidoAnterior != null)
                    {
                        var index = FaturaServicosEscolhidos.IndexOf(servEscolhidoAnterior);
                        // Invoice removals are not queued in ServicosExcluidos, so the removed
                        // cell is not moved to the bottom by the reorder step.
                        FaturaServicosEscolhidos.RemoveAt(index);
                    }
                }
                else
                {
                    var servEscolhidoAnterior = Servico.Id.Equals(Guid.Empty) ?
                        TarefaServicosEscolhidos.FirstOrDefault(x => x.CodigoServicoApp == Servico.Codigointerno) :
                        TarefaServicosEscolhidos.FirstOrDefault(x => x.ServicoId == Servico.Id);

                    if (quantidade > 0)
                    {
                        if (servEscolhidoAnterior != null)
                        {
                            var index = TarefaServicosEscolhidos.IndexOf(servEscolhidoAnterior);
                            servEscolhidoAnterior.Quantidade = quantidade;
                            servEscolhidoAnterior.DescontoTipo = Servico.TipoDesconto;
                            servEscolhidoAnterior.DescontoValor = Servico.ValorDesconto;
                            servEscolhidoAnterior.ValorUnitario = Servico.ValorUnitario;
                            servEscolhidoAnterior.UsuarioResponsavelCodigo = servEscolhidoAnterior.UsuarioResponsavelCodigo == 0 ? UtilAmbiente.UserLogado.Codigo : servEscolhidoAnterior.UsuarioResponsavelCodigo;
                            TarefaServicosEscolhidos[index] = servEscolhidoAnterior;
                        }
                        else
                        {
                            // New task entries stop at 50 in the same way as invoice entries.
                            if (TarefaServicosEscolhidos.Count < 50)
                            {
                                TarefaServicosEscolhidos.Add(ServicoAssociadoTarefa.FromEscolha(Servico, quantidade));
                            }
                            else
                            {
                                await UtilDisplayAlert.DisplayAlertOk("Limite de 50 itens adicionados. Remova itens existentes na Tarefa ou selecione menos itens novos para serem adicionados.", false);
                            }
                        }
                        // After any positive quantity in the task flow the search text is cleared,
                        // so the next AutoComplete call returns to the paged listing.
                        if (!string.IsNullOrWhiteSpace(TextoPesquisa)) TextoPesquisa = string.Empty;
                    }
                    else if (servEscolhidoAnterior != null)
                    {
                        var index = TarefaServicosEscolhidos.IndexOf(servEscolhidoAnterior);
                        TarefaServicosEscolhidos.RemoveAt(index);
                        Servicos servico = ServicoDeProduto.Instancia.GetServicoOrcamento(servEscolhidoAnterior.ServicoId, servEscolhidoAnterior.CodigoServicoApp);
                        ServicosExcluidos.Add(ServicoToCell(servico));
                    }
                }
                // The second argument is true when the task or quote list has entries; in that
                // case the view is kept and ShowItens only reorders the cells instead of fetching
                // them again.
                UpdateTelaPosEscolha(true, TarefaServicosEscolhidos.Any() || ServicosEscolhidos.Any());
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                lockAddRemoveServico.Release();
            }
        }

        /// <summary>
        /// Runs on the main thread because it changes ItensView. When ehOrcamento is false the view
        /// is cleared first, which makes ShowItens fetch page 0 again; when it is true the view is
        /// kept and only reordered.
        /// </summary>
        private void UpdateTelaPosEscolha(bool subirServicosSelecionados = true, bool ehOrcamento = false)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!ehOrcamento) ItensView.Clear();
                Paginacao = 0;
                await ShowItens(Paginacao.Value, subirServicosSelecionados);
            });
        }

        /// <summary>
        /// Without permission to view prices the total shows a fixed dashed placeholder; otherwise
        /// the service layer formats the total of the active flow's list.
        /// </summary>
        private void MostreTotal()
        {
            if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
            {
                txtValor = "R$ --";
                return;
            }
            if (!FluxoTarefa && !FluxoFatura)
            {
                txtValor = ServicoDeProduto.Instancia.GetTotalServicosOrcamentoFormatado(ServicosEscolhidos);
            }
            else if (FluxoFatura)
            {
                txtValor = ServicoDeFatura.Instancia.GetTotalServicosFaturaFormatado(FaturaServicosEscolhidos);
            }
            else
            {
                txtValor = ServicoDeProduto.Instancia.GetTotalServicosTarefaFormatado(TarefaServicosEscolhidos);
            }
        }

        /// <summary>
        /// Lists the first page of matches for the text and adds a cell for each one without
        /// checking for duplicates; ShowInfo becomes true only when nothing matches.
        /// </summary>
        private async Task ShowItens(string Texto)
        {   
            try
            {
                ShowInfo = false;

                var servicos = ServicoDeProduto.Instancia.GetServicosToShow(Texto, 0);

                foreach (var item in servicos)
                    _itensView.Add(ServicoToCell(item));

                ShowInfo = servicos.Count.Equals(0);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Short delay before the view is touched. Results from a fetch are added only when no cell
        /// with the same Id (or the same Codigointerno, for services whose Id is Guid.Empty) is
        /// already shown.
        /// </summary>
        private async Task ShowItens(int paginacao, bool subirProdutosSelecionados = true)
        {
            try
            {
                await Task.Delay(50);
                ShowInfo = false;
                var servicos = new List<Servicos>();
                // Services are fetched when the view is empty or a later page is asked for, so
                // other calls on a populated view just reorder cells and recompute totals.
                if (_itensView == null || !_itensView.Any() || paginacao > 0)
                {
                    servicos = ServicoDeProduto.Instancia.GetServicosToShow(TextoPesquisa, paginacao);

                    // An empty page ends paging: Paginacao becomes null, and PagineAsync then
                    // never loads another page.
                    if (servicos.Count.Equals(0))
                        Paginacao = null;

                    foreach (var item in servicos)
                    {
                        if (item.Id.Equals(Guid.Empty))
                        {
                            if (!ItemJadAddView(item.Codigointerno))
                                _itensView.Add(ServicoToCell(item));
                        }
                        else
                        {
                            if (!ItemJadAddView(item.Id))
                                _itensView.Add(ServicoToCell(item));
                        }
                    }
                }

                // Chosen cells are rebuilt from the active list on every call, so their quantities
                // and subtotals reflect the latest edits.
                var inseridos = GetCellsItensJaEscolhidos();
                showLimparSelecao = inseridos.Count > 0;
                if (subirProdutosSelecionados)
                {
                    var index = 0;
                    // Chosen cells are placed at the top by descending quantity: with quantities
                    // 3, 1 and 5, the cells end up at positions 0, 1 and 2 in the order 5, 3, 1.
                    // Each fresh cell replaces the matching cell already shown.
                    var sortedList = inseridos.OrderByDescending(c => int.Parse(c.Quantidade));
                    foreach (var item in sortedList)
                    {
                        var pos = !item.objToServico.Id.Equals(Guid.Empty) ? _itensView.IndexOf(_itensView.FirstOrDefault(c => c.objToServico.Id.Equals(item.objToServico.Id))) :
                                                                            _itensView.IndexOf(_itensView.FirstOrDefault(c => c.objToServico.Codigointerno.Equals(item.objToServico.Codigointerno)));

                        if (pos >= 0)
                        {
                            _itensView.RemoveAt(pos);
                            _itensView.Insert(index, item);
                            index++;
                        }
                        else
                        {
                            // A chosen service that is not in the view is inserted only if it can
                            // still be found by Id; the lookup passes 0 for the app code, so only
                            // the Id is used to match.
                            var servicoExiste = ServicoDeProduto.Instancia.GetServicoOrcamento(item.objToServico.Id, 0);
                            if (servicoExiste != null)
                            {
                                _itensView.Insert(index, item);
                                index++;
                            }
                        }
                    }

                    // Each removed service's cell is taken out and a fresh one from ServicoToCell
                    // is added at the end, so it shows its catalog values below the chosen items.
                    if (ServicosExcluidos.Any())
                    {
                        var posicao = _itensView.IndexOf(_itensView.FirstOrDefault(e => int.Parse(e.Quantidade).Equals(0)));
                        foreach (var item in ServicosExcluidos)
                        {
                            if (!item.objToServico.Id.Equals(Guid.Empty))
                                _itensView.RemoveAt(_itensView.IndexOf(_itensView.FirstOrDefault(e => e.objToServico.Id.Equals(item.objToServico.Id))));
                            else
                                _itensView.RemoveAt(_itensView.IndexOf(_itensView.FirstOrDefault(e => e.objToServico.Codigointerno.Equals(item.objToServico.Codigointerno))));

                            _itensView.Add(ServicoToCell(item.objToServico));
                        }
                    }
                    ServicosExcluidos.Clear();
                }
                else
                {
                    // Without reordering, a chosen cell is added at the end only if it is not
                    // shown yet and was chosen at construction; services chosen later on this
                    // screen are not added here.
                    foreach (var item in inseridos)
                    {
                        if (item.objToServico.Id.Equals(Guid.Empty))
                        {
                            if (!ItemJadAddView(item.objToServico.Codigointerno))
                            {
                                if (listaServicosInseridos.Select(x => x.objToServico.Codigointerno).Contains(item.objToServico.Codigointerno))
                                {
                                    _itensView.Add(item);
                                }
                            }
                        }
                        else
                        {
                            if (!ItemJadAddView(item.objToServico.Id))
                            {
                                if (listaServicosInseridos.Select(x => x.objToServico.Id).Contains(item.objToServico.Id))
                                {
                                    _itensView.Add(item);
                                }
                            }
                        }
                    }
                }

                // The empty-state message shows only when the view is empty, the page is zero and
                // no services were fetched in this call.
                ShowInfo = _itensView.Count.Equals(0) && paginacao.Equals(0) && servicos.Count.Equals(0);

                MostreTotal();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Looks up only the quote list, matching CodigoServicoApp against Codigointerno. When a
        /// match is found the cell shows the stored title, subtotal, quantity and discount;
        /// otherwise it shows catalog values with quantity "0". Edit permission is whatever the
        /// shared flag holds at the time of the call.
        /// </summary>
        private CelulaOrcamentoViewModel ServicoToCell(Servicos S)
        {
            var EscolhidoAnterior = ServicosEscolhidos.FirstOrDefault(x => x.CodigoServicoApp == S.Codigointerno);

            var Escolhido = new CelulaOrcamentoViewModel
            {
                Titulo = EscolhidoAnterior == null ? UtilString.FormataNome(S.Titulo) : EscolhidoAnterior.TituloServico,
                SubTitulo = EscolhidoAnterior == null ? S.ValorUnitarioFormatado : EscolhidoAnterior.SubTotalFormatado,
                Quantidade = EscolhidoAnterior == null ? "0" : EscolhidoAnterior.Quantidade.ToString(),
                ValorDesconto = EscolhidoAnterior == null ? 0 : EscolhidoAnterior.ValorDesconto,
                TipoDesconto = EscolhidoAnterior == null ? 0 : EscolhidoAnterior.TipoDesconto,
                PodeEditar = permissaoEditar,
                Objeto = EscolhidoAnterior == null ? S : EscolhidoAnterior.GetServico(),
            };
            return Escolhido;
        }

        /// <summary>
        /// Checks for a service already shown by its Guid Id; the int overload below does the same
        /// with Codigointerno.
        /// </summary>
        private bool ItemJadAddView(Guid CodigoServico) => _itensView.Any(x => x.objToServico.Id == CodigoServico);

        private bool ItemJadAddView(int codigoInternoServico) => _itensView.Any(x => x.objToServico.Codigointerno == codigoInternoServico);

        /// <summary>
        /// Builds one cell per entry of the active list, in list order. Quote cells are always
        /// editable. Invoice and task cells are editable for administrators and team managers, or
        /// when the item has no responsible user (0) or belongs to the current user: for example,
        /// user 7 may edit an item with responsible 0 or 7 but not one with 12.
        /// </summary>
        private List<CelulaOrcamentoViewModel> GetCellsItensJaEscolhidos()
        {
            var visaoItensEscolhidoAntesOrc = new List<CelulaOrcamentoViewModel>();
            if (!FluxoTarefa && !FluxoFatura)
            {
                foreach (var S in ServicosEscolhidos)
                {
                    visaoItensEscolhidoAntesOrc.Add(new CelulaOrcamentoViewModel
                    {
                        Titulo = UtilString.FormataNome(S.TituloServico),
                        SubTitulo = S.SubTotalFormatado,
                        Quantidade = S.Quantidade.ToString(),
                        ValorDesconto = S.ValorDesconto,
                        TipoDesconto = S.TipoDesconto,
                        PodeEditar = true,
                        Objeto = S.GetServico(),
                    });
                }
            }
            else if (FluxoFatura)
            {
                foreach (var S in FaturaServicosEscolhidos)
                {
                    // The shared permissaoEditar field is computed per item here, and
                    // ServicoToCell also reads it, so it is set back to true after the cell is
                    // built.
                    permissaoEditar = UtilAmbiente.UserLogado.EhAdministrador || UtilAmbiente.UserLogado.EhGestorDeEquipes;

                    if (!permissaoEditar) permissaoEditar = S.UsuarioResponsavelCodigo.Equals(0) || S.UsuarioResponsavelCodigo.Equals(UtilAmbiente.UserLogado.Codigo);

                    visaoItensEscolhidoAntesOrc.Add(new CelulaOrcamentoViewModel
                    {
                        Titulo = UtilString.FormataNome(S.TituloServico),
                        SubTitulo = S.SubTotalFormatado,
                        Quantidade = S.Quantidade.ToString(),
                        ValorDesconto = S.DescontoValor,
                        TipoDesconto = S.DescontoTipo,
                        PodeEditar = permissaoEditar,
                        Objeto = S.GetServico(),
                    });
                    permissaoEditar = true;
                }
            }
            else
            {
                foreach (var S in TarefaServicosEscolhidos)
                {
                    permissaoEditar = UtilAmbiente.UserLogado.EhAdministrador || UtilAmbiente.UserLogado.EhGestorDeEquipes;

                    if (!permissaoEditar) permissaoEditar = S.UsuarioResponsavelCodigo.Equals(0) || S.UsuarioResponsavelCodigo.Equals(UtilAmbiente.UserLogado.Codigo);

                    // For a finished task, the checkout permission replaces the role and ownership
                    // result entirely, in either direction.
                    if (TarefaFinalizada)
                    {
                        permissaoEditar = UtilAmbiente.UserLogado.EditaTarefaCheckout;
                    }

                    visaoItensEscolhidoAntesOrc.Add(new CelulaOrcamentoViewModel
                    {
                        Titulo = UtilString.FormataNome(S.TituloServico),
                        SubTitulo = S.SubTotalFormatado,
                        Quantidade = S.Quantidade.ToString(),
                        ValorDesconto = S.DescontoValor,
                        TipoDesconto = S.DescontoTipo,
                        PodeEditar = permissaoEditar,
                        Objeto = S.GetServico(),
                    });
                    // The shared flag is reset after each task item so a per-item value does not
                    // reach later cells; a finished task keeps the checkout permission. The
                    // invoice loop resets it the same way.
                    permissaoEditar = !TarefaFinalizada || UtilAmbiente.UserLogado.EditaTarefaCheckout;
                }
            }
            return visaoItensEscolhidoAntesOrc;
        }

        /// <summary>
        /// Opens the details screen with the current quantity of the service, or 0 if it is not
        /// chosen. The first callback applies the quantity through AddRemoveServicoAsync; the
        /// second redraws with the view cleared.
        /// </summary>
        public void TrateServicoEscolhido(Servicos s)
        {
            try
            {
                if (!FluxoTarefa && !FluxoFatura)
                {
                    var servEscolhidoAnterior = ServicosEscolhidos.FirstOrDefault(x => x.CodigoServico == s.Id);
                    // When the stored price differs from the service's Preco, it is replaced with
                    // the service's ValorUnitario before the details screen opens.
                    if (servEscolhidoAnterior != null && !servEscolhidoAnterior.Preco.Equals(s.Preco)) servEscolhidoAnterior.Preco = s.ValorUnitario;

                    UtilProduto.Instancia.MostreDetalhesServico(s, true, servEscolhidoAnterior == null ? 0 : servEscolhidoAnterior.Quantidade, (quantidade, servico) =>
                    {
                        // In the quote flow the callback blocks until the add or remove has
                        // finished; the invoice and task branches below start it and return true
                        // at once.
                        AddRemoveServicoAsync(servico, quantidade, true).Wait();
                        return true;
                    }, () => { UpdateTelaPosEscolha(true, false); }, true, false);
                }
                else if (FluxoFatura)
                {
                    var servEscolhidoAnterior = FaturaServicosEscolhidos.FirstOrDefault(x => x.ServicoId == s.Id);
                    if (servEscolhidoAnterior != null && !servEscolhidoAnterior.ValorUnitario.Equals(s.Preco)) servEscolhidoAnterior.ValorUnitario = s.ValorUnitario;

                    UtilProduto.Instancia.MostreDetalhesServico(s, true, servEscolhidoAnterior == null ? 0 : servEscolhidoAnterior.Quantidade, (quantidade, servico) =>
                    {
                        _ = AddRemoveServicoAsync(servico, quantidade, true);

                        return true;

                    }, () => { UpdateTelaPosEscolha(true, false); }, true, false);
                }
                else
                {
                    var servEscolhidoAnterior = TarefaServicosEscolhidos.FirstOrDefault(x => x.ServicoId == s.Id);
                    if (servEscolhidoAnterior != null && !servEscolhidoAnterior.ValorUnitario.Equals(s.Preco)) servEscolhidoAnterior.ValorUnitario = s.ValorUnitario;

                    UtilProduto.Instancia.MostreDetalhesServico(s, true, servEscolhidoAnterior == null ? 0 : servEscolhidoAnterior.Quantidade, (quantidade, servico) =>
                    {
                        _ = AddRemoveServicoAsync(servico, quantidade, true);

                        return true;

                    }, () => { UpdateTelaPosEscolha(true, false); }, true, false);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Reload notifications are accepted and ignored; this screen refreshes only through its
        /// own calls.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o) { }
    }
}
