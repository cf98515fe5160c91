using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using CydaTro.WebServiceSoap;
using QuaroTro.Telas.ViewModels.Equipamento;
using QuaroTro.Telas.Views.Equipamento;
using QuaroTro.Util;
using Xunit;

namespace QuaroTro.Tests
{
    // Equipment through ServicoDeEquipamento and the SOAP WebServiceEquipamento against
    // stubs/Servidor, as the equipment screens call them (their view models are not in the build yet).
    public class EquipamentoTests : TesteComLogin
    {
        private static ServicoDeEquipamento Servico => ServicoDeEquipamento.Instancia;

        private static List<EquipamentoFull> Todos( string filtro ) =>
            Servico.GetEquipamentosPorVinculo( new List<FiltroVinculoEquipamento> { new FiltroVinculoEquipamento { Vinculo = Enumeradores.VinculoEquipamento.Todos } }, 0, filtro, 0 );

        // EquipamentoViewModel.ForcaNovaSync: the download starts again from the first equipment.
        private static Task<bool> BaixeDeNovo()
        {
            ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIdAbsEquipamentoFromServer( 0 );
            return WebServiceEquipamento.CarregueEquipamentosAsync( null, true );
        }

        // The list is downloaded again and searched by name.
        [Fact]
        public async Task ListaBaixadaDeNovoEPesquisada()
        {
            Servico.ExcluaEquipamento( "1,2" );
            Assert.Empty( Todos( "" ) );

            Assert.True( await BaixeDeNovo() );

            Assert.Equal( 2, Todos( "" ).Count );
            Assert.Equal( "Câmara fria", Assert.Single( Todos( "câmara" ) ).Equipamento.Nome );
        }

        // A scanned (URL-encoded) identifier finds the equipment, with its category for the
        // detail; an unknown one finds nothing (the screen then offers a new one).
        [Fact]
        public void IdentificadorLidoAchaEquipamentoEDetalhe()
        {
            var lido = "EQ0000%32";
            var achado = Servico.GetEquipamentoByQrcodeIdentificador( ref lido );
            Assert.Equal( "Ar-condicionado split", achado.Equipamento.Nome );

            var detalhe = Servico.GetEquipamentoFull( achado.Equipamento.Codigo );
            Assert.Equal( "Climatização", detalhe.Categoria.Descricao );

            var desconhecido = "EQ99999";
            Assert.Null( Servico.GetEquipamentoByQrcodeIdentificador( ref desconhecido ) );
        }

        // Equipment made on the phone is saved in the background, goes up with the sync, and a
        // fresh download brings it back with its server code and warranty dates.
        [Fact]
        public async Task NovoEquipamentoSobePelaSync()
        {
            var novo = Servico.SalveEquipamentoFromAppSegundoPlano( new Equipamento { Nome = "Freezer horizontal", Identificador = "EQ00077", Ativo = true, Descricao = "500 L", CodigoCategoria = 1,
                Vinculo = Enumeradores.VinculoEquipamento.Cliente, CodigoEntidadeVinculado = 1, CodigoCriador = 101, DataDeValidade = DateTime.MinValue, Sync = false,
                GarantiaInicio = DateTime.Today, GarantiaFim = DateTime.Today.AddYears( 1 ) } );
            Assert.Single( Servico.GetEquipamentosNaoEnviados() );

            Assert.True( await WebServiceEquipamento.SincronizeAsync( true ) );
            Assert.Empty( Servico.GetEquipamentosNaoEnviados() );
            var codigo = Servico.GetEquipamento( novo.CodigoApp ).Codigo;
            Assert.True( codigo > 2 );

            Servico.ExcluaEquipamento( codigo.ToString() );
            Assert.True( await BaixeDeNovo() );
            var baixado = Servico.GetEquipamentoFull( codigo );
            Assert.Equal( "Freezer horizontal", baixado.Equipamento.Nome );
            Assert.Equal( 1, baixado.Equipamento.CodigoEntidadeVinculado );
            Assert.Equal( new DateTime?[] { DateTime.Today, DateTime.Today.AddYears( 1 ) }, new[] { baixado.Equipamento.GarantiaInicio, baixado.Equipamento.GarantiaFim } );
        }
    }
    // A photo attached on the new-equipment screen (the editor's "Salvar") goes up with the equipment.
    public class EquipamentoNovoNaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task FotoDoEquipamentoNovoSobeComEle()
        {
            await AmbienteDeTeste.NaUi( () => { UtilEquipamento.Intancia.NovoEquipamento(); } );
            var vm = (NovoEquipamentoViewModel)(await Aberta<NovoEquipamentoView>()).BindingContext;
            await AmbienteDeTeste.NaUi( () => vm.addVinculo.Execute( null ) );
            await ToqueNoPopup( "Meus equipamentos" );
            await AmbienteDeTeste.NaUi( () => vm.addFoto.Execute( null ) );
            await EscolhaFotoNaGaleria();
            Assert.True( await AmbienteDeTeste.Espere( () => vm.showFoto ) );
            await AmbienteDeTeste.NaUi( () =>
            {
                vm.txtNome = "Freezer";
                vm.txtIdentificador = "EQ00088";
                vm.Navegacao.SegundoBotao.Execute( null );
            } );
            Assert.True( await Alertou( "Equipamento salvo com sucesso" ), AmbienteDeTeste.Excessoes() );

