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
using QuaroTro.Telas.ViewModels.Produto;
using QuaroTro.Telas.Views.Pesquisa;
using QuaroTro.Telas.Views.Produto;
using QuaroTro.Util;
using Xunit;

namespace QuaroTro.Tests
{
    // Products, services and quotes through ServicoDeProduto and the SOAP wrappers against
    // stubs/Servidor, as their screens call them (their view models are not in the build yet).
    public class ProdutoTests : TesteComLogin
    {
        private static ServicoDeProduto Servico => ServicoDeProduto.Instancia;

        // The catalogue downloaded at login is searched, and a product's stock is asked of the server.
        [Fact]
        public async Task CatalogoPesquisadoEEstoqueDoServidor()
        {
            var filtro = Assert.Single( Servico.GetProdutosToShow( "filtro", false, 0 ) );
            Assert.Equal( "Filtro de ar", filtro.Nome );

            Servico.AtualizeQtdeEmEstoque( filtro.Codigo, 0 );
            Assert.True( await Servico.GetQuantidadeEmEstoque( filtro.Codigo ) );
            Assert.Equal( 25m, filtro.Reload().QtdeEstoque );
        }

        // A product made on the phone goes up with the sync and gets its server code; removed, it
        // leaves the phone and the server (a fresh download no longer brings it).
        [Fact]
        public async Task ProdutoNovoSobeEExcluidoSaiDoServidor()
        {
            var novo = Servico.SalveEditeNovoProduto( new Produto { Nome = "Válvula", Ativo = true, Descricao = "Válvula de expansão", ValorUnitario = "120,00", CustoUnitario = "80,00", Sync = false } );
            Assert.True( await WebServiceProduto.SincronizeAssync( true ) );
            var salvo = novo.Reload();
            Assert.True( salvo.Sync );
            Assert.True( salvo.Codigo > 2 );

            Servico.ExcluaProdutoSoftRemove( salvo.CodigoApp );
            Assert.True( await WebServiceProduto.SincronizeAssync( true ) );
            Assert.Empty( Servico.GetProdutosToShow( "válvula", false, 0 ) );

            ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIdAbsProdutoFromServer( 0 );
            await WebServiceProduto.CarregueProdutosFromServerAsync();
            Assert.Empty( Servico.GetProdutosToShow( "válvula", false, 0 ) );
            Assert.Equal( 2, Servico.GetProdutosToShow( "", false, 0 ).Count );
        }

        // A service made, edited and removed on the phone; each step reaches the server by sync.
        [Fact]
        public async Task ServicoCriadoEditadoEExcluidoPelaSync()
        {
            var novo = new Servicos { Titulo = "Higienização", Descricao = "Split até 18.000 BTU", Preco = 150, Ativo = true, Sync = false };
            Servico.InserirServicoOrcamento( novo );
            Assert.True( await WebServiceServico.SincronizeAssync( true ) );
            var salvo = Servico.GetServicosToShow( "higieniza" ).Single();
            Assert.True( salvo.Sync );
            Assert.NotEqual( Guid.Empty, salvo.Id );

            salvo.Preco = 175;
            salvo.Sync = false;
            Servico.AtualizarServicoOrcamento( salvo, true );
            Assert.True( await WebServiceServico.SincronizeAssync( true ) );
            Assert.True( await WebServiceServico.TaskCarregueServicosAsync() );
            Assert.Equal( 175, Servico.GetServicosToShow( "higieniza" ).Single().Preco );

            Servico.ExcluaServicoSoftRemove( salvo.Codigointerno );
            Assert.True( await WebServiceServico.SincronizeAssync( true ) );
            Assert.True( await WebServiceServico.TaskCarregueServicosAsync() );
            Assert.Empty( Servico.GetServicosToShow( "higieniza" ) );
        }

        private static ProdutoOrcamento NovoOrcamento()
        {
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 1L );
            var orcamento = new ProdutoOrcamento { CodigoUser = 101, NomeUser = "Ana Técnica", Data = DateTime.Today, EtapaAtual = 1, Desconto = "0", ValorTotal = "91.8",
                CodigoCliente = 1, CodigoClienteApp = cliente.CodigoInterno, NomeCliente = cliente.Nome, Observacao = "Troca de filtros", Sync = false };
            var filtro = Servico.GetProdutosToShow( "filtro", false, 0 ).Single();
            var itens = new List<ProdutoAssociadoOrcamento> { new ProdutoAssociadoOrcamento { CodigoProduto = filtro.Codigo, CodigoProdutoApp = filtro.CodigoApp, NomeProduto = filtro.Nome, ValorUnitario = filtro.ValorUnitario, Quantidade = 2, DataAdd = DateTime.Now } };
            return Servico.SalveOrcamento( orcamento, itens, new List<ServicoAssociadoOrcamento>(), new List<ProdutoAssociadoCA>(), new List<ProdutoOrcamentoContato>(), new List<ProdutoOrcamentoAlteracao>(), false );
        }

