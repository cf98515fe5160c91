using System.Threading.Tasks;
using CydaTro;
using CydaTro.WebServiceSoap;
using Xunit;

namespace QuaroTro.Tests
{
    // Jobs 1-2: the core's login (WebServiceLogin, real SOAP client) against stubs/Servidor on a free port,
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
    }
}
