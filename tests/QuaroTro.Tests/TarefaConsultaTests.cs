using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Servicos;
using Xunit;

namespace QuaroTro.Tests
{
    // Jobs 7, 9, 13, 27: looking tasks up. Search by words and by code, the detail's type and a client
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
}
