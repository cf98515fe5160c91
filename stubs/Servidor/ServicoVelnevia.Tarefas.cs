// Stand-in for the web service's task operations: the agenda, statuses, attachments, answers, pauses, tags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using CydaTro.Velnevia_WebService;

namespace Servidor
{
    public partial class ServicoVelnevia
    {
        // Dates come as "yyyy-MM-ddTHH:mm:ss" (local) or "yyyy/MM/dd".
        private static DateTime Data( string data )
        {
            return string.IsNullOrEmpty( data ) ? DateTime.MinValue : DateTime.Parse( data, CultureInfo.InvariantCulture );
        }

        private List<TarefaApp> Tarefas( long usuario ) => banco.Liste<TarefaApp>( usuario, false );

        private TarefaApp Tarefa( long codigo ) => banco.Obtenha<TarefaApp>( codigo ) ?? throw new FaultException( "Tarefa " + codigo + " não existe" );

        private void AltereTarefa( long codigo, Action<TarefaApp> altere )
        {
            var t = Tarefa( codigo );
            altere( t );
            banco.Salve( t );
        }

        private static T[] Mais<T>( T[] lista, T item ) => (lista ?? new T[0]).Concat( new[] { item } ).ToArray();

        #region agenda

        public TarefaApp[] ObtenhaTarefasDoDia2( string IDApp, long CodigoUsuario )
        {
            Valide( IDApp );
            return Tarefas( CodigoUsuario ).Where( t => t.DataDatarefa.Date == DateTime.Today ).ToArray();
        }

        public TarefaApp[] ObtenhaTarefasDoPassado( string IDApp, long CodigoUsuario, string DataInicio, string DataFim )
        {
            Valide( IDApp );
            DateTime inicio = Data( DataInicio ).Date, fim = Data( DataFim ).Date;
            return Tarefas( CodigoUsuario ).Where( t => t.DataDatarefa.Date >= inicio && t.DataDatarefa.Date <= fim ).ToArray();
        }

        public TarefaApp[] ObtenhaTarefasDoMes( string IDApp, long CodigoUsuario )
        {
            Valide( IDApp );
            return Tarefas( CodigoUsuario ).Where( t => t.DataDatarefa.Year == DateTime.Today.Year && t.DataDatarefa.Month == DateTime.Today.Month ).ToArray();
        }

        private const int TamanhoDoLote = 50;

        public long ObtenhaQtdeTarefasParaDownload( string IDApp, long CodigoUsuario, long UltimoIDTarefa )
        {
            Valide( IDApp );
            return Tarefas( CodigoUsuario ).Count( t => t.Codigo > UltimoIDTarefa );
        }

        public TarefaApp[] ObtenhaTarefasByLote( string IDApp, long CodigoUsuario, long UltimoIdTarefa, string UserToken )
        {
            Valide( IDApp );
            return Tarefas( CodigoUsuario ).Where( t => t.Codigo > UltimoIdTarefa ).Take( TamanhoDoLote ).ToArray();
        }

        public TarefaApp[] ObtenhaTarefasByAlteracaoLote( string IDApp, long CodigoUser, long CodigoAlteracao, long UltimoIDApp )
        {
            return ObtenhaTarefasByLote( IDApp, CodigoUser, UltimoIDApp, "" );
        }

        public TarefaApp[] ObtenhaTarefasPorFiltroCodigo( string IDApp, long CodigoTarefa, long CodigoUsuarioPara )
        {
            Valide( IDApp );
            return Tarefas( CodigoUsuarioPara ).Where( t => t.Codigo == CodigoTarefa ).ToArray();
        }

        // The history of a client (or of one of its equipment), in code order after the last (highest) code the app holds.
        private IEnumerable<TarefaApp> Historico( long CodigoCliente, long CodigoEquipamento, long UltimoIDApp )
        {
            return banco.Liste<TarefaApp>().Where( t => t.CodigoCliente == CodigoCliente && (CodigoEquipamento == 0 || (t.Equipamentos ?? new EquipamentoApp[0]).Any( e => e.Codigo == CodigoEquipamento )) )
                .Where( t => t.Codigo > UltimoIDApp ).OrderBy( t => t.Codigo );
        }

