using System;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.SignalR;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using QuaroTro.EnumForms;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Conversa;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // Chat and notifications through the services the chat and notification screens call, and
    // the chat over the server's SignalR hub.
    public class ComunicacaoTests : TesteComLogin
    {
        // The user's groups came with the login; a message received counts as unread until the
        // conversation is opened; one sent with the real-time channel down is marked as failed.
        [Fact]
        public async Task ConversaRecebeMarcaVistaEFalhaSemCanal()
        {
            var grupo = Assert.Single( ServicoDeGrupo.ObtenhaServico().ObtenhaGrupos( 0, 10 ) );
            Assert.Equal( 3, ServicoDeGrupo.ObtenhaServico().ObtenhaUsersDoGrupo( grupo.Codigo ).Count );

            var mensagens = ServicoDeMensagemPrivada.ObtenhaServico();
            mensagens.TrateNovaMensagemRecebida( new MensagemPrivada { CodigoAbs = 77, CodigoDe = 102, CodigoPara = 101, DataLocal = DateTime.Now, DataRemetente = DateTime.Now, MsgTexto = "Pode passar na padaria?" } );
            mensagens.TrateNovaMensagemRecebida( new MensagemPrivada { CodigoAbs = 77, CodigoDe = 102, CodigoPara = 101, DataLocal = DateTime.Now, DataRemetente = DateTime.Now, MsgTexto = "Pode passar na padaria?" } );
            Assert.Equal( 1, mensagens.ObtenhaQtdeMensagensRecebidasNaoVisualizadas( 102 ) );

            await mensagens.AtualizeTodasMensagensVisualizadasTelaChatAsync( 102 );
            Assert.Equal( 0, mensagens.ObtenhaQtdeMensagensRecebidasNaoVisualizadas( 102 ) );

            var enviada = new MensagemPrivada { CodigoDe = 101, CodigoPara = 102, DataLocal = DateTime.Now, ehMsgEnviada = true, MsgTexto = "Passo às 15h" };
            enviada.CodigoInterno = mensagens.SalveMsgPrivada( enviada );
            Assert.Equal( 0, await mensagens.EnvieMsgPrivadaAsync( enviada ) );
            Assert.Contains( mensagens.ObtenhaHistoricoMsg( 102, 0, 10 ), m => m.CodigoInterno == enviada.CodigoInterno && m.ErroNoEnvio );
        }

        // Chat over the hub: the app connects; the other user's device (a hub connection with the gestor's
        // login) shows on line; the conversation refuses an empty message, sends a typed one, which reaches
        // the other device and is kept by the server, and gets its receipt back; the answer shows in it, read.
        [Fact]
        public async Task ConversaPeloHubComOutroAparelho()
        {
            AmbienteDeTeste.InicieForms();
            // The events as the Android start hands them on once a user is logged in (UtilAmbienteAndroid).
            QuaroTro.Util.Eventos.Instancia.Inicie();
            var gestor = banco.ObtenhaConta( 102 );
            gestor.Token = "token-do-gestor";
            banco.Atualize( gestor );
            var idAppGestor = "102;token-do-gestor";
            var recebidas = new System.Collections.Concurrent.ConcurrentQueue<object[]>();
            var entregues = new System.Collections.Concurrent.ConcurrentQueue<long>();
            using var outroAparelho = new HubConnection( servidor.Url + "/" );
            var hub = outroAparelho.CreateHubProxy( "VelneviaHub" );
            hub.On<object[]>( "onMsgTextoPrivada", recebidas.Enqueue );
            hub.On<long, int>( "onMensagemPrivadaEntregueDestino", ( codigo, interno ) => entregues.Enqueue( codigo ) );
            try
            {
                Assert.True( await SignalRCliente.ConecteAsync() );
                await outroAparelho.Start();
                Assert.True( await hub.Invoke<bool>( "ReconecteDevice", idAppGestor, 102L, 1, "outro", DateTime.Now, "", "1.0", 1 ) );
                Assert.True( await AmbienteDeTeste.Espere( () => ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario( 102 ).OnLine ) );

                var conversa = new ConversaViewModel( new CelulaContatoViewModel { TipoContato = EnumTipoContato.Usuario, Contato = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario( 102 ) } );
                await AmbienteDeTeste.NaUi( () => { conversa.MensagemUsuario = "  "; conversa.EnviarMensagem.Execute( null ); } );
                Assert.Empty( ServicoDeMensagemPrivada.ObtenhaServico().ObtenhaHistoricoMsg( 102, 0, 10 ) );
                await AmbienteDeTeste.NaUi( () => { conversa.MensagemUsuario = "Chego às 15h"; conversa.EnviarMensagem.Execute( null ); } );

                Assert.True( await AmbienteDeTeste.Espere( () => !recebidas.IsEmpty ) );
                recebidas.TryPeek( out var buffer );
                Assert.Equal( "Chego às 15h", (string)buffer[4] );
                Assert.Equal( 101L, Convert.ToInt64( buffer[2] ) );
                var codigo = Convert.ToInt64( buffer[0] );
                var noServidor = banco.Liste( "MsgPvtApp" ).Single( m => (long)m["CodigoMsg"] == codigo );
                Assert.Equal( "Chego às 15h", (string)noServidor["Msg"] );
                Assert.Equal( 102L, (long)noServidor["CodigoPara"] );

                await hub.Invoke( "NotifiqueMensagemTextoPrivadaEntregue", idAppGestor, 101L, codigo, Convert.ToInt32( buffer[1] ), DateTime.Now );
                Assert.True( await AmbienteDeTeste.Espere( () => ServicoDeMensagemPrivada.ObtenhaServico().ObtenhaHistoricoMsg( 102, 0, 10 ).Any( m => m.CodigoAbs == codigo && m.EntregueDestino ) ) );

                var resposta = await hub.Invoke<long>( "EnvieMensagemTextoPrivada", idAppGestor, 7, 102L, 101L, "Bruno Gestor", "Ana Técnica", DateTime.Now, "Combinado" );
                Assert.True( await AmbienteDeTeste.Espere( () => entregues.Contains( resposta ) ) );
                // The conversation with the sender is open: the answer shows in it and is read.
                Assert.True( await AmbienteDeTeste.Espere( () => conversa.Mensagens.ToList().Any( m => m.Mensagem == "Combinado" ) ) );
                Assert.True( await AmbienteDeTeste.Espere( () => ServicoDeMensagemPrivada.ObtenhaServico().ObtenhaQtdeMensagensRecebidasNaoVisualizadas( 102 ) == 0 ) );
            }
            finally
            {
                // The conversation closes, as its page's Disappearing closes it.
                await AmbienteDeTeste.NaUi( () => typeof( ConversaViewModel ).GetProperty( nameof( ConversaViewModel.CarregueNovaMensagemPrivada ) ).SetValue( null, null ) );
                SignalRCliente.Desconecte();
            }
        }

        // After a restart of the server: the app's hub connection takes up again the connection token it had, so
        // a message goes out and the server keeps it.
        [Fact]
        public async Task ConversaVoltaAposReinicioDoServidor()
        {
            AmbienteDeTeste.InicieForms();
            try
            {
                Assert.True( await SignalRCliente.ConecteAsync() );
                await servidor.DisposeAsync();
                Assert.True( await AmbienteDeTeste.Espere( () => !SignalRCliente.SignalR.Conectado ) );
                servidor = await Servidor.Program.Inicie( new Uri( servidor.Url ).Port, int.Parse( Environment.GetEnvironmentVariable( "QUAROTRO_MQTT_PORTA" ) ), System.IO.Path.Combine( pasta, "servidor" ) );
                Assert.True( await AmbienteDeTeste.Espere( () => SignalRCliente.SignalR.Conectado ) );

                var mensagens = ServicoDeMensagemPrivada.ObtenhaServico();
                var enviada = new MensagemPrivada { CodigoDe = 101, CodigoPara = 102, DataLocal = DateTime.Now, ehMsgEnviada = true, MsgTexto = "De volta" };
                enviada.CodigoInterno = mensagens.SalveMsgPrivada( enviada );
                Assert.True( await mensagens.EnvieMsgPrivadaAsync( enviada ) > 0 );
                Assert.Contains( banco.Liste( "MsgPvtApp" ), m => (string)m["Msg"] == "De volta" );
            }
            finally
            {
                SignalRCliente.Desconecte();
            }
        }

        // A notification kept by the app is listed with its title, counted until seen, and
        // removed when the task it names goes away.
        [Fact]
        public void NotificacaoListadaVistaERemovida()
        {
            var servico = ServicoDeNotificacaoMobile.Instancia;
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasApresentacao( DateTime.Today, new System.Collections.Generic.List<Enumeradores.FiltroShowTarefa>() ).First();
            servico.SalveNotificacao( new NotificacaoMobile { Chave = tarefa.CodigoTarefa, TabelaAlteracao = Enumeradores.Alteracao.Tarefas, Tipo = Enumeradores.NotificacaoMobile.NovaTarefa,
                DataCriacao = DateTime.Now, AgendadoPara = DateTime.Now, ObjetoJson = JsonConvert.SerializeObject( tarefa ), ShowNoMenuNotificacoes = true } );

            Assert.Equal( 1, servico.ObtenhaQuantidadeDeNotificacoesNaoVisualizadas() );
            Assert.Equal( "Nova tarefa", servico.ObtenhaNotificacoesToShow( 0 ).SelectMany( g => g.Value ).Single().Titulo );

            servico.AtualizeNotificacoesVisualizadas();
            Assert.Equal( 0, servico.ObtenhaQuantidadeDeNotificacoesNaoVisualizadas() );

            servico.DeleteNotificacao( tarefa.CodigoTarefa, Enumeradores.NotificacaoMobile.NovaTarefa );
            Assert.Empty( servico.ObtenhaNotificacoesToShow( 0 ).SelectMany( g => g.Value ) );
        }
    }

    // Chat on its screens: the menu's "Conversas" (for a user who may see the chat) opens the contacts, and a
    // contact tapped opens its conversation.
    public class ConversaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task ConversasDoMenuAbremAConversaDoContato()
        {
            // The menu the start after a login caches (App.InicieApp), opened as the home's "Menu" opens it.
            await AmbienteDeTeste.NaUi( () => QuaroTro.Util.GerenciadorDeCache.Paginas.AdicionePaginasPrincipais() );
            await AmbienteDeTeste.NaUi( () => QuaroTro.Util.VelneviaNavegacao.Push<QuaroTro.Telas.ViewModels.MenuPrincipalViewModel, QuaroTro.Telas.Views.MenuPrincipalPage>( false ) );
            Xamarin.Forms.Button conversas = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (conversas = Application.Current.MainPage.Navigation.ModalStack.OfType<QuaroTro.Telas.Views.MenuPrincipalPage>().SelectMany( Descendentes )
                .OfType<Xamarin.Forms.Button>().FirstOrDefault( b => b.Text == "Conversas" && b.IsVisible )) != null ) );
            await AmbienteDeTeste.NaUi( () => conversas.SendClicked() );

            QuaroTro.Telas.Views.Conversa.ContatosView contatos = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (contatos = Descendentes( Application.Current.MainPage ).OfType<QuaroTro.Telas.Views.Conversa.ContatosView>().FirstOrDefault()) != null ) );
            var lista = Descendentes( contatos ).OfType<Xamarin.Forms.ListView>().Single();
            QuaroTro.Telas.Models.CelulaContatoViewModel bruno = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (bruno = lista.ItemsSource?.Cast<QuaroTro.Telas.Models.CelulaContatoViewModel>().ToList().FirstOrDefault( c => c.NomeContato == "Bruno Gestor" )) != null ) );
            await AmbienteDeTeste.NaUi( () => lista.SelectedItem = bruno );

            var conversa = await Aberta<QuaroTro.Telas.Views.Conversa.ConversaView>();
            var vm = (QuaroTro.Telas.ViewModels.Conversa.ConversaViewModel)conversa.BindingContext;
            Assert.Same( bruno, vm.CelulaContato );
            // Leaving it as Android does (the page disappears), so no later test's messages reach this screen.
            await AmbienteDeTeste.NaUi( () => ((Page)vm.Navegacao.Page).SendDisappearing() );
        }
    }
}
