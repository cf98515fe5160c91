using System;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using CydaTro.WebServiceSoap;
using Newtonsoft.Json.Linq;
using QuaroTro.Telas.ViewModels.Perfil;
using QuaroTro.Telas.Views.Perfil;
using Xunit;

namespace QuaroTro.Tests
{
    // Profile, sync and settings through the services and SOAP wrappers the profile, sync and
    // settings screens call (their view models are not in the build yet), against stubs/Servidor.
    public class PerfilTests : TesteComLogin
    {
        private UsuarioApp UsuarioNoServidor() => banco.Leia<UsuarioApp>( banco.ObtenhaConta( 101 ).Json );

        // A new profile photo is uploaded to the storage (through the upload the Android start wires)
        // and its address reaches the user on the server; the phone marks it sent.
        [Fact]
        public async Task FotoDePerfilSobeParaOServidor()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( UtilAmbienteAndroid ).TypeHandle );
            var foto = System.IO.Path.Combine( UtilDiretorio.DiretorioRaiz, "perfil.png" );
            System.IO.File.WriteAllBytes( foto, new byte[] { 137, 80, 78, 71, 1, 2, 3 } );

            await ServicoDeUsuario.ObtenhaServico().AtualizeFotoPerfilAsync( foto );

            Assert.True( ServicoDeUsuario.ObtenhaServico().ObtenhaUserLogado().SyncFoto, AmbienteDeTeste.Excessoes() );
            var url = UsuarioNoServidor().UrlFotoPerfil;
            Assert.EndsWith( ".png", url );
            Assert.Equal( new byte[] { 137, 80, 78, 71, 1, 2, 3 }, await new System.Net.Http.HttpClient().GetByteArrayAsync( url ) );
        }

        // A new base point is kept on the phone and goes up with the user's sync.
        [Fact]
        public async Task PontoBaseAlteradoSobePelaSync()
        {
            ServicoDeUsuario.ObtenhaServico().AlterePontoBaseUsuario( 101, -23.52, -46.61 );
            Assert.False( ServicoDeUsuario.ObtenhaServico().ObtenhaUserLogado().SyncBase );

            await WebServiceUsuario.SincronizeAsync();

            Assert.True( ServicoDeUsuario.ObtenhaServico().ObtenhaUserLogado().SyncBase );
            Assert.Equal( -23.52, UsuarioNoServidor().LatitudeBase );
            Assert.Equal( -46.61, UsuarioNoServidor().LongitudeBase );
        }

        // A permission the server changed reaches the logged user when the profile asks again.
        [Fact]
        public async Task PermissaoAlteradaNoServidorChegaAoUsuario()
        {
            Assert.True( UtilAmbiente.UserLogado.PodeCriarFatura );
            var conta = banco.ObtenhaConta( 101 );
            var json = JObject.Parse( conta.Json );
            json["PodeCriarFatura"] = false;
            conta.Json = json.ToString();
            banco.Atualize( conta );

            Assert.NotNull( await WebServiceUsuario.ObtenhaConfigUsuario() );

            Assert.False( UtilAmbiente.UserLogado.PodeCriarFatura );
        }

        // What waits to be sent is counted per area, and "sync now" sends it all.
        [Fact]
        public async Task SyncAgoraEnviaOQueEstavaPendente()
        {
            await ServicoDeDespesa.Instancia.SalveDespesaAsync( new Despesa( 0, 1, DateTime.Now, "Gasolina", 120, false ) );
            ServicoDeProduto.Instancia.SalveEditeNovoProduto( new Produto { Nome = "Parafuso", Ativo = true, ValorUnitario = "1,00", Sync = false } );
            var pendentes = ServicoDeAmbiente.ObtenhaServico().GetDadosNaoSincronizados();
            Assert.Equal( 1, pendentes.Single( p => p.Entidade == Enumeradores.DadosToSync.Despesas ).Quantidade );
            Assert.Equal( 1, pendentes.Single( p => p.Entidade == Enumeradores.DadosToSync.Produtos ).Quantidade );

            Assert.True( await UtilSync.SincronizeDadosSeguroAsync(), AmbienteDeTeste.Excessoes() );

            Assert.All( ServicoDeAmbiente.ObtenhaServico().GetDadosNaoSincronizados(), p => Assert.Equal( 0, p.Quantidade ) );
            Assert.Single( banco.Liste<DespesaApp>() );
        }

        // The connection test answers through the server.
        [Fact]
        public async Task TesteDeConexaoRespondeDoServidor()
        {
            Assert.True( await WebServiceAuditoriaApp.TesteConexao() );
        }

        // An error the app caught is kept, and "report errors" sends it to the server.
        [Fact]
        public async Task ErroCapturadoEEnviadoAoServidor()
        {
            UtilExcessao.TrateExcessao( new InvalidOperationException( "falha de teste 81" ), true );

            await UtilExcessao.DescarregueExcessoesAssync( TimeSpan.FromSeconds( 30 ) );

            Assert.True( await AmbienteDeTeste.Espere( () => banco.Liste<Servidor.Ocorrencia>().Any( o => o.Texto.Contains( "falha de teste 81" ) ) ) );
        }

        // "reload all" clears the download marks (ServicoDeAmbiente.ReloadTodasInformacoes, less the
        // background sync it starts), and the sync's first step downloads again what was lost on the phone.
        [Fact]
        public async Task RecarregarTudoBaixaDeNovo()
        {
            ServicoDeCliente.ObtenhaServico().ResetListaDeClientes();
            Assert.Empty( ServicoDeCliente.ObtenhaServico().ObtenhaClientesApresentacao( "" ) );

            ServicoDeTarefa.ObtenhaServico().ResetFlagsControleTarefa();
            new CydaTro.Mapeadores.MapeadorDeAmbiente().ReloadTodasInformacoes();
            Assert.False( UtilAmbiente.Ambiente.SincronizouClientes );

            await WebServiceLogin.FinalizeLoginAssync( UtilAmbiente.UserLogado );

            Assert.Equal( 3, ServicoDeCliente.ObtenhaServico().ObtenhaClientesApresentacao( "" ).Count );
        }
    }
    // "Usar localização atual" on the base-point screen: the profile in memory (its text, "Ver no mapa") and the server take the new point.
    public class PontoBaseNaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task NovoPontoBaseValeParaOPerfil()
        {
            typeof( ZalsaTra.UtilGpsAndroid ).GetProperty( "UltimoGpsSolicitado", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).SetValue( null, null );
            var vm = (PerfilPontoBaseViewModel)(await Abra<PerfilPontoBaseViewModel, PerfilPontoBaseView>()).BindingContext;
            Android.Hospedeiro.EntreguePosicao( -23.5614, -46.6559, 17 );
            await AmbienteDeTeste.NaUi( () => vm.TrateItem( 2 ) );
            Assert.True( await AmbienteDeTeste.Espere( () => vm.LatitudeLongitude == "-23.5614, -46.6559" ), vm.LatitudeLongitude + AmbienteDeTeste.Excessoes() );
            Assert.Equal( (-23.5614, -46.6559), (UtilAmbiente.UserLogado.LatitudeBase, UtilAmbiente.UserLogado.LongitudeBase) );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Leia<UsuarioApp>( banco.ObtenhaConta( 101 ).Json ).LatitudeBase == -23.5614 ), AmbienteDeTeste.Excessoes() );
        }
    }
}
