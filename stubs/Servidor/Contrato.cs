// Stand-in for the server side of the web service contract (CydaTro/src/Velnevia_WebService/Velnevia_WebServiceSoap.cs):
// the operations the app calls, same names, parameters and actions, answered by ServicoVelnevia.
using System;
using System.ServiceModel;
using CydaTro.Velnevia_WebService;

namespace Servidor
{
    [ServiceContract( Namespace = "http://tempuri.org/" )]
    public interface IServicoVelnevia
    {
        [OperationContract( Action = "http://tempuri.org/AddTagTarefa" )]
        void AddTagTarefa( string IDApp, long CodigoUser, long CodigoTarefa, long CodigoTag, string Data );

        [OperationContract( Action = "http://tempuri.org/AlteracaoToJson" )]
        string AlteracaoToJson( string IDApp, long CodigoAlteracao );

        [OperationContract( Action = "http://tempuri.org/AtualizeFotoPerfilUser" )]
        void AtualizeFotoPerfilUser( string IDApp, long CodigoUser, string Url );

        [OperationContract( Action = "http://tempuri.org/AtualizeKmRodadoTarefa" )]
        void AtualizeKmRodadoTarefa( string IDApp, long CodigoTarefa, double KmRodado );

        [OperationContract( Action = "http://tempuri.org/AtualizeLegendaAnexo" )]
        void AtualizeLegendaAnexo( string IDApp, long CodigoAnexo, string Legenda );

        [OperationContract( Action = "http://tempuri.org/AtualizePontoBase" )]
        void AtualizePontoBase( string IDApp, long CodigoUser, double Latitude, double Longitude );

        [OperationContract( Action = "http://tempuri.org/AtualizeTarefaEntregueNoApp" )]
        void AtualizeTarefaEntregueNoApp( string IDApp, long CodigoTarefa, string DataRecebidaNoApp );

        [OperationContract( Action = "http://tempuri.org/AtualizeTarefaVisualizada" )]
        void AtualizeTarefaVisualizada( string IDApp, long CodigoTarefa, string DataVisualizacao );

        [OperationContract( Action = "http://tempuri.org/AvalieAnexosNaoSincronizadosResiliencia" )]
        RetornosDeConsultaDeResilienciaDeAnexo AvalieAnexosNaoSincronizadosResiliencia( string IDApp, int[] codigosTarefas );

