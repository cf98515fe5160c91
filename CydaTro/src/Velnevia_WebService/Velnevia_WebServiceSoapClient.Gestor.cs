/*
 * Wraps a SOAP service contract in the classic event-based asynchronous pattern on top of WCF's
 * ClientBase, suppressing the C# missing-XML-comment warning for the whole region. Each operation
 * follows the same chain. A public XxxAsync method boxes its arguments into an object array and
 * hands three cached delegates to ClientBase.InvokeAsync. InvokeAsync calls the OnBeginXxx
 * adapter, which unboxes the array by position and calls the explicit Begin implementation that
 * forwards to the channel. It later calls OnEndXxx, which packs the End result into an array, and
 * finally OnXxxCompleted, which raises the XxxCompleted event if anyone subscribed.
 */
#pragma warning disable 1591

namespace CydaTro.Velnevia_WebService {
    
    
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>, CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap {
        
        /// <summary>
        /// Explicit interface implementation, so it is reachable only through a
        /// Velnevia_WebServiceSoap reference; the attribute hides it from ordinary IntelliSense
        /// listings. It forwards both arguments, the callback and asyncState unchanged to the
        /// channel, so the IAsyncResult it returns is the one the channel produced.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetMotivosPausa(string IDApp, long CodigoSolicitante, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMotivosPausa(IDApp, CodigoSolicitante, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by the matching BeginGetMotivosPausa; a fault or
        /// transport error from the call surfaces here as an exception, not in Begin.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.MotivoPausaTarefaApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetMotivosPausa(System.IAsyncResult result) {
            return base.Channel.EndGetMotivosPausa(result);
        }
        