        // A quote saved on the phone goes up with the sync, and the quotes download brings it
        // back, with its item, to the list of the client.
        [Fact]
        public async Task OrcamentoSobePelaSyncEVoltaNoDownload()
        {
            var salvo = NovoOrcamento();
            Assert.True( await WebServiceProduto.SincronizeAssync( true ) );
            var enviado = Servico.GetOrcamento( salvo.CodigoApp );
            Assert.True( enviado.Sync );
            Assert.True( enviado.Codigo > 0 );

            await WebServiceProduto.CarregarAtualizarOrcamentosAsync();
            var lista = Servico.GetOrcamentosToShow().SelectMany( g => g.Value ).ToList();
            var baixado = Assert.Single( lista );
            Assert.Equal( enviado.Codigo, baixado.Codigo );
            Assert.Equal( "Filtro de ar", Assert.Single( baixado.Produtos ).NomeProduto );
        }

        // A quote with a service picked at 10 % off, an item discount, its discount type and an internal note goes
        // up whole; edited after its sync, it stays one quote on the server.
        [Fact]
        public async Task OrcamentoComServicoSobeInteiroEEditadoNaoDuplica()
        {
            var catalogo = Servico.GetServicosToShow( "manutenção" ).Single();
            catalogo.ValorDesconto = 10;
            catalogo.TipoDesconto = 1;
            var servico = ServicoAssociadoOrcamento.FromEscolha( catalogo, 2 );
            Assert.Equal( 324m, servico.TotalByItem );
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 1L );
            var filtro = Servico.GetProdutosToShow( "filtro", false, 0 ).Single();
            var salvo = Servico.SalveOrcamento( new ProdutoOrcamento { CodigoUser = 101, NomeUser = "Ana Técnica", Data = DateTime.Today, EtapaAtual = 1, Desconto = "5", TipoDesconto = 1, ValorTotal = "392.03",
                    CodigoCliente = 1, CodigoClienteApp = cliente.CodigoInterno, NomeCliente = cliente.Nome, Observacao = "Revisão", NotaInterna = "Cliente antigo", Sync = false },
                new List<ProdutoAssociadoOrcamento> { new ProdutoAssociadoOrcamento { CodigoProduto = filtro.Codigo, CodigoProdutoApp = filtro.CodigoApp, NomeProduto = filtro.Nome, ValorUnitario = filtro.ValorUnitario, Quantidade = 2, ValorDesconto = 5, DataAdd = DateTime.Now } },
                new List<ServicoAssociadoOrcamento> { servico }, new List<ProdutoAssociadoCA>(), new List<ProdutoOrcamentoContato>(), new List<ProdutoOrcamentoAlteracao>(), false );
            Assert.True( await WebServiceProduto.SincronizeAssync( true ), AmbienteDeTeste.Excessoes() );

            var noServidor = banco.Liste<OrcamentoApp>().Single();
            Assert.Equal( (1, "Cliente antigo", 5m), (noServidor.TipoDesconto, noServidor.NotaInterna, noServidor.Produtos.Single().ValorDesconto) );
            var servicoNoServidor = noServidor.Servicos.Single();
            Assert.Equal( (catalogo.Id, 2, 10m, 1), (servicoNoServidor.IdServico, servicoNoServidor.Quantidade, servicoNoServidor.ValorDesconto, servicoNoServidor.TipoDesconto) );

