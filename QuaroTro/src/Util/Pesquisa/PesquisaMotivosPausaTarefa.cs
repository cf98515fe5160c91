/*
 * Runs a generic search page from which the user picks a MotivoPausaTarefa, returning it, or null
 * on back or when setup throws. Pesquise sets the title and placeholder, starts the unfiltered
 * load and waits on AguardeCallBack, whose task is completed by the back or item-selected
 * callback. Text changes go through PesquiseOuLimpe, which either resets the page or loads a
 * filtered list; loads run on a pool thread and apply their results to ItensView on the main
 * thread. ListaEmMemoria, _BuscandoServer and _QtdeTryBuscaServer are shared by these paths within
 * one instance.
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
    public class PesquisaMotivosPausaTarefa
    {
        /// <summary>
        /// True while the not-found task runs; a tap during that time returns at once.
        /// </summary>
        bool _BuscandoServer;
        int _QtdeTryBuscaServer;

        /// <summary>
        /// Each read builds a new instance, so cached cells and download attempts are never carried
        /// between searches.
        /// </summary>
        public static PesquisaMotivosPausaTarefa Instancia
        {
            get
            {
                return new PesquisaMotivosPausaTarefa();
            }
        }

        private PesquisaGenericaView View { get; set; }

        public async Task<MotivoPausaTarefa> Pesquise()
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
                View.ViewModel.Titulo = "Selecione o motivo";
                View.ViewModel.ShowInfo = false;

                MostreMotivosPausa();

                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }

            return null;
        }
        private Task<MotivoPausaTarefa> AguardeCallBack()
        {
            var Result = new TaskCompletionSource<MotivoPausaTarefa>();

            View.ViewModel.ClickVoltar = new Action(() =>
            {
                Result.TrySetResult(null);
            });

            // Selection pops the search page before completing the task; the back callback only
            // sets null and leaves navigation to the view.
            View.ItemSelecionado = new Action<object>((t) =>
            {
                VelneviaNavegacao.Voltar();

                Result.TrySetResult((MotivoPausaTarefa)t);
            });

            return Result.Task;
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
                    // The download is attempted until one returns true; after that every tap
                    // pushes the explanation page, which is done from the main thread because this
                    // code runs under Task.Run.
                    if (_QtdeTryBuscaServer == 0)
                    {
                        Limpe();

                        View.ViewModel.IsRefreshView = true;

                        await Task.Delay(1000);

                        var refresh = await ServicoDeTarefa.ObtenhaServico().DownloadListaMotivosPausaAsync(TimeSpan.FromMinutes(1));

                        // A false result keeps the counter at 0 and calls ShowAlertSemInternet.
                        if (refresh)
                        {
                            _QtdeTryBuscaServer += 1;

                            ListaEmMemoria = null;
                            MostreMotivosPausa();

                            await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca");

                            return;
                        }

                        UtilDisplayAlert.ShowAlertSemInternet();

                        return;
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.MotivosPausaNaoEncontrado));
                    });
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    // Runs on every exit, including the early returns above, so the flag is
                    // cleared and a later tap can start again.
                    View.ViewModel.IsRefreshView = false;

                    _BuscandoServer = false;
                }
            });
        }

        private void PesquiseOuLimpe(String TextoFiltro)
        {
            if(String.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();

                return;
            }

            MostreMotivosPausa(TextoFiltro);
        }

        private void Limpe()
        {
            View.ViewModel.TextoPesquisa = "";
            View.ViewModel.ShowInfo = false;

            MostreMotivosPausa();
        }

        private void MostreMotivosPausa(string TextoFiltro = "")
        {
            View.ViewModel.IsRefreshView = true;

            Task.Run(async () =>
            {
                try
                {
                    // The one-second pause comes before the query, so each load, filtered or not,
                    // shows its result no sooner than about a second after the call.
                    await Task.Delay(1000);

                    var Lista = ObtenhaMotivosPausa(TextoFiltro);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await View.ViewModel.ItensView.ClearSafeAsync();

                        // Example: a filter matching nothing gives Count 0, leaving ItensView
                        // empty and setting ShowInfo so the page shows its info message.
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
        /// <summary>
        /// Holds the unfiltered cells; null means the next empty-filter load rebuilds them, which
        /// is how a successful download forces a refresh.
        /// </summary>
        private List<CelulaGenericaViewModel> ListaEmMemoria;
        private List<CelulaGenericaViewModel> ObtenhaMotivosPausa(String TextoFiltro = "")
        {
            // Only the empty-filter result is cached; typed text goes to
            // ObtenhaMotivosPausaTarefaEscolha each time.
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                if(ListaEmMemoria == null)
                {
                    var lista = ServicoDeTarefa.ObtenhaServico().ObtenhaMotivosPausaTarefaEscolha("");
                    ListaEmMemoria = UtilCelula.Instancia.MotivosPausaTarefaToListCell(lista);
                }

                return ListaEmMemoria;
            }

            var alurnos = ServicoDeTarefa.ObtenhaServico().ObtenhaMotivosPausaTarefaEscolha(TextoFiltro);

            return UtilCelula.Instancia.MotivosPausaTarefaToListCell(alurnos);
        }
    }
}
