/*
 * Lists the contacts of one client for a Xamarin.Forms screen by filling an observable collection
 * that the view binds to. Contacts come from the client service when the client already exists, or
 * from the static ListaContatosClientesStatic while the client is still being registered, as the
 * constructor flag decides. PosConstrutor must run after Navegacao is assigned, because it loads
 * the list and hooks the back action. The list reloads on Reload, on a filter request, and
 * whenever NovoContatoViewModel sends "reload". Adding, editing and opening a contact are handed
 * to UtilContato or to navigation.
 */
using QuaroTro.Telas.ViewModels.Contato;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Contato;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels
{
    public class ContatosClienteViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Set in the constructor; chooses the static list over the service, both for loading and
        /// for the new-contact and edit calls.
        /// </summary>
        bool EhNovoCliente;
        Cliente cliente = new Cliente();

        /// <summary>
        /// Shared across all instances and holds contacts of a client not yet saved; created empty
        /// on first load if null, and sorted by CodigoInterno when read.
        /// </summary>
        public static List<ContatoCliente> ListaContatosClientesStatic { get; set; }

        public ContatosClienteViewModel(Cliente C, bool ehNovoCliente = false)
        {
            ItensCliente = new System.Collections.ObjectModel.ObservableCollection<ContatoCliente>();
            EhNovoCliente = ehNovoCliente;
            // The add button's visibility follows the logged-in user's permission to register
            // clients.
            ShowNovoCliente = UtilAmbiente.UserLogado.PodeCadastrarCliente;
            cliente = C;
            // The subscription is keyed to this instance, so any "reload" from
            // NovoContatoViewModel refreshes this list.
            MessagingCenter.Subscribe<NovoContatoViewModel>(this, "reload", sender =>
            {
                MostreContatos();
            });
        }

        public void BackPage()
        {
            // Tells subscribers listening for ContatosClienteViewModel "reload" messages to
            // refresh when this screen is left.
            MessagingCenter.Send<ContatosClienteViewModel>(this, "reload");
        }

        public System.Collections.ObjectModel.ObservableCollection<ContatoCliente> ItensCliente { get; set; }
        public Command NovoCliente
        {
            get
            {
                // Each read builds a new Command bound to CadastreNovoCliente.
                return new Command(CadastreNovoCliente);
            }
        }

        public bool ShowRefresh { get => _ShowRefresh; set => SetProperty(ref _ShowRefresh, value); }

        bool _ShowRefresh;

        public bool ShowInfo { get => _ShowInfo; set => SetProperty(ref _ShowInfo, value); }

        bool _ShowInfo;

        public string TextoPesquisa { get => _TextoPesquisa; set => SetProperty(ref _TextoPesquisa, value); }

        string _TextoPesquisa;

        public bool ShowNovoCliente { get => _ShowNovoCliente; set => SetProperty(ref _ShowNovoCliente, value); }

        bool _ShowNovoCliente;

        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Navegacao has to be set before this call, because ConfigureNavegacao dereferences it.
        /// </summary>
        public void PosConstrutor()
        {
            MostreContatos();
            ConfigureNavegacao();
        }

        void ConfigureNavegacao()
        {
            Navegacao.VisibilidadeSegundoBotao = false;
            Navegacao.TextoSegundoBotao = "";
            // Adds a handler on every call, so a second call would send the back message twice.
            Navegacao.AcaoVoltar += a => BackPage();
        }

        public void Reload(Enumeradores.Reload r, object o)
        {
            MostreContatos();
        }

        void MostreContatos(string filtro = null)
        {
            // Data is fetched inside the progress wrapper, and changes to the bound collection are
            // posted to the main thread.
            UtilProgressao.InvokeShowAsync("Obtendo contatos", async () =>
            {
                await Task.Delay(0);

                try
                {
                    List<ContatoCliente> _Lista = new List<ContatoCliente>();

                    if (!EhNovoCliente)
                    {
                        // Convert.ToInt32 throws when CodigoAbsoluto doesn't fit an int, and the
                        // catch below shows that error on screen.
                        _Lista = ServicoDeCliente.ObtenhaServico()
                            .ConsultarTodosContatosCliente(Convert.ToInt32(cliente.CodigoAbsoluto),
                                                  cliente.CodigoInterno);
                    }
                    else
                    {
                        if (ListaContatosClientesStatic == null)
                        {
                            ListaContatosClientesStatic = new List<ContatoCliente>();
                        }

                        _Lista = ListaContatosClientesStatic.OrderBy(x => x.CodigoInterno).ToList();
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Task.Delay(0);

                        // An empty source list only raises ShowInfo and leaves ItensCliente as it
                        // was.
                        if (_Lista.Count > 0)
                        {
                            var List = UtilCelula.Instancia.ContatosClienteToListCell(_Lista);

                            if (!string.IsNullOrEmpty(filtro))
                            {
                                // Matches Nome or Cargo without regard to case, treating null
                                // fields as empty. Example: filter "ger" becomes "GER" and matches
                                // Cargo "Gerente".
                                List = UtilCelula.Instancia.ContatosClienteToListCell(_Lista.Where(x => (x.Nome ?? string.Empty).ToUpper().Contains(filtro.ToUpper()) || (x.Cargo ?? string.Empty).ToUpper().Contains(filtro.ToUpper())).ToList());
                            }

                            if (List != null)
                            {
                                // Clearing first keeps old and new rows from showing together.
                                ItensCliente.Clear();
                                ItensCliente.AddRangeSafe(List);
                                ShowInfo = false;
                            }
                        }
                        else
                        {
                            ShowInfo = true;
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Catches errors raised before the main-thread post; the posted block runs
                    // outside this try.
                    UtilEx.MostreExTela(ex);
                }
            });
        }

        public void FiltrarCliente()
        {
            // A null or empty TextoPesquisa reloads the unfiltered list.
            MostreContatos(TextoPesquisa);
        }

        public void ShowDetalhesCliente(ContatoCliente C)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Navigation is started on the main thread, with the tapped contact passed to the
                // contact screen.
                await VelneviaNavegacao.PushNavegacao<NovoContatoViewModel, NovoContatoView>(true, C, true);
            });
        }

        public async void CadastreNovoCliente()
        {
            if (!EhNovoCliente)
            {
                await UtilContato.Instancia.NovoContato(cliente);
            }
            else
            {
                await UtilContato.Instancia.NovoContato(cliente, null, null, ehNovoCliente: true);
            }
        }

        public void LigarContatoCliente(ContatoCliente contatoCliente)
        {
            // Dials the contact's Telefone through the platform service.
            AmbienteForms.Instancia.FacaLigacao(contatoCliente.Telefone);
        }

        public async void EditarCliente(ContatoCliente contatoCliente)
        {
            // Sent with a string argument, so it reaches only subscribers registered for
            // ContatosClienteViewModel with a string payload.
            MessagingCenter.Send<ContatosClienteViewModel, string>(this, "reload", "www");

            if (!EhNovoCliente)
            {
                // The selected contact goes in as the third argument so the editor opens on it;
                // the second argument is null in both branches.
                await UtilContato.Instancia.NovoContato(cliente, null, contatoCliente);
            }
            else
            {
                await UtilContato.Instancia.NovoContato(cliente, null, contatoCliente, ehNovoCliente: true);
            }
        }
    }
}
