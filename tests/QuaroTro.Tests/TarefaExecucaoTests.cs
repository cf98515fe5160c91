using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Agenda;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // The day's agenda and its filters, a manual check-in and check-out reaching the server, or
    // the next sync when the server could not be reached.
    public class TarefaExecucaoTests : TesteComLogin
    {
        [Fact]
        public async Task AgendaDoDiaCheckInECheckOutChegamAoServidor()
        {
            var servico = ServicoDeTarefa.ObtenhaServico();
            var hoje = servico.ObtenhaTarefasApresentacao( DateTime.Today, new List<Enumeradores.FiltroShowTarefa>() );
            Assert.Equal( new long[] { 3, 4, 5 }, hoje.Select( t => t.CodigoTarefa ).OrderBy( c => c ) );

            // The agenda's cell marks a task seen; the sync tells the server.
            servico.AtualizeTarefaVisualizada( hoje.First( t => t.CodigoTarefa == 4 ).CodigoInterno, DateTime.Now );
            Assert.True( await servico.SincronizeAsync( false, true ) );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 4 ).Visualizada ) );
            Assert.Empty( servico.ObtenhaTarefasVisualizadasNaoSync() );

            var tarefa = hoje.First( t => t.CodigoTarefa == 3 );
            UtilCheckinCheckout.FacaCheckin( tarefa, 10, DateTime.Now, true, 0 );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 3 ).DataCheckIn.Date == DateTime.Today ) );
            var emExecucao = servico.ObtenhaTarefasApresentacao( DateTime.Today, new List<Enumeradores.FiltroShowTarefa> { Enumeradores.FiltroShowTarefa.EmExecucao } );
            Assert.Equal( 3, emExecucao.Single().CodigoTarefa );

            UtilCheckinCheckout.FacaCheckOut( servico.ObtenhaTarefa( tarefa.CodigoInterno ), 10, DateTime.Now, true, 0 );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 3 ).DataCheckOut.Date == DateTime.Today ) );
            var finalizadas = servico.ObtenhaTarefasApresentacao( DateTime.Today, new List<Enumeradores.FiltroShowTarefa> { Enumeradores.FiltroShowTarefa.Finalizadas } );
            Assert.Equal( 3, finalizadas.Single().CodigoTarefa );
            Assert.Equal( 2, servico.ObtenhaTarefasApresentacao( DateTime.Today, new List<Enumeradores.FiltroShowTarefa> { Enumeradores.FiltroShowTarefa.EmAberto } ).Count );
        }
    
        // Without the server the check-in stays on the device, waiting; the next sync sends it.
        [Fact]
        public async Task CheckInSemServidorSobeNaSincronizacaoSeguinte()
        {
            var servico = ServicoDeTarefa.ObtenhaServico();
            await AmbienteDeTeste.SemServidor( () => { UtilCheckinCheckout.FacaCheckin( servico.ObtenhaTarefa( 4L ), 0, DateTime.Now, true, 0 ); return Task.CompletedTask; } );
            Assert.True( servico.ObtenhaTarefa( 4L ).EstaEmExecucao );
            Assert.Equal( 4, servico.ObtenhaCheckInsNaoEnviados().Single().CodigoTarefa );

            Assert.True( await servico.SincronizeAsync( false, true ) );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 4 ).DataCheckIn.Date == DateTime.Today ) );
            Assert.Empty( servico.ObtenhaCheckInsNaoEnviados() );
        }
    }

    // On the agenda's screen: its cells, as the list's renderer builds them, mark the day's tasks seen (the sync
    // tells the server); the list's swipe (its renderer registered for Android) moves a day; "Buscar" opens the task search,
    // whose chosen status shows as chosen and whose "Limpar" hides the last search's filter tag and "not found" row.
    public class AgendaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task CelulasMarcamVistasESwipeTrocaODia()
        {
            var tela = await Abra<AgendaViewModel, TarefaView>();
            var lista = Descendentes( tela ).OfType<VelneviaListSwipe>().Single();
            Assert.True( await AmbienteDeTeste.Espere( () => tela.ViewModel.itens.Count == 3 && !tela.ViewModel.IsBusy ), AmbienteDeTeste.Excessoes() );
            await AmbienteDeTeste.NaUi( () => { foreach( var item in tela.ViewModel.itens.ToList() ) ((View)lista.ItemTemplate.CreateContent()).BindingContext = item; } );

            Assert.True( ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 4L ).DataVisualizacao.DataEhValida(), AmbienteDeTeste.Excessoes() );
            Assert.True( await ServicoDeTarefa.ObtenhaServico().SincronizeAsync( false, true ) );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 4 ).Visualizada ) );

            Assert.Contains( typeof( QuaroTro.Droid.MainActivity ).Assembly.GetCustomAttributes( typeof( ExportRendererAttribute ), false ).Cast<ExportRendererAttribute>(), a => a.HandlerType == typeof( VelneviaListSwipe ) );
            var hoje = tela.ViewModel.txtData;
            await AmbienteDeTeste.NaUi( () => lista.OnSwipeLeft() );
            Assert.True( await AmbienteDeTeste.Espere( () => tela.ViewModel.txtData != hoje && !tela.ViewModel.IsBusy ) );
        }

        [Fact]
        public async Task BuscarAbreABuscaDeTarefas()
        {
            var tela = await Abra<AgendaViewModel, TarefaView>();
            await AmbienteDeTeste.NaUi( () => Descendentes( tela ).OfType<Button>().Single( b => b.Text == "Buscar" ).SendClicked() );
            var busca = await Aberta<BuscaTarefaView>();
            var vm = Assert.IsType<BuscaTarefaViewModel>( busca.BindingContext );
            var finalizadas = Descendentes( busca ).OfType<Button>().Single( b => b.Text == "Finalizadas" );
            await AmbienteDeTeste.NaUi( () => { finalizadas.SendClicked(); vm.TextoPesquisa = "Zzzz"; vm.Navegacao.SegundoBotao.Execute( null ); } );
            Assert.Equal( Application.Current.Resources["CorBaseVelnevia"], finalizadas.BackgroundColor );
            bool Visivel( Element e ) => e is not VisualElement v || v.IsVisible && Visivel( v.Parent );
            var linhas = Descendentes( busca ).OfType<Label>().Where( l => l.Text == "finalizadas" || l.Text == "Nenhuma tarefa encontrada" ).ToList();
            Assert.True( await AmbienteDeTeste.Espere( () => linhas.Count == 2 && linhas.All( Visivel ) && !vm.isRefreshViewTasks ), AmbienteDeTeste.Excessoes() );
            await AmbienteDeTeste.NaUi( () => vm.Navegacao.SegundoBotao.Execute( null ) );
            Assert.True( await AmbienteDeTeste.Espere( () => !linhas.Any( Visivel ) ) );
        }
    }
}
