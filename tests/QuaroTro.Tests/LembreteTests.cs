using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using CydaTro.WebServiceSoap;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Lembrete;
using QuaroTro.Telas.ViewModels.Produto;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Lembrete;
using QuaroTro.Telas.Views.Produto;
using QuaroTro.Util;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // A paused task is among the reminders the start looks for (AppLembretes.ProcesseAsync, as
    // App.InitAsync calls it) and opens their screen; "lembrar novamente" snoozes them, and the next check shows nothing.
    public class LembreteTests : TesteNaTela
    {
        [Fact]
        public async Task LembretesAbremATelaEReagendarAdia()
        {
            var tarefas = ServicoDeTarefa.ObtenhaServico();
            var tarefa = tarefas.ObtenhaTarefa( 3L );
            UtilCheckinCheckout.FacaCheckin( tarefa, 0, DateTime.Now, true, 0 );
            tarefas.PauseContinueTask( tarefas.ObtenhaTarefa( tarefa.CodigoInterno ), Enumeradores.AcaoPausaTarefa.Pause, tarefas.ObtenhaMotivosPausaTarefaEscolha( "" ).First() );

            await AppLembretes.Instancia.ProcesseAsync();
            var vm = (LembreteViewModel)(await Aberta<LembreteView>()).BindingContext;
            Assert.True( await AmbienteDeTeste.Espere( () => vm.itensLembrete.ToList().Any( i => i.Titulo == "Tarefas em pausa" ) ) );

            await AmbienteDeTeste.NaUi( () => vm.Reagende.Execute( null ) );
            TapGestureRecognizer toque = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (toque = PopupNavigation.Instance.PopupStack.ToList().SelectMany( Descendentes ).OfType<View>().SelectMany( v => v.GestureRecognizers )
                .OfType<TapGestureRecognizer>().FirstOrDefault( t => (t.CommandParameter as ItemPopup)?.Titulo == "em 2 horas" )) != null ) );
            await AmbienteDeTeste.NaUi( () => toque.Command.Execute( toque.CommandParameter ) );

            Assert.True( await AmbienteDeTeste.Espere( () => !(Application.Current.MainPage.Navigation.ModalStack.LastOrDefault()?.BindingContext is NavegacaoViewModel n && n.Conteudo is LembreteView) ) );
            var lembrete = ServicoDeLembrete.Instancia.GetLembreParaProcessamento();
            Assert.InRange( lembrete.AgendadoPara, DateTime.Now.AddHours( 2 ).AddMinutes( -1 ), DateTime.Now.AddHours( 2 ) );
            Assert.False( AppLembretes.Instancia.ProcesseLembretes() );
        }

        // The GPS reminder opens the location settings; back with GPS on (as this phone has it), the reminder goes and
        // with it the screen.
        [Fact]
        public async Task GpsLigadoNasConfiguracoesTiraOLembrete()
        {
            var tela = await Abra<LembreteViewModel, LembreteView>( new List<Enumeradores.Lembretes> { Enumeradores.Lembretes.GpsInativo } );
            var vm = (LembreteViewModel)tela.BindingContext;

            await AmbienteDeTeste.NaUi( () => vm.TrateLembrete( Enumeradores.Lembretes.GpsInativo ) );

            Assert.True( await Fechou( tela ), AmbienteDeTeste.Excessoes() );
        }

        // With GPS on (as this phone has it) and nothing else pending, the reminder check finds nothing to show.
        [Fact]
        public void GpsLigadoNaoEhLembrete()
        {
            Assert.False( AppLembretes.Instancia.ProcesseLembretes( false ) );
        }
    }

    // A client's address checked against the worker's position; "Corrige" takes the address the
    // worker types (no geocoder on this phone) and the current position, and the sync takes it to the server.
    public class ValidaEnderecoTests : TesteNaTela
    {
        [Fact]
        public async Task EnderecoCorrigidoSobePelaSync()
        {
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 1L );
            var aqui = new Gps( -23.6100, -46.7000, 8, DateTime.Now, false, 80, "gps", true, "" );
            var validacao = UtilValidaEndereco.Instancia.ValideEndereco( cliente, aqui, Enumeradores.ValidacaoEndereco.ByTarefaNoLocal );

            var valida = await Aberta<ValidaEnderecoView>();
            await AmbienteDeTeste.NaUi( () => valida.ViewModel.Corrige.Execute( null ) );
            var informe = (InformeEnderecoViewModel)(await Aberta<QuaroTro.Telas.Views.Endereco.InformeEnderecoView>()).BindingContext;
            await AmbienteDeTeste.NaUi( () =>
            {
                informe.Rua = "Rua das Flores, 10";
                informe.Bairro = "Vila Nova";
                informe.Cidade = "São Paulo";
                informe.Estado = "sp";
                informe.Navegacao.SegundoBotao.Execute( null );
            } );

            Assert.True( await validacao, AmbienteDeTeste.Excessoes() );
            Assert.True( await Alertou( "o endereço do cliente foi alterado" ) );
            Assert.True( await WebServiceCliente.SincronizeAsync( true ), AmbienteDeTeste.Excessoes() );
            var noServidor = banco.Obtenha<ClienteApp>( 1 );
            Assert.Equal( ("Rua das Flores, 10, Vila Nova, São Paulo-SP ", -23.61, -46.70), (noServidor.Endereco, noServidor.Latitude, noServidor.Longitude) );
        }

        // Checked while a task not yet started takes its data, away from a complete address: the screen says
        // why and how to resolve it.
        [Fact]
        public async Task ForaDoLocalAntesDeIniciarExplicaOMotivo()
        {
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 1L );
            var aqui = new Gps( -23.6100, -46.7000, 8, DateTime.Now, false, 80, "gps", true, "" );
            _ = UtilValidaEndereco.Instancia.ValideEndereco( cliente, aqui, Enumeradores.ValidacaoEndereco.InsercaoDadosTarefaNaoIniciada );

            var valida = (await Aberta<ValidaEnderecoView>()).ViewModel;
            Assert.Contains( "não está no local", valida.txtExplicacao );
            Assert.Contains( "sua localização atual", valida.txtComoResolver );
        }
    }

    // A quote in a stage that can't be edited opens read-only, with its task; its history lists the
    // change of stage.
    public class OrcamentoHistoricoTests : TesteNaTela
    {
        [Fact]
        public async Task OrcamentoAprovadoSoLeituraComHistorico()
        {
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 1L );
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            var orcamento = new ProdutoOrcamento { CodigoUser = 101, NomeUser = "Ana Técnica", Data = DateTime.Today, EtapaAtual = 2, Desconto = "0", ValorTotal = "91.8", CodigoTarefaApp = tarefa.CodigoInterno,
                CodigoCliente = 1, CodigoClienteApp = cliente.CodigoInterno, NomeCliente = cliente.Nome, Observacao = "Troca de filtros", Sync = false };
            var historico = new List<ProdutoOrcamentoAlteracao> { ProdutoOrcamentoAlteracao.Crie( orcamento, UtilAmbiente.UserLogado, Enumeradores.ColunaAlteracaoOrcamento.Etapa, Enumeradores.TipoAlteracao.Alteracao, 2 ) };
            orcamento = ServicoDeProduto.Instancia.SalveOrcamento( orcamento, new List<ProdutoAssociadoOrcamento>(), new List<ServicoAssociadoOrcamento>(), new List<ProdutoAssociadoCA>(), new List<ProdutoOrcamentoContato>(), historico, false );

            await AmbienteDeTeste.NaUi( () => UtilOrcamento.Instancia.MostreDetalhesOrcamento( orcamento ) );
            var detalhe = (await Aberta<ProdutoOrcamentoShowView>()).ViewModel;
            Assert.True( detalhe.temTarefa );
            Assert.Equal( "Troca de filtros", detalhe.Observacao );

            await AmbienteDeTeste.NaUi( () => detalhe.showAlteracoes.Execute( null ) );
            var alteracoes = (AlteracaoDeOrcamentoViewModel)(await Aberta<AlteracaoDeOrcamentoView>()).BindingContext;
            Assert.True( await AmbienteDeTeste.Espere( () => alteracoes.itensView.Count == 1 ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( "Você alterou a etapa do orçamento  para Aprovado", alteracoes.itensView[0].Subtitulo );
        }
    }

    // The explanation the app opens when it can't get a position ("Me explique melhor"); "Entendi"
    // or "Não entendi" keeps the answer and closes it.
    public class ExplicacaoTests : TesteNaTela
    {
        [Fact]
        public async Task EntendiGuardaARespostaEFecha()
        {
            UtilDisplayAlert.ShowAlertSemPosicao();
            ExplicacaoPage pagina = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (pagina = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as ExplicacaoPage) != null ) );
            Assert.Equal( "Não conseguimos determinar sua localização", ((ExplicacaoViewModel)pagina.BindingContext).TituloExplicacao );

            await AmbienteDeTeste.NaUi( () => ((ExplicacaoViewModel)pagina.BindingContext).Entendi.Execute( null ) );

            Assert.True( await AmbienteDeTeste.Espere( () => !Application.Current.MainPage.Navigation.ModalStack.Contains( pagina ) ) );
            using( var db = new AppDb() )
            {
                var resposta = Assert.Single( db.Query<CydaTro.Objetos.ExplicacaoApp>( "select * from tbExplicacaoApp" ) );
                Assert.Equal( (Enumeradores.ExplicacaoApp.PosicaoNaoDeterminada, true), (resposta.Explicacao, resposta.Entendeu) );
            }
        }

        // "Não entendi" tapped on the page: the alert answered, the page closes and the answer is kept.
        [Fact]
        public async Task NaoEntendiTocadoGuardaARespostaEFecha()
        {
            UtilDisplayAlert.ShowAlertSemPosicao();
            ExplicacaoPage pagina = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (pagina = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as ExplicacaoPage) != null ) );

            await AmbienteDeTeste.NaUi( () => Descendentes( pagina ).OfType<Button>().Single( b => b.Text == "Não entendi" ).SendClicked() );

            Assert.True( await Alertou( "registramos que você não entendeu" ) );
            Assert.True( await AmbienteDeTeste.Espere( () => !Application.Current.MainPage.Navigation.ModalStack.Contains( pagina ) ) );
            using( var db = new AppDb() )
                Assert.True( await AmbienteDeTeste.Espere( () => db.Query<CydaTro.Objetos.ExplicacaoApp>( "select * from tbExplicacaoApp where Entendeu = 0" ).Count == 1 ) );
        }
    }
}
