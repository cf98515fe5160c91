/*
 * Runs a SOAP client's service operations as event-based asynchronous calls layered on the
 * channel's Begin/End pair. A public ...Async method lazily creates three delegates, caches them
 * in fields, and hands them to ClientBase.InvokeAsync together with the arguments boxed in an
 * object array. The OnBegin delegate unpacks that array by position and calls the explicit
 * interface Begin method, which forwards to base.Channel. When the call finishes, the OnEnd
 * delegate calls End and wraps the result in an object array. The completion callback then
 * converts the InvokeAsyncCompletedEventArgs into the operation's own event arguments and raises
 * its Completed event.
 */
namespace CydaTro.Velnevia_WebService {
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        /// <summary>
        /// Starts the batch checklist request without blocking. The values are boxed in the order
        /// IdApp, CodigoUser, UltimoID, and the begin delegate receives them by position, not by
        /// name, so that order is part of the contract with OnBeginGetChecklistsLote.
        /// </summary>
        public void GetChecklistsLoteAsync(string IdApp, long CodigoUser, long UltimoID, object userState) {
            // Each delegate field is created on the first call only and then reused. Later calls
            // on the same client instance therefore share one delegate per role instead of
            // allocating new ones.
            if ((this.onBeginGetChecklistsLoteDelegate == null)) {
                this.onBeginGetChecklistsLoteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetChecklistsLote);
            }
            if ((this.onEndGetChecklistsLoteDelegate == null)) {
                this.onEndGetChecklistsLoteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetChecklistsLote);
            }
            // The completion callback is a SendOrPostCallback because InvokeAsync posts completion
            // through the synchronization context captured when the call started. A caller on a UI
            // thread therefore gets the Completed event back on that thread.
            if ((this.onGetChecklistsLoteCompletedDelegate == null)) {
                this.onGetChecklistsLoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetChecklistsLoteCompleted);
            }
            // InvokeAsync returns at once. Results, errors and cancellation arrive only through
            // the completion callback, and userState is handed back unchanged so that overlapping
            // calls can be told apart.
            base.InvokeAsync(this.onBeginGetChecklistsLoteDelegate, new object[] {
                        IdApp,
                        CodigoUser,
                        UltimoID}, this.onEndGetChecklistsLoteDelegate, this.onGetChecklistsLoteCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through a Velnevia_WebServiceSoap
        /// reference. That is why OnBeginGetChecklist casts this to the interface before calling
        /// it. The attribute marks the member as advanced, so editors may hide it from member
        /// lists.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetChecklist(string IdApp, long CodigoUser, long CodigoChk, System.AsyncCallback callback, object asyncState) {
            // Forwards directly to the channel obtained from base.Channel. Callback and asyncState
            // pass through untouched, so the channel completes the operation through the same
            // IAsyncResult that InvokeAsync is waiting on.
            return base.Channel.BeginGetChecklist(IdApp, CodigoUser, CodigoChk, callback, asyncState);
        }

        /// <summary>
        /// Must be given the IAsyncResult returned by BeginGetChecklist. A service fault surfaces
        /// as an exception here, at End time, rather than when the call was begun.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.CheckListApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetChecklist(System.IAsyncResult result) {
            return base.Channel.EndGetChecklist(result);
        }

        /// <summary>
        /// Matches ClientBase's BeginOperationDelegate signature. InvokeAsync passes in the array
        /// built by GetChecklistAsync, so index 0 is IdApp, 1 is CodigoUser and 2 is CodigoChk.
        /// </summary>
        private System.IAsyncResult OnBeginGetChecklist(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            // These casts unbox, so each element must be a boxed long. GetChecklistAsync boxes its
            // long parameters, so a value such as 42L arrives here as long 42. A boxed int in this
            // slot would throw InvalidCastException.
            long CodigoUser = ((long)(inValues[1]));
            long CodigoChk = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginGetChecklist(IdApp, CodigoUser, CodigoChk, callback, asyncState);
        }

        /// <summary>
        /// Runs after the channel call completes. Wrapping the CheckListApp array in a one-element
        /// object array places it at Results[0] of the completion arguments. If EndGetChecklist
        /// throws, InvokeAsync records that exception as Error instead of producing results.
        /// </summary>
        private object[] OnEndGetChecklist(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.CheckListApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndGetChecklist(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// The state argument is the InvokeAsyncCompletedEventArgs posted by InvokeAsync. It is
        /// re-wrapped as GetChecklistCompletedEventArgs carrying the same Results, Error, Cancelled
        /// flag and userState.
        /// </summary>
        private void OnGetChecklistCompleted(object state) {
            // With no subscriber, the outcome is dropped, including any Error. A handler must be
            // attached to GetChecklistCompleted before the call completes in order to see the
            // result at all.
            if ((this.GetChecklistCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetChecklistCompleted(this, new GetChecklistCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload that passes a null userState. Completions of overlapping
        /// GetChecklist calls made this way cannot be matched to their calls through userState.
        /// </summary>
        public void GetChecklistAsync(string IdApp, long CodigoUser, long CodigoChk) {
            this.GetChecklistAsync(IdApp, CodigoUser, CodigoChk, null);
        }

        /// <summary>
        /// The array initialiser below fixes the slot order that OnBeginGetChecklist reads. Adding
        /// or reordering a parameter needs matching changes in both places.
        /// </summary>
        public void GetChecklistAsync(string IdApp, long CodigoUser, long CodigoChk, object userState) {
            if ((this.onBeginGetChecklistDelegate == null)) {
                this.onBeginGetChecklistDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetChecklist);
            }
            if ((this.onEndGetChecklistDelegate == null)) {
                this.onEndGetChecklistDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetChecklist);
            }
            if ((this.onGetChecklistCompletedDelegate == null)) {
                this.onGetChecklistCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetChecklistCompleted);
            }
            base.InvokeAsync(this.onBeginGetChecklistDelegate, new object[] {
                        IdApp,
                        CodigoUser,
                        CodigoChk}, this.onEndGetChecklistDelegate, this.onGetChecklistCompletedDelegate, userState);
        }

        /// <summary>
        /// Same three-value shape as BeginGetChecklist, but the third value is CodigoPergunta and
        /// the operation yields an ItemRespostaApp array rather than CheckListApp.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetItensPerguntaQuestionario(string IdApp, long CodigoUser, long CodigoPergunta, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItensPerguntaQuestionario(IdApp, CodigoUser, CodigoPergunta, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.ItemRespostaApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetItensPerguntaQuestionario(System.IAsyncResult result) {
            return base.Channel.EndGetItensPerguntaQuestionario(result);
        }

        /// <summary>
        /// Reads slot 2 as CodigoPergunta. Slots 1 and 2 are both long, so swapping them in
        /// GetItensPerguntaQuestionarioAsync would cause no cast failure and would silently send
        /// the two IDs in each other's places.
        /// </summary>
        private System.IAsyncResult OnBeginGetItensPerguntaQuestionario(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoPergunta = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginGetItensPerguntaQuestionario(IdApp, CodigoUser, CodigoPergunta, callback, asyncState);
        }

        /// <summary>
        /// The ItemRespostaApp array, even if null or empty, is wrapped unchanged so the event
        /// handler sees exactly what EndGetItensPerguntaQuestionario returned.
        /// </summary>
        private object[] OnEndGetItensPerguntaQuestionario(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.ItemRespostaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndGetItensPerguntaQuestionario(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// GetItensPerguntaQuestionarioCompletedEventArgs receives the whole Results array. When
        /// End threw, no result array was produced and Error carries the exception instead.
        /// </summary>
        private void OnGetItensPerguntaQuestionarioCompleted(object state) {
            if ((this.GetItensPerguntaQuestionarioCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetItensPerguntaQuestionarioCompleted(this, new GetItensPerguntaQuestionarioCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetItensPerguntaQuestionarioAsync(string IdApp, long CodigoUser, long CodigoPergunta) {
            this.GetItensPerguntaQuestionarioAsync(IdApp, CodigoUser, CodigoPergunta, null);
        }

        /// <summary>
        /// The Completed event fires once per call. With several calls in flight, userState is the
        /// only link between an event and the call that raised it.
        /// </summary>
        public void GetItensPerguntaQuestionarioAsync(string IdApp, long CodigoUser, long CodigoPergunta, object userState) {
            if ((this.onBeginGetItensPerguntaQuestionarioDelegate == null)) {
                this.onBeginGetItensPerguntaQuestionarioDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetItensPerguntaQuestionario);
            }
            if ((this.onEndGetItensPerguntaQuestionarioDelegate == null)) {
                this.onEndGetItensPerguntaQuestionarioDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetItensPerguntaQuestionario);
            }
            if ((this.onGetItensPerguntaQuestionarioCompletedDelegate == null)) {
                this.onGetItensPerguntaQuestionarioCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItensPerguntaQuestionarioCompleted);
            }
            base.InvokeAsync(this.onBeginGetItensPerguntaQuestionarioDelegate, new object[] {
                        IdApp,
                        CodigoUser,
                        CodigoPergunta}, this.onEndGetItensPerguntaQuestionarioDelegate, this.onGetItensPerguntaQuestionarioCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes CodigoTarefa as its third value and yields RespostaApp[]. That element type
        /// differs from GetChecklist's CheckListApp[], so code consuming both results cannot treat
        /// them alike.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetChecklistByTarefa(string IdApp, long CodigoUser, long CodigoTarefa, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetChecklistByTarefa(IdApp, CodigoUser, CodigoTarefa, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.RespostaApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetChecklistByTarefa(System.IAsyncResult result) {
            return base.Channel.EndGetChecklistByTarefa(result);
        }

        /// <summary>
        /// Unpacks in the same order as the other three-value operations: a string, then two longs,
        /// so the same unboxing rules apply.
        /// </summary>
        private System.IAsyncResult OnBeginGetChecklistByTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoTarefa = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginGetChecklistByTarefa(IdApp, CodigoUser, CodigoTarefa, callback, asyncState);
        }

        /// <summary>
        /// Passes the RespostaApp array on without inspecting it, so a null or empty result reaches
        /// GetChecklistByTarefaCompleted unchanged.
        /// </summary>
        private object[] OnEndGetChecklistByTarefa(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.RespostaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndGetChecklistByTarefa(result);
            return new object[] {
                    retVal};
        }

        private void OnGetChecklistByTarefaCompleted(object state) {
            if ((this.GetChecklistByTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetChecklistByTarefaCompleted(this, new GetChecklistByTarefaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetChecklistByTarefaAsync(string IdApp, long CodigoUser, long CodigoTarefa) {
            this.GetChecklistByTarefaAsync(IdApp, CodigoUser, CodigoTarefa, null);
        }

        /// <summary>
        /// Shares its argument types with ExcluaTarefaAppGestorAsync, but uses its own delegate
        /// fields, so the two operations never reuse each other's callbacks.
        /// </summary>
        public void GetChecklistByTarefaAsync(string IdApp, long CodigoUser, long CodigoTarefa, object userState) {
            if ((this.onBeginGetChecklistByTarefaDelegate == null)) {
                this.onBeginGetChecklistByTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetChecklistByTarefa);
            }
            if ((this.onEndGetChecklistByTarefaDelegate == null)) {
                this.onEndGetChecklistByTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetChecklistByTarefa);
            }
            if ((this.onGetChecklistByTarefaCompletedDelegate == null)) {
                this.onGetChecklistByTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetChecklistByTarefaCompleted);
            }
            base.InvokeAsync(this.onBeginGetChecklistByTarefaDelegate, new object[] {
                        IdApp,
                        CodigoUser,
                        CodigoTarefa}, this.onEndGetChecklistByTarefaDelegate, this.onGetChecklistByTarefaCompletedDelegate, userState);
        }

        /// <summary>
        /// Operation with no return value. Begin takes the same three values as
        /// GetChecklistByTarefa, and End only confirms completion or throws.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginExcluaTarefaAppGestor(string IdApp, long CodigoUser, long CodigoTarefa, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExcluaTarefaAppGestor(IdApp, CodigoUser, CodigoTarefa, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndExcluaTarefaAppGestor(System.IAsyncResult result) {
            base.Channel.EndExcluaTarefaAppGestor(result);
        }

        private System.IAsyncResult OnBeginExcluaTarefaAppGestor(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoTarefa = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginExcluaTarefaAppGestor(IdApp, CodigoUser, CodigoTarefa, callback, asyncState);
        }

        /// <summary>
        /// Returns null instead of an array because there is no result to carry. Calling End
        /// beforehand is still needed to finish the call and surface any fault.
        /// </summary>
        private object[] OnEndExcluaTarefaAppGestor(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndExcluaTarefaAppGestor(result);
            return null;
        }

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, since there is no Results array. A handler
        /// learns of success only from Error being null and Cancelled being false.
        /// </summary>
        private void OnExcluaTarefaAppGestorCompleted(object state) {
            if ((this.ExcluaTarefaAppGestorCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExcluaTarefaAppGestorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// The null userState overload gives the handler no way to tell which CodigoTarefa a
        /// completion belongs to when several deletions overlap.
        /// </summary>
        public void ExcluaTarefaAppGestorAsync(string IdApp, long CodigoUser, long CodigoTarefa) {
            this.ExcluaTarefaAppGestorAsync(IdApp, CodigoUser, CodigoTarefa, null);
        }

        public void ExcluaTarefaAppGestorAsync(string IdApp, long CodigoUser, long CodigoTarefa, object userState) {
            if ((this.onBeginExcluaTarefaAppGestorDelegate == null)) {
                this.onBeginExcluaTarefaAppGestorDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginExcluaTarefaAppGestor);
            }
            if ((this.onEndExcluaTarefaAppGestorDelegate == null)) {
                this.onEndExcluaTarefaAppGestorDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndExcluaTarefaAppGestor);
            }
            if ((this.onExcluaTarefaAppGestorCompletedDelegate == null)) {
                this.onExcluaTarefaAppGestorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExcluaTarefaAppGestorCompleted);
            }
            base.InvokeAsync(this.onBeginExcluaTarefaAppGestorDelegate, new object[] {
                        IdApp,
                        CodigoUser,
                        CodigoTarefa}, this.onEndExcluaTarefaAppGestorDelegate, this.onExcluaTarefaAppGestorCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes only IDApp and CodigoUser. The array built by GetEquipesDoUsuarioAsync therefore
        /// has two elements, and OnBeginGetEquipesDoUsuario reads indexes 0 and 1 only.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetEquipesDoUsuario(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEquipesDoUsuario(IDApp, CodigoUser, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.EquipeApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetEquipesDoUsuario(System.IAsyncResult result) {
            return base.Channel.EndGetEquipesDoUsuario(result);
        }

        /// <summary>
        /// Reading index 2 here would throw IndexOutOfRangeException, because the array built below
        /// holds exactly two values.
        /// </summary>
        private System.IAsyncResult OnBeginGetEquipesDoUsuario(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginGetEquipesDoUsuario(IDApp, CodigoUser, callback, asyncState);
        }

        /// <summary>
        /// Wraps the EquipeApp array as Results[0] for GetEquipesDoUsuarioCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetEquipesDoUsuario(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.EquipeApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndGetEquipesDoUsuario(result);
            return new object[] {
                    retVal};
        }

        private void OnGetEquipesDoUsuarioCompleted(object state) {
            if ((this.GetEquipesDoUsuarioCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetEquipesDoUsuarioCompleted(this, new GetEquipesDoUsuarioCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetEquipesDoUsuarioAsync(string IDApp, long CodigoUser) {
            this.GetEquipesDoUsuarioAsync(IDApp, CodigoUser, null);
        }

        public void GetEquipesDoUsuarioAsync(string IDApp, long CodigoUser, object userState) {
            if ((this.onBeginGetEquipesDoUsuarioDelegate == null)) {
                this.onBeginGetEquipesDoUsuarioDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetEquipesDoUsuario);
            }
            if ((this.onEndGetEquipesDoUsuarioDelegate == null)) {
                this.onEndGetEquipesDoUsuarioDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetEquipesDoUsuario);
            }
            if ((this.onGetEquipesDoUsuarioCompletedDelegate == null)) {
                this.onGetEquipesDoUsuarioCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEquipesDoUsuarioCompleted);
            }
            base.InvokeAsync(this.onBeginGetEquipesDoUsuarioDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndGetEquipesDoUsuarioDelegate, this.onGetEquipesDoUsuarioCompletedDelegate, userState);
        }

        /// <summary>
        /// The third value is a string UserToken rather than a long. Slot 2 of the argument array
        /// is therefore cast to string, and the token is forwarded to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginObtenhaServicoOrcamentoApp(string IDApp, long CodigoUser, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaServicoOrcamentoApp(IDApp, CodigoUser, UserToken, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.ServicoOrcamentoApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndObtenhaServicoOrcamentoApp(System.IAsyncResult result) {
            return base.Channel.EndObtenhaServicoOrcamentoApp(result);
        }

        private System.IAsyncResult OnBeginObtenhaServicoOrcamentoApp(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            // A string cast on a null element yields null without error, so a null UserToken is
            // sent as is. An element of any other type throws InvalidCastException.
            string UserToken = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaServicoOrcamentoApp(IDApp, CodigoUser, UserToken, callback, asyncState);
        }

        private object[] OnEndObtenhaServicoOrcamentoApp(System.IAsyncResult result) {
            // Produces a ServicoOrcamentoApp array, boxed like the other array results so the
            // event arguments can expose it.
            CydaTro.Velnevia_WebService.ServicoOrcamentoApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaServicoOrcamentoApp(result);
            return new object[] {
                    retVal};
        }

        private void OnObtenhaServicoOrcamentoAppCompleted(object state) {
            if ((this.ObtenhaServicoOrcamentoAppCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaServicoOrcamentoAppCompleted(this, new ObtenhaServicoOrcamentoAppCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ObtenhaServicoOrcamentoAppAsync(string IDApp, long CodigoUser, string UserToken) {
            this.ObtenhaServicoOrcamentoAppAsync(IDApp, CodigoUser, UserToken, null);
        }

        public void ObtenhaServicoOrcamentoAppAsync(string IDApp, long CodigoUser, string UserToken, object userState) {
            if ((this.onBeginObtenhaServicoOrcamentoAppDelegate == null)) {
                this.onBeginObtenhaServicoOrcamentoAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaServicoOrcamentoApp);
            }
            if ((this.onEndObtenhaServicoOrcamentoAppDelegate == null)) {
                this.onEndObtenhaServicoOrcamentoAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaServicoOrcamentoApp);
            }
            if ((this.onObtenhaServicoOrcamentoAppCompletedDelegate == null)) {
                this.onObtenhaServicoOrcamentoAppCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaServicoOrcamentoAppCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaServicoOrcamentoAppDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        UserToken}, this.onEndObtenhaServicoOrcamentoAppDelegate, this.onObtenhaServicoOrcamentoAppCompletedDelegate, userState);
        }

        /// <summary>
        /// All three inputs are strings and the result is a single TokenApp object, not an array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginObtenhaNovoTokenAutenticacao(string IDApp, string login, string senha, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaNovoTokenAutenticacao(IDApp, login, senha, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.TokenApp CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndObtenhaNovoTokenAutenticacao(System.IAsyncResult result) {
            return base.Channel.EndObtenhaNovoTokenAutenticacao(result);
        }

        /// <summary>
        /// Every slot is a string, so swapping login and senha in the array built by
        /// ObtenhaNovoTokenAutenticacaoAsync would compile and run without any cast failure.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaNovoTokenAutenticacao(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            string login = ((string)(inValues[1]));
            string senha = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaNovoTokenAutenticacao(IDApp, login, senha, callback, asyncState);
        }

        private object[] OnEndObtenhaNovoTokenAutenticacao(System.IAsyncResult result) {
            // The single TokenApp, which may be null if the service returns none, becomes the only
            // element of the result array.
            CydaTro.Velnevia_WebService.TokenApp retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaNovoTokenAutenticacao(result);
            return new object[] {
                    retVal};
        }

        private void OnObtenhaNovoTokenAutenticacaoCompleted(object state) {
            if ((this.ObtenhaNovoTokenAutenticacaoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // The event arguments receive the one-element Results array holding the TokenApp,
                // or an Error if End threw.
                this.ObtenhaNovoTokenAutenticacaoCompleted(this, new ObtenhaNovoTokenAutenticacaoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ObtenhaNovoTokenAutenticacaoAsync(string IDApp, string login, string senha) {
            this.ObtenhaNovoTokenAutenticacaoAsync(IDApp, login, senha, null);
        }

        public void ObtenhaNovoTokenAutenticacaoAsync(string IDApp, string login, string senha, object userState) {
            if ((this.onBeginObtenhaNovoTokenAutenticacaoDelegate == null)) {
                this.onBeginObtenhaNovoTokenAutenticacaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaNovoTokenAutenticacao);
            }
            if ((this.onEndObtenhaNovoTokenAutenticacaoDelegate == null)) {
                this.onEndObtenhaNovoTokenAutenticacaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaNovoTokenAutenticacao);
            }
            if ((this.onObtenhaNovoTokenAutenticacaoCompletedDelegate == null)) {
                this.onObtenhaNovoTokenAutenticacaoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaNovoTokenAutenticacaoCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaNovoTokenAutenticacaoDelegate, new object[] {
                        IDApp,
                        login,
                        senha}, this.onEndObtenhaNovoTokenAutenticacaoDelegate, this.onObtenhaNovoTokenAutenticacaoCompletedDelegate, userState);
        }

        /// <summary>
        /// Also returns a TokenApp, but takes IDApp and codigoAdmin, a long, in place of login and
        /// senha.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginObtenhaAdesaoId(string IDApp, long codigoAdmin, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaAdesaoId(IDApp, codigoAdmin, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.TokenApp CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndObtenhaAdesaoId(System.IAsyncResult result) {
            return base.Channel.EndObtenhaAdesaoId(result);
        }

        private System.IAsyncResult OnBeginObtenhaAdesaoId(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Slot 0 is a string and slot 1 a boxed long, matching the two-element array built by
            // ObtenhaAdesaoIdAsync.
            string IDApp = ((string)(inValues[0]));
            long codigoAdmin = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaAdesaoId(IDApp, codigoAdmin, callback, asyncState);
        }

        private object[] OnEndObtenhaAdesaoId(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.TokenApp retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaAdesaoId(result);
            return new object[] {
                    retVal};
        }

        private void OnObtenhaAdesaoIdCompleted(object state) {
            if ((this.ObtenhaAdesaoIdCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaAdesaoIdCompleted(this, new ObtenhaAdesaoIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ObtenhaAdesaoIdAsync(string IDApp, long codigoAdmin) {
            this.ObtenhaAdesaoIdAsync(IDApp, codigoAdmin, null);
        }

        public void ObtenhaAdesaoIdAsync(string IDApp, long codigoAdmin, object userState) {
            if ((this.onBeginObtenhaAdesaoIdDelegate == null)) {
                this.onBeginObtenhaAdesaoIdDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaAdesaoId);
            }
            if ((this.onEndObtenhaAdesaoIdDelegate == null)) {
                this.onEndObtenhaAdesaoIdDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaAdesaoId);
            }
            if ((this.onObtenhaAdesaoIdCompletedDelegate == null)) {
                this.onObtenhaAdesaoIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaAdesaoIdCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaAdesaoIdDelegate, new object[] {
                        IDApp,
                        codigoAdmin}, this.onEndObtenhaAdesaoIdDelegate, this.onObtenhaAdesaoIdCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes no service arguments; only the callback and asyncState of the async pattern are
        /// forwarded.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginObtenhaVersao(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaVersao(callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndObtenhaVersao(System.IAsyncResult result) {
            return base.Channel.EndObtenhaVersao(result);
        }

        /// <summary>
        /// inValues is never read. ObtenhaVersaoAsync passes null for it, and that works only
        /// because nothing here indexes the array.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaVersao(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaVersao(callback, asyncState);
        }

        private object[] OnEndObtenhaVersao(System.IAsyncResult result) {
            // The string result is boxed into Results[0] in the same way as the array results.
            string retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaVersao(result);
            return new object[] {
                    retVal};
        }

        private void OnObtenhaVersaoCompleted(object state) {
            if ((this.ObtenhaVersaoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaVersaoCompleted(this, new ObtenhaVersaoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ObtenhaVersaoAsync() {
            this.ObtenhaVersaoAsync(null);
        }

        /// <summary>
        /// Passing null as the argument array is valid only while OnBeginObtenhaVersao ignores it.
        /// Giving this operation a parameter would need an array here and matching reads there.
        /// </summary>
        public void ObtenhaVersaoAsync(object userState) {
            if ((this.onBeginObtenhaVersaoDelegate == null)) {
                this.onBeginObtenhaVersaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaVersao);
            }
            if ((this.onEndObtenhaVersaoDelegate == null)) {
                this.onEndObtenhaVersaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaVersao);
            }
            if ((this.onObtenhaVersaoCompletedDelegate == null)) {
                this.onObtenhaVersaoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaVersaoCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaVersaoDelegate, null, this.onEndObtenhaVersaoDelegate, this.onObtenhaVersaoCompletedDelegate, userState);
        }
    }
}
