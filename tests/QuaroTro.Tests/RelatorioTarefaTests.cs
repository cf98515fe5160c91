using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using CydaTro.WebServiceSoap;
using Xunit;

namespace QuaroTro.Tests
{
    // The task report. Its pending items, photos, report text and signature going up with
    // the sync, mileage, keywords and the e-mailed report, a questionnaire answered and an entry deleted.
    public class RelatorioTarefaTests : TesteComLogin
    {
        private static ServicoDeTarefa Servico => ServicoDeTarefa.ObtenhaServico();

        private string Arquivo( string nome, byte[] conteudo )
        {
            var caminho = Path.Combine( pasta, nome );
            File.WriteAllBytes( caminho, conteudo );
            return caminho;
        }

        [Fact]
        public async Task FotoRelatoEAssinaturaZeramPendenciasESobemNaSincronizacao()
        {
            // Task 4 is of type 2: at least one photo and the report text.
            var tarefa = Servico.ObtenhaTarefa( 4L );
            UtilCheckinCheckout.FacaCheckin( tarefa, 0, DateTime.Now, true, 0 );
            Servico.AtualizePendenciaTarefa( true, 4 );
            Assert.Equal( 2, await Servico.ObtenhaPendenciasDaTarefa( Servico.ObtenhaTarefa( 4L ) ) );

            var foto = Arquivo( "foto.png", new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2 } );
            Servico.SalveAnexo( new AnexoTarefa( 0, tarefa.CodigoInterno, 4, Enumeradores.TipoAnexo.Foto, "Quadro elétrico", 0, "", 101, ".png", "", false, foto ) );
            var assinatura = Arquivo( "assinatura.png", new byte[] { 0x89, 0x50, 0x4E, 0x47, 9 } );
            Servico.SalveAnexo( new AnexoTarefa( 0, tarefa.CodigoInterno, 4, Enumeradores.TipoAnexo.Assinatura, "Disjuntor trocado", 0, "", 101, ".png", "", false, assinatura ) { NomeAssinatura = "Carlos", DocumentoAssinatura = "123" } );
            Servico.AtualizePendenciaTarefa( true, 4 );
            Assert.Equal( 0, await Servico.ObtenhaPendenciasDaTarefa( Servico.ObtenhaTarefa( 4L ) ) );

