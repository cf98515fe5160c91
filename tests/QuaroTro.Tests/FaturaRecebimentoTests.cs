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
using Newtonsoft.Json;
using QuaroTro.Telas.Componentes.Popup;
using QuaroTro.Telas.ViewModels.Fatura;
using QuaroTro.Telas.Views.Fatura;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // An invoice saved on the phone comes back from the server as an invoice change, its
    // installments with the server's ids; one tapped in the invoice screen is marked received in the receipt popup.
    // A new invoice's costs selector opens the values screen; "Ver fatura" lists the task's invoices
    // and the one tapped opens.
    public class FaturaRecebimentoTests : TesteNaTela
    {
        [Fact]
        public async Task ParcelaTocadaNaFaturaRegistradaComoRecebida()
        {
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            var dinheiro = new Guid( "00000000-0000-0000-0000-000000000401" );
            var fatura = new FaturaObjeto { Assunto = "Manutenção", CodigoTarefa = 3, TarefaId = new Guid( tarefa.Guid ), CodigoTarefaInterno = tarefa.CodigoInterno, ColaboradorCodigo = 101, DataEmissao = DateTime.Now, CodigoCliente = 1, ValorTotalFatura = 91.80m };
            var produtos = new List<ProdutoAssociadoFatura> { new ProdutoAssociadoFatura { ProdutoId = new Guid( "00000000-0000-0000-0000-000000000101" ), Codigo = 1, NomeProduto = "Filtro de ar", Quantidade = 2, ValorUnitario = "45.90", CodigoTarefa = 3 } };
            var parcelas = new List<Pagamento> { new Pagamento { NumeroParcela = 1, QuantidadeParcela = 1, DataVencimento = DateTime.Today.AddDays( 30 ), FaturaFormaPagamentoId = dinheiro, ValorPagamento = 91.80m } };
            var salva = await ServicoDeFatura.Instancia.SalveFatura( fatura, produtos, new List<ServicoAssociadoFatura>(), new List<CustoAdicionalAssociadoFatura>(), new FormaPagamentoAssociadoFatura { Descricao = "Dinheiro", FormaPagamentoId = dinheiro }, 1, parcelas, new List<AnexoFatura>(), true );
            Assert.True( salva.RetornoWs, salva.MensagemRetornoWs + AmbienteDeTeste.Excessoes() );

            // The push asking for the server's change, as the receiver hands it on: the app fetches the invoice and stores its installments.
            var alteracao = banco.Liste<Servidor.Alteracao>().Single().Codigo;
            await UtilNotificacaoRemota.ProcessaDadosDoServidorAsync( new List<string> { JsonConvert.SerializeObject( new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.SolicitacaoAlteracao, alteracao, 0, 0, 0, 0, "", null ) ) }, "SNS" );
            var local = ServicoDeFatura.Instancia.GetFaturasDaTarefa( 3, tarefa.CodigoInterno ).Single();
            Assert.NotEqual( Guid.Empty, local.FaturaParcelamentos.Single().Id );

            var tela = await Abra<NovaFaturaViewModel, NovaFaturaView>( tarefa, local, true );
            var vm = (NovaFaturaViewModel)tela.BindingContext;
            Assert.True( await AmbienteDeTeste.Espere( () => vm.ListaPagamentos?.Count == 1 ), AmbienteDeTeste.Excessoes() );
            // The link the screen copies or shares ends with the membership id, a claim of the access token.
            Assert.EndsWith( local.Id + "$" + await UtilAmbiente.GetAdesaoIdAsync(), vm.QrCodeFatura );
            // A finger on the installment's row.
            await AmbienteDeTeste.NaUi( () =>
            {
                var linha = Descendentes( tela ).OfType<StackLayout>().Single( l => l.BindingContext is Pagamento );
                ((TapGestureRecognizer)linha.GestureRecognizers.Single()).SendTapped( linha );
            } );
            PopupRecebimentoView popup = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (popup = PopupNavigation.Instance.PopupStack.LastOrDefault() as PopupRecebimentoView)?.ViewModel != null ) );
            await AmbienteDeTeste.NaUi( () => Descendentes( popup ).OfType<CheckBox>().Single().IsChecked = true );
            await AmbienteDeTeste.NaUi( () => popup.ViewModel.Continuar.Execute( null ) );

            Assert.True( await AmbienteDeTeste.Espere( () => banco.Liste<FaturaApp>().Single().FormaPagamentoFatura.Single().ListaRecebimentos.Single().Recebido ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( 91.80m, banco.Liste<FaturaApp>().Single().FormaPagamentoFatura.Single().ListaRecebimentos.Single().ValorPagamentoRecebido );
            Assert.True( await AmbienteDeTeste.Espere( () => !PopupNavigation.Instance.PopupStack.Contains( popup ) ) );
        }

        // The receipt popup shows the instalment with its surcharge; marking it received leaves the stored value as it was.
        [Fact]
        public async Task ParcelaComAcrescimoRegistradaComoRecebidaSemMudarOValor()
        {
            var popup = await AbraORecebimentoDaParcela( 5m, true );
            await AmbienteDeTeste.NaUi( () => Descendentes( popup ).OfType<CheckBox>().Single().IsChecked = true );
            await AmbienteDeTeste.NaUi( () => popup.ViewModel.Continuar.Execute( null ) );

            Assert.True( await AmbienteDeTeste.Espere( () => banco.Liste<FaturaApp>().Single().FormaPagamentoFatura.Single().ListaRecebimentos.Single().Recebido ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( 45.90m, banco.Liste<FaturaApp>().Single().FormaPagamentoFatura.Single().ListaRecebimentos.Single().ValorPagamento );
        }

        // A user who may not receive invoice payments edits a saved invoice and opens its instalment: the
        // popup's "Recebido" box takes no finger.
        [Fact]
        public async Task RecebidoBloqueadoParaQuemNaoPodeReceber()
        {
            var popup = await AbraORecebimentoDaParcela( 0m, false, () => UtilAmbiente.UserLogado.PodeReceberPagamentoFatura = false );

            Assert.False( Descendentes( popup ).OfType<CheckBox>().Single().IsEnabled );
        }

        // A 45,90 invoice of task 3 in one cash instalment with that surcharge, saved and brought back from the server
        // as an invoice change, opened in the invoice screen: a finger on the instalment's row opens its receipt popup.
        private async Task<PopupRecebimentoView> AbraORecebimentoDaParcela( decimal acrescimo, bool edicao, Action antesDeAbrir = null )
        {
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            var dinheiro = new Guid( "00000000-0000-0000-0000-000000000401" );
            var fatura = new FaturaObjeto { Assunto = "Manutenção", CodigoTarefa = 3, TarefaId = new Guid( tarefa.Guid ), CodigoTarefaInterno = tarefa.CodigoInterno, ColaboradorCodigo = 101, DataEmissao = DateTime.Now, CodigoCliente = 1, ValorTotalFatura = 45.90m };
            var parcelas = new List<Pagamento> { new Pagamento { NumeroParcela = 1, QuantidadeParcela = 1, DataVencimento = DateTime.Today.AddDays( 30 ), FaturaFormaPagamentoId = dinheiro, ValorPagamento = 45.90m, Acrescimo = acrescimo } };
            Assert.True( (await ServicoDeFatura.Instancia.SalveFatura( fatura, new List<ProdutoAssociadoFatura>(), new List<ServicoAssociadoFatura>(), new List<CustoAdicionalAssociadoFatura>(), new FormaPagamentoAssociadoFatura { Descricao = "Dinheiro", FormaPagamentoId = dinheiro }, 1, parcelas, new List<AnexoFatura>(), true )).RetornoWs, AmbienteDeTeste.Excessoes() );
            var alteracao = banco.Liste<Servidor.Alteracao>().Single().Codigo;
            await UtilNotificacaoRemota.ProcessaDadosDoServidorAsync( new List<string> { JsonConvert.SerializeObject( new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.SolicitacaoAlteracao, alteracao, 0, 0, 0, 0, "", null ) ) }, "SNS" );
            var local = ServicoDeFatura.Instancia.GetFaturasDaTarefa( 3, tarefa.CodigoInterno ).Single();
            antesDeAbrir?.Invoke();

            var tela = await Abra<NovaFaturaViewModel, NovaFaturaView>( tarefa, local, edicao );
            var vm = (NovaFaturaViewModel)tela.BindingContext;
            Assert.True( await AmbienteDeTeste.Espere( () => vm.ListaPagamentos?.Count == 1 ), AmbienteDeTeste.Excessoes() );
            await AmbienteDeTeste.NaUi( () =>
            {
                var linha = Descendentes( tela ).OfType<StackLayout>().Single( l => l.BindingContext is Pagamento );
                ((TapGestureRecognizer)linha.GestureRecognizers.Single()).SendTapped( linha );
            } );
            PopupRecebimentoView popup = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (popup = PopupNavigation.Instance.PopupStack.LastOrDefault() as PopupRecebimentoView)?.ViewModel != null ) );
            return popup;
        }

        [Fact]
        public async Task FaturaNovaAbreOsValoresAoTocarOsCustos()
        {
            var tela = await Abra<NovaFaturaViewModel, NovaFaturaView>( ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L ), null, false );

            // A finger on the first selector the screen shows: products, services and extra costs.
            await AmbienteDeTeste.NaUi( () =>
            {
                var custos = Descendentes( tela ).OfType<Label>().First( l => l.IsVisible && l.GestureRecognizers.Any() );
                ((TapGestureRecognizer)custos.GestureRecognizers.Single()).SendTapped( custos );
            } );
            await Aberta<QuaroTro.Telas.Views.Agenda.TarefaCustosView>();
        }

        [Fact]
        public async Task VerFaturaListaAsFaturasEAbreATocada()
        {
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            var dinheiro = new Guid( "00000000-0000-0000-0000-000000000401" );
            var fatura = new FaturaObjeto { Assunto = "Manutenção", CodigoTarefa = 3, TarefaId = new Guid( tarefa.Guid ), CodigoTarefaInterno = tarefa.CodigoInterno, ColaboradorCodigo = 101, DataEmissao = DateTime.Now, CodigoCliente = 1, ValorTotalFatura = 45.90m };
            var parcelas = new List<Pagamento> { new Pagamento { NumeroParcela = 1, QuantidadeParcela = 1, DataVencimento = DateTime.Today.AddDays( 30 ), FaturaFormaPagamentoId = dinheiro, ValorPagamento = 45.90m } };
            Assert.True( (await ServicoDeFatura.Instancia.SalveFatura( fatura, new List<ProdutoAssociadoFatura>(), new List<ServicoAssociadoFatura>(), new List<CustoAdicionalAssociadoFatura>(), new FormaPagamentoAssociadoFatura { Descricao = "Dinheiro", FormaPagamentoId = dinheiro }, 1, parcelas, new List<AnexoFatura>(), true )).RetornoWs, AmbienteDeTeste.Excessoes() );

            var detalhe = await Abra<QuaroTro.Telas.ViewModels.Agenda.TarefaShowViewModel, QuaroTro.Telas.Views.Agenda.TarefaShowView>( tarefa.Reload() );
            await AmbienteDeTeste.NaUi( () => ((QuaroTro.Telas.ViewModels.Agenda.TarefaShowViewModel)detalhe.BindingContext).VisualizarFatura.Execute( null ) );
            PopupSelecaoFatura popup = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (popup = PopupNavigation.Instance.PopupStack.LastOrDefault() as PopupSelecaoFatura) != null ), AmbienteDeTeste.Excessoes() );
            await AmbienteDeTeste.NaUi( () =>
            {
                var linha = Descendentes( popup ).OfType<Grid>().Single( g => g.BindingContext is FaturaObjeto );
                ((TapGestureRecognizer)linha.GestureRecognizers.Single()).SendTapped( linha );
            } );

            var vm = (NovaFaturaViewModel)(await Aberta<NovaFaturaView>()).BindingContext;
            Assert.True( await AmbienteDeTeste.Espere( () => vm.txtAssunto == "Manutenção" ), AmbienteDeTeste.Excessoes() );
        }
    }
}
