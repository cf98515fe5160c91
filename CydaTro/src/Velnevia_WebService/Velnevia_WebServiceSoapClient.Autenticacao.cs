/*
 * Turns several SOAP operations of the Velnevia_WebServiceSoap contract into event-based
 * asynchronous calls built on WCF's ClientBase. Each XxxAsync method packs its arguments into an
 * object array and hands ClientBase.InvokeAsync three delegates, which it keeps in fields of the
 * client after first use. InvokeAsync starts the call through OnBeginXxx, which unpacks the array
 * by position and calls the explicit interface BeginXxx that forwards to the channel. When the
 * reply arrives, OnEndXxx calls EndXxx and wraps any result in an object array, and OnXxxCompleted
 * then raises the XxxCompleted event with error, cancel flag, user state and results. The position
 * of each argument in the packed array must match the index OnBeginXxx reads it from.
 */
namespace CydaTro.Velnevia_WebService {
    using System.CodeDom.Compiler;
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {

        /// <summary>
        /// Completion callback that InvokeAsync posts for EnvieOrcamentoPorEmail. It passes on only
        /// error, cancel flag and user state, with no result values, and when no handler is
        /// attached the outcome, any error included, is dropped.
        /// </summary>
        private void OnEnvieOrcamentoPorEmailCompleted(object state) {
            if ((this.EnvieOrcamentoPorEmailCompleted != null)) {
                // The cast relies on state coming from InvokeAsync, which hands its completed-args
                // object to the SendOrPostCallback registered in EnvieOrcamentoPorEmailAsync.
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EnvieOrcamentoPorEmailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void EnvieOrcamentoPorEmailAsync(string IDApp, long CodigUser, long CodigoOrcamento, string Destinatarios) {
            // Convenience overload that passes a null userState, so handlers see null in UserState
            // and cannot tell overlapping calls apart by it.
            this.EnvieOrcamentoPorEmailAsync(IDApp, CodigUser, CodigoOrcamento, Destinatarios, null);
        }

        /// <remarks/>
        public void EnvieOrcamentoPorEmailAsync(string IDApp, long CodigUser, long CodigoOrcamento, string Destinatarios, object userState) {
            // The three delegates are created on the first call and kept in fields, so later calls
            // reuse the same instances instead of allocating new ones.
            if ((this.onBeginEnvieOrcamentoPorEmailDelegate == null)) {
                this.onBeginEnvieOrcamentoPorEmailDelegate = new BeginOperationDelegate(this.OnBeginEnvieOrcamentoPorEmail);
            }
            if ((this.onEndEnvieOrcamentoPorEmailDelegate == null)) {
                this.onEndEnvieOrcamentoPorEmailDelegate = new EndOperationDelegate(this.OnEndEnvieOrcamentoPorEmail);
            }
            if ((this.onEnvieOrcamentoPorEmailCompletedDelegate == null)) {
                this.onEnvieOrcamentoPorEmailCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnvieOrcamentoPorEmailCompleted);
            }
            // The begin delegate receives this array as inValues, so the order of the values here
            // is the order it must read them in. InvokeAsync calls the begin delegate to start the
            // request and the end delegate when it finishes. It then posts the completed callback
            // through the synchronization context captured when this call was made.
            base.InvokeAsync(this.onBeginEnvieOrcamentoPorEmailDelegate, new object[] {
                        IDApp,
                        CodigUser,
                        CodigoOrcamento,
                        Destinatarios}, this.onEndEnvieOrcamentoPorEmailDelegate, this.onEnvieOrcamentoPorEmailCompletedDelegate, userState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginSalveEquipamento(string IDApp, long CodigoUser, long CodigoEquipamento, string Nome, string IDentificador, string UrlFoto, long CodigoUserAss, long CodigoClienteAss, string Descricao, long CodigoCategoria, string dataInicioGarantia, string dataFimGarantia, System.AsyncCallback callback, object asyncState) {
            // Explicit interface member that forwards straight to the channel's
            // BeginSalveEquipamento with all twelve values, the callback and the state, adding
            // nothing of its own.
            return base.Channel.BeginSalveEquipamento(IDApp, CodigoUser, CodigoEquipamento, Nome, IDentificador, UrlFoto, CodigoUserAss, CodigoClienteAss, Descricao, CodigoCategoria, dataInicioGarantia, dataFimGarantia, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.RetornoSalvaEquipamentoApp CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndSalveEquipamento(System.IAsyncResult result) {
            // Completes the call started above. It must receive the IAsyncResult that
            // BeginSalveEquipamento returned, and a fault from the service surfaces here as an
            // exception.
            return base.Channel.EndSalveEquipamento(result);
        }

        /// <summary>
        /// Begin delegate for SalveEquipamentoAsync, which unpacks the twelve boxed arguments by
        /// index and starts the call. Each index must match the position used when the array was
        /// built. For example, dataFimGarantia is the twelfth value packed, so it is read from
        /// index 11.
        /// </summary>
        private System.IAsyncResult OnBeginSalveEquipamento(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            // Unboxing needs the exact boxed type. The array holds a boxed long because the
            // parameter is long, so reading this slot as int would throw InvalidCastException.
            long CodigoUser = ((long)(inValues[1]));
            long CodigoEquipamento = ((long)(inValues[2]));
            string Nome = ((string)(inValues[3]));
            string IDentificador = ((string)(inValues[4]));
            string UrlFoto = ((string)(inValues[5]));
            long CodigoUserAss = ((long)(inValues[6]));
            long CodigoClienteAss = ((long)(inValues[7]));
            string Descricao = ((string)(inValues[8]));
            long CodigoCategoria = ((long)(inValues[9]));
            string dataInicioGarantia = ((string)(inValues[10]));
            string dataFimGarantia = ((string)(inValues[11]));
            // The cast to the interface is required because BeginSalveEquipamento is implemented
            // explicitly and cannot be called on this directly.
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveEquipamento(IDApp, CodigoUser, CodigoEquipamento, Nome, IDentificador, UrlFoto, CodigoUserAss, CodigoClienteAss, Descricao, CodigoCategoria, dataInicioGarantia, dataFimGarantia, callback, asyncState);
        }

        /// <summary>
        /// End delegate that finishes the call and wraps the single RetornoSalvaEquipamentoApp in a
        /// one-element array, which InvokeAsync hands on as Results.
        /// </summary>
        private object[] OnEndSalveEquipamento(System.IAsyncResult result) {
            // An exception thrown here, such as a service fault, is caught by InvokeAsync and
            // reported through the Error property of the completed args instead of reaching the
            // caller.
            CydaTro.Velnevia_WebService.RetornoSalvaEquipamentoApp retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveEquipamento(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Completed callback for SalveEquipamento. It rewraps InvokeAsync's args, including the
        /// results array, into SalveEquipamentoCompletedEventArgs and raises the event, and does
        /// nothing when no handler is attached.
        /// </summary>
        private void OnSalveEquipamentoCompleted(object state) {
            if ((this.SalveEquipamentoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveEquipamentoCompleted(this, new SalveEquipamentoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void SalveEquipamentoAsync(string IDApp, long CodigoUser, long CodigoEquipamento, string Nome, string IDentificador, string UrlFoto, long CodigoUserAss, long CodigoClienteAss, string Descricao, long CodigoCategoria, string dataInicioGarantia, string dataFimGarantia) {
            // Passes a null userState to the full overload.
            this.SalveEquipamentoAsync(IDApp, CodigoUser, CodigoEquipamento, Nome, IDentificador, UrlFoto, CodigoUserAss, CodigoClienteAss, Descricao, CodigoCategoria, dataInicioGarantia, dataFimGarantia, null);
        }

        /// <remarks/>
        public void SalveEquipamentoAsync(string IDApp, long CodigoUser, long CodigoEquipamento, string Nome, string IDentificador, string UrlFoto, long CodigoUserAss, long CodigoClienteAss, string Descricao, long CodigoCategoria, string dataInicioGarantia, string dataFimGarantia, object userState) {
            // Lazy one-time creation of the cached begin, end and completed delegates.
            if ((this.onBeginSalveEquipamentoDelegate == null)) {
                this.onBeginSalveEquipamentoDelegate = new BeginOperationDelegate(this.OnBeginSalveEquipamento);
            }
            if ((this.onEndSalveEquipamentoDelegate == null)) {
                this.onEndSalveEquipamentoDelegate = new EndOperationDelegate(this.OnEndSalveEquipamento);
            }
            if ((this.onSalveEquipamentoCompletedDelegate == null)) {
                this.onSalveEquipamentoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveEquipamentoCompleted);
            }
            // The twelve values go in the same order OnBeginSalveEquipamento reads them back,
            // index 0 to 11. Reordering one here without changing the reads there would put a
            // value in the wrong slot or fail at unboxing.
            base.InvokeAsync(this.onBeginSalveEquipamentoDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoEquipamento,
                        Nome,
                        IDentificador,
                        UrlFoto,
                        CodigoUserAss,
                        CodigoClienteAss,
                        Descricao,
                        CodigoCategoria,
                        dataInicioGarantia,
                        dataFimGarantia}, this.onEndSalveEquipamentoDelegate, this.onSalveEquipamentoCompletedDelegate, userState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginUp(CydaTro.Velnevia_WebService.UpRequest request, System.AsyncCallback callback, object asyncState) {
            // Takes the request wrapped as an UpRequest message object rather than as separate
            // values, and forwards it unchanged to the channel.
            return base.Channel.BeginUp(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult BeginUp(string IDApp, byte[] data, int para, string ext, System.AsyncCallback callback, object asyncState) {
            // Private overload (no access modifier) taking the flat arguments. It builds the
            // UpRequest from the four values and passes it to the explicit interface version,
            // which accepts only the wrapped form.
            CydaTro.Velnevia_WebService.UpRequest inValue = new CydaTro.Velnevia_WebService.UpRequest();
            inValue.IDApp = IDApp;
            inValue.data = data;
            inValue.para = para;
            inValue.ext = ext;
            // The interface cast is needed because the UpRequest overload is implemented
            // explicitly and is not reachable through this.
            return ((Velnevia_WebServiceSoap)(this)).BeginUp(inValue, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.UpResponse CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndUp(System.IAsyncResult result) {
            // Returns the whole UpResponse wrapper from the channel.
            return base.Channel.EndUp(result);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string EndUp(System.IAsyncResult result) {
            // Private counterpart for callers that want only the string. It ends the call through
            // the interface and unwraps UpResult from the response.
            CydaTro.Velnevia_WebService.UpResponse retVal = ((Velnevia_WebServiceSoap)(this)).EndUp(result);
            return retVal.UpResult;
        }

        /// <summary>
        /// Begin delegate for UpAsync, which unpacks IDApp, data, para and ext from indices 0 to 3.
        /// It calls the private flat-argument BeginUp, which builds the UpRequest. para is read as
        /// int, matching the int boxed by UpAsync.
        /// </summary>
        private System.IAsyncResult OnBeginUp(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            byte[] data = ((byte[])(inValues[1]));
            int para = ((int)(inValues[2]));
            string ext = ((string)(inValues[3]));
            return this.BeginUp(IDApp, data, para, ext, callback, asyncState);
        }

        /// <summary>
        /// End delegate that goes through the private EndUp, so Results holds the UpResult string
        /// rather than the UpResponse object.
        /// </summary>
        private object[] OnEndUp(System.IAsyncResult result) {
            string retVal = this.EndUp(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises UpCompleted with the one-element results array from OnEndUp, or does nothing if
        /// no handler is attached.
        /// </summary>
        private void OnUpCompleted(object state) {
            if ((this.UpCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.UpCompleted(this, new UpCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void UpAsync(string IDApp, byte[] data, int para, string ext) {
            // Forwards with a null userState.
            this.UpAsync(IDApp, data, para, ext, null);
        }

        /// <remarks/>
        public void UpAsync(string IDApp, byte[] data, int para, string ext, object userState) {
            // Caches the begin, end and completed delegates on first use.
            if ((this.onBeginUpDelegate == null)) {
                this.onBeginUpDelegate = new BeginOperationDelegate(this.OnBeginUp);
            }
            if ((this.onEndUpDelegate == null)) {
                this.onEndUpDelegate = new EndOperationDelegate(this.OnEndUp);
            }
            if ((this.onUpCompletedDelegate == null)) {
                this.onUpCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpCompleted);
            }
            // The order here must stay IDApp, data, para, ext to match the indices read in
            // OnBeginUp.
            base.InvokeAsync(this.onBeginUpDelegate, new object[] {
                        IDApp,
                        data,
                        para,
                        ext}, this.onEndUpDelegate, this.onUpCompletedDelegate, userState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginRegSns(string IDApp, string Token, string LoginApp, int so, System.AsyncCallback callback, object asyncState) {
            // Forwards the registration values, including so as an int, to the channel without
            // changes.
            return base.Channel.BeginRegSns(IDApp, Token, LoginApp, so, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndRegSns(System.IAsyncResult result) {
            // Finishes the call and returns the service's string reply as is.
            return base.Channel.EndRegSns(result);
        }

        /// <summary>
        /// Begin delegate for RegSnsAsync. Indices 0 to 2 are strings and index 3 is the int so;
        /// unboxing index 3 as any type other than int would throw.
        /// </summary>
        private System.IAsyncResult OnBeginRegSns(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            string Token = ((string)(inValues[1]));
            string LoginApp = ((string)(inValues[2]));
            int so = ((int)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginRegSns(IDApp, Token, LoginApp, so, callback, asyncState);
        }

        /// <summary>
        /// Wraps the string reply in a one-element array for InvokeAsync to pass on as Results.
        /// </summary>
        private object[] OnEndRegSns(System.IAsyncResult result) {
            string retVal = ((Velnevia_WebServiceSoap)(this)).EndRegSns(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises RegSnsCompleted with results, error, cancel flag and user state when a handler is
        /// attached.
        /// </summary>
        private void OnRegSnsCompleted(object state) {
            if ((this.RegSnsCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RegSnsCompleted(this, new RegSnsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void RegSnsAsync(string IDApp, string Token, string LoginApp, int so) {
            // Overload that passes a null userState.
            this.RegSnsAsync(IDApp, Token, LoginApp, so, null);
        }

        /// <remarks/>
        public void RegSnsAsync(string IDApp, string Token, string LoginApp, int so, object userState) {
            // Creates each cached delegate once, on the first call.
            if ((this.onBeginRegSnsDelegate == null)) {
                this.onBeginRegSnsDelegate = new BeginOperationDelegate(this.OnBeginRegSns);
            }
            if ((this.onEndRegSnsDelegate == null)) {
                this.onEndRegSnsDelegate = new EndOperationDelegate(this.OnEndRegSns);
            }
            if ((this.onRegSnsCompletedDelegate == null)) {
                this.onRegSnsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegSnsCompleted);
            }
            // Packs the four values in the order OnBeginRegSns unpacks them.
            base.InvokeAsync(this.onBeginRegSnsDelegate, new object[] {
                        IDApp,
                        Token,
                        LoginApp,
                        so}, this.onEndRegSnsDelegate, this.onRegSnsCompletedDelegate, userState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetPreSignedUrl(string IDApp, int AnexoPara, string Extensao, long CodigoAdmin, System.AsyncCallback callback, object asyncState) {
            // Forwards the request for a pre-signed URL to the channel, with AnexoPara as int and
            // CodigoAdmin as long.
            return base.Channel.BeginGetPreSignedUrl(IDApp, AnexoPara, Extensao, CodigoAdmin, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.PreSignedUrl CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetPreSignedUrl(System.IAsyncResult result) {
            // Returns the PreSignedUrl object produced by the channel.
            return base.Channel.EndGetPreSignedUrl(result);
        }

        /// <summary>
        /// Begin delegate that unboxes index 1 as int and index 3 as long, matching the parameter
        /// types of GetPreSignedUrlAsync that boxed them. Swapping those two positions in the
        /// packed array would make both unboxings fail.
        /// </summary>
        private System.IAsyncResult OnBeginGetPreSignedUrl(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            int AnexoPara = ((int)(inValues[1]));
            string Extensao = ((string)(inValues[2]));
            long CodigoAdmin = ((long)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginGetPreSignedUrl(IDApp, AnexoPara, Extensao, CodigoAdmin, callback, asyncState);
        }

        /// <summary>
        /// Puts the PreSignedUrl at index 0 of the results array.
        /// </summary>
        private object[] OnEndGetPreSignedUrl(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.PreSignedUrl retVal = ((Velnevia_WebServiceSoap)(this)).EndGetPreSignedUrl(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises GetPreSignedUrlCompleted with InvokeAsync's outcome, or drops it when no handler
        /// is attached.
        /// </summary>
        private void OnGetPreSignedUrlCompleted(object state) {
            if ((this.GetPreSignedUrlCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPreSignedUrlCompleted(this, new GetPreSignedUrlCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetPreSignedUrlAsync(string IDApp, int AnexoPara, string Extensao, long CodigoAdmin) {
            // Passes null as userState.
            this.GetPreSignedUrlAsync(IDApp, AnexoPara, Extensao, CodigoAdmin, null);
        }

        /// <remarks/>
        public void GetPreSignedUrlAsync(string IDApp, int AnexoPara, string Extensao, long CodigoAdmin, object userState) {
            // Lazily creates the three delegates, which later calls reuse.
            if ((this.onBeginGetPreSignedUrlDelegate == null)) {
                this.onBeginGetPreSignedUrlDelegate = new BeginOperationDelegate(this.OnBeginGetPreSignedUrl);
            }
            if ((this.onEndGetPreSignedUrlDelegate == null)) {
                this.onEndGetPreSignedUrlDelegate = new EndOperationDelegate(this.OnEndGetPreSignedUrl);
            }
            if ((this.onGetPreSignedUrlCompletedDelegate == null)) {
                this.onGetPreSignedUrlCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPreSignedUrlCompleted);
            }
            // The order of the values fixes the indices used in OnBeginGetPreSignedUrl.
            base.InvokeAsync(this.onBeginGetPreSignedUrlDelegate, new object[] {
                        IDApp,
                        AnexoPara,
                        Extensao,
                        CodigoAdmin}, this.onEndGetPreSignedUrlDelegate, this.onGetPreSignedUrlCompletedDelegate, userState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetauth(string login, string senha, System.AsyncCallback callback, object asyncState) {
            // Passes login and senha to the channel unchanged.
            return base.Channel.BeginGetauth(login, senha, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetauth(System.IAsyncResult result) {
            // Returns the service's string reply as is; faults surface here as exceptions.
            return base.Channel.EndGetauth(result);
        }

        /// <summary>
        /// Begin delegate that reads login from index 0 and senha from index 1, in the order
        /// GetauthAsync packed them.
        /// </summary>
        private System.IAsyncResult OnBeginGetauth(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string login = ((string)(inValues[0]));
            string senha = ((string)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginGetauth(login, senha, callback, asyncState);
        }

        /// <summary>
        /// Wraps the string reply as the single entry of Results.
        /// </summary>
        private object[] OnEndGetauth(System.IAsyncResult result) {
            string retVal = ((Velnevia_WebServiceSoap)(this)).EndGetauth(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises GetauthCompleted. The string reply reaches the event args through the results
        /// array, and nothing is raised when no handler is attached.
        /// </summary>
        private void OnGetauthCompleted(object state) {
            if ((this.GetauthCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetauthCompleted(this, new GetauthCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetauthAsync(string login, string senha) {
            // Overload that passes a null userState.
            this.GetauthAsync(login, senha, null);
        }

        /// <remarks/>
        public void GetauthAsync(string login, string senha, object userState) {
            // The delegates are built once and kept for later calls.
            if ((this.onBeginGetauthDelegate == null)) {
                this.onBeginGetauthDelegate = new BeginOperationDelegate(this.OnBeginGetauth);
            }
            if ((this.onEndGetauthDelegate == null)) {
                this.onEndGetauthDelegate = new EndOperationDelegate(this.OnEndGetauth);
            }
            if ((this.onGetauthCompletedDelegate == null)) {
                this.onGetauthCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetauthCompleted);
            }
            // Only two values are packed, matching the two reads in OnBeginGetauth.
            base.InvokeAsync(this.onBeginGetauthDelegate, new object[] {
                        login,
                        senha}, this.onEndGetauthDelegate, this.onGetauthCompletedDelegate, userState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetAuthWithReload(long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto, System.AsyncCallback callback, object asyncState) {
            // Forwards eleven values, starting with the two long codes, to the channel.
            return base.Channel.BeginGetAuthWithReload(CodigoUser, CodigoAdmin, Login, Senha, Nome, Cargo, CheckInManual, CheckOutManual, LatitudePonto, LongitudePonto, EnderecoPonto, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetAuthWithReload(System.IAsyncResult result) {
            // Returns the string reply unchanged.
            return base.Channel.EndGetAuthWithReload(result);
        }

        /// <summary>
        /// Begin delegate that unpacks eleven values, indices 0 to 10, with no IDApp among them.
        /// CadastreUserReload's list starts with IDApp, so its values sit one index higher. For
        /// example, LatitudePonto is index 8 here but index 9 there.
        /// </summary>
        private System.IAsyncResult OnBeginGetAuthWithReload(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long CodigoUser = ((long)(inValues[0]));
            long CodigoAdmin = ((long)(inValues[1]));
            string Login = ((string)(inValues[2]));
            string Senha = ((string)(inValues[3]));
            string Nome = ((string)(inValues[4]));
            string Cargo = ((string)(inValues[5]));
            // The booleans and doubles were boxed from bool and double parameters, so they unbox
            // with these exact types; a float or int in those slots would throw
            // InvalidCastException.
            bool CheckInManual = ((bool)(inValues[6]));
            bool CheckOutManual = ((bool)(inValues[7]));
            double LatitudePonto = ((double)(inValues[8]));
            double LongitudePonto = ((double)(inValues[9]));
            string EnderecoPonto = ((string)(inValues[10]));
            return ((Velnevia_WebServiceSoap)(this)).BeginGetAuthWithReload(CodigoUser, CodigoAdmin, Login, Senha, Nome, Cargo, CheckInManual, CheckOutManual, LatitudePonto, LongitudePonto, EnderecoPonto, callback, asyncState);
        }

        /// <summary>
        /// Wraps the string reply in a one-element results array.
        /// </summary>
        private object[] OnEndGetAuthWithReload(System.IAsyncResult result) {
            string retVal = ((Velnevia_WebServiceSoap)(this)).EndGetAuthWithReload(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises GetAuthWithReloadCompleted when a handler is attached; otherwise the outcome is
        /// dropped.
        /// </summary>
        private void OnGetAuthWithReloadCompleted(object state) {
            if ((this.GetAuthWithReloadCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAuthWithReloadCompleted(this, new GetAuthWithReloadCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetAuthWithReloadAsync(long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto) {
            // Overload that passes a null userState.
            this.GetAuthWithReloadAsync(CodigoUser, CodigoAdmin, Login, Senha, Nome, Cargo, CheckInManual, CheckOutManual, LatitudePonto, LongitudePonto, EnderecoPonto, null);
        }

        /// <remarks/>
        public void GetAuthWithReloadAsync(long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto, object userState) {
            // Builds each delegate only on the first call.
            if ((this.onBeginGetAuthWithReloadDelegate == null)) {
                this.onBeginGetAuthWithReloadDelegate = new BeginOperationDelegate(this.OnBeginGetAuthWithReload);
            }
            if ((this.onEndGetAuthWithReloadDelegate == null)) {
                this.onEndGetAuthWithReloadDelegate = new EndOperationDelegate(this.OnEndGetAuthWithReload);
            }
            if ((this.onGetAuthWithReloadCompletedDelegate == null)) {
                this.onGetAuthWithReloadCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAuthWithReloadCompleted);
            }
            // The order must match OnBeginGetAuthWithReload, from CodigoUser at index 0 through
            // EnderecoPonto at index 10.
            base.InvokeAsync(this.onBeginGetAuthWithReloadDelegate, new object[] {
                        CodigoUser,
                        CodigoAdmin,
                        Login,
                        Senha,
                        Nome,
                        Cargo,
                        CheckInManual,
                        CheckOutManual,
                        LatitudePonto,
                        LongitudePonto,
                        EnderecoPonto}, this.onEndGetAuthWithReloadDelegate, this.onGetAuthWithReloadCompletedDelegate, userState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginEntidadeExiste(string IDApp, CydaTro.Velnevia_WebService.Entidade Entidade, long Chave, System.AsyncCallback callback, object asyncState) {
            // Forwards IDApp, the Entidade value and the long key to the channel.
            return base.Channel.BeginEntidadeExiste(IDApp, Entidade, Chave, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndEntidadeExiste(System.IAsyncResult result) {
            // Returns the boolean reply of the service.
            return base.Channel.EndEntidadeExiste(result);
        }

        /// <summary>
        /// Begin delegate that casts index 1 to Entidade and index 2 to long, the types
        /// EntidadeExisteAsync packed.
        /// </summary>
        private System.IAsyncResult OnBeginEntidadeExiste(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            CydaTro.Velnevia_WebService.Entidade Entidade = ((CydaTro.Velnevia_WebService.Entidade)(inValues[1]));
            long Chave = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginEntidadeExiste(IDApp, Entidade, Chave, callback, asyncState);
        }

        /// <summary>
        /// The bool is boxed into the single-entry results array.
        /// </summary>
        private object[] OnEndEntidadeExiste(System.IAsyncResult result) {
            bool retVal = ((Velnevia_WebServiceSoap)(this)).EndEntidadeExiste(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises EntidadeExisteCompleted with the boxed bool in Results when a handler is
        /// attached.
        /// </summary>
        private void OnEntidadeExisteCompleted(object state) {
            if ((this.EntidadeExisteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EntidadeExisteCompleted(this, new EntidadeExisteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void EntidadeExisteAsync(string IDApp, CydaTro.Velnevia_WebService.Entidade Entidade, long Chave) {
            // Overload that passes a null userState.
            this.EntidadeExisteAsync(IDApp, Entidade, Chave, null);
        }

        /// <remarks/>
        public void EntidadeExisteAsync(string IDApp, CydaTro.Velnevia_WebService.Entidade Entidade, long Chave, object userState) {
            // Creates the cached delegates on first use.
            if ((this.onBeginEntidadeExisteDelegate == null)) {
                this.onBeginEntidadeExisteDelegate = new BeginOperationDelegate(this.OnBeginEntidadeExiste);
            }
            if ((this.onEndEntidadeExisteDelegate == null)) {
                this.onEndEntidadeExisteDelegate = new EndOperationDelegate(this.OnEndEntidadeExiste);
            }
            if ((this.onEntidadeExisteCompletedDelegate == null)) {
                this.onEntidadeExisteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEntidadeExisteCompleted);
            }
            // Three values, in the order OnBeginEntidadeExiste reads them back.
            base.InvokeAsync(this.onBeginEntidadeExisteDelegate, new object[] {
                        IDApp,
                        Entidade,
                        Chave}, this.onEndEntidadeExisteDelegate, this.onEntidadeExisteCompletedDelegate, userState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginCadastreUserReload(string IDApp, long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto, System.AsyncCallback callback, object asyncState) {
            // Forwards all twelve values to the channel; this operation has no return value.
            return base.Channel.BeginCadastreUserReload(IDApp, CodigoUser, CodigoAdmin, Login, Senha, Nome, Cargo, CheckInManual, CheckOutManual, LatitudePonto, LongitudePonto, EnderecoPonto, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndCadastreUserReload(System.IAsyncResult result) {
            // Ends the call and returns nothing, but a fault from the service still surfaces here
            // as an exception.
            base.Channel.EndCadastreUserReload(result);
        }

        /// <summary>
        /// Begin delegate with the same fields as GetAuthWithReload, but with IDApp first, so each
        /// later value sits one index higher: CodigoUser at 1 through EnderecoPonto at 11.
        /// </summary>
        private System.IAsyncResult OnBeginCadastreUserReload(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoAdmin = ((long)(inValues[2]));
            string Login = ((string)(inValues[3]));
            string Senha = ((string)(inValues[4]));
            string Nome = ((string)(inValues[5]));
            string Cargo = ((string)(inValues[6]));
            bool CheckInManual = ((bool)(inValues[7]));
            bool CheckOutManual = ((bool)(inValues[8]));
            double LatitudePonto = ((double)(inValues[9]));
            double LongitudePonto = ((double)(inValues[10]));
            string EnderecoPonto = ((string)(inValues[11]));
            return ((Velnevia_WebServiceSoap)(this)).BeginCadastreUserReload(IDApp, CodigoUser, CodigoAdmin, Login, Senha, Nome, Cargo, CheckInManual, CheckOutManual, LatitudePonto, LongitudePonto, EnderecoPonto, callback, asyncState);
        }

        /// <summary>
        /// End delegate for an operation without a result. It still calls EndCadastreUserReload so
        /// that the call completes and any fault is raised, then returns null, which leaves Results
        /// null.
        /// </summary>
        private object[] OnEndCadastreUserReload(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndCadastreUserReload(result);
            return null;
        }

        /// <summary>
        /// Uses plain AsyncCompletedEventArgs because there are no results to pass; handlers get
        /// only error, cancel flag and user state.
        /// </summary>
        private void OnCadastreUserReloadCompleted(object state) {
            if ((this.CadastreUserReloadCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CadastreUserReloadCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void CadastreUserReloadAsync(string IDApp, long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto) {
            // Overload that passes a null userState.
            this.CadastreUserReloadAsync(IDApp, CodigoUser, CodigoAdmin, Login, Senha, Nome, Cargo, CheckInManual, CheckOutManual, LatitudePonto, LongitudePonto, EnderecoPonto, null);
        }

        /// <remarks/>
        public void CadastreUserReloadAsync(string IDApp, long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto, object userState) {
            // The delegates are created once per client instance and reused.
            if ((this.onBeginCadastreUserReloadDelegate == null)) {
                this.onBeginCadastreUserReloadDelegate = new BeginOperationDelegate(this.OnBeginCadastreUserReload);
            }
            if ((this.onEndCadastreUserReloadDelegate == null)) {
                this.onEndCadastreUserReloadDelegate = new EndOperationDelegate(this.OnEndCadastreUserReload);
            }
            if ((this.onCadastreUserReloadCompletedDelegate == null)) {
                this.onCadastreUserReloadCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCadastreUserReloadCompleted);
            }
            // Twelve values, IDApp first, in the order OnBeginCadastreUserReload reads them.
            base.InvokeAsync(this.onBeginCadastreUserReloadDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoAdmin,
                        Login,
                        Senha,
                        Nome,
                        Cargo,
                        CheckInManual,
                        CheckOutManual,
                        LatitudePonto,
                        LongitudePonto,
                        EnderecoPonto}, this.onEndCadastreUserReloadDelegate, this.onCadastreUserReloadCompletedDelegate, userState);
        }
    }
}
