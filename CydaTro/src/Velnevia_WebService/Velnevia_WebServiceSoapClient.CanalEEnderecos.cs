/*
 * Provides event-based asynchronous calls and channel plumbing for a WCF ClientBase proxy of the
 * Velnevia_WebServiceSoap SOAP contract. GetOrcamentosAsync, OpenAsync and CloseAsync each build
 * three delegates on first use and pass them to ClientBase.InvokeAsync. The begin delegate unpacks
 * an object array and starts the work. The end delegate finishes it and packs any result into an
 * object array. The completed callback raises the matching event. Contract calls on the proxy
 * reach the nested channel from CreateChannel, which packs parameters by position and dispatches
 * by operation name, while static helpers build the binding and address for the single known
 * endpoint configuration.
 */
namespace CydaTro.Velnevia_WebService {
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        
        /// <summary>
        /// Begin delegate for GetOrcamentos. It stays null until the first GetOrcamentosAsync call
        /// creates it, and that call and every later call on this client instance reuse it.
        /// </summary>
        private System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate onBeginGetOrcamentosDelegate;
        
        /// <summary>
        /// End delegate paired with the field above, created and cached the same way on first use.
        /// </summary>
        private System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate onEndGetOrcamentosDelegate;
        
        /// <summary>
        /// Completion callback that ClientBase posts after the end delegate has run. It turns the
        /// raw results array into the GetOrcamentosCompleted event.
        /// </summary>
        private System.Threading.SendOrPostCallback onGetOrcamentosCompletedDelegate;
        
