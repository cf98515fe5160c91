/*
 * Turns the SOAP service's Begin/End operations into event-based calls on a ClientBase client. For
 * each operation, a public ...Async method lazily builds three delegates, packs its arguments into
 * an object array and hands both to ClientBase.InvokeAsync. InvokeAsync calls the OnBegin adapter,
 * which unpacks the array by position and calls the explicit interface Begin method, and that
 * method forwards to the channel. When the call finishes, the OnEnd adapter calls End and wraps
 * the result in a one-element array. The OnCompleted adapter then receives ClientBase's completed
 * args and, only if a handler is attached, raises the operation's Completed event with the
 * results, error, cancelled flag and user state.
 */
namespace CydaTro.Velnevia_WebService {
    
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {

        /// <summary>
        /// Starts the user-configuration call without blocking the caller. The four arguments go
        /// into the array as IdApp, user, tokenAuth, logadoEmOutroAparelho, and the begin adapter
        /// has to read them back in that order. userState passes through untouched and returns on
        /// the completed event, where a caller can use it to match the reply to the request.
        /// </summary>
        public void ObtenhaConfigUsuarioAsync(string IdApp, string user, string tokenAuth, bool logadoEmOutroAparelho, object userState) {
            // Each of the three delegates is created on the first call only and then kept in its
            // field, so later calls on the same client instance reuse the same delegate objects.
            if ((this.onBeginObtenhaConfigUsuarioDelegate == null)) {
                this.onBeginObtenhaConfigUsuarioDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaConfigUsuario);
            }
            if ((this.onEndObtenhaConfigUsuarioDelegate == null)) {
                this.onEndObtenhaConfigUsuarioDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaConfigUsuario);
            }
            if ((this.onObtenhaConfigUsuarioCompletedDelegate == null)) {
                this.onObtenhaConfigUsuarioCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaConfigUsuarioCompleted);
            }
            // InvokeAsync calls the begin delegate with this array and calls the end delegate when
            // the channel reports completion. It then posts the completed callback with an
            // InvokeAsyncCompletedEventArgs, and a failed call reaches subscribers through that
            // object's Error.
            base.InvokeAsync(this.onBeginObtenhaConfigUsuarioDelegate, new object[] {
                        IdApp,
                        user,
                        tokenAuth,
                        logadoEmOutroAparelho}, this.onEndObtenhaConfigUsuarioDelegate, this.onObtenhaConfigUsuarioCompletedDelegate, userState);
        }

        /// <summary>
        /// Runs as the SendOrPostCallback that InvokeAsync posts, so it executes on the
        /// synchronization context captured when the call started, such as a UI thread if the call
        /// began on one.
        /// </summary>
        private void OnObtenhaConfigUsuarioCompleted(object state) {
            // With no subscriber, the reply is dropped here and the state is never inspected, so
            // nothing observes a result or an error from that call.
            if ((this.ObtenhaConfigUsuarioCompleted != null)) {
                // The posted state is the completed-args object that ClientBase builds for
                // InvokeAsync, so this cast matches what this callback receives when it is used
                // through InvokeAsync.
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Hands over the whole Results array together with Error, Cancelled and UserState,
                // so the operation-specific args decide how the single result element is read.
                this.ObtenhaConfigUsuarioCompleted(this, new ObtenhaConfigUsuarioCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// As an explicit interface implementation, this method is reachable only through a
        /// Velnevia_WebServiceSoap reference, which is why the OnBegin adapter casts this before
        /// calling it. It forwards directly to the channel, where the request is actually sent. The
        /// Advanced attribute lets editors hide it from ordinary completion lists.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaListaDeContatos(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaListaDeContatos(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by the matching Begin call. Under the Begin/End
        /// pattern, it waits for the reply if called early and surfaces any failure of the call as
        /// an exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsuarioApp[] Velnevia_WebServiceSoap.EndObtenhaListaDeContatos(System.IAsyncResult result) {
            return base.Channel.EndObtenhaListaDeContatos(result);
        }
        
        /// <summary>
        /// Matches ClientBase's BeginOperationDelegate signature so that InvokeAsync can call it
        /// with the packed array. The callback and asyncState come from ClientBase and are passed
        /// on unchanged so ClientBase can link the channel's completion to its own pending
        /// operation.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaListaDeContatos(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            // Unboxing succeeds only if the element is a boxed long. ObtenhaListaDeContatosAsync
            // ensures this because its parameter is typed long, so an argument of 42 is stored as
            // a boxed 42L.
            long CodigoUsuario = ((long)(inValues[1]));
            // The cast to the interface is needed to reach the explicit Begin implementation
            // above; a plain this.BeginObtenhaListaDeContatos call would not compile against it.
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaListaDeContatos(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Called by ClientBase once the channel signals completion. The contact array is wrapped
        /// as the single element of the object[] that ends up in the completed args' Results.
        /// </summary>
        private object[] OnEndObtenhaListaDeContatos(System.IAsyncResult result) {
            UsuarioApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaListaDeContatos(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts ClientBase's generic completion args into the contact-list args and raises the
        /// event only when at least one handler is attached.
        /// </summary>
        private void OnObtenhaListaDeContatosCompleted(object state) {
            if ((this.ObtenhaListaDeContatosCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaListaDeContatosCompleted(this, new ObtenhaListaDeContatosCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes null as userState, so handlers of overlapping
        /// contact-list calls cannot tell the replies apart by state.
        /// </summary>
        public void ObtenhaListaDeContatosAsync(string IDApp, long CodigoUsuario) {
            this.ObtenhaListaDeContatosAsync(IDApp, CodigoUsuario, null);
        }
        
        /// <summary>
        /// Puts IDApp at index 0 and CodigoUsuario at index 1, matching the reads in
        /// OnBeginObtenhaListaDeContatos. Swapping them would make the string cast there fail.
        /// </summary>
        public void ObtenhaListaDeContatosAsync(string IDApp, long CodigoUsuario, object userState) {
            if ((this.onBeginObtenhaListaDeContatosDelegate == null)) {
                this.onBeginObtenhaListaDeContatosDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaListaDeContatos);
            }
            if ((this.onEndObtenhaListaDeContatosDelegate == null)) {
                this.onEndObtenhaListaDeContatosDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaListaDeContatos);
            }
            if ((this.onObtenhaListaDeContatosCompletedDelegate == null)) {
                this.onObtenhaListaDeContatosCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaListaDeContatosCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaListaDeContatosDelegate, new object[] {
                        IDApp,
                        CodigoUsuario}, this.onEndObtenhaListaDeContatosDelegate, this.onObtenhaListaDeContatosCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the groups request to the channel in the same way as the contact list. The
        /// reply type is a GrupoApp array, and End returns it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaGruposDoUsuario(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaGruposDoUsuario(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Returns what the channel's End call produces for the groups request and surfaces any
        /// failure of that call as an exception from End.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GrupoApp[] Velnevia_WebServiceSoap.EndObtenhaGruposDoUsuario(System.IAsyncResult result) {
            return base.Channel.EndObtenhaGruposDoUsuario(result);
        }
        
        /// <summary>
        /// Reads index 0 as the string IDApp and index 1 as the long CodigoUsuario. Only positions
        /// travel in the array, so this order is set by ObtenhaGruposDoUsuarioAsync and not by any
        /// name.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaGruposDoUsuario(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaGruposDoUsuario(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Whatever End returns, including null or an empty array, is wrapped as one element, so
        /// Results has length 1 whenever End returns normally.
        /// </summary>
        private object[] OnEndObtenhaGruposDoUsuario(System.IAsyncResult result) {
            GrupoApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaGruposDoUsuario(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// When no handler is attached, the groups fetched from the service are discarded without
        /// being read.
        /// </summary>
        private void OnObtenhaGruposDoUsuarioCompleted(object state) {
            if ((this.ObtenhaGruposDoUsuarioCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaGruposDoUsuarioCompleted(this, new ObtenhaGruposDoUsuarioCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState; use the three-argument overload to tag each request.
        /// </summary>
        public void ObtenhaGruposDoUsuarioAsync(string IDApp, long CodigoUsuario) {
            this.ObtenhaGruposDoUsuarioAsync(IDApp, CodigoUsuario, null);
        }
        
        /// <summary>
        /// Same three lazily cached delegates as the other operations, held in fields for the
        /// groups call. Each later call on this client reuses them.
        /// </summary>
        public void ObtenhaGruposDoUsuarioAsync(string IDApp, long CodigoUsuario, object userState) {
            if ((this.onBeginObtenhaGruposDoUsuarioDelegate == null)) {
                this.onBeginObtenhaGruposDoUsuarioDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaGruposDoUsuario);
            }
            if ((this.onEndObtenhaGruposDoUsuarioDelegate == null)) {
                this.onEndObtenhaGruposDoUsuarioDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaGruposDoUsuario);
            }
            if ((this.onObtenhaGruposDoUsuarioCompletedDelegate == null)) {
                this.onObtenhaGruposDoUsuarioCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaGruposDoUsuarioCompleted);
            }
            // The array order IDApp, CodigoUsuario is the contract with
            // OnBeginObtenhaGruposDoUsuario.
            base.InvokeAsync(this.onBeginObtenhaGruposDoUsuarioDelegate, new object[] {
                        IDApp,
                        CodigoUsuario}, this.onEndObtenhaGruposDoUsuarioDelegate, this.onObtenhaGruposDoUsuarioCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the tasks-of-the-day request (the operation named with the 2 suffix) to the
        /// channel and returns the channel's IAsyncResult unchanged. The matching End call below
        /// requires that result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTarefasDoDia2(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTarefasDoDia2(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Produces the TarefaApp array for the tasks-of-the-day request, or surfaces the call's
        /// failure as an exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TarefaApp[] Velnevia_WebServiceSoap.EndObtenhaTarefasDoDia2(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTarefasDoDia2(result);
        }
        
        /// <summary>
        /// Unpacks two positional values in the same layout as the contact and group calls: the
        /// string at 0 and the long at 1.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaTarefasDoDia2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTarefasDoDia2(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the task array so that ClientBase can carry it in the completed args alongside any
        /// error.
        /// </summary>
        private object[] OnEndObtenhaTarefasDoDia2(System.IAsyncResult result) {
            TarefaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTarefasDoDia2(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ObtenhaTarefasDoDia2Completed only if a handler exists; otherwise the task list
        /// is dropped.
        /// </summary>
        private void OnObtenhaTarefasDoDia2Completed(object state) {
            if ((this.ObtenhaTarefasDoDia2Completed != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTarefasDoDia2Completed(this, new ObtenhaTarefasDoDia2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState for callers that start only one tasks-of-the-day request at a
        /// time.
        /// </summary>
        public void ObtenhaTarefasDoDia2Async(string IDApp, long CodigoUsuario) {
            this.ObtenhaTarefasDoDia2Async(IDApp, CodigoUsuario, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the begin, end and completion delegates for this operation
        /// before starting it.
        /// </summary>
        public void ObtenhaTarefasDoDia2Async(string IDApp, long CodigoUsuario, object userState) {
            if ((this.onBeginObtenhaTarefasDoDia2Delegate == null)) {
                this.onBeginObtenhaTarefasDoDia2Delegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaTarefasDoDia2);
            }
            if ((this.onEndObtenhaTarefasDoDia2Delegate == null)) {
                this.onEndObtenhaTarefasDoDia2Delegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaTarefasDoDia2);
            }
            if ((this.onObtenhaTarefasDoDia2CompletedDelegate == null)) {
                this.onObtenhaTarefasDoDia2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTarefasDoDia2Completed);
            }
            // Starts the call; the result comes back only through ObtenhaTarefasDoDia2Completed
            // and never as a return value here.
            base.InvokeAsync(this.onBeginObtenhaTarefasDoDia2Delegate, new object[] {
                        IDApp,
                        CodigoUsuario}, this.onEndObtenhaTarefasDoDia2Delegate, this.onObtenhaTarefasDoDia2CompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards three values: IDApp, CodigoTarefa and CodigoUsuarioPara. The two long values
        /// must keep this order because the service binds them by position in the interface call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTarefasPorFiltroCodigo(string IDApp, long CodigoTarefa, long CodigoUsuarioPara, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTarefasPorFiltroCodigo(IDApp, CodigoTarefa, CodigoUsuarioPara, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TarefaApp[] Velnevia_WebServiceSoap.EndObtenhaTarefasPorFiltroCodigo(System.IAsyncResult result) {
            // Returns a TarefaApp array for the filter, not a single task, so the service's filter
            // can match zero or more tasks.
            return base.Channel.EndObtenhaTarefasPorFiltroCodigo(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaTarefasPorFiltroCodigo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoTarefa = ((long)(inValues[1]));
            // Both codes are longs, so if they were swapped in the packing array no cast would
            // fail. For example, packing {IDApp, 9L, 4L} sends CodigoTarefa 9 and
            // CodigoUsuarioPara 4, and reversing them would silently query user 9's task 4
            // instead.
            long CodigoUsuarioPara = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTarefasPorFiltroCodigo(IDApp, CodigoTarefa, CodigoUsuarioPara, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the filtered tasks as the only element of the result array.
        /// </summary>
        private object[] OnEndObtenhaTarefasPorFiltroCodigo(System.IAsyncResult result) {
            TarefaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTarefasPorFiltroCodigo(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the filtered tasks, error, cancelled flag and userState to handlers of
        /// ObtenhaTarefasPorFiltroCodigoCompleted.
        /// </summary>
        private void OnObtenhaTarefasPorFiltroCodigoCompleted(object state) {
            if ((this.ObtenhaTarefasPorFiltroCodigoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTarefasPorFiltroCodigoCompleted(this, new ObtenhaTarefasPorFiltroCodigoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState and otherwise forwards every argument unchanged.
        /// </summary>
        public void ObtenhaTarefasPorFiltroCodigoAsync(string IDApp, long CodigoTarefa, long CodigoUsuarioPara) {
            this.ObtenhaTarefasPorFiltroCodigoAsync(IDApp, CodigoTarefa, CodigoUsuarioPara, null);
        }
        
        public void ObtenhaTarefasPorFiltroCodigoAsync(string IDApp, long CodigoTarefa, long CodigoUsuarioPara, object userState) {
            if ((this.onBeginObtenhaTarefasPorFiltroCodigoDelegate == null)) {
                this.onBeginObtenhaTarefasPorFiltroCodigoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaTarefasPorFiltroCodigo);
            }
            if ((this.onEndObtenhaTarefasPorFiltroCodigoDelegate == null)) {
                this.onEndObtenhaTarefasPorFiltroCodigoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaTarefasPorFiltroCodigo);
            }
            if ((this.onObtenhaTarefasPorFiltroCodigoCompletedDelegate == null)) {
                this.onObtenhaTarefasPorFiltroCodigoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTarefasPorFiltroCodigoCompleted);
            }
            // The array order IDApp, CodigoTarefa, CodigoUsuarioPara must match indices 0, 1 and 2
            // in OnBeginObtenhaTarefasPorFiltroCodigo.
            base.InvokeAsync(this.onBeginObtenhaTarefasPorFiltroCodigoDelegate, new object[] {
                        IDApp,
                        CodigoTarefa,
                        CodigoUsuarioPara}, this.onEndObtenhaTarefasPorFiltroCodigoDelegate, this.onObtenhaTarefasPorFiltroCodigoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Six-argument history query. DataApp travels as a string exactly as the caller supplied
        /// it, with no parsing or formatting on the client side.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaHistoricoDeTarefasCliente(string IDApp, long CodigoCliente, long CodigoUsuario, long UltimoIDApp, string DataApp, long CodigoEquipamento, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaHistoricoDeTarefasCliente(IDApp, CodigoCliente, CodigoUsuario, UltimoIDApp, DataApp, CodigoEquipamento, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TarefaApp[] Velnevia_WebServiceSoap.EndObtenhaHistoricoDeTarefasCliente(System.IAsyncResult result) {
            // Returns the history as a TarefaApp array and surfaces a failed call as an exception.
            return base.Channel.EndObtenhaHistoricoDeTarefasCliente(result);
        }
        
        /// <summary>
        /// Unpacks six positional values. Indices 0 and 4 are strings, and all the others are
        /// longs.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaHistoricoDeTarefasCliente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoCliente = ((long)(inValues[1]));
            long CodigoUsuario = ((long)(inValues[2]));
            long UltimoIDApp = ((long)(inValues[3]));
            // Index 4 is the only string after index 0, so a long packed there would make this
            // cast fail. Example: {IDApp, 5L, 7L, 0L, DataApp, 3L} unpacks to CodigoCliente 5,
            // CodigoUsuario 7, UltimoIDApp 0 and CodigoEquipamento 3.
            string DataApp = ((string)(inValues[4]));
            long CodigoEquipamento = ((long)(inValues[5]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaHistoricoDeTarefasCliente(IDApp, CodigoCliente, CodigoUsuario, UltimoIDApp, DataApp, CodigoEquipamento, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the history array for the completed args.
        /// </summary>
        private object[] OnEndObtenhaHistoricoDeTarefasCliente(System.IAsyncResult result) {
            TarefaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaHistoricoDeTarefasCliente(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises the history event only when a handler is attached; otherwise the downloaded
        /// history is discarded.
        /// </summary>
        private void OnObtenhaHistoricoDeTarefasClienteCompleted(object state) {
            if ((this.ObtenhaHistoricoDeTarefasClienteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaHistoricoDeTarefasClienteCompleted(this, new ObtenhaHistoricoDeTarefasClienteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState with the same six arguments.
        /// </summary>
        public void ObtenhaHistoricoDeTarefasClienteAsync(string IDApp, long CodigoCliente, long CodigoUsuario, long UltimoIDApp, string DataApp, long CodigoEquipamento) {
            this.ObtenhaHistoricoDeTarefasClienteAsync(IDApp, CodigoCliente, CodigoUsuario, UltimoIDApp, DataApp, CodigoEquipamento, null);
        }
        
        /// <summary>
        /// Lazily caches the three delegates for the history call before starting it.
        /// </summary>
        public void ObtenhaHistoricoDeTarefasClienteAsync(string IDApp, long CodigoCliente, long CodigoUsuario, long UltimoIDApp, string DataApp, long CodigoEquipamento, object userState) {
            if ((this.onBeginObtenhaHistoricoDeTarefasClienteDelegate == null)) {
                this.onBeginObtenhaHistoricoDeTarefasClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaHistoricoDeTarefasCliente);
            }
            if ((this.onEndObtenhaHistoricoDeTarefasClienteDelegate == null)) {
                this.onEndObtenhaHistoricoDeTarefasClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaHistoricoDeTarefasCliente);
            }
            if ((this.onObtenhaHistoricoDeTarefasClienteCompletedDelegate == null)) {
                this.onObtenhaHistoricoDeTarefasClienteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaHistoricoDeTarefasClienteCompleted);
            }
            // The six values are packed in parameter order, and
            // OnBeginObtenhaHistoricoDeTarefasCliente reads them back by the same indices 0 to 5.
            base.InvokeAsync(this.onBeginObtenhaHistoricoDeTarefasClienteDelegate, new object[] {
                        IDApp,
                        CodigoCliente,
                        CodigoUsuario,
                        UltimoIDApp,
                        DataApp,
                        CodigoEquipamento}, this.onEndObtenhaHistoricoDeTarefasClienteDelegate, this.onObtenhaHistoricoDeTarefasClienteCompletedDelegate, userState);
        }
        
        /// <summary>
        /// History lookup for one task code. Unlike the previous query, it carries CodigoTarefa in
        /// place of UltimoIDApp and DataApp, and it returns a single TarefaApp.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaHistoricoDeTarefaClienteByCodigoTarefa(string IDApp, long CodigoCliente, long CodigoUsuario, long CodigoTarefa, long CodigoEquipamento, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaHistoricoDeTarefaClienteByCodigoTarefa(IDApp, CodigoCliente, CodigoUsuario, CodigoTarefa, CodigoEquipamento, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TarefaApp Velnevia_WebServiceSoap.EndObtenhaHistoricoDeTarefaClienteByCodigoTarefa(System.IAsyncResult result) {
            // Returns one TarefaApp rather than an array, so a handler's Results element holds a
            // single task object.
            return base.Channel.EndObtenhaHistoricoDeTarefaClienteByCodigoTarefa(result);
        }
        
        /// <summary>
        /// Unpacks five values: the string IDApp, then four longs in the order client, user, task
        /// and equipment.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaHistoricoDeTarefaClienteByCodigoTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoCliente = ((long)(inValues[1]));
            long CodigoUsuario = ((long)(inValues[2]));
            long CodigoTarefa = ((long)(inValues[3]));
            long CodigoEquipamento = ((long)(inValues[4]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaHistoricoDeTarefaClienteByCodigoTarefa(IDApp, CodigoCliente, CodigoUsuario, CodigoTarefa, CodigoEquipamento, callback, asyncState);
        }
        
        /// <summary>
        /// The single task, or null if End returns null, becomes the one element of the result
        /// array.
        /// </summary>
        private object[] OnEndObtenhaHistoricoDeTarefaClienteByCodigoTarefa(System.IAsyncResult result) {
            TarefaApp retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaHistoricoDeTarefaClienteByCodigoTarefa(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the single-task reply to handlers of the ByCodigoTarefa completed event.
        /// </summary>
        private void OnObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompleted(object state) {
            if ((this.ObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompleted(this, new ObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState and forwards the five arguments as they are.
        /// </summary>
        public void ObtenhaHistoricoDeTarefaClienteByCodigoTarefaAsync(string IDApp, long CodigoCliente, long CodigoUsuario, long CodigoTarefa, long CodigoEquipamento) {
            this.ObtenhaHistoricoDeTarefaClienteByCodigoTarefaAsync(IDApp, CodigoCliente, CodigoUsuario, CodigoTarefa, CodigoEquipamento, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and packs the five arguments in the order the begin
        /// adapter reads them.
        /// </summary>
        public void ObtenhaHistoricoDeTarefaClienteByCodigoTarefaAsync(string IDApp, long CodigoCliente, long CodigoUsuario, long CodigoTarefa, long CodigoEquipamento, object userState) {
            if ((this.onBeginObtenhaHistoricoDeTarefaClienteByCodigoTarefaDelegate == null)) {
                this.onBeginObtenhaHistoricoDeTarefaClienteByCodigoTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaHistoricoDeTarefaClienteByCodigoTarefa);
            }
            if ((this.onEndObtenhaHistoricoDeTarefaClienteByCodigoTarefaDelegate == null)) {
                this.onEndObtenhaHistoricoDeTarefaClienteByCodigoTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaHistoricoDeTarefaClienteByCodigoTarefa);
            }
            if ((this.onObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompletedDelegate == null)) {
                this.onObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaHistoricoDeTarefaClienteByCodigoTarefaDelegate, new object[] {
                        IDApp,
                        CodigoCliente,
                        CodigoUsuario,
                        CodigoTarefa,
                        CodigoEquipamento}, this.onEndObtenhaHistoricoDeTarefaClienteByCodigoTarefaDelegate, this.onObtenhaHistoricoDeTarefaClienteByCodigoTarefaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Reloads one task's history by IDApp and CodigoTarefa through the channel. Like the
        /// lookup above, it returns a single TarefaApp.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginReloadHistoricoTarefa(string IDApp, long CodigoTarefa, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginReloadHistoricoTarefa(IDApp, CodigoTarefa, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TarefaApp Velnevia_WebServiceSoap.EndReloadHistoricoTarefa(System.IAsyncResult result) {
            // Waits for the reload reply through the channel's End call and surfaces any failure
            // as an exception.
            return base.Channel.EndReloadHistoricoTarefa(result);
        }
        
        /// <summary>
        /// Reads the string IDApp at 0 and the long CodigoTarefa at 1, in the same layout
        /// ReloadHistoricoTarefaAsync uses when packing.
        /// </summary>
        private System.IAsyncResult OnBeginReloadHistoricoTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoTarefa = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginReloadHistoricoTarefa(IDApp, CodigoTarefa, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reloaded task as the single result element.
        /// </summary>
        private object[] OnEndReloadHistoricoTarefa(System.IAsyncResult result) {
            TarefaApp retVal = ((Velnevia_WebServiceSoap)(this)).EndReloadHistoricoTarefa(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ReloadHistoricoTarefaCompleted only when subscribed, passing on error and
        /// cancellation as well as the result.
        /// </summary>
        private void OnReloadHistoricoTarefaCompleted(object state) {
            if ((this.ReloadHistoricoTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ReloadHistoricoTarefaCompleted(this, new ReloadHistoricoTarefaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void ReloadHistoricoTarefaAsync(string IDApp, long CodigoTarefa) {
            this.ReloadHistoricoTarefaAsync(IDApp, CodigoTarefa, null);
        }
        
        /// <summary>
        /// Caches the reload delegates lazily and then starts the call through InvokeAsync.
        /// </summary>
        public void ReloadHistoricoTarefaAsync(string IDApp, long CodigoTarefa, object userState) {
            if ((this.onBeginReloadHistoricoTarefaDelegate == null)) {
                this.onBeginReloadHistoricoTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginReloadHistoricoTarefa);
            }
            if ((this.onEndReloadHistoricoTarefaDelegate == null)) {
                this.onEndReloadHistoricoTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndReloadHistoricoTarefa);
            }
            if ((this.onReloadHistoricoTarefaCompletedDelegate == null)) {
                this.onReloadHistoricoTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnReloadHistoricoTarefaCompleted);
            }
            base.InvokeAsync(this.onBeginReloadHistoricoTarefaDelegate, new object[] {
                        IDApp,
                        CodigoTarefa}, this.onEndReloadHistoricoTarefaDelegate, this.onReloadHistoricoTarefaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Count query that takes the same six inputs as the history query, with the user code at
        /// position 2 under the name CodigoUser. It returns a long instead of a task list.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaQtdeTarefasHistoricoToDownload(string IDApp, long CodigoCliente, long CodigoUser, long UltimoIDApp, string DataApp, long CodigoEquipamento, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaQtdeTarefasHistoricoToDownload(IDApp, CodigoCliente, CodigoUser, UltimoIDApp, DataApp, CodigoEquipamento, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        long Velnevia_WebServiceSoap.EndObtenhaQtdeTarefasHistoricoToDownload(System.IAsyncResult result) {
            // Returns the count as a long from the channel's End call.
            return base.Channel.EndObtenhaQtdeTarefasHistoricoToDownload(result);
        }
        
        /// <summary>
        /// Unpacks the six values in the same layout as the history query, with strings at 0 and 4
        /// and longs elsewhere.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaQtdeTarefasHistoricoToDownload(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoCliente = ((long)(inValues[1]));
            long CodigoUser = ((long)(inValues[2]));
            long UltimoIDApp = ((long)(inValues[3]));
            string DataApp = ((string)(inValues[4]));
            long CodigoEquipamento = ((long)(inValues[5]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaQtdeTarefasHistoricoToDownload(IDApp, CodigoCliente, CodigoUser, UltimoIDApp, DataApp, CodigoEquipamento, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the long count into the array. For example, a count of 12 arrives in Results as a
        /// boxed 12L, so it must be unboxed as long, because unboxing it as int throws.
        /// </summary>
        private object[] OnEndObtenhaQtdeTarefasHistoricoToDownload(System.IAsyncResult result) {
            long retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaQtdeTarefasHistoricoToDownload(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ObtenhaQtdeTarefasHistoricoToDownloadCompleted only when a handler is attached,
        /// carrying the boxed count, error, cancelled flag and userState.
        /// </summary>
        private void OnObtenhaQtdeTarefasHistoricoToDownloadCompleted(object state) {
            if ((this.ObtenhaQtdeTarefasHistoricoToDownloadCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaQtdeTarefasHistoricoToDownloadCompleted(this, new ObtenhaQtdeTarefasHistoricoToDownloadCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
    }
}
