using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CydaTro.Velnevia_WebService;
using Xunit;

namespace QuaroTro.Tests
{
    // Job 1-2: the core's SOAP client logs in against stubs/Servidor, started on a free local port with a
    // temporary data folder; the password goes as UtilCriptografia makes it.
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
            servidor = await Servidor.Program.Inicie( PortaLivre(), PortaLivre(), Path.Combine( Path.GetTempPath(), "quarotro-servidor-" + Guid.NewGuid().ToString( "N" ) ) );
        }

        public async Task DisposeAsync()
        {
            await servidor.DisposeAsync();
        }

        private Velnevia_WebServiceSoapClient Cliente() => new Velnevia_WebServiceSoapClient( Velnevia_WebServiceSoapClient.EndpointConfiguration.Velnevia_WebServiceSoap, servidor.Url + "/Velnevia_WebService.asmx" );

        private Task<UsuarioApp> Entre( string login, string senha, string aparelho )
        {
            var ws = Cliente();
            var fim = new TaskCompletionSource<UsuarioApp>();
            ws.EfetueLoginAppCompleted += ( s, e ) => { if( e.Error != null ) fim.SetException( e.Error ); else fim.SetResult( e.Result ); };
            ws.EfetueLoginAppAsync( "", login, UtilCriptografia.Criptografe( senha ), aparelho, "Fabricante-Modelo", "14", DateTime.Now.ToString( "yyyy-MM-ddTHH:mm:ss" ) );
            return fim.Task;
        }

        [Fact]
        public async Task SenhaCertaEntraSenhaErradaNaoEOutroAparelhoELiberado()
        {
            var usuario = await Entre( "tecnico", "senha123", "aparelho-1" );
            Assert.NotNull( usuario );
            Assert.Equal( 101, usuario.Codigo );
            Assert.False( usuario.LogadoEmOutroAparelho );
            Assert.False( string.IsNullOrEmpty( usuario.TokenAuth ) );

            Assert.Null( await Entre( "tecnico", "errada", "aparelho-1" ) );
            Assert.Null( await Entre( "bloqueado", "senha123", "aparelho-1" ) );

            Assert.True( (await Entre( "outro", "senha123", "aparelho-1" )).LogadoEmOutroAparelho );
            var ws = Cliente();
            var liberado = new TaskCompletionSource<Exception>();
            ws.DesconecteAppCompleted += ( s, e ) => liberado.SetResult( e.Error );
            ws.DesconecteAppAsync( "", "outro" );
            Assert.Null( await liberado.Task );
            Assert.False( (await Entre( "outro", "senha123", "aparelho-1" )).LogadoEmOutroAparelho );
        }
    }
}
