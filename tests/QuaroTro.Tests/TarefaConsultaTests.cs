using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.ViewModels.Sync;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.Views.Sync;
using Xunit;

namespace QuaroTro.Tests
{
    // Looking tasks up. Search by words and by code, the detail's type and a client
    // fetched from the server when missing, the tasks left in execution, the client's alarm events.
    public class TarefaConsultaTests : TesteComLogin
    {
        private static ServicoDeTarefa Servico => ServicoDeTarefa.ObtenhaServico();

        [Fact]
        public async Task BuscaPorPalavraPorStatusEPorCodigoNoServidor()
        {
            var padaria = await Servico.ObtenhaTarefasByBusca( "Padaria", new List<Enumeradores.FiltroTarefasApp>() );
            Assert.Equal( new long[] { 2, 3 }, padaria.Select( t => t.CodigoTarefa ).OrderBy( c => c ) );
            var finalizadas = await Servico.ObtenhaTarefasByBusca( "Padaria", new List<Enumeradores.FiltroTarefasApp> { Enumeradores.FiltroTarefasApp.Finalizadas } );
            Assert.Equal( 2, finalizadas.Single().CodigoTarefa );

            Assert.Equal( 5, ( await Servico.ObtenhaTarefasPorFiltroCodigo( 5 ) ).Single().CodigoTarefa );
        }

        [Fact]
        public async Task DetalheTrazTipoEClienteQueFaltavaDoServidor()
        {
            var tarefa = Servico.ObtenhaTarefa( 4L );
            Assert.Equal( "Instalação", Servico.ObtenhaTipoTarefa( tarefa.TipoDaVisita ).Descricao );

            ServicoDeCliente.ObtenhaServico().ExcluaCliente( 2 );
            Assert.Null( ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 2L ) );
            await ServicoDeCliente.ObtenhaServico().CarregueClienteFromServerAsync( 2 );
            Assert.Equal( "Clínica Bem Estar", ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 2L ).Nome );
        }

        [Fact]
        public void TarefasEmExecucaoComCheckoutPendente()
        {
            var tres = Servico.ObtenhaTarefa( 3L );
            UtilCheckinCheckout.FacaCheckin( tres, 0, DateTime.Now, true, 0 );
            Assert.Equal( 3, Servico.ObtenhaTarefasEmExecucaoCheckoutPendente( null ).Single().CodigoTarefa );
            Assert.Empty( Servico.ObtenhaTarefasEmExecucaoCheckoutPendente( tres.CodigoInterno ) );

            UtilCheckinCheckout.FacaCheckOut( Servico.ObtenhaTarefa( 3L ), 0, DateTime.Now, true, 0 );
            Assert.Empty( Servico.ObtenhaTarefasEmExecucaoCheckoutPendente( null ) );
        }

        [Fact]
        public async Task EventosDeAlarmeDoClienteDaTarefa()
        {
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 1L );
            var evento = ( await Servico.ObtenhaHistoricoEventosApresentacao( cliente.CodigoExterno ) ).Single();
            Assert.Equal( ("Disparo de alarme - zona 1", "E130"), (evento.Descricao, evento.CodigoEvento) );
            Assert.Empty( await Servico.ObtenhaHistoricoEventosApresentacao( "CB-002" ) );
        }
    }
    // In the sync details, "Abrir" on a task not yet on the server opens that task.
    public class SyncDetalhesTests : TesteNaTela
    {
        [Fact]
        public async Task AbrirTarefaNaoSincronizadaAbreAMesma()
        {
            // The server out of reach, so no background sync sends the task before it is tapped.
            await AmbienteDeTeste.SemServidor( async () =>
            {
                var servico = ServicoDeTarefa.ObtenhaServico();
                var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 2L );
                var t = new Tarefa
                {
                    CodigoDe = UtilAmbiente.UserLogado.Codigo, DataDaTarefa = UtilData.Now(), Endereco = cliente.Endereco, Orientacao = "Sem rede", Prioridade = 1,
                    CodigoCliente = cliente.CodigoAbsoluto, CodigoInternoCliente = cliente.CodigoInterno, AbertaNoLocal = true, TipoDaVisita = 3,
                    UtcDataCriacaoTarefa = TimeZoneInfo.Local.GetUtcOffset( DateTime.Now ).ToString()
                };
                t.CodigoInterno = (await servico.SalveTarefa( t, true )).Value;

                var sync = (SyncViewModel)(await Abra<SyncViewModel, SyncView>()).BindingContext;
                await AmbienteDeTeste.NaUi( () => sync.ShowDetalhesStatus( "Tarefas" ) );
                var detalhes = (SyncDetalhesViewModel)(await Aberta<SyncDetalhesView>()).BindingContext;
                var item = detalhes.ItensCelula.Single( i => i.SubItensPendentes.Any( s => s.Item2 == "Tarefa pendente" ) );
                await AmbienteDeTeste.NaUi( () => detalhes.NavegacaoItemSelecionado( item ) );

                var aberta = (TarefaShowViewModel)(await Aberta<TarefaShowView>()).BindingContext;
                Assert.Equal( (t.CodigoInterno, "Sem rede"), (aberta.Tarefa.CodigoInterno, aberta.Tarefa.Orientacao) );
            } );
        }
    }
    // The seeded technician has the alarm-monitoring integration, so the task detail offers the event history.
    public class HistoricoEventosNaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task DetalheDaTarefaOfereceOHistoricoDeEventos()
        {
            var tela = await Abra<TarefaShowViewModel, TarefaShowView>( ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L ) );
            Assert.True( await AmbienteDeTeste.Espere( () => ((TarefaShowViewModel)tela.BindingContext).AcoesDaTarefa.ToList().Any( c => c.Titulo == "Sigma - Histórico de eventos" ) ), AmbienteDeTeste.Excessoes() );
        }
    }
}
