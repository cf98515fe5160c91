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
using CydaTro.WebServiceSoap;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.Views.Agenda;
using Xunit;

namespace QuaroTro.Tests
{
    // A task opened on site, an absence with its evidence photo, a manager-style edit.
    public class TarefaCriacaoTests : TesteComLogin
    {
        private static ServicoDeTarefa Servico => ServicoDeTarefa.ObtenhaServico();

        [Fact]
        public async Task TarefaAbertaNoLocalVaiAoServidorComOCheckIn()
        {
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 2L );
            var agora = UtilData.Now();
            var t = new Tarefa
            {
                CodigoDe = UtilAmbiente.UserLogado.Codigo, DataDaTarefa = agora, Endereco = cliente.Endereco, Orientacao = "Troca de compressor", Prioridade = 1,
                Latitude = cliente.Latitude, Longitude = cliente.Longitude, CheckIn = true, DataCheckin = agora, Visualizada = true, DataVisualizacao = agora,
                CodigoCliente = cliente.CodigoAbsoluto, CodigoInternoCliente = cliente.CodigoInterno, AbertaNoLocal = true, TipoDaVisita = 3, CheckinManual = true, FezCheckInManual = true,
                UtcDataCriacaoTarefa = TimeZoneInfo.Local.GetUtcOffset( agora ).ToString()
            };
            t.CodigoInterno = (await Servico.SalveTarefa( t, true )).Value;
            await Servico.SalveNovaTarefaToServerAsync( t );

            var local = Servico.ObtenhaTarefa( t.CodigoInterno );
            Assert.True( local.CodigoTarefa > 9, AmbienteDeTeste.Excessoes() );
            Assert.Empty( Servico.ObtenhaTarefasAbertaNoLocalNaoEnviadas() );
            var noServidor = banco.Obtenha<TarefaApp>( local.CodigoTarefa );
            Assert.Equal( 101, noServidor.CodigoPara );
            Assert.Equal( 2, noServidor.CodigoCliente );
            Assert.Equal( agora.Date, noServidor.DataCheckIn.Date );
            Assert.Equal( "Troca de compressor", noServidor.Orientacao );
        }

        [Fact]
        public async Task AusenciaComComprovanteSobeNaSincronizacao()
        {
            var tarefa = Servico.ObtenhaTarefa( 4L );
            var motivo = ServicoDeAusencia.Instancia.ObtenhaTiposDeAusencia().First();
            var foto = Path.Combine( pasta, "porta.jpg" );
            File.WriteAllBytes( foto, new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 } );
            var ausencia = new AusenciaTarefa
            {
                Id = Guid.NewGuid(), CodigoTarefa = tarefa.CodigoTarefa, CodigoInternoTarefa = tarefa.CodigoInterno, MotivoId = motivo.Id, Descricao = "Portão fechado",
                DataCadastro = DateTime.Now, DataTarefa = tarefa.DataDaTarefa, CodigoUsuarioResponsavel = 101, CodigoUsuarioAusente = 101, Ativo = true
            };
            var anexo = new AnexoAusenciaTarefa { Id = Guid.NewGuid(), TipoAnexo = Enumeradores.TipoAnexo.Foto, NomeArquivoTemp = foto, NomeArquivo = "porta.jpg", Extensao = ".jpg", DataCadastro = DateTime.Now };
            Assert.True( await ServicoDeAusencia.Instancia.SalveAusenciaAsync( ausencia, new List<AnexoAusenciaTarefa> { anexo } ) );

            Assert.True( await Servico.SincronizeAsync( false, true ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Liste<AusenciaTarefaApp>().Count == 1 ) );

