/*
 * Drives the product list screen, which switches between the user's own products and the stock,
 * searches by text, and pages in more rows as the end of the list is reached. Each load clears or
 * extends ItensView with cells built in ShowNaView from lists returned by
 * ServicoDeProduto.GetProdutosToShow. Paginacao holds the last page loaded: it is reset to 0 on
 * every new filter or search and set to null once a page comes back empty, which stops further
 * paging. The two MostreProdutos overloads split the work between page-by-page browsing and a
 * single-page text search. A static semaphore serializes PagineAsync calls across all instances.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using FenraVex.Utilidades;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Produto
{
    public class ProdutoViewModel : BaseViewModel
    {
        private static readonly TimeSpan LockPaginacaoTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Static, so paging calls from every instance of this view model wait on the same one-slot
        /// lock.
        /// </summary>
        private static readonly SemaphoreSlim LockPaginacao = new SemaphoreSlim(1);

        /// <summary>
        /// Zero-based page index of the last page loaded; null means an empty page was returned and
        /// there is nothing more to page in.
        /// </summary>
        private int? Paginacao { get; set; }
        private bool ApenasMeusProdutos { get; set; } = false;
        private CelulaFotoComTagViewModel UltimaCell
        {
            get
            {
                // Returns null on an empty list, which PagineAsync treats as nothing to page.
                if (ItensView.Count > 0)
                {
                    return ItensView[ItensView.Count - 1];
                }

                return null;
            }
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

        private bool _ShowCadastrarNovoProduto;
        public bool ShowCadastrarNovoProduto
        {
            get => _ShowCadastrarNovoProduto;
            set => SetProperty(ref _ShowCadastrarNovoProduto, value);
        }

        /// <summary>
        /// Each read of these properties creates a new Command object.
        /// </summary>
        public Command NaoEncontrou => new Command(TrateNaoEncontrou);
        public Command ForcaNovaSync => new Command(ForcaSync);
        public Command NovoProduto => new Command(CadastrarNovoProduto);

        public ObservableCollection<CelulaFotoComTagViewModel> ItensView
        {
            get; set;
        } = new ObservableCollection<CelulaFotoComTagViewModel>();

        public ProdutoViewModel()
        {
            // Dropping any earlier subscription first keeps this instance from being registered
            // twice for the same message.
            MessagingCenter.Unsubscribe<string>(this, "Refresh");

            MessagingCenter.Subscribe<string>(this, "Refresh", refresh =>
            {
                // Any "Refresh" message reloads the list in "my products" mode, whichever filter
                // was active.
                this.FiltraMeusProdutos();
            });
            ShowCadastrarNovoProduto = UtilAmbiente.UserLogado.PodeCadastrarEditarProduto;
            // The screen opens showing the user's own products.
            this.FiltraMeusProdutos();
        }

        public Command filtraMeu
        {
            get
            {
                return new Command(this.FiltraMeusProdutos);
            }
        }
        public Command filtraTodos
        {
            get
            {
                return new Command(this.FiltraEstoqueProdutos);
            }
        }

        private Color Roxo
        {
            get
            {
                // The tab and separator colors come from the application's resource dictionary, so
                // a missing key fails here when read.
                return (Color)Xamarin.Forms.Application.Current.Resources["CorBaseVelnevia"];
            }
        }
        private Color Cinza
        {
            get
            {
                return (Color)Xamarin.Forms.Application.Current.Resources["CorPadraoSubTitulo"];
            }
        }
        private Color CinzaSeparador
        {
            get
            {
                return (Color)Xamarin.Forms.Application.Current.Resources["CinzaSeparador"];
            }
        }

        private Color _CorMeu;
        public Color corMeu
        {
            get => _CorMeu;
            set => SetProperty(ref _CorMeu, value);
        }

        private Color _corSeparadorMeu;
        public Color corSeparadorMeu
        {
            get => _corSeparadorMeu;
            set => SetProperty(ref _corSeparadorMeu, value);
        }

        private Color _corEmEstoque;
        public Color corEmEstoque
        {
            get => _corEmEstoque;
            set => SetProperty(ref _corEmEstoque, value);
        }

        private Color _corSeparadorEmEstoque;
        public Color corSeparadorEmEstoque
        {
            get => _corSeparadorEmEstoque;
            set => SetProperty(ref _corSeparadorEmEstoque, value);
        }

        public bool _ShowFiltro = true;
        public bool ShowFiltro
        {
            get => _ShowFiltro;
            set => SetProperty(ref _ShowFiltro, value);
        }

        public bool _ShowResultado = false;
        public bool ShowResultado
        {
            get => _ShowResultado;
            set => SetProperty(ref _ShowResultado, value);
        }

        bool Pesquisou;

        private void FiltraMeusProdutos()
        {
            FiltraProduto(true);
        }

        private void FiltraEstoqueProdutos()
        {
            FiltraProduto(false);
        }
        async void FiltraProduto(bool meusprodutos)
        {
            // Both tabs are reset to grey and then only the chosen one, with its separator, gets
            // the Roxo color, so exactly one tab is highlighted.
            corMeu = Cinza;
            corSeparadorMeu = CinzaSeparador;
            corEmEstoque = Cinza;
            corSeparadorEmEstoque = CinzaSeparador;
            if (meusprodutos)
            {
                corMeu = Roxo;
                corSeparadorMeu = corMeu;
            }
            else
            {
                corEmEstoque = Roxo;
                corSeparadorEmEstoque = corEmEstoque;
            }
            ApenasMeusProdutos = meusprodutos;
            await ItensView.ClearSafeAsync();
            // A new filter always starts again from the first page, even after paging had stopped
            // with Paginacao at null.
            Paginacao = 0;

            await UtilProgressao.InvokeShowAsync(async () =>
            {
                // Waits one second inside the progress display before loading page 0.
                await Task.Delay(1000);
                await this.MostreProdutos(Paginacao.Value);
            });
        }
        private async void TrateNaoEncontrou()
        {
            await UtilDisplayAlert.DisplayAlertOk("Iremos buscar informações que talvez você ainda não tenha recebido, pode demorar um pouquinho", false);
            // The download and reload run on a background task after the user dismisses the first
            // alert.
            await Task.Run(async () =>
            {
                try
                {
                    bool ConseguiuSync = await ServicoDeProduto.Instancia.DownloadProdutosAsync(TimeSpan.FromSeconds(30));
                    // Hidden before reloading; the search overload then sets it again if the
                    // results are still empty.
                    this.ShowInfo = false;
                    if (ConseguiuSync)
                    {
                        await ItensView.ClearSafeAsync();
                        // Repeats the current text search; that overload resets Paginacao to 0.
                        await MostreProdutos(TextoPesquisa);
                        if (this.ItensView.Count.Equals(0))
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Todos os itens foram sincronizados, se você ainda não encontrou o produto que está procurando talvez ele não exista ou não tenha sido cadastrado", false);
                        }
                    }
                    else
                    {
                        UtilDisplayAlert.ShowAlertSemInternet();
                    }
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
            });
        }
        public async Task PagineAsync(CelulaFotoComTagViewModel Item)
        {
            // The wait gives up after one minute.
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);

            try
            {
                // Only the item matching the last cell by CodigoApp triggers a load, and never
                // during a text search, which shows a single page. Because of the lock, a second
                // call for the same item arrives after new rows were added, no longer matches the
                // last cell, and returns without loading the page twice.
                if (UltimaCell == null || UltimaCell.ObjToProduto.CodigoApp != Item.ObjToProduto.CodigoApp || !String.IsNullOrEmpty(TextoPesquisa))
                {
                    return;
                }

                // Null means an earlier page came back empty, so nothing more is requested.
                if (Paginacao != null)
                {
                    Paginacao++;
                    await MostreProdutos(Paginacao.Value);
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
        public async Task BusqueAsync()
        {
            try
            {
                // The filter tabs show when the search box is empty, and the results area shows
                // otherwise.
                ShowFiltro = string.IsNullOrEmpty(TextoPesquisa);
                ShowResultado = !ShowFiltro;

                // Text present: run the search. Text just cleared after a search: restore browsing
                // from page 0. Text empty with no search before: leave the list as it is.
                if (!String.IsNullOrEmpty(TextoPesquisa))
                {
                    Pesquisou = true;
                    Paginacao = 0;

                    await ItensView.ClearSafeAsync();
                    await MostreProdutos(TextoPesquisa);
                }
                else if (Pesquisou)
                {
                    Pesquisou = false;
                    Paginacao = 0;

                    await ItensView.ClearSafeAsync();
                    await MostreProdutos(Paginacao.Value);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        public void TrateProdutoSelecionado(CydaTro.Objetos.Produtos.Produto p)
        {
            UtilProduto.Instancia.MostreDetalhesProduto(p, false, 0, null, null, false, true, false, false);
        }

        public void CadastrarNovoProduto()
        {
            UtilProduto.Instancia.MostreDetalhesProduto(null, false, 0, null, null, true, false, false, true);
        }

        private async Task MostreProdutos(string Filtro)
        {
            try
            {
                Paginacao = 0;
                // The "my products" restriction applies only when the filter is empty; a text
                // search covers every product and always asks for page 0.
                List<CydaTro.Objetos.Produtos.Produto> Lista = ServicoDeProduto.Instancia.GetProdutosToShow(Filtro, this.ApenasMeusProdutos && String.IsNullOrEmpty(Filtro), 0);
                await ShowNaView(Lista);
                this.ShowInfo = Lista.Count == 0;
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        private async Task MostreProdutos(int paginacao)
        {
            try
            {
                List<CydaTro.Objetos.Produtos.Produto> Lista = ServicoDeProduto.Instancia.GetProdutosToShow("", this.ApenasMeusProdutos, paginacao);
                // An empty page means the end was reached, so paging stops until something resets
                // Paginacao.
                if (Lista.Count.Equals(0))
                {
                    Paginacao = null;
                }
                // The empty-list notice shows only when the first page is empty, not when a later
                // page simply adds nothing.
                this.ShowInfo = (paginacao == 0 && Lista.Count == 0);
                await ShowNaView(Lista);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        private async void ForcaSync()
        {
            try
            {
                if (await UtilDisplayAlert.DisplayAlertYesNo("Esse processo irá recarregar todos os produtos e pode demorar. Tem Certeza que deseja continuar?", "Velnevia", "Sim", "Não"))
                {
                    await UtilProgressao.InvokeShowAsync(async () =>
                    {
                        // Resetting the last known product id to 0 before downloading makes the
                        // server load start from the beginning.
                        ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIdAbsProdutoFromServer(0);
                        ServicoDeAmbiente.ObtenhaServico().AtualizeNovosProdutosByLote();

                        await CydaTro.WebServiceSoap.WebServiceProduto.CarregueProdutosFromServerAsync(TimeSpan.FromSeconds(30));

                        Pesquisou = false;
                        Paginacao = 0;
                        await ItensView.ClearSafeAsync();
                        // After the reload, the list starts over at page 0 of the current filter
                        // with any search cleared.
                        await MostreProdutos(Paginacao.Value);
                    });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                UtilNewRelic.RecordBreadCrumb($"Class ProdutoViewModel.cs | Method Exception :{ex.InnerException} ", null);
                await UtilDisplayAlert.DisplayAlertOk("Não foi possível fazer a sincronização dos produtos. Verifique sua conexão com a internet e tente novamente", false);
                // Clears IsBusy, since the failure may have left it set while the progress display
                // was running.
                this.IsBusy = false;
            }
        }
        private async Task ShowNaView(List<CydaTro.Objetos.Produtos.Produto> P)
        {
            List<CelulaFotoComTagViewModel> ItensIncluidos = new List<CelulaFotoComTagViewModel>();
            foreach (CydaTro.Objetos.Produtos.Produto p in P)
            {
                // A quantity tag is shown only in "my products" mode and only for a positive
                // QuantideComigo; otherwise the cell gets null tags.
                List<TagGenerica> Tags = (p.QuantideComigo > 0 && this.ApenasMeusProdutos) ? new List<TagGenerica> { new TagGenerica { Descricao = $"Quantidade: {p.QuantideComigo}" } } : null;
                CelulaFotoComTagViewModel c = UtilCelula.Instancia.CrieCelulaComFotoETag(p.PathFotoThumbLista, p.Nome.FormataNome(), p.ValorUnitarioFormatado, p, p.UrlImagem, true, Tags, (produto, pathFull, pathThumb) =>
                {
                    // When the cell reports a full-size and thumbnail path for the photo, the
                    // stored paths for that product are updated on a background task, without
                    // blocking the caller.
                    Task.Run(() =>
                    {
                        var item = (CydaTro.Objetos.Produtos.Produto)produto;
                        ServicoDeProduto.Instancia.UpdatePathFoto(item.CodigoApp, pathFull, pathThumb);
                    });
                }, "", "");
                ItensIncluidos.Add(c);
            }
            //insere todos de uma vez para melhorar a performance

            await ItensView.AddRangeAsync(ItensIncluidos);
        }
    }
}