        /// <summary>
        /// Begin, end and completed delegates for OpenAsync, built lazily by OpenAsync in the same
        /// way as the GetOrcamentos set.
        /// </summary>
        private System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        /// <summary>
        /// The same trio of lazily built delegates, used by CloseAsync.
        /// </summary>
        private System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        /// <summary>
        /// Begin delegate target. InvokeAsync hands it the object array built in
        /// GetOrcamentosAsync, so indexes 0 to 3 here must stay in step with that array's order.
        /// The casts unbox exactly: index 1 must hold a boxed long and index 3 a boxed int, which
        /// the typed parameters of GetOrcamentosAsync guarantee.
        /// </summary>
        private System.IAsyncResult OnBeginGetOrcamentos(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            string Token = ((string)(inValues[2]));
            int VersaoApp = ((int)(inValues[3]));
            // Calling through the contract interface starts the proxy's BeginGetOrcamentos,
            // passing on the callback and state that InvokeAsync supplied. Completion therefore
            // flows back into OnEndGetOrcamentos.
            return ((Velnevia_WebServiceSoap)(this)).BeginGetOrcamentos(IDApp, CodigoUser, Token, VersaoApp, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate target. It finishes the call and wraps the OrcamentoApp array as the only
        /// element of the results array, so handlers find the reply at e.Results[0]. If
        /// EndGetOrcamentos throws, InvokeAsync passes that exception to the completed callback as
        /// the error instead of results.
        /// </summary>
        private object[] OnEndGetOrcamentos(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.OrcamentoApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndGetOrcamentos(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the AsyncOperation that InvokeAsync created, so it is posted to the
        /// synchronization context that was current when the call started. With no subscribers the
        /// outcome, including any error, is dropped silently.
        /// </summary>
        private void OnGetOrcamentosCompleted(object state) {
            if ((this.GetOrcamentosCompleted != null)) {
                // The state is the InvokeAsyncCompletedEventArgs that ClientBase assembled from
                // the end delegate's results or exception, the cancellation flag and the caller's
                // userState.
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Results, Error, Cancelled and UserState are forwarded unchanged into the
                // operation-specific event arguments.
                this.GetOrcamentosCompleted(this, new GetOrcamentosCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState. Handlers then cannot tell overlapping calls apart by
        /// their state object.
        /// </summary>
        public void GetOrcamentosAsync(string IDApp, long CodigoUser, string Token, int VersaoApp) {
            this.GetOrcamentosAsync(IDApp, CodigoUser, Token, VersaoApp, null);
        }

        /// <summary>
        /// Returns at once. The outcome arrives only through GetOrcamentosCompleted, so handlers
        /// must be attached before this call to see the result.
        /// </summary>
        public void GetOrcamentosAsync(string IDApp, long CodigoUser, string Token, int VersaoApp, object userState) {
            // Each of the three delegates is built once per client instance, the first time it is
            // found null, and is reused for every later call.
            if ((this.onBeginGetOrcamentosDelegate == null)) {
                this.onBeginGetOrcamentosDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetOrcamentos);
            }
            if ((this.onEndGetOrcamentosDelegate == null)) {
                this.onEndGetOrcamentosDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetOrcamentos);
            }
            if ((this.onGetOrcamentosCompletedDelegate == null)) {
                this.onGetOrcamentosCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetOrcamentosCompleted);
            }
            // The array order (IDApp, CodigoUser, Token, VersaoApp) is what OnBeginGetOrcamentos
            // reads back by index. userState returns untouched as e.UserState.
            base.InvokeAsync(this.onBeginGetOrcamentosDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        Token,
                        VersaoApp}, this.onEndGetOrcamentosDelegate, this.onGetOrcamentosCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Open needs no inputs, so inValues is ignored (OpenAsync passes null) and the
        /// communication object's own BeginOpen is started with the supplied callback and state.
        /// </summary>
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        /// <summary>
        /// Opening yields no values, so the results array is null. OnOpenCompleted reads only
        /// Error, Cancelled and UserState.
        /// </summary>
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        /// <summary>
        /// Raises OpenCompleted with plain AsyncCompletedEventArgs because there is no result to
        /// carry. Nothing happens when no handler is attached.
        /// </summary>
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload of OpenAsync with a null userState.
        /// </summary>
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        /// <summary>
        /// Opens the client asynchronously through the same InvokeAsync path as the service
        /// operations. A failure to open reaches OpenCompleted as Error rather than being thrown to
        /// the caller.
        /// </summary>
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            // A null input array is passed because OnBeginOpen reads nothing from it.
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Mirrors OnBeginOpen for closing. inValues is null from CloseAsync and is not used.
        /// </summary>
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        /// <summary>
        /// Closing yields no values, so null is returned as the results array.
        /// </summary>
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        /// <summary>
        /// Raises CloseCompleted carrying any error that EndClose threw. Nothing happens without a
        /// handler.
        /// </summary>
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload of CloseAsync with a null userState.
        /// </summary>
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        /// <summary>
        /// Closes asynchronously through InvokeAsync. Errors from closing are reported through
        /// CloseCompleted rather than thrown here.
        /// </summary>
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }

        /// <summary>
        /// ClientBase calls this to obtain the object that carries contract calls. Returning the
        /// nested channel class routes the Begin and End methods below through ChannelBase's
        /// name-based invocation.
        /// </summary>
        protected override Velnevia_WebServiceSoap CreateChannel() {
            return new Velnevia_WebServiceSoapClientChannel(this);
        }
        
        private partial class Velnevia_WebServiceSoapClientChannel : ChannelBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
            
            /// <summary>
            /// Passing the owning client lets ChannelBase use that client's endpoint, binding and
            /// underlying channel.
            /// </summary>
            public Velnevia_WebServiceSoapClientChannel(System.ServiceModel.ClientBase<Velnevia_WebServiceSoap> client) : 
                    base(client) {
            }
            
            /// <summary>
            /// The channel methods share one shape. Arguments go into an object array in the
            /// contract's parameter order, and BeginInvoke finds the operation by the name string.
            /// The name must therefore match the contract operation and the array must match its
            /// parameter list, here four values.
            /// </summary>
            public System.IAsyncResult BeginObtenhaConfigUsuario(string IdApp, string user, string tokenAuth, bool logadoEmOutroAparelho, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IdApp;
                _args[1] = user;
                _args[2] = tokenAuth;
                _args[3] = logadoEmOutroAparelho;
                return base.BeginInvoke("ObtenhaConfigUsuario", _args, callback, asyncState);
            }
            
            /// <summary>
            /// End methods pass an empty array because these operations have no out or ref
            /// parameters. EndInvoke returns the deserialized reply as object, which is then cast
            /// to the declared return type.
            /// </summary>
            public CydaTro.Velnevia_WebService.UsuarioApp EndObtenhaConfigUsuario(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.UsuarioApp)(base.EndInvoke("ObtenhaConfigUsuario", _args, result)));
            }
            
            /// <summary>
            /// Two inputs, IDApp then CodigoUser, sent as the GetCategoriasDoEquipamento operation.
            /// The reply is cast to an EquipamentoCategoriaApp array.
            /// </summary>
            public System.IAsyncResult BeginGetCategoriasDoEquipamento(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                return base.BeginInvoke("GetCategoriasDoEquipamento", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.EquipamentoCategoriaApp[] EndGetCategoriasDoEquipamento(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.EquipamentoCategoriaApp[])(base.EndInvoke("GetCategoriasDoEquipamento", _args, result)));
            }
            
            /// <summary>
            /// Three values with UltimoID last. The reply is cast to an EquipamentoApp array.
            /// </summary>
            public System.IAsyncResult BeginGetListaDeEquipamentos(string IDApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = UltimoID;
                return base.BeginInvoke("GetListaDeEquipamentos", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.EquipamentoApp[] EndGetListaDeEquipamentos(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.EquipamentoApp[])(base.EndInvoke("GetListaDeEquipamentos", _args, result)));
            }
            
            /// <summary>
            /// Seven values. data travels as a string rather than a DateTime, so its text format is
            /// whatever the caller supplies.
            /// </summary>
            public System.IAsyncResult BeginSalveMovimentacaoDeEquipamento(string IDApp, long CodigoUserLogado, long codigoEquipamento, long codigoCliente, long codigoUsuarioMovimentacao, long codigoTarefa, string data, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[7];
                _args[0] = IDApp;
                _args[1] = CodigoUserLogado;
                _args[2] = codigoEquipamento;
                _args[3] = codigoCliente;
                _args[4] = codigoUsuarioMovimentacao;
                _args[5] = codigoTarefa;
                _args[6] = data;
                return base.BeginInvoke("SalveMovimentacaoDeEquipamento", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Void operation. EndInvoke is still needed to complete the call and to rethrow any
            /// fault the service returned, and its return value is discarded.
            /// </summary>
            public void EndSalveMovimentacaoDeEquipamento(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SalveMovimentacaoDeEquipamento", _args, result);
            }
            
            /// <summary>
            /// Four values in the order IDApp, CodigUser, CodigoOrcamento, Destinatarios.
            /// </summary>
            public System.IAsyncResult BeginEnvieOrcamentoPorEmail(string IDApp, long CodigUser, long CodigoOrcamento, string Destinatarios, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigUser;
                _args[2] = CodigoOrcamento;
                _args[3] = Destinatarios;
                return base.BeginInvoke("EnvieOrcamentoPorEmail", _args, callback, asyncState);
            }
            
            public void EndEnvieOrcamentoPorEmail(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("EnvieOrcamentoPorEmail", _args, result);
            }
            
            /// <summary>
            /// Twelve values, with both warranty dates sent as strings. Indexes 0 to 11 must follow
            /// the contract's parameter order exactly, because swapping two long codes would still
            /// serialize without any error.
            /// </summary>
            public System.IAsyncResult BeginSalveEquipamento(string IDApp, long CodigoUser, long CodigoEquipamento, string Nome, string IDentificador, string UrlFoto, long CodigoUserAss, long CodigoClienteAss, string Descricao, long CodigoCategoria, string dataInicioGarantia, string dataFimGarantia, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[12];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoEquipamento;
                _args[3] = Nome;
                _args[4] = IDentificador;
                _args[5] = UrlFoto;
                _args[6] = CodigoUserAss;
                _args[7] = CodigoClienteAss;
                _args[8] = Descricao;
                _args[9] = CodigoCategoria;
                _args[10] = dataInicioGarantia;
                _args[11] = dataFimGarantia;
                return base.BeginInvoke("SalveEquipamento", _args, callback, asyncState);
            }
            
            /// <summary>
            /// The reply is cast to RetornoSalvaEquipamentoApp.
            /// </summary>
            public CydaTro.Velnevia_WebService.RetornoSalvaEquipamentoApp EndSalveEquipamento(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.RetornoSalvaEquipamentoApp)(base.EndInvoke("SalveEquipamento", _args, result)));
            }
            
            /// <summary>
            /// Up takes one request object and returns one response object, so the whole payload is
            /// the single argument at index 0 instead of separate parameters.
            /// </summary>
            public System.IAsyncResult BeginUp(CydaTro.Velnevia_WebService.UpRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                return base.BeginInvoke("Up", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.UpResponse EndUp(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.UpResponse)(base.EndInvoke("Up", _args, result)));
            }
            
            /// <summary>
            /// Four values, with the int so sent last. The reply is cast to string.
            /// </summary>
            public System.IAsyncResult BeginRegSns(string IDApp, string Token, string LoginApp, int so, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = Token;
                _args[2] = LoginApp;
                _args[3] = so;
                return base.BeginInvoke("RegSns", _args, callback, asyncState);
            }

            public string EndRegSns(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((string)(base.EndInvoke("RegSns", _args, result)));
            }
            
            /// <summary>
            /// Four values in the order IDApp, AnexoPara, Extensao, CodigoAdmin. The reply is cast
            /// to PreSignedUrl.
            /// </summary>
            public System.IAsyncResult BeginGetPreSignedUrl(string IDApp, int AnexoPara, string Extensao, long CodigoAdmin, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = AnexoPara;
                _args[2] = Extensao;
                _args[3] = CodigoAdmin;
                return base.BeginInvoke("GetPreSignedUrl", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.PreSignedUrl EndGetPreSignedUrl(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.PreSignedUrl)(base.EndInvoke("GetPreSignedUrl", _args, result)));
            }
            
            /// <summary>
            /// Sends login and senha as the operation's two string parameters. Whether the
            /// transport encrypts them depends on the binding built in GetBindingForEndpoint.
            /// </summary>
            public System.IAsyncResult BeginGetauth(string login, string senha, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = login;
                _args[1] = senha;
                return base.BeginInvoke("Getauth", _args, callback, asyncState);
            }

            public string EndGetauth(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((string)(base.EndInvoke("Getauth", _args, result)));
            }

            /// <summary>
            /// Eleven values. Unlike the otherwise matching CadastreUserReload, this operation
            /// takes no IDApp, so each field sits one index lower than there.
            /// </summary>
            public System.IAsyncResult BeginGetAuthWithReload(long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[11];
                _args[0] = CodigoUser;
                _args[1] = CodigoAdmin;
                _args[2] = Login;
                _args[3] = Senha;
                _args[4] = Nome;
                _args[5] = Cargo;
                _args[6] = CheckInManual;
                _args[7] = CheckOutManual;
                _args[8] = LatitudePonto;
                _args[9] = LongitudePonto;
                _args[10] = EnderecoPonto;
                return base.BeginInvoke("GetAuthWithReload", _args, callback, asyncState);
            }

            public string EndGetAuthWithReload(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((string)(base.EndInvoke("GetAuthWithReload", _args, result)));
            }
            
            /// <summary>
            /// Three values, with the contract type Entidade passed as is at index 1. The reply is
            /// unboxed to bool.
            /// </summary>
            public System.IAsyncResult BeginEntidadeExiste(string IDApp, CydaTro.Velnevia_WebService.Entidade Entidade, long Chave, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = Entidade;
                _args[2] = Chave;
                return base.BeginInvoke("EntidadeExiste", _args, callback, asyncState);
            }
            
            public bool EndEntidadeExiste(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((bool)(base.EndInvoke("EntidadeExiste", _args, result)));
            }
            
            /// <summary>
            /// Twelve values: IDApp first, then the same eleven fields in the same order that
            /// GetAuthWithReload sends.
            /// </summary>
            public System.IAsyncResult BeginCadastreUserReload(string IDApp, long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[12];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoAdmin;
                _args[3] = Login;
                _args[4] = Senha;
                _args[5] = Nome;
                _args[6] = Cargo;
                _args[7] = CheckInManual;
                _args[8] = CheckOutManual;
                _args[9] = LatitudePonto;
                _args[10] = LongitudePonto;
                _args[11] = EnderecoPonto;
                return base.BeginInvoke("CadastreUserReload", _args, callback, asyncState);
            }
            
            public void EndCadastreUserReload(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CadastreUserReload", _args, result);
            }
            
            /// <summary>
            /// Two values. The reply is cast to a MotivoPausaTarefaApp array.
            /// </summary>
            public System.IAsyncResult BeginGetMotivosPausa(string IDApp, long CodigoSolicitante, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoSolicitante;
                return base.BeginInvoke("GetMotivosPausa", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.MotivoPausaTarefaApp[] EndGetMotivosPausa(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.MotivoPausaTarefaApp[])(base.EndInvoke("GetMotivosPausa", _args, result)));
            }
            
            /// <summary>
            /// Eight values, with DataInicio and DataFim sent as strings. The reply is unboxed to
            /// long.
            /// </summary>
            public System.IAsyncResult BeginPauseContinueTarefa(string IDApp, long CodigoUser, long CodigoPausa, long CodigoTarefa, long CodigoMotivo, string DataInicio, string DataFim, string Justificativa, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[8];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoPausa;
                _args[3] = CodigoTarefa;
                _args[4] = CodigoMotivo;
                _args[5] = DataInicio;
                _args[6] = DataFim;
                _args[7] = Justificativa;
                return base.BeginInvoke("PauseContinueTarefa", _args, callback, asyncState);
            }
            
            public long EndPauseContinueTarefa(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((long)(base.EndInvoke("PauseContinueTarefa", _args, result)));
            }
            
            /// <summary>
            /// Five values, with the bool ApenasTarefa last.
            /// </summary>
            public System.IAsyncResult BeginGereRollBackMovimentacaoCancelamento(string IdApp, long CodigoUser, long CodigoEquipamento, long CodigoTarefa, bool ApenasTarefa, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[5];
                _args[0] = IdApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoEquipamento;
                _args[3] = CodigoTarefa;
                _args[4] = ApenasTarefa;
                return base.BeginInvoke("GereRollBackMovimentacaoCancelamento", _args, callback, asyncState);
            }
            
            public void EndGereRollBackMovimentacaoCancelamento(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("GereRollBackMovimentacaoCancelamento", _args, result);
            }
            
            /// <summary>
            /// Filtro is a single string sent third. The reply is a ResumoTarefaAppGestor array.
            /// </summary>
            public System.IAsyncResult BeginGetResumoTarefasAppGestor(string IdApp, long CodigoUser, string Filtro, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IdApp;
                _args[1] = CodigoUser;
                _args[2] = Filtro;
                return base.BeginInvoke("GetResumoTarefasAppGestor", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.ResumoTarefaAppGestor[] EndGetResumoTarefasAppGestor(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.ResumoTarefaAppGestor[])(base.EndInvoke("GetResumoTarefasAppGestor", _args, result)));
            }
            
            /// <summary>
            /// Same three inputs as GetResumoTarefasAppGestor, but the reply is a TarefaApp array.
            /// </summary>
            public System.IAsyncResult BeginGetTarefasAppGestor(string IdApp, long CodigoUser, string Filtro, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IdApp;
                _args[1] = CodigoUser;
                _args[2] = Filtro;
                return base.BeginInvoke("GetTarefasAppGestor", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.TarefaApp[] EndGetTarefasAppGestor(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.TarefaApp[])(base.EndInvoke("GetTarefasAppGestor", _args, result)));
            }
            
            /// <summary>
            /// Two values. The reply is unboxed to int.
            /// </summary>
            public System.IAsyncResult BeginGetTipoUser(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                return base.BeginInvoke("GetTipoUser", _args, callback, asyncState);
            }
            
            public int EndGetTipoUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((int)(base.EndInvoke("GetTipoUser", _args, result)));
            }
            
            /// <summary>
            /// Five values, with OutrasAgendas at index 3 and UserToken last.
            /// </summary>
            public System.IAsyncResult BeginGetTarefasAppGestorPaginacao(string IDApp, long CodigoUser, string Filtro, bool OutrasAgendas, string UserToken, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[5];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = Filtro;
                _args[3] = OutrasAgendas;
                _args[4] = UserToken;
                return base.BeginInvoke("GetTarefasAppGestorPaginacao", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.TarefaApp[] EndGetTarefasAppGestorPaginacao(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.TarefaApp[])(base.EndInvoke("GetTarefasAppGestorPaginacao", _args, result)));
            }
            
            public System.IAsyncResult BeginGetResumoGpsGestor(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                return base.BeginInvoke("GetResumoGpsGestor", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.ResumoGpsAppGestor[] EndGetResumoGpsGestor(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.ResumoGpsAppGestor[])(base.EndInvoke("GetResumoGpsGestor", _args, result)));
            }
            
            /// <summary>
            /// UltimoID is sent third, as in GetListaDeEquipamentos.
            /// </summary>
            public System.IAsyncResult BeginGetChecklistsLote(string IdApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IdApp;
                _args[1] = CodigoUser;
                _args[2] = UltimoID;
                return base.BeginInvoke("GetChecklistsLote", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.CheckListApp[] EndGetChecklistsLote(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.CheckListApp[])(base.EndInvoke("GetChecklistsLote", _args, result)));
            }
            
            /// <summary>
            /// An array reply is cast back even though a single CodigoChk is sent.
            /// </summary>
            public System.IAsyncResult BeginGetChecklist(string IdApp, long CodigoUser, long CodigoChk, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IdApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoChk;
                return base.BeginInvoke("GetChecklist", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.CheckListApp[] EndGetChecklist(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.CheckListApp[])(base.EndInvoke("GetChecklist", _args, result)));
            }
            
            public System.IAsyncResult BeginGetItensPerguntaQuestionario(string IdApp, long CodigoUser, long CodigoPergunta, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IdApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoPergunta;
                return base.BeginInvoke("GetItensPerguntaQuestionario", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.ItemRespostaApp[] EndGetItensPerguntaQuestionario(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.ItemRespostaApp[])(base.EndInvoke("GetItensPerguntaQuestionario", _args, result)));
            }
            
            /// <summary>
            /// The reply is a RespostaApp array rather than CheckListApp.
            /// </summary>
            public System.IAsyncResult BeginGetChecklistByTarefa(string IdApp, long CodigoUser, long CodigoTarefa, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IdApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoTarefa;
                return base.BeginInvoke("GetChecklistByTarefa", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.RespostaApp[] EndGetChecklistByTarefa(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.RespostaApp[])(base.EndInvoke("GetChecklistByTarefa", _args, result)));
            }
            
            /// <summary>
            /// Void operation, completed by EndExcluaTarefaAppGestor.
            /// </summary>
            public System.IAsyncResult BeginExcluaTarefaAppGestor(string IdApp, long CodigoUser, long CodigoTarefa, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IdApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoTarefa;
                return base.BeginInvoke("ExcluaTarefaAppGestor", _args, callback, asyncState);
            }
            
            public void EndExcluaTarefaAppGestor(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("ExcluaTarefaAppGestor", _args, result);
            }
            
            public System.IAsyncResult BeginGetEquipesDoUsuario(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                return base.BeginInvoke("GetEquipesDoUsuario", _args, callback, asyncState);
            }

            public CydaTro.Velnevia_WebService.EquipeApp[] EndGetEquipesDoUsuario(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.EquipeApp[])(base.EndInvoke("GetEquipesDoUsuario", _args, result)));
            }

            /// <summary>
            /// Three values, with UserToken last. The reply is a ServicoOrcamentoApp array.
            /// </summary>
            public System.IAsyncResult BeginObtenhaServicoOrcamentoApp(string IDApp, long CodigoUser, string UserToken, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = UserToken;
                return base.BeginInvoke("ObtenhaServicoOrcamentoApp", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.ServicoOrcamentoApp[] EndObtenhaServicoOrcamentoApp(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.ServicoOrcamentoApp[])(base.EndInvoke("ObtenhaServicoOrcamentoApp", _args, result)));
            }
            
            /// <summary>
            /// Three string values. The reply is a TokenApp, the same type ObtenhaAdesaoId returns.
            /// </summary>
            public System.IAsyncResult BeginObtenhaNovoTokenAutenticacao(string IDApp, string login, string senha, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = login;
                _args[2] = senha;
                return base.BeginInvoke("ObtenhaNovoTokenAutenticacao", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.TokenApp EndObtenhaNovoTokenAutenticacao(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.TokenApp)(base.EndInvoke("ObtenhaNovoTokenAutenticacao", _args, result)));
            }
            
            /// <summary>
            /// Two values. The reply is cast to TokenApp.
            /// </summary>
            public System.IAsyncResult BeginObtenhaAdesaoId(string IDApp, long codigoAdmin, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = codigoAdmin;
                return base.BeginInvoke("ObtenhaAdesaoId", _args, callback, asyncState);
            }

            public CydaTro.Velnevia_WebService.TokenApp EndObtenhaAdesaoId(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.TokenApp)(base.EndInvoke("ObtenhaAdesaoId", _args, result)));
            }
            
            /// <summary>
            /// The operation has no parameters, so an empty array is sent.
            /// </summary>
            public System.IAsyncResult BeginObtenhaVersao(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                return base.BeginInvoke("ObtenhaVersao", _args, callback, asyncState);
            }
            
            public string EndObtenhaVersao(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((string)(base.EndInvoke("ObtenhaVersao", _args, result)));
            }

            /// <summary>
            /// Seventeen values. The arrays of products, services and additional costs sit at
            /// indexes 12 to 14, followed by desconto as a decimal and tipoDesconto as an int. The
            /// reply is a string array.
            /// </summary>
            public System.IAsyncResult BeginSalveTarefaGestor(string IDApp, long CodigoUserPara, string Data, int Prioridade, long CodigoColaborador, long CodigoCliente, string Equipamentos, long CodigoTipoTarefa, string TempoDuracao, long Questionario, string Descricao, string UtcCriacao, CydaTro.Velnevia_WebService.TarefaProdutosApp[] listaProdutos, CydaTro.Velnevia_WebService.TarefaServicosApp[] listaServicos, CydaTro.Velnevia_WebService.TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[17];
                _args[0] = IDApp;
                _args[1] = CodigoUserPara;
                _args[2] = Data;
                _args[3] = Prioridade;
                _args[4] = CodigoColaborador;
                _args[5] = CodigoCliente;
                _args[6] = Equipamentos;
                _args[7] = CodigoTipoTarefa;
                _args[8] = TempoDuracao;
                _args[9] = Questionario;
                _args[10] = Descricao;
                _args[11] = UtcCriacao;
                _args[12] = listaProdutos;
                _args[13] = listaServicos;
                _args[14] = listaCustosAdicionais;
                _args[15] = desconto;
                _args[16] = tipoDesconto;
                return base.BeginInvoke("SalveTarefaGestor", _args, callback, asyncState);
            }
            
            public string[] EndSalveTarefaGestor(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((string[])(base.EndInvoke("SalveTarefaGestor", _args, result)));
            }
            
            /// <summary>
            /// Sixteen values. Compared with SalveTarefaGestor this operation adds possuiCustos at
            /// index 14 and categoriaFinanceira at index 15. categoriaFinanceira is a Guid, a value
            /// type that cannot be null.
            /// </summary>
            public System.IAsyncResult BeginEditeTarefaAppGestor(string IdApp, long CodigoUserLogado, long CodigoNovoUser, long CodigoTarefa, string Data, int Prioridade, long NovoTipoTarefa, long NovoQuestionario, string NovaDescricao, CydaTro.Velnevia_WebService.TarefaProdutosApp[] listaProdutos, CydaTro.Velnevia_WebService.TarefaServicosApp[] listaServicos, CydaTro.Velnevia_WebService.TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, bool possuiCustos, System.Guid categoriaFinanceira, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[16];
                _args[0] = IdApp;
                _args[1] = CodigoUserLogado;
                _args[2] = CodigoNovoUser;
                _args[3] = CodigoTarefa;
                _args[4] = Data;
                _args[5] = Prioridade;
                _args[6] = NovoTipoTarefa;
                _args[7] = NovoQuestionario;
                _args[8] = NovaDescricao;
                _args[9] = listaProdutos;
                _args[10] = listaServicos;
                _args[11] = listaCustosAdicionais;
                _args[12] = desconto;
                _args[13] = tipoDesconto;
                _args[14] = possuiCustos;
                _args[15] = categoriaFinanceira;
                return base.BeginInvoke("EditeTarefaAppGestor", _args, callback, asyncState);
            }
            
            public string[] EndEditeTarefaAppGestor(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((string[])(base.EndInvoke("EditeTarefaAppGestor", _args, result)));
            }
            
            /// <summary>
            /// The FaturaApp travels as one object at index 1, with UserToken last. The reply is
            /// cast to RetornoSalvaFatura.
            /// </summary>
            public System.IAsyncResult BeginSalveEditeFatura(string IDApp, CydaTro.Velnevia_WebService.FaturaApp fatura, string UserToken, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = fatura;
                _args[2] = UserToken;
                return base.BeginInvoke("SalveEditeFatura", _args, callback, asyncState);
            }
            
            public CydaTro.Velnevia_WebService.RetornoSalvaFatura EndSalveEditeFatura(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CydaTro.Velnevia_WebService.RetornoSalvaFatura)(base.EndInvoke("SalveEditeFatura", _args, result)));
            }
        }
        
        /// <summary>
        /// Builds the binding for the only recognised configuration; any other value throws
        /// InvalidOperationException with its name. endereco is optional and is used only to choose
        /// the security mode.
        /// </summary>
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration, System.Uri endereco = null) {
            if ((endpointConfiguration == EndpointConfiguration.Velnevia_WebServiceSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                // Both limits get the same maximum because, in buffered transfer mode,
                // BasicHttpBinding requires MaxBufferSize to equal MaxReceivedMessageSize.
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = 2147483647;
                // Transport security is switched on only for an https address. For example, an
                // address with scheme https yields BasicHttpSecurityMode.Transport, while a null
                // or http address leaves the binding's default mode.
                if (endereco != null && endereco.Scheme == System.Uri.UriSchemeHttps) {
                    result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                }
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        /// <summary>
        /// Maps the configuration to its fixed endpoint address. Any other value throws the same
        /// InvalidOperationException as the binding helper.
        /// </summary>
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.Velnevia_WebServiceSoap)) {
                return new System.ServiceModel.EndpointAddress("http://192.168.0.16:52290/Velnevia_WebService.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        /// <summary>
        /// Default binding for the single configuration. It is built without an address, so the
        /// https branch in GetBindingForEndpoint is not taken here.
        /// </summary>
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return Velnevia_WebServiceSoapClient.GetBindingForEndpoint(EndpointConfiguration.Velnevia_WebServiceSoap);
        }
        
        /// <summary>
        /// Default address for the same configuration, to be paired with GetDefaultBinding.
        /// </summary>
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return Velnevia_WebServiceSoapClient.GetEndpointAddress(EndpointConfiguration.Velnevia_WebServiceSoap);
        }
    }
}
