using System;
using System.Threading.Tasks;
using Android;
using QuaroTro.Controladores;
using QuaroTro.Droid;
using QuaroTro.Droid.Activitys;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // Start as Android does it: the host creates the MainLauncher activity (SplashActivity), which
    // starts MainActivity; its OnCreate starts Forms, registers the Android controllers and loads the
    // App (which starts the Android environment), then closes the splash.
    public class InicioAndroidTests
    {
        [Fact]
        public async Task SplashAbreMainActivityQueCriaOApp()
        {
            AmbienteDeTeste.PrepareApp( AmbienteDeTeste.NovaPasta() );
            AmbienteDeTeste.InicieForms();

            var inicial = Hospedeiro.AtividadeInicial( typeof( MainActivity ).Assembly );
            Assert.Equal( typeof( SplashActivity ), inicial );

            var appAnterior = Application.Current;
            await AmbienteDeTeste.NaUi( () => Hospedeiro.InicieAtividade( inicial ) );

            // MainActivity is created after the splash's OnCreate returns, and makes the App in its own.
            var limite = DateTime.UtcNow.AddSeconds( 30 );
            while( !(Application.Current is App && Application.Current != appAnterior && Hospedeiro.AtividadeCorrente is MainActivity) && DateTime.UtcNow < limite )
                await Task.Delay( 50 );
            // Application.Current is set by the base constructor: let MainActivity.OnCreate finish on the UI loop.
            await AmbienteDeTeste.NaUi( () => { } );

            Assert.IsType<App>( Application.Current );
            Assert.Same( MainActivity.Activity, Hospedeiro.AtividadeCorrente );
            Assert.IsType<QuaroTro.Droid.Controladores.ControladorDeAmbiente>( DependencyService.Get<IControladorDeAmbiente>() );
            Assert.True( DependencyService.Get<IControladorDeAmbiente>().FormsIniciado() );

            // The App started the Android environment: the database is in the app's files folder.
            Assert.True( System.IO.File.Exists( UtilDiretorioAndroid.ObtenhaDiretorioBDFull() ) );
        }
    }
}
