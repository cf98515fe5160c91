using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using Xunit;

namespace QuaroTro.Tests
{
    // An invoice for a task saved locally and on the server (as NovaFaturaViewModel.Salve hands it
    // to ServicoDeFatura) and reopened, then sent by e-mail; a refusal of the server comes back as the message.
    public class FaturaTests : TesteComLogin
    {
        private static FaturaObjeto NovaFatura( Tarefa tarefa, long cliente ) => new FaturaObjeto
        {
            Assunto = "Manutenção", CodigoTarefa = tarefa.CodigoTarefa, TarefaId = new Guid( tarefa.Guid ), CodigoTarefaInterno = tarefa.CodigoInterno,
            ColaboradorCodigo = 101, DataEmissao = DateTime.Now, CodigoCliente = cliente, ValorTotalFatura = 91.80m
        };

        [Fact]
        public async Task FaturaSalvaNoServidorEEnviadaPorEmail()
        {
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            var dinheiro = new Guid( "00000000-0000-0000-0000-000000000401" );
            var fatura = NovaFatura( tarefa, 1 );
            var produtos = new List<ProdutoAssociadoFatura> { new ProdutoAssociadoFatura { ProdutoId = new Guid( "00000000-0000-0000-0000-000000000101" ), Codigo = 1, NomeProduto = "Filtro de ar", Quantidade = 2, ValorUnitario = "45.90", CodigoTarefa = 3 } };
            var forma = new FormaPagamentoAssociadoFatura { Descricao = "Dinheiro", FormaPagamentoId = dinheiro };
            var parcelas = new List<Pagamento> { new Pagamento { NumeroParcela = 1, QuantidadeParcela = 1, DataVencimento = DateTime.Today.AddDays( 30 ), FaturaFormaPagamentoId = dinheiro, ValorPagamento = 91.80m } };

            var retorno = await ServicoDeFatura.Instancia.SalveFatura( fatura, produtos, new List<ServicoAssociadoFatura>(), new List<CustoAdicionalAssociadoFatura>(), forma, 1, parcelas, new List<AnexoFatura>(), true );
            Assert.True( retorno.RetornoWs, retorno.MensagemRetornoWs + AmbienteDeTeste.Excessoes() );

            var noServidor = banco.Liste<FaturaApp>().Single();
            Assert.Equal( (3L, "Manutenção", 2m), (noServidor.CodigoTarefa.Value, noServidor.Assunto, noServidor.Produtos.Single().Quantidade) );
            Assert.Equal( (91.80m, 91.80m), (noServidor.Valor, noServidor.FormaPagamentoFatura.Single().ListaRecebimentos.Single().ValorPagamento) );
            var local = ServicoDeFatura.Instancia.GetFaturasDaTarefa( 3, tarefa.CodigoInterno ).Single();
            Assert.Equal( noServidor.Id, local.Id );
            // Reopened, it shows the server's number and its installment, under the server's ids.
            Assert.Equal( (noServidor.CodigoPublico, noServidor.FormaPagamentoFatura.Single().ListaRecebimentos.Single().Id), (local.CodigoPublico, local.FaturaParcelamentos.Single().Id) );

            Assert.True( await ServicoDeFatura.Instancia.EnviarFatura( local.Id, new List<string> { "cliente@exemplo.com" }, 1 ) );
            Assert.True( banco.Liste<FaturaApp>().Single().Enviada );
            Assert.Equal( 1, ServicoDeFatura.Instancia.GetFatura( local.Id ).Status );

            // A client the server doesn't know: nothing saved there, its refusal is the message.
            var recusada = await ServicoDeFatura.Instancia.SalveFatura( NovaFatura( tarefa, 99 ), produtos, new List<ServicoAssociadoFatura>(), new List<CustoAdicionalAssociadoFatura>(), forma, 1, parcelas, new List<AnexoFatura>(), true );
            Assert.Equal( (false, "Cliente não encontrado"), (recusada.RetornoWs, recusada.MensagemRetornoWs) );
            Assert.Single( banco.Liste<FaturaApp>() );
        }

        // Two invoices saved while the server can't be reached both stay on the phone.
        [Fact]
        public async Task DuasFaturasSemServidorFicamAsDuas()
        {
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            foreach( var assunto in new[] { "Manutenção", "Retorno" } )
            {
                var fatura = NovaFatura( tarefa, 1 );
                fatura.Assunto = assunto;
                await ServicoDeFatura.Instancia.SalveFatura( fatura, new List<ProdutoAssociadoFatura>(), new List<ServicoAssociadoFatura>(), new List<CustoAdicionalAssociadoFatura>(), null, 0, new List<Pagamento>(), new List<AnexoFatura>(), false );
            }

            Assert.Equal( new[] { "Manutenção", "Retorno" }, ServicoDeFatura.Instancia.GetFaturasDaTarefa( 3, tarefa.CodigoInterno ).Select( f => f.Assunto ).OrderBy( a => a ) );
        }
    }
}
