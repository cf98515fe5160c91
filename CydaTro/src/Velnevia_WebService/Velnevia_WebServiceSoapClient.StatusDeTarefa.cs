#pragma warning disable 1591

namespace CydaTro.Velnevia_WebService {
    
    
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        
        /// <summary>
        /// Runs when ClientBase.InvokeAsync starts the operation, with inValues being the
        /// 16-element array built in SalveStatusTarefaAsync. Each cast reads a fixed position, so
        /// the order here must match that array exactly; for example, DataTarefaApp is index 15,
        /// the last. The casts unbox, and unboxing needs the exact boxed type: an int placed at
        /// index 1, where a long is read, throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginSalveStatusTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoTarefa = ((long)(inValues[1]));
            int CodigoStatus = ((int)(inValues[2]));
            string DataStatus = ((string)(inValues[3]));
            bool TemPosicao = ((bool)(inValues[4]));
            double Latitude = ((double)(inValues[5]));
            double Longitude = ((double)(inValues[6]));
            int Precisao = ((int)(inValues[7]));
            int Bateria = ((int)(inValues[8]));
            int Provider = ((int)(inValues[9]));
            bool ProvedorGpsAtivo = ((bool)(inValues[10]));
            string Operadora = ((string)(inValues[11]));
            int OperacaoGps = ((int)(inValues[12]));
            bool Manual = ((bool)(inValues[13]));
            int Distancia = ((int)(inValues[14]));
            string DataTarefaApp = ((string)(inValues[15]));
            // Casting this to the interface reaches the explicit interface implementation, which
            // cannot be called through the class type itself. The callback and asyncState are the
            // ones ClientBase supplied, which is how ClientBase learns that the channel call has
            // finished.
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveStatusTarefa(IDApp, CodigoTarefa, CodigoStatus, DataStatus, TemPosicao, Latitude, Longitude, Precisao, Bateria, Provider, ProvedorGpsAtivo, Operadora, OperacaoGps, Manual, Distancia, DataTarefaApp, callback, asyncState);
        }
        
        /// <summary>
        /// Called by ClientBase once the channel call has finished. EndSalveStatusTarefa rethrows
        /// any fault from the call, and ClientBase reports it as the Error of the completed event.
        /// </summary>
        private object[] OnEndSalveStatusTarefa(System.IAsyncResult result) {
            RetCadStatusTarefa retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveStatusTarefa(result);
            // This one-element array becomes e.Results in OnSalveStatusTarefaCompleted, so the
            // RetCadStatusTarefa sits at index 0.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// ClientBase posts this through the synchronization context captured when InvokeAsync was
        /// called, so in a UI app the handler runs on the thread that started the call. state is
        /// the InvokeAsyncCompletedEventArgs that ClientBase built.
        /// </summary>
        private void OnSalveStatusTarefaCompleted(object state) {
            // With no handler attached, the outcome of the call, including any error, is dropped
            // without notice.
            if ((this.SalveStatusTarefaCompleted != null)) {
                // The cast only holds for the state object ClientBase passes; any other object
                // would throw here.
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Builds the typed args from the results, the error, the cancel flag and the
                // caller's userState, in that order.
                this.SalveStatusTarefaCompleted(this, new SalveStatusTarefaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Short form that passes a null userState, so handlers cannot tell overlapping calls made
        /// this way apart by UserState.
        /// </summary>
        public void SalveStatusTarefaAsync(string IDApp, long CodigoTarefa, int CodigoStatus, string DataStatus, bool TemPosicao, double Latitude, double Longitude, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, int OperacaoGps, bool Manual, int Distancia, string DataTarefaApp) {
            this.SalveStatusTarefaAsync(IDApp, CodigoTarefa, CodigoStatus, DataStatus, TemPosicao, Latitude, Longitude, Precisao, Bateria, Provider, ProvedorGpsAtivo, Operadora, OperacaoGps, Manual, Distancia, DataTarefaApp, null);
        }
        
        /// <summary>
        /// Returns at once; the reply or the error arrives only through SalveStatusTarefaCompleted.
        /// userState flows unchanged to the event's UserState and lets a handler match each result
        /// to its request.
        /// </summary>
        public void SalveStatusTarefaAsync(string IDApp, long CodigoTarefa, int CodigoStatus, string DataStatus, bool TemPosicao, double Latitude, double Longitude, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, int OperacaoGps, bool Manual, int Distancia, string DataTarefaApp, object userState) {
            // The three delegates are created on the first call and kept in fields, so later calls
            // reuse them instead of allocating new ones each time.
            if ((this.onBeginSalveStatusTarefaDelegate == null)) {
                this.onBeginSalveStatusTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveStatusTarefa);
            }
            if ((this.onEndSalveStatusTarefaDelegate == null)) {
                this.onEndSalveStatusTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveStatusTarefa);
            }
            if ((this.onSalveStatusTarefaCompletedDelegate == null)) {
                this.onSalveStatusTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveStatusTarefaCompleted);
            }
            // This array order is the contract with OnBeginSalveStatusTarefa: sixteen values,
            // IDApp at 0 through DataTarefaApp at 15. Adding or moving a parameter means changing
            // both places together. Value-type arguments are boxed here with their declared types,
            // which is what the unboxing casts on the other side expect.
            base.InvokeAsync(this.onBeginSalveStatusTarefaDelegate, new object[] {
                        IDApp,
                        CodigoTarefa,
                        CodigoStatus,
                        DataStatus,
                        TemPosicao,
                        Latitude,
                        Longitude,
                        Precisao,
                        Bateria,
                        Provider,
                        ProvedorGpsAtivo,
                        Operadora,
                        OperacaoGps,
                        Manual,
                        Distancia,
                        DataTarefaApp}, this.onEndSalveStatusTarefaDelegate, this.onSalveStatusTarefaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// These explicit interface members forward straight to the channel. The private On*
        /// methods reach them by casting this to Velnevia_WebServiceSoap.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveAusencia(string IDApp, AusenciaTarefaApp ausencia, long codigoUsuario, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveAusencia(IDApp, ausencia, codigoUsuario, UserToken, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult returned by BeginSalveAusencia, and it rethrows any fault
        /// the service call produced.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetornoSalvaAusencia Velnevia_WebServiceSoap.EndSalveAusencia(System.IAsyncResult result) {
            return base.Channel.EndSalveAusencia(result);
        }
        
        /// <summary>
        /// Reads four positions, matching the array in SalveAusenciaAsync: IDApp at 0, ausencia at
        /// 1, codigoUsuario at 2 and UserToken at 3. ausencia is a reference type, so its cast
        /// accepts null, while the value at index 2 must be a boxed long.
        /// </summary>
        private System.IAsyncResult OnBeginSalveAusencia(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            AusenciaTarefaApp ausencia = ((AusenciaTarefaApp)(inValues[1]));
            long codigoUsuario = ((long)(inValues[2]));
            string UserToken = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveAusencia(IDApp, ausencia, codigoUsuario, UserToken, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the RetornoSalvaAusencia as the only element of the results handed on to
        /// SalveAusenciaCompleted.
        /// </summary>
        private object[] OnEndSalveAusencia(System.IAsyncResult result) {
            RetornoSalvaAusencia retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveAusencia(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it builds the typed
        /// SalveAusenciaCompletedEventArgs from the results, error, cancel flag and user state.
        /// </summary>
        private void OnSalveAusenciaCompleted(object state) {
            if ((this.SalveAusenciaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveAusenciaCompleted(this, new SalveAusenciaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Short form with a null userState.
        /// </summary>
        public void SalveAusenciaAsync(string IDApp, AusenciaTarefaApp ausencia, long codigoUsuario, string UserToken) {
            this.SalveAusenciaAsync(IDApp, ausencia, codigoUsuario, UserToken, null);
        }
        
        /// <summary>
        /// Starts the call without blocking; the service's reply or error is delivered only through
        /// SalveAusenciaCompleted.
        /// </summary>
        public void SalveAusenciaAsync(string IDApp, AusenciaTarefaApp ausencia, long codigoUsuario, string UserToken, object userState) {
            // Uses the same lazy delegate setup as the status operation, with its own three fields
            // for this operation.
            if ((this.onBeginSalveAusenciaDelegate == null)) {
                this.onBeginSalveAusenciaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveAusencia);
            }
            if ((this.onEndSalveAusenciaDelegate == null)) {
                this.onEndSalveAusenciaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveAusencia);
            }
            if ((this.onSalveAusenciaCompletedDelegate == null)) {
                this.onSalveAusenciaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveAusenciaCompleted);
            }
            // The order IDApp, ausencia, codigoUsuario, UserToken must stay in step with the
            // indexes read in OnBeginSalveAusencia.
            base.InvokeAsync(this.onBeginSalveAusenciaDelegate, new object[] {
                        IDApp,
                        ausencia,
                        codigoUsuario,
                        UserToken}, this.onEndSalveAusenciaDelegate, this.onSalveAusenciaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Like the other explicit members, this can only be reached through a
        /// Velnevia_WebServiceSoap reference. The EditorBrowsable Advanced setting hides it from
        /// IntelliSense by default.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveEditeServico(string IDApp, ServicoOrcamentoApp servicoApp, long codigoUsuario, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveEditeServico(IDApp, servicoApp, codigoUsuario, UserToken, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetornoSalvaServico Velnevia_WebServiceSoap.EndSalveEditeServico(System.IAsyncResult result) {
            return base.Channel.EndSalveEditeServico(result);
        }
        
        /// <summary>
        /// servicoApp at index 1 is cast to ServicoOrcamentoApp; any other object type there throws
        /// InvalidCastException before the channel call is started.
        /// </summary>
        private System.IAsyncResult OnBeginSalveEditeServico(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            ServicoOrcamentoApp servicoApp = ((ServicoOrcamentoApp)(inValues[1]));
            long codigoUsuario = ((long)(inValues[2]));
            string UserToken = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveEditeServico(IDApp, servicoApp, codigoUsuario, UserToken, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the RetornoSalvaServico as the only element of the results.
        /// </summary>
        private object[] OnEndSalveEditeServico(System.IAsyncResult result) {
            RetornoSalvaServico retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveEditeServico(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SalveEditeServicoCompleted with SalveEditeServicoCompletedEventArgs, and is
        /// skipped entirely when no handler is attached.
        /// </summary>
        private void OnSalveEditeServicoCompleted(object state) {
            if ((this.SalveEditeServicoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveEditeServicoCompleted(this, new SalveEditeServicoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes the call to the overload below with userState set to null.
        /// </summary>
        public void SalveEditeServicoAsync(string IDApp, ServicoOrcamentoApp servicoApp, long codigoUsuario, string UserToken) {
            this.SalveEditeServicoAsync(IDApp, servicoApp, codigoUsuario, UserToken, null);
        }
        
        /// <summary>
        /// Each operation keeps its own three delegate fields, so calls to different operations
        /// never share or overwrite each other's delegates.
        /// </summary>
        public void SalveEditeServicoAsync(string IDApp, ServicoOrcamentoApp servicoApp, long codigoUsuario, string UserToken, object userState) {
            if ((this.onBeginSalveEditeServicoDelegate == null)) {
                this.onBeginSalveEditeServicoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveEditeServico);
            }
            if ((this.onEndSalveEditeServicoDelegate == null)) {
                this.onEndSalveEditeServicoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveEditeServico);
            }
            if ((this.onSalveEditeServicoCompletedDelegate == null)) {
                this.onSalveEditeServicoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveEditeServicoCompleted);
            }
            // The order IDApp, servicoApp, codigoUsuario, UserToken must match the indexes in
            // OnBeginSalveEditeServico.
            base.InvokeAsync(this.onBeginSalveEditeServicoDelegate, new object[] {
                        IDApp,
                        servicoApp,
                        codigoUsuario,
                        UserToken}, this.onEndSalveEditeServicoDelegate, this.onSalveEditeServicoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Hands the call straight to the channel along with the ClientBase callback, so completion
        /// is routed back to OnEndSalveEditeProduto.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveEditeProduto(string IDApp, ProdutoApp produto, long codigoUsuario, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveEditeProduto(IDApp, produto, codigoUsuario, UserToken, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetornoSalvaProduto Velnevia_WebServiceSoap.EndSalveEditeProduto(System.IAsyncResult result) {
            return base.Channel.EndSalveEditeProduto(result);
        }
        
        /// <summary>
        /// produto at index 1 must be a ProdutoApp or null, and codigoUsuario at index 2 must be a
        /// boxed long.
        /// </summary>
        private System.IAsyncResult OnBeginSalveEditeProduto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            ProdutoApp produto = ((ProdutoApp)(inValues[1]));
            long codigoUsuario = ((long)(inValues[2]));
            string UserToken = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveEditeProduto(IDApp, produto, codigoUsuario, UserToken, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the RetornoSalvaProduto as the single entry of e.Results.
        /// </summary>
        private object[] OnEndSalveEditeProduto(System.IAsyncResult result) {
            RetornoSalvaProduto retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveEditeProduto(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// The typed event args carry the RetornoSalvaProduto taken from the results array; nothing
        /// is raised without a subscriber.
        /// </summary>
        private void OnSalveEditeProdutoCompleted(object state) {
            if ((this.SalveEditeProdutoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveEditeProdutoCompleted(this, new SalveEditeProdutoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SalveEditeProdutoAsync(string IDApp, ProdutoApp produto, long codigoUsuario, string UserToken) {
            this.SalveEditeProdutoAsync(IDApp, produto, codigoUsuario, UserToken, null);
        }
        
        /// <summary>
        /// Returns at once; the outcome is delivered only through SalveEditeProdutoCompleted.
        /// </summary>
        public void SalveEditeProdutoAsync(string IDApp, ProdutoApp produto, long codigoUsuario, string UserToken, object userState) {
            if ((this.onBeginSalveEditeProdutoDelegate == null)) {
                this.onBeginSalveEditeProdutoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveEditeProduto);
            }
            if ((this.onEndSalveEditeProdutoDelegate == null)) {
                this.onEndSalveEditeProdutoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveEditeProduto);
            }
            if ((this.onSalveEditeProdutoCompletedDelegate == null)) {
                this.onSalveEditeProdutoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveEditeProdutoCompleted);
            }
            // The array order must mirror the four indexes read in OnBeginSalveEditeProduto.
            base.InvokeAsync(this.onBeginSalveEditeProdutoDelegate, new object[] {
                        IDApp,
                        produto,
                        codigoUsuario,
                        UserToken}, this.onEndSalveEditeProdutoDelegate, this.onSalveEditeProdutoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This operation returns no value, so the matching End member below is void.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginAtualizeTarefaVisualizada(string IDApp, long CodigoTarefa, string DataVisualizacao, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAtualizeTarefaVisualizada(IDApp, CodigoTarefa, DataVisualizacao, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndAtualizeTarefaVisualizada(System.IAsyncResult result) {
            // Still has to be called even though there is no result, both to finish the call and
            // to surface any fault.
            base.Channel.EndAtualizeTarefaVisualizada(result);
        }
        
        /// <summary>
        /// Reads three positions: IDApp at 0, CodigoTarefa at 1 as a boxed long, and
        /// DataVisualizacao at 2 as a string. The date travels as text, not as a DateTime.
        /// </summary>
        private System.IAsyncResult OnBeginAtualizeTarefaVisualizada(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoTarefa = ((long)(inValues[1]));
            string DataVisualizacao = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginAtualizeTarefaVisualizada(IDApp, CodigoTarefa, DataVisualizacao, callback, asyncState);
        }
        
        /// <summary>
        /// With no return value there is nothing to wrap, so this returns null, and the completed
        /// handler never reads e.Results.
        /// </summary>
        private object[] OnEndAtualizeTarefaVisualizada(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndAtualizeTarefaVisualizada(result);
            return null;
        }
        
        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, which has no result, so subscribers only learn
        /// whether the call succeeded, failed or was cancelled.
        /// </summary>
        private void OnAtualizeTarefaVisualizadaCompleted(object state) {
            if ((this.AtualizeTarefaVisualizadaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.AtualizeTarefaVisualizadaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Short form with a null userState.
        /// </summary>
        public void AtualizeTarefaVisualizadaAsync(string IDApp, long CodigoTarefa, string DataVisualizacao) {
            this.AtualizeTarefaVisualizadaAsync(IDApp, CodigoTarefa, DataVisualizacao, null);
        }
        
        /// <summary>
        /// Success and failure arrive through the same AtualizeTarefaVisualizadaCompleted event, so
        /// a handler tells them apart only by Error and Cancelled.
        /// </summary>
        public void AtualizeTarefaVisualizadaAsync(string IDApp, long CodigoTarefa, string DataVisualizacao, object userState) {
            if ((this.onBeginAtualizeTarefaVisualizadaDelegate == null)) {
                this.onBeginAtualizeTarefaVisualizadaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginAtualizeTarefaVisualizada);
            }
            if ((this.onEndAtualizeTarefaVisualizadaDelegate == null)) {
                this.onEndAtualizeTarefaVisualizadaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndAtualizeTarefaVisualizada);
            }
            if ((this.onAtualizeTarefaVisualizadaCompletedDelegate == null)) {
                this.onAtualizeTarefaVisualizadaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAtualizeTarefaVisualizadaCompleted);
            }
            // Three values, in the index order that OnBeginAtualizeTarefaVisualizada reads.
            base.InvokeAsync(this.onBeginAtualizeTarefaVisualizadaDelegate, new object[] {
                        IDApp,
                        CodigoTarefa,
                        DataVisualizacao}, this.onEndAtualizeTarefaVisualizadaDelegate, this.onAtualizeTarefaVisualizadaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Another void operation, forwarded to the channel like the rest.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginAtualizeTarefaEntregueNoApp(string IDApp, long CodigoTarefa, string DataRecebidaNoApp, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAtualizeTarefaEntregueNoApp(IDApp, CodigoTarefa, DataRecebidaNoApp, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndAtualizeTarefaEntregueNoApp(System.IAsyncResult result) {
            base.Channel.EndAtualizeTarefaEntregueNoApp(result);
        }
        
        /// <summary>
        /// Reads three positions: IDApp at 0, CodigoTarefa at 1 as a boxed long, and
        /// DataRecebidaNoApp at 2 as a string.
        /// </summary>
        private System.IAsyncResult OnBeginAtualizeTarefaEntregueNoApp(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoTarefa = ((long)(inValues[1]));
            string DataRecebidaNoApp = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginAtualizeTarefaEntregueNoApp(IDApp, CodigoTarefa, DataRecebidaNoApp, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null results, as the other void operations do.
        /// </summary>
        private object[] OnEndAtualizeTarefaEntregueNoApp(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndAtualizeTarefaEntregueNoApp(result);
            return null;
        }
        
        /// <summary>
        /// There is no result payload, so subscribers get only the error, the cancel flag and
        /// UserState.
        /// </summary>
        private void OnAtualizeTarefaEntregueNoAppCompleted(object state) {
            if ((this.AtualizeTarefaEntregueNoAppCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.AtualizeTarefaEntregueNoAppCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AtualizeTarefaEntregueNoAppAsync(string IDApp, long CodigoTarefa, string DataRecebidaNoApp) {
            this.AtualizeTarefaEntregueNoAppAsync(IDApp, CodigoTarefa, DataRecebidaNoApp, null);
        }
        
        /// <summary>
        /// Uses the same lazily built delegate trio as the other operations.
        /// </summary>
        public void AtualizeTarefaEntregueNoAppAsync(string IDApp, long CodigoTarefa, string DataRecebidaNoApp, object userState) {
            if ((this.onBeginAtualizeTarefaEntregueNoAppDelegate == null)) {
                this.onBeginAtualizeTarefaEntregueNoAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginAtualizeTarefaEntregueNoApp);
            }
            if ((this.onEndAtualizeTarefaEntregueNoAppDelegate == null)) {
                this.onEndAtualizeTarefaEntregueNoAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndAtualizeTarefaEntregueNoApp);
            }
            if ((this.onAtualizeTarefaEntregueNoAppCompletedDelegate == null)) {
                this.onAtualizeTarefaEntregueNoAppCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAtualizeTarefaEntregueNoAppCompleted);
            }
            // Keeps the same three-value order that OnBeginAtualizeTarefaEntregueNoApp reads.
            base.InvokeAsync(this.onBeginAtualizeTarefaEntregueNoAppDelegate, new object[] {
                        IDApp,
                        CodigoTarefa,
                        DataRecebidaNoApp}, this.onEndAtualizeTarefaEntregueNoAppDelegate, this.onAtualizeTarefaEntregueNoAppCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes IDApp, CodigoUser, Data and Excessao to the channel as received.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveOcorrenciaDeExcessao(string IDApp, int CodigoUser, string Data, string Excessao, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveOcorrenciaDeExcessao(IDApp, CodigoUser, Data, Excessao, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndSalveOcorrenciaDeExcessao(System.IAsyncResult result) {
            base.Channel.EndSalveOcorrenciaDeExcessao(result);
        }
        
        /// <summary>
        /// CodigoUser at index 1 is an int here, unlike the long user codes of the save operations,
        /// so it must be boxed as int; a boxed long would fail to unbox.
        /// </summary>
        private System.IAsyncResult OnBeginSalveOcorrenciaDeExcessao(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            int CodigoUser = ((int)(inValues[1]));
            string Data = ((string)(inValues[2]));
            string Excessao = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveOcorrenciaDeExcessao(IDApp, CodigoUser, Data, Excessao, callback, asyncState);
        }
        
        /// <summary>
        /// Void operation, so no results array is produced.
        /// </summary>
        private object[] OnEndSalveOcorrenciaDeExcessao(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndSalveOcorrenciaDeExcessao(result);
            return null;
        }
        
        /// <summary>
        /// Uses AsyncCompletedEventArgs without results. With no subscriber, even a failure of this
        /// call goes unreported.
        /// </summary>
        private void OnSalveOcorrenciaDeExcessaoCompleted(object state) {
            if ((this.SalveOcorrenciaDeExcessaoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveOcorrenciaDeExcessaoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Short form with a null userState.
        /// </summary>
        public void SalveOcorrenciaDeExcessaoAsync(string IDApp, int CodigoUser, string Data, string Excessao) {
            this.SalveOcorrenciaDeExcessaoAsync(IDApp, CodigoUser, Data, Excessao, null);
        }
        
        public void SalveOcorrenciaDeExcessaoAsync(string IDApp, int CodigoUser, string Data, string Excessao, object userState) {
            if ((this.onBeginSalveOcorrenciaDeExcessaoDelegate == null)) {
                this.onBeginSalveOcorrenciaDeExcessaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveOcorrenciaDeExcessao);
            }
            if ((this.onEndSalveOcorrenciaDeExcessaoDelegate == null)) {
                this.onEndSalveOcorrenciaDeExcessaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveOcorrenciaDeExcessao);
            }
            if ((this.onSalveOcorrenciaDeExcessaoCompletedDelegate == null)) {
                this.onSalveOcorrenciaDeExcessaoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveOcorrenciaDeExcessaoCompleted);
            }
            // The order IDApp, CodigoUser, Data, Excessao must match the four indexes read in
            // OnBeginSalveOcorrenciaDeExcessao.
            base.InvokeAsync(this.onBeginSalveOcorrenciaDeExcessaoDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        Data,
                        Excessao}, this.onEndSalveOcorrenciaDeExcessaoDelegate, this.onSalveOcorrenciaDeExcessaoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// The RetAnexoTarefa reply is obtained through the matching End member below.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaAnexoTarefa(string IDApp, long CodigoAnexo, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaAnexoTarefa(IDApp, CodigoAnexo, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetAnexoTarefa Velnevia_WebServiceSoap.EndObtenhaAnexoTarefa(System.IAsyncResult result) {
            return base.Channel.EndObtenhaAnexoTarefa(result);
        }
        
        /// <summary>
        /// Reads two positions: IDApp at 0, and CodigoAnexo at 1 as a boxed long.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaAnexoTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoAnexo = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaAnexoTarefa(IDApp, CodigoAnexo, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the RetAnexoTarefa as the single result.
        /// </summary>
        private object[] OnEndObtenhaAnexoTarefa(System.IAsyncResult result) {
            RetAnexoTarefa retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaAnexoTarefa(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// ObtenhaAnexoTarefaCompletedEventArgs is built from e.Results, so its data comes from the
        /// array that OnEndObtenhaAnexoTarefa returned.
        /// </summary>
        private void OnObtenhaAnexoTarefaCompleted(object state) {
            if ((this.ObtenhaAnexoTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaAnexoTarefaCompleted(this, new ObtenhaAnexoTarefaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaAnexoTarefaAsync(string IDApp, long CodigoAnexo) {
            this.ObtenhaAnexoTarefaAsync(IDApp, CodigoAnexo, null);
        }
        
        /// <summary>
        /// Returns at once; the attachment reply or the error arrives only through
        /// ObtenhaAnexoTarefaCompleted.
        /// </summary>
        public void ObtenhaAnexoTarefaAsync(string IDApp, long CodigoAnexo, object userState) {
            if ((this.onBeginObtenhaAnexoTarefaDelegate == null)) {
                this.onBeginObtenhaAnexoTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaAnexoTarefa);
            }
            if ((this.onEndObtenhaAnexoTarefaDelegate == null)) {
                this.onEndObtenhaAnexoTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaAnexoTarefa);
            }
            if ((this.onObtenhaAnexoTarefaCompletedDelegate == null)) {
                this.onObtenhaAnexoTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaAnexoTarefaCompleted);
            }
            // Two values, in the order OnBeginObtenhaAnexoTarefa reads them.
            base.InvokeAsync(this.onBeginObtenhaAnexoTarefaDelegate, new object[] {
                        IDApp,
                        CodigoAnexo}, this.onEndObtenhaAnexoTarefaDelegate, this.onObtenhaAnexoTarefaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards all thirteen service parameters, in the same order, followed by callback and
        /// asyncState.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginEditeCliente(string IDApp, long CodigoUserEdicao, long CodigoCliente, string Nome, string Endereco, string Contato, string Email, double Latitude, double Longitude, string Complemento, long Segmento, string GrupoCliente, string CPFouCnpj, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEditeCliente(IDApp, CodigoUserEdicao, CodigoCliente, Nome, Endereco, Contato, Email, Latitude, Longitude, Complemento, Segmento, GrupoCliente, CPFouCnpj, callback, asyncState);
        }
        
        /// <summary>
        /// For this operation the service returns a long, which is read here from the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        long Velnevia_WebServiceSoap.EndEditeCliente(System.IAsyncResult result) {
            return base.Channel.EndEditeCliente(result);
        }
        
        /// <summary>
        /// Reads thirteen positions. For example, Latitude and Longitude are at indexes 7 and 8 and
        /// must be boxed doubles, Segmento at 10 must be a boxed long, and CPFouCnpj is the last,
        /// at 12. Any array passed to InvokeAsync for this operation must use this exact order and
        /// these exact types.
        /// </summary>
        private System.IAsyncResult OnBeginEditeCliente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUserEdicao = ((long)(inValues[1]));
            long CodigoCliente = ((long)(inValues[2]));
            string Nome = ((string)(inValues[3]));
            string Endereco = ((string)(inValues[4]));
            string Contato = ((string)(inValues[5]));
            string Email = ((string)(inValues[6]));
            double Latitude = ((double)(inValues[7]));
            double Longitude = ((double)(inValues[8]));
            string Complemento = ((string)(inValues[9]));
            long Segmento = ((long)(inValues[10]));
            string GrupoCliente = ((string)(inValues[11]));
            string CPFouCnpj = ((string)(inValues[12]));
            return ((Velnevia_WebServiceSoap)(this)).BeginEditeCliente(IDApp, CodigoUserEdicao, CodigoCliente, Nome, Endereco, Contato, Email, Latitude, Longitude, Complemento, Segmento, GrupoCliente, CPFouCnpj, callback, asyncState);
        }
        
        /// <summary>
        /// The long return value is boxed into the one-element results array.
        /// </summary>
        private object[] OnEndEditeCliente(System.IAsyncResult result) {
            long retVal = ((Velnevia_WebServiceSoap)(this)).EndEditeCliente(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises EditeClienteCompleted with typed args built from the results, and gives no
        /// notification when no handler is attached.
        /// </summary>
        private void OnEditeClienteCompleted(object state) {
            if ((this.EditeClienteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EditeClienteCompleted(this, new EditeClienteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
    }
}

#pragma warning restore 1591
