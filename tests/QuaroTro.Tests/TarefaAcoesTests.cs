using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using Xunit;

namespace QuaroTro.Tests
{
    // What the task detail does to a task of today, local first and then on the server.
    public class TarefaAcoesTests : TesteComLogin
    {
        private static ServicoDeTarefa Servico => ServicoDeTarefa.ObtenhaServico();

        private static Tarefa DoDia( long codigo ) => Servico.ObtenhaTarefasApresentacao( DateTime.Today, new List<Enumeradores.FiltroShowTarefa>() ).Single( t => t.CodigoTarefa == codigo );

        [Fact]
        public async Task DeslocamentoIniciadoECanceladoVaoAoServidor()
        {
            var tarefa = DoDia( 4 );
            await Servico.AtualizeTarefaEmDeslocamentoAsync( Servico.ObtenhaUltimaTarefaEmDeslocamento(), tarefa, DateTime.Now );
            Assert.Equal( 4, Servico.ObtenhaUltimaTarefaEmDeslocamento().CodigoTarefa );
            Assert.Empty( Servico.ObtenhaDeslocamentosNaoEnviados() );

            await Servico.CanceleDeslocamentoAsync( ServicoDeTarefa.RecarregueTask( tarefa ), DateTime.Now );
            Assert.Null( Servico.ObtenhaUltimaTarefaEmDeslocamento() );
            Assert.Empty( Servico.ObtenhaCancelamentosDeslocamentosNaoEnviados() );
            Assert.Equal( 2, banco.Liste( "StatusTarefa" ).Count( s => (long)s["CodigoTarefa"] == 4 ) );
        }

        [Fact]
        public async Task PausaEContinuacaoChegamAoServidor()
        {
            var tarefa = DoDia( 3 );
            UtilCheckinCheckout.FacaCheckin( tarefa, 0, DateTime.Now, true, 0 );
            var motivo = Servico.ObtenhaMotivosPausaTarefaEscolha( "" ).First();
            Servico.PauseContinueTask( Servico.ObtenhaTarefa( tarefa.CodigoInterno ), Enumeradores.AcaoPausaTarefa.Pause, motivo );
            Assert.True( Servico.ObtenhaTarefa( tarefa.CodigoInterno ).EmPausa );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 3 ).emPause ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( motivo.Codigo, banco.Obtenha<TarefaApp>( 3 ).Pausas.Single().Motivo );

            Servico.PauseContinueTask( Servico.ObtenhaTarefa( tarefa.CodigoInterno ), Enumeradores.AcaoPausaTarefa.Continue, null );
            Assert.False( Servico.ObtenhaTarefa( tarefa.CodigoInterno ).EmPausa );
            Assert.True( await AmbienteDeTeste.Espere( () => !banco.Obtenha<TarefaApp>( 3 ).emPause ) );
            Assert.Single( banco.Obtenha<TarefaApp>( 3 ).Pausas );
            Assert.Single( Servico.GetPausasTarefa( tarefa.CodigoInterno ) );
            // The phone marks the pause sent once the server's answer is in, after the server stored it.
            Assert.True( await AmbienteDeTeste.Espere( () => !Servico.GetPausasNaoSync().Any() ) );
        }

        [Fact]
        public async Task PausaPorOutrosMotivoGuardaAJustificativa()
        {
            var tarefa = DoDia( 3 );
            UtilCheckinCheckout.FacaCheckin( tarefa, 0, DateTime.Now, true, 0 );
            Servico.PauseContinueTask( Servico.ObtenhaTarefa( tarefa.CodigoInterno ), Enumeradores.AcaoPausaTarefa.Pause, new MotivoPausaTarefa { Descricao = "Falta de peça" } );
            Assert.Equal( "Falta de peça", Servico.GetPausasTarefa( tarefa.CodigoInterno ).Single().Justificativa );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 3 ).emPause ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( "Falta de peça", banco.Obtenha<TarefaApp>( 3 ).Pausas.Single().Justificativa );
        }

        [Fact]
        public async Task ReagendamentoMudaADataNoServidor()
        {
            var tarefa = DoDia( 5 );
            var amanha = DateTime.Today.AddDays( 1 ).AddHours( 8 );
            Assert.Equal( Enumeradores.ValidacaoAberturaTarefa.Ok, Servico.ValideNovaTarefaByHora( amanha ).Validacao );
            Assert.Equal( Enumeradores.ValidacaoAberturaTarefa.TarefaNaMesmaHora, Servico.ValideNovaTarefaByHora( DateTime.Today.AddDays( 1 ).AddHours( 9.5 ) ).Validacao );

            Servico.ReagendeTarefa( tarefa.CodigoInterno, amanha, "Cliente pediu amanhã" );
            Assert.DoesNotContain( Servico.ObtenhaTarefasApresentacao( DateTime.Today, new List<Enumeradores.FiltroShowTarefa>() ), t => t.CodigoTarefa == 5 );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 5 ).DataDatarefa == amanha ) );
            Assert.Equal( "Cliente pediu amanhã", banco.Obtenha<TarefaApp>( 5 ).Orientacao );
        }

        [Fact]
        public async Task ExclusaoApagaNoServidorEDepoisNoAparelho()
        {
            // Without the server nothing is deleted, on the device either.
            await AmbienteDeTeste.SemServidor( () => Assert.ThrowsAnyAsync<Exception>( () => Servico.ExcluaTarefaAppGestor( DoDia( 4 ) ) ) );
            Assert.NotNull( DoDia( 4 ) );

            Assert.True( await Servico.ExcluaTarefaAppGestor( DoDia( 4 ) ) );
            Assert.Null( banco.Obtenha<TarefaApp>( 4 ) );
            Assert.DoesNotContain( Servico.ObtenhaTarefasApresentacao( DateTime.Today, new List<Enumeradores.FiltroShowTarefa>() ), t => t.CodigoTarefa == 4 );
        }
    }

    // The travel button on the task's detail: a second tap while the first is handled does nothing, and the
    // success shows once the server has the change.
    public class DeslocamentoNaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task DoisToquesCancelamUmaVezEOServidorJaSabe()
        {
            var servico = ServicoDeTarefa.ObtenhaServico();
            await servico.AtualizeTarefaEmDeslocamentoAsync( null, servico.ObtenhaTarefa( 4L ), DateTime.Now );
            var tela = await Abra<QuaroTro.Telas.ViewModels.Agenda.TarefaShowViewModel, QuaroTro.Telas.Views.Agenda.TarefaShowView>( servico.ObtenhaTarefa( 4L ) );
            var vm = (QuaroTro.Telas.ViewModels.Agenda.TarefaShowViewModel)tela.BindingContext;
            await AmbienteDeTeste.NaUi( () => { vm.Deslocamento.Execute( null ); vm.Deslocamento.Execute( null ); } );

            Assert.True( await Alertou( "Deslocamento cancelado com sucesso." ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( 2, banco.Liste( "StatusTarefa" ).Count( s => (long)s["CodigoTarefa"] == 4 ) );
            lock( alertas )
                Assert.Single( alertas, a => a.Contains( "Deseja cancelar o deslocamento" ) );
        }
    }
}
