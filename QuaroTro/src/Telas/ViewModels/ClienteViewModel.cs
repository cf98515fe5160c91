/*
 * Backs the client list screen. It loads client summaries from the client service, optionally
 * narrows them by a search text, turns them into generic cells and shows them in ItensCliente,
 * paging in steps of 25. Searching, forcing a full resync and registering a new client each either
 * reload the list or open the client detail screen. A "reload" message sent by
 * NovoClienteViewModel reloads the list. The first load runs from PosConstrutor, not from the
 * constructor, so it must be called after construction.
 */
using Acr.UserDialogs;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.Views.Cliente;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.Views.Produto;
using CydaTro.Objetos.Equipamentos;
using QuaroTro.Telas.Views.Equipamento;
using QuaroTro.Telas.ViewModels.Agenda;
using CydaTro.WebServiceSoap;
using QuaroTro.Telas.ViewModels.Clientes;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro;

namespace QuaroTro.Telas.ViewModels
{
    public class ClienteViewModel : BaseViewModel, INavegacaoView
    {
        private bool _ShowRefresh;
        private bool _IsInfinityScroll;
        private bool _ShowInfo;
        private string _TextoPesquisa;
        private bool _ShowNovoCliente;

        /// <summary>
        /// Bound list of cells. A fresh or filtered load replaces its contents, and a paged load
        /// with a non-empty source appends to it. Both happen on the main thread.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> ItensCliente { get; set; }

        public bool ShowRefresh
        {
            get => _ShowRefresh;
            set => SetProperty(ref _ShowRefresh, value);
        }

        public bool IsInfinityScroll
        {
            get => _IsInfinityScroll;
            set => SetProperty(ref _IsInfinityScroll, value);
        }

        public bool ShowInfo
        {
            get => _ShowInfo;
            set => SetProperty(ref _ShowInfo, value);
        }

        public string TextoPesquisa
        {
            get => _TextoPesquisa;
            set => SetProperty(ref _TextoPesquisa, value);
        }

        public bool ShowNovoCliente
        {
            get => _ShowNovoCliente;
            set => SetProperty(ref _ShowNovoCliente, value);
        }

        /// <summary>
        /// Each read of Pesquise or ForcaNovaSync builds a new Command.
        /// </summary>
        public Command Pesquise => new Command(PesquiseCliente);

        public Command ForcaNovaSync => new Command(ForcaSyncCliente);

        public ICommand NovoCliente { get; }

        public ClienteViewModel()
        {
            ItensCliente = new ObservableCollection<CelulaGenericaViewModel>();
            // The permission is read once, here, so a later change to the logged-in user is not
            // reflected.
            ShowNovoCliente = UtilAmbiente.UserLogado.PodeCadastrarCliente;
            // The canExecute check reads IsBusy, which CadastreNovoCliente sets while it checks
            // connectivity.
            NovoCliente = new Command(
            execute: p => CadastreNovoCliente(p),
            canExecute: _ => !IsBusy);

            // Only messages whose sender is a NovoClienteViewModel reach this handler. It reloads
            // with no filter, offset or source, which replaces the whole list.
            MessagingCenter.Subscribe<NovoClienteViewModel>(this, "reload", (sender) => { MostreClientes(); });
            // Starts true and is recomputed on every non-empty load.
            IsInfinityScroll = true;
        }
         
        public NavegacaoViewModel Navegacao { get; set; }

        //POS CONSTRUCAO 
        public void PosConstrutor()
        {
            // First load: no filter and offset 0, so the list is replaced.
            MostreClientes();
        }

        public void Reload(Enumeradores.Reload r, object o)
        {

        }

