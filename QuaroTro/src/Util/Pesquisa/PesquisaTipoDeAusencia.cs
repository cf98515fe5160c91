/*
 * Opens a search page for absence reasons and returns the reason the user taps, or null if the
 * user goes back. Pesquise pushes a generic search view, hands its callbacks to this object,
 * starts the first listing and then awaits a TaskCompletionSource that only the view's back or
 * selection callbacks complete. Typing goes through PesquiseOuLimpe, which shows either the cached
 * full list or a filtered service query. Each listing runs on a background task after a one-second
 * pause and is applied on the main thread. The "not found" action reloads the types from the
 * server once per instance; after a successful reload it opens an explanation page instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;

namespace QuaroTro.Util.Pesquisa
{
    /// <summary>
    /// Esta classe realiza a pesquisa de um tipo de ausência
    /// </summary>
    public class PesquisaTipoDeAusencia
    {
        /// <summary>
        /// Retorna uma nova instância desta classe
        /// </summary>
        public static PesquisaTipoDeAusencia Instancia { get => new PesquisaTipoDeAusencia(); }

        #region Propriedades
        /// <summary>
        /// Assigned at the start of Pesquise. Every other method dereferences it, so none of them
        /// may run before Pesquise has set it.
        /// </summary>
        private PesquisaGenericaView View
        {
            get;
            set;
        }
        /// <summary>
        /// True while a "not found" server reload is running, so taps made during the reload are
        /// ignored.
        /// </summary>
        private bool _BuscandoServer = false;
        /// <summary>
        /// Counts successful server reloads. It stays 0 after a failed reload, so the next tap
        /// tries the server again. Once it is 1, the tap opens the explanation page instead.
        /// </summary>
        private int _QtdeTryBuscaServer = 0;
        /// <summary>
        /// Unfiltered list cached on first use; later unfiltered displays reuse it without asking
        /// the service again, until a successful server reload clears it.
        /// </summary>
        private List<CelulaGenericaViewModel> ListaEmMemoria = null;
        #endregion

        #region Métodos

        /// <summary>
        /// Realiza a consulta e retona o objeto MotivoAusencia selecionado. Null se o usuário voltar sem clicar em um MotivoAusencia
        /// </summary>
        public async Task<MotivoAusencia> Pesquise()
        {
            try
            {
                // Callbacks and labels are set only after the push, so the page is already on the
                // navigation stack when the first listing is requested.
                View = VelneviaNavegacao.ObtenhaView<PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao(View);

                View.ViewModel.PesquiseOuLimpe = PesquiseOuLimpe;
                View.ViewModel.ClickNaoEncontrou = ClickNaoEncontrou;
                View.ViewModel.PlaceHolderPesquisa = "Descrição";
                View.ViewModel.Titulo = "Motivo de Ausência";                
                View.ViewModel.ShowInfo = false;
                // Returns at once. The list appears about a second later, after AguardeCallBack
                // below has wired the back and selection handlers.
                MostreTiposDeAusencia();

                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                // Only errors raised while opening and configuring the page reach here. The
                // background listing and reload tasks catch and show their own errors.
                UtilEx.MostreExTela(ex);
                return null;
            }

        }

        /// <summary>
        /// Aguarda o callback.
        /// </summary>
        private Task<MotivoAusencia> AguardeCallBack()
        {
            // TrySetResult makes the first back or selection final; any later callback is ignored.
            var Result = new TaskCompletionSource<MotivoAusencia>();

            // Going back completes with null. This handler does not navigate by itself.
            View.ViewModel.ClickVoltar = () => Result.TrySetResult(null);

            View.ItemSelecionado = (t) =>
            {
                // Back navigation is requested before the result is set. The selected item must be
                // a MotivoAusencia, because it is cast directly.
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((MotivoAusencia)t);
            };

            return Result.Task;
        }

        /// <summary>
        /// Se for Null ou empty limpe a pesquisa, caso contrário, tente pesquisar o texto digitado.
        /// </summary>
        private void PesquiseOuLimpe(string TextoFiltro)
        {
            // Only null and "" clear the search. A string of spaces is passed on as a filter.
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();
                return;
            }

            MostreTiposDeAusencia(TextoFiltro);
        }

        /// <summary>
        /// Limpa pesquisa e traz todos os Tipos de Ausência
        /// </summary>
        private void Limpe()
        {
            // Resetting the text box keeps the field in step with the list when the clear comes
            // from the "not found" reload rather than from the user.
            View.ViewModel.TextoPesquisa = "";
            View.ViewModel.ShowInfo = false;

            MostreTiposDeAusencia();
        }

        /// <summary>
        /// Método usado para buscar os Tipos de Ausência no servidor
        /// </summary>
        private void ClickNaoEncontrou()
        {
            // Guards against overlapping reloads; a tap while a reload is in progress does
            // nothing.
            if (!_BuscandoServer)
            {
                _BuscandoServer = true;
                _ = Task.Run(async () =>
                {
                    try
                    {
                        // Path for the first tap: clear the filter, show the spinner, pause one
                        // second, then ask the service to reload with a one-minute timeout.
                        if (_QtdeTryBuscaServer == 0)
                        {
                            Limpe();
                            View.ViewModel.IsRefreshView = true;
                            await Task.Delay(1000);

                            if (await ServicoDeAusencia.Instancia.ObtenhaTiposDeAusenciaServer(TimeSpan.FromMinutes(1)))
                            {
                                _QtdeTryBuscaServer++;
                                // Drops the cache so that the following display reads the freshly
                                // loaded types from the service.
                                ListaEmMemoria = null;
                                MostreTiposDeAusencia();

                                await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca");
                            }
                            else
                            {
                                // On failure the counter stays 0, so the user can tap again to
                                // retry.
                                UtilDisplayAlert.ShowAlertSemInternet();
                            }
                            // The finally block still runs after this return, clearing the spinner
                            // and the busy flag.
                            return;
                        }

                        // Reached only after a successful reload. Navigation is posted to the main
                        // thread because this code runs on a pool thread.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.TipoAusenciaNaoEncontrado));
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
        /// Insere os Tipos de Ausência na tela
        /// </summary>
        private void MostreTiposDeAusencia(string TextoFiltro = "")
        {
            // The spinner is turned off in the finally below once the update has been posted to
            // the main thread, not when the update has finished.
            View.ViewModel.IsRefreshView = true;
            _ = Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);

                    var Lista = ObtenhaTiposDeAusencia(TextoFiltro);
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await View.ViewModel.ItensView.ClearSafeAsync();
                        // Example: the filter "xyz" matching nothing gives Count 0, so the list
                        // stays cleared and ShowInfo is turned on instead.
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
        /// With an empty filter, returns the cached cell list, filling it from the service's
        /// unfiltered query on first use. A non-empty filter queries the service on every call, and
        /// its result is never cached.
        /// </summary>
        private List<CelulaGenericaViewModel> ObtenhaTiposDeAusencia(string TextoFiltro = "")
        {
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                if (ListaEmMemoria == null)
                {
                    var Lista1 = ServicoDeAusencia.Instancia.ObtenhaTiposDeAusencia();
                    ListaEmMemoria = UtilCelula.Instancia.TiposDeAusenciaToListCell(Lista1);
                }

                // The same list instance is returned on every unfiltered call, so later displays
                // add those same cell objects again.
                return ListaEmMemoria;
            }

            var Lista = ServicoDeAusencia.Instancia.ObtenhaTiposDeAusencia(TextoFiltro);
            return UtilCelula.Instancia.TiposDeAusenciaToListCell(Lista);
        }
        #endregion
    }
}
