/*
 * Exposes each remote operation of a SOAP service in two styles: a Begin/End pair that forwards
 * straight to the WCF channel, and an XAsync method that reports its outcome through an XCompleted
 * event. A call to XAsync packs its arguments into an object array and hands it to
 * ClientBase.InvokeAsync. InvokeAsync then calls OnBeginX, which unpacks the array by position and
 * calls the Begin method through the interface. When the call completes, OnEndX calls End and
 * wraps the result, and OnXCompleted raises the event. The only shared state is the three delegate
 * fields per operation, which are created on first use and then reused. The packing order in each
 * XAsync must match the unpacking indices in its OnBeginX.
 */
namespace CydaTro.Velnevia_WebService {
    
    
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        
        /// <summary>
        /// Passes a null userState, so the completion event's UserState is null; when several
        /// EditeCliente calls run at once, use the other overload with a distinct state object to
        /// tell their completions apart.
        /// </summary>
        public void EditeClienteAsync(string IDApp, long CodigoUserEdicao, long CodigoCliente, string Nome, string Endereco, string Contato, string Email, double Latitude, double Longitude, string Complemento, long Segmento, string GrupoCliente, string CPFouCnpj) {
            this.EditeClienteAsync(IDApp, CodigoUserEdicao, CodigoCliente, Nome, Endereco, Contato, Email, Latitude, Longitude, Complemento, Segmento, GrupoCliente, CPFouCnpj, null);
        }
        
