/*
 * Builds the home-screen view model: the header state (user name, role, photo or icon, unread
 * notification and chat badges, battery and push warnings), a menu list filtered by the logged-in
 * user's permissions, and the commands behind the header buttons. The constructor wires the
 * commands, points the static reload hooks at this instance, starts the background service without
 * waiting for it, and builds the menu synchronously through InicieMenu. A tapped menu cell goes
 * through TrateMenuEscolhido, which switches on the item's Id and either loads a home screen or
 * pushes a page. Other screens call the static Reload actions to refresh the badges, photo and
 * profile in place.
 */
using QuaroTro.Controladores;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.ViewModels.Equipamento;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.ViewModels.Mapa;
using QuaroTro.Telas.ViewModels.Notificacoes;
using QuaroTro.Telas.ViewModels.Produto;
using QuaroTro.Telas.ViewModels.Servicos;
using QuaroTro.Telas.ViewModels.Sync;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.Views.Cliente;
using QuaroTro.Telas.Views.Configuracoes;
using QuaroTro.Telas.Views.Conversa;
using QuaroTro.Telas.Views.Despesa;
using QuaroTro.Telas.Views.Equipamento;
using QuaroTro.Telas.Views.Mapa;
using QuaroTro.Telas.Views.Notificacoes;
using QuaroTro.Telas.Views.Perfil;
using QuaroTro.Telas.Views.Produto;
using QuaroTro.Telas.Views.Servicos;
using QuaroTro.Telas.Views.Sync;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using static Enumeradores;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.ViewModels
{
    /// <summary>
    /// Most header and menu flags are bindable properties whose setters go through SetProperty, so
    /// the view updates when they change; the commands are assigned once in the constructor.
    /// </summary>
    public class MenuPrincipalViewModel : BaseViewModel
    {
        // ICommand
        public Command DetalhePerfil { get; set; }
        public Command Volte { get; set; }
        public Command Notificacoes { get; set; }
        public Command Chat { get; set; }
        public Command AbraScan { get; set; }
        public Command Suporte { get; set; }
        public Command Sinronize { get; set; }
        public Command ConfigOtimizacaoBateria { get; set; }


        // Necessário o método estático porque a classe manda o evento por static.
        public static Action ReloadQtdDeMensagens { get; set; }
        public static Action ReloadQtdeNotificacoes { get; set; }
        public static Action ReloadFoto { get; set; }
        public static Action ReloadPerfil { get; set; }
        public static Action<ItemDeMenuTelaPrincipal> TroqueMenuAppGestor { get; set; }

        private bool _showOtimizacaoBateria;
        /// <summary>
        /// Set false in the constructor and then read from AmbienteForms at the end of
        /// MonteMenuAsync; AbrirConfiguracaoOtimizacaoBateria reads it again after asking the user.
        /// </summary>
        public bool showOtimizacaoBateria
        {
            get => _showOtimizacaoBateria;
            set => SetProperty(ref _showOtimizacaoBateria, value);
        }

        private bool _showNotificacaoPushDesativada;
        /// <summary>
        /// Filled only at the end of MonteMenuAsync, after all menu items are added.
        /// </summary>
        public bool ShowNotificacaoPushDesativada
        {
            get => _showNotificacaoPushDesativada;
            set => SetProperty(ref _showNotificacaoPushDesativada, value);
        }


        /// <summary>
        /// InicieMenu assigns a fresh collection on each call, and MonteMenuAsync then appends to
        /// it. The menu order depends on the order of the appends.
        /// </summary>
        public ObservableCollection<ItemDeMenuViewModel> ItensDoMenu { get; set; }

        private bool _showScan;
        /// <summary>
        /// Copied from UtilAmbiente.VelneviaServiceAtivo in InicieMenu; the same flag also gates
        /// the Produtos, Serviços, Equipamentos and Orçamentos items.
        /// </summary>
        public bool showScan
        {
            get => _showScan;
            set => SetProperty(ref _showScan, value);
        }

        /// <summary>
        /// Wires the commands, then the static hooks, then starts the service in the background and
        /// builds the menu on the calling thread.
        /// </summary>
        public MenuPrincipalViewModel()
        {
            // ICommand
            DetalhePerfil = new Command(MostreDetalhesPerfil);
            Volte = new Command(FinalizeTela);
            Notificacoes = new Command(MostreNotificacoes);
            Chat = new Command(MostreConversas);
            AbraScan = new Command(OpcaoCodigoScanEquipamento);
            Suporte = new Command(AbraSuporteVelnevia);
            Sinronize = new Command(Sync);
            ConfigOtimizacaoBateria = new Command(AbrirConfiguracaoOtimizacaoBateria);

            // Actions
            ReloadQtdDeMensagens = MostreQtdDeMensagem;
            // These static hooks are overwritten by every new instance, so refreshes requested
            // through them always reach the most recently constructed menu.
            ReloadQtdeNotificacoes = MostreQtdeNot;
            ReloadFoto = ShowFoto;
            ReloadPerfil = ConfigurePerfil;

            showOtimizacaoBateria = false;

            #region PRINCIPAL
            // The service start runs on the thread pool and is not awaited, so InicieMenu below
            // proceeds without waiting for the permission request or the service start.
            Task.Run(() =>
            {
                InicieServico();
            }).ConfigureAwait(false);
            #endregion

            InicieMenu();
        }

        /// <summary>
        /// Always requests the notification permission first. The service environment starts only
        /// when UtilDependencyService.Instancia.isSafe is true.
        /// </summary>
        private void InicieServico()
        {
            DependencyService.Get<IControladorPermissoes>().SolicitePermissaoNotificacaoTeste();

            if (UtilDependencyService.Instancia.isSafe)
            {
                // Somente inicia o serviço caso essa variável seja verdadeira.
                DependencyService.Get<IControladorDeAmbiente>().InicieAmbienteDeServico();
            }
        }

        string _usuarioNome;
        public string UsuarioNome
        {
            get { return _usuarioNome; }
            set { SetProperty(ref _usuarioNome, value); }
        }

        string _usuarioCargo;
        public string UsuarioCargo
        {
            get { return _usuarioCargo; }
            set { SetProperty(ref _usuarioCargo, value); }
        }

        ImageSource _Imagem;
        public ImageSource Imagem
        {
            get { return _Imagem; }
            set { SetProperty(ref _Imagem, value); }
        }

        /// <summary>
        /// MostraFotoPick and MostraFotoFA are kept as opposites by ConfigureMostraFoto: the photo
        /// is shown or the icon is shown, never both.
        /// </summary>
        bool _MostraFotoPick;
        public bool MostraFotoPick
        {
            get { return _MostraFotoPick; }
            set { SetProperty(ref _MostraFotoPick, value); }
        }

        bool _MostraFotoFA;
        public bool MostraFotoFA
        {
            get { return _MostraFotoFA; }
            set { SetProperty(ref _MostraFotoFA, value); }
        }

        /// <summary>
        /// The badge is hidden when the unread count is zero; txtQtdeNotificacoes keeps its last
        /// text but is not visible.
        /// </summary>
        bool _ShowQtdeNotificacoes;
        public bool ShowQtdeNotificacoes
        {
            get => _ShowQtdeNotificacoes;
            set => SetProperty(ref _ShowQtdeNotificacoes, value);
        }

        /// <summary>
        /// Holds the count as text, capped at "9+" by MostreQtdeNot.
        /// </summary>
        string _txtQtdeNotificacoes;
        public string txtQtdeNotificacoes
        {
            get => _txtQtdeNotificacoes;
            set => SetProperty(ref _txtQtdeNotificacoes, value);
        }


        bool _ShowNovaTarefa;
        public bool ShowNovaTarefa
        {
            get => _ShowNovaTarefa;
            set => SetProperty(ref _ShowNovaTarefa, value);
        }

        bool _ShowQtdeChat;
        public bool ShowQtdeChat
        {
            get => _ShowQtdeChat;
            set => SetProperty(ref _ShowQtdeChat, value);
        }

        bool _ShowChat;
        public bool ShowChat
        {
            get => _ShowChat;
            set => SetProperty(ref _ShowChat, value);
        }

        string _txtQtdeChat;
        public string TxtQtdeChat
        {
            get => _txtQtdeChat;
            set => SetProperty(ref _txtQtdeChat, value);
        }

        /// <summary>
        /// Computed in InicieMenu. It is false whenever no user is logged in, because the
        /// null-conditional comparisons then yield false.
        /// </summary>
        bool _velneviaFull;
        public bool velneviaFull
        {
            get => _velneviaFull;
            set => SetProperty(ref _velneviaFull, value);
        }

        /// <summary>
        /// Set true in InicieMenu on every build.
        /// </summary>
        bool _showSync;
        public bool showSync
        {
            get => _showSync;
            set => SetProperty(ref _showSync, value);
        }

        #region MENUS
        /// <summary>
        /// Expects the tapped item to be an ICelulaListView whose Objeto is an
        /// ItemDeMenuTelaPrincipal, as built in MonteMenuAsync, and then dispatches on that menu
        /// entry.
        /// </summary>
        public void TrateMenuEscolhido(object item)
        {
            var celula = item as ICelulaListView;
            var itemDeMenu = celula.Objeto as ItemDeMenuTelaPrincipal;
            TrateMenuEscolhidoAppEquipe(itemDeMenu);
        }

        /// <summary>
        /// Each case records the menu choice through UtilTrace and then opens the matching screen.
        /// Items loaded with CarregueHome replace the home content, while Configurações and Mapa
        /// push a page through their helper methods.
        /// </summary>
        private void TrateMenuEscolhidoAppEquipe(ItemDeMenuTelaPrincipal itemDeMenu)
        {
            switch (itemDeMenu.Id)
            {
                case ItemDeMenu.Agenda:
                    UtilTrace.Instancia.TraceMenu("Agenda");
                    VelneviaNavegacao.CarregueHome<AgendaViewModel, TarefaView>();
                    break;
                case ItemDeMenu.Despesas:
                    UtilTrace.Instancia.TraceMenu("Despesas");
                    VelneviaNavegacao.CarregueHome<DespesaViewModel, DespesaView>();
                    break;
                case ItemDeMenu.Clientes:
                    UtilTrace.Instancia.TraceMenu("Clientes");
                    VelneviaNavegacao.CarregueHome<ClienteViewModel, ClienteView>();
                    break;
                case ItemDeMenu.Produtos:
                    UtilTrace.Instancia.TraceMenu("Produtos");
                    VelneviaNavegacao.CarregueHome<ProdutoViewModel, ProdutoView>();
                    break;
                case ItemDeMenu.Servicos:
                    UtilTrace.Instancia.TraceMenu("Servicos");
                    VelneviaNavegacao.CarregueHome<ServicoViewModel, ServicoView>();
                    break;
                case ItemDeMenu.Equipamentos:
                    UtilTrace.Instancia.TraceMenu("Equipamentos");
                    // Opens the equipment list in the Home context, filtered by the single
                    // MeusEquipamentos filter.
                    VelneviaNavegacao.CarregueHome<EquipamentoViewModel, EquipamentoView>(ContextoTelaEquipamento.Home, new List<FiltroVinculoEquipamento> { FiltroVinculoEquipamento.MeusEquipamentos() }, 0, 0, null);
                    break;
                case ItemDeMenu.Orcamentos:
                    UtilTrace.Instancia.TraceMenu("Orçamentos");
                    // Orçamentos always opens with a context marked Avulso, so the quote screen is
                    // not tied to an existing record.
                    var contexto = new ContextoDeOrcamento() { Contexto = ContextoNovoOrcamento.Avulso };
                    VelneviaNavegacao.CarregueHome<ProdutoOrcamentoHomeViewModel, ProdutoOrcamentoHomeView>(contexto);
                    break;
                case ItemDeMenu.Configuracoes:
                    UtilTrace.Instancia.TraceMenu("Configurações");
                    MostreConfiguracoes();
                    break;
                case ItemDeMenu.Mapa:
                    UtilTrace.Instancia.TraceMenu("Mapa");
                    MostreMapa();
                    break;
                case ItemDeMenu.Colaboradores:
                    UtilTrace.Instancia.TraceMenu("Colaboradores");
                    VelneviaNavegacao.CarregueHome<AgendaEquipeViewModel, AgendaEquipeView>();
                    break;
                case ItemDeMenu.IndiqueGanhe:
                    UtilTrace.Instancia.TraceMenu("Indique e Ganhe");
                    // MostreIndiqueGanhe returns a Task that is not awaited here; its own
                    // try/catch reports any failure.
                    MostreIndiqueGanhe();
                    break;
                // Any Id without a case here throws. A new menu item added in MonteMenuAsync needs
                // a matching case.
                default:
                    throw new InvalidOperationException("Item de menu não definido.");
            }
        }
        #endregion

        /// <summary>
        /// Pushes the map page onto the navigation stack instead of replacing the home content.
        /// </summary>
        private async void MostreMapa()
        {
            await VelneviaNavegacao.PushNavegacao<MapaGoogleViewModel, MapaGoogleView>();
        }

        #region Sync
        /// <summary>
        /// Bound to the Sinronize command; records the choice and pushes the sync page.
        /// </summary>
        private async void Sync()
        {
            UtilTrace.Instancia.TraceMenu("Sincronia");
            await VelneviaNavegacao.PushNavegacao<SyncViewModel, SyncView>();

        }
        #endregion

        #region SUPORTE E SCAN
        /// <summary>
        /// Offers two contact channels in a popup. Index 1 places a phone call and index 2 opens
        /// WhatsApp, both to UtilAmbiente.FoneVelneviaSuporte.
        /// </summary>
        private async void AbraSuporteVelnevia()
        {
            UtilTrace.Instancia.TraceMenu("Suporte");

            var telefone = new ItemPopup(1, "", "Por telefone", "", Enumeradores.IndicadorCellView.Nenhum);
            var whatsapp = new ItemPopup(2, "", "Pelo Whatsapp", "", Enumeradores.IndicadorCellView.Nenhum);

            ItemPopup resultado = await UtilPopup.ShowAsync(new List<ItemPopup> { telefone, whatsapp }, "Fale com a Velnevia");

            // A null result means the popup was dismissed, and nothing happens.
            if (resultado != null)
            {
                switch (resultado.Index)
                {
                    case 1:
                        AmbienteForms.Instancia.FacaLigacao(UtilAmbiente.FoneVelneviaSuporte);
                        break;
                    case 2:
                        AmbienteForms.Instancia.AbraWhatsApp(UtilAmbiente.FoneVelneviaSuporte);
                        break;
                }
            }
        }

        /// <summary>
        /// Opções de scan ou digitar o ID do QRcode
        /// </summary>
        private async void OpcaoCodigoScanEquipamento()
        {
            // The popup indexes map 1 to Scan and 2 to DigitarIdentificadorEquipamento. Both
            // helpers are async void and are not awaited, so they catch their own exceptions.
            UtilTrace.Instancia.TraceMenu("OpcaoEquipamento");

            ItemPopup scan = new ItemPopup(1, "", "Ler QRCode", "", Enumeradores.IndicadorCellView.Nenhum);
            ItemPopup digitar = new ItemPopup(2, "", "Digitar identificador", "", Enumeradores.IndicadorCellView.Nenhum);

            ItemPopup resultado = await UtilPopup.ShowAsync(new List<ItemPopup> { scan, digitar }, "O que você deseja?");
            if (resultado != null)
            {
                switch (resultado.Index)
                {
                    case 1:
                        Scan();
                        break;
                    case 2:
                        DigitarIdentificadorEquipamento();
                        break;

                }
            }
        }

        /// <summary>
        /// Abre uma popup com campo de input que permite o usuário digitar um identificador de um equipamento.
        /// </summary>
        private async void DigitarIdentificadorEquipamento()
        {
            // Follows the same flow as Scan, except the identifier comes from a typed-in popup:
            // look up the equipment, open it if found, otherwise offer to create it with that
            // identifier.
            try
            {
                UtilTrace.Instancia.TraceMenu("IdentificadorEquipamento");
                // A null or empty identifier, such as a cancelled popup, ends the method silently.
                string id = await UtilPopup.ShowIdentificadorEquipamento();

                if (!string.IsNullOrEmpty(id))
                {
                    // Verifica se existe algum equipamento com o código informado
                    CydaTro.Objetos.Equipamentos.EquipamentoFull equipamento = ServicoDeEquipamento.Instancia.GetEquipamentoByQrcodeIdentificador(ref id);
                    // Because id is passed by ref, the lookup may rewrite it. The value left after
                    // the call is the one stored as Identificador if a new equipment is created.
                    if (equipamento == null)
                    {
                        // Asks whether to create a new equipment. Answering No leaves the screen
                        // unchanged.
                        bool resultado = await UtilDisplayAlert.DisplayAlertYesNo(UtilMensagens.MenuPrincipalEquipamentoNaoEncontradoPorQrCodeCadastrarEquipamentoPerguntar, UtilMensagens.ItemPrincipalTitulo, UtilMensagens.Sim, UtilMensagens.Nao);
                        if (resultado)
                        {
                            var equi = await UtilEquipamento.Intancia.NovoEquipamento(new CydaTro.Objetos.Equipamentos.Equipamento()
                            {
                                Identificador = id
                            });

                            // A null result from NovoEquipamento means nothing was created, so no
                            // detail screen opens.
                            if (equi != null)
                                MostreDetalhesEquipamento(equi);
                        }
                    }
                    else
                    {
                        MostreDetalhesEquipamento(equipamento.Equipamento);
                    }
                }
            }
            catch (Exception exc)
            {
                UtilEx.MostreExTela(exc);
            }
        }

        /// <summary>
        /// Reads a QR code through UtilEquipamento and resolves it exactly as
        /// DigitarIdentificadorEquipamento does. Any exception along the way is shown on screen by
        /// UtilEx.MostreExTela.
        /// </summary>
        private async void Scan()
        {
            try
            {
                UtilTrace.Instancia.TraceMenu("Scan");
                // Verifica qual é o código que foi retornado no scan
                string id = await UtilEquipamento.Intancia.ScanEquipamento();

                // Se o retorno do scan não for nulo
                if (!string.IsNullOrEmpty(id))
                {
                    // Verifica se existe algum equipamento com o código retornado pelo QRcode
                    CydaTro.Objetos.Equipamentos.EquipamentoFull equipamento = ServicoDeEquipamento.Instancia.GetEquipamentoByQrcodeIdentificador(ref id);
                    // Same create-or-open branch as the typed path, using the scanned value as
                    // updated by the ref lookup.
                    if (equipamento == null)
                    {
                        bool resultado = await UtilDisplayAlert.DisplayAlertYesNo(UtilMensagens.MenuPrincipalEquipamentoNaoEncontradoPorQrCodeCadastrarEquipamentoPerguntar, UtilMensagens.ItemPrincipalTitulo, UtilMensagens.Sim, UtilMensagens.Nao);
                        if (resultado)
                        {
                            var equi = await UtilEquipamento.Intancia.NovoEquipamento(new CydaTro.Objetos.Equipamentos.Equipamento()
                            {
                                Identificador = id
                            });

                            if (equi != null)
                                MostreDetalhesEquipamento(equi);
                        }
                    }
                    else
                    {
                        MostreDetalhesEquipamento(equipamento.Equipamento);
                    }
                }
            }
            catch (Exception exc)
            {
                UtilEx.MostreExTela(exc);
            }
        }

        /// <summary>
        /// Both the found and the newly created paths come through here, so the detail screen
        /// always receives a full record reloaded by CodigoApp rather than the object passed in.
        /// </summary>
        private void MostreDetalhesEquipamento(CydaTro.Objetos.Equipamentos.Equipamento equipamento)
        {
            var equi = ServicoDeEquipamento.Instancia.GetEquipamentoFull(equipamento.CodigoApp);
            UtilEquipamento.Intancia.ShowEquipamento(equi, true);
        }
        #endregion

        /// <summary>
        /// Bound to the Chat command; loads the contacts screen as the home content.
        /// </summary>
        private void MostreConversas()
        {
            UtilTrace.Instancia.TraceMenu("Chat");
            VelneviaNavegacao.CarregueHome<ContatosViewModel, ContatosView>();
        }

        private async void MostreConfiguracoes()
        {
            await VelneviaNavegacao.PushNavegacao<ConfiguracaoViewModel, ConfiguracaoView>();
        }

        /// <summary>
        /// Opens the external referral page only if the user confirms in the popup.
        /// </summary>
        public async Task MostreIndiqueGanhe()
        {
            try
            {
                var result = await UtilPopup.ShowMensagemIndiqueGanhe();

                if (result)
                {
                    await Browser.OpenAsync("https://indique.example/ganhe", BrowserLaunchMode.SystemPreferred);
                }
            }
            catch (Exception exc)
            {
                // On failure the user sees a fixed alert, and the exception is passed to
                // UtilExcessao without rethrowing.
                await UtilDisplayAlert.DisplayAlertOk("Ocorreu um erro ao abrir o link de indique e ganhe!", false);
                UtilExcessao.TrateExcessao(exc, false);
            }
        }

        /// <summary>
        /// Bound to the Notificacoes command; records the choice and pushes the notifications page.
        /// </summary>
        private async void MostreNotificacoes()
        {
            UtilTrace.Instancia.TraceMenu("Notificações");
            await VelneviaNavegacao.PushNavegacao<NotificacoesViewModel, NotificacoesView>();
        }

        #region INICIE MENU
        /// <summary>
        /// Resets and rebuilds all header and menu state. Any synchronous exception is shown on
        /// screen rather than thrown to the constructor.
        /// </summary>
        public void InicieMenu()
        {
            try
            {
                ItensDoMenu = new ObservableCollection<ItemDeMenuViewModel>();
                showSync = true;
                // Example: a non-basic user allowed to see chat gives false == false && true ==
                // true, so the value is true. A basic user, or no user at all, gives false.
                velneviaFull = UtilAmbiente.UserLogado?.VelneviaBasicAtivo == false && UtilAmbiente.UserLogado?.PodeVisualizaChat == true;
                showScan = UtilAmbiente.VelneviaServiceAtivo;

                ConfigurePerfil();
                // MonteMenuAsync is started without awaiting, so the badge counts below may be set
                // before the later menu items and the battery flags are filled in.
                MonteMenuAsync();
                MostreQtdeNot();
                MostreQtdDeMensagem();
            }
            catch (Exception exc)
            {
                UtilEx.MostreExTela(exc);
            }
        }

        /// <summary>
        /// Mosta as notificações não visualizadas do usuário
        /// </summary>
        private void MostreQtdeNot()
        {
            // Reads the unread notification count and sets the badge. Errors go to UtilExcessao
            // without being shown, leaving the previous badge as it was.
            try
            {
                int qtde = ServicoDeNotificacaoMobile.Instancia.ObtenhaQuantidadeDeNotificacoesNaoVisualizadas();
                if (qtde > 0)
                {
                    ShowQtdeNotificacoes = true;
                    // Example: 3 unread shows "3", while 12 unread shows "9+".
                    txtQtdeNotificacoes = qtde < 10
                        ? qtde.ToString()
                        : "9+";
                }
                else
                {
                    ShowQtdeNotificacoes = false;
                }
            }
            catch (Exception exc)
            {
                UtilExcessao.TrateExcessao(exc, false);
            }
        }

        /// <summary>
        /// Mosta a quantidade de mensagens não lidas no chat
        /// </summary>
        private void MostreQtdDeMensagem()
        {
            // The chat badge counts group messages plus private messages. Example: 4 group and 7
            // private give 11, shown as "9+".
            try
            {
                // Mostra as mensagens dos grupos serviço
                var qtde = ServicoDeMensagemGrupo.ObtenhaServico().ObtenhaQtdeMsgGrupoNaoVisualizadas();

                // Mostra as mensagens privadas
                qtde += ServicoDeMensagemPrivada.ObtenhaServico().ObtenhaQtdeMensagensRecebidasNaoVisualizadas();

                if (qtde > 0)
                {
                    ShowQtdeChat = true;
                    TxtQtdeChat = qtde < 10
                        ? qtde.ToString()
                        : "9+";
                }
                else
                {
                    ShowQtdeChat = false;
                }
            }
            catch (Exception exc)
            {
                UtilExcessao.TrateExcessao(exc, false);
            }
        }

        /// <summary>
        /// Also reached through the static ReloadPerfil hook. The icon is shown first and is
        /// replaced by the photo only once ShowFoto finds a path.
        /// </summary>
        private void ConfigurePerfil()
        {
            // Controls the new-task button from the environment flag, whether or not a user is
            // logged in.
            ShowNovaTarefa = UtilAmbiente.PodeAbrirTarefaNoApp;

            ConfigureMostraFoto(true);
            if (UtilAmbiente.UserLogado != null)
            {
                var usuario = UtilAmbiente.UserLogado;
                UsuarioNome = UtilString.FormataNome(usuario.Nome);
                UsuarioCargo = UtilString.FormataNome(usuario.Cargo);
                ShowFoto();
            }
            else
            {
                // With no user logged in, only the name gets a placeholder; UsuarioCargo keeps its
                // previous value and the icon stays visible.
                UsuarioNome = "Aguarde..";
            }
        }

        /// <summary>
        /// Builds the menu in a fixed order. Agenda, Despesas and Clientes come first, then the
        /// manager-only items, then the service items, then Configurações and the referral item.
        /// Example: a manager on basic access with the service active and service permission gets
        /// Agenda, Clientes, Colaboradores, Mapa, Produtos, Serviços, Equipamentos, Orçamentos and
        /// Configurações.
        /// </summary>
        private async Task MonteMenuAsync()
        {
            // OS: INFORMACOES
            var itemInformacoes = new ItemDeMenuTelaPrincipal()
            {
                Id = ItemDeMenu.Agenda,
                Titulo = "Agenda",
                IconeFA = FontAwesome.FACalendar
            };

            // DESPESAS: INFORMACOES
            var itemDespesas = new ItemDeMenuTelaPrincipal()
            {
                Id = ItemDeMenu.Despesas,
                Titulo = "Despesas",
                IconeFA = FontAwesome.FAMoney
            };

            // CLIENTES
            var itemClientes = new ItemDeMenuTelaPrincipal()
            {
                Id = ItemDeMenu.Clientes,
                Titulo = "Clientes",
                IconeFA = FontAwesome.FAHandshakeO
            };

            // These first three items must stay in this order, because the basic-access removal
            // below deletes the item at index 1 and relies on it being Despesas.
            ItensDoMenu.AddRangeSafe(new List<ItemDeMenuViewModel>
            {
                new ItemDeMenuViewModel()
                {
                    Objeto = itemInformacoes,
                    Titulo = itemInformacoes.Titulo ,
                    iconeFa = itemInformacoes.IconeFA,
                },

                new ItemDeMenuViewModel()
                {
                    Objeto = itemDespesas,
                    Titulo = itemDespesas.Titulo ,
                    iconeFa = itemDespesas.IconeFA,
                },

                new ItemDeMenuViewModel()
                {
                    Objeto = itemClientes,
                    Titulo = itemClientes.Titulo ,
                    iconeFa = itemClientes.IconeFA,
                }
            });

            // Colaboradores and Mapa are appended after the first three, so index 1 is still
            // Despesas when the basic-access check runs.
            if (UtilAmbiente.MostraOpcoesDeGestor)
            {
                // COLABORADORES
                var itemColaboradores = new ItemDeMenuTelaPrincipal()
                {
                    Id = ItemDeMenu.Colaboradores,
                    Titulo = "Colaboradores",
                    IconeFA = FontAwesome.FAUser
                };
                await ItensDoMenu.AddSafeAsync(new ItemDeMenuViewModel()
                {
                    Objeto = itemColaboradores,
                    Titulo = itemColaboradores.Titulo,
                    iconeFa = itemColaboradores.IconeFA
                });
            }

            if (UtilAmbiente.MostraOpcoesDeGestor)
            {
                // MAPA
                var itemMapa = new ItemDeMenuTelaPrincipal()
                {
                    Id = ItemDeMenu.Mapa,
                    Titulo = "Mapa",
                    IconeFA = FontAwesome.FAMap
                };
                await ItensDoMenu.AddSafeAsync(new ItemDeMenuViewModel()
                {
                    Objeto = itemMapa,
                    Titulo = itemMapa.Titulo ,
                    iconeFa = itemMapa.IconeFA,
                });
            }

            // The removal goes by position, not by Id. Inserting anything before Despesas would
            // remove the wrong item.
            if (UtilAmbiente.UserLogado?.VelneviaBasicAtivo ?? false)
            {
                // Para usuários que são do acesso básico, o menu de despesas deve ser removido.
                ItensDoMenu.RemoveAt(1);
            }

            // Every item in this block appears only when the service flag is on. Serviços also
            // requires the user's service permission.
            if (UtilAmbiente.VelneviaServiceAtivo)
            {
                // CATALOGO
                var itemProduto = new ItemDeMenuTelaPrincipal()
                {
                    Id = ItemDeMenu.Produtos,
                    Titulo = "Produtos",
                    IconeFA = FontAwesome.FABook
                };
                await ItensDoMenu.AddSafeAsync(new ItemDeMenuViewModel()
                {
                    Objeto = itemProduto,
                    Titulo = itemProduto.Titulo ,
                    iconeFa = itemProduto.IconeFA,
                });

                if (UtilAmbiente.UserLogado?.PodeVisualizarCadastrarServico ?? false)
                {
                    var itemServico = new ItemDeMenuTelaPrincipal()
                    {
                        Id = ItemDeMenu.Servicos,
                        Titulo = "Serviços",
                        IconeFA = FontAwesome.FAWrench
                    };
                    await ItensDoMenu.AddSafeAsync(new ItemDeMenuViewModel()
                    {
                        Objeto = itemServico,
                        Titulo = itemServico.Titulo,
                        iconeFa = itemServico.IconeFA
                    });
                }

                // EQUIPAMENTOS
                var itemEquipamento = new ItemDeMenuTelaPrincipal()
                {
                    Id = ItemDeMenu.Equipamentos,
                    Titulo = "Equipamentos",
                    IconeFA = FontAwesome.FAAdjust
                };
                await ItensDoMenu.AddSafeAsync(new ItemDeMenuViewModel()
                {
                    Objeto = itemEquipamento,
                    Titulo = itemEquipamento.Titulo,
                    iconeFa = itemEquipamento.IconeFA
                });

                // ORCAMENTOS
                var itemOrcamentos = new ItemDeMenuTelaPrincipal()
                {
                    Id = ItemDeMenu.Orcamentos,
                    Titulo = "Orçamentos",
                    IconeFA = FontAwesome.FAMoney
                };


                await ItensDoMenu.AddSafeAsync(new ItemDeMenuViewModel()
                {
                    Objeto = itemOrcamentos,
                    Titulo = itemOrcamentos.Titulo ,
                    iconeFa = itemOrcamentos.IconeFA,
                });
            }

            // CONFIGURACOES
            var itemConfiguracoes = new ItemDeMenuTelaPrincipal()
            {
                Id = ItemDeMenu.Configuracoes,
                Titulo = "Configurações",
                IconeFA = FontAwesome.FACog
            };
            // Configurações is always added, after any service items.
            await ItensDoMenu.AddSafeAsync(new ItemDeMenuViewModel()
            {
                Objeto = itemConfiguracoes,
                Titulo = itemConfiguracoes.Titulo,
                iconeFa = itemConfiguracoes.IconeFA
            });

            // The referral item is last. Its Id is handled by the IndiqueGanhe case in the menu
            // switch.
            if (UtilAmbiente.MostraBotaoIndiqueGanhe)
            {
                // Indique e Ganhe
                var itemIndique = new ItemDeMenuTelaPrincipal()
                {
                    Id = ItemDeMenu.IndiqueGanhe,
                    Titulo = "Indique e Ganhe!",
                    IconeFA = FontAwesome.FAMoney
                };
                await ItensDoMenu.AddSafeAsync(new ItemDeMenuViewModel()
                {
                    Objeto = itemIndique,
                    Titulo = itemIndique.Titulo,
                    iconeFa = itemIndique.IconeFA
                });
            }

            // The two warning flags are read only after every menu item has been appended.
            showOtimizacaoBateria = await AmbienteForms.Instancia.GetStatusOtimizacaoBateriaAndroid();
            ShowNotificacaoPushDesativada = await AmbienteForms.Instancia.GetStatusNotificacaoPushDesativadaAndroid();
        }

        /// <summary>
        /// Also reached through the static ReloadFoto hook. The icon shows until the path lookup
        /// returns a non-empty path; an empty path leaves the icon in place.
        /// </summary>
        private void ShowFoto()
        {
            ConfigureMostraFoto(true);

            // Carregar de forma asincrona
            Task.Factory.StartNew(async () =>
            {
                // Dereferences UserLogado without a null check; ConfigurePerfil calls this only
                // after checking that a user is logged in.
                string path = await UtilAmbiente.UserLogado.GetFotoPerfilPath();
                if (!string.IsNullOrEmpty(path))
                {
                    Imagem = ImageSource.FromFile(path);
                    ConfigureMostraFoto(false);
                }
            });
        }

        /// <summary>
        /// true shows the icon and hides the photo; false does the reverse. Keeping the two flags
        /// opposite is what stops both from showing at once.
        /// </summary>
        private void ConfigureMostraFoto(bool ShowFA)
        {
            if (ShowFA)
            {
                MostraFotoPick = false;
                MostraFotoFA = true;
            }
            else
            {
                MostraFotoPick = true;
                MostraFotoFA = false;
            }
        }
        #endregion

        /// <summary>
        /// Bound to the DetalhePerfil command; pushes the profile page.
        /// </summary>
        private async void MostreDetalhesPerfil()
        {
            UtilTrace.Instancia.TraceMenu("Perfil");
            await VelneviaNavegacao.PushNavegacao<PerfilViewModel, PerfilView>();
        }

        /// <summary>
        /// Bound to the Volte command; navigates back through VelneviaNavegacao.Voltar with true.
        /// </summary>
        private void FinalizeTela()
        {
            VelneviaNavegacao.Voltar(true);
        }

        /// <summary>
        /// Asks the system to ignore battery optimisation, then reads the status again. The warning
        /// therefore reflects the user's actual choice, not just the request.
        /// </summary>
        private async void AbrirConfiguracaoOtimizacaoBateria()
        {
            await DependencyService.Get<IControladorPermissoes>().SolicitePermissaoIgnorarOtimizacaoBateria();
            bool resultado = await AmbienteForms.Instancia.GetStatusOtimizacaoBateriaAndroid();
            showOtimizacaoBateria = resultado;
        }
    }
}
