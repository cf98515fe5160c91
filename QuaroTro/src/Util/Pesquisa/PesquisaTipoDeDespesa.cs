/*
 * Opens a search page for expense types and returns the type the user taps, or null if the user
 * goes back. Pesquise pushes the generic search view, hands its search, "not found", back and
 * selection callbacks to this instance, and awaits a TaskCompletionSource completed by the first
 * of back or selection. Listings run on a background task after a one-second pause and replace the
 * view's items on the main thread. Unfiltered results come from a per-instance cache, and filtered
 * results come from a fresh service query each time. The "not found" action tries one server
 * reload with a 30-second timeout and, once that succeeds, opens an explanation page.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;
using System.Threading.Tasks;
using CydaTro;

namespace QuaroTro.Util.Pesquisa
{
    /// <summary>
    /// Esta classe realiza a pesquisa de um tipo de despesa
    /// </summary>
    public class PesquisaTipoDeDespesa
    {
        /// <summary>
        /// Retorna uma nova instância desta classe
        /// </summary>
        public static PesquisaTipoDeDespesa Instancia { get => new PesquisaTipoDeDespesa(); }

        #region Propriedades

        /// <summary>
        /// Set by Pesquise before anything else runs. All other methods dereference it.
        /// </summary>
        private PesquisaGenericaView View
        {
            get;
            set;
        }

        /// <summary>
        /// Busy flag that keeps a second "not found" tap from starting another reload while one is
        /// running.
        /// </summary>
        private bool _BuscandoServer = false;
        /// <summary>
        /// Number of successful reloads. While it is 0, the "not found" action goes to the server.
        /// After the first success it is 1, and the action opens the explanation page.
        /// </summary>
        private int _QtdeTryBuscaServer = 0;
        /// <summary>
        /// Unfiltered list cached on first use; later unfiltered displays reuse it without asking
        /// the service again, until a server reload.
        /// </summary>
        private List<CelulaGenericaViewModel> ListaEmMemoria = null;
        #endregion

        #region Métodos

        /// <summary>
        /// Realiza a consulta e retona o objeto TipoDespesa selecionado. Null se o usuário voltar sem clicar em um TipoDespesa
        /// </summary>
        public async Task<TipoDespesa> Pesquise()
        {
            try
            {
                // The view must be pushed before its view model is configured, and configured
                // before the first listing reads from it.
                View = VelneviaNavegacao.ObtenhaView<PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao(View);

                View.ViewModel.PesquiseOuLimpe = PesquiseOuLimpe;
                View.ViewModel.ClickNaoEncontrou = ClickNaoEncontrou;
                View.ViewModel.PlaceHolderPesquisa = "Descrição";
                View.ViewModel.Titulo = "Tipos de despesa";
                View.ViewModel.ShowInfo = false;
                // Starts the background listing and returns immediately; the handlers are wired in
                // AguardeCallBack before the list appears about a second later.
                MostreTiposDeDespesa();

                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                // Covers only opening and configuring the page. The background tasks catch and
                // show their own errors.
                UtilEx.MostreExTela(ex);
                return null;
            }

        }

        /// <summary>
        /// Aguarda o callback.
        /// </summary>
        private Task<TipoDespesa> AguardeCallBack()
        {
            // Completed at most once. TrySetResult ignores whichever of back or selection comes
            // second.
            var Result = new TaskCompletionSource<TipoDespesa>();

            View.ViewModel.ClickVoltar = () => Result.TrySetResult(null);

            View.ItemSelecionado = (t) =>
            {
                // Back navigation is requested before the caller is released. The item must be a
                // TipoDespesa, because it is cast directly.
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((TipoDespesa)t);
            };

            return Result.Task;
        }

        /// <summary>
        /// Se for Null ou empty limpe a pesquisa, caso contrário, tente pesquisar o texto digitado.
        /// </summary>
        private void PesquiseOuLimpe(string TextoFiltro)
        {
            // Whitespace is not treated as empty here and goes to the filtered query.
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();
                return;
            }

            MostreTiposDeDespesa(TextoFiltro);
        }

        /// <summary>
        /// Limpa pesquisa e traz todos os TipoDespesas
        /// </summary>
        private void Limpe()
        {
            // Clearing the text matters when this is called from the reload path, so the box
            // matches the full list shown.
            View.ViewModel.TextoPesquisa = "";
            View.ViewModel.ShowInfo = false;
            MostreTiposDeDespesa();
        }

        /// <summary>
        /// Handles the "not found" action. The first successful attempt reloads types from the
        /// server and refreshes the list. After that, it opens the explanation page for a missing
        /// expense type.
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

                            // The service gets a 30-second timeout. A false result leaves the
                            // counter at 0, so a later tap retries the server.
                            if (await ServicoDeDespesa.Instancia.CarregueTiposDeDespesaBySearchAsync(TimeSpan.FromSeconds(30)))
                            {
                                _QtdeTryBuscaServer++;
                                // Clearing the cache forces the next unfiltered display to read
                                // the reloaded types.
                                ListaEmMemoria = null;
                                MostreTiposDeDespesa();

                                await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca");
                            }
                            else
                            {
                                UtilDisplayAlert.ShowAlertSemInternet();
                            }
                            // The finally block runs even on this return, resetting the spinner
                            // and the busy flag.
                            return;
                        }

                        // Posted to the main thread because this lambda runs on a pool thread.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.TipoDepesaNaoEncontrado));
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
        /// Insere os TipoDespesa na tela
        /// </summary>
        private void MostreTiposDeDespesa(string TextoFiltro = "")
        {
            // The finally below clears the spinner once the update is posted to the main thread,
            // before the update itself completes.
            View.ViewModel.IsRefreshView = true;
            _ = Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);

                    var Lista = ObtenhaTiposDeDespesa(TextoFiltro);
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await View.ViewModel.ItensView.ClearSafeAsync();
                        if (Lista.Count > 0)
                        {
                            View.ViewModel.ShowInfo = false;
                            // An empty result, for example a filter with no match, leaves the list
                            // cleared and turns on ShowInfo in the else branch.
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
        /// An empty filter serves the cache, building it from the unfiltered service query on first
        /// use. A non-empty filter queries the service on every call and never touches the cache.
        /// </summary>
        private List<CelulaGenericaViewModel> ObtenhaTiposDeDespesa(string TextoFiltro = "")
        {
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                if (ListaEmMemoria == null)
                {
                    var Lista1 = ServicoDeDespesa.Instancia.ObtenhaTiposDeDespesa();
                    ListaEmMemoria = UtilCelula.Instancia.TiposDeDespesaToListCell(Lista1);
                }

                // The cached instance itself is returned, so each unfiltered display adds the same
                // cell objects.
                return ListaEmMemoria;
            }

            var Lista = ServicoDeDespesa.Instancia.ObtenhaTiposDeDespesa(TextoFiltro);
            return UtilCelula.Instancia.TiposDeDespesaToListCell(Lista);
        }
        #endregion
    }
}
