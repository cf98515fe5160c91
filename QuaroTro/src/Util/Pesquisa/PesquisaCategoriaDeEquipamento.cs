/*
 * Opens a pushed search screen listing equipment categories and returns the one the user taps, or
 * null when the user goes back or setup throws. Pesquise pushes the generic search view, wires its
 * filter and "not found" callbacks, starts the first load, and then awaits a TaskCompletionSource
 * that AguardeCallBack completes from the view's back or selection handler. Every list refresh
 * runs off the UI thread after a one-second pause and posts the rebuilt cells to the main thread.
 * Instancia hands out one shared object, so View and the server-retry counter carry over from one
 * search to the next.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;



namespace QuaroTro.Util.Pesquisa
{
    public class PesquisaCategoriaDeEquipamento
    {


        /// <summary>
        /// Backing store for the shared instance, which the getter creates on first access without
        /// locking.
        /// </summary>
        private static PesquisaCategoriaDeEquipamento _Instancia { get; set; }
        public static PesquisaCategoriaDeEquipamento Instancia
        {
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new PesquisaCategoriaDeEquipamento();

                }
                return _Instancia;
            }
        }

        /// <summary>
        /// The search view from the latest Pesquise call. Every other method reads it, so Pesquise
        /// must run first.
        /// </summary>
        PesquisaGenericaView View { get; set; }
        /// <summary>
        /// Guards ClickNaoEncontrou so that a second press is ignored while a download is running.
        /// </summary>
        bool _buscandoServer { get; set; }
        /// <summary>
        /// Counts successful server downloads. Once it is non-zero, "not found" shows the
        /// explanation page instead of downloading again. It lives on the shared instance, so it is
        /// not reset between searches.
        /// </summary>
        int _qtdeTryBuscaServer { get; set; }


        public async Task<EquipamentoCategoria> Pesquise()
        {
            try
            {
                // The callbacks are assigned after the view is obtained. The back and selection
                // handlers are attached only when AguardeCallBack runs below, after the first load
                // has started.
                View = VelneviaNavegacao.ObtenhaView<Telas.ViewModels.Pesquisa.PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao(View, true);
                View.ViewModel.PesquiseOuLimpe = (s) => PesquiseOuLimpe(s);
                View.ViewModel.ClickNaoEncontrou = () => ClickNaoEncontrou();
                View.ViewModel.PlaceHolderPesquisa = "Descrição";
                View.ViewModel.Titulo = "Categorias";
                View.ViewModel.ShowInfo = false;
                MostreCategorias();

                return await AguardeCallBack();

            }
            catch (Exception ex)
            {
                // An error while opening the screen is shown to the user and returned as no
                // selection.
                UtilEx.MostreExTela(ex);
                return null;
            }
        }

        private Task<EquipamentoCategoria> AguardeCallBack()
        {
            // TrySetResult keeps only the first completion, so a back press after a selection, or
            // the reverse, cannot change the result.
            var Result = new TaskCompletionSource<EquipamentoCategoria>();

            View.ViewModel.ClickVoltar = async () =>
            {
                Result.TrySetResult(null);
            };

            View.ItemSelecionado = (t) =>
            {
                // Navigation back is requested first. Then the tapped item is cast to
                // EquipamentoCategoria and returned.
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((EquipamentoCategoria)t);
            };

            return Result.Task;

        }

        private void PesquiseOuLimpe(string TextoFiltro)
        {

            // Null and empty text both reset the screen to the full list. Any other text reloads
            // it filtered.
            if (String.IsNullOrEmpty(TextoFiltro))
                Limpe();
            else
                MostreCategorias(TextoFiltro);

        }

        private void Limpe()
        {
            // Clears the search box and hides the empty-result message before reloading every
            // category.
            View.ViewModel.TextoPesquisa = String.Empty;
            View.ViewModel.ShowInfo = false;
            MostreCategorias();
        }


        private void ClickNaoEncontrou()
        {

            if (!_buscandoServer)
            {
                _buscandoServer = true;
                Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        // On the first press it clears the filter, downloads the categories and
                        // reloads. A failed download leaves the counter at 0, so the next press
                        // retries.
                        if (_qtdeTryBuscaServer == 0)
                        {

                            Limpe();
                            View.ViewModel.IsRefreshView = true;
                            await Task.Delay(1000);
                            var respServiceCategoria = await ServicoDeEquipamento.Instancia.CarregueCategoriasFromServerAsync();
                            if (respServiceCategoria)
                            {
                                _qtdeTryBuscaServer++;
                                MostreCategorias();
                                await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca", false);
                            }
                            else
                            {
                                UtilDisplayAlert.ShowAlertSemInternet();

                            }
                        }
                        else
                        {                            
                            // This code runs on a pool thread, so the explanation page is pushed
                            // on the main thread.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.CategoriaEquipamentoNaoEncontrado));

                            });

                        }
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                    }
                    finally
                    {
                        // Runs whether the download succeeded, failed or threw, and reopens the
                        // button for the next press.
                        View.ViewModel.IsRefreshView = false;
                        _buscandoServer = false;
                    }

                });
            }
        }

        private void MostreCategorias(string TextoFiltro = "")
        {

            // Turns the spinner on. The finally below turns it off once the update is queued on
            // the main thread, which can happen before the list is actually rebuilt.
            View.ViewModel.IsRefreshView = true;
            Task.Run(async () =>
                {
                    try
                    {
                        await Task.Delay(1000);
                        var Lista = ObtenhaCategorias(TextoFiltro);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await View.ViewModel.ItensView.ClearSafeAsync();

                            // On an empty result the list stays cleared and the info message is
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


        private System.Collections.Generic.List<CelulaGenericaViewModel> ObtenhaCategorias(string TextoFiltro = "")
        {
            // Nothing is cached here. Every call, filtered or not, goes to ServicoDeEquipamento
            // with the filter text and converts the result to cells.
            var Lista = ServicoDeEquipamento.Instancia.ObtenhaCategorias(TextoFiltro);
            return UtilCelula.Instancia.ListaCategoriasEquipamentoToCell(Lista);
        }


    }
}
