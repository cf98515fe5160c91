/*
 * Shows customers in a pushed search screen and returns the one the user taps, or null on back or
 * on a setup error, and can offer to register a new customer. Pesquise stores the options,
 * IniciePesquisaGenerica configures the generic search view and starts the first load, and
 * AguardeCallBack supplies the task that the back or selection handler completes. Lists are built
 * on a pool thread after a one-second pause and posted to the main thread, and the unfiltered list
 * is cached. "Not found" downloads the customer list once. Later presses go to
 * TrateClienteNaoEncontrado, and so does a failed download when the option is on. The registration
 * path goes back and runs the caller's action.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos;
using CydaTro.Servicos;
using static Enumeradores;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Util.Pesquisa
{

    public class PesquisaDeCliente
    {




        /// <summary>
        /// Every read returns a new instance, so all state below belongs to a single search.
        /// </summary>
        public static PesquisaDeCliente Instancia
        {
            get
            {
                return new PesquisaDeCliente();
            }
        }

        PesquisaGenericaView View { get; set; }
        /// <summary>
        /// True while a download started by "not found" is running. Further presses are ignored.
        /// </summary>
        bool _BuscandoServer { get; set; }
        /// <summary>
        /// Counts successful downloads on this instance. Once it is non-zero, "not found" goes
        /// straight to TrateClienteNaoEncontrado.
        /// </summary>
        int _QtdeTryBuscaServer { get; set; }
        /// <summary>
        /// The caller's action for registering a customer. When it is null, neither the button nor
        /// the registration prompt appears.
        /// </summary>
        private Action ActNovoCliente { get; set; }
        /// <summary>
        /// Whether the caller asked to offer registration when a customer is not found.
        /// </summary>
        private bool ShowOptNovoCliente { get; set; }
        /// <summary>
        /// Unfiltered customer cells, loaded once per instance and again after a download.
        /// </summary>
        private List<CelulaGenericaViewModel> ListaEmMemoria { get; set; }




        public async Task<Cliente> Pesquise(bool MostraOpcaoCadastrarNovoCliente, Action NovoCliente = null)
        {
            try
            {

                // The options must be stored before IniciePesquisaGenerica runs, because it reads
                // ActNovoCliente to decide whether to show the button.
                ActNovoCliente = NovoCliente;
                ShowOptNovoCliente = MostraOpcaoCadastrarNovoCliente;
                await IniciePesquisaGenerica();
                return await AguardeCallBack();

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
                return null;
            }
        }

        private Task<Cliente> AguardeCallBack()
        {
            // TrySetResult keeps the first completion, so back and selection cannot both set the
            // result.
            var Result = new TaskCompletionSource<Cliente>();

            View.ViewModel.ClickVoltar = async () =>
            {
                Result.TrySetResult(null);
            };

            View.ItemSelecionado = (t) =>
            {
                // Requests navigation back, then returns the tapped item cast to Cliente.
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((Cliente)t);
            };

            return Result.Task;


        }

        private async Task IniciePesquisaGenerica()
        {
            View = VelneviaNavegacao.ObtenhaView<Telas.ViewModels.Pesquisa.PesquisaGenericaViewModel, PesquisaGenericaView>();
            await VelneviaNavegacao.PushNavegacao(View, true);
            View.ViewModel.PesquiseOuLimpe = (s) => PesquiseOuLimpe(s);
            View.ViewModel.ClickNaoEncontrou = () => ClickNaoEncontrou();
            View.ViewModel.PlaceHolderPesquisa = "Nome, CNPJ ou Código Externo";
            View.ViewModel.Titulo = "Clientes";
            View.ViewModel.ShowInfo = false;

            // The "+ Novo cliente" button needs an action, a user allowed to register customers,
            // and either a connection or permission for duplicate CPF/CNPJ. For example, an
            // offline user with the right to register gets no button when duplicates are not
            // allowed.
            if ((ActNovoCliente != null) && UtilAmbiente.UserLogado.PodeCadastrarCliente)
            {
                if (UtilAmbiente.EstaConectado() || UtilAmbiente.PermiteCpfCnpjDuplicado)
                {
                    View.ViewModel.TextoBotaoGenerico = "+ Novo cliente";
                    View.ViewModel.ShowBotaoGenerico = true;
                    View.ViewModel.ClickBotaoGenerico = () => ShowCadastroCliente();
                }
            }
            MostreClientes();
        }

        private void PesquiseOuLimpe(string TextoFiltro)
        {
            // Null or empty text shows the cached full list. Other text goes to the service as a
            // filter.
            if (String.IsNullOrEmpty(TextoFiltro))
                Limpe();
            else
                MostreClientes(TextoFiltro);
        }

        private void Limpe()
        {
            // Hides the info message and clears the box, then reloads every customer.
            View.ViewModel.ShowInfo = false;
            View.ViewModel.TextoPesquisa = "";
            MostreClientes();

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
                        // The first press downloads. If the download fails, the counter stays 0
                        // and the next press retries.
                        if (_QtdeTryBuscaServer == 0)
                        {
                            Limpe();
                            View.ViewModel.IsRefreshView = true;
                            await Task.Delay(1000);

                            // Warns that the download can be slow, but only when customers have
                            // not been synced before.
                            if (!UtilAmbiente.Ambiente.SincronizouClientes)
                                await UtilDisplayAlert.DisplayAlertOk("Atenção! o download da lista de clientes pode demorar um pouco, você pode optar por fazer outras atividades enquanto trabalhamos nisso, você será notificado quando ficar pronto.", false);


                            // A true result is treated as a successful download.
                            var Resp = await ServicoDeCliente.ObtenhaServico().DownloadListaDeClientesFromServerAsync(false);

                            if (Resp)
                            {
                                _QtdeTryBuscaServer++;
                                // Dropping the cache makes MostreClientes read the downloaded
                                // customers.
                                ListaEmMemoria = null;
                                MostreClientes();
                                await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca", false);
                            }
                            else if (ShowOptNovoCliente)
                            {
                                TrateClienteNaoEncontrado(false);

                            }
                            else
                            {
                                UtilDisplayAlert.ShowAlertSemInternet();

                            }
                        }
                        else
                        {

                            // The list has already been downloaded once, so the customer is
                            // treated as not registered.
                            TrateClienteNaoEncontrado(true);

                        }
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
        /// Prompts for registration only when the option is on and an action exists. Otherwise it
        /// pushes the ClienteNaoEncontrado explanation page on the main thread.
        /// </summary>
        private async void TrateClienteNaoEncontrado(bool Carregou)
        {
            if (ShowOptNovoCliente)
            {
                if (ActNovoCliente != null)
                {
                    // Registration starts only if the user picks "Cadastrar cliente". Choosing
                    // "Sair" leaves the search screen open.
                    if (await UtilDisplayAlert.DisplayAlertCustom("Parece que o cliente que você está procurando ainda não foi cadastrado", "Cadastrar cliente", "Sair"))
                        ShowCadastroCliente();

                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.ClienteNaoEncontrado));

                    });
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.ClienteNaoEncontrado));

                });
            }


        }

        private void ShowCadastroCliente()
        {
            // Back navigation and the caller's action both run on the main thread. Going back
            // comes first, so the action starts from the previous page.
            Device.BeginInvokeOnMainThread(() =>
            {
                VelneviaNavegacao.Voltar(true);
                ActNovoCliente?.Invoke();
            });
        }


        private void MostreClientes(string TextoFiltro = "")
        {


            // Turns the spinner on. The finally clears it once the main-thread update has been
            // queued.
            View.ViewModel.IsRefreshView = true;
            Task.Run(async () =>
                {
                    try
                    {
                        // A fixed one-second pause comes before each query, for every search and
                        // reset.
                        await Task.Delay(1000);
                        var Lista = ObtenhaClientes(TextoFiltro);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await View.ViewModel.ItensView.ClearSafeAsync();

                            // A non-empty result fills the list. An empty one shows the info
                            // message instead.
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


        private List<CelulaGenericaViewModel> ObtenhaClientes(string TextoFiltro = "")
        {
            // Only unfiltered requests use the cache. Filtered ones query the service with the
            // text each time.
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                if (this.ListaEmMemoria == null)
                {
                    // An empty filter asks the service for every customer shown in the search.
                    var Lista = ServicoDeCliente.ObtenhaServico().ObtenhaClientesApresentacao("");
                    this.ListaEmMemoria = UtilCelula.Instancia.ClienteToListCell(Lista);
                }
                return ListaEmMemoria;
            }
            else
            {
                var Lista = ServicoDeCliente.ObtenhaServico().ObtenhaClientesApresentacao(TextoFiltro);
                return UtilCelula.Instancia.ClienteToListCell(Lista);
            }
        }
    }
}
