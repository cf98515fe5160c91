/*
 * Shows a generic search page for choosing a GrupoDeCliente and returns the chosen group, or null
 * when the user goes back or setup throws. Pesquise pushes the page, wires the view model
 * callbacks to the private methods, starts the first load and then awaits a task that only the
 * back and selection callbacks complete. Each load waits one second on a background task, then
 * refills ItensView on the main thread. The not-found button downloads groups from the server
 * until one download succeeds, and after that opens an explanation page instead.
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
    public class PesquisaGrupoDeClientes
    {
        bool _BuscandoServer;
        /// <summary>
        /// Only moves from 0 to 1, after a successful download; a failed download leaves it at 0 so
        /// the next tap tries again.
        /// </summary>
        int _QtdeTryBuscaServer;
        /// <summary>
        /// Returns a new object on every read, so View, the cache and both not-found fields start
        /// fresh for each search.
        /// </summary>
        public static PesquisaGrupoDeClientes Instancia
        {
            get
            {
                return new PesquisaGrupoDeClientes();
            }
        }
        private PesquisaGenericaView View { get; set; }

        public async Task<GrupoDeCliente> Pesquise()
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
                View.ViewModel.Titulo = "Grupos de cliente";
                View.ViewModel.ShowInfo = false;

                MostreGruposDeCliente();

                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }

            return null;
        }
        /// <summary>
        /// Only the first TrySetResult counts: whichever of back (null) or selection fires first
        /// decides the result, and later calls are ignored.
        /// </summary>
        private Task<GrupoDeCliente> AguardeCallBack()
        {
            var Result = new TaskCompletionSource<GrupoDeCliente>();

            View.ViewModel.ClickVoltar = new Action(() =>
            {
                Result.TrySetResult(null);
            });

            View.ItemSelecionado = new Action<object>((t) =>
            {
                VelneviaNavegacao.Voltar();
                Result.TrySetResult((GrupoDeCliente)t);
            });

            return Result.Task;
        }

        private void PesquiseOuLimpe(String TextoFiltro)
        {
            // Null or empty text means the box was cleared, so the screen is reset and the cached
            // full list is shown rather than a query with an empty filter.
            if(String.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();

                return;
            }
            MostreGruposDeCliente(TextoFiltro);
        }

        private void Limpe()
        {
            View.ViewModel.TextoPesquisa = "";
            View.ViewModel.ShowInfo = false;

            MostreGruposDeCliente();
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
                    // Example: the first tap, with the counter at 0, downloads; a true result sets
                    // the counter to 1 so the next tap opens ExplicacaoPage, while false calls
                    // ShowAlertSemInternet and keeps 0.
                    if (_QtdeTryBuscaServer == 0)
                    {
                        Limpe();

                        View.ViewModel.IsRefreshView = true;

                        await Task.Delay(1000);

                        var refresh = await ServicoDeCliente.ObtenhaServico().DownloadGruposDeCliente();

                        if (refresh)
                        {
                            _QtdeTryBuscaServer += 1;

                            // Clearing the cache makes the reload below rebuild the unfiltered
                            // list from the newly downloaded data.
                            ListaEmMemoria = null;
                            MostreGruposDeCliente();

                            await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca");

                            return;
                        }

                        UtilDisplayAlert.ShowAlertSemInternet();

                        return;
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.GrupoDeClienteNaoEncontrado));
                    });
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    View.ViewModel.IsRefreshView = false;

                    _BuscandoServer = false;

                    await Task.Delay(1000);
                }
            });
        }

        private void MostreGruposDeCliente(string TextoFiltro = "")
        {
            // Set on the calling thread so the indicator shows at once; the task's finally block
            // clears it.
            View.ViewModel.IsRefreshView = true;

            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);

                    var Lista = ObtenhaGruposDeCliente(TextoFiltro);

                    // ItensView is changed only on the main thread; an empty result shows the info
                    // message instead of items.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await View.ViewModel.ItensView.ClearSafeAsync();

                        if (Lista.Count > 0)
                        {
                            View.ViewModel.ShowInfo = false;
                            View.ViewModel.ItensView.AddRangeSafe(Lista);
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
        private List<CelulaGenericaViewModel> ListaEmMemoria;
        private List<CelulaGenericaViewModel> ObtenhaGruposDeCliente(String TextoFiltro = "")
        {
            // An empty filter returns the list built once with an empty query; any other text
            // queries the service again and is never cached.
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                if(ListaEmMemoria == null)
                {
                    var lista = ServicoDeCliente.ObtenhaServico().ObtenhaGruposDeClienteEscolha("");
                    ListaEmMemoria = UtilCelula.Instancia.GrupoDeClienteToListCell(lista);
                }

                return ListaEmMemoria;
            }

            var grupos = ServicoDeCliente.ObtenhaServico().ObtenhaGruposDeClienteEscolha(TextoFiltro);

            return UtilCelula.Instancia.GrupoDeClienteToListCell(grupos);
        }
    }
}