            Assert.True( await Servico.SincronizeAsync( false, true ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 4 ).Anexos.Length == 2 ) );
            var noServidor = banco.Obtenha<TarefaApp>( 4 );
            Assert.Equal( ("Disjuntor trocado", "Carlos", "123"), (noServidor.Relato, noServidor.NomeAssinatura, noServidor.DocAssinatura) );
            Assert.Equal( new[] { "Quadro elétrico", "Carlos" }, noServidor.Anexos.Select( a => a.Descricao ).OrderByDescending( d => d ) );
            var url = noServidor.Anexos.Single( a => a.Descricao == "Quadro elétrico" ).Url;
            Assert.Equal( File.ReadAllBytes( foto ), banco.ObtenhaArquivo( url.Substring( url.IndexOf( "/arquivos/" ) + 10 ) ).Conteudo );
            Assert.Empty( Servico.ObtenhaAnexosNaoEnviados() );
        }

        [Fact]
        public async Task QuilometragemPalavraChaveEEmailDoRelatorioChegamAoServidor()
        {
            var tarefa = Servico.ObtenhaTarefa( 3L );
            Servico.AtualizeKmTarefa( tarefa.CodigoInterno, 42.5 );
            Servico.AtualizeKmTarefaToServer( tarefa.CodigoInterno, 42.5 );

            var tag = new AssociacaoTagTarefa( 2, 3, tarefa.CodigoInterno, 101, UtilData.Now(), false );
            Servico.AddTagTarefa( tag );
            Servico.AddTagTarefaToServer( tag );

            await Servico.EnvieRelatorioTarefaPorEmailAsync( tarefa, "cliente@exemplo.com" );

            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 3 ).Quilometragem == 42.5 && banco.Obtenha<TarefaApp>( 3 ).Tags.Length == 1 ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( 2, banco.Obtenha<TarefaApp>( 3 ).Tags.Single().CodigoTag );
            Assert.Equal( "cliente@exemplo.com", banco.Liste<RegistroEmailApp>().Single().Destinatario );
            Assert.Equal( "cliente@exemplo.com", Servico.ObtenhaRegistrosEnvioTarefaPorEmail( 3 ).Single().Destinatarios );
            Assert.Empty( Servico.GetEmailsTarefaNaoEnviados() );
            Assert.Single( Servico.ObtenhaTagsAssociadaTarefa( tarefa.CodigoInterno ) );
        }

        // The photos answering one question go up together and the server's answer keeps them all.
        [Fact]
        public async Task FotosDeUmaPerguntaFicamTodasNoServidor()
        {
            var tarefa = Servico.ObtenhaTarefa( 3L );
            var checklist = ServicoDeChecklist.ObtenhaServico();
            var id = Guid.NewGuid().ToString();
            var fotos = new[] { 1, 2 }.Select( i => checklist.RespondaPerguntaFoto( new Resposta( 1, 14, 3, tarefa.CodigoInterno, "", UtilData.Now(), id, "", 0, 0 )
                { PathFoto = Arquivo( "foto" + i + ".jpg", new byte[] { 0xFF, 0xD8, (byte)i } ), SequencialFoto = i } ) ).ToList();

            await WebServiceChecklist.RespondaPerguntaComFotoAsync( 3, 1, 14, id, fotos );

            Assert.Equal( 2, banco.Obtenha<TarefaApp>( 3 ).RespostasChecklist.Count( r => r.CodigoPergunta == 14 && r.Resposta.EndsWith( ".jpg" ) ) );
        }

        // Answers saved together (as the web's answers arrive) replace the stored ones, each of its own question.
        [Fact]
        public void RespostasSalvasJuntasSubstituemAsGuardadas()
        {
            var tarefa = Servico.ObtenhaTarefa( 3L );
            var checklist = ServicoDeChecklist.ObtenhaServico();
            var id = Guid.NewGuid().ToString();
            Resposta[] Respostas( string nota ) => new[] { new Resposta( 1, 11, 3, tarefa.CodigoInterno, "Sim", UtilData.Now(), id, "", 0, 0, true ), new Resposta( 1, 12, 3, tarefa.CodigoInterno, nota, UtilData.Now(), id, "", 0, 0, true ) };

            checklist.Responda( Respostas( "4" ).ToList() );
            checklist.Responda( Respostas( "5" ).ToList() );

            Assert.Equal( new[] { "Sim", "5" }, checklist.ObtenhaResposta( tarefa.CodigoInterno ).OrderBy( r => r.CodigoPergunta ).Select( r => r.DescricaoResposta ) );
        }

        [Fact]
        public async Task QuestionarioRespondidoSobeEEntradaExcluidaSaiDoServidor()
        {
            var tarefa = Servico.ObtenhaTarefa( 3L );
            var checklist = ServicoDeChecklist.ObtenhaServico();
            var id = Guid.NewGuid().ToString();
            checklist.Responda( new Resposta( 1, 11, 3, tarefa.CodigoInterno, "Sim", UtilData.Now(), id, "", 0, 0, false ) );
            checklist.Responda( new Resposta( 1, 12, 3, tarefa.CodigoInterno, "4", UtilData.Now(), id, "", 0, 0, false ) );

            Assert.True( await Servico.SincronizeAsync( false, true ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<TarefaApp>( 3 ).RespostasChecklist.Length == 2 ) );
            Assert.Equal( new[] { "Sim", "4" }, banco.Obtenha<TarefaApp>( 3 ).RespostasChecklist.OrderBy( r => r.CodigoPergunta ).Select( r => r.Resposta ) );
            Assert.Empty( checklist.ObtenhaRespostasNaoEnviadasServer() );

            var resposta = checklist.ObtenhaResposta( tarefa.CodigoInterno, 12, id );
            checklist.ExcluaRespostaChecklist( resposta, true, false );
            await checklist.ExcluaItemChecklistToServerAsync( resposta );
            Assert.Equal( 11, banco.Obtenha<TarefaApp>( 3 ).RespostasChecklist.Single().CodigoPergunta );
        }
    
        // Answered from an equipment: a questionnaire answered for the task alone isn't taken as answered for an
        // equipment made on the phone that has no server code yet.
        [Fact]
        public async Task QuestionarioSemEquipamentoNaoContaParaEquipamentoNovo()
        {
            var tarefa = Servico.ObtenhaTarefa( 3L );
            var checklist = ServicoDeChecklist.ObtenhaServico();
            checklist.Responda( new Resposta( 1, 11, 3, tarefa.CodigoInterno, "Sim", UtilData.Now(), Guid.NewGuid().ToString(), "", 0, 0, false ) );
            var novo = ServicoDeEquipamento.Instancia.SalveEquipamentoFromAppSegundoPlano( new Equipamento { Nome = "Freezer horizontal", Identificador = "EQ00077", Ativo = true,
                CodigoCategoria = 1, Vinculo = Enumeradores.VinculoEquipamento.Cliente, CodigoEntidadeVinculado = 1, CodigoCriador = 101, DataDeValidade = DateTime.MinValue, Sync = false } );

            var resumos = await checklist.ObtenhaResumoChecklist( tarefa, ServicoDeEquipamento.Instancia.GetEquipamentoFull( novo.CodigoApp ) );

            Assert.DoesNotContain( resumos, r => r.Respostas.Any() );
        }

        // Task 3 is of type 1: its questionnaire (two mandatory questions) and the signature. All the
        // questionnaire's open questions count as one pending item.
        [Fact]
        public async Task PendenciasDoQuestionarioContamUmaSoAteAsObrigatoriasRespondidas()
        {
            var tarefa = Servico.ObtenhaTarefa( 3L );
            UtilCheckinCheckout.FacaCheckin( tarefa, 0, DateTime.Now, true, 0 );
            async Task<int> Pendencias()
            {
                Servico.AtualizePendenciaTarefa( true, 3 );
                return await Servico.ObtenhaPendenciasDaTarefa( Servico.ObtenhaTarefa( 3L ) );
            }
            Assert.Equal( 2, await Pendencias() );

            var id = Guid.NewGuid().ToString();
            ServicoDeChecklist.ObtenhaServico().Responda( new Resposta( 1, 11, 3, tarefa.CodigoInterno, "Sim", UtilData.Now(), id, "", 0, 0, false ) );
            Assert.Equal( 2, await Pendencias() );
            ServicoDeChecklist.ObtenhaServico().Responda( new Resposta( 1, 12, 3, tarefa.CodigoInterno, "4", UtilData.Now(), id, "", 0, 0, false ) );
            Assert.Equal( 1, await Pendencias() );

            Servico.SalveAnexo( new AnexoTarefa( 0, tarefa.CodigoInterno, 3, Enumeradores.TipoAnexo.Assinatura, "", 0, "", 101, ".png", "", false, Arquivo( "a.png", new byte[] { 1 } ) ) );
            Assert.Equal( 0, await Pendencias() );
        }
    }

    // An earlier entry opened again with "Responder" draws the form, every question kind in the
    // template they share, with the stored answers.
    public class QuestionarioNaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task EntradaAnteriorAbreOFormularioComAsRespostas()
        {
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            var id = Guid.NewGuid().ToString();
            ServicoDeChecklist.ObtenhaServico().Responda( new Resposta( 1, 11, 3, tarefa.CodigoInterno, "Sim", UtilData.Now(), id, "", 0, 0, false ) );
            ServicoDeChecklist.ObtenhaServico().Responda( new Resposta( 1, 13, 3, tarefa.CodigoInterno, "2", UtilData.Now(), id, "", 0, 0, false ) );

            var tela = await Abra<QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario.TarefaRelatorioResponderQuestionarioViewModel, QuaroTro.Telas.Views.Agenda.Relatorio.Questionario.TarefaRelatorioResponderQuestionarioView>( tarefa, 1L, id, null );
            var lista = Descendentes( tela ).OfType<Xamarin.Forms.ListView>().Single();
            Assert.True( await AmbienteDeTeste.Espere( () => lista.ItemsSource?.Cast<object>().Count() == 4 ), AmbienteDeTeste.Excessoes() );
            // Each row drawn from the template, as the list's renderer draws it.
            var textos = new System.Collections.Generic.List<string>();
            await AmbienteDeTeste.NaUi( () =>
            {
                var celulas = (Xamarin.Forms.ITemplatedItemsList<Xamarin.Forms.Cell>)lista.TemplatedItems;
                for( var i = 0; i < celulas.Count; i++ )
                    textos.AddRange( Descendentes( celulas[i] ).OfType<Xamarin.Forms.Label>().Where( l => l.IsVisible ).Select( l => l.Text ) );
            } );
            Assert.Contains( "Regular", textos );
        }

        // Task 3's list of questionnaires opens with the one its type requires, with no failed download.
        [Fact]
        public async Task ListaTrazOQuestionarioDoTipoSemFalhaNoDownload()
        {
            var tela = await Abra<QuaroTro.Telas.ViewModels.Agenda.Relatorio.TarefaRelatorioQuestionarioViewModel, QuaroTro.Telas.Views.Agenda.Relatorio.TarefaRelatorioQuestionarioView>( ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L ), null );
            Assert.True( await AmbienteDeTeste.Espere( () => Linha( tela, "Manutenção Preventiva" ) != null ), AmbienteDeTeste.Excessoes() );
            Assert.DoesNotContain( alertas, a => a.Contains( "download" ) );
        }
    }
}
