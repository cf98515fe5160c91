using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using Newtonsoft.Json.Linq;
using QuaroTro.Droid;
using QuaroTro.Telas.Componentes.Popup;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Agenda;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // Jobs that hand off to something outside the app: the user logged in, MainActivity started as the
    // phone starts it (the Android controllers registered), and what the Android host is handed (an
    // intent, a link, a share) read from what it shows the phone (Hospedeiro.Aviso).
    public abstract class TesteForaDoApp : TesteNaTela
    {
        private readonly List<string> avisos = new List<string>();

        protected TesteForaDoApp()
        {
            Android.Hospedeiro.Aviso += Avise;
        }

        public override Task DisposeAsync()
        {
            Android.Hospedeiro.Aviso -= Avise;
            return base.DisposeAsync();
        }

        private void Avise( string texto )
        {
            lock( avisos )
                avisos.Add( texto );
        }

        /// <summary>Waits for the host to show the phone what it was handed.</summary>
        protected async Task Abriu( string texto )
        {
            Assert.True( await AmbienteDeTeste.Espere( () => { lock( avisos ) return avisos.Contains( texto ); } ), string.Join( "\n", avisos ) + "\n" + AmbienteDeTeste.Excessoes() );
        }

        /// <summary>Taps the row of that title in the list popup (UtilPopup.ShowAsync) once it is up.</summary>
        protected static async Task Escolha( string titulo )
        {
            Assert.True( await AmbienteDeTeste.Espere( () => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupView ) );
            await AmbienteDeTeste.NaUi( () =>
            {
                var linha = PopupNavigation.Instance.PopupStack.Last().FindByName<StackLayout>( "lstItens" ).Children.OfType<Grid>()
                    .Single( l => l.Children.OfType<StackLayout>().Single().Children.OfType<Label>().First().Text == titulo );
                var toque = (TapGestureRecognizer)linha.GestureRecognizers.Single();
                toque.Command.Execute( toque.CommandParameter );
            } );
        }
    }

    // Calls, routes and shares from the task detail and the client detail.
    public class ForaDoAppTarefaTests : TesteForaDoApp
    {
        private static Tarefa DoDia( long codigo ) => ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasApresentacao( DateTime.Today, new List<Enumeradores.FiltroShowTarefa>() ).Single( t => t.CodigoTarefa == codigo );

        // "Ligar" offers the client's number and its contacts'; the one picked goes to the dialer.
        [Fact]
        public async Task LigarAbreODiscadorComONumeroEscolhido()
        {
            await AmbienteDeTeste.NaUi( () => new TarefaShowViewModel( DoDia( 3 ) ).LigarCliente.Execute( null ) );
            await Escolha( "João Padeiro" );
            await Abriu( "Abrir: android.intent.action.DIAL tel:(11) 98888-0001" );
        }

        // A client without a phone of its own calls its only contact straight away.
        [Fact]
        public async Task LigarSemTelefoneDoClienteChamaOContato()
        {
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( DoDia( 3 ).CodigoCliente );
            cliente.Contato = null;
            await AmbienteDeTeste.NaUi( () => QuaroTro.Util.UtilCliente.Instancia.Telefone( cliente ) );
            await Abriu( "Abrir: android.intent.action.DIAL tel:(11) 98888-0001" );
        }

        // The client's address opens the route in the maps app.
        [Fact]
        public async Task DestinoDoClienteAbreARotaNoMapa()
        {
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 1L );
            await AmbienteDeTeste.NaUi( () => new ClienteShowViewModel( cliente, false ).DestinoCliente.Execute( null ) );
            await Abriu( "Abrir: https://www.google.com/maps/dir/?api=1&travelmode=driving&destination=-23.5489,-46.6388" );
        }

        // "Compartilhar" hands the task's text and its link to the share sheet.
        [Fact]
        public async Task CompartilharEntregaOLinkDaTarefa()
        {
            var tarefa = DoDia( 3 );
            await AmbienteDeTeste.NaUi( () => new TarefaShowViewModel( tarefa ).shareTarefa.Execute( null ) );
            await Escolha( "Compartilhar" );
            await Abriu( $"Compartilhar: {tarefa.TextoShare} https://app.example/informacoes/tarefa/0b7f3c1e-5a9d-4e21-8c3b-000000000003?chave=chave0003" );
        }
    }

    // The settings screen's links and "Encerrar aplicativo".
    public class ForaDoAppConfiguracaoTests : TesteForaDoApp
    {
        [Fact]
        public async Task TermosEPrivacidadeAbremNoNavegador()
        {
            await AmbienteDeTeste.NaUi( () => new ConfiguracaoViewModel().TrateItemEscolhidoAsync( (int)Enumeradores.ConfigItensPerfil.ItemTermoDeUso ) );
            await Abriu( "Abrir: https://www.velnevia.com/termos-de-uso" );
            await AmbienteDeTeste.NaUi( () => new ConfiguracaoViewModel().TrateItemEscolhidoAsync( (int)Enumeradores.ConfigItensPerfil.ItemPolPrivacidade ) );
            await Abriu( "Abrir no navegador: https://www.velnevia.com/politica-de-privacidade" );
        }

        // IAndroidKillProcess kills the app's process: its activities go and its UI loop ends.
        [Fact]
        public async Task EncerrarAplicativoTerminaOApp()
        {
            Thread ui = null;
            await AmbienteDeTeste.NaUi( () =>
            {
                ui = Thread.CurrentThread;
                return new ConfiguracaoViewModel().TrateItemEscolhidoAsync( (int)Enumeradores.ConfigItensPerfil.ItemEncerrarApp );
            } );
            var parou = ui.Join( TimeSpan.FromSeconds( 15 ) );
            // The phone starts the app again: a new UI loop, which the other tests run on.
            if( parou )
                AmbienteDeTeste.InicieForms();
            Assert.True( parou );
            await Abriu( "O app foi encerrado" );
            Assert.Null( Android.Hospedeiro.AtividadeCorrente );
        }
    }

    // Support, referral and battery links from the main menu and the home's banner.
    public class ForaDoAppMenuTests : TesteForaDoApp
    {
        // The account may see offers.
        protected override void PrepareConta( Servidor.Conta conta )
        {
            var json = JObject.Parse( conta.Json );
            json["PodeVisualizarPropaganda"] = true;
            conta.Json = json.ToString();
            banco.Atualize( conta );
        }

        // "Suporte" offers a call or a chat, each handed to its app.
        [Fact]
        public async Task SuporteLigaOuAbreOChat()
        {
            MenuPrincipalViewModel menu = null;
            await AmbienteDeTeste.NaUi( () => ( menu = new MenuPrincipalViewModel() ).Suporte.Execute( null ) );
            await Escolha( "Por telefone" );
            await Abriu( "Abrir: android.intent.action.DIAL tel:+550000000000" );

            await AmbienteDeTeste.NaUi( () => menu.Suporte.Execute( null ) );
            await Escolha( "Pelo Whatsapp" );
            await Abriu( "Abrir: https://wa.me/550000000000" );
        }

        // An account that may see offers has "Indique e Ganhe!" in the menu; its popup opens the page.
        [Fact]
        public async Task IndiqueEGanheAbreAOfertaNoNavegador()
        {
            MenuPrincipalViewModel menu = null;
            await AmbienteDeTeste.NaUi( () => menu = new MenuPrincipalViewModel() );
            // The menu fills on the UI loop (AddSafeAsync).
            Assert.True( await AmbienteDeTeste.Espere( () => menu.ItensDoMenu.ToList().Any( i => i.Titulo == "Indique e Ganhe!" ) ) );
            await AmbienteDeTeste.NaUi( () => menu.TrateMenuEscolhido( menu.ItensDoMenu.Single( i => i.Titulo == "Indique e Ganhe!" ) ) );
            Assert.True( await AmbienteDeTeste.Espere( () => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupMensagemIndiqueGanhe ) );
            await AmbienteDeTeste.NaUi( () => ((PopupMensagemIndiqueGanhe)PopupNavigation.Instance.PopupStack.Last()).ViewModel.AbrirIndiqueGanhe.Execute( null ) );
            await Abriu( "Abrir no navegador: https://indique.example/ganhe" );
        }

        // The battery banner opens the system's screen that exempts the app from battery optimisation.
        [Fact]
        public async Task BannerDaBateriaAbreAConfiguracaoDoSistema()
        {
            await AmbienteDeTeste.NaUi( () => new HomeViewModel().ConfigOtimizacaoBateria.Execute( null ) );
            await Abriu( "Abrir: android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS package:app.velnevia" );
        }
    }

    // A new version announced by push is shown at the next start (AmbienteForms.NotifiqueNovaVersaoApp,
    // as App starts it) with the days left of the running one; "Atualizar" opens the store.
    public class NovaVersaoTests : TesteForaDoApp
    {
        [Fact]
        public async Task NovaVersaoMostraAExpiracaoEAbreALoja()
        {
            var aviso = new CydaTro.ObjetosJSON.NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.NovaVersao, 0, 0, UtilAmbiente.NumeroCompilacao + 1, 0, 0, ((int)UtilAmbiente.SistemaOperacional).ToString(), null );
            await UtilNotificacaoRemota.ProcessaDadosDoServidorAsync( new List<string> { Newtonsoft.Json.JsonConvert.SerializeObject( aviso ) }, "SNS" );

            QuaroTro.Util.AmbienteForms.Instancia.NotifiqueNovaVersaoApp();
            var tela = await Aberta<QuaroTro.Telas.Views.Lembrete.NovaVersaoAppView>();
            Assert.True( await AmbienteDeTeste.Espere( () => Descendentes( tela ).OfType<Label>().Any( l => l.Text == "Esta versão expira em 15 dias" ) ), AmbienteDeTeste.Excessoes() );

            await AmbienteDeTeste.NaUi( () => Descendentes( tela ).OfType<Button>().Single( b => b.Text == "Atualizar" ).SendClicked() );
            await Abriu( "Abrir: https://play.google.com/store/apps/details?id=app.velnevia" );
        }
    }
}
