using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Login;
using QuaroTro.Telas.Views;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // The core's login (WebServiceLogin, real SOAP client) against stubs/Servidor on a free port,
    // server data and app DB in a temporary folder. Wrong password and blocked account refused, a login held
    // elsewhere freed by DesconecteApp, the right one downloads the agenda.
    public class LoginTests : IAsyncLifetime
    {
        private Servidor.Execucao servidor;

        public async Task InitializeAsync()
        {
            var pasta = AmbienteDeTeste.NovaPasta();
            servidor = await AmbienteDeTeste.InicieServidor( pasta );
            AmbienteDeTeste.PrepareApp( pasta );
        }

        public async Task DisposeAsync()
        {
            UtilAmbiente.UserLogado = null;
            await servidor.DisposeAsync();
        }

        [Fact]
        public async Task SenhaCertaEntraSenhaErradaNaoEOutroAparelhoELiberado()
        {
            Assert.Equal( Enumeradores.RetornoLogin.UserOuSenhaInvalido, await AmbienteDeTeste.Entre( "tecnico", "errada" ) );
            Assert.Equal( Enumeradores.RetornoLogin.UserOuSenhaInvalido, await AmbienteDeTeste.Entre( "bloqueado", "senha123" ) );

            Assert.Equal( Enumeradores.RetornoLogin.EstaLogadoEmOutroAparelho, await AmbienteDeTeste.Entre( "outro", "senha123" ) );
            Assert.True( await WebServiceLogin.DesconecteApp( "outro" ) );

            Assert.Equal( Enumeradores.RetornoLogin.Ok, await AmbienteDeTeste.Entre( "tecnico", "senha123" ) );
            Assert.Equal( 101, UtilAmbiente.UserLogado.Codigo );
            Assert.Equal( "101;", UtilAmbiente.idApp.Substring( 0, 4 ) );
            // FinalizeLogin brought the seed's agenda of "tecnico" (7 tasks, 3 of them today) and its clients.
            Assert.True( UtilAmbiente.Logado );
            using( var db = new AppDb() )
            {
                Assert.Equal( 7, db.ExecuteScalar<int>( "select count(*) from tbTarefa" ) );
                Assert.Equal( 3, db.ExecuteScalar<int>( "select count(*) from tbCliente" ) );
            }

            // The login DesconecteApp freed is taken on this device.
            Assert.Equal( Enumeradores.RetornoLogin.Ok, await AmbienteDeTeste.Entre( "outro", "senha123" ) );
        }

        // A login that differs from the device's user starts the DB again (ReinicieAmbiente): the product
        // lines of the earlier user's tasks go with the rest of its data.
        [Fact]
        public async Task ReinicioDoAmbienteApagaOsValoresDasTarefas()
        {
            Assert.Equal( Enumeradores.RetornoLogin.Ok, await AmbienteDeTeste.Entre( "tecnico", "senha123" ) );
            using( var db = new AppDb() )
                db.Insert( new ProdutoAssociadoTarefa { NomeProduto = "Filtro de ar", ValorUnitario = "45.90", Quantidade = 2, CodigoTarefa = 4 } );

            ServicoDeAmbiente.ObtenhaServico().ReinicieAmbiente();

            using( var db = new AppDb() )
                Assert.Equal( 0, db.ExecuteScalar<int>( "select count(*) from tbProdutoAssociadoTarefa" ) );
        }
    }

    // Through the app as the phone starts it (MainActivity -> App) against stubs/Servidor:
    // wrong password alerts, the right one opens the home, a login held elsewhere is freed on the validation
    // screen, the demonstration page opens in the browser, and log off goes back to the login page.
    public class LoginTelaTests : IAsyncLifetime
    {
        private readonly string pasta = AmbienteDeTeste.NovaPasta();
        private Servidor.Execucao servidor;
        private readonly List<string> alertas = new List<string>();

        public async Task InitializeAsync()
        {
            servidor = await AmbienteDeTeste.InicieServidor( pasta );
            AmbienteDeTeste.PrepareApp( pasta );
            AmbienteDeTeste.InicieForms();
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>( this, "Xamarin.SendAlert", ( p, a ) => { lock( alertas ) alertas.Add( a.Message ); a.SetResult( true ); } );
            await AmbienteDeTeste.NaUi( () => Android.Hospedeiro.InicieAtividade( typeof( QuaroTro.Droid.MainActivity ) ) );
        }

        public async Task DisposeAsync()
        {
            MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.AlertArguments>( this, "Xamarin.SendAlert" );
            UtilAmbiente.UserLogado = null;
            await servidor.DisposeAsync();
        }

        // The login page where it stands, under any modal: the start-up reminders of an earlier test's login (App.InitAsync ->
        // AppLembretes, pushed once their screen is built) may come over it after this start.
        private static LoginPage Login()
        {
            var raiz = (LoginPage)Application.Current.MainPage;
            raiz.IsPlatformEnabled = true;
            return raiz;
        }

        private static async Task Entre( string login, string senha )
        {
            await AmbienteDeTeste.NaUi( () =>
            {
                var vm = (LoginViewModel)Login().BindingContext;
                vm.Login = login;
                vm.Senha = senha;
                vm.Entrar.Execute( null );
            } );
        }

        [Fact]
        public async Task SenhaErradaAlertaCertaAbreAHomeELogoffVoltaAoLogin()
        {
            Assert.IsType<LoginPage>( Application.Current.MainPage );
            await Entre( "tecnico", "errada" );
            Assert.True( await AmbienteDeTeste.Espere( () => { lock( alertas ) return alertas.Contains( "Login ou senha inválida." ); } ) );

            await Entre( "tecnico", "senha123" );
            Assert.True( await AmbienteDeTeste.Espere( () => Application.Current.MainPage is HomePage ), AmbienteDeTeste.Excessoes() );
            using( var db = new AppDb() )
                Assert.Equal( 3, db.ExecuteScalar<int>( "select count(*) from tbTarefa where DataDaTarefa >= ? and DataDaTarefa < ?", System.DateTime.Today.Ticks, System.DateTime.Today.AddDays( 1 ).Ticks ) );

            // Log off from the app, as the profile's "Desconectar" does once confirmed.
            var logoff = AmbienteDeTeste.NaUi( () => QuaroTro.Util.AmbienteForms.Instancia.EfetueLogOff( Enumeradores.MotivoLogOff.ViaApp ) );
            Assert.True( await AmbienteDeTeste.Espere( () => Application.Current.MainPage is LoginPage ), AmbienteDeTeste.Excessoes() );
            Assert.False( UtilAmbiente.Logado );
            await logoff;
        }

        [Fact]
        public async Task LoginEmOutroAparelhoELiberadoNaValidacao()
        {
            await Entre( "outro", "senha123" );
            Assert.True( await AmbienteDeTeste.Espere( () => Achado<ValidacaoLoginViewModel>( Application.Current.MainPage ) != null ) );
            await AmbienteDeTeste.NaUi( () => Achado<ValidacaoLoginViewModel>( Application.Current.MainPage ).DesconecteApp.Execute( null ) );
            Assert.True( await AmbienteDeTeste.Espere( () => Application.Current.MainPage is HomePage ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( 104, UtilAmbiente.UserLogado.Codigo );
        }

        // The login page's demonstration button opens its page in the browser.
        [Fact]
        public async Task DemonstracaoAbreAPaginaNoNavegador()
        {
            var avisos = new List<string>();
            System.Action<string> aviso = t => { lock( avisos ) avisos.Add( t ); };
            Android.Hospedeiro.Aviso += aviso;
            try
            {
                string url = null;
                await AmbienteDeTeste.NaUi( () =>
                {
                    var vm = (LoginViewModel)Login().BindingContext;
                    Assert.True( vm.VisibilidadeBotaoDemonstracao );
                    url = vm.UrlDemonstracaoGratis;
                    vm.EsqueceuSenha.Execute( url );
                } );
                lock( avisos )
                    Assert.Contains( "Abrir: " + new System.Uri( url ), avisos );
            }
            finally
            {
                Android.Hospedeiro.Aviso -= aviso;
            }
        }

        // The view model of that kind on the screen: the page, its modals, and what they hold.
        private static T Achado<T>( Element e ) where T : class
        {
            if( e.BindingContext is T vm )
                return vm;
            var filhos = ((IElementController)e).LogicalChildren.Concat( e == Application.Current.MainPage ? ((Page)e).Navigation.ModalStack : Enumerable.Empty<Element>() );
            return filhos.Select( Achado<T> ).FirstOrDefault( x => x != null );
        }
    }
}