        //busca a lista de clientes a serem mostrados
        public async void MostreClientes(string filtro = null, int Qtd = 0,
                                          ObservableCollection<CelulaGenericaViewModel> source = null)
        {
            // The whole load runs under a progress display titled "Obtendo clientes". A null
            // filtro is passed to the service as an empty string. Qtd is the offset used for
            // paging, and source only decides between appending and replacing.
            await UtilProgressao.InvokeShowAsync("Obtendo clientes", async () =>
            {
                await Task.Delay(500);
                List<Cliente> Lista = new List<Cliente>();

                // The service reports progress through the callback, which shows "Processando"
                // plus the reported text. The local filter then keeps a client if the upper-cased
                // formatted name contains the upper-cased filter, or if the formatted CPF/CNPJ,
                // raw CPF/CNPJ or external code contains the filter. For example, "ana" matches
                // "ANA SILVA". The document fields are compared without case folding.
                try
                {
                    //pega uma lista simplificada e paginada para preencher a lista de clientes
                    Lista = (ServicoDeCliente.ObtenhaServico().ObtenhaClientesApresentacao(filtro == null ? "" : filtro,
                    new Action<string>(p => UtilProgressao.Instancia.AltereTexto($"Processando {p}")),
                    Qtd));

                    //Tratativa para fazeer a pesquisa sem esperar delay de requisicao ao banco
                    if (!string.IsNullOrEmpty(filtro))
                        Lista = Lista.Where(x => x.NomeFormatado.ToUpper().Contains(filtro.ToUpper()) || x.CpfCnpjFormatado.Contains(filtro) || x.CPFouCnpj.Contains(filtro) || x.CodigoExterno.Contains(filtro)).ToList();

                    //se a lista tem pelo menos um item, convertemos a lista em lista de celulas e mostramos na lista principal
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // UI changes are posted to the main thread because ItensCliente and the
                        // flags are bound to the view. An empty result clears the list and shows
                        // the info panel.
                        if (Lista.Count > 0)
                        {
                            List<CelulaGenericaViewModel> celulas = UtilCelula.Instancia.ClienteToListCell(Lista);
                            // 30 cells keep infinite scroll on, while 10 cells turn it off.
                            IsInfinityScroll = celulas.Count >= 25;
                            // Appending happens only when the caller passed a non-empty source and
                            // there is no filter. Otherwise the list is rebuilt.
                            if (source?.Count > 0 && string.IsNullOrEmpty(filtro))
                            {
                                if(IsInfinityScroll)
                                {
                                    List<CelulaGenericaViewModel> celulaGenericaViewModel = new List<CelulaGenericaViewModel>();

                                    // Example: with 60 clients and Qtd 25, 35 remain, so cells 25
                                    // to 49 are added. With 40 clients and Qtd 25, 15 remain, so
                                    // cells 25 to 39 are added.
                                    if (Lista.Count - Qtd >= 25)
                                    {
                                        celulaGenericaViewModel = celulas.GetRange(Qtd, 25);
                                    }
                                    else
                                    {
                                        celulaGenericaViewModel = celulas.GetRange(Qtd, celulas.Count - Qtd);
                                    }

                                    ItensCliente.AddRangeSafe(celulaGenericaViewModel);
                                }
                                else
                                {
                                    // With fewer than 25 cells, every cell is appended.
                                    ItensCliente.AddRangeSafe(celulas);
                                }
                            }
                            else
                            {
                                ItensCliente.Clear();
                                ItensCliente.AddRangeSafe(celulas);
                            }

                            ShowInfo = false;
                            // This return only ends the main-thread lambda.
                            return;
                        }
                        else
                        {
                            ItensCliente.Clear();
                            ShowInfo = true;
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Errors from the service call or the filter are shown on screen, and the list
                    // is left as it was.
                    UtilEx.MostreExTela(ex);
                }
            });
        }

        //abre a pesquisa de cliente
        public async void PesquiseCliente()
        {
            // Opens the client picker. A null result means nothing was chosen and nothing happens.
            Cliente C = await PesquisaItem.Instancia.PesquiseCliente(false);
            if (C != null)
            {
                UtilTrace.Instancia.TraceAcao($"Cliente/Pesquise cliente");

                ShowDetalhesCliente(C);
            }
        }

        //força o download da lista de clientes do servidor
        public async void ForcaSyncCliente()
        {
            // A tap while a sync is already running is ignored. isBusy is cleared after a declined
            // prompt, after success and after an error.
            if (!isBusy)
            {
                isBusy = true;
                await Task.Run(async () =>
                {
                    try
                    {
                        if (await UtilDisplayAlert.DisplayAlertYesNo("Atenção! o download da lista de clientes pode demorar um pouco. Tem Certeza que deseja continuar?", "Velnevia", "Sim", "Não"))
                        {
                            await UtilProgressao.InvokeShowAsync(async () =>
                            {
                                // The stored last client ID is set to 0 before the full client
                                // list is downloaded. The list is then reloaded from the start.
                                ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIDAbsClienteFromServer(0);
                                await ServicoDeCliente.ObtenhaServico().DownloadListaDeClientesFromServerAsync();
                            });

                            MostreClientes();
                        }

                        isBusy = false;
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                        isBusy = false;
                    }
                });
            }
        }

        //filtra a lista de cliente de acordo com a pesquisa no topo da tela
        public void FiltrarCliente() => MostreClientes(TextoPesquisa);

        //abre a tela de detalhes do cliente na tela
        public void ShowDetalhesCliente(Cliente C)
        {
            // Navigation is posted to the main thread because callers may run off it. The chosen
            // client is passed to ClienteShowViewModel.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<ClienteShowViewModel, ClienteShowView>(true, C, true);
            });
        }

        //abre a tela de cadastro de um novo cliente
        public async void CadastreNovoCliente(object obj)
        {
            IsBusy = true;

            // Message receivers are filtered by sender type. This instance subscribes only to
            // NovoClienteViewModel senders, so this send does not reload its own list.
            MessagingCenter.Send(this, "reload", "www");

            // Registration needs a connection unless duplicate CPF/CNPJ is allowed.
            if (!UtilAmbiente.PermiteCpfCnpjDuplicado && !UtilAmbiente.EstaConectado())
            {
                await UtilDisplayAlert.DisplayAlertOk("Para cadastrar um cliente é necessário conexão com a internet");
                IsBusy = false;
                return;
            }

            IsBusy = false;
            // A null result means the registration was cancelled. On success, a confirmation is
            // shown first and then the new client's detail screen opens.
            Cliente Cliente = await UtilCliente.Instancia.NovoCliente(false);
            if (Cliente == null)
            {
                IsBusy = false;
                return;
            }

            UtilTrace.Instancia.TraceAcao("Cliente/Novo Cliente");

            IsBusy = false;
            await UtilDisplayAlert.DisplayAlertOk("Cliente cadastrado com sucesso");

            ShowDetalhesCliente(Cliente);
        }
    }
}