        /// <summary>
        /// Matches the BeginOperationDelegate shape that ClientBase.InvokeAsync calls. The inValues
        /// array is the one built in GetMotivosPausaAsync, so the index positions read here must
        /// stay in step with the order used there.
        /// </summary>
        private System.IAsyncResult OnBeginGetMotivosPausa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            // Unboxing needs the boxed value to be exactly a long; the array is filled from a long
            // parameter, so this holds unless the packing code changes type.
            long CodigoSolicitante = ((long)(inValues[1]));
            // The cast to the interface is needed because BeginGetMotivosPausa is implemented
            // explicitly and is not visible through this otherwise.
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetMotivosPausa(IDApp, CodigoSolicitante, callback, asyncState);
        }
        
        /// <summary>
        /// Matches EndOperationDelegate; whatever array it returns becomes
        /// InvokeAsyncCompletedEventArgs.Results, so the MotivoPausaTarefaApp array lands at index
        /// 0 for the completed event.
        /// </summary>
        private object[] OnEndGetMotivosPausa(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.MotivoPausaTarefaApp[] retVal = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetMotivosPausa(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passed to InvokeAsync as a SendOrPostCallback; ClientBase supplies an
        /// InvokeAsyncCompletedEventArgs as state, which carries the results, error, cancel flag
        /// and userState of this call.
        /// </summary>
        private void OnGetMotivosPausaCompleted(object state) {
            // With no subscriber the outcome, including any error, is dropped silently; nothing is
            // thrown back to the caller of GetMotivosPausaAsync.
            if ((this.GetMotivosPausaCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Copies the four parts into the operation-specific event args so handlers see the
                // result array alongside Error and Cancelled.
                this.GetMotivosPausaCompleted(this, new GetMotivosPausaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that starts the call with a null userState, so handlers cannot tell
        /// overlapping calls of this operation apart.
        /// </summary>
        public void GetMotivosPausaAsync(string IDApp, long CodigoSolicitante) {
            this.GetMotivosPausaAsync(IDApp, CodigoSolicitante, null);
        }
        
        /// <summary>
        /// userState is returned untouched in the completed event args, which lets a caller match
        /// results when several calls are in flight at once.
        /// </summary>
        public void GetMotivosPausaAsync(string IDApp, long CodigoSolicitante, object userState) {
            // The three delegates are created on first use and kept in fields, so later calls on
            // the same client reuse them instead of allocating new ones.
            if ((this.onBeginGetMotivosPausaDelegate == null)) {
                this.onBeginGetMotivosPausaDelegate = new BeginOperationDelegate(this.OnBeginGetMotivosPausa);
            }
            if ((this.onEndGetMotivosPausaDelegate == null)) {
                this.onEndGetMotivosPausaDelegate = new EndOperationDelegate(this.OnEndGetMotivosPausa);
            }
            if ((this.onGetMotivosPausaCompletedDelegate == null)) {
                this.onGetMotivosPausaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMotivosPausaCompleted);
            }
            // The argument array order here defines the indices that OnBeginGetMotivosPausa reads:
            // IDApp at 0, CodigoSolicitante at 1.
            base.InvokeAsync(this.onBeginGetMotivosPausaDelegate, new object[] {
                        IDApp,
                        CodigoSolicitante}, this.onEndGetMotivosPausaDelegate, this.onGetMotivosPausaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards eight service arguments plus callback and asyncState; the two date values
        /// travel as strings and are passed through with no parsing or formatting in this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginPauseContinueTarefa(string IDApp, long CodigoUser, long CodigoPausa, long CodigoTarefa, long CodigoMotivo, string DataInicio, string DataFim, string Justificativa, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPauseContinueTarefa(IDApp, CodigoUser, CodigoPausa, CodigoTarefa, CodigoMotivo, DataInicio, DataFim, Justificativa, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the long produced by the service for this call; the meaning of the value is not
        /// interpreted here.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        long CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndPauseContinueTarefa(System.IAsyncResult result) {
            return base.Channel.EndPauseContinueTarefa(result);
        }
        
        /// <summary>
        /// Unpacks eight positional values, indices 0 through 7, in the same order
        /// PauseContinueTarefaAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginPauseContinueTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            // Indices 1 to 4 are all longs, so a reordering among them would not fail a cast:
            // swapping CodigoUser and CodigoPausa in the packed array would send each value in the
            // other's place without any exception.
            long CodigoPausa = ((long)(inValues[2]));
            long CodigoTarefa = ((long)(inValues[3]));
            long CodigoMotivo = ((long)(inValues[4]));
            // Indices 5 to 7 are strings; a null here unboxes without error and is sent as given.
            string DataInicio = ((string)(inValues[5]));
            string DataFim = ((string)(inValues[6]));
            string Justificativa = ((string)(inValues[7]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginPauseContinueTarefa(IDApp, CodigoUser, CodigoPausa, CodigoTarefa, CodigoMotivo, DataInicio, DataFim, Justificativa, callback, asyncState);
        }
        
        private object[] OnEndPauseContinueTarefa(System.IAsyncResult result) {
            // The long result is boxed into a one-element array so it reaches
            // PauseContinueTarefaCompletedEventArgs as Results[0].
            long retVal = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndPauseContinueTarefa(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises PauseContinueTarefaCompleted only when a handler is attached; otherwise the
        /// returned long and any error are discarded.
        /// </summary>
        private void OnPauseContinueTarefaCompleted(object state) {
            if ((this.PauseContinueTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PauseContinueTarefaCompleted(this, new PauseContinueTarefaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same operation with a null userState.
        /// </summary>
        public void PauseContinueTarefaAsync(string IDApp, long CodigoUser, long CodigoPausa, long CodigoTarefa, long CodigoMotivo, string DataInicio, string DataFim, string Justificativa) {
            this.PauseContinueTarefaAsync(IDApp, CodigoUser, CodigoPausa, CodigoTarefa, CodigoMotivo, DataInicio, DataFim, Justificativa, null);
        }
        
        /// <summary>
        /// Delegates are created lazily once per client instance and reused on every later call of
        /// this operation.
        /// </summary>
        public void PauseContinueTarefaAsync(string IDApp, long CodigoUser, long CodigoPausa, long CodigoTarefa, long CodigoMotivo, string DataInicio, string DataFim, string Justificativa, object userState) {
            if ((this.onBeginPauseContinueTarefaDelegate == null)) {
                this.onBeginPauseContinueTarefaDelegate = new BeginOperationDelegate(this.OnBeginPauseContinueTarefa);
            }
            if ((this.onEndPauseContinueTarefaDelegate == null)) {
                this.onEndPauseContinueTarefaDelegate = new EndOperationDelegate(this.OnEndPauseContinueTarefa);
            }
            if ((this.onPauseContinueTarefaCompletedDelegate == null)) {
                this.onPauseContinueTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPauseContinueTarefaCompleted);
            }
            // Packing order must mirror OnBeginPauseContinueTarefa: IDApp, CodigoUser,
            // CodigoPausa, CodigoTarefa, CodigoMotivo, DataInicio, DataFim, Justificativa at
            // indices 0 to 7.
            base.InvokeAsync(this.onBeginPauseContinueTarefaDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoPausa,
                        CodigoTarefa,
                        CodigoMotivo,
                        DataInicio,
                        DataFim,
                        Justificativa}, this.onEndPauseContinueTarefaDelegate, this.onPauseContinueTarefaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards five service arguments, including the bool ApenasTarefa, straight to the
        /// channel's Begin call.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGereRollBackMovimentacaoCancelamento(string IdApp, long CodigoUser, long CodigoEquipamento, long CodigoTarefa, bool ApenasTarefa, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGereRollBackMovimentacaoCancelamento(IdApp, CodigoUser, CodigoEquipamento, CodigoTarefa, ApenasTarefa, callback, asyncState);
        }
        
        /// <summary>
        /// Although the operation returns nothing, End still has to be called to complete the
        /// exchange and to surface any fault as an exception.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        void CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGereRollBackMovimentacaoCancelamento(System.IAsyncResult result) {
            base.Channel.EndGereRollBackMovimentacaoCancelamento(result);
        }
        
        private System.IAsyncResult OnBeginGereRollBackMovimentacaoCancelamento(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoEquipamento = ((long)(inValues[2]));
            long CodigoTarefa = ((long)(inValues[3]));
            // The bool at index 4 must be boxed as a bool; the array is built from the bool
            // parameter, so the cast holds.
            bool ApenasTarefa = ((bool)(inValues[4]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGereRollBackMovimentacaoCancelamento(IdApp, CodigoUser, CodigoEquipamento, CodigoTarefa, ApenasTarefa, callback, asyncState);
        }
        
        /// <summary>
        /// No return value exists, so null is handed back as Results; the completed event therefore
        /// carries only error, cancel and userState information.
        /// </summary>
        private object[] OnEndGereRollBackMovimentacaoCancelamento(System.IAsyncResult result) {
            ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGereRollBackMovimentacaoCancelamento(result);
            return null;
        }
        
        /// <summary>
        /// Raises GereRollBackMovimentacaoCancelamentoCompleted when subscribed; the state is still
        /// an InvokeAsyncCompletedEventArgs even though its Results is null.
        /// </summary>
        private void OnGereRollBackMovimentacaoCancelamentoCompleted(object state) {
            if ((this.GereRollBackMovimentacaoCancelamentoCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Uses the plain AsyncCompletedEventArgs because there is no result to expose;
                // handlers should check Error to learn whether the call failed.
                this.GereRollBackMovimentacaoCancelamentoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same operation with a null userState.
        /// </summary>
        public void GereRollBackMovimentacaoCancelamentoAsync(string IdApp, long CodigoUser, long CodigoEquipamento, long CodigoTarefa, bool ApenasTarefa) {
            this.GereRollBackMovimentacaoCancelamentoAsync(IdApp, CodigoUser, CodigoEquipamento, CodigoTarefa, ApenasTarefa, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the begin, end and completed delegates before starting the
        /// call.
        /// </summary>
        public void GereRollBackMovimentacaoCancelamentoAsync(string IdApp, long CodigoUser, long CodigoEquipamento, long CodigoTarefa, bool ApenasTarefa, object userState) {
            if ((this.onBeginGereRollBackMovimentacaoCancelamentoDelegate == null)) {
                this.onBeginGereRollBackMovimentacaoCancelamentoDelegate = new BeginOperationDelegate(this.OnBeginGereRollBackMovimentacaoCancelamento);
            }
            if ((this.onEndGereRollBackMovimentacaoCancelamentoDelegate == null)) {
                this.onEndGereRollBackMovimentacaoCancelamentoDelegate = new EndOperationDelegate(this.OnEndGereRollBackMovimentacaoCancelamento);
            }
            if ((this.onGereRollBackMovimentacaoCancelamentoCompletedDelegate == null)) {
                this.onGereRollBackMovimentacaoCancelamentoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGereRollBackMovimentacaoCancelamentoCompleted);
            }
            // Array order IdApp, CodigoUser, CodigoEquipamento, CodigoTarefa, ApenasTarefa must
            // match indices 0 to 4 read by OnBeginGereRollBackMovimentacaoCancelamento.
            base.InvokeAsync(this.onBeginGereRollBackMovimentacaoCancelamentoDelegate, new object[] {
                        IdApp,
                        CodigoUser,
                        CodigoEquipamento,
                        CodigoTarefa,
                        ApenasTarefa}, this.onEndGereRollBackMovimentacaoCancelamentoDelegate, this.onGereRollBackMovimentacaoCancelamentoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards IdApp, CodigoUser and the Filtro string unchanged; no filtering happens on the
        /// client side.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetResumoTarefasAppGestor(string IdApp, long CodigoUser, string Filtro, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetResumoTarefasAppGestor(IdApp, CodigoUser, Filtro, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.ResumoTarefaAppGestor[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetResumoTarefasAppGestor(System.IAsyncResult result) {
            return base.Channel.EndGetResumoTarefasAppGestor(result);
        }
        
        /// <summary>
        /// Reads a string, a long and a string at indices 0, 1 and 2, matching the packing in
        /// GetResumoTarefasAppGestorAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetResumoTarefasAppGestor(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            string Filtro = ((string)(inValues[2]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetResumoTarefasAppGestor(IdApp, CodigoUser, Filtro, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the ResumoTarefaAppGestor array as Results[0]; if the service returns null,
        /// Results[0] is null rather than an empty array.
        /// </summary>
        private object[] OnEndGetResumoTarefasAppGestor(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.ResumoTarefaAppGestor[] retVal = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetResumoTarefasAppGestor(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetResumoTarefasAppGestorCompleted only when a handler is attached.
        /// </summary>
        private void OnGetResumoTarefasAppGestorCompleted(object state) {
            if ((this.GetResumoTarefasAppGestorCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetResumoTarefasAppGestorCompleted(this, new GetResumoTarefasAppGestorCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same operation with a null userState.
        /// </summary>
        public void GetResumoTarefasAppGestorAsync(string IdApp, long CodigoUser, string Filtro) {
            this.GetResumoTarefasAppGestorAsync(IdApp, CodigoUser, Filtro, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the three delegates, then starts the call through InvokeAsync.
        /// </summary>
        public void GetResumoTarefasAppGestorAsync(string IdApp, long CodigoUser, string Filtro, object userState) {
            if ((this.onBeginGetResumoTarefasAppGestorDelegate == null)) {
                this.onBeginGetResumoTarefasAppGestorDelegate = new BeginOperationDelegate(this.OnBeginGetResumoTarefasAppGestor);
            }
            if ((this.onEndGetResumoTarefasAppGestorDelegate == null)) {
                this.onEndGetResumoTarefasAppGestorDelegate = new EndOperationDelegate(this.OnEndGetResumoTarefasAppGestor);
            }
            if ((this.onGetResumoTarefasAppGestorCompletedDelegate == null)) {
                this.onGetResumoTarefasAppGestorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetResumoTarefasAppGestorCompleted);
            }
            base.InvokeAsync(this.onBeginGetResumoTarefasAppGestorDelegate, new object[] {
                        IdApp,
                        CodigoUser,
                        Filtro}, this.onEndGetResumoTarefasAppGestorDelegate, this.onGetResumoTarefasAppGestorCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same argument shape as GetResumoTarefasAppGestor but a different service operation,
        /// whose End returns TarefaApp items.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetTarefasAppGestor(string IdApp, long CodigoUser, string Filtro, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTarefasAppGestor(IdApp, CodigoUser, Filtro, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.TarefaApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetTarefasAppGestor(System.IAsyncResult result) {
            return base.Channel.EndGetTarefasAppGestor(result);
        }
        
        /// <summary>
        /// Indices 0 to 2 hold IdApp, CodigoUser and Filtro, in the order GetTarefasAppGestorAsync
        /// packs them.
        /// </summary>
        private System.IAsyncResult OnBeginGetTarefasAppGestor(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            string Filtro = ((string)(inValues[2]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetTarefasAppGestor(IdApp, CodigoUser, Filtro, callback, asyncState);
        }
        
        /// <summary>
        /// The TarefaApp array becomes Results[0] for GetTarefasAppGestorCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetTarefasAppGestor(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.TarefaApp[] retVal = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetTarefasAppGestor(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetTarefasAppGestorCompleted only when subscribed; errors and results are
        /// otherwise dropped.
        /// </summary>
        private void OnGetTarefasAppGestorCompleted(object state) {
            if ((this.GetTarefasAppGestorCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetTarefasAppGestorCompleted(this, new GetTarefasAppGestorCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same operation with a null userState.
        /// </summary>
        public void GetTarefasAppGestorAsync(string IdApp, long CodigoUser, string Filtro) {
            this.GetTarefasAppGestorAsync(IdApp, CodigoUser, Filtro, null);
        }
        
        /// <summary>
        /// The delegate fields for this operation are filled on first call and reused afterwards.
        /// </summary>
        public void GetTarefasAppGestorAsync(string IdApp, long CodigoUser, string Filtro, object userState) {
            if ((this.onBeginGetTarefasAppGestorDelegate == null)) {
                this.onBeginGetTarefasAppGestorDelegate = new BeginOperationDelegate(this.OnBeginGetTarefasAppGestor);
            }
            if ((this.onEndGetTarefasAppGestorDelegate == null)) {
                this.onEndGetTarefasAppGestorDelegate = new EndOperationDelegate(this.OnEndGetTarefasAppGestor);
            }
            if ((this.onGetTarefasAppGestorCompletedDelegate == null)) {
                this.onGetTarefasAppGestorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTarefasAppGestorCompleted);
            }
            base.InvokeAsync(this.onBeginGetTarefasAppGestorDelegate, new object[] {
                        IdApp,
                        CodigoUser,
                        Filtro}, this.onEndGetTarefasAppGestorDelegate, this.onGetTarefasAppGestorCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards IDApp and CodigoUser; the End side returns an int.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetTipoUser(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTipoUser(IDApp, CodigoUser, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        int CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetTipoUser(System.IAsyncResult result) {
            return base.Channel.EndGetTipoUser(result);
        }
        
        /// <summary>
        /// Two positional values: the string at index 0 and the long at index 1.
        /// </summary>
        private System.IAsyncResult OnBeginGetTipoUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetTipoUser(IDApp, CodigoUser, callback, asyncState);
        }
        
        /// <summary>
        /// The int result is boxed into a one-element array; handlers reach it through
        /// GetTipoUserCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetTipoUser(System.IAsyncResult result) {
            int retVal = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetTipoUser(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetTipoUserCompleted only when a handler is attached.
        /// </summary>
        private void OnGetTipoUserCompleted(object state) {
            if ((this.GetTipoUserCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetTipoUserCompleted(this, new GetTipoUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same operation with a null userState.
        /// </summary>
        public void GetTipoUserAsync(string IDApp, long CodigoUser) {
            this.GetTipoUserAsync(IDApp, CodigoUser, null);
        }
        
        /// <summary>
        /// Lazily creates the cached delegates for this operation before calling InvokeAsync.
        /// </summary>
        public void GetTipoUserAsync(string IDApp, long CodigoUser, object userState) {
            if ((this.onBeginGetTipoUserDelegate == null)) {
                this.onBeginGetTipoUserDelegate = new BeginOperationDelegate(this.OnBeginGetTipoUser);
            }
            if ((this.onEndGetTipoUserDelegate == null)) {
                this.onEndGetTipoUserDelegate = new EndOperationDelegate(this.OnEndGetTipoUser);
            }
            if ((this.onGetTipoUserCompletedDelegate == null)) {
                this.onGetTipoUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTipoUserCompleted);
            }
            base.InvokeAsync(this.onBeginGetTipoUserDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndGetTipoUserDelegate, this.onGetTipoUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Extends the GetTarefasAppGestor argument list with the bool OutrasAgendas and the string
        /// UserToken, both forwarded unchanged to the channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetTarefasAppGestorPaginacao(string IDApp, long CodigoUser, string Filtro, bool OutrasAgendas, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTarefasAppGestorPaginacao(IDApp, CodigoUser, Filtro, OutrasAgendas, UserToken, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.TarefaApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetTarefasAppGestorPaginacao(System.IAsyncResult result) {
            return base.Channel.EndGetTarefasAppGestorPaginacao(result);
        }
        
        /// <summary>
        /// Five positional values: string, long, string, bool, string at indices 0 to 4.
        /// </summary>
        private System.IAsyncResult OnBeginGetTarefasAppGestorPaginacao(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            string Filtro = ((string)(inValues[2]));
            // A bool must sit at index 3 and a string at index 4; mixing up their order in the
            // packing array would raise InvalidCastException here when the call starts.
            bool OutrasAgendas = ((bool)(inValues[3]));
            string UserToken = ((string)(inValues[4]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetTarefasAppGestorPaginacao(IDApp, CodigoUser, Filtro, OutrasAgendas, UserToken, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the TarefaApp array as Results[0].
        /// </summary>
        private object[] OnEndGetTarefasAppGestorPaginacao(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.TarefaApp[] retVal = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetTarefasAppGestorPaginacao(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetTarefasAppGestorPaginacaoCompleted only when subscribed.
        /// </summary>
        private void OnGetTarefasAppGestorPaginacaoCompleted(object state) {
            if ((this.GetTarefasAppGestorPaginacaoCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetTarefasAppGestorPaginacaoCompleted(this, new GetTarefasAppGestorPaginacaoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same operation with a null userState.
        /// </summary>
        public void GetTarefasAppGestorPaginacaoAsync(string IDApp, long CodigoUser, string Filtro, bool OutrasAgendas, string UserToken) {
            this.GetTarefasAppGestorPaginacaoAsync(IDApp, CodigoUser, Filtro, OutrasAgendas, UserToken, null);
        }
        
        /// <summary>
        /// Creates the three delegates on first use and keeps them for later calls.
        /// </summary>
        public void GetTarefasAppGestorPaginacaoAsync(string IDApp, long CodigoUser, string Filtro, bool OutrasAgendas, string UserToken, object userState) {
            if ((this.onBeginGetTarefasAppGestorPaginacaoDelegate == null)) {
                this.onBeginGetTarefasAppGestorPaginacaoDelegate = new BeginOperationDelegate(this.OnBeginGetTarefasAppGestorPaginacao);
            }
            if ((this.onEndGetTarefasAppGestorPaginacaoDelegate == null)) {
                this.onEndGetTarefasAppGestorPaginacaoDelegate = new EndOperationDelegate(this.OnEndGetTarefasAppGestorPaginacao);
            }
            if ((this.onGetTarefasAppGestorPaginacaoCompletedDelegate == null)) {
                this.onGetTarefasAppGestorPaginacaoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTarefasAppGestorPaginacaoCompleted);
            }
            // Array order IDApp, CodigoUser, Filtro, OutrasAgendas, UserToken must match
            // OnBeginGetTarefasAppGestorPaginacao.
            base.InvokeAsync(this.onBeginGetTarefasAppGestorPaginacaoDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        Filtro,
                        OutrasAgendas,
                        UserToken}, this.onEndGetTarefasAppGestorPaginacaoDelegate, this.onGetTarefasAppGestorPaginacaoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards IDApp and CodigoUser; the End side returns a ResumoGpsAppGestor array.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetResumoGpsGestor(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetResumoGpsGestor(IDApp, CodigoUser, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.ResumoGpsAppGestor[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetResumoGpsGestor(System.IAsyncResult result) {
            return base.Channel.EndGetResumoGpsGestor(result);
        }
        
        /// <summary>
        /// Reads the string at index 0 and the long at index 1.
        /// </summary>
        private System.IAsyncResult OnBeginGetResumoGpsGestor(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetResumoGpsGestor(IDApp, CodigoUser, callback, asyncState);
        }
        
        /// <summary>
        /// The ResumoGpsAppGestor array becomes Results[0].
        /// </summary>
        private object[] OnEndGetResumoGpsGestor(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.ResumoGpsAppGestor[] retVal = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetResumoGpsGestor(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetResumoGpsGestorCompleted only when a handler is attached.
        /// </summary>
        private void OnGetResumoGpsGestorCompleted(object state) {
            if ((this.GetResumoGpsGestorCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetResumoGpsGestorCompleted(this, new GetResumoGpsGestorCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same operation with a null userState.
        /// </summary>
        public void GetResumoGpsGestorAsync(string IDApp, long CodigoUser) {
            this.GetResumoGpsGestorAsync(IDApp, CodigoUser, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the three delegates, then starts the call.
        /// </summary>
        public void GetResumoGpsGestorAsync(string IDApp, long CodigoUser, object userState) {
            if ((this.onBeginGetResumoGpsGestorDelegate == null)) {
                this.onBeginGetResumoGpsGestorDelegate = new BeginOperationDelegate(this.OnBeginGetResumoGpsGestor);
            }
            if ((this.onEndGetResumoGpsGestorDelegate == null)) {
                this.onEndGetResumoGpsGestorDelegate = new EndOperationDelegate(this.OnEndGetResumoGpsGestor);
            }
            if ((this.onGetResumoGpsGestorCompletedDelegate == null)) {
                this.onGetResumoGpsGestorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetResumoGpsGestorCompleted);
            }
            base.InvokeAsync(this.onBeginGetResumoGpsGestorDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndGetResumoGpsGestorDelegate, this.onGetResumoGpsGestorCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards IdApp, CodigoUser and the long UltimoID unchanged; the End side returns
        /// CheckListApp items.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetChecklistsLote(string IdApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetChecklistsLote(IdApp, CodigoUser, UltimoID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.CheckListApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetChecklistsLote(System.IAsyncResult result) {
            return base.Channel.EndGetChecklistsLote(result);
        }
        
        /// <summary>
        /// Three positional values: string at 0, then longs at 1 and 2; swapping the two longs in
        /// the packing array would pass silently with the values exchanged.
        /// </summary>
        private System.IAsyncResult OnBeginGetChecklistsLote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long UltimoID = ((long)(inValues[2]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetChecklistsLote(IdApp, CodigoUser, UltimoID, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the CheckListApp array as Results[0] for GetChecklistsLoteCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetChecklistsLote(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.CheckListApp[] retVal = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetChecklistsLote(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetChecklistsLoteCompleted only when subscribed.
        /// </summary>
        private void OnGetChecklistsLoteCompleted(object state) {
            if ((this.GetChecklistsLoteCompleted != null)) {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetChecklistsLoteCompleted(this, new GetChecklistsLoteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards to the overload that takes a userState, passing null.
        /// </summary>
        public void GetChecklistsLoteAsync(string IdApp, long CodigoUser, long UltimoID) {
            this.GetChecklistsLoteAsync(IdApp, CodigoUser, UltimoID, null);
        }
    }
}

#pragma warning restore 1591
