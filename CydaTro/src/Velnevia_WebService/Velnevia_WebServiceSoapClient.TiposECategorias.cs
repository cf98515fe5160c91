/*
 * Exposes several SOAP operations of the Velnevia_WebServiceSoap contract in two call styles on
 * one WCF client class. The explicit Begin/End interface members forward straight to the channel.
 * The public ...Async methods build on ClientBase.InvokeAsync: each packs its arguments into an
 * object array and hands ClientBase three delegates. ClientBase then calls the OnBegin method to
 * unpack the array and start the channel call, the OnEnd method to finish the call and box any
 * result, and finally the On...Completed method to raise the matching public event. The only state
 * shared across calls is the delegate fields, one trio per operation, created on first use and
 * reused afterwards. Operations with a return value deliver it through Results; the void ones
 * report only Error, Cancelled and UserState.
 */
namespace CydaTro.Velnevia_WebService {
    using System;
    
    
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        
        /// <summary>
        /// Completes a call begun through the interface's BeginObtenhaTiposDeTarefa by giving the
        /// IAsyncResult back to the channel, which returns the TipoTarefaApp array or throws any
        /// fault from the call. EditorBrowsable Advanced hides these explicit members from ordinary
        /// IntelliSense lists, so callers see the ...Async methods first.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.TipoTarefaApp[] Velnevia_WebServiceSoap.EndObtenhaTiposDeTarefa(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTiposDeTarefa(result);
        }
        
        /// <summary>
        /// Runs as the BeginOperationDelegate that InvokeAsync calls with the array built in
        /// ObtenhaTiposDeTarefaAsync, so indexes 0, 1 and 2 must match that array's order. For
        /// example, inValues {"app", 42L, true} gives first = "app", second = 42 and third = true.
        /// Each cast unboxes exactly: an int placed where a long is expected throws
        /// InvalidCastException rather than widening.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaTiposDeTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string first = ((string)(inValues[0]));
            long second = ((long)(inValues[1]));
            bool third = ((bool)(inValues[2]));
            // The cast to the interface is needed because BeginObtenhaTiposDeTarefa is implemented
            // explicitly and is reachable only through the interface type. callback and asyncState
            // belong to ClientBase and must be passed through unchanged.
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTiposDeTarefa(first, second, third, callback, asyncState);
        }
        
        /// <summary>
        /// ClientBase calls this once the channel call finishes. Wrapping the TipoTarefaApp array
        /// in a one-element object array is how it reaches InvokeAsyncCompletedEventArgs.Results.
        /// If End throws, ClientBase records the exception as the completion's Error and this
        /// return value is never produced.
        /// </summary>
        private object[] OnEndObtenhaTiposDeTarefa(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.TipoTarefaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTiposDeTarefa(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Receives the InvokeAsyncCompletedEventArgs that ClientBase posts through the
        /// AsyncOperation created for this call. Handlers therefore run on the synchronization
        /// context that was current when ObtenhaTiposDeTarefaAsync was called. With no subscriber,
        /// the result is dropped unread.
        /// </summary>
        private void OnObtenhaTiposDeTarefaCompleted(object state) {
            if ((this.ObtenhaTiposDeTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTiposDeTarefaCompleted(this, new ObtenhaTiposDeTarefaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Sends a null userState, and omitting novoFluxo sends false. So
        /// ObtenhaTiposDeTarefaAsync(id, 7) behaves like ObtenhaTiposDeTarefaAsync(id, 7, false,
        /// null).
        /// </summary>
        public void ObtenhaTiposDeTarefaAsync(string IDApp, long CodigoUsuario, bool novoFluxo = false) {
            this.ObtenhaTiposDeTarefaAsync(IDApp, CodigoUsuario, novoFluxo, null);
        }
        
        /// <summary>
        /// Starts the call and returns at once; the outcome arrives only through
        /// ObtenhaTiposDeTarefaCompleted. userState comes back unchanged as the event's UserState,
        /// which lets a caller tell apart several calls in flight on the same client.
        /// </summary>
        public void ObtenhaTiposDeTarefaAsync(string IDApp, long CodigoUsuario, bool novoFluxo, object userState) {
            // Each of the three delegates is created the first time this method runs and kept in
            // its field. Later calls on the same instance reuse those objects instead of
            // allocating new ones.
            if ((this.onBeginObtenhaTiposDeTarefaDelegate == null)) {
                this.onBeginObtenhaTiposDeTarefaDelegate = new BeginOperationDelegate(this.OnBeginObtenhaTiposDeTarefa);
            }
            if ((this.onEndObtenhaTiposDeTarefaDelegate == null)) {
                this.onEndObtenhaTiposDeTarefaDelegate = new EndOperationDelegate(this.OnEndObtenhaTiposDeTarefa);
            }
            if ((this.onObtenhaTiposDeTarefaCompletedDelegate == null)) {
                this.onObtenhaTiposDeTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTiposDeTarefaCompleted);
            }
            // The order here (IDApp, CodigoUsuario, novoFluxo) is what OnBeginObtenhaTiposDeTarefa
            // reads back by index. Adding or reordering a parameter means changing both places
            // together.
            base.InvokeAsync(this.onBeginObtenhaTiposDeTarefaDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        novoFluxo}, this.onEndObtenhaTiposDeTarefaDelegate, this.onObtenhaTiposDeTarefaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Starts the call directly on the channel. Unlike ObtenhaTiposDeTarefa, its third argument
        /// is a token string rather than a bool. EndObtenhaTiposDeAusencia must receive the
        /// IAsyncResult returned here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTiposDeAusencia(string IDApp, long CodigoUsuario, string token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTiposDeAusencia(IDApp, CodigoUsuario, token, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the MotivoAusenciaApp array for the call; a fault from the service surfaces here
        /// as an exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.MotivoAusenciaApp[] Velnevia_WebServiceSoap.EndObtenhaTiposDeAusencia(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTiposDeAusencia(result);
        }
        
        /// <summary>
        /// Unpacks IDApp, CodigoUsuario and token in the order ObtenhaTiposDeAusenciaAsync stores
        /// them. Slot 2 is cast to string here, not bool as in OnBeginObtenhaTiposDeTarefa, so code
        /// copied between the two must keep its own casts.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaTiposDeAusencia(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string first = ((string)(inValues[0]));
            long second = ((long)(inValues[1]));
            string third = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTiposDeAusencia(first, second, third, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the MotivoAusenciaApp array as the only element of the results array from which
        /// ObtenhaTiposDeAusenciaCompletedEventArgs is built.
        /// </summary>
        private object[] OnEndObtenhaTiposDeAusencia(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.MotivoAusenciaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTiposDeAusencia(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts ClientBase's generic completion args into the operation's own args type.
        /// Results, Error, Cancelled and UserState pass through as they are, so on failure Error is
        /// set and Results does not hold an array from OnEnd.
        /// </summary>
        private void OnObtenhaTiposDeAusenciaCompleted(object state) {
            if ((this.ObtenhaTiposDeAusenciaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTiposDeAusenciaCompleted(this, new ObtenhaTiposDeAusenciaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that sends null as userState.
        /// </summary>
        public void ObtenhaTiposDeAusenciaAsync(string IDApp, long CodigoUsuario, string token) {
            this.ObtenhaTiposDeAusenciaAsync(IDApp, CodigoUsuario, token, null);
        }
        
        /// <summary>
        /// Uses the same lazy delegate caching and InvokeAsync hand-off as
        /// ObtenhaTiposDeTarefaAsync, with the token as the third packed value.
        /// </summary>
        public void ObtenhaTiposDeAusenciaAsync(string IDApp, long CodigoUsuario, string token, object userState) {
            if ((this.onBeginObtenhaTiposDeAusenciaDelegate == null)) {
                this.onBeginObtenhaTiposDeAusenciaDelegate = new BeginOperationDelegate(this.OnBeginObtenhaTiposDeAusencia);
            }
            if ((this.onEndObtenhaTiposDeAusenciaDelegate == null)) {
                this.onEndObtenhaTiposDeAusenciaDelegate = new EndOperationDelegate(this.OnEndObtenhaTiposDeAusencia);
            }
            if ((this.onObtenhaTiposDeAusenciaCompletedDelegate == null)) {
                this.onObtenhaTiposDeAusenciaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTiposDeAusenciaCompleted);
            }
            // Slots 0 to 2 are IDApp, CodigoUsuario and token, matching the indexes read in
            // OnBeginObtenhaTiposDeAusencia.
            base.InvokeAsync(this.onBeginObtenhaTiposDeAusenciaDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        token}, this.onEndObtenhaTiposDeAusenciaDelegate, this.onObtenhaTiposDeAusenciaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the same three arguments, including the token, to the channel along with the
        /// callback and state supplied by the caller or by ClientBase.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaCategoriasFinanceiras(string IDApp, long CodigoUsuario, string token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaCategoriasFinanceiras(IDApp, CodigoUsuario, token, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call and returns the CategoriaFinanceiraApp array, or throws the fault raised
        /// by the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.CategoriaFinanceiraApp[] Velnevia_WebServiceSoap.EndObtenhaCategoriasFinanceiras(System.IAsyncResult result) {
            return base.Channel.EndObtenhaCategoriasFinanceiras(result);
        }
        
        /// <summary>
        /// Unpacker for ObtenhaCategoriasFinanceirasAsync. It uses the same string, long, string
        /// layout as the ObtenhaTiposDeAusencia unpacker, so index 2 is cast to string.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaCategoriasFinanceiras(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string first = ((string)(inValues[0]));
            long second = ((long)(inValues[1]));
            string third = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaCategoriasFinanceiras(first, second, third, callback, asyncState);
        }
        
        /// <summary>
        /// The single CategoriaFinanceiraApp array becomes element 0 of the results array, which is
        /// the only element ClientBase carries forward.
        /// </summary>
        private object[] OnEndObtenhaCategoriasFinanceiras(System.IAsyncResult result) {
            CydaTro.Velnevia_WebService.CategoriaFinanceiraApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaCategoriasFinanceiras(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ObtenhaCategoriasFinanceirasCompleted with e.Results from
        /// OnEndObtenhaCategoriasFinanceiras. Handlers should check Error before reading the
        /// result.
        /// </summary>
        private void OnObtenhaCategoriasFinanceirasCompleted(object state) {
            if ((this.ObtenhaCategoriasFinanceirasCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaCategoriasFinanceirasCompleted(this, new ObtenhaCategoriasFinanceirasCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that sends null as userState.
        /// </summary>
        public void ObtenhaCategoriasFinanceirasAsync(string IDApp, long CodigoUsuario, string token) {
            this.ObtenhaCategoriasFinanceirasAsync(IDApp, CodigoUsuario, token, null);
        }
        
        /// <summary>
        /// Starts the call without blocking. The three delegates are cached in their fields on
        /// first use, as in the other ...Async methods.
        /// </summary>
        public void ObtenhaCategoriasFinanceirasAsync(string IDApp, long CodigoUsuario, string token, object userState) {
            if ((this.onBeginObtenhaCategoriasFinanceirasDelegate == null)) {
                this.onBeginObtenhaCategoriasFinanceirasDelegate = new BeginOperationDelegate(this.OnBeginObtenhaCategoriasFinanceiras);
            }
            if ((this.onEndObtenhaCategoriasFinanceirasDelegate == null)) {
                this.onEndObtenhaCategoriasFinanceirasDelegate = new EndOperationDelegate(this.OnEndObtenhaCategoriasFinanceiras);
            }
            if ((this.onObtenhaCategoriasFinanceirasCompletedDelegate == null)) {
                this.onObtenhaCategoriasFinanceirasCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaCategoriasFinanceirasCompleted);
            }
            // The packed order IDApp, CodigoUsuario, token must stay in step with the casts in
            // OnBeginObtenhaCategoriasFinanceiras.
            base.InvokeAsync(this.onBeginObtenhaCategoriasFinanceirasDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        token}, this.onEndObtenhaCategoriasFinanceirasDelegate, this.onObtenhaCategoriasFinanceirasCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends IDApp, CodigoAnexo and Legenda to the channel. This operation's End returns
        /// nothing, so completion only tells the caller whether the call failed or was cancelled.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginAtualizeLegendaAnexo(string IDApp, long CodigoAnexo, string Legenda, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAtualizeLegendaAnexo(IDApp, CodigoAnexo, Legenda, callback, asyncState);
        }
        
        /// <summary>
        /// Must still be called even though there is no result, because this is where a fault from
        /// the call is thrown.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndAtualizeLegendaAnexo(System.IAsyncResult result) {
            base.Channel.EndAtualizeLegendaAnexo(result);
        }
        
        /// <summary>
        /// Slot 1 is CodigoAnexo as a long and slot 2 is Legenda as a string, in the order
        /// AtualizeLegendaAnexoAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginAtualizeLegendaAnexo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string first = ((string)(inValues[0]));
            long second = ((long)(inValues[1]));
            string third = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginAtualizeLegendaAnexo(first, second, third, callback, asyncState);
        }
        
        /// <summary>
        /// Calls End only to complete the call and surface any fault. Returning null is enough
        /// because OnAtualizeLegendaAnexoCompleted never reads Results.
        /// </summary>
        private object[] OnEndAtualizeLegendaAnexo(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndAtualizeLegendaAnexo(result);
            return null;
        }
        
        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs because there is no return value to carry.
        /// Handlers should check Error and Cancelled before treating the call as done.
        /// </summary>
        private void OnAtualizeLegendaAnexoCompleted(object state) {
            if ((this.AtualizeLegendaAnexoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.AtualizeLegendaAnexoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that sends null as userState.
        /// </summary>
        public void AtualizeLegendaAnexoAsync(string IDApp, long CodigoAnexo, string Legenda) {
            this.AtualizeLegendaAnexoAsync(IDApp, CodigoAnexo, Legenda, null);
        }
        
        /// <summary>
        /// Caches its three delegates on first use, then hands the packed arguments to InvokeAsync
        /// and returns immediately.
        /// </summary>
        public void AtualizeLegendaAnexoAsync(string IDApp, long CodigoAnexo, string Legenda, object userState) {
            if ((this.onBeginAtualizeLegendaAnexoDelegate == null)) {
                this.onBeginAtualizeLegendaAnexoDelegate = new BeginOperationDelegate(this.OnBeginAtualizeLegendaAnexo);
            }
            if ((this.onEndAtualizeLegendaAnexoDelegate == null)) {
                this.onEndAtualizeLegendaAnexoDelegate = new EndOperationDelegate(this.OnEndAtualizeLegendaAnexo);
            }
            if ((this.onAtualizeLegendaAnexoCompletedDelegate == null)) {
                this.onAtualizeLegendaAnexoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAtualizeLegendaAnexoCompleted);
            }
            // The array order IDApp, CodigoAnexo, Legenda matches indexes 0, 1 and 2 in
            // OnBeginAtualizeLegendaAnexo.
            base.InvokeAsync(this.onBeginAtualizeLegendaAnexoDelegate, new object[] {
                        IDApp,
                        CodigoAnexo,
                        Legenda}, this.onEndAtualizeLegendaAnexoDelegate, this.onAtualizeLegendaAnexoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes a RespostaApp object rather than scalar codes, so the whole object is handed to
        /// the channel to be serialized with the request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginExcluaRespostaByIdDoItem(string IDApp, CydaTro.Velnevia_WebService.RespostaApp resposta, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExcluaRespostaByIdDoItem(IDApp, resposta, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndExcluaRespostaByIdDoItem(System.IAsyncResult result) {
            base.Channel.EndExcluaRespostaByIdDoItem(result);
        }
        
        /// <summary>
        /// Reads only two slots: index 0 as IDApp and index 1 cast to RespostaApp. A null resposta
        /// passes the reference cast unchanged and goes on to the channel as null.
        /// </summary>
        private System.IAsyncResult OnBeginExcluaRespostaByIdDoItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string first = ((string)(inValues[0]));
            CydaTro.Velnevia_WebService.RespostaApp second = ((CydaTro.Velnevia_WebService.RespostaApp)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginExcluaRespostaByIdDoItem(first, second, callback, asyncState);
        }
        
        /// <summary>
        /// No return value exists, so null stands in for the results array. End is still needed to
        /// complete the call and raise any fault.
        /// </summary>
        private object[] OnEndExcluaRespostaByIdDoItem(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndExcluaRespostaByIdDoItem(result);
            return null;
        }
        
        /// <summary>
        /// Raises ExcluaRespostaByIdDoItemCompleted with only Error, Cancelled and UserState.
        /// </summary>
        private void OnExcluaRespostaByIdDoItemCompleted(object state) {
            if ((this.ExcluaRespostaByIdDoItemCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExcluaRespostaByIdDoItemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that sends null as userState.
        /// </summary>
        public void ExcluaRespostaByIdDoItemAsync(string IDApp, CydaTro.Velnevia_WebService.RespostaApp resposta) {
            this.ExcluaRespostaByIdDoItemAsync(IDApp, resposta, null);
        }
        
        /// <summary>
        /// Builds a two-element array rather than three, in the order
        /// OnBeginExcluaRespostaByIdDoItem expects.
        /// </summary>
        public void ExcluaRespostaByIdDoItemAsync(string IDApp, CydaTro.Velnevia_WebService.RespostaApp resposta, object userState) {
            if ((this.onBeginExcluaRespostaByIdDoItemDelegate == null)) {
                this.onBeginExcluaRespostaByIdDoItemDelegate = new BeginOperationDelegate(this.OnBeginExcluaRespostaByIdDoItem);
            }
            if ((this.onEndExcluaRespostaByIdDoItemDelegate == null)) {
                this.onEndExcluaRespostaByIdDoItemDelegate = new EndOperationDelegate(this.OnEndExcluaRespostaByIdDoItem);
            }
            if ((this.onExcluaRespostaByIdDoItemCompletedDelegate == null)) {
                this.onExcluaRespostaByIdDoItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExcluaRespostaByIdDoItemCompleted);
            }
            base.InvokeAsync(this.onBeginExcluaRespostaByIdDoItemDelegate, new object[] {
                        IDApp,
                        resposta}, this.onEndExcluaRespostaByIdDoItemDelegate, this.onExcluaRespostaByIdDoItemCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends KmRodado as a double together with CodigoTarefa. The value is passed to the
        /// channel exactly as given.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginAtualizeKmRodadoTarefa(string IDApp, long CodigoTarefa, double KmRodado, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAtualizeKmRodadoTarefa(IDApp, CodigoTarefa, KmRodado, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndAtualizeKmRodadoTarefa(System.IAsyncResult result) {
            base.Channel.EndAtualizeKmRodadoTarefa(result);
        }
        
        /// <summary>
        /// Index 2 unboxes as double. A KmRodado boxed from an int, such as 12 instead of 12.0,
        /// would throw InvalidCastException here; filling the array from the double parameter
        /// prevents that.
        /// </summary>
        private System.IAsyncResult OnBeginAtualizeKmRodadoTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string first = ((string)(inValues[0]));
            long second = ((long)(inValues[1]));
            double third = ((double)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginAtualizeKmRodadoTarefa(first, second, third, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the void call so any fault is raised, then returns null because no results are
        /// carried.
        /// </summary>
        private object[] OnEndAtualizeKmRodadoTarefa(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndAtualizeKmRodadoTarefa(result);
            return null;
        }
        
        /// <summary>
        /// Raises AtualizeKmRodadoTarefaCompleted with the plain completion args; there is no
        /// result to read.
        /// </summary>
        private void OnAtualizeKmRodadoTarefaCompleted(object state) {
            if ((this.AtualizeKmRodadoTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.AtualizeKmRodadoTarefaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that sends null as userState.
        /// </summary>
        public void AtualizeKmRodadoTarefaAsync(string IDApp, long CodigoTarefa, double KmRodado) {
            this.AtualizeKmRodadoTarefaAsync(IDApp, CodigoTarefa, KmRodado, null);
        }
        
        /// <summary>
        /// Same delegate caching as the other operations. The packed order IDApp, CodigoTarefa,
        /// KmRodado is read back by OnBeginAtualizeKmRodadoTarefa.
        /// </summary>
        public void AtualizeKmRodadoTarefaAsync(string IDApp, long CodigoTarefa, double KmRodado, object userState) {
            if ((this.onBeginAtualizeKmRodadoTarefaDelegate == null)) {
                this.onBeginAtualizeKmRodadoTarefaDelegate = new BeginOperationDelegate(this.OnBeginAtualizeKmRodadoTarefa);
            }
            if ((this.onEndAtualizeKmRodadoTarefaDelegate == null)) {
                this.onEndAtualizeKmRodadoTarefaDelegate = new EndOperationDelegate(this.OnEndAtualizeKmRodadoTarefa);
            }
            if ((this.onAtualizeKmRodadoTarefaCompletedDelegate == null)) {
                this.onAtualizeKmRodadoTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAtualizeKmRodadoTarefaCompleted);
            }
            base.InvokeAsync(this.onBeginAtualizeKmRodadoTarefaDelegate, new object[] {
                        IDApp,
                        CodigoTarefa,
                        KmRodado}, this.onEndAtualizeKmRodadoTarefaDelegate, this.onAtualizeKmRodadoTarefaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards four values: IDApp, CodigoUsuario, the int Status, and Data as a string. Any
        /// formatting of Data is up to the caller.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveStatusGps(string IDApp, long CodigoUsuario, int Status, string Data, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveStatusGps(IDApp, CodigoUsuario, Status, Data, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndSalveStatusGps(System.IAsyncResult result) {
            base.Channel.EndSalveStatusGps(result);
        }
        
        /// <summary>
        /// Reads four slots: slot 2 is an int and slot 3 a string. Both casts must match the types
        /// SalveStatusGpsAsync boxes.
        /// </summary>
        private System.IAsyncResult OnBeginSalveStatusGps(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string first = ((string)(inValues[0]));
            long second = ((long)(inValues[1]));
            int third = ((int)(inValues[2]));
            string fourth = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveStatusGps(first, second, third, fourth, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the void call so any fault becomes the completion's Error; returns null because
        /// there are no results.
        /// </summary>
        private object[] OnEndSalveStatusGps(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndSalveStatusGps(result);
            return null;
        }
        
        /// <summary>
        /// Raises SalveStatusGpsCompleted with only Error, Cancelled and UserState.
        /// </summary>
        private void OnSalveStatusGpsCompleted(object state) {
            if ((this.SalveStatusGpsCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveStatusGpsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that sends null as userState.
        /// </summary>
        public void SalveStatusGpsAsync(string IDApp, long CodigoUsuario, int Status, string Data) {
            this.SalveStatusGpsAsync(IDApp, CodigoUsuario, Status, Data, null);
        }
        
        /// <summary>
        /// Builds a four-element array whose order, IDApp, CodigoUsuario, Status, Data, is what
        /// OnBeginSalveStatusGps reads back.
        /// </summary>
        public void SalveStatusGpsAsync(string IDApp, long CodigoUsuario, int Status, string Data, object userState) {
            if ((this.onBeginSalveStatusGpsDelegate == null)) {
                this.onBeginSalveStatusGpsDelegate = new BeginOperationDelegate(this.OnBeginSalveStatusGps);
            }
            if ((this.onEndSalveStatusGpsDelegate == null)) {
                this.onEndSalveStatusGpsDelegate = new EndOperationDelegate(this.OnEndSalveStatusGps);
            }
            if ((this.onSalveStatusGpsCompletedDelegate == null)) {
                this.onSalveStatusGpsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveStatusGpsCompleted);
            }
            base.InvokeAsync(this.onBeginSalveStatusGpsDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        Status,
                        Data}, this.onEndSalveStatusGpsDelegate, this.onSalveStatusGpsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes two long codes, CodigoUser and CodigoTarefa, followed by Destinatarios as a
        /// single string.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginEnvieEmailRelatorioTarefa(string IDApp, long CodigoUser, long CodigoTarefa, string Destinatarios, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnvieEmailRelatorioTarefa(IDApp, CodigoUser, CodigoTarefa, Destinatarios, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the int the service sends back for this call, which reaches event handlers
        /// through Results.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int Velnevia_WebServiceSoap.EndEnvieEmailRelatorioTarefa(System.IAsyncResult result) {
            return base.Channel.EndEnvieEmailRelatorioTarefa(result);
        }
        
        /// <summary>
        /// Slots 1 and 2 are both long, so swapping CodigoUser and CodigoTarefa in the packed array
        /// would still cast cleanly but send the wrong codes. Only the order in
        /// EnvieEmailRelatorioTarefaAsync keeps them apart.
        /// </summary>
        private System.IAsyncResult OnBeginEnvieEmailRelatorioTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string first = ((string)(inValues[0]));
            long second = ((long)(inValues[1]));
            long third = ((long)(inValues[2]));
            string fourth = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginEnvieEmailRelatorioTarefa(first, second, third, fourth, callback, asyncState);
        }
        
        /// <summary>
        /// The int is boxed into a one-element array; a returned 3, for example, becomes new
        /// object[] { 3 }, which EnvieEmailRelatorioTarefaCompletedEventArgs receives as Results.
        /// </summary>
        private object[] OnEndEnvieEmailRelatorioTarefa(System.IAsyncResult result) {
            int retVal = ((Velnevia_WebServiceSoap)(this)).EndEnvieEmailRelatorioTarefa(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Builds EnvieEmailRelatorioTarefaCompletedEventArgs from the generic args. When Error is
        /// set, Results does not hold a value from OnEnd.
        /// </summary>
        private void OnEnvieEmailRelatorioTarefaCompleted(object state) {
            if ((this.EnvieEmailRelatorioTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EnvieEmailRelatorioTarefaCompleted(this, new EnvieEmailRelatorioTarefaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that sends null as userState.
        /// </summary>
        public void EnvieEmailRelatorioTarefaAsync(string IDApp, long CodigoUser, long CodigoTarefa, string Destinatarios) {
            this.EnvieEmailRelatorioTarefaAsync(IDApp, CodigoUser, CodigoTarefa, Destinatarios, null);
        }
        
        /// <summary>
        /// Caches the three delegates, then starts the call through InvokeAsync and returns
        /// immediately.
        /// </summary>
        public void EnvieEmailRelatorioTarefaAsync(string IDApp, long CodigoUser, long CodigoTarefa, string Destinatarios, object userState) {
            if ((this.onBeginEnvieEmailRelatorioTarefaDelegate == null)) {
                this.onBeginEnvieEmailRelatorioTarefaDelegate = new BeginOperationDelegate(this.OnBeginEnvieEmailRelatorioTarefa);
            }
            if ((this.onEndEnvieEmailRelatorioTarefaDelegate == null)) {
                this.onEndEnvieEmailRelatorioTarefaDelegate = new EndOperationDelegate(this.OnEndEnvieEmailRelatorioTarefa);
            }
            if ((this.onEnvieEmailRelatorioTarefaCompletedDelegate == null)) {
                this.onEnvieEmailRelatorioTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnvieEmailRelatorioTarefaCompleted);
            }
            // The order IDApp, CodigoUser, CodigoTarefa, Destinatarios must match the indexes read
            // in OnBeginEnvieEmailRelatorioTarefa.
            base.InvokeAsync(this.onBeginEnvieEmailRelatorioTarefaDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoTarefa,
                        Destinatarios}, this.onEndEnvieEmailRelatorioTarefaDelegate, this.onEnvieEmailRelatorioTarefaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends Latitude and Longitude as doubles after IDApp and CodigoUser.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginAtualizePontoBase(string IDApp, long CodigoUser, double Latitude, double Longitude, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAtualizePontoBase(IDApp, CodigoUser, Latitude, Longitude, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndAtualizePontoBase(System.IAsyncResult result) {
            base.Channel.EndAtualizePontoBase(result);
        }
        
        /// <summary>
        /// Slots 2 and 3 are both double, Latitude then Longitude. As with the codes above, a swap
        /// in the packing order would not fail a cast; it would send the coordinates reversed.
        /// </summary>
        private System.IAsyncResult OnBeginAtualizePontoBase(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string first = ((string)(inValues[0]));
            long second = ((long)(inValues[1]));
            double third = ((double)(inValues[2]));
            double fourth = ((double)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginAtualizePontoBase(first, second, third, fourth, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the void call so any fault is raised, and returns null because there is no
        /// result.
        /// </summary>
        private object[] OnEndAtualizePontoBase(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndAtualizePontoBase(result);
            return null;
        }
        
        /// <summary>
        /// Raises AtualizePontoBaseCompleted with the plain completion args.
        /// </summary>
        private void OnAtualizePontoBaseCompleted(object state) {
            if ((this.AtualizePontoBaseCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.AtualizePontoBaseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that sends null as userState.
        /// </summary>
        public void AtualizePontoBaseAsync(string IDApp, long CodigoUser, double Latitude, double Longitude) {
            this.AtualizePontoBaseAsync(IDApp, CodigoUser, Latitude, Longitude, null);
        }
        
        /// <summary>
        /// Follows the same pattern as the other operations: delegates cached on first use, then
        /// one InvokeAsync call.
        /// </summary>
        public void AtualizePontoBaseAsync(string IDApp, long CodigoUser, double Latitude, double Longitude, object userState) {
            if ((this.onBeginAtualizePontoBaseDelegate == null)) {
                this.onBeginAtualizePontoBaseDelegate = new BeginOperationDelegate(this.OnBeginAtualizePontoBase);
            }
            if ((this.onEndAtualizePontoBaseDelegate == null)) {
                this.onEndAtualizePontoBaseDelegate = new EndOperationDelegate(this.OnEndAtualizePontoBase);
            }
            if ((this.onAtualizePontoBaseCompletedDelegate == null)) {
                this.onAtualizePontoBaseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAtualizePontoBaseCompleted);
            }
            // Packs IDApp, CodigoUser, Latitude and Longitude in the order
            // OnBeginAtualizePontoBase reads them.
            base.InvokeAsync(this.onBeginAtualizePontoBaseDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        Latitude,
                        Longitude}, this.onEndAtualizePontoBaseDelegate, this.onAtualizePontoBaseCompletedDelegate, userState);
        }
    }
}