            Assert.True( ServicoDeAusencia.Instancia.GetAusenciasNaoSync().Count == 0, AmbienteDeTeste.Excessoes() );
            var noServidor = banco.Liste<AusenciaTarefaApp>().Single();
            Assert.Equal( "Portão fechado", noServidor.Descricao );
            Assert.Equal( motivo.Id, noServidor.MotivoAusenciaId );
            var url = noServidor.Anexos.Single().UrlAnexo;
            Assert.Equal( new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 }, banco.ObtenhaArquivo( url.Substring( url.IndexOf( "/arquivos/" ) + 10 ) ).Conteudo );
        }

        // Each evidence photo of an absence with two reloads as itself, not as its sibling.
        [Fact]
        public async Task AnexoDeAusenciaComDoisComprovantesRecarregaASiMesmo()
        {
            var tarefa = Servico.ObtenhaTarefa( 4L );
            var ausencia = new AusenciaTarefa
            {
                Id = Guid.NewGuid(), CodigoTarefa = tarefa.CodigoTarefa, CodigoInternoTarefa = tarefa.CodigoInterno, MotivoId = ServicoDeAusencia.Instancia.ObtenhaTiposDeAusencia().First().Id,
                Descricao = "Portão fechado", DataCadastro = DateTime.Now, DataTarefa = tarefa.DataDaTarefa, CodigoUsuarioResponsavel = 101, CodigoUsuarioAusente = 101, Ativo = true
            };
            var anexos = new[] { "porta.jpg", "muro.jpg" }.Select( n => new AnexoAusenciaTarefa { Id = Guid.NewGuid(), TipoAnexo = Enumeradores.TipoAnexo.Foto, NomeArquivoTemp = Path.Combine( pasta, n ), NomeArquivo = n, Extensao = ".jpg", DataCadastro = DateTime.Now } ).ToList();
            Assert.True( await ServicoDeAusencia.Instancia.SalveAusenciaAsync( ausencia, anexos ) );

            foreach( var anexo in ServicoDeAusencia.Instancia.ObtenhaAnexosAusencia( ausencia.CodigoInterno ) )
                Assert.Equal( anexo.NomeArquivo, anexo.Reload().NomeArquivo );
        }

        [Fact]
        public async Task EdicaoDoGestorMudaATarefaERecusaColaboradorInexistente()
        {
            var tarefa = Servico.ObtenhaTarefa( 5L );
            var custos = new CustosTemporariosNovaTarefa { ProdutosAssociados = new List<ProdutoAssociadoTarefa>(), ServicosAssociados = new List<ServicoAssociadoTarefa>(), CustosAdicionaisAssociados = new List<CustoAdicionalAssociadoTarefa>() };
            var novaData = DateTime.Today.AddHours( 17 );

            Assert.Empty( await WebServiceTarefa.EditeTarefaAppGestorAsync( 5, tarefa.CodigoInterno, 101, novaData, 3, 2, 0, "Levar escada", custos, Guid.Empty ) );
            var noServidor = banco.Obtenha<TarefaApp>( 5 );
            Assert.Equal( ("Levar escada", 3, 2L, novaData), (noServidor.Orientacao, noServidor.Prioridade, noServidor.TipoTarefa, noServidor.DataDatarefa) );

            Assert.Equal( "Colaborador 999 não existe", Assert.Single( await WebServiceTarefa.EditeTarefaAppGestorAsync( 5, tarefa.CodigoInterno, 999, novaData, 3, 2, 0, "x", custos, Guid.Empty ) ) );
        }
    }
    // "Editar" on one's own task goes to the server, and the phone's row takes the new text, date and priority.
    public class EdicaoDaTarefaTests : TesteNaTela
    {
        [Fact]
        public async Task EdicaoDaPropriaTarefaMudaORegistroDoAparelho()
        {
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 5L );
            await AmbienteDeTeste.NaUi( () => new TarefaShowViewModel( tarefa ).editaTarefa.Execute( null ) );
            var vm = (NovaTarefaGestorViewModel)(await Aberta<NovaTarefaGestorView>()).BindingContext;
            await AmbienteDeTeste.NaUi( () =>
            {
                vm.DescricaoTarefa = "Levar escada";
                vm.HoraPicked = new TimeSpan( 17, 0, 0 );
                vm.ToquePriAlta.Execute( null );
                vm.Navegacao.SegundoBotao.Execute( null );
            } );

            var novaData = tarefa.DataDaTarefa.Date.AddHours( 17 );
            Assert.True( await AmbienteDeTeste.Espere( () => ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( tarefa.CodigoInterno ).Orientacao == "Levar escada" ), AmbienteDeTeste.Excessoes() );
            var local = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( tarefa.CodigoInterno );
            Assert.Equal( (novaData, (int)Enumeradores.PrioridadeTarefa.Alta), (local.DataDaTarefa, local.Prioridade) );
            var noServidor = banco.Obtenha<TarefaApp>( 5 );
            Assert.Equal( ("Levar escada", novaData, (int)Enumeradores.PrioridadeTarefa.Alta), (noServidor.Orientacao, noServidor.DataDatarefa, noServidor.Prioridade) );
        }
    }
}
