/*
 * Drives a checkbox list for choosing additional product costs, starting from a list of
 * already-chosen costs that is placed first whenever the unfiltered list loads. Loading merges
 * those chosen costs with pages of costs fetched from ServicoDeProduto, dropping removed entries
 * and any cost whose KeyComparacao is already shown. Reaching the last cell fetches the next page;
 * typing search text replaces the list with filtered results, and clearing the text restores
 * paging from page 0. Checking or unchecking a cell edits the chosen list through TrateItemCell,
 * subject to per-user edit rules and a cap of 50. PosConstrutor must run after Navegacao is set;
 * it wires Save to hand the chosen list to FimEscolha and Back to hand it null.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Produto
{
    public class PesquisaCustoAdicionalViewModel : BaseViewModel, INavegacaoView
    {
        private string _TextoPesquisa;
        public string TextoPesquisa { get => _TextoPesquisa; set => SetProperty(ref _TextoPesquisa, value); }

        private bool _ShowInfo;
        public bool ShowInfo { get => _ShowInfo; set => SetProperty(ref _ShowInfo, value); }

        /// <summary>
        /// Records that the current list came from a search, so AutoComplete rebuilds the
        /// unfiltered list only when text is cleared after a real search, not on every empty edit.
        /// </summary>
        private bool Pesquisou = false;
        /// <summary>
        /// Static, so one semaphore is shared by every instance of this view model; a page load
        /// waits at most one minute for it.
        /// </summary>
        private static readonly TimeSpan LockPaginacaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockPaginacao = new(1);

        public Action<List<ProdutoCustoAdicional>> FimEscolha { get; set; }
        public ObservableCollection<CelulaCheckBoxViewModel> itensView { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }
        public bool TarefaFinalizada { get; set; }
        /// <summary>
        /// Next page index to fetch; it becomes null once a page returns no usable items, after
        /// which PagineAsync requests nothing more.
        /// </summary>
        private int? Paginacao { get; set; }
        /// <summary>
        /// Null when the list is empty, so PagineAsync can test it before comparing.
        /// </summary>
        private CelulaCheckBoxViewModel UltimoItemView => itensView.Count > 0 ? itensView.Last() : null;

        /// <summary>
        /// Costs currently checked by the user; this same list instance is passed to FimEscolha on
        /// Save.
        /// </summary>
        private List<ProdutoCustoAdicional> CustoAdicinal { get; set; } = new();

        /// <summary>
        /// Copies the suggested costs into the chosen list and starts loading page 0 without
        /// awaiting it; failures are shown by ShowItensAsync's own catch.
        /// </summary>
        public PesquisaCustoAdicionalViewModel(List<ProdutoCustoAdicional> custoAdicionalSugestao)
        {
            itensView = new ObservableCollection<CelulaCheckBoxViewModel>();
            CustoAdicinal.AddRange(custoAdicionalSugestao);
            Paginacao = 0;
            ShowItensAsync(Paginacao.Value);
        }
        /// <summary>
        /// Same as the other constructor, but also records whether the task is finished, which
        /// hands edit rights to the user's EditaTarefaCheckout flag.
        /// </summary>
        public PesquisaCustoAdicionalViewModel(List<ProdutoCustoAdicional> custoAdicionalSugestao, bool TaferaFinalizada = false)
        {
            itensView = new ObservableCollection<CelulaCheckBoxViewModel>();
            CustoAdicinal.AddRange(custoAdicionalSugestao);
            TarefaFinalizada = TaferaFinalizada;
            Paginacao = 0;
            ShowItensAsync(Paginacao.Value);
        }

        private object LockAutoCP = new();
        public async void AutoComplete()
        {
            try
            {
                // Non-empty text resets paging and replaces the whole list with filter results.
                if (!String.IsNullOrEmpty(TextoPesquisa))
                {
                    Pesquisou = true;
                    Paginacao = 0;
                    await itensView.ClearSafeAsync();
                    await ShowItens(TextoPesquisa);
                }
                else
                {
                    // Empty text reloads only if a search had replaced the list; otherwise the
                    // unfiltered list is already showing.
                    if (Pesquisou)
                    {
                        Pesquisou = false;
                        Paginacao = 0;
                        await itensView.ClearSafeAsync();
                        await ShowItensAsync(Paginacao.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        public async Task PagineAsync(CelulaCheckBoxViewModel Cell)
        {
            // Serializes paging so two cells appearing at once cannot both increment Paginacao and
            // fetch the same page.
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);

            try
            {
                // Only the current last cell, matched by CodigoApp, triggers a load, and never
                // while search text is set, since filtered results are not paged.
                if ((UltimoItemView != null) && (UltimoItemView.ToObject<ProdutoCustoAdicional>().CodigoApp == Cell.ToObject<ProdutoCustoAdicional>().CodigoApp) && String.IsNullOrEmpty(TextoPesquisa))
                {
                    if (Paginacao != null)
                    {
                        Paginacao++;
                        await ShowItensAsync(Paginacao.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                LockPaginacao.Release();
            }
        }

        /// <summary>
        /// Always asks the service for page 0 with the filter and drops removed costs; ShowInfo
        /// turns on when nothing remains, e.g. a filter matching no cost.
        /// </summary>
        private async Task ShowItens(string Filtro)
        {
            var ListaRetorno = ServicoDeProduto.Instancia.GetCustosAdicionaisToShow(0, Filtro).Where(w => w.Removido == false).ToList();

            foreach (var item in ListaRetorno)
            {
                if (!JaAddCell(item))
                {
                    await itensView.AddSafeAsync(CustoToCell(item));
                }
            }
            ShowInfo = ListaRetorno.Count.Equals(0);
        }

        private async Task ShowItensAsync(int paginacao)
        {
            try
            {
                // Chosen costs go in first so they lead the list; JaAddCell then keeps paged
                // copies of them from appearing twice.
                var ListaItensFixos = GetItensFixo();

                foreach (var item in ListaItensFixos)
                {
                    if (!JaAddCell(item.ToObject<ProdutoCustoAdicional>()))
                    {
                        await itensView.AddSafeAsync(item);
                    }
                }

                var ListaItensPaginacao = ServicoDeProduto.Instancia.GetCustosAdicionaisToShow(paginacao, "").Where(w => w.Removido == false).ToList();

                // A page with no non-removed costs marks the end: Paginacao becomes null and later
                // PagineAsync calls do nothing.
                if (ListaItensPaginacao.Count.Equals(0))
                {
                    Paginacao = null;
                }

                foreach (var item in ListaItensPaginacao)
                {
                    if (!JaAddCell(item))
                    {
                        await itensView.AddSafeAsync(CustoToCell(item));
                    }
                }
                // The empty-state message appears only for page 0; a later empty page leaves the
                // earlier cells visible.
                ShowInfo = itensView.Count.Equals(0) && paginacao == 0;
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Duplicates are detected against displayed cells by KeyComparacao, not by CodigoApp.
        /// </summary>
        private bool JaAddCell(ProdutoCustoAdicional P)
        {
            return itensView.Any(x => x.ToObject<ProdutoCustoAdicional>().KeyComparacao == P.KeyComparacao);
        }

        private List<CelulaCheckBoxViewModel> GetItensFixo()
        {
            var ListaRetornar = new List<CelulaCheckBoxViewModel>();

            // Sorts the chosen list in place, newest DataAdd first; since TrateItemCell stamps
            // DataAdd on each check, the most recently checked cost comes first on the next
            // unfiltered load.
            CustoAdicinal.Sort((x, y) => DateTime.Compare(y.DataAdd, x.DataAdd));

            var ListaMarcados = CustoAdicinal;

            foreach (var item in ListaMarcados)
            {
                ListaRetornar.Add(CustoToCell(item));
            }
            return ListaRetornar;
        }

        private CelulaCheckBoxViewModel CustoToCell(ProdutoCustoAdicional P)
        {
            // A match among chosen costs makes the cell start checked and show the chosen copy's
            // description and value instead of P's.
            var CustoP = CustoAdicinal.FirstOrDefault(x => x.KeyComparacao == P.KeyComparacao);
            var PodeEditar = false;

            // Chosen costs are editable by administrators or team managers, or when the
            // responsible user code is 0 or equals the logged user's; for a finished task only
            // EditaTarefaCheckout counts. Unchosen costs are editable unless the task is finished,
            // where again EditaTarefaCheckout decides.
            if (CustoP != null)
            {
                PodeEditar = UtilAmbiente.UserLogado.EhAdministrador || UtilAmbiente.UserLogado.EhGestorDeEquipes;
                if (!PodeEditar)
                {
                    PodeEditar = (P.CodigoUsuarioResponsavel == 0 || P.CodigoUsuarioResponsavel == UtilAmbiente.UserLogado.Codigo);
                }

                if (TarefaFinalizada)
                {
                    PodeEditar = UtilAmbiente.UserLogado.EditaTarefaCheckout;
                }
            }
            else
            {
                PodeEditar = TarefaFinalizada ? UtilAmbiente.UserLogado.EditaTarefaCheckout : true;
            }

            var NewCell = new CelulaCheckBoxViewModel()
            {
                Titulo = CustoP == null ? UtilString.FormataNome(P.Descricao) : UtilString.FormataNome(CustoP.Descricao),
                SubTitulo = CustoP == null ? UtilString.DoubleToMoneyBr(P.ValorDouble) : UtilString.DoubleToMoneyBr(CustoP.ValorDouble),
                isChecked = CustoP != null,
                PodeEditar = PodeEditar,
                onChange = TrateItemCell,
                Objeto = P
            };

            // Users without price permission see a masked value instead of the amount.
            if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
            {
                NewCell.SubTitulo = "R$ --";
            }

            NewCell.Set();

            return NewCell;
        }

        /// <summary>
        /// Runs on every cell checkbox change. Rights here apply the responsible-user rule to any
        /// cost, chosen or not, so for an unchosen cost owned by another user the change is not
        /// recorded unless the user is an administrator or team manager.
        /// </summary>
        private void TrateItemCell(object Obj, bool Check)
        {
            var Custo = (ProdutoCustoAdicional)Obj;

            bool PodeEditar = UtilAmbiente.UserLogado.EhAdministrador || UtilAmbiente.UserLogado.EhGestorDeEquipes;
            if (!PodeEditar)
            {
                PodeEditar = (Custo.CodigoUsuarioResponsavel == 0 || Custo.CodigoUsuarioResponsavel == UtilAmbiente.UserLogado.Codigo);
            }

            if (TarefaFinalizada)
            {
                PodeEditar = UtilAmbiente.UserLogado.EditaTarefaCheckout;
            }

            if (PodeEditar)
            {
                if (Check)
                {
                    // Caps the chosen list at 50; at that size the check is not recorded and an
                    // alert is shown.
                    if (CustoAdicinal.Count < 50)
                    {
                        // Refreshing DataAdd to now moves this cost to the front on the next
                        // GetItensFixo sort.
                        Custo.DataAdd = UtilData.Now();
                        if (CustoAdicinal.Any(x => x.CodigoApp == Custo.CodigoApp))
                        {
                            CustoAdicinal.Remove(Custo);
                        }
                        CustoAdicinal.Add(Custo);
                    }
                    else
                    {
                        UtilDisplayAlert.DisplayAlertOk($"Limite de {50} itens adicionados. Remova itens existentes na Tarefa ou selecione menos itens novos para serem adicionados.", false);
                    }
                }
                else
                {
                    if (CustoAdicinal.Any(x => x.CodigoApp == Custo.CodigoApp))
                    {
                        CustoAdicinal.Remove(Custo);
                    }
                }
            }
        }
        /// <summary>
        /// Needs Navegacao already assigned. Save passes the chosen list to FimEscolha and
        /// navigates back.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "Salvar";
            Navegacao.SegundoBotao = new Command(() =>
            {
                FimEscolha?.Invoke(CustoAdicinal);
                VelneviaNavegacao.Voltar(true);
            });

            // Back asks for confirmation unless the task is finished, then reports null to
            // FimEscolha, letting the caller tell a cancel from a save.
            Navegacao.AcaoVoltar = async (b) =>
            {
                var UsuarioConfirma = false;

                if (!TarefaFinalizada)
                {
                    UsuarioConfirma = await UtilDisplayAlert.DisplayAlertYesNo("As informações não salvas serão perdidas. Deseja sair?", "Velnevia", "Sim", "Não");
                }
                else
                {
                    UsuarioConfirma = true;
                }

                if (UsuarioConfirma)
                {
                    FimEscolha?.Invoke(null);
                    VelneviaNavegacao.Voltar(true);
                }
            };

        }
        /// <summary>
        /// Reload requests have no effect on this screen.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {

        }

    }

}