        /// <summary>
        /// Returns as soon as the call is queued; the outcome arrives only through the completion
        /// event raised later by the delegates set up here.
        /// </summary>
        public void EditeClienteAsync(string IDApp, long CodigoUserEdicao, long CodigoCliente, string Nome, string Endereco, string Contato, string Email, double Latitude, double Longitude, string Complemento, long Segmento, string GrupoCliente, string CPFouCnpj, object userState) {
            // Each of the three delegates is built on the first call on this client instance and
            // kept in its field, so later calls reuse the same delegate objects instead of
            // allocating new ones.
            if ((this.onBeginEditeClienteDelegate == null)) {
                this.onBeginEditeClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginEditeCliente);
            }
            if ((this.onEndEditeClienteDelegate == null)) {
                this.onEndEditeClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndEditeCliente);
            }
            if ((this.onEditeClienteCompletedDelegate == null)) {
                this.onEditeClienteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEditeClienteCompleted);
            }
            // InvokeAsync calls the begin delegate with this array. When the channel completes, it
            // calls the end delegate and then posts the completed callback, through the
            // synchronization context captured for this call, with an
            // InvokeAsyncCompletedEventArgs. The 13 values, including the boxed doubles Latitude
            // and Longitude, must stay in this exact order because the begin delegate reads them
            // back by index.
            base.InvokeAsync(this.onBeginEditeClienteDelegate, new object[] {
                        IDApp,
                        CodigoUserEdicao,
                        CodigoCliente,
                        Nome,
                        Endereco,
                        Contato,
                        Email,
                        Latitude,
                        Longitude,
                        Complemento,
                        Segmento,
                        GrupoCliente,
                        CPFouCnpj}, this.onEndEditeClienteDelegate, this.onEditeClienteCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface implementation, so it can be called only through a
        /// Velnevia_WebServiceSoap reference. The EditorBrowsable attribute keeps it out of default
        /// IntelliSense listings so that callers see the XAsync form first.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginEditeContatoCliente(string IDApp, long CodigoUserEdicao, long CodigoContatoCliente, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo, System.AsyncCallback callback, object asyncState) {
            // Forwards to the channel, which sends the SOAP request and returns the IAsyncResult
            // that must later be given to EndEditeContatoCliente.
            return base.Channel.BeginEditeContatoCliente(IDApp, CodigoUserEdicao, CodigoContatoCliente, CodigoCliente, Nome, Email, Telefone, Cargo, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        long Velnevia_WebServiceSoap.EndEditeContatoCliente(System.IAsyncResult result) {
            // Any fault or communication error from the call surfaces here as an exception. On the
            // event-based path, ClientBase catches it and reports it as Error instead of letting
            // it escape.
            return base.Channel.EndEditeContatoCliente(result);
        }
        
        /// <summary>
        /// Reads the arguments back by fixed position, and each cast is an unboxing, so the boxed
        /// type must match exactly. Slot 3 is an int, unlike the long slots around it: if a long
        /// were placed there, the (int) unbox would throw InvalidCastException. Example: {"app",
        /// 5L, 12L, 40, ...} gives CodigoCliente = 40.
        /// </summary>
        private System.IAsyncResult OnBeginEditeContatoCliente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUserEdicao = ((long)(inValues[1]));
            long CodigoContatoCliente = ((long)(inValues[2]));
            int CodigoCliente = ((int)(inValues[3]));
            string Nome = ((string)(inValues[4]));
            string Email = ((string)(inValues[5]));
            string Telefone = ((string)(inValues[6]));
            string Cargo = ((string)(inValues[7]));
            // The cast to the interface is required because BeginEditeContatoCliente is
            // implemented explicitly and is not reachable through this directly.
            return ((Velnevia_WebServiceSoap)(this)).BeginEditeContatoCliente(IDApp, CodigoUserEdicao, CodigoContatoCliente, CodigoCliente, Nome, Email, Telefone, Cargo, callback, asyncState);
        }
        
        /// <summary>
        /// Runs once the channel signals completion; any exception thrown by End propagates to
        /// ClientBase, which reports it as the event's Error.
        /// </summary>
        private object[] OnEndEditeContatoCliente(System.IAsyncResult result) {
            long retVal = ((Velnevia_WebServiceSoap)(this)).EndEditeContatoCliente(result);
            // The long result is boxed into a one-element array, so it appears as e.Results[0] in
            // the completion event args.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Receives the state posted by InvokeAsync, which is always an
        /// InvokeAsyncCompletedEventArgs for calls started through EditeContatoClienteAsync.
        /// </summary>
        private void OnEditeContatoClienteCompleted(object state) {
            // With no subscriber, the completion is dropped silently, including any Error it
            // carries.
            if ((this.EditeContatoClienteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Rewraps the generic args in the operation-specific type, passing through the
                // results array, the caught exception if any, the cancellation flag and the
                // caller's userState unchanged.
                this.EditeContatoClienteCompleted(this, new EditeContatoClienteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with a null userState; otherwise the same as the method below.
        /// </summary>
        public void EditeContatoClienteAsync(string IDApp, long CodigoUserEdicao, long CodigoContatoCliente, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo) {
            this.EditeContatoClienteAsync(IDApp, CodigoUserEdicao, CodigoContatoCliente, CodigoCliente, Nome, Email, Telefone, Cargo, null);
        }

        /// <summary>
        /// Follows the same lazy delegate setup as EditeClienteAsync, but wires in the
        /// EditeContatoCliente handlers.
        /// </summary>
        public void EditeContatoClienteAsync(string IDApp, long CodigoUserEdicao, long CodigoContatoCliente, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo, object userState) {
            if ((this.onBeginEditeContatoClienteDelegate == null)) {
                this.onBeginEditeContatoClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginEditeContatoCliente);
            }
            if ((this.onEndEditeContatoClienteDelegate == null)) {
                this.onEndEditeContatoClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndEditeContatoCliente);
            }
            if ((this.onEditeContatoClienteCompletedDelegate == null)) {
                this.onEditeContatoClienteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEditeContatoClienteCompleted);
            }
            // The eight values must keep the order read by OnBeginEditeContatoCliente.
            // CodigoCliente is boxed as an int because of its parameter type, which is what slot 3
            // expects.
            base.InvokeAsync(this.onBeginEditeContatoClienteDelegate, new object[] {
                        IDApp,
                        CodigoUserEdicao,
                        CodigoContatoCliente,
                        CodigoCliente,
                        Nome,
                        Email,
                        Telefone,
                        Cargo}, this.onEndEditeContatoClienteDelegate, this.onEditeContatoClienteCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends a new note for a client. DataAnotacao is a string and is passed through without
        /// any parsing or formatting in this client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveAnotacaoCliente(string IDApp, long CodigoUsuario, long CodigoCliente, string Anotacao, string DataAnotacao, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveAnotacaoCliente(IDApp, CodigoUsuario, CodigoCliente, Anotacao, DataAnotacao, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetCadAnotCliente Velnevia_WebServiceSoap.EndSalveAnotacaoCliente(System.IAsyncResult result) {
            // Returns a RetCadAnotCliente instead of a plain number, unlike the edit and delete
            // operations in this class, which return long.
            return base.Channel.EndSalveAnotacaoCliente(result);
        }
        
        /// <summary>
        /// Slots 1 and 2 are both long. Swapping CodigoUsuario and CodigoCliente in the packing
        /// array would still compile and unbox without error, but it would silently send each value
        /// in the other's place.
        /// </summary>
        private System.IAsyncResult OnBeginSalveAnotacaoCliente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            long CodigoCliente = ((long)(inValues[2]));
            string Anotacao = ((string)(inValues[3]));
            string DataAnotacao = ((string)(inValues[4]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveAnotacaoCliente(IDApp, CodigoUsuario, CodigoCliente, Anotacao, DataAnotacao, callback, asyncState);
        }
        
        private object[] OnEndSalveAnotacaoCliente(System.IAsyncResult result) {
            // The RetCadAnotCliente object becomes the single element of the results array.
            RetCadAnotCliente retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveAnotacaoCliente(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SalveAnotacaoClienteCompleted only when a handler is attached; otherwise the
        /// posted result is discarded.
        /// </summary>
        private void OnSalveAnotacaoClienteCompleted(object state) {
            if ((this.SalveAnotacaoClienteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveAnotacaoClienteCompleted(this, new SalveAnotacaoClienteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with no userState.
        /// </summary>
        public void SalveAnotacaoClienteAsync(string IDApp, long CodigoUsuario, long CodigoCliente, string Anotacao, string DataAnotacao) {
            this.SalveAnotacaoClienteAsync(IDApp, CodigoUsuario, CodigoCliente, Anotacao, DataAnotacao, null);
        }
        
        /// <summary>
        /// Caches its delegates in the SalveAnotacaoCliente fields, so this operation never shares
        /// a delegate with any other operation.
        /// </summary>
        public void SalveAnotacaoClienteAsync(string IDApp, long CodigoUsuario, long CodigoCliente, string Anotacao, string DataAnotacao, object userState) {
            if ((this.onBeginSalveAnotacaoClienteDelegate == null)) {
                this.onBeginSalveAnotacaoClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveAnotacaoCliente);
            }
            if ((this.onEndSalveAnotacaoClienteDelegate == null)) {
                this.onEndSalveAnotacaoClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveAnotacaoCliente);
            }
            if ((this.onSalveAnotacaoClienteCompletedDelegate == null)) {
                this.onSalveAnotacaoClienteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveAnotacaoClienteCompleted);
            }
            // Order matters: usuario before cliente, matching indices 1 and 2 in
            // OnBeginSalveAnotacaoCliente.
            base.InvokeAsync(this.onBeginSalveAnotacaoClienteDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        CodigoCliente,
                        Anotacao,
                        DataAnotacao}, this.onEndSalveAnotacaoClienteDelegate, this.onSalveAnotacaoClienteCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Edits an existing note. The parameter order here is CodigoAnotacao then CodigoUsuario,
        /// the reverse of SalveAnotacaoCliente, where the user code comes first.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginEditeAnotacaoCliente(string IDApp, long CodigoAnotacao, long CodigoUsuario, string Anotacao, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEditeAnotacaoCliente(IDApp, CodigoAnotacao, CodigoUsuario, Anotacao, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        long Velnevia_WebServiceSoap.EndEditeAnotacaoCliente(System.IAsyncResult result) {
            // Yields a long; any error from the remote call is raised here.
            return base.Channel.EndEditeAnotacaoCliente(result);
        }
        
        /// <summary>
        /// Four slots are read: index 1 is the note code and index 2 is the user code. Both are
        /// long, so a swap in the packing array would go undetected.
        /// </summary>
        private System.IAsyncResult OnBeginEditeAnotacaoCliente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoAnotacao = ((long)(inValues[1]));
            long CodigoUsuario = ((long)(inValues[2]));
            string Anotacao = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginEditeAnotacaoCliente(IDApp, CodigoAnotacao, CodigoUsuario, Anotacao, callback, asyncState);
        }
        
        private object[] OnEndEditeAnotacaoCliente(System.IAsyncResult result) {
            // The long from End is boxed as the sole element of the results array.
            long retVal = ((Velnevia_WebServiceSoap)(this)).EndEditeAnotacaoCliente(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the posted state into EditeAnotacaoClienteCompletedEventArgs for subscribers.
        /// </summary>
        private void OnEditeAnotacaoClienteCompleted(object state) {
            if ((this.EditeAnotacaoClienteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EditeAnotacaoClienteCompleted(this, new EditeAnotacaoClienteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void EditeAnotacaoClienteAsync(string IDApp, long CodigoAnotacao, long CodigoUsuario, string Anotacao) {
            this.EditeAnotacaoClienteAsync(IDApp, CodigoAnotacao, CodigoUsuario, Anotacao, null);
        }
        
        /// <summary>
        /// Same lazy delegate caching as the other operations, using the EditeAnotacaoCliente
        /// fields.
        /// </summary>
        public void EditeAnotacaoClienteAsync(string IDApp, long CodigoAnotacao, long CodigoUsuario, string Anotacao, object userState) {
            if ((this.onBeginEditeAnotacaoClienteDelegate == null)) {
                this.onBeginEditeAnotacaoClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginEditeAnotacaoCliente);
            }
            if ((this.onEndEditeAnotacaoClienteDelegate == null)) {
                this.onEndEditeAnotacaoClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndEditeAnotacaoCliente);
            }
            if ((this.onEditeAnotacaoClienteCompletedDelegate == null)) {
                this.onEditeAnotacaoClienteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEditeAnotacaoClienteCompleted);
            }
            // The array order must match the reads in OnBeginEditeAnotacaoCliente: IDApp,
            // CodigoAnotacao, CodigoUsuario, Anotacao.
            base.InvokeAsync(this.onBeginEditeAnotacaoClienteDelegate, new object[] {
                        IDApp,
                        CodigoAnotacao,
                        CodigoUsuario,
                        Anotacao}, this.onEndEditeAnotacaoClienteDelegate, this.onEditeAnotacaoClienteCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Deletes a note identified by CodigoAnotacao on behalf of CodigoUsuario, with the same
        /// argument order as EditeAnotacaoCliente.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginExcluaAnotacao(string IDApp, long CodigoAnotacao, long CodigoUsuario, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExcluaAnotacao(IDApp, CodigoAnotacao, CodigoUsuario, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        long Velnevia_WebServiceSoap.EndExcluaAnotacao(System.IAsyncResult result) {
            // Returns a long.
            return base.Channel.EndExcluaAnotacao(result);
        }
        
        /// <summary>
        /// Reads three slots. Both codes are long, so the cast cannot catch a mix-up between them.
        /// </summary>
        private System.IAsyncResult OnBeginExcluaAnotacao(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoAnotacao = ((long)(inValues[1]));
            long CodigoUsuario = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginExcluaAnotacao(IDApp, CodigoAnotacao, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the long result for the completion event.
        /// </summary>
        private object[] OnEndExcluaAnotacao(System.IAsyncResult result) {
            long retVal = ((Velnevia_WebServiceSoap)(this)).EndExcluaAnotacao(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// The event fires only if a handler has been attached before the completion is posted.
        /// </summary>
        private void OnExcluaAnotacaoCompleted(object state) {
            if ((this.ExcluaAnotacaoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExcluaAnotacaoCompleted(this, new ExcluaAnotacaoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void ExcluaAnotacaoAsync(string IDApp, long CodigoAnotacao, long CodigoUsuario) {
            this.ExcluaAnotacaoAsync(IDApp, CodigoAnotacao, CodigoUsuario, null);
        }
        
        /// <summary>
        /// Each ExcluaAnotacao call reuses the delegates cached in its own three fields.
        /// </summary>
        public void ExcluaAnotacaoAsync(string IDApp, long CodigoAnotacao, long CodigoUsuario, object userState) {
            if ((this.onBeginExcluaAnotacaoDelegate == null)) {
                this.onBeginExcluaAnotacaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginExcluaAnotacao);
            }
            if ((this.onEndExcluaAnotacaoDelegate == null)) {
                this.onEndExcluaAnotacaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndExcluaAnotacao);
            }
            if ((this.onExcluaAnotacaoCompletedDelegate == null)) {
                this.onExcluaAnotacaoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExcluaAnotacaoCompleted);
            }
            // Three values in the order read by OnBeginExcluaAnotacao.
            base.InvokeAsync(this.onBeginExcluaAnotacaoDelegate, new object[] {
                        IDApp,
                        CodigoAnotacao,
                        CodigoUsuario}, this.onEndExcluaAnotacaoDelegate, this.onExcluaAnotacaoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Fetches a client's notes for one user code and forwards the call directly to the
        /// channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaAnotacoesCliente(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaAnotacoesCliente(IDApp, CodigoUser, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AnotacaoClienteApp[] Velnevia_WebServiceSoap.EndObtenhaAnotacoesCliente(System.IAsyncResult result) {
            // Returns an array of AnotacaoClienteApp as produced by the channel.
            return base.Channel.EndObtenhaAnotacoesCliente(result);
        }
        
        /// <summary>
        /// Only two slots: IDApp at 0 and CodigoUser at 1.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaAnotacoesCliente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaAnotacoesCliente(IDApp, CodigoUser, callback, asyncState);
        }
        
        private object[] OnEndObtenhaAnotacoesCliente(System.IAsyncResult result) {
            // The whole array is stored as one element, not spread, so e.Results always has length
            // 1 whether the service returned zero notes or many.
            AnotacaoClienteApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaAnotacoesCliente(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes the results, error, cancellation flag and userState into
        /// ObtenhaAnotacoesClienteCompletedEventArgs.
        /// </summary>
        private void OnObtenhaAnotacoesClienteCompleted(object state) {
            if ((this.ObtenhaAnotacoesClienteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaAnotacoesClienteCompleted(this, new ObtenhaAnotacoesClienteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void ObtenhaAnotacoesClienteAsync(string IDApp, long CodigoUser) {
            this.ObtenhaAnotacoesClienteAsync(IDApp, CodigoUser, null);
        }
        
        /// <summary>
        /// Lazily creates the ObtenhaAnotacoesCliente delegates the first time and reuses them
        /// afterwards.
        /// </summary>
        public void ObtenhaAnotacoesClienteAsync(string IDApp, long CodigoUser, object userState) {
            if ((this.onBeginObtenhaAnotacoesClienteDelegate == null)) {
                this.onBeginObtenhaAnotacoesClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaAnotacoesCliente);
            }
            if ((this.onEndObtenhaAnotacoesClienteDelegate == null)) {
                this.onEndObtenhaAnotacoesClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaAnotacoesCliente);
            }
            if ((this.onObtenhaAnotacoesClienteCompletedDelegate == null)) {
                this.onObtenhaAnotacoesClienteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaAnotacoesClienteCompleted);
            }
            // Two values, in the order OnBeginObtenhaAnotacoesCliente reads them.
            base.InvokeAsync(this.onBeginObtenhaAnotacoesClienteDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndObtenhaAnotacoesClienteDelegate, this.onObtenhaAnotacoesClienteCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes the same two arguments as ObtenhaAnotacoesCliente but returns a bool.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginCarteiraDeClientesAtiva(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCarteiraDeClientesAtiva(IDApp, CodigoUser, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool Velnevia_WebServiceSoap.EndCarteiraDeClientesAtiva(System.IAsyncResult result) {
            // Returns the bool answer from the service; exceptions from the call surface here.
            return base.Channel.EndCarteiraDeClientesAtiva(result);
        }
        
        /// <summary>
        /// Unpacks IDApp and CodigoUser; the long unbox requires a long in slot 1.
        /// </summary>
        private System.IAsyncResult OnBeginCarteiraDeClientesAtiva(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginCarteiraDeClientesAtiva(IDApp, CodigoUser, callback, asyncState);
        }
        
        private object[] OnEndCarteiraDeClientesAtiva(System.IAsyncResult result) {
            // The bool is boxed into the single-element results array.
            bool retVal = ((Velnevia_WebServiceSoap)(this)).EndCarteiraDeClientesAtiva(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises CarteiraDeClientesAtivaCompleted if there are subscribers.
        /// </summary>
        private void OnCarteiraDeClientesAtivaCompleted(object state) {
            if ((this.CarteiraDeClientesAtivaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CarteiraDeClientesAtivaCompleted(this, new CarteiraDeClientesAtivaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void CarteiraDeClientesAtivaAsync(string IDApp, long CodigoUser) {
            this.CarteiraDeClientesAtivaAsync(IDApp, CodigoUser, null);
        }
        
        /// <summary>
        /// Uses its own cached delegates, created here on the first call.
        /// </summary>
        public void CarteiraDeClientesAtivaAsync(string IDApp, long CodigoUser, object userState) {
            if ((this.onBeginCarteiraDeClientesAtivaDelegate == null)) {
                this.onBeginCarteiraDeClientesAtivaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginCarteiraDeClientesAtiva);
            }
            if ((this.onEndCarteiraDeClientesAtivaDelegate == null)) {
                this.onEndCarteiraDeClientesAtivaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndCarteiraDeClientesAtiva);
            }
            if ((this.onCarteiraDeClientesAtivaCompletedDelegate == null)) {
                this.onCarteiraDeClientesAtivaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCarteiraDeClientesAtivaCompleted);
            }
            // IDApp then CodigoUser, matching indices 0 and 1.
            base.InvokeAsync(this.onBeginCarteiraDeClientesAtivaDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndCarteiraDeClientesAtivaDelegate, this.onCarteiraDeClientesAtivaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes three long codes after IDApp: CodigoDe, CodigoPara and CodigoAbsMaiorQue, all
        /// forwarded unchanged to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSincronizeMensagensPrivadas(string IDApp, long CodigoDe, long CodigoPara, long CodigoAbsMaiorQue, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSincronizeMensagensPrivadas(IDApp, CodigoDe, CodigoPara, CodigoAbsMaiorQue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MsgPvtApp[] Velnevia_WebServiceSoap.EndSincronizeMensagensPrivadas(System.IAsyncResult result) {
            // Returns an array of MsgPvtApp as produced by the channel.
            return base.Channel.EndSincronizeMensagensPrivadas(result);
        }
        
        /// <summary>
        /// All three codes are long, so their order in the packing array is checked by neither the
        /// compiler nor the unboxing casts; it must match indices 1 to 3 here.
        /// </summary>
        private System.IAsyncResult OnBeginSincronizeMensagensPrivadas(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoDe = ((long)(inValues[1]));
            long CodigoPara = ((long)(inValues[2]));
            long CodigoAbsMaiorQue = ((long)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSincronizeMensagensPrivadas(IDApp, CodigoDe, CodigoPara, CodigoAbsMaiorQue, callback, asyncState);
        }
        
        private object[] OnEndSincronizeMensagensPrivadas(System.IAsyncResult result) {
            // The MsgPvtApp array is kept whole as e.Results[0].
            MsgPvtApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndSincronizeMensagensPrivadas(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Subscribers receive SincronizeMensagensPrivadasCompletedEventArgs built from the posted
        /// state.
        /// </summary>
        private void OnSincronizeMensagensPrivadasCompleted(object state) {
            if ((this.SincronizeMensagensPrivadasCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SincronizeMensagensPrivadasCompleted(this, new SincronizeMensagensPrivadasCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void SincronizeMensagensPrivadasAsync(string IDApp, long CodigoDe, long CodigoPara, long CodigoAbsMaiorQue) {
            this.SincronizeMensagensPrivadasAsync(IDApp, CodigoDe, CodigoPara, CodigoAbsMaiorQue, null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as the other operations, using the SincronizeMensagensPrivadas
        /// fields.
        /// </summary>
        public void SincronizeMensagensPrivadasAsync(string IDApp, long CodigoDe, long CodigoPara, long CodigoAbsMaiorQue, object userState) {
            if ((this.onBeginSincronizeMensagensPrivadasDelegate == null)) {
                this.onBeginSincronizeMensagensPrivadasDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSincronizeMensagensPrivadas);
            }
            if ((this.onEndSincronizeMensagensPrivadasDelegate == null)) {
                this.onEndSincronizeMensagensPrivadasDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSincronizeMensagensPrivadas);
            }
            if ((this.onSincronizeMensagensPrivadasCompletedDelegate == null)) {
                this.onSincronizeMensagensPrivadasCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSincronizeMensagensPrivadasCompleted);
            }
            // Order: IDApp, CodigoDe, CodigoPara, CodigoAbsMaiorQue.
            base.InvokeAsync(this.onBeginSincronizeMensagensPrivadasDelegate, new object[] {
                        IDApp,
                        CodigoDe,
                        CodigoPara,
                        CodigoAbsMaiorQue}, this.onEndSincronizeMensagensPrivadasDelegate, this.onSincronizeMensagensPrivadasCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Mirrors SincronizeMensagensPrivadas, but takes CodigoUserSolicitacao and CodigoGrupo in
        /// place of the two participant codes, and returns MsgGrpApp items.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSincronizeMensagensGrupo(string IDApp, long CodigoUserSolicitacao, long CodigoGrupo, long CodigoAbsMaiorQue, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSincronizeMensagensGrupo(IDApp, CodigoUserSolicitacao, CodigoGrupo, CodigoAbsMaiorQue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MsgGrpApp[] Velnevia_WebServiceSoap.EndSincronizeMensagensGrupo(System.IAsyncResult result) {
            // Returns an array of MsgGrpApp, or throws if the remote call failed.
            return base.Channel.EndSincronizeMensagensGrupo(result);
        }
        
        /// <summary>
        /// Reads four slots; indices 1 to 3 are all long and are taken in the order the async
        /// method packs them.
        /// </summary>
        private System.IAsyncResult OnBeginSincronizeMensagensGrupo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUserSolicitacao = ((long)(inValues[1]));
            long CodigoGrupo = ((long)(inValues[2]));
            long CodigoAbsMaiorQue = ((long)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSincronizeMensagensGrupo(IDApp, CodigoUserSolicitacao, CodigoGrupo, CodigoAbsMaiorQue, callback, asyncState);
        }
        
        private object[] OnEndSincronizeMensagensGrupo(System.IAsyncResult result) {
            // The group message array becomes the single element of the results array.
            MsgGrpApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndSincronizeMensagensGrupo(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SincronizeMensagensGrupoCompleted only if a handler is attached.
        /// </summary>
        private void OnSincronizeMensagensGrupoCompleted(object state) {
            if ((this.SincronizeMensagensGrupoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SincronizeMensagensGrupoCompleted(this, new SincronizeMensagensGrupoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void SincronizeMensagensGrupoAsync(string IDApp, long CodigoUserSolicitacao, long CodigoGrupo, long CodigoAbsMaiorQue) {
            this.SincronizeMensagensGrupoAsync(IDApp, CodigoUserSolicitacao, CodigoGrupo, CodigoAbsMaiorQue, null);
        }
        
        /// <summary>
        /// Caches the SincronizeMensagensGrupo delegates on first use.
        /// </summary>
        public void SincronizeMensagensGrupoAsync(string IDApp, long CodigoUserSolicitacao, long CodigoGrupo, long CodigoAbsMaiorQue, object userState) {
            if ((this.onBeginSincronizeMensagensGrupoDelegate == null)) {
                this.onBeginSincronizeMensagensGrupoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSincronizeMensagensGrupo);
            }
            if ((this.onEndSincronizeMensagensGrupoDelegate == null)) {
                this.onEndSincronizeMensagensGrupoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSincronizeMensagensGrupo);
            }
            if ((this.onSincronizeMensagensGrupoCompletedDelegate == null)) {
                this.onSincronizeMensagensGrupoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSincronizeMensagensGrupoCompleted);
            }
            // Order: IDApp, CodigoUserSolicitacao, CodigoGrupo, CodigoAbsMaiorQue.
            base.InvokeAsync(this.onBeginSincronizeMensagensGrupoDelegate, new object[] {
                        IDApp,
                        CodigoUserSolicitacao,
                        CodigoGrupo,
                        CodigoAbsMaiorQue}, this.onEndSincronizeMensagensGrupoDelegate, this.onSincronizeMensagensGrupoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Starts the ObtenhaTiposDeTarefa call on the channel and passes the bool novoFluxo along
        /// unchanged with the user code. The IAsyncResult it returns is what the channel expects
        /// back when the call is ended.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTiposDeTarefa(string IDApp, long CodigoUsuario, bool novoFluxo, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTiposDeTarefa(IDApp, CodigoUsuario, novoFluxo, callback, asyncState);
        }
    }
}