        public TarefaApp[] ObtenhaHistoricoDeTarefasCliente( string IDApp, long CodigoCliente, long CodigoUsuario, long UltimoIDApp, string DataApp, long CodigoEquipamento )
        {
            Valide( IDApp );
            return Historico( CodigoCliente, CodigoEquipamento, UltimoIDApp ).Take( TamanhoDoLote ).ToArray();
        }

        public long ObtenhaQtdeTarefasHistoricoToDownload( string IDApp, long CodigoCliente, long CodigoUser, long UltimoIDApp, string DataApp, long CodigoEquipamento )
        {
            Valide( IDApp );
            return Historico( CodigoCliente, CodigoEquipamento, UltimoIDApp ).Count();
        }

        public TarefaApp ObtenhaHistoricoDeTarefaClienteByCodigoTarefa( string IDApp, long CodigoCliente, long CodigoUsuario, long CodigoTarefa, long CodigoEquipamento )
        {
            Valide( IDApp );
            return banco.Obtenha<TarefaApp>( CodigoTarefa );
        }

        // null: the task no longer exists.
        public TarefaApp ReloadHistoricoTarefa( string IDApp, long CodigoTarefa )
        {
            Valide( IDApp );
            return banco.Obtenha<TarefaApp>( CodigoTarefa );
        }

        #endregion

        #region status

        // Check-in, check-out and travel land on the task; a task moved to another day on the server meanwhile refuses the status.
        public RetCadStatusTarefa SalveStatusTarefa( string IDApp, long CodigoTarefa, int CodigoStatus, string DataStatus, bool TemPosicao, double Latitude, double Longitude, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, int OperacaoGps, bool Manual, int Distancia, string DataTarefaApp )
        {
            Valide( IDApp );
            var t = Tarefa( CodigoTarefa );
            if( !string.IsNullOrEmpty( DataTarefaApp ) && Data( DataTarefaApp ).Date != t.DataDatarefa.Date )
            {
                return new RetCadStatusTarefa { TarefaReagendada = true };
            }
            switch( (Enumeradores.StatusTarefa)CodigoStatus )
            {
                case Enumeradores.StatusTarefa.CheckIn:
                    t.DataCheckIn = Data( DataStatus );
                    t.CheckInManual = Manual;
                    t.EmDeslocamento = false;
                    break;
                case Enumeradores.StatusTarefa.CheckOut:
                    t.DataCheckOut = Data( DataStatus );
                    t.CheckOutManual = Manual;
                    t.Finalizacao = Manual ? 2 : 1;
                    t.EmDeslocamento = false;
                    break;
                case Enumeradores.StatusTarefa.EmDeslocamento:
                    t.EmDeslocamento = true;
                    t.DataUltimoDeslocamento = Data( DataStatus );
                    break;
                case Enumeradores.StatusTarefa.DeslocamentoCancelado:
                    t.EmDeslocamento = false;
                    t.DataCancelamentoUltimoDeslocamento = Data( DataStatus );
                    break;
            }
            banco.Salve( t );
            banco.Salve( new StatusTarefa { CodigoTarefa = CodigoTarefa, CodigoStatus = CodigoStatus, Data = DataStatus, Latitude = Latitude, Longitude = Longitude, Manual = Manual }, 0 );
            return new RetCadStatusTarefa { TarefaReagendada = false };
        }

        public void AtualizeTarefaVisualizada( string IDApp, long CodigoTarefa, string DataVisualizacao )
        {
            Valide( IDApp );
            AltereTarefa( CodigoTarefa, t => { t.Visualizada = true; t.DataVisualizacao = Data( DataVisualizacao ); } );
        }

        public void AtualizeTarefaEntregueNoApp( string IDApp, long CodigoTarefa, string DataRecebidaNoApp )
        {
            Valide( IDApp );
            AltereTarefa( CodigoTarefa, t => t.DataRecebimento = Data( DataRecebidaNoApp ) );
        }

        public void AtualizeKmRodadoTarefa( string IDApp, long CodigoTarefa, double KmRodado )
        {
            Valide( IDApp );
            AltereTarefa( CodigoTarefa, t => t.Quilometragem = KmRodado );
        }

        public void EditeTarefa( string IDApp, long CodigoUser, long CodigoTarefa, double Latitude, double Longitude )
        {
            Valide( IDApp );
            AltereTarefa( CodigoTarefa, t => { t.Latitude = Latitude; t.Longitude = Longitude; } );
        }

