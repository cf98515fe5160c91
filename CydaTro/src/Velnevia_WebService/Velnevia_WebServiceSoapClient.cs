namespace CydaTro.Velnevia_WebService {
    using System.Diagnostics;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    using CydaTro.Velnevia_WebService;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        
        private BeginOperationDelegate onBeginEnvieOrcamentoPorEmailDelegate;
        
        private EndOperationDelegate onEndEnvieOrcamentoPorEmailDelegate;
        
        private System.Threading.SendOrPostCallback onEnvieOrcamentoPorEmailCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveEquipamentoDelegate;
        
        private EndOperationDelegate onEndSalveEquipamentoDelegate;
        
        private System.Threading.SendOrPostCallback onSalveEquipamentoCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpDelegate;
        
        private EndOperationDelegate onEndUpDelegate;
        
        private System.Threading.SendOrPostCallback onUpCompletedDelegate;
        
        private BeginOperationDelegate onBeginRegSnsDelegate;
        
        private EndOperationDelegate onEndRegSnsDelegate;
        
        private System.Threading.SendOrPostCallback onRegSnsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPreSignedUrlDelegate;
        
        private EndOperationDelegate onEndGetPreSignedUrlDelegate;
        
        private System.Threading.SendOrPostCallback onGetPreSignedUrlCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetauthDelegate;
        
        private EndOperationDelegate onEndGetauthDelegate;
        
        private System.Threading.SendOrPostCallback onGetauthCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAuthWithReloadDelegate;
        
        private EndOperationDelegate onEndGetAuthWithReloadDelegate;
        
        private System.Threading.SendOrPostCallback onGetAuthWithReloadCompletedDelegate;
        
        private BeginOperationDelegate onBeginEntidadeExisteDelegate;
        
        private EndOperationDelegate onEndEntidadeExisteDelegate;
        
        private System.Threading.SendOrPostCallback onEntidadeExisteCompletedDelegate;
        
        private BeginOperationDelegate onBeginCadastreUserReloadDelegate;
        
        private EndOperationDelegate onEndCadastreUserReloadDelegate;
        
        private System.Threading.SendOrPostCallback onCadastreUserReloadCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetMotivosPausaDelegate;
        
        private EndOperationDelegate onEndGetMotivosPausaDelegate;
        
        private System.Threading.SendOrPostCallback onGetMotivosPausaCompletedDelegate;
        
        private BeginOperationDelegate onBeginPauseContinueTarefaDelegate;
        
        private EndOperationDelegate onEndPauseContinueTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onPauseContinueTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginGereRollBackMovimentacaoCancelamentoDelegate;
        
        private EndOperationDelegate onEndGereRollBackMovimentacaoCancelamentoDelegate;
        
        private System.Threading.SendOrPostCallback onGereRollBackMovimentacaoCancelamentoCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetResumoTarefasAppGestorDelegate;
        
        private EndOperationDelegate onEndGetResumoTarefasAppGestorDelegate;
        
        private System.Threading.SendOrPostCallback onGetResumoTarefasAppGestorCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetTarefasAppGestorDelegate;
        
        private EndOperationDelegate onEndGetTarefasAppGestorDelegate;
        
        private System.Threading.SendOrPostCallback onGetTarefasAppGestorCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetTipoUserDelegate;
        
        private EndOperationDelegate onEndGetTipoUserDelegate;
        
        private System.Threading.SendOrPostCallback onGetTipoUserCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetTarefasAppGestorPaginacaoDelegate;
        
        private EndOperationDelegate onEndGetTarefasAppGestorPaginacaoDelegate;
        
        private System.Threading.SendOrPostCallback onGetTarefasAppGestorPaginacaoCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetResumoGpsGestorDelegate;
        
        private EndOperationDelegate onEndGetResumoGpsGestorDelegate;
        
        private System.Threading.SendOrPostCallback onGetResumoGpsGestorCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetChecklistsLoteDelegate;
        
        private EndOperationDelegate onEndGetChecklistsLoteDelegate;
        
        private System.Threading.SendOrPostCallback onGetChecklistsLoteCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetChecklistDelegate;
        
        private EndOperationDelegate onEndGetChecklistDelegate;
        
        private System.Threading.SendOrPostCallback onGetChecklistCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetItensPerguntaQuestionarioDelegate;
        
        private EndOperationDelegate onEndGetItensPerguntaQuestionarioDelegate;
        
        private System.Threading.SendOrPostCallback onGetItensPerguntaQuestionarioCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetChecklistByTarefaDelegate;
        
        private EndOperationDelegate onEndGetChecklistByTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onGetChecklistByTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginExcluaTarefaAppGestorDelegate;
        
        private EndOperationDelegate onEndExcluaTarefaAppGestorDelegate;
        
        private System.Threading.SendOrPostCallback onExcluaTarefaAppGestorCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetEquipesDoUsuarioDelegate;
        
        private EndOperationDelegate onEndGetEquipesDoUsuarioDelegate;
        
        private System.Threading.SendOrPostCallback onGetEquipesDoUsuarioCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaServicoOrcamentoAppDelegate;
        
        private EndOperationDelegate onEndObtenhaServicoOrcamentoAppDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaServicoOrcamentoAppCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaNovoTokenAutenticacaoDelegate;
        
        private EndOperationDelegate onEndObtenhaNovoTokenAutenticacaoDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaNovoTokenAutenticacaoCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaAdesaoIdDelegate;
        
        private EndOperationDelegate onEndObtenhaAdesaoIdDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaAdesaoIdCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaVersaoDelegate;
        
        private EndOperationDelegate onEndObtenhaVersaoDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaVersaoCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveTarefaGestorDelegate;
        
        private EndOperationDelegate onEndSalveTarefaGestorDelegate;
        
        private System.Threading.SendOrPostCallback onSalveTarefaGestorCompletedDelegate;
        
        private BeginOperationDelegate onBeginEditeTarefaAppGestorDelegate;
        
        private EndOperationDelegate onEndEditeTarefaAppGestorDelegate;
        
        private System.Threading.SendOrPostCallback onEditeTarefaAppGestorCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveEditeFaturaDelegate;
        
        private EndOperationDelegate onEndSalveEditeFaturaDelegate;
        
        private System.Threading.SendOrPostCallback onSalveEditeFaturaCompletedDelegate;
        
        private BeginOperationDelegate onBeginEditeRecebimentoFaturaDelegate;
        
        private EndOperationDelegate onEndEditeRecebimentoFaturaDelegate;
        
        private System.Threading.SendOrPostCallback onEditeRecebimentoFaturaCompletedDelegate;
        
        private BeginOperationDelegate onBeginEnvieFaturaDelegate;
        
        private EndOperationDelegate onEndEnvieFaturaDelegate;
        
        private System.Threading.SendOrPostCallback onEnvieFaturaCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaFormasPagamentoDelegate;
        
        private EndOperationDelegate onEndObtenhaFormasPagamentoDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaFormasPagamentoCompletedDelegate;
        
        private BeginOperationDelegate onBeginEfetueLoginAppDelegate;
        
        private EndOperationDelegate onEndEfetueLoginAppDelegate;
        
        private System.Threading.SendOrPostCallback onEfetueLoginAppCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaConfigUsuarioDelegate;
        
        private EndOperationDelegate onEndObtenhaConfigUsuarioDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaConfigUsuarioCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaListaDeContatosDelegate;
        
        private EndOperationDelegate onEndObtenhaListaDeContatosDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaListaDeContatosCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaGruposDoUsuarioDelegate;
        
        private EndOperationDelegate onEndObtenhaGruposDoUsuarioDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaGruposDoUsuarioCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTarefasDoDia2Delegate;
        
        private EndOperationDelegate onEndObtenhaTarefasDoDia2Delegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTarefasDoDia2CompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTarefasPorFiltroCodigoDelegate;
        
        private EndOperationDelegate onEndObtenhaTarefasPorFiltroCodigoDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTarefasPorFiltroCodigoCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaHistoricoDeTarefasClienteDelegate;
        
        private EndOperationDelegate onEndObtenhaHistoricoDeTarefasClienteDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaHistoricoDeTarefasClienteCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaHistoricoDeTarefaClienteByCodigoTarefaDelegate;
        
        private EndOperationDelegate onEndObtenhaHistoricoDeTarefaClienteByCodigoTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginReloadHistoricoTarefaDelegate;
        
        private EndOperationDelegate onEndReloadHistoricoTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onReloadHistoricoTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaQtdeTarefasHistoricoToDownloadDelegate;
        
        private EndOperationDelegate onEndObtenhaQtdeTarefasHistoricoToDownloadDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaQtdeTarefasHistoricoToDownloadCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTarefasByAlteracaoLoteDelegate;
        
        private EndOperationDelegate onEndObtenhaTarefasByAlteracaoLoteDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTarefasByAlteracaoLoteCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTarefasDoMesDelegate;
        
        private EndOperationDelegate onEndObtenhaTarefasDoMesDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTarefasDoMesCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaQtdeTarefasParaDownloadDelegate;
        
        private EndOperationDelegate onEndObtenhaQtdeTarefasParaDownloadDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaQtdeTarefasParaDownloadCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTarefasByLoteDelegate;
        
        private EndOperationDelegate onEndObtenhaTarefasByLoteDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTarefasByLoteCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTarefasDoPassadoDelegate;
        
        private EndOperationDelegate onEndObtenhaTarefasDoPassadoDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTarefasDoPassadoCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaListaDeClientesDelegate;
        
        private EndOperationDelegate onEndObtenhaListaDeClientesDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaListaDeClientesCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaListaDeContatosClientesAppLoteDelegate;
        
        private EndOperationDelegate onEndObtenhaListaDeContatosClientesAppLoteDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaListaDeContatosClientesAppLoteCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaListaDeClientesAppLoteDelegate;
        
        private EndOperationDelegate onEndObtenhaListaDeClientesAppLoteDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaListaDeClientesAppLoteCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTodosCheckListsDelegate;
        
        private EndOperationDelegate onEndObtenhaTodosCheckListsDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTodosCheckListsCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaCargaHorariaDelegate;
        
        private EndOperationDelegate onEndObtenhaCargaHorariaDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaCargaHorariaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveTarefaAbertaNoLocalDelegate;
        
        private EndOperationDelegate onEndSalveTarefaAbertaNoLocalDelegate;
        
        private System.Threading.SendOrPostCallback onSalveTarefaAbertaNoLocalCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveAssinaturaTarefaDelegate;
        
        private EndOperationDelegate onEndSalveAssinaturaTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onSalveAssinaturaTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveNovoContatoClienteViaAppDelegate;
        
        private EndOperationDelegate onEndSalveNovoContatoClienteViaAppDelegate;
        
        private System.Threading.SendOrPostCallback onSalveNovoContatoClienteViaAppCompletedDelegate;
        
        private BeginOperationDelegate onBeginAvalieAnexosNaoSincronizadosResilienciaDelegate;
        
        private EndOperationDelegate onEndAvalieAnexosNaoSincronizadosResilienciaDelegate;
        
        private System.Threading.SendOrPostCallback onAvalieAnexosNaoSincronizadosResilienciaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveAnexoTarefaDelegate;
        
        private EndOperationDelegate onEndSalveAnexoTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onSalveAnexoTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginExcluaAnexoDelegate;
        
        private EndOperationDelegate onEndExcluaAnexoDelegate;
        
        private System.Threading.SendOrPostCallback onExcluaAnexoCompletedDelegate;
        
        private BeginOperationDelegate onBeginRespondaPerguntaComFotoDelegate;
        
        private EndOperationDelegate onEndRespondaPerguntaComFotoDelegate;
        
        private System.Threading.SendOrPostCallback onRespondaPerguntaComFotoCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTiposDeDespesaDelegate;
        
        private EndOperationDelegate onEndObtenhaTiposDeDespesaDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTiposDeDespesaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveDespesaDelegate;
        
        private EndOperationDelegate onEndSalveDespesaDelegate;
        
        private System.Threading.SendOrPostCallback onSalveDespesaCompletedDelegate;
        
        private BeginOperationDelegate onBeginExclusaDespesaDelegate;
        
        private EndOperationDelegate onEndExclusaDespesaDelegate;
        
        private System.Threading.SendOrPostCallback onExclusaDespesaCompletedDelegate;
        
        private BeginOperationDelegate onBeginExcluaProdutoDelegate;
        
        private EndOperationDelegate onEndExcluaProdutoDelegate;
        
        private System.Threading.SendOrPostCallback onExcluaProdutoCompletedDelegate;
        
        private BeginOperationDelegate onBeginExcluaServicoDelegate;
        
        private EndOperationDelegate onEndExcluaServicoDelegate;
        
        private System.Threading.SendOrPostCallback onExcluaServicoCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaDespesasDelegate;
        
        private EndOperationDelegate onEndObtenhaDespesasDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaDespesasCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveStatusTarefaDelegate;
        
        private EndOperationDelegate onEndSalveStatusTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onSalveStatusTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveAusenciaDelegate;
        
        private EndOperationDelegate onEndSalveAusenciaDelegate;
        
        private System.Threading.SendOrPostCallback onSalveAusenciaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveEditeServicoDelegate;
        
        private EndOperationDelegate onEndSalveEditeServicoDelegate;
        
        private System.Threading.SendOrPostCallback onSalveEditeServicoCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveEditeProdutoDelegate;
        
        private EndOperationDelegate onEndSalveEditeProdutoDelegate;
        
        private System.Threading.SendOrPostCallback onSalveEditeProdutoCompletedDelegate;
        
        private BeginOperationDelegate onBeginAtualizeTarefaVisualizadaDelegate;
        
        private EndOperationDelegate onEndAtualizeTarefaVisualizadaDelegate;
        
        private System.Threading.SendOrPostCallback onAtualizeTarefaVisualizadaCompletedDelegate;
        
        private BeginOperationDelegate onBeginAtualizeTarefaEntregueNoAppDelegate;
        
        private EndOperationDelegate onEndAtualizeTarefaEntregueNoAppDelegate;
        
        private System.Threading.SendOrPostCallback onAtualizeTarefaEntregueNoAppCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveOcorrenciaDeExcessaoDelegate;
        
        private EndOperationDelegate onEndSalveOcorrenciaDeExcessaoDelegate;
        
        private System.Threading.SendOrPostCallback onSalveOcorrenciaDeExcessaoCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaAnexoTarefaDelegate;
        
        private EndOperationDelegate onEndObtenhaAnexoTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaAnexoTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginEditeClienteDelegate;
        
        private EndOperationDelegate onEndEditeClienteDelegate;
        
        private System.Threading.SendOrPostCallback onEditeClienteCompletedDelegate;
        
        private BeginOperationDelegate onBeginEditeContatoClienteDelegate;
        
        private EndOperationDelegate onEndEditeContatoClienteDelegate;
        
        private System.Threading.SendOrPostCallback onEditeContatoClienteCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveAnotacaoClienteDelegate;
        
        private EndOperationDelegate onEndSalveAnotacaoClienteDelegate;
        
        private System.Threading.SendOrPostCallback onSalveAnotacaoClienteCompletedDelegate;
        
        private BeginOperationDelegate onBeginEditeAnotacaoClienteDelegate;
        
        private EndOperationDelegate onEndEditeAnotacaoClienteDelegate;
        
        private System.Threading.SendOrPostCallback onEditeAnotacaoClienteCompletedDelegate;
        
        private BeginOperationDelegate onBeginExcluaAnotacaoDelegate;
        
        private EndOperationDelegate onEndExcluaAnotacaoDelegate;
        
        private System.Threading.SendOrPostCallback onExcluaAnotacaoCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaAnotacoesClienteDelegate;
        
        private EndOperationDelegate onEndObtenhaAnotacoesClienteDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaAnotacoesClienteCompletedDelegate;
        
        private BeginOperationDelegate onBeginCarteiraDeClientesAtivaDelegate;
        
        private EndOperationDelegate onEndCarteiraDeClientesAtivaDelegate;
        
        private System.Threading.SendOrPostCallback onCarteiraDeClientesAtivaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSincronizeMensagensPrivadasDelegate;
        
        private EndOperationDelegate onEndSincronizeMensagensPrivadasDelegate;
        
        private System.Threading.SendOrPostCallback onSincronizeMensagensPrivadasCompletedDelegate;
        
        private BeginOperationDelegate onBeginSincronizeMensagensGrupoDelegate;
        
        private EndOperationDelegate onEndSincronizeMensagensGrupoDelegate;
        
        private System.Threading.SendOrPostCallback onSincronizeMensagensGrupoCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTiposDeTarefaDelegate;
        
        private EndOperationDelegate onEndObtenhaTiposDeTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTiposDeTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTiposDeAusenciaDelegate;
        
        private EndOperationDelegate onEndObtenhaTiposDeAusenciaDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTiposDeAusenciaCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaCategoriasFinanceirasDelegate;
        
        private EndOperationDelegate onEndObtenhaCategoriasFinanceirasDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaCategoriasFinanceirasCompletedDelegate;
        
        private BeginOperationDelegate onBeginAtualizeLegendaAnexoDelegate;
        
        private EndOperationDelegate onEndAtualizeLegendaAnexoDelegate;
        
        private System.Threading.SendOrPostCallback onAtualizeLegendaAnexoCompletedDelegate;
        
        private BeginOperationDelegate onBeginExcluaRespostaByIdDoItemDelegate;
        
        private EndOperationDelegate onEndExcluaRespostaByIdDoItemDelegate;
        
        private System.Threading.SendOrPostCallback onExcluaRespostaByIdDoItemCompletedDelegate;
        
        private BeginOperationDelegate onBeginAtualizeKmRodadoTarefaDelegate;
        
        private EndOperationDelegate onEndAtualizeKmRodadoTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onAtualizeKmRodadoTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveStatusGpsDelegate;
        
        private EndOperationDelegate onEndSalveStatusGpsDelegate;
        
        private System.Threading.SendOrPostCallback onSalveStatusGpsCompletedDelegate;
        
        private BeginOperationDelegate onBeginEnvieEmailRelatorioTarefaDelegate;
        
        private EndOperationDelegate onEndEnvieEmailRelatorioTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onEnvieEmailRelatorioTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginAtualizePontoBaseDelegate;
        
        private EndOperationDelegate onEndAtualizePontoBaseDelegate;
        
        private System.Threading.SendOrPostCallback onAtualizePontoBaseCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaListaDeGruposDeClienteDelegate;
        
        private EndOperationDelegate onEndObtenhaListaDeGruposDeClienteDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaListaDeGruposDeClienteCompletedDelegate;
        
        private BeginOperationDelegate onBeginProcesseAlteracaoDelegate;
        
        private EndOperationDelegate onEndProcesseAlteracaoDelegate;
        
        private System.Threading.SendOrPostCallback onProcesseAlteracaoCompletedDelegate;
        
        private BeginOperationDelegate onBeginProcesseListaAlteracoesDelegate;
        
        private EndOperationDelegate onEndProcesseListaAlteracoesDelegate;
        
        private System.Threading.SendOrPostCallback onProcesseListaAlteracoesCompletedDelegate;
        
        private BeginOperationDelegate onBeginEditeAnexoDespesaDelegate;
        
        private EndOperationDelegate onEndEditeAnexoDespesaDelegate;
        
        private System.Threading.SendOrPostCallback onEditeAnexoDespesaCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaHistoricoEnvioRelatorioTarefaEmailDelegate;
        
        private EndOperationDelegate onEndObtenhaHistoricoEnvioRelatorioTarefaEmailDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaHistoricoEnvioRelatorioTarefaEmailCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaClienteDelegate;
        
        private EndOperationDelegate onEndObtenhaClienteDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaClienteCompletedDelegate;
        
        private BeginOperationDelegate onBeginEditeTarefaDelegate;
        
        private EndOperationDelegate onEndEditeTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onEditeTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveAnexoClienteDelegate;
        
        private EndOperationDelegate onEndSalveAnexoClienteDelegate;
        
        private System.Threading.SendOrPostCallback onSalveAnexoClienteCompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteAnexoClienteDelegate;
        
        private EndOperationDelegate onEndDeleteAnexoClienteDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteAnexoClienteCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTagsDelegate;
        
        private EndOperationDelegate onEndObtenhaTagsDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTagsCompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteTagTarefaDelegate;
        
        private EndOperationDelegate onEndDeleteTagTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteTagTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginAddTagTarefaDelegate;
        
        private EndOperationDelegate onEndAddTagTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onAddTagTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaTodoSegmentosAdminDelegate;
        
        private EndOperationDelegate onEndObtenhaTodoSegmentosAdminDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaTodoSegmentosAdminCompletedDelegate;
        
        private BeginOperationDelegate onBeginCrieSessaoAwsSNSDelegate;
        
        private EndOperationDelegate onEndCrieSessaoAwsSNSDelegate;
        
        private System.Threading.SendOrPostCallback onCrieSessaoAwsSNSCompletedDelegate;
        
        private BeginOperationDelegate onBeginLimpeSessaoByTokenAwsSnsDelegate;
        
        private EndOperationDelegate onEndLimpeSessaoByTokenAwsSnsDelegate;
        
        private System.Threading.SendOrPostCallback onLimpeSessaoByTokenAwsSnsCompletedDelegate;
        
        private BeginOperationDelegate onBeginTesteConexaoDelegate;
        
        private EndOperationDelegate onEndTesteConexaoDelegate;
        
        private System.Threading.SendOrPostCallback onTesteConexaoCompletedDelegate;
        
        private BeginOperationDelegate onBeginRespondaPerguntaDelegate;
        
        private EndOperationDelegate onEndRespondaPerguntaDelegate;
        
        private System.Threading.SendOrPostCallback onRespondaPerguntaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalvePosicaoDelegate;
        
        private EndOperationDelegate onEndSalvePosicaoDelegate;
        
        private System.Threading.SendOrPostCallback onSalvePosicaoCompletedDelegate;
        
        private BeginOperationDelegate onBeginAlteracaoToJsonDelegate;
        
        private EndOperationDelegate onEndAlteracaoToJsonDelegate;
        
        private System.Threading.SendOrPostCallback onAlteracaoToJsonCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveAuditoriaAppDelegate;
        
        private EndOperationDelegate onEndSalveAuditoriaAppDelegate;
        
        private System.Threading.SendOrPostCallback onSalveAuditoriaAppCompletedDelegate;
        
        private BeginOperationDelegate onBeginDesconecteAppDelegate;
        
        private EndOperationDelegate onEndDesconecteAppDelegate;
        
        private System.Threading.SendOrPostCallback onDesconecteAppCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaDadosOnPremiseDelegate;
        
        private EndOperationDelegate onEndObtenhaDadosOnPremiseDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaDadosOnPremiseCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaQtdeClientesDownloadDelegate;
        
        private EndOperationDelegate onEndObtenhaQtdeClientesDownloadDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaQtdeClientesDownloadCompletedDelegate;
        
        private BeginOperationDelegate onBeginReagendeTarefaDelegate;
        
        private EndOperationDelegate onEndReagendeTarefaDelegate;
        
        private System.Threading.SendOrPostCallback onReagendeTarefaCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveNovoClienteViaAppDelegate;
        
        private EndOperationDelegate onEndSalveNovoClienteViaAppDelegate;
        
        private System.Threading.SendOrPostCallback onSalveNovoClienteViaAppCompletedDelegate;
        
        private BeginOperationDelegate onBeginAtualizeFotoPerfilUserDelegate;
        
        private EndOperationDelegate onEndAtualizeFotoPerfilUserDelegate;
        
        private System.Threading.SendOrPostCallback onAtualizeFotoPerfilUserCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetListaDeProdutosDelegate;
        
        private EndOperationDelegate onEndGetListaDeProdutosDelegate;
        
        private System.Threading.SendOrPostCallback onGetListaDeProdutosCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetCategoriasDeProdutoDelegate;
        
        private EndOperationDelegate onEndGetCategoriasDeProdutoDelegate;
        
        private System.Threading.SendOrPostCallback onGetCategoriasDeProdutoCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetTemplatesDeProdutoDelegate;
        
        private EndOperationDelegate onEndGetTemplatesDeProdutoDelegate;
        
        private System.Threading.SendOrPostCallback onGetTemplatesDeProdutoCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaQuantidadeEmEstoqueDelegate;
        
        private EndOperationDelegate onEndObtenhaQuantidadeEmEstoqueDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaQuantidadeEmEstoqueCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetCustosAdicionaisProdutoDelegate;
        
        private EndOperationDelegate onEndGetCustosAdicionaisProdutoDelegate;
        
        private System.Threading.SendOrPostCallback onGetCustosAdicionaisProdutoCompletedDelegate;
        
        private BeginOperationDelegate onBeginSalveEditeOrcamentoDelegate;
        
        private EndOperationDelegate onEndSalveEditeOrcamentoDelegate;
        
        private System.Threading.SendOrPostCallback onSalveEditeOrcamentoCompletedDelegate;
        
        private BeginOperationDelegate onBeginExcluaOrcamentoDelegate;
        
        private EndOperationDelegate onEndExcluaOrcamentoDelegate;
        
        private System.Threading.SendOrPostCallback onExcluaOrcamentoCompletedDelegate;
        
        private BeginOperationDelegate onBeginObtenhaEtapasDeOrcamentoDelegate;
        
        private EndOperationDelegate onEndObtenhaEtapasDeOrcamentoDelegate;
        
        private System.Threading.SendOrPostCallback onObtenhaEtapasDeOrcamentoCompletedDelegate;
        
    }
}
