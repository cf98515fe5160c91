using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Configuracoes;
using QuaroTro.Telas.Views.Configuracoes;
using QuaroTro.Util;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // The app as the phone starts it (MainActivity -> App, the Android controllers registered), then the
    // login of "tecnico" against stubs/Servidor: screens are opened and tapped as a finger would, alerts
    // answered with their first button (Ok / Sim).
    public abstract class TesteNaTela : IAsyncLifetime
    {
        protected readonly string pasta = AmbienteDeTeste.NovaPasta();
        protected Servidor.Execucao servidor;
        protected Servidor.Banco banco;
        protected readonly List<string> alertas = new List<string>();

        // MainActivity moves the app's database into the Android data folder: the login comes after it.
        public async Task InitializeAsync()
        {
            servidor = await AmbienteDeTeste.InicieServidor( pasta );
            Assert.True( await AmbienteDeTeste.FimDaSincronizacao() );
            AmbienteDeTeste.PrepareApp( pasta );
            AmbienteDeTeste.InicieForms();
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>( this, "Xamarin.SendAlert", ( p, a ) => { lock( alertas ) alertas.Add( a.Message ); a.SetResult( true ); } );
            await AmbienteDeTeste.NaUi( () => Android.Hospedeiro.InicieAtividade( typeof( QuaroTro.Droid.MainActivity ) ) );
            await AmbienteDeTeste.NaUi( () => Application.Current.MainPage.IsPlatformEnabled = true );
            banco = AmbienteDeTeste.BancoDoServidor( pasta );
            PrepareConta( banco.ObtenhaConta( 101 ) );
            Assert.Equal( Enumeradores.RetornoLogin.Ok, await AmbienteDeTeste.Entre( Login, "senha123" ) );
            Assert.True( await AmbienteDeTeste.FimDaSincronizacao() );
        }

        protected virtual string Login => "tecnico";

        /// <summary>The user's account on the server as the login will find it.</summary>
        protected virtual void PrepareConta( Servidor.Conta conta )
        {
        }

        public virtual async Task DisposeAsync()
        {
            MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.AlertArguments>( this, "Xamarin.SendAlert" );
            UtilAmbiente.UserLogado = null;
            await servidor.DisposeAsync();
        }

        protected Task<bool> Alertou( string texto ) => AmbienteDeTeste.Espere( () => { lock( alertas ) return alertas.Any( a => a.Contains( texto ) ); } );

        /// <summary>The screen on top (the content of the last navigation modal), once it is of that kind.</summary>
        protected static async Task<T> Aberta<T>() where T : ContentView
        {
            T tela = null;
            if( !await AmbienteDeTeste.Espere( () => (tela = Topo() as T) != null ) )
                Assert.Fail( typeof( T ).Name + " não abriu; no topo: " + Topo() + " " + (Topo()?.BindingContext as QuaroTro.Telas.ViewModels.Erro.ErroViewModel)?.Erro );
            return tela;
        }

        private static ContentView Topo() => (Application.Current.MainPage.Navigation.ModalStack.LastOrDefault()?.BindingContext as NavegacaoViewModel)?.Conteudo;

        /// <summary>Whether the screen leaves the top in time.</summary>
        protected static Task<bool> Fechou( ContentView tela ) => AmbienteDeTeste.Espere( () => Topo() != tela );

        /// <summary>Taps "Voltar" on the screen on top.</summary>
        protected static Task Volte() => AmbienteDeTeste.NaUi( () => ((NavegacaoViewModel)Application.Current.MainPage.Navigation.ModalStack.Last().BindingContext).Voltar.Execute( null ) );

        /// <summary>Opens a screen as the menu does.</summary>
        protected static async Task<TView> Abra<TViewModel, TView>( params object[] args ) where TViewModel : BaseViewModel where TView : ContentView
        {
            await AmbienteDeTeste.NaUi( () => VelneviaNavegacao.PushNavegacao<TViewModel, TView>( true, args ) );
            return await Aberta<TView>();
        }

        /// <summary>A finger on the row of that title in the screen's list, once it shows.</summary>
        protected static async Task Toque( ContentView tela, string titulo )
        {
            Assert.True( await AmbienteDeTeste.Espere( () => Linha( tela, titulo ) != null ), titulo );
            await AmbienteDeTeste.NaUi( () => Descendentes( tela ).OfType<ListView>().First().SelectedItem = Linha( tela, titulo ) );
        }

        protected static CelulaGenericaViewModel Linha( ContentView tela, string titulo ) =>
            Descendentes( tela ).OfType<ListView>().First().ItemsSource.Cast<CelulaGenericaViewModel>().ToList().FirstOrDefault( c => c.Titulo == titulo );

        protected static IEnumerable<Element> Descendentes( Element e ) =>
            ((IElementController)e).LogicalChildren.SelectMany( f => new[] { f }.Concat( Descendentes( f ) ) );

        /// <summary>A finger on the item of that title in the popup on top, once it shows.</summary>
        protected static async Task ToqueNoPopup( string titulo )
        {
            TapGestureRecognizer toque = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (toque = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.ToList().SelectMany( Descendentes ).OfType<View>().SelectMany( v => v.GestureRecognizers )
                .OfType<TapGestureRecognizer>().FirstOrDefault( t => (t.CommandParameter as ItemPopup)?.Titulo == titulo )) != null ), titulo );
            await AmbienteDeTeste.NaUi( () => toque.Command.Execute( toque.CommandParameter ) );
        }

        /// <summary>"Galeria" in the camera-or-gallery popup, a picture the phone hands over, and "Salvar" in the photo editor.</summary>
        protected async Task EscolhaFotoNaGaleria()
        {
            var arquivo = System.IO.Path.Combine( pasta, "foto.png" );
            using( var bmp = new SkiaSharp.SKBitmap( 8, 8 ) )
            using( var png = System.IO.File.Create( arquivo ) )
                SkiaSharp.SKImage.FromBitmap( bmp ).Encode( SkiaSharp.SKEncodedImageFormat.Png, 100 ).SaveTo( png );
            Pacotes.Telefone.EntregueFoto( arquivo );
            await ToqueNoPopup( "Galeria" );
            FotoViewModel editor = null;
            // "Salvar" takes a finger once the photo shows, processed (the button is disabled until then).
            Assert.True( await AmbienteDeTeste.Espere( () => (editor = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault()?.BindingContext as FotoViewModel)?.Salvar != null
                && editor.EnableSalvar && editor.ListaImagens.ToList().Count > 0 ), AmbienteDeTeste.Excessoes() );
            Assert.True( editor.ShowBotaoSalvar, "o editor da foto não oferece Salvar" );
            await AmbienteDeTeste.NaUi( () => editor.Salvar.Execute( null ) );
        }
    }

    // The settings screens (Configurações), opened from its list as the menu opens it.
    public class ConfiguracoesTests : TesteNaTela
    {
        private static async Task<T> AbraDaLista<T>( string item ) where T : ContentView
        {
            await Toque( await Abra<ConfiguracaoViewModel, ConfiguracaoView>(), item );
            return await Aberta<T>();
        }

        // With the camera taken back, "Permitir todas" asks Android for it again; allowed on the phone,
        // the list shows it granted.
        [Fact]
        public async Task PermitirTodasPedeOQueFaltaEAtualizaALista()
        {
            lock( Pacotes.Telefone.PermissoesRevogadas )
                Pacotes.Telefone.PermissoesRevogadas.Add( Plugin.Permissions.Abstractions.Permission.Camera );
            try
            {
                var tela = await AbraDaLista<ConfigPermissoesView>( "Permissões" );
                Assert.True( await AmbienteDeTeste.Espere( () => Linha( tela, "Câmera" )?.Indicador == Enumeradores.IndicadorCellView.Info ) );

                await AmbienteDeTeste.NaUi( () => ((ConfigPermissoesViewModel)tela.BindingContext).Permitir.Execute( null ) );

                Pacotes.Dialogo pedido = null;
                Assert.True( await AmbienteDeTeste.Espere( () => (pedido = Pacotes.Telefone.Dialogos.FirstOrDefault( d => d.Mensagem.Contains( "Camera" ) )) != null ), AmbienteDeTeste.Excessoes() );
                pedido.Responda( "Permitir" );
                Assert.True( await AmbienteDeTeste.Espere( () => Linha( tela, "Câmera" )?.Indicador == Enumeradores.IndicadorCellView.Go ), AmbienteDeTeste.Excessoes() );
            }
            finally
            {
                lock( Pacotes.Telefone.PermissoesRevogadas )
                    Pacotes.Telefone.PermissoesRevogadas.Remove( Plugin.Permissions.Abstractions.Permission.Camera );
            }
        }

        // The list opened and closed, then opened again: the camera allowed from the detail of the open list
        // refreshes that list only, not the one already closed.
        [Fact]
        public async Task PermissaoDoDetalheAtualizaSoAListaAberta()
        {
            var fechada = await AbraDaLista<ConfigPermissoesView>( "Permissões" );
            var lista = ((ConfigPermissoesViewModel)fechada.BindingContext).ItensPermissao;
            Assert.True( await AmbienteDeTeste.Espere( () => lista.Count == 7 ) );
            await Volte();
            await Aberta<ConfiguracaoView>();
            var mudancas = 0;
            lista.CollectionChanged += ( s, e ) => mudancas++;

            lock( Pacotes.Telefone.PermissoesRevogadas )
                Pacotes.Telefone.PermissoesRevogadas.Add( Plugin.Permissions.Abstractions.Permission.Camera );
            try
            {
                var tela = await AbraDaLista<ConfigPermissoesView>( "Permissões" );
                await Toque( tela, "Câmera" );
                var detalhe = await Aberta<ConfigPermissoesShowView>();
                await AmbienteDeTeste.NaUi( () => ((ConfigPermissoesShowViewModel)detalhe.BindingContext).Permitir.Execute( null ) );
                Pacotes.Dialogo pedido = null;
                Assert.True( await AmbienteDeTeste.Espere( () => (pedido = Pacotes.Telefone.Dialogos.FirstOrDefault( d => d.Mensagem.Contains( "Camera" ) )) != null ), AmbienteDeTeste.Excessoes() );
                pedido.Responda( "Permitir" );
                Assert.True( await AmbienteDeTeste.Espere( () => Linha( tela, "Câmera" )?.Indicador == Enumeradores.IndicadorCellView.Go ), AmbienteDeTeste.Excessoes() );
                Assert.True( await AmbienteDeTeste.Espere( () => Linha( tela, "Dados em segundo plano" ) != null ) );
                Assert.Equal( 0, mudancas );
            }
            finally
            {
                lock( Pacotes.Telefone.PermissoesRevogadas )
                    Pacotes.Telefone.PermissoesRevogadas.Remove( Plugin.Permissions.Abstractions.Permission.Camera );
            }
        }

        // "Testar GPS" takes the phone's position (here a fix the phone had before the test, its last known
        // location) and tells its precision.
        [Fact]
        public async Task TesteDeGpsMostraAPrecisaoDaPosicao()
        {
            // A fresh process: no position kept from an earlier request.
            typeof( ZalsaTra.UtilGpsAndroid ).GetProperty( "UltimoGpsSolicitado", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).SetValue( null, null );
            var tela = await AbraDaLista<ConfigGpsView>( "GPS" );
            Android.Hospedeiro.EntreguePosicao( -23.5614, -46.6559, 17 );

            await AmbienteDeTeste.NaUi( () => ((ConfigGpsViewModel)tela.BindingContext).TestarGps.Execute( null ) );

            Assert.True( await AmbienteDeTeste.Espere( () =>
            {
                lock( alertas ) return alertas.Any( a => a.Contains( "determinamos sua localização com 17 metro(s) de precisão" ) );
            } ), AmbienteDeTeste.Excessoes() );
        }

        // "Versão do App" lists the app's version and Android's, as the host reports them.
        [Fact]
        public async Task VersaoDoAppEDoAndroid()
        {
            var tela = await AbraDaLista<ConfigVersaoAppView>( "Versão do App" );

            var pacote = Android.App.Application.Context.PackageManager.GetPackageInfo( Android.App.Application.Context.PackageName, 0 );
            Assert.Equal( pacote.VersionName, Linha( tela, "Versão do app" ).Subtitulo );
            Assert.Equal( Android.OS.Build.VERSION.Release, Linha( tela, "Versão do android" ).Subtitulo );
        }

        // "Enviar dados suporte" uploads the app's SQLite file to the storage and says so.
        [Fact]
        public async Task DadosDeSuporteSobemParaOArmazenamento()
        {
            await Toque( await Abra<ConfiguracaoViewModel, ConfiguracaoView>(), "Enviar dados suporte" );

            Assert.True( await Alertou( "Dados enviados com sucesso" ), AmbienteDeTeste.Excessoes() );
            using( var db = new SQLite.SQLiteConnection( System.IO.Path.Combine( pasta, "servidor", "servidor.db3" ) ) )
            {
                var arquivo = Assert.Single( db.Query<Servidor.Arquivo>( "select * from Arquivo where Chave like ?", "%/bdapp/%.db3" ) );
                Assert.Equal( "SQLite format 3", System.Text.Encoding.ASCII.GetString( arquivo.Conteudo, 0, 15 ) );
            }
        }

        // "Performance" flips the photo limit of the questionnaires once confirmed; tbAmbiente keeps it.
        [Fact]
        public async Task PerformanceGuardaOLimiteDeFotos()
        {
            await Toque( await Abra<ConfiguracaoViewModel, ConfiguracaoView>(), "Performance" );
            var performance = await Aberta<ConfigPerformanceView>();

            await Toque( performance, "Limitar miniaturas de fotos nos questionários" );

            Assert.True( await Alertou( "Desabilitar limite de fotos nos questionários?" ) );
            using( var db = new AppDb() )
                Assert.True( await AmbienteDeTeste.Espere( () => !db.ExecuteScalar<bool>( "select PermitidoLimiteFotoQuestionario from tbAmbiente" ) ) );
        }
    }
}