        public void ReagendeTarefa( string IDApp, long CodigoUser, long CodigoTarefa, string DataReagendamento, string NovaOrientacao )
        {
            Valide( IDApp );
            AltereTarefa( CodigoTarefa, t => { t.DataDatarefa = Data( DataReagendamento ); t.Orientacao = NovaOrientacao; } );
        }

        // A pause with no end starts (new code; sent again, the same pause); the same pause with an end closes it.
        public long PauseContinueTarefa( string IDApp, long CodigoUser, long CodigoPausa, long CodigoTarefa, long CodigoMotivo, string DataInicio, string DataFim, string Justificativa )
        {
            Valide( IDApp );
            var t = Tarefa( CodigoTarefa );
            var pausas = (t.Pausas ?? new PauseTarefaApp[0]).ToList();
            var p = pausas.FirstOrDefault( x => CodigoPausa > 0 ? x.Codigo == CodigoPausa : x.InicioPausa == DataInicio );
            if( p == null )
            {
                p = new PauseTarefaApp { Codigo = banco.Liste<TarefaApp>().SelectMany( x => x.Pausas ?? new PauseTarefaApp[0] ).Select( x => x.Codigo ).DefaultIfEmpty( 0 ).Max() + 1, CodigoTarefa = CodigoTarefa };
                pausas.Add( p );
            }
            p.InicioPausa = DataInicio;
            p.FimPausa = DataFim;
            p.Motivo = CodigoMotivo;
            p.Justificativa = Justificativa;
            p.ehPausaVigente = Data( DataFim ) == DateTime.MinValue;
            t.Pausas = pausas.ToArray();
            t.emPause = p.ehPausaVigente;
            banco.Salve( t );
            return p.Codigo;
        }

        #endregion

        #region anexos e respostas

        private long NovoCodigoAnexo() => banco.Liste<TarefaApp>().SelectMany( t => t.Anexos ?? new AnexoApp[0] ).Select( a => a.CodigoAnexo ).DefaultIfEmpty( 0 ).Max() + 1;

        public RetCadAnexoTarefa SalveAnexoTarefa( string IDApp, long CodigoTarefa, string Url, string Legenda, int Rotacao, string DataAnexo, int TipoAnexo, long CodigoDono, string Extensao, string NomeArquivo, string hash )
        {
            Valide( IDApp );
            var t = banco.Obtenha<TarefaApp>( CodigoTarefa );
            if( t == null )
            {
                return new RetCadAnexoTarefa { OperacoOk = false, TarefaExiste = false };
            }
            var a = new AnexoApp { CodigoAnexo = NovoCodigoAnexo(), Url = Url, Descricao = Legenda, Rotacao = Rotacao, DataAnexo = Data( DataAnexo ), TipoAnexo = TipoAnexo, CodigoDono = CodigoDono, Extensao = Extensao, NomeArquivo = NomeArquivo };
            t.Anexos = Mais( t.Anexos, a );
            banco.Salve( t );
            return new RetCadAnexoTarefa { CodigoAnexo = a.CodigoAnexo, OperacoOk = true, TarefaExiste = true, Url = Url };
        }

        public RetCadAnexoTarefa SalveAssinaturaTarefa( string IDApp, long CodigoTarefa, string Relato, string UrlAnexo, string NomeAssinatura, string DocumentoAssinatura )
        {
            var c = Valide( IDApp );
            AltereTarefa( CodigoTarefa, t => { t.Relato = Relato; t.NomeAssinatura = NomeAssinatura; t.DocAssinatura = DocumentoAssinatura; } );
            return SalveAnexoTarefa( IDApp, CodigoTarefa, UrlAnexo, NomeAssinatura, 0, DateTime.Now.ToString( "s" ), 1, c.Codigo, ".png", "assinatura.png", "" );
        }

        private TarefaApp TarefaDoAnexo( long codigoAnexo ) => banco.Liste<TarefaApp>().FirstOrDefault( t => (t.Anexos ?? new AnexoApp[0]).Any( a => a.CodigoAnexo == codigoAnexo ) );