        [OperationContract( Action = "http://tempuri.org/CarteiraDeClientesAtiva" )]
        bool CarteiraDeClientesAtiva( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/CrieSessaoAwsSNS" )]
        void CrieSessaoAwsSNS( string IDApp, string IDSessao, string Token, long CodigoUser, int TipoApp, string NomeAparelho, string DataUltimaConexao, string NomeVersaoApp, int soDevice );

        [OperationContract( Action = "http://tempuri.org/DeleteAnexoCliente" )]
        void DeleteAnexoCliente( string IDApp, long CodigoCliente, long CodigoAnexo, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/DeleteTagTarefa" )]
        void DeleteTagTarefa( string IDApp, long CodigoTarefa, long CodigoTag );

        [OperationContract( Action = "http://tempuri.org/DesconecteApp" )]
        void DesconecteApp( string IDApp, string Login );

        [OperationContract( Action = "http://tempuri.org/EditeAnexoDespesa" )]
        void EditeAnexoDespesa( string IDApp, long CodigoDespesa, int Rotacao, string Url );

        [OperationContract( Action = "http://tempuri.org/EditeAnotacaoCliente" )]
        long EditeAnotacaoCliente( string IDApp, long CodigoAnotacao, long CodigoUsuario, string Anotacao );

        [OperationContract( Action = "http://tempuri.org/EditeCliente" )]
        long EditeCliente( string IDApp, long CodigoUserEdicao, long CodigoCliente, string Nome, string Endereco, string Contato, string Email, double Latitude, double Longitude, string Complemento, long Segmento, string GrupoCliente, string CPFouCnpj );

        [OperationContract( Action = "http://tempuri.org/EditeContatoCliente" )]
        long EditeContatoCliente( string IDApp, long CodigoUserEdicao, long CodigoContatoCliente, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo );

        [OperationContract( Action = "http://tempuri.org/EditeRecebimentoFatura" )]
        RetornoSalvaFatura EditeRecebimentoFatura( string IdApp, FaturaRecebimentosApp recebimento, string UserToken );

        [OperationContract( Action = "http://tempuri.org/EditeTarefa" )]
        void EditeTarefa( string IDApp, long CodigoUser, long CodigoTarefa, double Latitude, double Longitude );

        [OperationContract( Action = "http://tempuri.org/EditeTarefaAppGestor" )]
        string[] EditeTarefaAppGestor( string IdApp, long CodigoUserLogado, long CodigoNovoUser, long CodigoTarefa, string Data, int Prioridade, long NovoTipoTarefa, long NovoQuestionario, string NovaDescricao, TarefaProdutosApp[] listaProdutos, TarefaServicosApp[] listaServicos, TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, bool possuiCustos, Guid categoriaFinanceira );

        [OperationContract( Action = "http://tempuri.org/EfetueLoginApp" )]
        UsuarioApp EfetueLoginApp( string IdApp, string Login, string Senha, string IDAparelho, string ModeloAparelho, string VersaoAndroid, string DataLogin );

        [OperationContract( Action = "http://tempuri.org/EnvieEmailRelatorioTarefa" )]
        int EnvieEmailRelatorioTarefa( string IDApp, long CodigoUser, long CodigoTarefa, string Destinatarios );

        [OperationContract( Action = "http://tempuri.org/EnvieFatura" )]
        RetornoEnvieFatura EnvieFatura( string IdApp, Guid idFatura, string[] listaEmails, int statusEnvio, string UserToken );

        [OperationContract( Action = "http://tempuri.org/EnvieOrcamentoPorEmail" )]
        void EnvieOrcamentoPorEmail( string IDApp, long CodigUser, long CodigoOrcamento, string Destinatarios );

        [OperationContract( Action = "http://tempuri.org/ExcluaAnexo" )]
        RetCadAnexoTarefa ExcluaAnexo( string IDApp, long CodigoAnexo );

        [OperationContract( Action = "http://tempuri.org/ExcluaAnotacao" )]
        long ExcluaAnotacao( string IDApp, long CodigoAnotacao, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/ExcluaOrcamento" )]
        void ExcluaOrcamento( string IDApp, long CodigoUser, long CodigoOrcamento, Guid IdOrcamento, string UserToken );

        [OperationContract( Action = "http://tempuri.org/ExcluaProduto" )]
        void ExcluaProduto( string IDApp, long CodigoProduto, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/ExcluaRespostaByIdDoItem" )]
        void ExcluaRespostaByIdDoItem( string IDApp, RespostaApp resposta );

        [OperationContract( Action = "http://tempuri.org/ExcluaServico" )]
        void ExcluaServico( string IDApp, Guid IdServico, long CodigoUsuario, string UserToken );

        [OperationContract( Action = "http://tempuri.org/ExcluaTarefaAppGestor" )]
        void ExcluaTarefaAppGestor( string IdApp, long CodigoUser, long CodigoTarefa );

        [OperationContract( Action = "http://tempuri.org/ExclusaDespesa" )]
        void ExclusaDespesa( string IDApp, long CodigoDespesa );

        [OperationContract( Action = "http://tempuri.org/GereRollBackMovimentacaoCancelamento" )]
        void GereRollBackMovimentacaoCancelamento( string IdApp, long CodigoUser, long CodigoEquipamento, long CodigoTarefa, bool ApenasTarefa );

        [OperationContract( Action = "http://tempuri.org/GetAuthWithReload" )]
        string GetAuthWithReload( long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto );

        [OperationContract( Action = "http://tempuri.org/GetCategoriasDeProduto" )]
        ProdutoCategoriaApp[] GetCategoriasDeProduto( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/GetCategoriasDoEquipamento" )]
        EquipamentoCategoriaApp[] GetCategoriasDoEquipamento( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/GetChecklist" )]
        CheckListApp[] GetChecklist( string IdApp, long CodigoUser, long CodigoChk );

        [OperationContract( Action = "http://tempuri.org/GetChecklistByTarefa" )]
        RespostaApp[] GetChecklistByTarefa( string IdApp, long CodigoUser, long CodigoTarefa );

        [OperationContract( Action = "http://tempuri.org/GetChecklistsLote" )]
        CheckListApp[] GetChecklistsLote( string IdApp, long CodigoUser, long UltimoID );

        [OperationContract( Action = "http://tempuri.org/GetCustosAdicionaisProduto" )]
        ProdutoCustoAdicionalApp[] GetCustosAdicionaisProduto( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/GetEquipesDoUsuario" )]
        EquipeApp[] GetEquipesDoUsuario( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/GetItensPerguntaQuestionario" )]
        ItemRespostaApp[] GetItensPerguntaQuestionario( string IdApp, long CodigoUser, long CodigoPergunta );

        [OperationContract( Action = "http://tempuri.org/GetListaDeEquipamentos" )]
        EquipamentoApp[] GetListaDeEquipamentos( string IDApp, long CodigoUser, long UltimoID );

        [OperationContract( Action = "http://tempuri.org/GetListaDeProdutos" )]
        ProdutoApp[] GetListaDeProdutos( string IDApp, long CodigoUser, long UltimoID );

        [OperationContract( Action = "http://tempuri.org/GetMotivosPausa" )]
        MotivoPausaTarefaApp[] GetMotivosPausa( string IDApp, long CodigoSolicitante );

        [OperationContract( Action = "http://tempuri.org/GetOrcamentos" )]
        OrcamentoApp[] GetOrcamentos( string IDApp, long CodigoUser, string Token, int VersaoApp );

        [OperationContract( Action = "http://tempuri.org/GetPreSignedUrl" )]
        PreSignedUrl GetPreSignedUrl( string IDApp, int AnexoPara, string Extensao, long CodigoAdmin );

        [OperationContract( Action = "http://tempuri.org/GetResumoGpsGestor" )]
        ResumoGpsAppGestor[] GetResumoGpsGestor( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/GetResumoTarefasAppGestor" )]
        ResumoTarefaAppGestor[] GetResumoTarefasAppGestor( string IdApp, long CodigoUser, string Filtro );

        [OperationContract( Action = "http://tempuri.org/GetTarefasAppGestor" )]
        TarefaApp[] GetTarefasAppGestor( string IdApp, long CodigoUser, string Filtro );

        [OperationContract( Action = "http://tempuri.org/GetTarefasAppGestorPaginacao" )]
        TarefaApp[] GetTarefasAppGestorPaginacao( string IDApp, long CodigoUser, string Filtro, bool OutrasAgendas, string UserToken );

        [OperationContract( Action = "http://tempuri.org/GetTemplatesDeProduto" )]
        TemplateProdutoApp[] GetTemplatesDeProduto( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/GetTipoUser" )]
        int GetTipoUser( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/LimpeSessaoByTokenAwsSns" )]
        void LimpeSessaoByTokenAwsSns( string IDApp, long CodigoUsuario, string Token );

        [OperationContract( Action = "http://tempuri.org/ObtenhaAdesaoId" )]
        TokenApp ObtenhaAdesaoId( string IDApp, long codigoAdmin );

        [OperationContract( Action = "http://tempuri.org/ObtenhaAnexoTarefa" )]
        RetAnexoTarefa ObtenhaAnexoTarefa( string IDApp, long CodigoAnexo );

        [OperationContract( Action = "http://tempuri.org/ObtenhaAnotacoesCliente" )]
        AnotacaoClienteApp[] ObtenhaAnotacoesCliente( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/ObtenhaCargaHoraria" )]
        CargaHorariaApp ObtenhaCargaHoraria( string IDApp, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/ObtenhaCategoriasFinanceiras" )]
        CategoriaFinanceiraApp[] ObtenhaCategoriasFinanceiras( string IDApp, long CodigoUsuario, string token );

        [OperationContract( Action = "http://tempuri.org/ObtenhaCliente" )]
        ClienteApp ObtenhaCliente( string IDApp, long CodigoSolicitante, long CodigoCliente, string userToken );

        [OperationContract( Action = "http://tempuri.org/ObtenhaConfigUsuario" )]
        UsuarioApp ObtenhaConfigUsuario( string IdApp, string user, string tokenAuth, bool logadoEmOutroAparelho );

        [OperationContract( Action = "http://tempuri.org/ObtenhaDadosOnPremise" )]
        OnPremiseApp ObtenhaDadosOnPremise( string IDApp, string Login );

        [OperationContract( Action = "http://tempuri.org/ObtenhaDespesas" )]
        DespesaApp[] ObtenhaDespesas( string IDApp, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/ObtenhaEtapasDeOrcamento" )]
        EtapaDeFluxoOrcamentoApp[] ObtenhaEtapasDeOrcamento( string IDApp, long CodigoUser, string UserToken );

        [OperationContract( Action = "http://tempuri.org/ObtenhaFormasPagamento" )]
        FormaPagamentoApp[] ObtenhaFormasPagamento( string IDApp, long CodigoUser, string UserToken );

        [OperationContract( Action = "http://tempuri.org/ObtenhaGruposDoUsuario" )]
        GrupoApp[] ObtenhaGruposDoUsuario( string IDApp, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/ObtenhaHistoricoDeTarefaClienteByCodigoTarefa" )]
        TarefaApp ObtenhaHistoricoDeTarefaClienteByCodigoTarefa( string IDApp, long CodigoCliente, long CodigoUsuario, long CodigoTarefa, long CodigoEquipamento );

        [OperationContract( Action = "http://tempuri.org/ObtenhaHistoricoDeTarefasCliente" )]
        TarefaApp[] ObtenhaHistoricoDeTarefasCliente( string IDApp, long CodigoCliente, long CodigoUsuario, long UltimoIDApp, string DataApp, long CodigoEquipamento );

        [OperationContract( Action = "http://tempuri.org/ObtenhaHistoricoEnvioRelatorioTarefaEmail" )]
        RegistroEmailApp[] ObtenhaHistoricoEnvioRelatorioTarefaEmail( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/ObtenhaListaDeClientes" )]
        ClienteApp[] ObtenhaListaDeClientes( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/ObtenhaListaDeClientesAppLote" )]
        ClienteApp[] ObtenhaListaDeClientesAppLote( string IDApp, long CodigoUser, long UltimoIDCliente, string UserToken );

        [OperationContract( Action = "http://tempuri.org/ObtenhaListaDeContatos" )]
        UsuarioApp[] ObtenhaListaDeContatos( string IDApp, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/ObtenhaListaDeContatosClientesAppLote" )]
        ContatoClienteApp[] ObtenhaListaDeContatosClientesAppLote( string IDApp, long CodigoUser, long UltimoIDCliente );

        [OperationContract( Action = "http://tempuri.org/ObtenhaListaDeGruposDeCliente" )]
        GrupoDeClientesApp[] ObtenhaListaDeGruposDeCliente( string IDApp, long CodigoUsersolicitante );

        [OperationContract( Action = "http://tempuri.org/ObtenhaNovoTokenAutenticacao" )]
        TokenApp ObtenhaNovoTokenAutenticacao( string IDApp, string login, string senha );

        [OperationContract( Action = "http://tempuri.org/ObtenhaQtdeClientesDownload" )]
        long ObtenhaQtdeClientesDownload( string IDApp, long CodigoUser, long UltimoID );

        [OperationContract( Action = "http://tempuri.org/ObtenhaQtdeTarefasHistoricoToDownload" )]
        long ObtenhaQtdeTarefasHistoricoToDownload( string IDApp, long CodigoCliente, long CodigoUser, long UltimoIDApp, string DataApp, long CodigoEquipamento );

        [OperationContract( Action = "http://tempuri.org/ObtenhaQtdeTarefasParaDownload" )]
        long ObtenhaQtdeTarefasParaDownload( string IDApp, long CodigoUsuario, long UltimoIDTarefa );

        [OperationContract( Action = "http://tempuri.org/ObtenhaQuantidadeEmEstoque" )]
        decimal ObtenhaQuantidadeEmEstoque( string IDApp, long CodigoUser, long CodigoProduto );

        [OperationContract( Action = "http://tempuri.org/ObtenhaServicoOrcamentoApp" )]
        ServicoOrcamentoApp[] ObtenhaServicoOrcamentoApp( string IDApp, long CodigoUser, string UserToken );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTags" )]
        TagApp[] ObtenhaTags( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTarefasByAlteracaoLote" )]
        TarefaApp[] ObtenhaTarefasByAlteracaoLote( string IDApp, long CodigoUser, long CodigoAlteracao, long UltimoIDApp );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTarefasByLote" )]
        TarefaApp[] ObtenhaTarefasByLote( string IDApp, long CodigoUsuario, long UltimoIdTarefa, string UserToken );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTarefasDoDia2" )]
        TarefaApp[] ObtenhaTarefasDoDia2( string IDApp, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTarefasDoMes" )]
        TarefaApp[] ObtenhaTarefasDoMes( string IDApp, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTarefasDoPassado" )]
        TarefaApp[] ObtenhaTarefasDoPassado( string IDApp, long CodigoUsuario, string DataInicio, string DataFim );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTarefasPorFiltroCodigo" )]
        TarefaApp[] ObtenhaTarefasPorFiltroCodigo( string IDApp, long CodigoTarefa, long CodigoUsuarioPara );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTiposDeAusencia" )]
        MotivoAusenciaApp[] ObtenhaTiposDeAusencia( string IDApp, long CodigoUsuario, string token );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTiposDeDespesa" )]
        TipoDespesaApp[] ObtenhaTiposDeDespesa( string IDApp, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTiposDeTarefa" )]
        TipoTarefaApp[] ObtenhaTiposDeTarefa( string IDApp, long CodigoUsuario, bool novoFluxo );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTodoSegmentosAdmin" )]
        SegmentoApp[] ObtenhaTodoSegmentosAdmin( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/ObtenhaTodosCheckLists" )]
        CheckListApp1 ObtenhaTodosCheckLists( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/PauseContinueTarefa" )]
        long PauseContinueTarefa( string IDApp, long CodigoUser, long CodigoPausa, long CodigoTarefa, long CodigoMotivo, string DataInicio, string DataFim, string Justificativa );

        [OperationContract( Action = "http://tempuri.org/ProcesseAlteracao" )]
        void ProcesseAlteracao( string IDApp, long CodigoAlteracao, long CodigoUsuario, string DataProcessamento );

        [OperationContract( Action = "http://tempuri.org/ProcesseListaAlteracoes" )]
        void ProcesseListaAlteracoes( string IDApp, long[] Alteracoes, long CodigoUsuario, string DataProcessamento );

        [OperationContract( Action = "http://tempuri.org/ReagendeTarefa" )]
        void ReagendeTarefa( string IDApp, long CodigoUser, long CodigoTarefa, string DataReagendamento, string NovaOrientacao );

        [OperationContract( Action = "http://tempuri.org/RegSns" )]
        string RegSns( string IDApp, string Token, string LoginApp, int so );

        [OperationContract( Action = "http://tempuri.org/ReloadHistoricoTarefa" )]
        TarefaApp ReloadHistoricoTarefa( string IDApp, long CodigoTarefa );

        [OperationContract( Action = "http://tempuri.org/RespondaPergunta" )]
        RetRespChecklist RespondaPergunta( string IDApp, long CodigoChecklist, long CodigoPergunta, long CodigoTarefa, string DataResposta, string Resposta, string Observacao, string ItemID, long CodigoEquipamento );

        [OperationContract( Action = "http://tempuri.org/RespondaPerguntaComFoto" )]
        RetRespChecklist RespondaPerguntaComFoto( string IDApp, long codigoTarefa, long codigoCheckList, long codigoPergunta, string itemId, RespostaApp[] respostas, bool alteracao );

        [OperationContract( Action = "http://tempuri.org/SalveAnexoCliente" )]
        long SalveAnexoCliente( string IDApp, long CodigoUser, long CodigoCliente, string Descricao, string Nome, string Url, string Data );

        [OperationContract( Action = "http://tempuri.org/SalveAnexoTarefa" )]
        RetCadAnexoTarefa SalveAnexoTarefa( string IDApp, long CodigoTarefa, string Url, string Legenda, int Rotacao, string DataAnexo, int TipoAnexo, long CodigoDono, string Extensao, string NomeArquivo, string hash );

        [OperationContract( Action = "http://tempuri.org/SalveAnotacaoCliente" )]
        RetCadAnotCliente SalveAnotacaoCliente( string IDApp, long CodigoUsuario, long CodigoCliente, string Anotacao, string DataAnotacao );

        [OperationContract( Action = "http://tempuri.org/SalveAssinaturaTarefa" )]
        RetCadAnexoTarefa SalveAssinaturaTarefa( string IDApp, long CodigoTarefa, string Relato, string UrlAnexo, string NomeAssinatura, string DocumentoAssinatura );

        [OperationContract( Action = "http://tempuri.org/SalveAuditoriaApp" )]
        void SalveAuditoriaApp( string IDApp, long CodigoUsuario, string Data, int StatusGps, int StatusInternet, int TipoRedeInternet, string NomeRedeInternet, string NomeAparelho, string VersaSo, int TipoSo, int NumeroCompilacao, int TempoRespostaSrv, string Observacao, string Operadora, int NivelBateria, int TipoCarregadorApp, string NumeroTelefone, bool EconomiaDeBateria, bool DadosMoveisBackground, bool LogadoApp, bool OtimizacaoBateria, long CodigoAdmin, bool GpsPermitido, long ConsumoMemoria );

        [OperationContract( Action = "http://tempuri.org/SalveAusencia" )]
        RetornoSalvaAusencia SalveAusencia( string IDApp, AusenciaTarefaApp ausencia, long codigoUsuario, string token );

        [OperationContract( Action = "http://tempuri.org/SalveDespesa" )]
        RetCadDespesa SalveDespesa( string IDApp, long CodigoDespesa, long CodigoUsuario, long TipoDespesa, string Data, double Valor, string Descricao, string Url, int Rotacao, string DescricaoTipo, string DataCriacao );

        [OperationContract( Action = "http://tempuri.org/SalveEditeFatura" )]
        RetornoSalvaFatura SalveEditeFatura( string IDApp, FaturaApp fatura, string UserToken );

        [OperationContract( Action = "http://tempuri.org/SalveEditeOrcamento" )]
        RetornoSalvaOrcamento SalveEditeOrcamento( string IDApp, OrcamentoApp O, string UserToken );

        [OperationContract( Action = "http://tempuri.org/SalveEditeProduto" )]
        RetornoSalvaProduto SalveEditeProduto( string IDApp, ProdutoApp produto, long codigoUsuario, string token );

        [OperationContract( Action = "http://tempuri.org/SalveEditeServico" )]
        RetornoSalvaServico SalveEditeServico( string IDApp, ServicoOrcamentoApp servicoApp, long codigoUsuario, string token );

        [OperationContract( Action = "http://tempuri.org/SalveEquipamento" )]
        RetornoSalvaEquipamentoApp SalveEquipamento( string IDApp, long CodigoUser, long CodigoEquipamento, string Nome, string IDentificador, string UrlFoto, long CodigoUserAss, long CodigoClienteAss, string Descricao, long CodigoCategoria, string dataInicioGarantia, string dataFimGarantia );

        [OperationContract( Action = "http://tempuri.org/SalveMovimentacaoDeEquipamento" )]
        void SalveMovimentacaoDeEquipamento( string IDApp, long CodigoUserLogado, long codigoEquipamento, long codigoCliente, long codigoUsuarioMovimentacao, long codigoTarefa, string data );

        [OperationContract( Action = "http://tempuri.org/SalveNovoClienteViaApp" )]
        long SalveNovoClienteViaApp( string IDApp, long CodigoUser, string Nome, string Contato, string Email, string Endereco, double Latitude, double Longitude, long Segmento, long Grupo, string Complemento, string CpfCNPJ, string GrupoCliente );

        [OperationContract( Action = "http://tempuri.org/SalveNovoContatoClienteViaApp" )]
        long SalveNovoContatoClienteViaApp( string IDApp, long CodigoUsuario, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo );

        [OperationContract( Action = "http://tempuri.org/SalveOcorrenciaDeExcessao" )]
        void SalveOcorrenciaDeExcessao( string IDApp, int CodigoUser, string Data, string Excessao );

        [OperationContract( Action = "http://tempuri.org/SalvePosicao" )]
        bool SalvePosicao( string IDApp, long CodigoUsuario, double Latitude, double Longitude, string DataPosicao, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, double Altitude, double Velocidade );

        [OperationContract( Action = "http://tempuri.org/SalveStatusGps" )]
        void SalveStatusGps( string IDApp, long CodigoUsuario, int Status, string Data );

        [OperationContract( Action = "http://tempuri.org/SalveStatusTarefa" )]
        RetCadStatusTarefa SalveStatusTarefa( string IDApp, long CodigoTarefa, int CodigoStatus, string DataStatus, bool TemPosicao, double Latitude, double Longitude, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, int OperacaoGps, bool Manual, int Distancia, string DataTarefaApp );

        [OperationContract( Action = "http://tempuri.org/SalveTarefaAbertaNoLocal" )]
        RetCadTarefa SalveTarefaAbertaNoLocal( string IDApp, long CodigoUsuario, long CodigoCliente, long CodigoChecklist, string NomeCliente, string Contato, string Endereco, string Orientacao, string Relato, int Prioridade, double Latitude, double Longitude, string DataTarefa, string DataCheckin, string DataCheckout, string DataVisualizacao, bool ehRetorno, int TipoDeVisita, int OperacaoGpsCheckin, bool CheckinManual, int OperacaoGpsCheckout, bool CheckoutManual, int DistanciaCheckOut, long CodigoGrupoCliente, long CodigoSegmento, string UtcDataCriacao, string Complemento, bool ehRecoveryDiaD, string CpfCNpjCliente, string Email, string GrupoCliente, int DistanciaLocalCheckIn, Guid CategoriaFinanceira );

        [OperationContract( Action = "http://tempuri.org/SalveTarefaGestor" )]
        string[] SalveTarefaGestor( string IDApp, long CodigoUserPara, string Data, int Prioridade, long CodigoColaborador, long CodigoCliente, string Equipamentos, long CodigoTipoTarefa, string TempoDuracao, long Questionario, string Descricao, string UtcCriacao, TarefaProdutosApp[] listaProdutos, TarefaServicosApp[] listaServicos, TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto );

        [OperationContract( Action = "http://tempuri.org/SincronizeMensagensGrupo" )]
        MsgGrpApp[] SincronizeMensagensGrupo( string IDApp, long CodigoUserSolicitacao, long CodigoGrupo, long CodigoAbsMaiorQue );

        [OperationContract( Action = "http://tempuri.org/SincronizeMensagensPrivadas" )]
        MsgPvtApp[] SincronizeMensagensPrivadas( string IDApp, long CodigoDe, long CodigoPara, long CodigoAbsMaiorQue );

        [OperationContract( Action = "http://tempuri.org/TesteConexao" )]
        bool TesteConexao();
    }
}
