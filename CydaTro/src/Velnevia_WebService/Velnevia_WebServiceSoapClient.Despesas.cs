/*
 * Runs operations of the Velnevia_WebServiceSoap contract through the event-based asynchronous
 * pattern of WCF's ClientBase, as one part of the client class. An XxxAsync method creates three
 * delegates the first time it is called, caches them in fields, boxes its arguments into an object
 * array in parameter order and passes everything to base.InvokeAsync. InvokeAsync calls the
 * OnBeginXxx delegate, which unboxes the array by index and starts the call through the explicit
 * interface BeginXxx, which forwards to base.Channel. When the call completes, OnEndXxx places the
 * reply in an object array, or returns null for operations with no reply. OnXxxCompleted then
 * raises the matching Completed event with the results, error, cancellation flag and user state.
 */
namespace CydaTro.Velnevia_WebService {
    using System;

    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        /// <summary>
        /// ClientBase posts this SendOrPostCallback when the call finishes, using the
        /// synchronization context captured when InvokeAsync was called, so on a UI thread the
        /// handlers run on that thread. state is the InvokeAsyncCompletedEventArgs that ClientBase
        /// builds. Its Results holds whatever the end delegate returned, and Error holds an
        /// exception thrown while the call was ending.
        /// </summary>
        private void OnSalveAnexoTarefaCompleted(object state) {
            // The subscriber check comes first, so no event args are built when no handler is
            // attached. In that case the reply and any error are dropped without notice.
            if ((this.SalveAnexoTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // The whole Results array is passed on, and SalveAnexoTarefaCompletedEventArgs
                // reads the reply from it. Its layout must therefore match the array the end
                // delegate returns.
                this.SalveAnexoTarefaCompleted(this, new SalveAnexoTarefaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// This overload passes a null user state. Handlers then see e.UserState as null and cannot
        /// use it to tell overlapping calls of this operation apart.
        /// </summary>
        public void SalveAnexoTarefaAsync(string IDApp, long CodigoTarefa, string Url, string Legenda, int Rotacao, string DataAnexo, int TipoAnexo, long CodigoDono, string Extensao, string NomeArquivo, string hash) {
            this.SalveAnexoTarefaAsync(IDApp, CodigoTarefa, Url, Legenda, Rotacao, DataAnexo, TipoAnexo, CodigoDono, Extensao, NomeArquivo, hash, null);
        }
        
        /// <summary>
        /// Returns without waiting for the reply. The eleven arguments are boxed into one object
        /// array in parameter order, and ClientBase passes that same array to
        /// OnBeginSalveAnexoTarefa as inValues. Each position in it carries a fixed meaning.
        /// </summary>
        public void SalveAnexoTarefaAsync(string IDApp, long CodigoTarefa, string Url, string Legenda, int Rotacao, string DataAnexo, int TipoAnexo, long CodigoDono, string Extensao, string NomeArquivo, string hash, object userState) {
            // Each delegate is created only while its field is still null, so the first call
            // builds it and every later call on this client reuses it. Each delegate is bound to
            // an instance method of this client.
            if ((this.onBeginSalveAnexoTarefaDelegate == null)) {
                this.onBeginSalveAnexoTarefaDelegate = new BeginOperationDelegate(this.OnBeginSalveAnexoTarefa);
            }
            if ((this.onEndSalveAnexoTarefaDelegate == null)) {
                this.onEndSalveAnexoTarefaDelegate = new EndOperationDelegate(this.OnEndSalveAnexoTarefa);
            }
            if ((this.onSalveAnexoTarefaCompletedDelegate == null)) {
                this.onSalveAnexoTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveAnexoTarefaCompleted);
            }
            // InvokeAsync returns at once. It runs the begin delegate with the argument array,
            // runs the end delegate when the channel completes, and posts the completed callback
            // together with userState.
            base.InvokeAsync(this.onBeginSalveAnexoTarefaDelegate, new object[] {
                        IDApp,
                        CodigoTarefa,
                        Url,
                        Legenda,
                        Rotacao,
                        DataAnexo,
                        TipoAnexo,
                        CodigoDono,
                        Extensao,
                        NomeArquivo,
                        hash}, this.onEndSalveAnexoTarefaDelegate, this.onSalveAnexoTarefaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Handles completion of ExcluaAnexo the same way. The RetCadAnexoTarefa reply reaches
        /// handlers through ExcluaAnexoCompletedEventArgs, built from e.Results.
        /// </summary>
        private void OnExcluaAnexoCompleted(object state) {
            if ((this.ExcluaAnexoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExcluaAnexoCompleted(this, new ExcluaAnexoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Calls the full overload with a null userState, so handlers receive e.UserState as null.
        /// </summary>
        public void ExcluaAnexoAsync(string IDApp, long CodigoAnexo) {
            this.ExcluaAnexoAsync(IDApp, CodigoAnexo, null);
        }
        
        /// <summary>
        /// IDApp is boxed at index 0 and CodigoAnexo at index 1. OnBeginExcluaAnexo reads them back
        /// in exactly that order.
        /// </summary>
        public void ExcluaAnexoAsync(string IDApp, long CodigoAnexo, object userState) {
            if ((this.onBeginExcluaAnexoDelegate == null)) {
                this.onBeginExcluaAnexoDelegate = new BeginOperationDelegate(this.OnBeginExcluaAnexo);
            }
            if ((this.onEndExcluaAnexoDelegate == null)) {
                this.onEndExcluaAnexoDelegate = new EndOperationDelegate(this.OnEndExcluaAnexo);
            }
            if ((this.onExcluaAnexoCompletedDelegate == null)) {
                this.onExcluaAnexoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExcluaAnexoCompleted);
            }
            base.InvokeAsync(this.onBeginExcluaAnexoDelegate, new object[] {
                        IDApp,
                        CodigoAnexo}, this.onEndExcluaAnexoDelegate, this.onExcluaAnexoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This is an explicit interface implementation, so it can be reached only through a
        /// Velnevia_WebServiceSoap reference, which is why the begin delegate casts this to the
        /// interface. EditorBrowsable Advanced hides it from default IntelliSense lists. It only
        /// forwards to base.Channel, the channel ClientBase provides for the contract.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebService.Velnevia_WebServiceSoap.BeginExcluaAnexo(string IDApp, long CodigoAnexo, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExcluaAnexo(IDApp, CodigoAnexo, callback, asyncState);
        }
        
        /// <summary>
        /// A fault or transport failure raised by the channel comes out of this call as an
        /// exception. When the call runs through InvokeAsync, that exception reaches handlers as
        /// e.Error instead.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetCadAnexoTarefa Velnevia_WebService.Velnevia_WebServiceSoap.EndExcluaAnexo(System.IAsyncResult result) {
            return base.Channel.EndExcluaAnexo(result);
        }
        
        /// <summary>
        /// inValues is the array built in ExcluaAnexoAsync. Unboxing needs the exact boxed type:
        /// CodigoAnexo was boxed as long, so (long)inValues[1] succeeds, while a value such as 5
        /// boxed as int would throw InvalidCastException under the same cast. callback and
        /// asyncState come from ClientBase and are passed through unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginExcluaAnexo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoAnexo = ((long)(inValues[1]));
            // Casting to the interface is required to reach the explicit BeginExcluaAnexo above,
            // which cannot be called through this directly.
            return ((Velnevia_WebServiceSoap)(this)).BeginExcluaAnexo(IDApp, CodigoAnexo, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single RetCadAnexoTarefa reply in a one-element array. That array becomes
        /// e.Results in OnExcluaAnexoCompleted, so the reply sits at index 0.
        /// </summary>
        private object[] OnEndExcluaAnexo(System.IAsyncResult result) {
            RetCadAnexoTarefa retVal = ((Velnevia_WebServiceSoap)(this)).EndExcluaAnexo(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises RespondaPerguntaComFotoCompleted only when handlers exist. The RetRespChecklist
        /// reply travels inside e.Results, which is passed to the event args unchanged.
        /// </summary>
        private void OnRespondaPerguntaComFotoCompleted(object state) {
            if ((this.RespondaPerguntaComFotoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RespondaPerguntaComFotoCompleted(this, new RespondaPerguntaComFotoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Calls the full overload with a null user state.
        /// </summary>
        public void RespondaPerguntaComFotoAsync(string IDApp, long codigoTarefa, long codigoCheckList, long codigoPergunta, string itemId, RespostaApp[] respostas, bool alteracao) {
            this.RespondaPerguntaComFotoAsync(IDApp, codigoTarefa, codigoCheckList, codigoPergunta, itemId, respostas, alteracao, null);
        }
        
        /// <summary>
        /// The seven arguments fill indexes 0 to 6 in parameter order. respostas is stored as the
        /// array reference itself, and alteracao is boxed as bool at index 6.
        /// </summary>
        public void RespondaPerguntaComFotoAsync(string IDApp, long codigoTarefa, long codigoCheckList, long codigoPergunta, string itemId, RespostaApp[] respostas, bool alteracao, object userState) {
            if ((this.onBeginRespondaPerguntaComFotoDelegate == null)) {
                this.onBeginRespondaPerguntaComFotoDelegate = new BeginOperationDelegate(this.OnBeginRespondaPerguntaComFoto);
            }
            if ((this.onEndRespondaPerguntaComFotoDelegate == null)) {
                this.onEndRespondaPerguntaComFotoDelegate = new EndOperationDelegate(this.OnEndRespondaPerguntaComFoto);
            }
            if ((this.onRespondaPerguntaComFotoCompletedDelegate == null)) {
                this.onRespondaPerguntaComFotoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRespondaPerguntaComFotoCompleted);
            }
            // The completion delegate passed here decides which event fires. Giving it another
            // operation's callback would raise the wrong event with this reply.
            base.InvokeAsync(this.onBeginRespondaPerguntaComFotoDelegate, new object[] {
                        IDApp,
                        codigoTarefa,
                        codigoCheckList,
                        codigoPergunta,
                        itemId,
                        respostas,
                        alteracao}, this.onEndRespondaPerguntaComFotoDelegate, this.onRespondaPerguntaComFotoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the seven request values plus callback and asyncState to the channel in the
        /// same order. The request only starts here; the reply arrives later.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebService.Velnevia_WebServiceSoap.BeginRespondaPerguntaComFoto(string IDApp, long codigoTarefa, long codigoCheckList, long codigoPergunta, string itemId, RespostaApp[] respostas, bool alteracao, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRespondaPerguntaComFoto(IDApp, codigoTarefa, codigoCheckList, codigoPergunta, itemId, respostas, alteracao, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the RetRespChecklist produced by the channel for the call identified by result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetRespChecklist Velnevia_WebService.Velnevia_WebServiceSoap.EndRespondaPerguntaComFoto(System.IAsyncResult result) {
            return base.Channel.EndRespondaPerguntaComFoto(result);
        }
        
        /// <summary>
        /// Indexes 1 to 3 all hold long values. Swapping two of them in the array would not fail a
        /// cast; it would send codigoCheckList where codigoTarefa belongs, for example. Only type
        /// mismatches show up, as InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginRespondaPerguntaComFoto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long codigoTarefa = ((long)(inValues[1]));
            long codigoCheckList = ((long)(inValues[2]));
            long codigoPergunta = ((long)(inValues[3]));
            string itemId = ((string)(inValues[4]));
            RespostaApp[] respostas = ((RespostaApp[])(inValues[5]));
            bool alteracao = ((bool)(inValues[6]));
            // Uses the interface cast to reach the explicit BeginRespondaPerguntaComFoto and
            // returns its IAsyncResult to ClientBase, which later passes it to the end delegate.
            return ((Velnevia_WebServiceSoap)(this)).BeginRespondaPerguntaComFoto(IDApp, codigoTarefa, codigoCheckList, codigoPergunta, itemId, respostas, alteracao, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the RetRespChecklist reply at index 0 of a new one-element array for the completed
        /// event args.
        /// </summary>
        private object[] OnEndRespondaPerguntaComFoto(System.IAsyncResult result) {
            RetRespChecklist retVal = ((Velnevia_WebServiceSoap)(this)).EndRespondaPerguntaComFoto(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts ClientBase's completion state into ObtenhaTiposDeDespesaCompletedEventArgs. The
        /// TipoDespesaApp array travels in e.Results.
        /// </summary>
        private void OnObtenhaTiposDeDespesaCompleted(object state) {
            if ((this.ObtenhaTiposDeDespesaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTiposDeDespesaCompleted(this, new ObtenhaTiposDeDespesaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Calls the full overload with a null user state, so e.UserState is null in the handler.
        /// </summary>
        public void ObtenhaTiposDeDespesaAsync(string IDApp, long CodigoUsuario) {
            this.ObtenhaTiposDeDespesaAsync(IDApp, CodigoUsuario, null);
        }
        
        /// <summary>
        /// Boxes IDApp at index 0 and CodigoUsuario at index 1. These are the positions
        /// OnBeginObtenhaTiposDeDespesa reads.
        /// </summary>
        public void ObtenhaTiposDeDespesaAsync(string IDApp, long CodigoUsuario, object userState) {
            if ((this.onBeginObtenhaTiposDeDespesaDelegate == null)) {
                this.onBeginObtenhaTiposDeDespesaDelegate = new BeginOperationDelegate(this.OnBeginObtenhaTiposDeDespesa);
            }
            if ((this.onEndObtenhaTiposDeDespesaDelegate == null)) {
                this.onEndObtenhaTiposDeDespesaDelegate = new EndOperationDelegate(this.OnEndObtenhaTiposDeDespesa);
            }
            if ((this.onObtenhaTiposDeDespesaCompletedDelegate == null)) {
                this.onObtenhaTiposDeDespesaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTiposDeDespesaCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaTiposDeDespesaDelegate, new object[] {
                        IDApp,
                        CodigoUsuario}, this.onEndObtenhaTiposDeDespesaDelegate, this.onObtenhaTiposDeDespesaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards to the channel and returns its IAsyncResult unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebService.Velnevia_WebServiceSoap.BeginObtenhaTiposDeDespesa(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTiposDeDespesa(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the TipoDespesaApp array exactly as the channel produced it from the reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TipoDespesaApp[] Velnevia_WebService.Velnevia_WebServiceSoap.EndObtenhaTiposDeDespesa(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTiposDeDespesa(result);
        }
        
        /// <summary>
        /// CodigoUsuario was boxed as long in ObtenhaTiposDeDespesaAsync, so the long unbox at
        /// index 1 matches.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaTiposDeDespesa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTiposDeDespesa(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the whole TipoDespesaApp array as the single element of the result array, giving
        /// an array nested inside an object array.
        /// </summary>
        private object[] OnEndObtenhaTiposDeDespesa(System.IAsyncResult result) {
            TipoDespesaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTiposDeDespesa(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SalveDespesaCompleted with the RetCadDespesa reply carried in e.Results, along
        /// with the error, cancellation flag and user state.
        /// </summary>
        private void OnSalveDespesaCompleted(object state) {
            if ((this.SalveDespesaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveDespesaCompleted(this, new SalveDespesaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Calls the full overload with a null user state.
        /// </summary>
        public void SalveDespesaAsync(string IDApp, long CodigoDespesa, long CodigoUsuario, long TipoDespesa, string Data, double Valor, string Descricao, string Url, int Rotacao, string DescricaoTipo, string DataCriacao) {
            this.SalveDespesaAsync(IDApp, CodigoDespesa, CodigoUsuario, TipoDespesa, Data, Valor, Descricao, Url, Rotacao, DescricaoTipo, DataCriacao, null);
        }
        
        /// <summary>
        /// Valor is a double, boxed at index 5 and unboxed as double in OnBeginSalveDespesa. An int
        /// argument such as 10 is converted to 10.0 at the call, before boxing, so the unbox still
        /// succeeds.
        /// </summary>
        public void SalveDespesaAsync(string IDApp, long CodigoDespesa, long CodigoUsuario, long TipoDespesa, string Data, double Valor, string Descricao, string Url, int Rotacao, string DescricaoTipo, string DataCriacao, object userState) {
            if ((this.onBeginSalveDespesaDelegate == null)) {
                this.onBeginSalveDespesaDelegate = new BeginOperationDelegate(this.OnBeginSalveDespesa);
            }
            if ((this.onEndSalveDespesaDelegate == null)) {
                this.onEndSalveDespesaDelegate = new EndOperationDelegate(this.OnEndSalveDespesa);
            }
            if ((this.onSalveDespesaCompletedDelegate == null)) {
                this.onSalveDespesaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveDespesaCompleted);
            }
            // The eleven values fill indexes 0 to 10 in parameter order. The begin delegate
            // depends on each index keeping both its position and its type.
            base.InvokeAsync(this.onBeginSalveDespesaDelegate, new object[] {
                        IDApp,
                        CodigoDespesa,
                        CodigoUsuario,
                        TipoDespesa,
                        Data,
                        Valor,
                        Descricao,
                        Url,
                        Rotacao,
                        DescricaoTipo,
                        DataCriacao}, this.onEndSalveDespesaDelegate, this.onSalveDespesaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes all eleven request values, callback and state straight to the channel. Nothing is
        /// validated or converted on the way.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebService.Velnevia_WebServiceSoap.BeginSalveDespesa(string IDApp, long CodigoDespesa, long CodigoUsuario, long TipoDespesa, string Data, double Valor, string Descricao, string Url, int Rotacao, string DescricaoTipo, string DataCriacao, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveDespesa(IDApp, CodigoDespesa, CodigoUsuario, TipoDespesa, Data, Valor, Descricao, Url, Rotacao, DescricaoTipo, DataCriacao, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the RetCadDespesa reply, or throws if the channel reports a fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetCadDespesa Velnevia_WebService.Velnevia_WebServiceSoap.EndSalveDespesa(System.IAsyncResult result) {
            return base.Channel.EndSalveDespesa(result);
        }
        
        /// <summary>
        /// Reads indexes 0 to 10 in the order SalveDespesaAsync boxed them. Rotacao at index 8 is
        /// the only int and Valor at index 5 the only double. Each must be unboxed as its own type;
        /// reading Rotacao as long, for example, would throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginSalveDespesa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoDespesa = ((long)(inValues[1]));
            long CodigoUsuario = ((long)(inValues[2]));
            long TipoDespesa = ((long)(inValues[3]));
            string Data = ((string)(inValues[4]));
            double Valor = ((double)(inValues[5]));
            string Descricao = ((string)(inValues[6]));
            string Url = ((string)(inValues[7]));
            int Rotacao = ((int)(inValues[8]));
            string DescricaoTipo = ((string)(inValues[9]));
            string DataCriacao = ((string)(inValues[10]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveDespesa(IDApp, CodigoDespesa, CodigoUsuario, TipoDespesa, Data, Valor, Descricao, Url, Rotacao, DescricaoTipo, DataCriacao, callback, asyncState);
        }
        
        /// <summary>
        /// Places the RetCadDespesa reply at index 0 of the result array.
        /// </summary>
        private object[] OnEndSalveDespesa(System.IAsyncResult result) {
            RetCadDespesa retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveDespesa(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// ExclusaDespesa has no reply, so handlers get a plain AsyncCompletedEventArgs with only
        /// the error, cancellation flag and user state. e.Results is not read here.
        /// </summary>
        private void OnExclusaDespesaCompleted(object state) {
            if ((this.ExclusaDespesaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExclusaDespesaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Calls the full overload with a null user state.
        /// </summary>
        public void ExclusaDespesaAsync(string IDApp, long CodigoDespesa) {
            this.ExclusaDespesaAsync(IDApp, CodigoDespesa, null);
        }
        
        /// <summary>
        /// Boxes IDApp and CodigoDespesa at indexes 0 and 1 and starts the call. Handlers learn of
        /// success only through e.Error being null.
        /// </summary>
        public void ExclusaDespesaAsync(string IDApp, long CodigoDespesa, object userState) {
            if ((this.onBeginExclusaDespesaDelegate == null)) {
                this.onBeginExclusaDespesaDelegate = new BeginOperationDelegate(this.OnBeginExclusaDespesa);
            }
            if ((this.onEndExclusaDespesaDelegate == null)) {
                this.onEndExclusaDespesaDelegate = new EndOperationDelegate(this.OnEndExclusaDespesa);
            }
            if ((this.onExclusaDespesaCompletedDelegate == null)) {
                this.onExclusaDespesaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExclusaDespesaCompleted);
            }
            base.InvokeAsync(this.onBeginExclusaDespesaDelegate, new object[] {
                        IDApp,
                        CodigoDespesa}, this.onEndExclusaDespesaDelegate, this.onExclusaDespesaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the two request values to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebService.Velnevia_WebServiceSoap.BeginExclusaDespesa(string IDApp, long CodigoDespesa, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExclusaDespesa(IDApp, CodigoDespesa, callback, asyncState);
        }
        
        /// <summary>
        /// Although no value is returned, calling the end method completes the exchange, and any
        /// fault from the channel is thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebService.Velnevia_WebServiceSoap.EndExclusaDespesa(System.IAsyncResult result) {
            base.Channel.EndExclusaDespesa(result);
        }
        
        /// <summary>
        /// Unboxes index 0 as string and index 1 as long, matching the array built in
        /// ExclusaDespesaAsync.
        /// </summary>
        private System.IAsyncResult OnBeginExclusaDespesa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoDespesa = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginExclusaDespesa(IDApp, CodigoDespesa, callback, asyncState);
        }
        
        /// <summary>
        /// The end call is still made so that a fault becomes e.Error. It returns null because
        /// there is no reply and OnExclusaDespesaCompleted does not read Results.
        /// </summary>
        private object[] OnEndExclusaDespesa(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndExclusaDespesa(result);
            return null;
        }
        
        /// <summary>
        /// ExcluaProduto also has no reply, so only the error, cancellation flag and user state
        /// reach handlers.
        /// </summary>
        private void OnExcluaProdutoCompleted(object state) {
            if ((this.ExcluaProdutoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExcluaProdutoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Calls the full overload with a null user state.
        /// </summary>
        public void ExcluaProdutoAsync(string IDApp, long CodigoProduto, long CodigoUsuario) {
            this.ExcluaProdutoAsync(IDApp, CodigoProduto, CodigoUsuario, null);
        }
        
        /// <summary>
        /// Three values are boxed: IDApp at 0, CodigoProduto at 1 and CodigoUsuario at 2. Both
        /// codes are long, so swapping them would compile and run but send the wrong values.
        /// </summary>
        public void ExcluaProdutoAsync(string IDApp, long CodigoProduto, long CodigoUsuario, object userState) {
            if ((this.onBeginExcluaProdutoDelegate == null)) {
                this.onBeginExcluaProdutoDelegate = new BeginOperationDelegate(this.OnBeginExcluaProduto);
            }
            if ((this.onEndExcluaProdutoDelegate == null)) {
                this.onEndExcluaProdutoDelegate = new EndOperationDelegate(this.OnEndExcluaProduto);
            }
            if ((this.onExcluaProdutoCompletedDelegate == null)) {
                this.onExcluaProdutoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExcluaProdutoCompleted);
            }
            base.InvokeAsync(this.onBeginExcluaProdutoDelegate, new object[] {
                        IDApp,
                        CodigoProduto,
                        CodigoUsuario}, this.onEndExcluaProdutoDelegate, this.onExcluaProdutoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards IDApp, CodigoProduto and CodigoUsuario to the channel in that order.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebService.Velnevia_WebServiceSoap.BeginExcluaProduto(string IDApp, long CodigoProduto, long CodigoUsuario, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExcluaProduto(IDApp, CodigoProduto, CodigoUsuario, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebService.Velnevia_WebServiceSoap.EndExcluaProduto(System.IAsyncResult result) {
            base.Channel.EndExcluaProduto(result);
        }
        
        /// <summary>
        /// Reads the three values back by index. Indexes 1 and 2 both unbox as long.
        /// </summary>
        private System.IAsyncResult OnBeginExcluaProduto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoProduto = ((long)(inValues[1]));
            long CodigoUsuario = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginExcluaProduto(IDApp, CodigoProduto, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null after completing the call, because the event args for this operation take
        /// no results.
        /// </summary>
        private object[] OnEndExcluaProduto(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndExcluaProduto(result);
            return null;
        }
        
        /// <summary>
        /// Raises ExcluaServicoCompleted with a plain AsyncCompletedEventArgs, since the operation
        /// returns nothing.
        /// </summary>
        private void OnExcluaServicoCompleted(object state) {
            if ((this.ExcluaServicoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExcluaServicoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Calls the full overload with a null user state.
        /// </summary>
        public void ExcluaServicoAsync(string IDApp, System.Guid IdServico, long CodigoUsuario, string UserToken) {
            this.ExcluaServicoAsync(IDApp, IdServico, CodigoUsuario, UserToken, null);
        }
        
        /// <summary>
        /// IdServico is a System.Guid struct, boxed at index 1 and unboxed as System.Guid.
        /// UserToken, a string, sits at index 3 after CodigoUsuario.
        /// </summary>
        public void ExcluaServicoAsync(string IDApp, System.Guid IdServico, long CodigoUsuario, string UserToken, object userState) {
            if ((this.onBeginExcluaServicoDelegate == null)) {
                this.onBeginExcluaServicoDelegate = new BeginOperationDelegate(this.OnBeginExcluaServico);
            }
            if ((this.onEndExcluaServicoDelegate == null)) {
                this.onEndExcluaServicoDelegate = new EndOperationDelegate(this.OnEndExcluaServico);
            }
            if ((this.onExcluaServicoCompletedDelegate == null)) {
                this.onExcluaServicoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExcluaServicoCompleted);
            }
            base.InvokeAsync(this.onBeginExcluaServicoDelegate, new object[] {
                        IDApp,
                        IdServico,
                        CodigoUsuario,
                        UserToken}, this.onEndExcluaServicoDelegate, this.onExcluaServicoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the four request values, including UserToken, to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebService.Velnevia_WebServiceSoap.BeginExcluaServico(string IDApp, System.Guid IdServico, long CodigoUsuario, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExcluaServico(IDApp, IdServico, CodigoUsuario, UserToken, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebService.Velnevia_WebServiceSoap.EndExcluaServico(System.IAsyncResult result) {
            base.Channel.EndExcluaServico(result);
        }
        
        /// <summary>
        /// Unboxes each value as the type it was boxed with: string, Guid, long and string, at
        /// indexes 0 to 3.
        /// </summary>
        private System.IAsyncResult OnBeginExcluaServico(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            System.Guid IdServico = ((System.Guid)(inValues[1]));
            long CodigoUsuario = ((long)(inValues[2]));
            string UserToken = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginExcluaServico(IDApp, IdServico, CodigoUsuario, UserToken, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because ExcluaServico has no reply to pass on.
        /// </summary>
        private object[] OnEndExcluaServico(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndExcluaServico(result);
            return null;
        }
        
        /// <summary>
        /// Raises ObtenhaDespesasCompleted with the DespesaApp array carried in e.Results.
        /// </summary>
        private void OnObtenhaDespesasCompleted(object state) {
            if ((this.ObtenhaDespesasCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaDespesasCompleted(this, new ObtenhaDespesasCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Calls the full overload with a null user state.
        /// </summary>
        public void ObtenhaDespesasAsync(string IDApp, long CodigoUsuario) {
            this.ObtenhaDespesasAsync(IDApp, CodigoUsuario, null);
        }
        
        /// <summary>
        /// Uses the same two-value layout as ObtenhaTiposDeDespesaAsync, IDApp at 0 and
        /// CodigoUsuario at 1, but with its own cached delegates and event.
        /// </summary>
        public void ObtenhaDespesasAsync(string IDApp, long CodigoUsuario, object userState) {
            if ((this.onBeginObtenhaDespesasDelegate == null)) {
                this.onBeginObtenhaDespesasDelegate = new BeginOperationDelegate(this.OnBeginObtenhaDespesas);
            }
            if ((this.onEndObtenhaDespesasDelegate == null)) {
                this.onEndObtenhaDespesasDelegate = new EndOperationDelegate(this.OnEndObtenhaDespesas);
            }
            if ((this.onObtenhaDespesasCompletedDelegate == null)) {
                this.onObtenhaDespesasCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaDespesasCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaDespesasDelegate, new object[] {
                        IDApp,
                        CodigoUsuario}, this.onEndObtenhaDespesasDelegate, this.onObtenhaDespesasCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards IDApp and CodigoUsuario to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebService.Velnevia_WebServiceSoap.BeginObtenhaDespesas(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaDespesas(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DespesaApp array exactly as the channel produced it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DespesaApp[] Velnevia_WebService.Velnevia_WebServiceSoap.EndObtenhaDespesas(System.IAsyncResult result) {
            return base.Channel.EndObtenhaDespesas(result);
        }
        
        /// <summary>
        /// Unboxes index 0 as string and index 1 as long.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaDespesas(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaDespesas(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the DespesaApp array at index 0 of the result array for
        /// ObtenhaDespesasCompletedEventArgs.
        /// </summary>
        private object[] OnEndObtenhaDespesas(System.IAsyncResult result) {
            DespesaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaDespesas(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards sixteen request values plus callback and state to the channel in parameter
        /// order. Several neighbouring parameters are int or bool, such as Precisao and Bateria, so
        /// a reordered call would still compile but would send the values in the wrong slots.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebService.Velnevia_WebServiceSoap.BeginSalveStatusTarefa(string IDApp, long CodigoTarefa, int CodigoStatus, string DataStatus, bool TemPosicao, double Latitude, double Longitude, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, int OperacaoGps, bool Manual, int Distancia, string DataTarefaApp, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveStatusTarefa(IDApp, CodigoTarefa, CodigoStatus, DataStatus, TemPosicao, Latitude, Longitude, Precisao, Bateria, Provider, ProvedorGpsAtivo, Operadora, OperacaoGps, Manual, Distancia, DataTarefaApp, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the RetCadStatusTarefa reply for the call that BeginSalveStatusTarefa started,
        /// or throws if the channel reports a fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetCadStatusTarefa Velnevia_WebService.Velnevia_WebServiceSoap.EndSalveStatusTarefa(System.IAsyncResult result) {
            return base.Channel.EndSalveStatusTarefa(result);
        }
    }
}
