/*
 * Runs a customer-note search screen that switches between a filter form and a result list, both
 * driven by the navigation bar's second button. PosConstrutorAsync wires that button to
 * PesquiseOuLimpe and starts in filter mode. The two chip toggles build FiltroTotal, which the
 * Filtro property collapses into the single filter value the service accepts. Pesquise switches to
 * result mode and fetches page Paginacao on a background task, appending cells to itensAnotacao.
 * PagineAsync, serialized by a static semaphore, asks for the next page when it is given the last
 * loaded note. ShowAnotacao opens the detail screen for one note.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views.Cliente;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Clientes
{
    /// <summary>
    /// Searches a customer's notes by text and author filter, appending further pages as the user
    /// scrolls to the last item.
    /// </summary>
    public class ClienteAnotacoesPesquisaViewModel : BaseViewModel, Interfaces.INavegacaoView
    {
        /// <summary>
        /// Upper bound on how long PagineAsync waits for another page load to finish before going
        /// ahead.
        /// </summary>
        private static readonly TimeSpan LockPTimeout = TimeSpan.FromMinutes(1);
        
        /// <summary>
        /// Static lock shared by all instances, so paging checks across screens run one at a time.
        /// The timeout result is ignored.
        /// </summary>
        private static readonly SemaphoreSlim LockP = new SemaphoreSlim(1);

        /// <summary>
        /// Its CodigoAbsoluto, not the local code, keys the note query, and the whole object is
        /// passed on to the detail screen.
        /// </summary>
        public CydaTro.Objetos.Cliente Cliente { get; set; }
        /// <summary>
        /// Each chip has a background and text color pair: selected means purple background with
        /// white text, unselected the reverse, and ConfigureParaFiltroAsync puts both back to
        /// unselected.
        /// </summary>
        private Color _CorTxtEuMesmo;
        public Color CorTxtEuMesmo { get => _CorTxtEuMesmo; set => SetProperty(ref _CorTxtEuMesmo, value); }
        private Color _CorBkEuMesmo;
        public Color CorBkEuMesmo { get => _CorBkEuMesmo; set => SetProperty(ref _CorBkEuMesmo, value); }
        private Color _CorTxtOutros;
        public Color CorTxtOutros { get => _CorTxtOutros; set => SetProperty(ref _CorTxtOutros, value); }
        private Color _CorBkOutros;
        public Color CorBkOutros { get => _CorBkOutros; set => SetProperty(ref _CorBkOutros, value); }
        /// <summary>
        /// Looked up from the application resources on every read rather than cached.
        /// </summary>
        private Color RoxoVelnevia { get => (Color)Application.Current.Resources["CorBaseVelnevia"]; }

        private bool _ShowFiltro;
        public bool ShowFiltro { get => _ShowFiltro; set => SetProperty(ref _ShowFiltro, value); }
        private bool _ShowResultado;
        public bool ShowResultado { get => _ShowResultado; set => SetProperty(ref _ShowResultado, value); }

        private string _textoPesquisa;
        public string TextoPesquisa { get=> _textoPesquisa; set => SetProperty(ref _textoPesquisa, value); }
        private bool _HabilitaCampoBusca;
        public bool HabilitaCampoBusca { get => _HabilitaCampoBusca; set => SetProperty(ref _HabilitaCampoBusca, value); }

        private bool _ShowFiltros;
        public bool ShowFiltros { get => _ShowFiltros; set => SetProperty(ref _ShowFiltros, value); }
        private bool _ShowFiltro01;
        public bool ShowFiltro01 { get => _ShowFiltro01; set => SetProperty(ref _ShowFiltro01, value); }
        private bool _ShowFiltro02;
        public bool ShowFiltro02 { get => _ShowFiltro02; set => SetProperty(ref _ShowFiltro02, value); }
        private string _txtFiltro01;
        public string txtFiltro01 { get=> _txtFiltro01; set => SetProperty(ref _txtFiltro01, value); }
        private string _txtFiltro02;
        public string txtFiltro02 { get=> _txtFiltro02; set => SetProperty(ref _txtFiltro02, value); }
        private bool _ShowFiltroNoResultado;
        public bool ShowFiltroNoResultado { get => _ShowFiltroNoResultado; set => SetProperty(ref _ShowFiltroNoResultado, value); }

        private bool _RefreshView;
        public bool RefreshView { get => _RefreshView; set => SetProperty(ref _RefreshView, value); }
        private bool _ShowInfo;
        public bool ShowInfo { get => _ShowInfo; set => SetProperty(ref _ShowInfo, value); }

        /// <summary>
        /// Next page index to request; ConfigureParaFiltroAsync sets it back to 0 and Pesquise
        /// raises it by one per page that returned rows, so after two non-empty pages it is 2.
        /// </summary>
        private int Paginacao { get; set; }
        public Command ToqueEuMesmo
        {
            get
            {
                return new Command(
                    new System.Action(this.onSelEuMesmo)
                );
            }
        }

        public Command ToqueOutros
        {
            get
            {
                return new Command(
                    new System.Action(this.onSelOutros)
                );
            }
        }

        /// <summary>
        /// Selection state of the two chips, flipped on each tap; FiltroTotal mirrors them as enum
        /// entries.
        /// </summary>
        bool _OnSelEuMesmo = false;
        bool _OnSelOutros = false;
        /// <summary>
        /// Holds at most one ApenasMinhas and one Todas entry, so Count is 0, 1 or 2; Filtro,
        /// PesquisaOk and ConfigureParaResultado all read it.
        /// </summary>
        private List<Enumeradores.FiltroTipoAnotacao> FiltroTotal { get; set; }
        public ObservableCollection<CelulaAnotacaoClienteViewModel> itensAnotacao { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }
        /// <summary>
        /// When both chips are selected, Todas wins; EuMesmo applies only when it is the single
        /// choice. No choice also means Todas.
        /// </summary>
        private Enumeradores.FiltroTipoAnotacao Filtro
        {
            get
            {
                if (FiltroTotal.Count > 0)
                {
                    // Example: tapping only EuMesmo gives [ApenasMinhas] and so ApenasMinhas;
                    // tapping EuMesmo then Outros gives [ApenasMinhas, Todas] and so Todas.
                    if (FiltroTotal.Contains(Enumeradores.FiltroTipoAnotacao.Todas))
                        return Enumeradores.FiltroTipoAnotacao.Todas;
                    else
                        return Enumeradores.FiltroTipoAnotacao.ApenasMinhas;
                }
                else
                    return Enumeradores.FiltroTipoAnotacao.Todas;
            }
        }

        /// <summary>
        /// Leaves Navegacao unset and loads nothing; the caller assigns Navegacao and then calls
        /// PosConstrutorAsync.
        /// </summary>
        public ClienteAnotacoesPesquisaViewModel(CydaTro.Objetos.Cliente C)
        {
            this.Cliente = C;

            this.FiltroTotal = new List<Enumeradores.FiltroTipoAnotacao>();
            this.itensAnotacao = new ObservableCollection<CelulaAnotacaoClienteViewModel>();
        }

        /// <summary>
        /// Needs Navegacao already assigned, because it replaces the second button's command and
        /// the reset writes that button's caption.
        /// </summary>
        public async Task PosConstrutorAsync()
        {
            this.Navegacao.SegundoBotao = new Command(new System.Action(this.PesquiseOuLimpe));
            await this.ConfigureParaFiltroAsync();
        }

        private void onSelEuMesmo()
        {
            this._OnSelEuMesmo = !this._OnSelEuMesmo;
            this.CorBkEuMesmo = this._OnSelEuMesmo ? this.RoxoVelnevia : Color.White;
            this.CorTxtEuMesmo = this._OnSelEuMesmo ? Color.White : this.RoxoVelnevia;

            // Remove-then-add keeps at most one EuMesmo entry in the list.
            if (this.FiltroTotal.Contains(Enumeradores.FiltroTipoAnotacao.ApenasMinhas))
                this.FiltroTotal.Remove(Enumeradores.FiltroTipoAnotacao.ApenasMinhas);

            if (this._OnSelEuMesmo)
                this.FiltroTotal.Add(Enumeradores.FiltroTipoAnotacao.ApenasMinhas);
        }

        private void onSelOutros()
        {
            this._OnSelOutros = !this._OnSelOutros;
            this.CorBkOutros = this._OnSelOutros ? this.RoxoVelnevia : Color.White;
            this.CorTxtOutros = this._OnSelOutros ? Color.White : this.RoxoVelnevia;

            // The Outros chip is stored as Todas.
            if (this.FiltroTotal.Contains(Enumeradores.FiltroTipoAnotacao.Todas))
                this.FiltroTotal.Remove(Enumeradores.FiltroTipoAnotacao.Todas);

            if (this._OnSelOutros)
                this.FiltroTotal.Add(Enumeradores.FiltroTipoAnotacao.Todas);
        }

        /// <summary>
        /// Resets to the filter form: clears text, chips, results and page counter.
        /// </summary>
        private async Task ConfigureParaFiltroAsync()
        {
            // Re-enables the search field, which ConfigureParaResultado disables while results are
            // shown.
            this.ShowFiltro = true;
            this.ShowResultado = false;
            this.HabilitaCampoBusca = true;
            this.TextoPesquisa = "";

            this.CorBkEuMesmo = Color.White;
            this.CorTxtEuMesmo = this.RoxoVelnevia;
            this.CorBkOutros = Color.White;
            this.CorTxtOutros = this.RoxoVelnevia;
            this.FiltroTotal.Clear();
            await this.itensAnotacao.ClearSafeAsync();
            this.Paginacao = 0;
            // The caption only labels the button; PesquiseOuLimpe chooses what a tap does from
            // _ehPesquisa, not from this text.
            this.Navegacao.TextoSegundoBotao = "Pesquisar";
        }
        private void ConfigureParaResultado()
        {
            this.ShowFiltro = false;
            this.ShowResultado = true;
            this.HabilitaCampoBusca = false;

            // The filter row above the results shows only when at least one chip was chosen; a
            // text-only search hides it.
            this.ShowFiltroNoResultado = this.FiltroTotal.Count > 0;
            // Sorting fixes the display order of the two chips by enum value.
            this.FiltroTotal.Sort();
            int i = 0;
            foreach (Enumeradores.FiltroTipoAnotacao F in this.FiltroTotal)
            {
                i++;
                switch (i)
                {
                    case 1:
                        // At most two filter types exist, so only two labels are needed. Neither
                        // visibility flag is reset to false here or when filters are cleared.
                        this.ShowFiltro01 = true;
                        this.txtFiltro01 = F == Enumeradores.FiltroTipoAnotacao.Todas ? "todas" : "criadas por mim";
                        break;
                    case 2:
                        this.ShowFiltro02 = true;
                        this.txtFiltro02 = F == Enumeradores.FiltroTipoAnotacao.Todas ? "todas" : "criadas por mim";
                        break;
                }
            }

            Navegacao.TextoSegundoBotao = "Limpar";
        }

        /// <summary>
        /// True while results are on screen; it is the only state PesquiseOuLimpe uses to choose
        /// between searching and resetting.
        /// </summary>
        bool _ehPesquisa = false;
        private async void PesquiseOuLimpe()
        {
            // Toggles between searching and clearing. A search rejected by PesquisaOk keeps the
            // flag off, so the next tap searches again.
            this._ehPesquisa = !this._ehPesquisa && this.PesquisaOk();
            // Example: with text entered, the first tap sets the flag and searches, and the second
            // clears it and resets the form. A tap with neither text nor chips leaves it false and
            // just resets the form again. The task returned by Pesquise is not awaited.
            if (this._ehPesquisa)
                this.Pesquise();
            else
                await this.ConfigureParaFiltroAsync();
        }

        /// <summary>
        /// Compares the given note with the last loaded cell by local code; for any other note it
        /// returns without a query.
        /// </summary>
        public async Task PagineAsync(AnotacaoCliente A)
        {
            await LockP.WaitAsync(LockPTimeout);
            try
            {
                // Loads the next page only when the item that came into view is the last loaded
                // one.
                if (this.itensAnotacao.Count > 0)
                {
                    var LastAnotacao = this.itensAnotacao[this.itensAnotacao.Count - 1].Anotacao;
                    if (A.CodigoInterno.Equals(LastAnotacao.CodigoInterno))
                    {
                        // Awaited inside the lock, so the lock is held through the delay and the
                        // query. A second call for the same note waits, then compares against
                        // whichever cell is last by that time.
                        await this.Pesquise();
                    }
                }
            }
            finally
            {
                LockP.Release();
            }
        }

        /// <summary>
        /// Every call, whether the first search or a later page, reruns ConfigureParaResultado and
        /// then fetches page Paginacao on a thread-pool task. The returned task completes once that
        /// page has been appended. The outer catch only covers failures that happen before the task
        /// starts.
        /// </summary>
        private Task Pesquise()
        {
            try
            {
                if (!this.PesquisaOk())
                    return Task.CompletedTask;

                this.ConfigureParaResultado();
                this.RefreshView = true;

                return Task.Run(async () =>
                {
                    // Delay lets the result layout and refresh indicator appear before the query
                    // runs.
                    await Task.Delay(1500);
                    try
                    {
                        // Paginacao is the zero-based page to fetch; it advances only when a page
                        // returns rows.
                        var Lista = ServicoDeCliente.ObtenhaServico().ObtenhaAnotacoes(this.Cliente.CodigoAbsoluto, this.Filtro, this.Paginacao, this.TextoPesquisa);
                        if (Lista.Count > 0)
                        {
                            this.Paginacao++;
                            var ListaCell = UtilCelula.Instancia.AnotacoesToListCell(Lista);
                            // Each add is awaited in turn, so cells arrive in the order the
                            // service returned them.
                            foreach (var Cell in ListaCell)
                            {
                                await this.itensAnotacao.AddSafeAsync(Cell);
                            }
                        }
                        else
                            this.ShowInfo = this.Paginacao.Equals(0);
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                    }
                    finally
                    {
                        // The finally clears RefreshView even when the query throws.
                        this.RefreshView = false;
                    }
                });
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// IsNullOrEmpty accepts whitespace, so text made only of spaces still counts as search
        /// text.
        /// </summary>
        private bool PesquisaOk()
        {
            // Needs either search text or at least one author filter.
            return (!string.IsNullOrEmpty(this.TextoPesquisa) || this.FiltroTotal.Count > 0);
        }

        /// <summary>
        /// async void: the caller cannot await the push, and errors from it are not caught here.
        /// </summary>
        public async void ShowAnotacao(AnotacaoCliente A)
        {
            await VelneviaNavegacao.PushNavegacao<ClienteAnotacaoShowViewModel, ClienteAnotacaoShowView>(true, this.Cliente, A);
        }

        /// <summary>
        /// Required by INavegacaoView; refresh requests sent to this screen have no effect.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
        }
    }
}