        public RetCadAnexoTarefa ExcluaAnexo( string IDApp, long CodigoAnexo )
        {
            Valide( IDApp );
            var t = TarefaDoAnexo( CodigoAnexo );
            if( t == null )
            {
                return new RetCadAnexoTarefa { CodigoAnexo = CodigoAnexo, OperacoOk = false };
            }
            t.Anexos = t.Anexos.Where( a => a.CodigoAnexo != CodigoAnexo ).ToArray();
            banco.Salve( t );
            return new RetCadAnexoTarefa { CodigoAnexo = CodigoAnexo, OperacoOk = true, TarefaExiste = true };
        }

        public void AtualizeLegendaAnexo( string IDApp, long CodigoAnexo, string Legenda )
        {
            Valide( IDApp );
            var t = TarefaDoAnexo( CodigoAnexo );
            if( t != null )
            {
                t.Anexos.First( a => a.CodigoAnexo == CodigoAnexo ).Descricao = Legenda;
                banco.Salve( t );
            }
        }

        public RetAnexoTarefa ObtenhaAnexoTarefa( string IDApp, long CodigoAnexo )
        {
            Valide( IDApp );
            var a = TarefaDoAnexo( CodigoAnexo )?.Anexos.First( x => x.CodigoAnexo == CodigoAnexo );
            return a == null ? null : new RetAnexoTarefa { CodigoAnexo = a.CodigoAnexo, Url = a.Url, Legenda = a.Descricao, Rotacao = a.Rotacao };
        }

        // For each task, the attachment URLs the server holds: the app re-sends those it has and the server lacks.
        public RetornosDeConsultaDeResilienciaDeAnexo AvalieAnexosNaoSincronizadosResiliencia( string IDApp, int[] codigosTarefas )
        {
            Valide( IDApp );
            return new RetornosDeConsultaDeResilienciaDeAnexo
            {
                IntervaloDaProximaConsultaEmSegundos = 3600,
                FaixaDeHorasLimiteDeHorasParaListagemDeTarefas = 48,
                Retornos = (codigosTarefas ?? new int[0]).Select( c => banco.Obtenha<TarefaApp>( c ) ).Where( t => t != null )
                    .Select( t => new RetornoDeConsultaDeResilienciaDeAnexo { CodigoDaTarefa = t.Codigo, Urls = (t.Anexos ?? new AnexoApp[0]).Select( a => a.Url ).ToArray() } ).ToArray()
            };
        }

        public RespostaApp[] GetChecklistByTarefa( string IdApp, long CodigoUser, long CodigoTarefa )
        {
            Valide( IdApp );
            return (banco.Obtenha<TarefaApp>( CodigoTarefa )?.RespostasChecklist ?? new RespostaApp[0]).Where( r => !r.Excluida ).ToArray();
        }

        private static bool MesmaResposta( RespostaApp a, RespostaApp b ) => a.CodigoChecklist == b.CodigoChecklist && a.CodigoPergunta == b.CodigoPergunta && a.ItemID == b.ItemID && a.CodigoEquipamento == b.CodigoEquipamento;

        private void SalveRespostas( long codigoTarefa, IEnumerable<RespostaApp> respostas )
        {
            AltereTarefa( codigoTarefa, t =>
            {
                var lista = (t.RespostasChecklist ?? new RespostaApp[0]).ToList();
                lista.RemoveAll( x => respostas.Any( r => MesmaResposta( x, r ) ) );
                foreach( var r in respostas )
                {
                    r.CodigoTarefa = codigoTarefa;
                    r.CodigoResposta = lista.Select( x => x.CodigoResposta ).DefaultIfEmpty( 0 ).Max() + 1;
                    lista.Add( r );
                }
                t.RespostasChecklist = lista.ToArray();
            } );
        }

        public RetRespChecklist RespondaPergunta( string IDApp, long CodigoChecklist, long CodigoPergunta, long CodigoTarefa, string DataResposta, string Resposta, string Observacao, string ItemID, long CodigoEquipamento )
        {
            Valide( IDApp );
            SalveRespostas( CodigoTarefa, new[] { new RespostaApp { CodigoChecklist = CodigoChecklist, CodigoPergunta = CodigoPergunta, Data = Data( DataResposta ), Resposta = Resposta, Observacao = Observacao, ItemID = ItemID, CodigoEquipamento = CodigoEquipamento } } );
            return new RetRespChecklist { OperacaoOk = true };
        }

