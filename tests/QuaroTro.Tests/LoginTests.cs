using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.WebServiceSoap;
using Xunit;

namespace QuaroTro.Tests
{
    // Jobs 1-2: the core's login (WebServiceLogin, real SOAP client) against stubs/Servidor, started on a
    // free local port with a temporary data folder; the app's DB in a temporary folder too. Wrong password
    // and blocked account refused, a login held elsewhere freed by DesconecteApp, the right one downloads.
    public class LoginTests : IAsyncLifetime
    {
        private Servidor.Execucao servidor;

        private static int PortaLivre()
        {
            var l = new TcpListener( IPAddress.Loopback, 0 );
            l.Start();
            var porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        public async Task InitializeAsync()
        {
            var pasta = Path.Combine( Path.GetTempPath(), "quarotro-teste-" + Guid.NewGuid().ToString( "N" ) );
            servidor = await Servidor.Program.Inicie( PortaLivre(), PortaLivre(), Path.Combine( pasta, "servidor" ) );
            Environment.SetEnvironmentVariable( "QUAROTRO_URL_SOAP", servidor.Url + "/Velnevia_WebService.asmx" );
            Directory.CreateDirectory( Path.Combine( pasta, "app" ) );
            UtilBD.ArquivoBDFull = Path.Combine( pasta, "app", "app.db3" );
            AppDb.dbProvider.Start();
            UtilDiretorio.DiretorioRaiz = Path.Combine( pasta, "app" );
            UtilBD.CrieBanco();
        }

        public async Task DisposeAsync()
        {
            await servidor.DisposeAsync();
        }

        private static Task<Enumeradores.RetornoLogin> Entre( string login, string senha ) => WebServiceLogin.EfetueLogin( login, UtilCriptografia.Criptografe( senha ), "aparelho-teste", "Fabricante-Modelo", "14" );

        [Fact]
        public async Task SenhaCertaEntraSenhaErradaNaoEOutroAparelhoELiberado()
        {
            Assert.Equal( Enumeradores.RetornoLogin.UserOuSenhaInvalido, await Entre( "tecnico", "errada" ) );
            Assert.Equal( Enumeradores.RetornoLogin.UserOuSenhaInvalido, await Entre( "bloqueado", "senha123" ) );

            Assert.Equal( Enumeradores.RetornoLogin.EstaLogadoEmOutroAparelho, await Entre( "outro", "senha123" ) );
            Assert.True( await WebServiceLogin.DesconecteApp( "outro" ) );

            Assert.Equal( Enumeradores.RetornoLogin.Ok, await Entre( "tecnico", "senha123" ) );
            Assert.Equal( 101, UtilAmbiente.UserLogado.Codigo );
            Assert.Equal( "101;", UtilAmbiente.idApp.Substring( 0, 4 ) );
            // FinalizeLogin brought the seed's agenda of "tecnico" (7 tasks, 3 of them today) and its registers.
            Assert.True( UtilAmbiente.Logado );
            using( var db = new AppDb() )
            {
                Assert.Equal( 7, db.ExecuteScalar<int>( "select count(*) from tbTarefa" ) );
                Assert.Equal( 3, db.ExecuteScalar<int>( "select count(*) from tbCliente" ) );
            }

            // The login DesconecteApp freed is taken on this device.
            Assert.Equal( Enumeradores.RetornoLogin.Ok, await Entre( "outro", "senha123" ) );
        }
    }
}
