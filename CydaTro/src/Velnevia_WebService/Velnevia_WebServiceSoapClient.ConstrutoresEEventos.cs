/*
 * Wraps the Velnevia_WebServiceSoap contract in a WCF ClientBase client that offers an event-based
 * asynchronous pattern on top of the contract's Begin/End method pairs. A caller invokes an XAsync
 * method with the operation's arguments and an optional userState. That method caches three
 * delegates per operation and hands them to ClientBase.InvokeAsync, along with the arguments boxed
 * into an object array. InvokeAsync calls the OnBegin delegate, which unpacks the array by
 * position and calls Begin on the channel; when the request finishes, the OnEnd delegate calls End
 * and returns the results as an object array, and the completion callback raises the matching
 * public Completed event. The constructors choose the binding and endpoint address, and
 * CookieContainer reaches the channel's HTTP cookie store.
 */
namespace CydaTro.Velnevia_WebService {
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>, CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap {
        
        /// <summary>
        /// Cached BeginOperationDelegate for GetCategoriasDoEquipamento; it stays null until the
        /// first GetCategoriasDoEquipamentoAsync call creates it, and that call and every later one
        /// on this client instance reuse it.
        /// </summary>
        private System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate onBeginGetCategoriasDoEquipamentoDelegate;
        
        /// <summary>
        /// Cached EndOperationDelegate for the same operation, created and reused on the same terms
        /// as the Begin delegate above it.
        /// </summary>
        private System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate onEndGetCategoriasDoEquipamentoDelegate;
        
        /// <summary>
        /// Cached completion callback that turns InvokeAsync's untyped completion state into the
        /// GetCategoriasDoEquipamentoCompleted event.
        /// </summary>
        private System.Threading.SendOrPostCallback onGetCategoriasDoEquipamentoCompletedDelegate;
        
        /// <summary>
        /// Begin delegate cache for GetListaDeEquipamentos, filled lazily by
        /// GetListaDeEquipamentosAsync.
        /// </summary>
        private System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate onBeginGetListaDeEquipamentosDelegate;
        
        /// <summary>
        /// End delegate cache for GetListaDeEquipamentos, filled lazily on the first async call.
        /// </summary>
        private System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate onEndGetListaDeEquipamentosDelegate;
        
        /// <summary>
        /// Completion callback cache that raises GetListaDeEquipamentosCompleted.
        /// </summary>
        private System.Threading.SendOrPostCallback onGetListaDeEquipamentosCompletedDelegate;
        
        /// <summary>
        /// Begin delegate cache for SalveMovimentacaoDeEquipamento, filled lazily by
        /// SalveMovimentacaoDeEquipamentoAsync.
        /// </summary>
        private System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate onBeginSalveMovimentacaoDeEquipamentoDelegate;
        
        /// <summary>
        /// End delegate cache for SalveMovimentacaoDeEquipamento; its target returns no results.
        /// </summary>
        private System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate onEndSalveMovimentacaoDeEquipamentoDelegate;
        
        /// <summary>
        /// Completion callback cache that raises SalveMovimentacaoDeEquipamentoCompleted with plain
        /// AsyncCompletedEventArgs.
        /// </summary>
        private System.Threading.SendOrPostCallback onSalveMovimentacaoDeEquipamentoCompletedDelegate;

        /// <summary>
        /// Uses the binding and address that GetDefaultBinding and GetDefaultEndpointAddress
        /// return; both are evaluated as arguments before the ClientBase constructor runs.
        /// </summary>
        public Velnevia_WebServiceSoapClient() : 
                base(GetDefaultBinding(), GetDefaultEndpointAddress()) {
        }

        /// <summary>
        /// Takes both the binding and the address from the same EndpointConfiguration value, so the
        /// two always describe the same configured endpoint.
        /// </summary>
        public Velnevia_WebServiceSoapClient(EndpointConfiguration endpointConfiguration) : 
                base(GetBindingForEndpoint(endpointConfiguration), GetEndpointAddress(endpointConfiguration)) {
        }

        /// <summary>
        /// Parses remoteAddress twice: once into a System.Uri that steers the binding choice, and
        /// once into an EndpointAddress. A null string, or one that is not an absolute URI, fails
        /// inside these argument expressions before the base constructor runs.
        /// </summary>
        public Velnevia_WebServiceSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration, new System.Uri(remoteAddress)), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        }

        /// <summary>
        /// Reads the Uri from the given EndpointAddress so the binding can be chosen for that
        /// address; a null remoteAddress throws NullReferenceException while the base arguments are
        /// being evaluated.
        /// </summary>
        public Velnevia_WebServiceSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration, remoteAddress.Uri), remoteAddress) {
        }

        /// <summary>
        /// Passes the caller's binding and address straight to ClientBase with no
        /// EndpointConfiguration lookup, for callers that build their own binding.
        /// </summary>
        public Velnevia_WebServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <summary>
        /// Reads and replaces the cookie container held by the inner channel's HTTP cookie manager;
        /// the getter and the setter each look the manager up again on every access.
        /// </summary>
        public System.Net.CookieContainer CookieContainer {
            get {
                // GetProperty returns null when the channel stack offers no
                // IHttpCookieContainerManager, which depends on the binding this client was built
                // with.
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                // A missing manager makes the two accessors behave differently: the getter yields
                // null, while the setter throws.
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    // With no cookie manager the getter reports null rather than throwing, so
                    // callers must null-check the result before using it.
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                // This is the same lookup as in the getter; a value is stored only when the
                // binding supplies a cookie manager.
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    // The setter throws InvalidOperationException when the binding has no cookie
                    // support, so an assigned container is never silently ignored.
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an H" +
                            "ttpCookieContainerBindingElement.");
                }
            }
        }
        
        /// <summary>
        /// When an operation's XAsync call completes, its completion callback raises the matching
        /// event here if a handler is attached. Operations with a return value use typed args that
        /// carry the results.
        /// </summary>
        public event System.EventHandler<GetCategoriasDoEquipamentoCompletedEventArgs> GetCategoriasDoEquipamentoCompleted;
        
        public event System.EventHandler<GetListaDeEquipamentosCompletedEventArgs> GetListaDeEquipamentosCompleted;
        
        /// <summary>
        /// SalveMovimentacaoDeEquipamento returns nothing, so its event uses the base
        /// AsyncCompletedEventArgs, which holds only Error, Cancelled and UserState. The same holds
        /// for each other event here declared with that type.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SalveMovimentacaoDeEquipamentoCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnvieOrcamentoPorEmailCompleted;
        
        public event System.EventHandler<SalveEquipamentoCompletedEventArgs> SalveEquipamentoCompleted;
        
        public event System.EventHandler<UpCompletedEventArgs> UpCompleted;
        
        public event System.EventHandler<RegSnsCompletedEventArgs> RegSnsCompleted;
        
        public event System.EventHandler<GetPreSignedUrlCompletedEventArgs> GetPreSignedUrlCompleted;
        
        public event System.EventHandler<GetauthCompletedEventArgs> GetauthCompleted;
        
        public event System.EventHandler<GetAuthWithReloadCompletedEventArgs> GetAuthWithReloadCompleted;
        
        public event System.EventHandler<EntidadeExisteCompletedEventArgs> EntidadeExisteCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CadastreUserReloadCompleted;
        
        public event System.EventHandler<GetMotivosPausaCompletedEventArgs> GetMotivosPausaCompleted;
        
        public event System.EventHandler<PauseContinueTarefaCompletedEventArgs> PauseContinueTarefaCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> GereRollBackMovimentacaoCancelamentoCompleted;
        
        public event System.EventHandler<GetResumoTarefasAppGestorCompletedEventArgs> GetResumoTarefasAppGestorCompleted;
        
        public event System.EventHandler<GetTarefasAppGestorCompletedEventArgs> GetTarefasAppGestorCompleted;
        
        public event System.EventHandler<GetTipoUserCompletedEventArgs> GetTipoUserCompleted;
        
        public event System.EventHandler<GetTarefasAppGestorPaginacaoCompletedEventArgs> GetTarefasAppGestorPaginacaoCompleted;
        
        public event System.EventHandler<GetResumoGpsGestorCompletedEventArgs> GetResumoGpsGestorCompleted;
        
        public event System.EventHandler<GetChecklistsLoteCompletedEventArgs> GetChecklistsLoteCompleted;
        
        public event System.EventHandler<GetChecklistCompletedEventArgs> GetChecklistCompleted;
        
        public event System.EventHandler<GetItensPerguntaQuestionarioCompletedEventArgs> GetItensPerguntaQuestionarioCompleted;
        
        public event System.EventHandler<GetChecklistByTarefaCompletedEventArgs> GetChecklistByTarefaCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExcluaTarefaAppGestorCompleted;
        
        public event System.EventHandler<GetEquipesDoUsuarioCompletedEventArgs> GetEquipesDoUsuarioCompleted;
        
        public event System.EventHandler<ObtenhaServicoOrcamentoAppCompletedEventArgs> ObtenhaServicoOrcamentoAppCompleted;
        
        public event System.EventHandler<ObtenhaNovoTokenAutenticacaoCompletedEventArgs> ObtenhaNovoTokenAutenticacaoCompleted;
        
        public event System.EventHandler<ObtenhaAdesaoIdCompletedEventArgs> ObtenhaAdesaoIdCompleted;
        
        public event System.EventHandler<ObtenhaVersaoCompletedEventArgs> ObtenhaVersaoCompleted;
        
        public event System.EventHandler<SalveTarefaGestorCompletedEventArgs> SalveTarefaGestorCompleted;
        
        public event System.EventHandler<EditeTarefaAppGestorCompletedEventArgs> EditeTarefaAppGestorCompleted;
        
        public event System.EventHandler<SalveEditeFaturaCompletedEventArgs> SalveEditeFaturaCompleted;
        
        public event System.EventHandler<EditeRecebimentoFaturaCompletedEventArgs> EditeRecebimentoFaturaCompleted;
        
        public event System.EventHandler<EnvieFaturaCompletedEventArgs> EnvieFaturaCompleted;
        
        public event System.EventHandler<ObtenhaFormasPagamentoCompletedEventArgs> ObtenhaFormasPagamentoCompleted;
        
        public event System.EventHandler<EfetueLoginAppCompletedEventArgs> EfetueLoginAppCompleted;
        
        public event System.EventHandler<ObtenhaConfigUsuarioCompletedEventArgs> ObtenhaConfigUsuarioCompleted;
        
        public event System.EventHandler<ObtenhaListaDeContatosCompletedEventArgs> ObtenhaListaDeContatosCompleted;
        
        public event System.EventHandler<ObtenhaGruposDoUsuarioCompletedEventArgs> ObtenhaGruposDoUsuarioCompleted;
        
        public event System.EventHandler<ObtenhaTarefasDoDia2CompletedEventArgs> ObtenhaTarefasDoDia2Completed;
        
        public event System.EventHandler<ObtenhaTarefasPorFiltroCodigoCompletedEventArgs> ObtenhaTarefasPorFiltroCodigoCompleted;
        
        public event System.EventHandler<ObtenhaHistoricoDeTarefasClienteCompletedEventArgs> ObtenhaHistoricoDeTarefasClienteCompleted;
        
        public event System.EventHandler<ObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompletedEventArgs> ObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompleted;
        
        public event System.EventHandler<ReloadHistoricoTarefaCompletedEventArgs> ReloadHistoricoTarefaCompleted;
        
        public event System.EventHandler<ObtenhaQtdeTarefasHistoricoToDownloadCompletedEventArgs> ObtenhaQtdeTarefasHistoricoToDownloadCompleted;
        
        public event System.EventHandler<ObtenhaTarefasByAlteracaoLoteCompletedEventArgs> ObtenhaTarefasByAlteracaoLoteCompleted;
        
        public event System.EventHandler<ObtenhaTarefasDoMesCompletedEventArgs> ObtenhaTarefasDoMesCompleted;
        
        public event System.EventHandler<ObtenhaQtdeTarefasParaDownloadCompletedEventArgs> ObtenhaQtdeTarefasParaDownloadCompleted;
        
        public event System.EventHandler<ObtenhaTarefasByLoteCompletedEventArgs> ObtenhaTarefasByLoteCompleted;
        
        public event System.EventHandler<ObtenhaTarefasDoPassadoCompletedEventArgs> ObtenhaTarefasDoPassadoCompleted;
        
        public event System.EventHandler<ObtenhaListaDeClientesCompletedEventArgs> ObtenhaListaDeClientesCompleted;
        
        public event System.EventHandler<ObtenhaListaDeContatosClientesAppLoteCompletedEventArgs> ObtenhaListaDeContatosClientesAppLoteCompleted;
        
        public event System.EventHandler<ObtenhaListaDeClientesAppLoteCompletedEventArgs> ObtenhaListaDeClientesAppLoteCompleted;
        
        public event System.EventHandler<ObtenhaTodosCheckListsCompletedEventArgs> ObtenhaTodosCheckListsCompleted;
        
        public event System.EventHandler<ObtenhaCargaHorariaCompletedEventArgs> ObtenhaCargaHorariaCompleted;
        
        public event System.EventHandler<SalveTarefaAbertaNoLocalCompletedEventArgs> SalveTarefaAbertaNoLocalCompleted;
        
        public event System.EventHandler<SalveAssinaturaTarefaCompletedEventArgs> SalveAssinaturaTarefaCompleted;
        
        public event System.EventHandler<SalveNovoContatoClienteViaAppCompletedEventArgs> SalveNovoContatoClienteViaAppCompleted;
        
        public event System.EventHandler<AvalieAnexosNaoSincronizadosResilienciaCompletedEventArgs> AvalieAnexosNaoSincronizadosResilienciaCompleted;
        
        public event System.EventHandler<SalveAnexoTarefaCompletedEventArgs> SalveAnexoTarefaCompleted;
        
        public event System.EventHandler<ExcluaAnexoCompletedEventArgs> ExcluaAnexoCompleted;
        
        public event System.EventHandler<RespondaPerguntaComFotoCompletedEventArgs> RespondaPerguntaComFotoCompleted;
        
        public event System.EventHandler<ObtenhaTiposDeDespesaCompletedEventArgs> ObtenhaTiposDeDespesaCompleted;
        
        public event System.EventHandler<SalveDespesaCompletedEventArgs> SalveDespesaCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExclusaDespesaCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExcluaProdutoCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExcluaServicoCompleted;
        
        public event System.EventHandler<ObtenhaDespesasCompletedEventArgs> ObtenhaDespesasCompleted;
        
        public event System.EventHandler<SalveStatusTarefaCompletedEventArgs> SalveStatusTarefaCompleted;
        
        public event System.EventHandler<SalveAusenciaCompletedEventArgs> SalveAusenciaCompleted;
        
        public event System.EventHandler<SalveEditeServicoCompletedEventArgs> SalveEditeServicoCompleted;
        
        public event System.EventHandler<SalveEditeProdutoCompletedEventArgs> SalveEditeProdutoCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AtualizeTarefaVisualizadaCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AtualizeTarefaEntregueNoAppCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SalveOcorrenciaDeExcessaoCompleted;
        
        public event System.EventHandler<ObtenhaAnexoTarefaCompletedEventArgs> ObtenhaAnexoTarefaCompleted;
        
        public event System.EventHandler<EditeClienteCompletedEventArgs> EditeClienteCompleted;
        
        public event System.EventHandler<EditeContatoClienteCompletedEventArgs> EditeContatoClienteCompleted;
        
        public event System.EventHandler<SalveAnotacaoClienteCompletedEventArgs> SalveAnotacaoClienteCompleted;
        
        public event System.EventHandler<EditeAnotacaoClienteCompletedEventArgs> EditeAnotacaoClienteCompleted;
        
        public event System.EventHandler<ExcluaAnotacaoCompletedEventArgs> ExcluaAnotacaoCompleted;
        
        public event System.EventHandler<ObtenhaAnotacoesClienteCompletedEventArgs> ObtenhaAnotacoesClienteCompleted;
        
        public event System.EventHandler<CarteiraDeClientesAtivaCompletedEventArgs> CarteiraDeClientesAtivaCompleted;
        
        public event System.EventHandler<SincronizeMensagensPrivadasCompletedEventArgs> SincronizeMensagensPrivadasCompleted;
        
        public event System.EventHandler<SincronizeMensagensGrupoCompletedEventArgs> SincronizeMensagensGrupoCompleted;
        
        public event System.EventHandler<ObtenhaTiposDeTarefaCompletedEventArgs> ObtenhaTiposDeTarefaCompleted;
        
        public event System.EventHandler<ObtenhaTiposDeAusenciaCompletedEventArgs> ObtenhaTiposDeAusenciaCompleted;
        
        public event System.EventHandler<ObtenhaCategoriasFinanceirasCompletedEventArgs> ObtenhaCategoriasFinanceirasCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AtualizeLegendaAnexoCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExcluaRespostaByIdDoItemCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AtualizeKmRodadoTarefaCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SalveStatusGpsCompleted;
        
        public event System.EventHandler<EnvieEmailRelatorioTarefaCompletedEventArgs> EnvieEmailRelatorioTarefaCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AtualizePontoBaseCompleted;
        
        public event System.EventHandler<ObtenhaListaDeGruposDeClienteCompletedEventArgs> ObtenhaListaDeGruposDeClienteCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ProcesseAlteracaoCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ProcesseListaAlteracoesCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EditeAnexoDespesaCompleted;
        
        public event System.EventHandler<ObtenhaHistoricoEnvioRelatorioTarefaEmailCompletedEventArgs> ObtenhaHistoricoEnvioRelatorioTarefaEmailCompleted;
        
        public event System.EventHandler<ObtenhaClienteCompletedEventArgs> ObtenhaClienteCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EditeTarefaCompleted;
        
        public event System.EventHandler<SalveAnexoClienteCompletedEventArgs> SalveAnexoClienteCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAnexoClienteCompleted;
        
        public event System.EventHandler<ObtenhaTagsCompletedEventArgs> ObtenhaTagsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteTagTarefaCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddTagTarefaCompleted;
        
        public event System.EventHandler<ObtenhaTodoSegmentosAdminCompletedEventArgs> ObtenhaTodoSegmentosAdminCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CrieSessaoAwsSNSCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LimpeSessaoByTokenAwsSnsCompleted;
        
        public event System.EventHandler<TesteConexaoCompletedEventArgs> TesteConexaoCompleted;
        
        public event System.EventHandler<RespondaPerguntaCompletedEventArgs> RespondaPerguntaCompleted;
        
        public event System.EventHandler<SalvePosicaoCompletedEventArgs> SalvePosicaoCompleted;
        
        public event System.EventHandler<AlteracaoToJsonCompletedEventArgs> AlteracaoToJsonCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SalveAuditoriaAppCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DesconecteAppCompleted;
        
        public event System.EventHandler<ObtenhaDadosOnPremiseCompletedEventArgs> ObtenhaDadosOnPremiseCompleted;
        
        public event System.EventHandler<ObtenhaQtdeClientesDownloadCompletedEventArgs> ObtenhaQtdeClientesDownloadCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ReagendeTarefaCompleted;
        
        public event System.EventHandler<SalveNovoClienteViaAppCompletedEventArgs> SalveNovoClienteViaAppCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AtualizeFotoPerfilUserCompleted;
        
        public event System.EventHandler<GetListaDeProdutosCompletedEventArgs> GetListaDeProdutosCompleted;
        
        public event System.EventHandler<GetCategoriasDeProdutoCompletedEventArgs> GetCategoriasDeProdutoCompleted;
        
        public event System.EventHandler<GetTemplatesDeProdutoCompletedEventArgs> GetTemplatesDeProdutoCompleted;
        
        public event System.EventHandler<ObtenhaQuantidadeEmEstoqueCompletedEventArgs> ObtenhaQuantidadeEmEstoqueCompleted;
        
        public event System.EventHandler<GetCustosAdicionaisProdutoCompletedEventArgs> GetCustosAdicionaisProdutoCompleted;
        
        public event System.EventHandler<SalveEditeOrcamentoCompletedEventArgs> SalveEditeOrcamentoCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExcluaOrcamentoCompleted;
        
        public event System.EventHandler<ObtenhaEtapasDeOrcamentoCompletedEventArgs> ObtenhaEtapasDeOrcamentoCompleted;
        
        public event System.EventHandler<GetOrcamentosCompletedEventArgs> GetOrcamentosCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        /// <summary>
        /// The Begin and End methods are explicit interface implementations, hidden from
        /// IntelliSense by EditorBrowsable Advanced. Code reaches them only through a cast to
        /// Velnevia_WebServiceSoap.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetCategoriasDoEquipamento(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            // Forwards straight to the channel proxy. callback and asyncState pass through
            // unchanged, so InvokeAsync, which supplies them, is called back when the request
            // ends.
            return base.Channel.BeginGetCategoriasDoEquipamento(IDApp, CodigoUser, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the array the service sent back. End must receive the IAsyncResult from the
        /// matching Begin, and a fault or transport error from the request surfaces as an exception
        /// here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.EquipamentoCategoriaApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetCategoriasDoEquipamento(System.IAsyncResult result) {
            return base.Channel.EndGetCategoriasDoEquipamento(result);
        }
        
        /// <summary>
        /// Adapts InvokeAsync's BeginOperationDelegate shape, an untyped object[] of inputs, to the
        /// typed Begin method. The indices read here must match the order in which
        /// GetCategoriasDoEquipamentoAsync packs the array.
        /// </summary>
        private System.IAsyncResult OnBeginGetCategoriasDoEquipamento(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            // inValues[1] holds a boxed long because the Async method's parameter is long.
            // Unboxing it as any other type throws InvalidCastException, so changing this
            // parameter's type means changing both the packing and this cast.
            long CodigoUser = ((long)(inValues[1]));
            // Hands InvokeAsync's own callback and state to Begin; that is how InvokeAsync learns
            // the request has finished and knows to run the End delegate next.
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetCategoriasDoEquipamento(IDApp, CodigoUser, callback, asyncState);
        }
        
        /// <summary>
        /// Runs after the Begin call completes. It wraps the single return value in a one-element
        /// array, which InvokeAsync passes on as Results, so Results[0] is the
        /// EquipamentoCategoriaApp array.
        /// </summary>
        private object[] OnEndGetCategoriasDoEquipamento(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.EquipamentoCategoriaApp[] retVal = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetCategoriasDoEquipamento(result);
            // An exception thrown by End above does not reach the caller of
            // GetCategoriasDoEquipamentoAsync; InvokeAsync delivers it as e.Error in the
            // completion callback instead.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Receives the InvokeAsyncCompletedEventArgs as an untyped object because
        /// SendOrPostCallback takes a single object parameter.
        /// </summary>
        private void OnGetCategoriasDoEquipamentoCompleted(object state) {
            // With no handler attached, the results and any Error are dropped and nothing is
            // thrown.
            if ((this.GetCategoriasDoEquipamentoCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Copies Results, Error, Cancelled and UserState into the typed args and passes
                // the client itself as sender. Handlers should check Error before reading the
                // result.
                this.GetCategoriasDoEquipamentoCompleted(this, new GetCategoriasDoEquipamentoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// This overload passes a null userState, so handlers see UserState as null and cannot use
        /// it to tell concurrent calls apart.
        /// </summary>
        public void GetCategoriasDoEquipamentoAsync(string IDApp, long CodigoUser) {
            this.GetCategoriasDoEquipamentoAsync(IDApp, CodigoUser, null);
        }
        
        /// <summary>
        /// userState travels through InvokeAsync to e.UserState, which lets one handler match each
        /// completion to its call when several calls are outstanding.
        /// </summary>
        public void GetCategoriasDoEquipamentoAsync(string IDApp, long CodigoUser, object userState) {
            // Each of the three delegates is created on the first call only and reused afterwards,
            // so repeated calls allocate no new delegates.
            if ((this.onBeginGetCategoriasDoEquipamentoDelegate == null)) {
                this.onBeginGetCategoriasDoEquipamentoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetCategoriasDoEquipamento);
            }
            if ((this.onEndGetCategoriasDoEquipamentoDelegate == null)) {
                this.onEndGetCategoriasDoEquipamentoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetCategoriasDoEquipamento);
            }
            if ((this.onGetCategoriasDoEquipamentoCompletedDelegate == null)) {
                this.onGetCategoriasDoEquipamentoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCategoriasDoEquipamentoCompleted);
            }
            // The argument order in this array is the contract with
            // OnBeginGetCategoriasDoEquipamento: IDApp at index 0 and CodigoUser at index 1.
            // InvokeAsync returns at once, and the outcome arrives only through
            // GetCategoriasDoEquipamentoCompleted.
            base.InvokeAsync(this.onBeginGetCategoriasDoEquipamentoDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndGetCategoriasDoEquipamentoDelegate, this.onGetCategoriasDoEquipamentoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same pass-through as BeginGetCategoriasDoEquipamento, with UltimoID added as the third
        /// argument before callback and asyncState.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetListaDeEquipamentos(string IDApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetListaDeEquipamentos(IDApp, CodigoUser, UltimoID, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the EquipamentoApp array from the service; failures surface as exceptions here
        /// in the same way as in EndGetCategoriasDoEquipamento.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.EquipamentoApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetListaDeEquipamentos(System.IAsyncResult result) {
            return base.Channel.EndGetListaDeEquipamentos(result);
        }
        
        /// <summary>
        /// Reads the three positional inputs in the order GetListaDeEquipamentosAsync packed them.
        /// </summary>
        private System.IAsyncResult OnBeginGetListaDeEquipamentos(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            // Worked example: GetListaDeEquipamentosAsync("x", 7, 120) packs {"x", 7L, 120L}, so
            // this line yields UltimoID 120 and the line above yields CodigoUser 7.
            long UltimoID = ((long)(inValues[2]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetListaDeEquipamentos(IDApp, CodigoUser, UltimoID, callback, asyncState);
        }
        
        /// <summary>
        /// The array returned here becomes e.Results: a single element holding the EquipamentoApp
        /// array.
        /// </summary>
        private object[] OnEndGetListaDeEquipamentos(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.EquipamentoApp[] retVal = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetListaDeEquipamentos(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Same null check and wrapping as OnGetCategoriasDoEquipamentoCompleted, here producing
        /// GetListaDeEquipamentosCompletedEventArgs.
        /// </summary>
        private void OnGetListaDeEquipamentosCompleted(object state) {
            if ((this.GetListaDeEquipamentosCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetListaDeEquipamentosCompleted(this, new GetListaDeEquipamentosCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without userState; it passes null, so UserState in the completed event is null.
        /// </summary>
        public void GetListaDeEquipamentosAsync(string IDApp, long CodigoUser, long UltimoID) {
            this.GetListaDeEquipamentosAsync(IDApp, CodigoUser, UltimoID, null);
        }
        
        /// <summary>
        /// Fills the three GetListaDeEquipamentos delegate fields on first use and then starts the
        /// call, following the same caching rules as GetCategoriasDoEquipamentoAsync.
        /// </summary>
        public void GetListaDeEquipamentosAsync(string IDApp, long CodigoUser, long UltimoID, object userState) {
            if ((this.onBeginGetListaDeEquipamentosDelegate == null)) {
                this.onBeginGetListaDeEquipamentosDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetListaDeEquipamentos);
            }
            if ((this.onEndGetListaDeEquipamentosDelegate == null)) {
                this.onEndGetListaDeEquipamentosDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetListaDeEquipamentos);
            }
            if ((this.onGetListaDeEquipamentosCompletedDelegate == null)) {
                this.onGetListaDeEquipamentosCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetListaDeEquipamentosCompleted);
            }
            // The order IDApp, CodigoUser, UltimoID must stay aligned with indices 0, 1 and 2 in
            // OnBeginGetListaDeEquipamentos. Swapping the two longs would not fail a cast; it
            // would only send the values to the wrong parameters.
            base.InvokeAsync(this.onBeginGetListaDeEquipamentosDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        UltimoID}, this.onEndGetListaDeEquipamentosDelegate, this.onGetListaDeEquipamentosCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes all seven operation arguments, then callback and asyncState, to the channel in
        /// declared order. data is sent as a string, not a DateTime, so its format is whatever the
        /// caller supplied.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginSalveMovimentacaoDeEquipamento(string IDApp, long CodigoUserLogado, long codigoEquipamento, long codigoCliente, long codigoUsuarioMovimentacao, long codigoTarefa, string data, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveMovimentacaoDeEquipamento(IDApp, CodigoUserLogado, codigoEquipamento, codigoCliente, codigoUsuarioMovimentacao, codigoTarefa, data, callback, asyncState);
        }
        
        /// <summary>
        /// The operation has no return value, but End must still be called to complete the request,
        /// and any fault or transport error from it is thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndSalveMovimentacaoDeEquipamento(System.IAsyncResult result) {
            base.Channel.EndSalveMovimentacaoDeEquipamento(result);
        }
        
        /// <summary>
        /// Unpacks seven positional values: indices 1 to 5 are boxed longs, and 0 and 6 are
        /// strings, matching the array built in SalveMovimentacaoDeEquipamentoAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSalveMovimentacaoDeEquipamento(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUserLogado = ((long)(inValues[1]));
            long codigoEquipamento = ((long)(inValues[2]));
            long codigoCliente = ((long)(inValues[3]));
            long codigoUsuarioMovimentacao = ((long)(inValues[4]));
            long codigoTarefa = ((long)(inValues[5]));
            string data = ((string)(inValues[6]));
            // Passes the unpacked values back to Begin in the same order they were read, so the
            // positions in inValues and the Begin signature correspond one to one.
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginSalveMovimentacaoDeEquipamento(IDApp, CodigoUserLogado, codigoEquipamento, codigoCliente, codigoUsuarioMovimentacao, codigoTarefa, data, callback, asyncState);
        }
        
        /// <summary>
        /// Calls End only to complete the request and surface any error; there is no value to
        /// collect.
        /// </summary>
        private object[] OnEndSalveMovimentacaoDeEquipamento(System.IAsyncResult result) {
            ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndSalveMovimentacaoDeEquipamento(result);
            // Returns null rather than an empty array because there are no results, and the
            // completion handler for this operation never reads e.Results.
            return null;
        }
        
        /// <summary>
        /// Reads only Error, Cancelled and UserState from the state object, since the operation
        /// produces no results.
        /// </summary>
        private void OnSalveMovimentacaoDeEquipamentoCompleted(object state) {
            if ((this.SalveMovimentacaoDeEquipamentoCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs carries no result, so handlers must check e.Error
                // to learn whether the save failed.
                this.SalveMovimentacaoDeEquipamentoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without userState; it forwards null, so the completed event's UserState is
        /// null.
        /// </summary>
        public void SalveMovimentacaoDeEquipamentoAsync(string IDApp, long CodigoUserLogado, long codigoEquipamento, long codigoCliente, long codigoUsuarioMovimentacao, long codigoTarefa, string data) {
            this.SalveMovimentacaoDeEquipamentoAsync(IDApp, CodigoUserLogado, codigoEquipamento, codigoCliente, codigoUsuarioMovimentacao, codigoTarefa, data, null);
        }
        
        /// <summary>
        /// Creates and caches the three SalveMovimentacaoDeEquipamento delegates on first use, then
        /// starts the call through InvokeAsync, which returns before the service replies.
        /// </summary>
        public void SalveMovimentacaoDeEquipamentoAsync(string IDApp, long CodigoUserLogado, long codigoEquipamento, long codigoCliente, long codigoUsuarioMovimentacao, long codigoTarefa, string data, object userState) {
            if ((this.onBeginSalveMovimentacaoDeEquipamentoDelegate == null)) {
                this.onBeginSalveMovimentacaoDeEquipamentoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveMovimentacaoDeEquipamento);
            }
            if ((this.onEndSalveMovimentacaoDeEquipamentoDelegate == null)) {
                this.onEndSalveMovimentacaoDeEquipamentoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveMovimentacaoDeEquipamento);
            }
            if ((this.onSalveMovimentacaoDeEquipamentoCompletedDelegate == null)) {
                this.onSalveMovimentacaoDeEquipamentoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveMovimentacaoDeEquipamentoCompleted);
            }
            // The order IDApp, CodigoUserLogado, codigoEquipamento, codigoCliente,
            // codigoUsuarioMovimentacao, codigoTarefa, data maps to indices 0 to 6 in
            // OnBeginSalveMovimentacaoDeEquipamento. Swapping two of the long arguments here would
            // not fail a cast; it would silently send the values to the wrong parameters.
            base.InvokeAsync(this.onBeginSalveMovimentacaoDeEquipamentoDelegate, new object[] {
                        IDApp,
                        CodigoUserLogado,
                        codigoEquipamento,
                        codigoCliente,
                        codigoUsuarioMovimentacao,
                        codigoTarefa,
                        data}, this.onEndSalveMovimentacaoDeEquipamentoDelegate, this.onSalveMovimentacaoDeEquipamentoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the four EnvieOrcamentoPorEmail arguments to the channel. Destinatarios travels
        /// as a single string, with no splitting or checking in this method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginEnvieOrcamentoPorEmail(string IDApp, long CodigUser, long CodigoOrcamento, string Destinatarios, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnvieOrcamentoPorEmail(IDApp, CodigUser, CodigoOrcamento, Destinatarios, callback, asyncState);
        }
        
        /// <summary>
        /// Void End for EnvieOrcamentoPorEmail; completing it rethrows any failure from the
        /// request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndEnvieOrcamentoPorEmail(System.IAsyncResult result) {
            base.Channel.EndEnvieOrcamentoPorEmail(result);
        }
        
        /// <summary>
        /// Uses the same positional unpacking as the other OnBegin adapters: strings at indices 0
        /// and 3, and boxed longs at 1 and 2. Whoever builds the inValues array must follow this
        /// order.
        /// </summary>
        private System.IAsyncResult OnBeginEnvieOrcamentoPorEmail(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigUser = ((long)(inValues[1]));
            long CodigoOrcamento = ((long)(inValues[2]));
            string Destinatarios = ((string)(inValues[3]));
            // Hands the typed values and InvokeAsync's callback and state to Begin, so the End
            // delegate runs once the request finishes.
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginEnvieOrcamentoPorEmail(IDApp, CodigUser, CodigoOrcamento, Destinatarios, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the void operation and returns null, so a completion wrapper has only Error,
        /// Cancelled and UserState to report, as with EndSalveMovimentacaoDeEquipamento.
        /// </summary>
        private object[] OnEndEnvieOrcamentoPorEmail(System.IAsyncResult result) {
            ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndEnvieOrcamentoPorEmail(result);
            return null;
        }
    }
}