        public RetRespChecklist RespondaPerguntaComFoto( string IDApp, long codigoTarefa, long codigoCheckList, long codigoPergunta, string itemId, RespostaApp[] respostas, bool alteracao )
        {
            Valide( IDApp );
            SalveRespostas( codigoTarefa, respostas ?? new RespostaApp[0] );
            return new RetRespChecklist { OperacaoOk = true };
        }

        public void ExcluaRespostaByIdDoItem( string IDApp, RespostaApp resposta )
        {
            Valide( IDApp );
            AltereTarefa( resposta.CodigoTarefa, t => t.RespostasChecklist = (t.RespostasChecklist ?? new RespostaApp[0]).Where( r => !MesmaResposta( r, resposta ) ).ToArray() );
        }

        #endregion

        #region tags, e-mail, tipos

        public void AddTagTarefa( string IDApp, long CodigoUser, long CodigoTarefa, long CodigoTag, string Data )
        {
            Valide( IDApp );
            AltereTarefa( CodigoTarefa, t => t.Tags = Mais( (t.Tags ?? new AssTagTarefaApp[0]).Where( a => a.CodigoTag != CodigoTag ).ToArray(), new AssTagTarefaApp { CodigoTag = CodigoTag, CodigoTarefa = CodigoTarefa, CodigoUser = CodigoUser, Data = ServicoVelnevia.Data( Data ) } ) );
        }

        public void DeleteTagTarefa( string IDApp, long CodigoTarefa, long CodigoTag )
        {
            Valide( IDApp );
            AltereTarefa( CodigoTarefa, t => t.Tags = (t.Tags ?? new AssTagTarefaApp[0]).Where( a => a.CodigoTag != CodigoTag ).ToArray() );
        }

        public TagApp[] ObtenhaTags( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            return banco.Liste<TagApp>().ToArray();
        }

        // 1 (Ok) once recorded, 2 when the task does not exist.
        public int EnvieEmailRelatorioTarefa( string IDApp, long CodigoUser, long CodigoTarefa, string Destinatarios )
        {
            Valide( IDApp );
            if( banco.Obtenha<TarefaApp>( CodigoTarefa ) == null )
            {
                return 2;
            }
            banco.Salve( new RegistroEmailApp { CodigoTarefa = CodigoTarefa, CodigoUser = CodigoUser, Destinatario = Destinatarios, Data = DateTime.Now }, 0 );
            return 1;
        }

        public RegistroEmailApp[] ObtenhaHistoricoEnvioRelatorioTarefaEmail( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            return banco.Liste<RegistroEmailApp>( CodigoUser, false ).ToArray();
        }

        public TipoTarefaApp[] ObtenhaTiposDeTarefa( string IDApp, long CodigoUsuario, bool novoFluxo )
        {
            Valide( IDApp );
            return banco.Liste<TipoTarefaApp>().ToArray();
        }

        public MotivoPausaTarefaApp[] GetMotivosPausa( string IDApp, long CodigoSolicitante )
        {
            Valide( IDApp );
            return banco.Liste<MotivoPausaTarefaApp>().ToArray();
        }

        public MotivoAusenciaApp[] ObtenhaTiposDeAusencia( string IDApp, long CodigoUsuario, string token )
        {
            Valide( IDApp );
            return banco.Liste<MotivoAusenciaApp>().ToArray();
        }

        public CategoriaFinanceiraApp[] ObtenhaCategoriasFinanceiras( string IDApp, long CodigoUsuario, string token )
        {
            Valide( IDApp );
            return banco.Liste<CategoriaFinanceiraApp>().ToArray();
        }

        public RetornoSalvaAusencia SalveAusencia( string IDApp, AusenciaTarefaApp ausencia, long codigoUsuario, string token )
        {
            Valide( IDApp );
            if( ausencia == null || banco.Obtenha<TarefaApp>( ausencia.CodigoTarefa ) == null )
            {
                return new RetornoSalvaAusencia { Sucesso = false, Erros = new[] { "Tarefa não encontrada" } };
            }
            banco.Salve( ausencia, 0 );
            return new RetornoSalvaAusencia { Sucesso = true, Erros = new string[0] };
        }

        #endregion
    }

    public class StatusTarefa
    {
        public long CodigoTarefa { get; set; }
        public int CodigoStatus { get; set; }
        public string Data { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool Manual { get; set; }
    }
}
