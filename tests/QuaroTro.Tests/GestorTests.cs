using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using CydaTro.WebServiceSoap;
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Util;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // The manager's screens. The team's day (colleagues with their counts), one collaborator's
    // tasks and the record of one of them, a task created for a collaborator.
    public class GestorTests : TesteComLogin
    {
        protected override string Login => "gestor";

        private static FiltroTarefaApp FiltroDe( long usuario, DateTime dia )
        {
            var filtro = FiltroTarefaApp.GereFiltroDefaultObj( true );
            filtro.CodigoUserPara = (int)usuario;
            filtro.DataInicio = filtro.DataFim = dia;
            return filtro;
        }

        [Fact]
        public async Task DiaDaEquipeMostraColegasComSuasContagens()
        {
            Assert.Contains( ServicoDeUsuario.ObtenhaServico().ObtenhaListaDeContatosAgendaGestor(), u => u.Codigo == 101 );
            Assert.True( await ServicoDeTarefa.ObtenhaServico().RecarregueResumoDeTarefasApp( UtilAmbiente.FiltroAgendaGestor.toJson() ), AmbienteDeTeste.Excessoes() );
            var resumo = ServicoDeTarefa.ObtenhaServico().GetUltimoResumoAppGestor( 101 );
            Assert.Equal( (3, 3), (resumo.QuantidadeTarefas, resumo.QuantidadeEmAberto) );
        }

        [Fact]
        public async Task TarefasDoColaboradorSeuRegistroENovaTarefaParaEle()
        {
            var ontem = await ServicoDeTarefa.ObtenhaServico().GetTarefasAppGestor( FiltroDe( 101, DateTime.Today.AddDays( -1 ) ).toJson(), false );
            var registro = Assert.Single( ontem ).TarefaApp;
            Assert.Equal( (2L, 15), (registro.Codigo, registro.DataCheckIn.Hour) );
            Assert.True( registro.DataCheckOut > registro.DataCheckIn );

            var custos = new CustosTemporariosNovaTarefa { ProdutosAssociados = new List<ProdutoAssociadoTarefa>(), ServicosAssociados = new List<ServicoAssociadoTarefa>(), CustosAdicionaisAssociados = new List<CustoAdicionalAssociadoTarefa>() };
            var amanha = DateTime.Today.AddDays( 1 ).AddHours( 15 );
            Assert.Empty( await WebServiceTarefa.SalveTarefaGestor( UtilData.DateToDateApi( amanha ), 2, 101, 1, "", 1, "", 1, "Trocar filtro", TimeZoneInfo.Local.GetUtcOffset( DateTime.Now ).ToString(), custos ) );
            var doDia = await ServicoDeTarefa.ObtenhaServico().GetTarefasAppGestor( FiltroDe( 101, amanha.Date ).toJson(), false );
            Assert.Contains( doDia, h => h.TarefaApp.Orientacao == "Trocar filtro" && h.TarefaApp.DataDatarefa == amanha );

            Assert.Equal( "Cliente 99 não existe", Assert.Single( await WebServiceTarefa.SalveTarefaGestor( UtilData.DateToDateApi( amanha ), 2, 101, 99, "", 1, "", 1, "x", "-03:00:00", custos ) ) );
        }

        // The task the manager creates for a collaborator (here his own agenda), and its edit, reach
        // the collaborator's phone as the server's task changes, fetched through the push's SolicitacaoAlteracao.
        [Fact]
        public async Task NovaTarefaESuaEdicaoChegamAoAparelhoDoColaborador()
        {
            async Task RecebaAlteracoes()
            {
                foreach( var alteracao in banco.Liste<Servidor.Alteracao>().Select( a => a.Codigo ).ToList() )
                    await UtilNotificacaoRemota.ProcessaDadosDoServidorAsync( new List<string> { Newtonsoft.Json.JsonConvert.SerializeObject( new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.SolicitacaoAlteracao, alteracao, 0, 0, 0, 0, "", null ) ) }, "SNS" );
            }
            var custos = new CustosTemporariosNovaTarefa { ProdutosAssociados = new List<ProdutoAssociadoTarefa>(), ServicosAssociados = new List<ServicoAssociadoTarefa>(), CustosAdicionaisAssociados = new List<CustoAdicionalAssociadoTarefa>() };
            var amanha = DateTime.Today.AddDays( 1 ).AddHours( 15 );
            Assert.Empty( await WebServiceTarefa.SalveTarefaGestor( UtilData.DateToDateApi( amanha ), 2, 102, 1, "", 1, "", 1, "Trocar filtro", TimeZoneInfo.Local.GetUtcOffset( DateTime.Now ).ToString(), custos ) );
            var codigo = banco.Liste<CydaTro.Velnevia_WebService.TarefaApp>().Max( t => t.Codigo );

            await RecebaAlteracoes();
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( codigo );
            Assert.True( tarefa != null, AmbienteDeTeste.Excessoes() );
            Assert.Equal( "Trocar filtro", tarefa.Orientacao );

            Assert.Empty( await WebServiceTarefa.EditeTarefaAppGestorAsync( codigo, tarefa.CodigoInterno, 102, amanha, 2, 1, 1, "Trocar filtro e correia", custos, Guid.Empty ) );
            await RecebaAlteracoes();
            Assert.Equal( "Trocar filtro e correia", ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( codigo ).Orientacao );
        }
    }

    // On the form: "Valores" of a new task for a collaborator (no costs chosen yet) opens the costs screen, whose
    // product, service and extra-cost rows show "Selecione" to tap.
    public class NovaTarefaGestorTelaTests : TesteNaTela
    {
        [Fact]
        public async Task ValoresDaNovaTarefaAbremOsCustos()
        {
            await AmbienteDeTeste.NaUi( () => { _ = UtilTarefa.Instancia.NovaTarefaByGestor( 101 ); } );
            var form = await Aberta<NovaTarefaGestorView>();
            await AmbienteDeTeste.NaUi( () => form.ViewModel.EscolhaCustos.Execute( null ) );
            var custos = await Aberta<TarefaCustosView>();
            Assert.Equal( 3, Descendentes( custos ).OfType<Label>().Count( l => l.Text == "Selecione" && l.GestureRecognizers.Any() ) );
        }
    }

    // On the manager's screens: in "Completa" a colleague's row shows the counts the phone holds (the
    // cell as the list builds it from its template); a colleague's agenda moves a day with its list's swipe.
    public class GestorTelaTests : TesteNaTela
    {
        protected override string Login => "gestor";

        [Fact]
        public async Task CompletaMostraAsContagensDoColaborador()
        {
            var tela = await Abra<AgendaEquipeViewModel, AgendaEquipeView>();
            var vm = (AgendaEquipeViewModel)tela.BindingContext;
            await AmbienteDeTeste.NaUi( () => vm.visuFull.Execute( null ) );
            CelulaContatoViewModel ana = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (ana = vm.Users.ToList().FirstOrDefault( u => u.showResumoTarefas && u.showQtdeAberta )) != null ), AmbienteDeTeste.Excessoes() );

            var celula = (ViewCell)Descendentes( tela ).OfType<ListView>().Single().ItemTemplate.CreateContent();
            celula.BindingContext = ana;
            var aberto = Descendentes( celula.View ).OfType<Label>().Single( l => l.Text == ana.txtQtdeTarefaAberto );
            Assert.True( aberto.IsVisible && ((VisualElement)aberto.Parent).IsVisible );
        }

        [Fact]
        public async Task SwipeNaAgendaDoColaboradorTrocaODia()
        {
            var ana = ServicoDeUsuario.ObtenhaServico().ObtenhaListaDeContatosAgendaGestor().Single( u => u.Codigo == 101 );
            var tela = await Abra<AgendaEquipeShowTarefasViewModel, AgendaEquipeShowTarefasView>( ana );
            var vm = (AgendaEquipeShowTarefasViewModel)tela.BindingContext;
            var hoje = UtilString.FormataData( DateTime.Today, false, true );
            Assert.True( await AmbienteDeTeste.Espere( () => vm.txtData == hoje && !vm.IsBusy ), vm.txtData + AmbienteDeTeste.Excessoes() );

            await AmbienteDeTeste.NaUi( () => Descendentes( tela ).OfType<VelneviaListSwipe>().Single().OnSwipeLeft() );
            var amanha = UtilString.FormataData( DateTime.Today.AddDays( 1 ), false, true );
            Assert.True( await AmbienteDeTeste.Espere( () => vm.txtData == amanha && !vm.IsBusy ), vm.txtData + AmbienteDeTeste.Excessoes() );
        }
    }
}
