using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using QuaroTro.Recursos;
using QuaroTro.Telas.ViewModels.Produto;
using QuaroTro.Telas.Views.Produto;
using QuaroTro.Util;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // What a task carries besides the report. Its values (products, services, discount),
    // a file attachment and equipment moved to the task's client.
    public class TarefaItensTests : TesteComLogin
    {
        private static ServicoDeTarefa Servico => ServicoDeTarefa.ObtenhaServico();

        [Fact]
        public async Task ValoresDaTarefaVaoAoServidor()
        {
            var tarefa = Servico.ObtenhaTarefa( 4L );
            var filtro = new ProdutoAssociadoTarefa { Id = new Guid( "00000000-0000-0000-0000-000000000101" ), ProdutoId = new Guid( "00000000-0000-0000-0000-000000000101" ), Codigo = 1, NomeProduto = "Filtro de ar", ValorUnitario = "45.90", Quantidade = 2, CodigoTarefa = 4, CodigoTarefaApp = tarefa.CodigoInterno };
            var custos = new CustosTemporariosNovaTarefa { ProdutosAssociados = new List<ProdutoAssociadoTarefa> { filtro }, ServicosAssociados = new List<ServicoAssociadoTarefa>(), CustosAdicionaisAssociados = new List<CustoAdicionalAssociadoTarefa>(), Desconto = 10, TipoDesconto = 2 };
            var originais = new CustosTemporariosNovaTarefa { ProdutosAssociados = new List<ProdutoAssociadoTarefa>(), ServicosAssociados = new List<ServicoAssociadoTarefa>(), CustosAdicionaisAssociados = new List<CustoAdicionalAssociadoTarefa>() };

            Assert.Equal( "", await ServicoDeProduto.Instancia.SalveCustosTarefaAsync( tarefa, custos, originais, true ) );
            var noServidor = banco.Obtenha<TarefaApp>( 4 );
            Assert.Equal( (2m, 45.90m, 10m), (noServidor.TarefaProdutos.Single().Quantidade, noServidor.TarefaProdutos.Single().ValorUnitario, noServidor.Desconto) );
            Assert.Equal( 2m, Servico.ObtenhaTarefa( 4L ).ProdutosAssociados.Single().Quantidade );
        }

        [Fact]
        public async Task AnexoDeArquivoSobeNaSincronizacao()
        {
            var tarefa = Servico.ObtenhaTarefa( 3L );
            var pdf = Path.Combine( pasta, "laudo.pdf" );
            File.WriteAllBytes( pdf, new byte[] { 0x25, 0x50, 0x44, 0x46, 7 } );
            Servico.SalveAnexo( new AnexoTarefa( 0, tarefa.CodigoInterno, 3, Enumeradores.TipoAnexo.Arquivo, "Laudo", 0, "", 101, ".pdf", "laudo.pdf", false, pdf ) );

            Assert.True( await Servico.SincronizeAsync( false, true ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 3 ).Anexos.Length == 1 ) );
            var anexo = banco.Obtenha<TarefaApp>( 3 ).Anexos.Single();
            Assert.Equal( ("Laudo", ".pdf"), (anexo.Descricao, anexo.Extensao) );
            Assert.Equal( File.ReadAllBytes( pdf ), banco.ObtenhaArquivo( anexo.Url.Substring( anexo.Url.IndexOf( "/arquivos/" ) + 10 ) ).Conteudo );
            Assert.Empty( Servico.ObtenhaAnexosNaoEnviados() );
        }

        [Fact]
        public async Task EquipamentoLevadoAoClienteDaTarefaVaiAoServidor()
        {
            var tarefa = Servico.ObtenhaTarefa( 4L );
            ServicoDeEquipamento.Instancia.MovimenteEquipamento( Enumeradores.MovimentacaoEquipamento.AdicionarAoCliente, ServicoDeEquipamento.Instancia.GetEquipamento( 1L ), tarefa );
            Assert.Contains( ServicoDeEquipamento.Instancia.GetEquipamentosDaTarefa( tarefa.CodigoInterno, 4, "" ), e => e.Codigo == 1 );

            Assert.True( await CydaTro.WebServiceSoap.WebServiceEquipamento.SincronizeAsync( true ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( 2, banco.Obtenha<EquipamentoApp>( 1 ).CodigoClienteAssociado );
            Assert.Contains( banco.Obtenha<TarefaApp>( 4 ).Equipamentos, e => e.Codigo == 1 );
        }
    }

    // On today's task not started yet, "Você já está no local?" answered yes and its manual check-in then left
    // ("Sair"): the add ends there, with no file picker opened and nothing attached.
    public class TarefaAnexosNaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task CheckinRecusadoNaoAnexaArquivo()
        {
            var checkin = new TaskCompletionSource<bool>( TaskCreationOptions.RunContinuationsAsynchronously );
            MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.AlertArguments>( this, "Xamarin.SendAlert" );
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>( this, "Xamarin.SendAlert", ( p, a ) =>
            {
                var sair = a.Message.Contains( "check-in desta tarefa" );
                a.SetResult( !sair );
                if( sair ) checkin.TrySetResult( true );
            } );
            var vm = (QuaroTro.Telas.ViewModels.Agenda.TarefaAnexosViewModel)(await Abra<QuaroTro.Telas.ViewModels.Agenda.TarefaAnexosViewModel, QuaroTro.Telas.Views.Agenda.TarefaAnexosView>( ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L ) )).BindingContext;

            await AmbienteDeTeste.NaUi( () => vm.NovoAnexo.Execute( null ) );

            Assert.True( await AmbienteDeTeste.Espere( () => checkin.Task.IsCompleted ), AmbienteDeTeste.Excessoes() );
            try
            {
                // The add is over (the button back) without waiting on a file the phone would pick.
                Assert.True( await AmbienteDeTeste.Espere( () => vm.EnableAddAnexo ), AmbienteDeTeste.Excessoes() );
                Assert.Empty( ServicoDeTarefa.ObtenhaServico().ObtenhaAnexosNaoEnviados() );
            }
            finally
            {
                Android.Hospedeiro.EntregueArquivo( null );
            }
        }

        // An image with its edit and delete buttons bound to a page's commands: a finger on each runs its own command.
        [Fact]
        public async Task BotoesDaImagemRodamCadaUmSeuComando()
        {
            var tocados = new List<string>();
            var contexto = new { Editar = new Command( () => tocados.Add( "Editar" ) ), Excluir = new Command( () => tocados.Add( "Excluir" ) ) };
            await AmbienteDeTeste.NaUi( () =>
            {
                var imagem = new QuaroTro.Telas.Componentes.Forms.VelneviaImageView { BindingContext = contexto };
                imagem.SetBinding( QuaroTro.Telas.Componentes.Forms.VelneviaImageView.ComandoEditarProperty, "Editar" );
                imagem.SetBinding( QuaroTro.Telas.Componentes.Forms.VelneviaImageView.ComandoExcluirProperty, "Excluir" );
                foreach( var toque in Descendentes( imagem ).OfType<QuaroTro.Telas.Componentes.Forms.VelneviaBotaoIcone>().SelectMany( b => b.GestureRecognizers.OfType<TapGestureRecognizer>() ) )
                    toque.Command?.Execute( toque.CommandParameter );
            } );
            Assert.Equal( new[] { "Editar", "Excluir" }, tocados );
        }
    }

    // The task's product pickers: a product's box between "-" and "+" shows the quantity "Adicionar" puts in the task's cart, and
    // a chosen extra cost shows its mark in its row (the cell as the list builds it from its template).
    public class TarefaValoresTelaTests : TesteNaTela
    {
        [Fact]
        public async Task QuantidadeNaCaixaEMarcaDoCustoEscolhido()
        {
            var produto = Assert.Single( ServicoDeProduto.Instancia.GetProdutosToShow( "filtro", false, 0 ) );
            decimal noCarrinho = -1;
            await AmbienteDeTeste.NaUi( () => UtilProduto.Instancia.MostreDetalhesProduto( produto, true, 0, ( q, p ) => { noCarrinho = q; return true; }, null, true, false, false, false ) );
            var detalhe = await Aberta<ProdutoDetalhesView>();
            var botoes = Descendentes( detalhe ).OfType<Button>().ToList();
            await AmbienteDeTeste.NaUi( () => { botoes.Single( b => b.Text == "+" ).SendClicked(); botoes.Single( b => b.Text == "+" ).SendClicked(); } );
            Assert.True( await AmbienteDeTeste.Espere( () => Descendentes( detalhe ).OfType<Editor>().Single().Text == "2" ) );
            await AmbienteDeTeste.NaUi( () => botoes.Single( b => b.Text == "Adicionar" ).SendClicked() );
            Assert.Equal( 2m, noCarrinho );

            await AmbienteDeTeste.NaUi( () => { _ = UtilProduto.Instancia.GetCustoAdicionalParaTarefa( new List<ProdutoCustoAdicional>() ); } );
            var custos = await Aberta<PesquisaCustoAdicionalView>();
            Assert.True( await AmbienteDeTeste.Espere( () => custos.ViewModel.itensView.Count > 0 ), AmbienteDeTeste.Excessoes() );
            var linha = custos.ViewModel.itensView.First();
            await AmbienteDeTeste.NaUi( () => linha.TrateCheck.Execute( null ) );
            var celula = (ViewCell)Descendentes( custos ).OfType<ListView>().Single().ItemTemplate.CreateContent();
            celula.BindingContext = linha;
            Assert.Contains( Descendentes( celula.View ).OfType<Label>(), l => l.Text == FontAwesome.FACheckSquare );
        }

        // Two products made on the phone, not synced yet: the second one opened shows its own quantity (0), and the
        // first one's price in the cart stays.
        [Fact]
        public async Task ProdutoNaoSincronizadoAbertoNaoTomaOutroDoCarrinho()
        {
            var valvula = ServicoDeProduto.Instancia.SalveEditeNovoProduto( new Produto { Nome = "Válvula", Ativo = true, ValorUnitario = "120,00", Sync = false } );
            var sensor = ServicoDeProduto.Instancia.SalveEditeNovoProduto( new Produto { Nome = "Sensor", Ativo = true, ValorUnitario = "60,00", Sync = false } );
            var noCarrinho = ProdutoAssociadoTarefa.FromEscolha( valvula, 3 );
            await AmbienteDeTeste.NaUi( () => { _ = UtilProduto.Instancia.GetProdutosParaTarefa( new List<ProdutoAssociadoTarefa> { noCarrinho } ); } );
            var vm = (await Aberta<PesquisaProdutoToOrcamentoView>()).ViewModel;

            await AmbienteDeTeste.NaUi( () => vm.TrateProdutoEscolhido( sensor ) );

            var detalhe = await Aberta<ProdutoDetalhesView>();
            Assert.Equal( ("120,00", "0"), (noCarrinho.ValorUnitario, Descendentes( detalhe ).OfType<Editor>().Single().Text) );
        }

        // With more than a page of products, the cart's last product taken out, though not on the list's first page,
        // brings the total to zero.
        [Fact]
        public async Task UltimoProdutoTiradoForaDaPrimeiraPaginaZeraOTotal()
        {
            using( var db = new AppDb() )
                db.InsertAll( Enumerable.Range( 3, 100 ).Select( i => new Produto { Codigo = i, Nome = "Peça " + i, Ativo = true, ValorUnitario = "1.00", Sync = true } ) );
            var filtro = Assert.Single( ServicoDeProduto.Instancia.GetProdutosToShow( "filtro", false, 0 ) );
            await AmbienteDeTeste.NaUi( () => { _ = UtilProduto.Instancia.GetProdutosParaTarefa( new List<ProdutoAssociadoTarefa> { ProdutoAssociadoTarefa.FromEscolha( filtro, 1 ) } ); } );
            var vm = (await Aberta<PesquisaProdutoToOrcamentoView>()).ViewModel;
            Assert.True( await AmbienteDeTeste.Espere( () => vm.txtValor == "R$ 45,90" ), AmbienteDeTeste.Excessoes() );

            await AmbienteDeTeste.NaUi( () => vm.AddRemoveProdutoAsync( filtro, 0 ) );

            Assert.True( await AmbienteDeTeste.Espere( () => vm.txtValor == "R$ 0,00" ), AmbienteDeTeste.Excessoes() );
        }
    }

    // Equipment of the task's client picked on the task's equipment screen shows in its list at once. The search
    // box is already empty (clearing it again reloads nothing), and the worker confirms after the list's reload on
    // return from the picker is over, as a finger does.
    public class TarefaEquipamentosNaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task EquipamentoEscolhidoApareceNaLista()
        {
            var confirmacao = new TaskCompletionSource<Xamarin.Forms.Internals.AlertArguments>( TaskCreationOptions.RunContinuationsAsynchronously );
            Xamarin.Forms.MessagingCenter.Unsubscribe<Xamarin.Forms.Page, Xamarin.Forms.Internals.AlertArguments>( this, "Xamarin.SendAlert" );
            Xamarin.Forms.MessagingCenter.Subscribe<Xamarin.Forms.Page, Xamarin.Forms.Internals.AlertArguments>( this, "Xamarin.SendAlert", ( p, a ) =>
            {
                if( a.Message.Contains( "Confirma" ) ) confirmacao.TrySetResult( a );
                else { lock( alertas ) alertas.Add( a.Message ); a.SetResult( true ); }
            } );
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 4L );
            ServicoDeEquipamento.Instancia.MovimenteEquipamento( Enumeradores.MovimentacaoEquipamento.AdicionarTarefa, ServicoDeEquipamento.Instancia.GetEquipamento( 2L ), tarefa );
            ServicoDeEquipamento.Instancia.SalveEquipamentoFromAppSegundoPlano( new CydaTro.Objetos.Equipamentos.Equipamento { Nome = "Bebedouro", Identificador = "EQ00099", Ativo = true, CodigoCategoria = 1,
                Vinculo = Enumeradores.VinculoEquipamento.Cliente, CodigoEntidadeVinculado = 2, CodigoCriador = 101, DataDeValidade = DateTime.MinValue, Sync = false } );
            var vm = (QuaroTro.Telas.ViewModels.Agenda.TarefaEquipamentosViewModel)(await Abra<QuaroTro.Telas.ViewModels.Agenda.TarefaEquipamentosViewModel, QuaroTro.Telas.Views.Agenda.TarefaEquipamentosView>( tarefa )).BindingContext;
            // A reload is over once the list holds cells other than the ones before it.
            async Task Recarregou( List<QuaroTro.Telas.Models.CelulaFotoComTagViewModel> antes ) =>
                Assert.True( await AmbienteDeTeste.Espere( () => { var agora = vm.itensView.ToList(); return agora.Count > 0 && !agora.Intersect( antes ).Any(); } ), AmbienteDeTeste.Excessoes() );
            await Recarregou( new List<QuaroTro.Telas.Models.CelulaFotoComTagViewModel>() );
            var celulas = vm.itensView.ToList();
            await AmbienteDeTeste.NaUi( () => vm.TextoPesquisa = "" );
            await Recarregou( celulas );

            celulas = vm.itensView.ToList();
            await AmbienteDeTeste.NaUi( () => vm.AddEquipamento.Execute( null ) );
            var picker = (QuaroTro.Telas.ViewModels.Equipamento.EquipamentoViewModel)(await Aberta<QuaroTro.Telas.Views.Equipamento.EquipamentoView>()).BindingContext;
            CydaTro.Objetos.Equipamentos.EquipamentoFull item = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (item = picker.Equipamentos.ToList().Select( c => c.Objeto as CydaTro.Objetos.Equipamentos.EquipamentoFull ).FirstOrDefault( e => e?.Equipamento.Identificador == "EQ00099" )) != null ) );
            await AmbienteDeTeste.NaUi( () => picker.ExecuteAcaoDoClique( item ) );
            var confirma = await confirmacao.Task.WaitAsync( TimeSpan.FromSeconds( 15 ) );
            await Recarregou( celulas );
            confirma.SetResult( true );

            Assert.True( await Alertou( "Informações salvas com sucesso" ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => vm.itensView.ToList().Any( c => (c.Objeto as CydaTro.Objetos.Equipamentos.EquipamentoFull)?.Equipamento.Identificador == "EQ00099" ) ), AmbienteDeTeste.Excessoes() );
            Assert.True( await CydaTro.WebServiceSoap.WebServiceEquipamento.SincronizeAsync( true ), AmbienteDeTeste.Excessoes() );
            Assert.Contains( banco.Obtenha<TarefaApp>( 4 ).Equipamentos, e => e.Nome == "Bebedouro" );
        }
    }
}
