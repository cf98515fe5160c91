using System;
using System.IO;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using Xunit;

namespace QuaroTro.Tests
{
    // The start-up environment (UtilAmbiente.InicieAmbiente, as UtilAmbienteAndroid calls it) on a
    // first run and on the next start after a login, whose first sync sends what was left waiting; the
    // periodic sync then runs at most once every five minutes.
    public class InicioTests : IAsyncLifetime
    {
        private readonly string pasta = AmbienteDeTeste.NovaPasta();
        private Servidor.Execucao servidor;

        public async Task InitializeAsync() => servidor = await AmbienteDeTeste.InicieServidor( pasta );

        public async Task DisposeAsync() => await servidor.DisposeAsync();

        // A start of the app's process in its data folder: nothing of a previous run in memory.
        private void Partida( string app )
        {
            UtilAmbiente.UserLogado = null;
            UtilAmbiente.TokenNovaArquitetura = null;
            typeof( UtilSync ).GetField( "_ultimaExecucao", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).SetValue( null, DateTime.MinValue );
            UtilAmbiente.InicieAmbiente( Path.Combine( app, "app.db3" ), app, "aparelho-teste", "1.0", "14", 1, "serial-teste", Enumeradores.SO.Android );
        }

        [Fact]
        public async Task PrimeiraPartidaSemLoginEPartidaSeguinteSincronizaOQueFicou()
        {
            AmbienteDeTeste.InicieForms();
            var app = Path.Combine( pasta, "app" );
            Directory.CreateDirectory( app );
            Android.Hospedeiro.Inicie( app );

            Partida( app );
            Assert.False( UtilAmbiente.Logado );
            using( var db = new AppDb() )
                Assert.Equal( 1, db.ExecuteScalar<int>( "select count(*) from tbAmbiente where EfetuoLogin = 0" ) );

            Assert.Equal( Enumeradores.RetornoLogin.Ok, await AmbienteDeTeste.Entre( "tecnico", "senha123" ) );
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            ServicoDeTarefa.ObtenhaServico().AtualizeKmTarefa( tarefa.CodigoInterno, 12 );

            Partida( app );
            Assert.True( UtilAmbiente.Logado );
            Assert.Equal( 101, UtilAmbiente.UserLogado.Codigo );
            var banco = AmbienteDeTeste.BancoDoServidor( pasta );
            // Sent, and marked sent once the server took it (the start's sync is over).
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 3 ).Quilometragem == 12 && ServicoDeTarefa.ObtenhaServico().ObtenhaKmNaoSync().Count == 0 ), AmbienteDeTeste.Excessoes() );

            // Within five minutes of that sync, the next one does nothing.
            ServicoDeTarefa.ObtenhaServico().AtualizeKmTarefa( tarefa.CodigoInterno, 20 );
            await UtilSync.SincronizeAsync( "teste" );
            Assert.Equal( 12, banco.Obtenha<TarefaApp>( 3 ).Quilometragem );
            Assert.Single( ServicoDeTarefa.ObtenhaServico().ObtenhaKmNaoSync() );
        }
    
        // Leaving from the app keeps the data for the next login; a logoff the server asks for wipes it.
        [Fact]
        public async Task LogoffPeloAppGuardaOsDadosPedidoPeloAdmApaga()
        {
            AmbienteDeTeste.PrepareApp( pasta );
            Assert.Equal( Enumeradores.RetornoLogin.Ok, await AmbienteDeTeste.Entre( "tecnico", "senha123" ) );

            UtilAmbiente.EfetueLogOff( Enumeradores.MotivoLogOff.ViaApp );
            Assert.False( UtilAmbiente.Logado );
            using( var db = new AppDb() )
                Assert.Equal( 7, db.ExecuteScalar<int>( "select count(*) from tbTarefa" ) );

            Assert.Equal( Enumeradores.RetornoLogin.Ok, await AmbienteDeTeste.Entre( "tecnico", "senha123" ) );
            UtilAmbiente.EfetueLogOff( Enumeradores.MotivoLogOff.SolicitadoAdm );
            Assert.False( UtilAmbiente.Logado );
            Assert.Null( UtilAmbiente.UserLogado );
            using( var db = new AppDb() )
                Assert.Equal( 0, db.ExecuteScalar<int>( "select count(*) from tbTarefa" ) );
        }
    }
}
