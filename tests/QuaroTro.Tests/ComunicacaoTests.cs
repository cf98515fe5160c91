using System;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // Jobs 68-69 (chat, notifications) through the services the chat and notification screens call
    // (their view models are not in the build yet). The chat's SignalR hub is not served here.
    public class ComunicacaoTests : TesteComLogin
    {
        // Job 68: the user's groups came with the login; a message received counts as unread until the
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

        // Job 69: a notification kept by the app is listed with its title, counted until seen, and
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

    // Job 68 on its screens: the menu's "Conversas" (for a user who may see the chat) opens the contacts, and a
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
            Assert.Same( bruno, ((QuaroTro.Telas.ViewModels.Conversa.ConversaViewModel)conversa.BindingContext).CelulaContato );
        }
    }
}