            var enviado = Servico.GetOrcamento( salvo.CodigoApp );
            enviado.Observacao = "Revisão e troca de filtro";
            enviado.Sync = false;
            Servico.SalveOrcamento( enviado, enviado.Produtos, enviado.Servicos, enviado.CustosAdicionais, enviado.Contatos, new List<ProdutoOrcamentoAlteracao>(), false );
            Assert.True( await WebServiceProduto.SincronizeAssync( true ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( "Revisão e troca de filtro", banco.Liste<OrcamentoApp>().Single().Observacao );
        }

        // A quote made on the server for a task of the phone comes down with "Baixar" linked to that task and its client,
        // its item and service at 10 % off each (2 x 45,90 less 10 %, 100,00 less 10 %).
        [Fact]
        public async Task OrcamentoBaixadoFicaLigadoATarefaEAoCliente()
        {
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( tarefa.CodigoCliente );
            var produtos = new[] { new ProdutoNoOrcamentoApp { Id = Guid.NewGuid(), CodigoProduto = Servico.GetProdutosToShow( "filtro", false, 0 ).Single().Codigo, NomeProduto = "Filtro de ar", ValorUnitario = "45.90", Quantidade = 2, QuantidadeFracionada = 2, ValorDesconto = 10, TipoDesconto = 1 } };
            var servicos = new[] { new ServicoAssociadoOrcamentoApp { Id = Guid.NewGuid(), IdServico = Servico.GetServicosToShow( "manutenção" ).Single().Id, Titulo = "Manutenção", Preco = "100", Quantidade = 1, ValorDesconto = 10, TipoDesconto = 1 } };
            banco.Salve( new OrcamentoApp { Id = Guid.NewGuid(), CodigoOrcamento = 7, CodigoPublico = 7, CodigoTarefa = 3, CodigoCliente = cliente.CodigoAbsoluto, NomeCliente = cliente.Nome,
                Data = DateTime.Today.ToString( "yyyy-MM-dd" ), EtapaAtual = 1, Desconto = "0", CodigoUser = 101, Produtos = produtos, Servicos = servicos,
                Custos = new CustoAdiconalNoOrcamentoApp[0], Contatos = new ContatoNoOrcamentoApp[0], Alteracoes = new AlteracaoNoOrcamentoApp[0] }, 7 );

            await WebServiceProduto.CarregarAtualizarOrcamentosAsync();
            var baixado = Servico.GetAllOrcamentos().Single( o => o.Codigo == 7 );
            Assert.Equal( (tarefa.CodigoInterno, cliente.CodigoInterno), (baixado.CodigoTarefaApp, baixado.CodigoClienteApp) );
            Assert.Equal( "R$ 172,62", baixado.ValorTotalFormatado );
        }

        // A quote not yet synced, edited on the phone, keeps the items of another quote not yet synced.
        [Fact]
        public void OrcamentoEditadoAntesDaSyncNaoApagaItensDeOutro()
        {
            var primeiro = NovoOrcamento();
            var segundo = NovoOrcamento();

            Servico.SalveOrcamento( primeiro, primeiro.Produtos, primeiro.Servicos, primeiro.CustosAdicionais, primeiro.Contatos, new List<ProdutoOrcamentoAlteracao>(), false );

            Assert.Equal( "Filtro de ar", Assert.Single( Servico.GetOrcamento( segundo.CodigoApp ).Produtos ).NomeProduto );
        }

        // A synced quote is e-mailed through the server, then deleted on the phone and the server.
        [Fact]
        public async Task OrcamentoEnviadoPorEmailEExcluido()
        {
            NovoOrcamento();
            Assert.True( await WebServiceProduto.SincronizeAssync( true ) );
            var orcamento = Servico.GetOrcamentosToShow().SelectMany( g => g.Value ).Single();

            Assert.True( await Servico.EnvieOrcamentoPorEmail( orcamento.Codigo, "cliente@padariacentral.example" ) );

            Servico.ExcluaOrcamento( orcamento, true, false );
            Assert.True( await WebServiceProduto.SincronizeAssync( true ) );
            Assert.Empty( Servico.GetOrcamentosExcluidosNaoSync() );
            await WebServiceProduto.CarregarAtualizarOrcamentosAsync();
            Assert.Empty( Servico.GetOrcamentosToShow().SelectMany( g => g.Value ) );
        }
    }
    // A new product saved from its screen with a photo and a category reaches the server with both.
    public class ProdutoNovoNaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task ProdutoNovoSobeComFotoECategoria()
        {
            await AmbienteDeTeste.NaUi( () => UtilProduto.Instancia.MostreDetalhesProduto( null, ehNovoEditeProduto: true ) );
            var vm = (ProdutoDetalhesViewModel)(await Aberta<ProdutoDetalhesView>()).BindingContext;
            await AmbienteDeTeste.NaUi( () => vm.addCategoria.Execute( null ) );
            await Toque( await Aberta<PesquisaGenericaView>(), "Peças" );
            Assert.True( await AmbienteDeTeste.Espere( () => vm.txtSelCategoria == "Peças" ) );
            await AmbienteDeTeste.NaUi( () => vm.addFoto.Execute( null ) );
            await EscolhaFotoNaGaleria();
            Assert.True( await AmbienteDeTeste.Espere( () => vm.ShowFoto ) );
            await AmbienteDeTeste.NaUi( () =>
            {
                vm.TxtNomeProduto = "Válvula";
                vm.Navegacao.SegundoBotao.Execute( null );
            } );
            Assert.True( await Alertou( "Produto salvo com sucesso" ), AmbienteDeTeste.Excessoes() );

            Assert.True( await WebServiceProduto.SincronizeAssync( true ), AmbienteDeTeste.Excessoes() );
            var local = ServicoDeProduto.Instancia.GetProdutosToShow( "válvula", false, 0 ).Single();
            Assert.Equal( ("Peças", 1L), (local.DescricaoCategoria, local.CodigoCategoria) );
            var noServidor = banco.Liste<ProdutoApp>().First( p => p.Nome == "Válvula" );
            Assert.Equal( ("Peças", local.UrlImagem), (noServidor.DescricaoCategoria, noServidor.UrlImagem) );
            Assert.NotNull( banco.ObtenhaArquivo( noServidor.UrlImagem.Substring( noServidor.UrlImagem.IndexOf( "/arquivos/" ) + 10 ) ) );
        }
    }
}
