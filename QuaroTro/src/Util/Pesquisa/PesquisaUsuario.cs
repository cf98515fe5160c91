/*
 * Opens a search page for users and returns the user the user taps, or null on back. Pesquise
 * stores the display options and an optional team filter in fields, pushes the generic search
 * view, wires its callbacks to this instance, and awaits a TaskCompletionSource completed by the
 * first back or selection. Every listing, filtered or not, queries the user service again after a
 * one-second background pause, with no cache, and updates the items on the main thread. The "not
 * found" action downloads the contact list until one download succeeds, then opens an explanation
 * page on later taps.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.ObjetosJSON;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;

namespace QuaroTro.Util.Pesquisa
{
    /// <summary>
    /// Classe usada para pesquisar um determinado usuário
    /// </summary>
    public class PesquisaUsuario
    {
        /// <summary>
        /// Retorna uma nova instância desta classe
        /// </summary>
        public static PesquisaUsuario Instancia { get => new PesquisaUsuario(); }

        #region Propriedades
        /// <summary>
        /// Prevents a second "not found" tap from starting another download while one is running;
        /// reset in the finally block.
        /// </summary>
        private bool _buscandoServer = false;
        /// <summary>
        /// 0 until a contact download succeeds. It selects between downloading and showing the
        /// explanation page.
        /// </summary>
        private int _qtdeTryBuscaServer = 0;
        /// <summary>
        /// Assigned in Pesquise and used by every other method, so Pesquise must run first.
        /// </summary>
        private PesquisaGenericaView View { get; set; }
        /// <summary>
        /// Kept in fields because the listings run later from callbacks and need the options passed
        /// to Pesquise.
        /// </summary>
        private bool AddUserLogado { get; set; }
        private bool NomeToAgenda { get; set; }
        /// <summary>
        /// Null when no team was given, so ToFiltroIn is skipped and null is passed as the team
        /// argument.
        /// </summary>
        private EquipeApp EquipeFiltro { get; set; }
        #endregion

        #region Métodos

        /// <summary>
        /// Realiza a busca
        /// </summary>
        public async Task<Usuario> Pesquise(bool AddUserLogado, bool NomeToAgenda, EquipeApp equipeFiltro = null)
        {
            try
            {
                // The parameters shadow the properties of the same names, hence the explicit this
                // on two of the assignments.
                EquipeFiltro = equipeFiltro;
                this.AddUserLogado = AddUserLogado;
                this.NomeToAgenda = NomeToAgenda;
                View = VelneviaNavegacao.ObtenhaView<PesquisaGenericaViewModel, PesquisaGenericaView>();
                // The view is pushed before its view model is configured, and the first listing
                // runs after the configuration.
                await VelneviaNavegacao.PushNavegacao(View);

                View.ViewModel.PesquiseOuLimpe = PesquiseOuLimpe;
                View.ViewModel.ClickNaoEncontrou = ClickNaoEncontrou;
                View.ViewModel.PlaceHolderPesquisa = "Nome";
                View.ViewModel.Titulo = "Usuários";
                View.ViewModel.ShowInfo = false;
                // Starts the background listing and returns; AguardeCallBack wires back and
                // selection before the list appears.
                MostreUsuarios();

                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                // Only errors from opening and configuring the page reach here; background tasks
                // catch their own.
                UtilEx.MostreExTela(ex);
                return null;
            }
        }

        /// <summary>
        /// On the first successful attempt it downloads contacts and redisplays. After that, it
        /// opens the explanation page for a user not found.
        /// </summary>
        private void ClickNaoEncontrou()
        {
            if (!_buscandoServer)
            {
                _buscandoServer = true;
                _ = Task.Run(async () =>
                {
                    try
                    {
                        if (_qtdeTryBuscaServer == 0)
                        {
                            Limpe();
                            View.ViewModel.IsRefreshView = true;
                            await Task.Delay(1000);

                            // Called without a timeout argument. A false result leaves the counter
                            // at 0, so the next tap downloads again.
                            if (await ServicoDeUsuario.ObtenhaServico().DownloadListaDeContatosAsync())
                            {
                                _qtdeTryBuscaServer++;
                                // No cache exists here, so redisplaying alone reads the downloaded
                                // contacts.
                                MostreUsuarios();

                                await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca");
                            }
                            else
                            {
                                UtilDisplayAlert.ShowAlertSemInternet();
                            }
                            // The finally block runs on this return, clearing the spinner and the
                            // busy flag.
                            return;
                        }

                        // Posted to the main thread because this lambda runs on a pool thread.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.UserNaoEncontrado));
                        });
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                    }
                    finally
                    {
                        View.ViewModel.IsRefreshView = false;
                        _buscandoServer = false;
                    }
                });
            }
        }

        /// <summary>
        /// Se for Null ou empty limpe a pesquisa, caso contrário, tente pesquisar o texto digitado.
        /// </summary>
        private void PesquiseOuLimpe(string TextoFiltro)
        {
            // Only null and "" reset the search. Text made of spaces is sent as a filter.
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();
                return;
            }

            MostreUsuarios(TextoFiltro);
        }

        /// <summary>
        /// Limpa pesquisa e traz todos os usuários
        /// </summary>
        private void Limpe()
        {
            // Clearing the text keeps the search box aligned with the full list when the reset
            // comes from the download path.
            View.ViewModel.TextoPesquisa = string.Empty;
            View.ViewModel.ShowInfo = false;
            MostreUsuarios();
        }

        /// <summary>
        /// Aguarda o callback.
        /// </summary>
        private Task<Usuario> AguardeCallBack()
        {
            // TrySetResult keeps only the first of back or selection.
            var Result = new TaskCompletionSource<Usuario>();

            View.ViewModel.ClickVoltar = () => Result.TrySetResult(null);

            View.ItemSelecionado = (t) =>
            {
                // Back navigation is requested first. The item must be a Usuario, because it is
                // cast directly.
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((Usuario)t);
            };

            return Result.Task;
        }

        /// <summary>
        /// Insere os Usuários na tela
        /// </summary>
        private void MostreUsuarios(string TextoFiltro = "")
        {
            // The spinner goes off in the finally once the update is posted to the main thread,
            // not when the update is done.
            View.ViewModel.IsRefreshView = true;
            _ = Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);

                    var Lista = ObtenhaUsuarios(TextoFiltro);
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await View.ViewModel.ItensView.ClearSafeAsync();
                        // A query returning no users leaves the list cleared and turns on
                        // ShowInfo.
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
        /// Queries the service on every call with the filter text, fixed arguments and the optional
        /// team filter. The cell conversion receives the two options stored by Pesquise.
        /// </summary>
        private System.Collections.Generic.List<CelulaGenericaViewModel> ObtenhaUsuarios(string TextoFiltro = "")
        {
            var Lista = ServicoDeUsuario.ObtenhaServico().ObtenhaListaDeContatos(0, 25, TextoFiltro, true, EquipeFiltro?.ToFiltroIn());
            return UtilCelula.Instancia.UsersToListCell(Lista, AddUserLogado, NomeToAgenda);
        }
        #endregion
    }
}
