/*
 * Opens a search page for task types and returns the type the user taps, or null if the user goes
 * back. Pesquise pushes the generic search view, connects its search, "not found", back and
 * selection callbacks to this instance, and awaits a TaskCompletionSource that the first back or
 * selection completes. Each listing waits one second on a background task, reads either the cached
 * unfiltered list or a fresh filtered query, and updates the items on the main thread. The "not
 * found" action downloads the task types from the server until one download succeeds, then opens
 * an explanation page on later taps.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CydaTro;

namespace QuaroTro.Util.Pesquisa
{
    /// <summary>
    /// Esta classe realiza a pesquisa de um tipo de tarefa
    /// </summary>
    public class PesquisaTipoDeTarefa
    {
        /// <summary>
        /// Retorna uma nova instância desta classe
        /// </summary>
        public static PesquisaTipoDeTarefa Instancia { get => new PesquisaTipoDeTarefa(); }

        #region Propriedades
        /// <summary>
        /// True while a server download is in progress, so further "not found" taps are ignored
        /// until the finally block resets it.
        /// </summary>
        private bool _BuscandoServer = false;
        /// <summary>
        /// Stays 0 until a download succeeds. At 0 the "not found" action downloads; at 1 it shows
        /// the explanation page.
        /// </summary>
        private int _QtdeTryBuscaServer = 0;
        /// <summary>
        /// Assigned first in Pesquise. All other methods use it, so they depend on Pesquise having
        /// run.
        /// </summary>
        private PesquisaGenericaView View { get; set; }
        /// <summary>
        /// Unfiltered list cached on first use; later unfiltered displays reuse it without asking
        /// the service again, until a successful server reload clears it.
        /// </summary>
        private List<CelulaGenericaViewModel> ListaEmMemoria = null;
        #endregion

        #region Métodos

        /// <summary>
        /// Realiza a consulta e retona o objeto TipoTarefa selecionado. Null se o usuário voltar sem clicar em um TipoTarefa
        /// </summary>
        public async Task<TipoTarefa> Pesquise()
        {
            try
            {
                // Pushing before configuring means the view model is set up on a page that is
                // already shown.
                View = VelneviaNavegacao.ObtenhaView<PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao(View);

                View.ViewModel.PesquiseOuLimpe = PesquiseOuLimpe;
                View.ViewModel.ClickNaoEncontrou = ClickNaoEncontrou;
                View.ViewModel.PlaceHolderPesquisa = "Descrição";
                View.ViewModel.Titulo = "Tipos de tarefa";
                View.ViewModel.ShowInfo = false;
                // Non-blocking. The back and selection handlers are attached right after, ahead of
                // the list appearing about a second later.
                MostreTiposDeTarefa();

                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                // Errors from the background listing and download tasks are caught inside those
                // tasks, not here.
                UtilEx.MostreExTela(ex);
                return null;
            }

        }

        /// <summary>
        /// Aguarda o callback.
        /// </summary>
        private Task<TipoTarefa> AguardeCallBack()
        {
            // TrySetResult keeps the first back or selection and drops any later one.
            var Result = new TaskCompletionSource<TipoTarefa>();

            View.ViewModel.ClickVoltar = () => Result.TrySetResult(null);

            View.ItemSelecionado = (t) =>
            {
                // Back navigation is requested first, then the caller is released. The item must
                // be a TipoTarefa, because it is cast directly.
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((TipoTarefa)t);
            };

            return Result.Task;
        }

        /// <summary>
        /// Se for Null ou empty limpe a pesquisa, caso contrário, tente pesquisar o texto digitado.
        /// </summary>
        private void PesquiseOuLimpe(string TextoFiltro)
        {
            // Only null or "" restore the full list. Any other text, including spaces, is queried.
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();
                return;
            }

            MostreTiposDeTarefa(TextoFiltro);
        }

        /// <summary>
        /// Limpa pesquisa e traz todos os TipoTarefas
        /// </summary>
        private void Limpe()
        {
            // Resetting the field keeps the search box consistent when the reload path clears the
            // search.
            View.ViewModel.TextoPesquisa = "";
            View.ViewModel.ShowInfo = false;
            MostreTiposDeTarefa();
        }
        /// <summary>
        /// Insere os TipoTarefa na tela
        /// </summary>
        private void MostreTiposDeTarefa(string TextoFiltro = "")
        {
            // The spinner is cleared in the finally once the update has been posted to the main
            // thread, not when the update has finished.
            View.ViewModel.IsRefreshView = true;
            _ = Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);

                    var Lista = ObtenhaTiposDeTarefa(TextoFiltro);
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await View.ViewModel.ItensView.ClearSafeAsync();
                        // Example: a filter matching no type gives Count 0, so the list is left
                        // empty and ShowInfo is turned on.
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
        /// Handles the "not found" action: a server download with a one-minute timeout while no
        /// download has succeeded, and the explanation page for a missing task type afterwards.
        /// </summary>
        private void ClickNaoEncontrou()
        {
            if (!_BuscandoServer)
            {
                _BuscandoServer = true;
                _ = Task.Run(async () =>
                {
                    try
                    {
                        if (_QtdeTryBuscaServer == 0)
                        {
                            Limpe();
                            View.ViewModel.IsRefreshView = true;
                            await Task.Delay(1000);

                            if (await ServicoDeTarefa.ObtenhaServico().DownloadListaTiposTarefaFromServer(TimeSpan.FromMinutes(1)))
                            {
                                _QtdeTryBuscaServer++;
                                // Invalidates the cache so that the next unfiltered listing reads
                                // the downloaded types.
                                ListaEmMemoria = null;
                                MostreTiposDeTarefa();

                                await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca");
                            }
                            else
                            {
                                // The counter is not incremented here, so tapping again retries
                                // the download.
                                UtilDisplayAlert.ShowAlertSemInternet();
                            }
                            // The finally block still runs after this return.
                            return;
                        }

                        // Posted to the main thread because the surrounding lambda runs on a pool
                        // thread.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.TipoTarefaNaoEncontrado));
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
                    }
                });
            }
        }


        /// <summary>
        /// An empty filter returns the cache, built on first use from the service called with an
        /// empty string. A non-empty filter calls the service every time and leaves the cache
        /// alone.
        /// </summary>
        private List<CelulaGenericaViewModel> ObtenhaTiposDeTarefa(string TextoFiltro = "")
        {
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                if (ListaEmMemoria == null)
                {
                    var Lista1 = ServicoDeTarefa.ObtenhaServico().ObtenhaTiposDeTarefaEscolha("");
                    ListaEmMemoria = UtilCelula.Instancia.TiposDeTarefaToListCell(Lista1);
                }

                // Returns the cached instance itself, so repeated unfiltered listings add the same
                // cell objects.
                return ListaEmMemoria;
            }

            var Lista = ServicoDeTarefa.ObtenhaServico().ObtenhaTiposDeTarefaEscolha(TextoFiltro);
            return UtilCelula.Instancia.TiposDeTarefaToListCell(Lista);
        }
        #endregion
    }
}