            Assert.True( await WebServiceEquipamento.SincronizeAsync( true ), AmbienteDeTeste.Excessoes() );
            var local = ServicoDeEquipamento.Instancia.GetEquipamentoByIdentificador( Identificador: "EQ00088" ).Equipamento;
            Assert.False( string.IsNullOrEmpty( local.UrlImagem ) );
            var noServidor = banco.Liste<EquipamentoApp>().First( e => e.Nome == "Freezer" );
            Assert.Equal( local.UrlImagem, noServidor.UrlImagem );
            Assert.NotNull( banco.ObtenhaArquivo( noServidor.UrlImagem.Substring( noServidor.UrlImagem.IndexOf( "/arquivos/" ) + 10 ) ) );
        }

        // A new item saved with its identifier left empty, beside another item with none: saved, no clash.
        [Fact]
        public async Task SemIdentificadorNaoColideComOutroSemIdentificador()
        {
            ServicoDeEquipamento.Instancia.SalveEquipamentoFromAppSegundoPlano( new Equipamento { Nome = "Balcão", Identificador = "", Ativo = true, Vinculo = Enumeradores.VinculoEquipamento.Colaborador, CodigoEntidadeVinculado = 101, Sync = false } );
            await AmbienteDeTeste.NaUi( () => { UtilEquipamento.Intancia.NovoEquipamento(); } );
            var vm = (NovoEquipamentoViewModel)(await Aberta<NovoEquipamentoView>()).BindingContext;
            await AmbienteDeTeste.NaUi( () => vm.addVinculo.Execute( null ) );
            await ToqueNoPopup( "Meus equipamentos" );
            await AmbienteDeTeste.NaUi( () =>
            {
                vm.txtNome = "Freezer";
                vm.txtIdentificador = "";
                vm.Navegacao.SegundoBotao.Execute( null );
            } );
            Assert.True( await Alertou( "Equipamento salvo com sucesso" ), AmbienteDeTeste.Excessoes() );
        }

        // The stored photo of an item removed on its editor, the editor then left without saving: the photo is still there.
        [Fact]
        public async Task FotoRemovidaSemSalvarFicaNoAparelho()
        {
            var arquivo = System.IO.Path.Combine( UtilDiretorio.DiretorioRaiz, "camara.png" );
            System.IO.File.WriteAllBytes( arquivo, new byte[] { 1, 2, 3 } );
            var equipamento = ServicoDeEquipamento.Instancia.GetEquipamentoByIdentificador( Identificador: "EQ00001" ).Equipamento;
            equipamento.PathFotoTamanhoMax = arquivo;
            equipamento.PathFotoThumbLista = arquivo;
            await AmbienteDeTeste.NaUi( () => { UtilEquipamento.Intancia.NovoEquipamento( equipamento ); } );
            var tela = await Aberta<NovoEquipamentoView>();
            var vm = (NovoEquipamentoViewModel)tela.BindingContext;
            Assert.True( vm.showFoto );

            await AmbienteDeTeste.NaUi( () => vm.delFoto.Execute( null ) );
            Assert.True( await Alertou( "Deseja remover esta foto?" ) );
            Assert.True( await AmbienteDeTeste.Espere( () => vm.showAddFoto ) );
            await AmbienteDeTeste.NaUi( () => vm.Navegacao.AcaoVoltar( true ) );
            Assert.True( await Fechou( tela ) );

            Assert.True( System.IO.File.Exists( arquivo ) );
        }
    }
}
