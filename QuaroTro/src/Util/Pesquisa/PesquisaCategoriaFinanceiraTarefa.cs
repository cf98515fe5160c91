/*
 * Lets the user pick a financial task category from a pushed search screen and returns it, or null
 * on back or on a setup error. Pesquise configures the generic search view and awaits a
 * TaskCompletionSource that AguardeCallBack completes from the view's back or selection handler.
 * The unfiltered cell list is kept in ListaEmMemoria, while filtered lists are fetched from
 * ServicoDeTarefa on each search. "Not found" downloads the categories once with a one-minute
 * limit, clears the cache and reloads; later presses open an explanation page. Each
 * Instancia.Pesquise() call works on a fresh object, so the cache and counters start empty for
 * every search.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;

namespace QuaroTro.Util.Pesquisa
{
    public class PesquisaCategoriaFinanceiraTarefa
    {

        /// <summary>
        /// Not a singleton: every read builds a new object.
        /// </summary>
        public static PesquisaCategoriaFinanceiraTarefa Instancia
        {
            get
            {
                return new PesquisaCategoriaFinanceiraTarefa();
            }
        }
        /// <summary>
        /// Set by Pesquise. All other methods assume it is non-null.
        /// </summary>
        PesquisaGenericaView View { get; set; }
        /// <summary>
        /// Unfiltered cells. It stays null until first needed and becomes null again after a
        /// successful download.
        /// </summary>
        private List<CelulaGenericaViewModel> ListaEmMemoria { get; set; }
        /// <summary>
        /// True while a "not found" download is running. Extra presses during that time do nothing.
        /// </summary>
        bool _BuscandoServer { get; set; }
        /// <summary>
        /// Counts successful downloads on this instance. A non-zero value switches "not found" to
        /// the explanation page.
        /// </summary>
        int _QtdeTryBuscaServer { get; set; }

        public async Task<CategoriaFinanceiraTarefa> Pesquise()
        {
            try
            {
                View = VelneviaNavegacao.ObtenhaView<Telas.ViewModels.Pesquisa.PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao(View, true);
                View.ViewModel.PesquiseOuLimpe = (s) => PesquiseOuLimpe(s);
                View.ViewModel.ClickNaoEncontrou = () => ClickNaoEncontrou();
                View.ViewModel.PlaceHolderPesquisa = "Descrição";
                View.ViewModel.Titulo = "Selecione a categoria";
                View.ViewModel.ShowInfo = false;
                // The first unfiltered load starts in the background. Pesquise does not wait for
                // it before installing the result handlers.
                MostreCategoriasFinanceiro();

                return await AguardeCallBack();

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
                return null;
            }
        }

        private Task<CategoriaFinanceiraTarefa> AguardeCallBack()
        {
            // Whichever of back or selection comes first wins, because TrySetResult ignores later
            // calls.
            var Result = new TaskCompletionSource<CategoriaFinanceiraTarefa>();

            View.ViewModel.ClickVoltar = async () =>
            {
                Result.TrySetResult(null);
            };

            View.ItemSelecionado = (t) =>
            {
                // Navigation back is requested first. Then the tapped item is cast to
                // CategoriaFinanceiraTarefa and returned.
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((CategoriaFinanceiraTarefa)t);
            };

            return Result.Task;

        }





        private void ClickNaoEncontrou()
        {

            if (!_BuscandoServer)
            {
                _BuscandoServer = true;
                Task.Run(async () =>
                {
                    try
                    {
                        // Only the first press downloads. A failed download leaves the counter at
                        // 0, so the next press tries again.
                        if (_QtdeTryBuscaServer == 0)
                        {


                            Limpe();
                            View.ViewModel.IsRefreshView = true;
                            await Task.Delay(1000);
                            // Downloads through ServicoDeTarefa with a one-minute timeout. A true
                            // result is treated as success.
                            var resp = await ServicoDeTarefa.ObtenhaServico().DownloadCategoriasFinanceirasManualAsync(TimeSpan.FromMinutes(1));
                            if (resp)
                            {
                                _QtdeTryBuscaServer++;
                                // Dropping the cache makes the reload below read the downloaded
                                // categories.
                                ListaEmMemoria = null;
                                MostreCategoriasFinanceiro();
                                await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca", false);
                            }
                            else
                            {
                                // A false result is reported to the user as missing internet.
                                UtilDisplayAlert.ShowAlertSemInternet();

                            }

                        }
                        else
                        {
                            // This runs on a pool thread, so the page push is marshalled to the
                            // main thread.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.NaoEncontrouCategoriaFinanceira));

                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                    }
                    finally
                    {
                        // Always runs, stopping the spinner and allowing another press.
                        View.ViewModel.IsRefreshView = false;
                        _BuscandoServer = false;
                    }

                });
            }
        }



        private void PesquiseOuLimpe(string TextoFiltro)
        {

            // Empty or null text resets the screen to the cached full list.
            if (String.IsNullOrEmpty(TextoFiltro))
                Limpe();
            else
                MostreCategoriasFinanceiro(TextoFiltro);

        }

        private void Limpe()
        {
            // Clears the box and hides the empty-result message before showing all categories.
            View.ViewModel.TextoPesquisa = "";
            View.ViewModel.ShowInfo = false;
            MostreCategoriasFinanceiro();
        }



        private void MostreCategoriasFinanceiro(string TextoFiltro = "")
        {


            // Turns the spinner on. The finally clears it as soon as the main-thread update is
            // queued.
            View.ViewModel.IsRefreshView = true;
            Task.Run(async () =>
                {
                    try
                    {
                        // A one-second pause comes before every query, so the results of each
                        // search or reset appear no sooner than that.
                        await Task.Delay(1000);
                        var Lista = ObtenhaCategoriasFinanceiro(TextoFiltro);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await View.ViewModel.ItensView.ClearSafeAsync();

                            // With no matches, the list stays cleared and the info message is
                            // shown.
                            if (Lista.Count > 0)
                            {
                                View.ViewModel.ShowInfo = false;
                                View.ViewModel.ItensView.AddRangeSafe(Lista, false);

                            }
                            else
                            {

                                View.ViewModel.ShowInfo = true;
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                    }
                    finally
                    {
                        View.ViewModel.IsRefreshView = false;
                    }
                });



        }


        private List<CelulaGenericaViewModel> ObtenhaCategoriasFinanceiro(string TextoFiltro = "")
        {
            // Filtered requests bypass the cache and always query the service.
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                // The cache is cleared after a successful download, so the downloaded data
                // appears in the unfiltered list.
                if (this.ListaEmMemoria == null)
                {
                    var Lista = ServicoDeTarefa.ObtenhaServico().ObtenhaCategoriasFinanceirasTarefaEscolha("");
                    this.ListaEmMemoria = UtilCelula.Instancia.CategoriasFinanceiraTarefaToListCell(Lista);
                }
                return ListaEmMemoria;
            }
            else
            {
                // The filter text goes to the service, which does the matching.
                var Lista = ServicoDeTarefa.ObtenhaServico().ObtenhaCategoriasFinanceirasTarefaEscolha(TextoFiltro);
                return UtilCelula.Instancia.CategoriasFinanceiraTarefaToListCell(Lista);
            }
        }



    }
}
