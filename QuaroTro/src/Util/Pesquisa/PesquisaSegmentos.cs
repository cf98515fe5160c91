/*
 * Presents a generic search page for choosing a Segmento and returns it, or null when the user
 * backs out or setup throws. Pesquise wires the page callbacks, triggers an initial unfiltered
 * load and awaits AguardeCallBack, which resolves on back or item selection. Each load sleeps a
 * second on a pool thread, asks ServicoDeCliente for segments, and refreshes ItensView on the main
 * thread. The not-found button fetches segments from the server until one fetch succeeds, then
 * switches to an explanation page.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos;
using CydaTro.Servicos;
using static Enumeradores;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Util.Pesquisa
{
    public class PesquisaSegmentos
    {
        /// <summary>
        /// Stops a second not-found run from starting while one is still in flight.
        /// </summary>
        bool _BuscandoServer;
        int _QtdeTryBuscaServer;
        /// <summary>
        /// A fresh instance per read, so each search has its own cache and retry state.
        /// </summary>
        public static PesquisaSegmentos Instancia
        {
            get
            {
                return new PesquisaSegmentos();
            }
        }
        private PesquisaGenericaView View { get; set; }

        public async Task<Segmento> Pesquise()
        {
            try
            {
                View = VelneviaNavegacao.ObtenhaView<PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao(View);
                View.ViewModel.PesquiseOuLimpe = new Action<string>((s) =>
                {
                    PesquiseOuLimpe(s);
                });
                View.ViewModel.ClickNaoEncontrou = new Action(() =>
                {
                    ClickNaoEncontrou();
                });

                View.ViewModel.PlaceHolderPesquisa = "Descrição";
                View.ViewModel.Titulo = "Segmentos";
                View.ViewModel.ShowInfo = false;

                MostreSegmentos();

                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }

            return null;
        }
        private Task<Segmento> AguardeCallBack()
        {
            var Result = new TaskCompletionSource<Segmento>();

            View.ViewModel.ClickVoltar = new Action(() =>
            {
                Result.TrySetResult(null);
            });

            // The object from the view is cast to Segmento after the page is popped; whichever of
            // this and ClickVoltar fires first decides the result.
            View.ItemSelecionado = new Action<object>((t) =>
            {
                VelneviaNavegacao.Voltar();

                Result.TrySetResult((Segmento)t);
            });

            return Result.Task;
        }

        private void PesquiseOuLimpe(String TextoFiltro)
        {
            // An empty box resets the page and reuses the cached list; any other text becomes a
            // new filtered load.
            if(String.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();

                return;
            }

            MostreSegmentos(TextoFiltro);
        }

        private void Limpe()
        {
            View.ViewModel.TextoPesquisa = "";
            View.ViewModel.ShowInfo = false;

            MostreSegmentos();
        }
        private void ClickNaoEncontrou()
        {
            if (_BuscandoServer)
                return;

            _BuscandoServer = true;

            Task.Run(async () =>
            {
                try
                {
                    // Example: the first tap downloads; success sets the counter to 1 and reloads,
                    // failure calls ShowAlertSemInternet and leaves 0 for another try; with the
                    // counter at 1 a tap pushes ExplicacaoPage.
                    if (_QtdeTryBuscaServer == 0)
                    {
                        Limpe();

                        View.ViewModel.IsRefreshView = true;

                        await Task.Delay(1000);

                        var refresh = await ServicoDeCliente.ObtenhaServico().DownloadSegmentosFromServer();

                        if (refresh)
                        {
                            _QtdeTryBuscaServer += 1;

                            // Forces ObtenhaSegmentos to rebuild the full list from the downloaded
                            // data on the next empty-filter load.
                            ListaEmMemoria = null;
                            MostreSegmentos();

                            await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca");

                            return;
                        }

                        UtilDisplayAlert.ShowAlertSemInternet();

                        return;
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.SegmentoNaoEncontrado));
                    });
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    // Executed on each exit path, including the early returns, so the indicator
                    // and the guard flag are reset.
                    View.ViewModel.IsRefreshView = false;

                    _BuscandoServer = false;
                }
            });
        }

        private void MostreSegmentos(string TextoFiltro = "")
        {
            View.ViewModel.IsRefreshView = true;

            Task.Run(async () =>
            {
                try
                {
                    // The delay comes before the query, so results appear about a second after
                    // each load request.
                    await Task.Delay(1000);

                    var Lista = ObtenhaSegmentos(TextoFiltro);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await View.ViewModel.ItensView.ClearSafeAsync();

                        // Example: an empty list leaves ItensView cleared and sets ShowInfo to
                        // true; a non-empty one adds the cells and hides it.
                        if (Lista.Count > 0)
                        {
                            View.ViewModel.ItensView.AddRangeSafe(Lista);
                            View.ViewModel.ShowInfo = false;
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

        /// <summary>
        /// Unfiltered cells, built on the first empty-filter load and reused until a successful
        /// download resets them to null.
        /// </summary>
        private List<CelulaGenericaViewModel> ListaEmMemoria;
        private List<CelulaGenericaViewModel> ObtenhaSegmentos(String TextoFiltro = "")
        {
            // Only the empty-filter list is cached; filtered text goes to ObtenhaSegmentos each
            // time.
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                if(ListaEmMemoria == null)
                {
                    var lista = ServicoDeCliente.ObtenhaServico().ObtenhaSegmentos("");
                    ListaEmMemoria = UtilCelula.Instancia.SegmentoToListCell(lista);
                }

                return ListaEmMemoria;
            }
            var segmentos = ServicoDeCliente.ObtenhaServico().ObtenhaSegmentos(TextoFiltro);

            return UtilCelula.Instancia.SegmentoToListCell(segmentos);
        }
    }
}
