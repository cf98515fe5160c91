/*
 * Adds operations to a WCF ClientBase proxy using the event-based async pattern, in which a public
 * Async method queues a call and a Completed event later reports its outcome. The Async method
 * lazily builds three delegates, caches them in instance fields, and passes them with a boxed
 * argument array to ClientBase.InvokeAsync. The begin delegate unboxes that array by position and
 * calls an explicit interface Begin method, which forwards to the channel. The end delegate calls
 * the matching End method and wraps the reply in a one-element array. The completed callback
 * repacks ClientBase's completion data into an operation-specific EventArgs and raises the event.
 */
#pragma warning disable 1591

namespace CydaTro.Velnevia_WebService {

    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {

        /// <summary>
        /// Starts the batch client-list call without blocking, and the outcome arrives later
        /// through the completion callback. The four values are boxed in the order IDApp,
        /// CodigoUser, UltimoIDCliente, UserToken, and the begin handler for this operation must
        /// read them back by the same indexes.
        /// </summary>
        public void ObtenhaListaDeClientesAppLoteAsync(string IDApp, long CodigoUser, long UltimoIDCliente, string UserToken, object userState) {
            // A delegate is created only while its field is still null, so the first call builds
            // it and every later call on this client reuses the same instance.
            if ((this.onBeginObtenhaListaDeClientesAppLoteDelegate == null)) {
                this.onBeginObtenhaListaDeClientesAppLoteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaListaDeClientesAppLote);
            }
            if ((this.onEndObtenhaListaDeClientesAppLoteDelegate == null)) {
                this.onEndObtenhaListaDeClientesAppLoteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaListaDeClientesAppLote);
            }
            if ((this.onObtenhaListaDeClientesAppLoteCompletedDelegate == null)) {
                this.onObtenhaListaDeClientesAppLoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaListaDeClientesAppLoteCompleted);
            }
            // InvokeAsync returns at once. It runs the begin delegate with this array, uses the
            // end delegate to collect the reply, and posts the completed callback together with
            // userState. CodigoUser and UltimoIDCliente are boxed as long here, and unboxing
            // succeeds only to that exact type.
            base.InvokeAsync(this.onBeginObtenhaListaDeClientesAppLoteDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        UltimoIDCliente,
                        UserToken}, this.onEndObtenhaListaDeClientesAppLoteDelegate, this.onObtenhaListaDeClientesAppLoteCompletedDelegate, userState);
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be reached through an
        /// Velnevia_WebServiceSoap reference. EditorBrowsable Advanced hides it from ordinary
        /// IntelliSense. It forwards straight to the channel, so channel faults surface from here
        /// or from the End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTodosCheckLists(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            // Performs no argument checks, so a null IDApp or any CodigoUser value is handed to
            // the channel as it stands.
            return base.Channel.BeginObtenhaTodosCheckLists(IDApp, CodigoUser, callback, asyncState);
        }
        
        /// <summary>
        /// Expects the IAsyncResult returned by the matching BeginObtenhaTodosCheckLists call and
        /// yields the CheckListApp1 taken from the reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckListApp1 Velnevia_WebServiceSoap.EndObtenhaTodosCheckLists(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTodosCheckLists(result);
        }
        
        /// <summary>
        /// Serves as the BeginOperationDelegate for ObtenhaTodosCheckListsAsync, so inValues is the
        /// array built there, with IDApp at index 0 and CodigoUser at index 1. The cast of this to
        /// the interface is what reaches the explicit Begin method from inside the class.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaTodosCheckLists(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            // An unboxing cast must name the exact boxed type. Index 1 holds a boxed long, so
            // casting it to int instead would throw InvalidCastException.
            long CodigoUser = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTodosCheckLists(IDApp, CodigoUser, callback, asyncState);
        }
        
        /// <summary>
        /// ClientBase calls this once the asynchronous call finishes. The returned array becomes
        /// InvokeAsyncCompletedEventArgs.Results, with the CheckListApp1 at index 0. If the End
        /// call throws, the exception is reported as Error instead of Results.
        /// </summary>
        private object[] OnEndObtenhaTodosCheckLists(System.IAsyncResult result) {
            CheckListApp1 retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTodosCheckLists(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the SendOrPostCallback that ClientBase posts through the AsyncOperation created
        /// by InvokeAsync. Handlers therefore run on the synchronization context that was current
        /// when ObtenhaTodosCheckListsAsync was called, such as a UI thread, if one existed.
        /// </summary>
        private void OnObtenhaTodosCheckListsCompleted(object state) {
            // With no subscriber attached, the result and any error are dropped without being
            // reported anywhere.
            if ((this.ObtenhaTodosCheckListsCompleted != null)) {
                // state is the InvokeAsyncCompletedEventArgs built by ClientBase. Its Results
                // holds the array from OnEndObtenhaTodosCheckLists when the call succeeded;
                // otherwise Error carries the exception.
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTodosCheckListsCompleted(this, new ObtenhaTodosCheckListsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState, so a caller that starts several of these calls at once cannot
        /// tell the completions apart by UserState.
        /// </summary>
        public void ObtenhaTodosCheckListsAsync(string IDApp, long CodigoUser) {
            this.ObtenhaTodosCheckListsAsync(IDApp, CodigoUser, null);
        }
        
        /// <summary>
        /// The userState given here comes back unchanged as UserState in the completed event args,
        /// which lets a caller match a completion to its request.
        /// </summary>
        public void ObtenhaTodosCheckListsAsync(string IDApp, long CodigoUser, object userState) {
            if ((this.onBeginObtenhaTodosCheckListsDelegate == null)) {
                this.onBeginObtenhaTodosCheckListsDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaTodosCheckLists);
            }
            if ((this.onEndObtenhaTodosCheckListsDelegate == null)) {
                this.onEndObtenhaTodosCheckListsDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaTodosCheckLists);
            }
            if ((this.onObtenhaTodosCheckListsCompletedDelegate == null)) {
                this.onObtenhaTodosCheckListsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTodosCheckListsCompleted);
            }
            // IDApp and CodigoUser are boxed in this order, and OnBeginObtenhaTodosCheckLists
            // reads them back from indexes 0 and 1.
            base.InvokeAsync(this.onBeginObtenhaTodosCheckListsDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndObtenhaTodosCheckListsDelegate, this.onObtenhaTodosCheckListsCompletedDelegate, userState);
        }

        #region NovaCargaHoraria
        /// <summary>
        /// Forwards IDApp, CodigoUsuario, callback and asyncState straight to the channel. The
        /// IAsyncResult it returns is the one that must later be handed to EndObtenhaCargaHoraria.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaCargaHoraria(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaCargaHoraria(IDApp, CodigoUsuario, callback, asyncState);
        }

        /// <summary>
        /// Yields the CargaHorariaApp from the reply. Inside this class it is reached from
        /// OnEndObtenhaCargaHoraria through the interface cast.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CargaHorariaApp Velnevia_WebServiceSoap.EndObtenhaCargaHoraria(System.IAsyncResult result)
        {
            return base.Channel.EndObtenhaCargaHoraria(result);
        }

        /// <summary>
        /// inValues is the array packed by ObtenhaCargaHorariaAsync, with IDApp at index 0 and the
        /// long CodigoUsuario at index 1. Changing either side alone breaks the positional match.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaCargaHoraria(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaCargaHoraria(IDApp, CodigoUsuario, callback, asyncState);
        }

        /// <summary>
        /// EndOperationDelegate must return object[], so the single CargaHorariaApp is wrapped in a
        /// one-element array that travels to the completed callback as Results.
        /// </summary>
        private object[] OnEndObtenhaCargaHoraria(System.IAsyncResult result)
        {
            CargaHorariaApp retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaCargaHoraria(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Repackages ClientBase's completion data, including results, error, cancellation flag and
        /// userState, into ObtenhaCargaHorariaCompletedEventArgs, then raises
        /// ObtenhaCargaHorariaCompleted with this client as the sender.
        /// </summary>
        private void OnObtenhaCargaHorariaCompleted(object state)
        {
            if ((this.ObtenhaCargaHorariaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaCargaHorariaCompleted(this, new ObtenhaCargaHorariaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Delegates to the full overload with a null userState.
        /// </summary>
        public void ObtenhaCargaHorariaAsync(string IDApp, long CodigoUsuario) {
            this.ObtenhaCargaHorariaAsync(IDApp, CodigoUsuario, null);
        }
        
        /// <summary>
        /// Returns before the service answers, so the outcome is available only through
        /// ObtenhaCargaHorariaCompleted. The first call fills the three cached delegate fields, and
        /// later calls reuse them.
        /// </summary>
        public void ObtenhaCargaHorariaAsync(string IDApp, long CodigoUsuario, object userState) {
            if ((this.onBeginObtenhaCargaHorariaDelegate == null)) {
                this.onBeginObtenhaCargaHorariaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaCargaHoraria);
            }
            if ((this.onEndObtenhaCargaHorariaDelegate == null)) {
                this.onEndObtenhaCargaHorariaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaCargaHoraria);
            }
            if ((this.onObtenhaCargaHorariaCompletedDelegate == null)) {
                this.onObtenhaCargaHorariaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaCargaHorariaCompleted);
            }
            // The array order, IDApp then CodigoUsuario, is the contract with
            // OnBeginObtenhaCargaHoraria.
            base.InvokeAsync(this.onBeginObtenhaCargaHorariaDelegate, new object[] {
                        IDApp,
                        CodigoUsuario}, this.onEndObtenhaCargaHorariaDelegate, this.onObtenhaCargaHorariaCompletedDelegate, userState);
        }
        #endregion        
        #region NOVO CAD TAREFA COM ACAO PARA NAO ABERTAS
        /// <summary>
        /// Forwards all 33 task values, followed by callback and asyncState, to the channel in the
        /// same order. Many neighbouring parameters share a type: the date fields are strings, and
        /// several codes and distances are ints. Swapping two of them still compiles and sends the
        /// wrong data.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveTarefaAbertaNoLocal(string IDApp, long CodigoUsuario, long CodigoCliente, long CodigoChecklist, string NomeCliente, string Contato, string Endereco, string Orientacao, string Relato, int Prioridade, double Latitude, double Longitude, string DataTarefa, string DataCheckin, string DataCheckout, string DataVisualizacao, bool ehRetorno, int TipoDeVisita, int OperacaoGpsCheckin, bool CheckinManual, int OperacaoGpsCheckout, bool CheckoutManual, int DistanciaCheckOut, long CodigoGrupoCliente, long CodigoSegmento, string UtcDataCriacao, string Complemento, bool ehRecoveryDiaD, string CpfCNpjCliente, string Email, string GrupoCliente, int DistanciaLocalCheckIn, System.Guid CategoriaFinanceira, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveTarefaAbertaNoLocal(IDApp, CodigoUsuario, CodigoCliente, CodigoChecklist, NomeCliente, Contato, Endereco, Orientacao, Relato, Prioridade, Latitude, Longitude, DataTarefa, DataCheckin, DataCheckout, DataVisualizacao, ehRetorno, TipoDeVisita, OperacaoGpsCheckin, CheckinManual, OperacaoGpsCheckout, CheckoutManual, DistanciaCheckOut, CodigoGrupoCliente, CodigoSegmento, UtcDataCriacao, Complemento, ehRecoveryDiaD, CpfCNpjCliente, Email, GrupoCliente, DistanciaLocalCheckIn, CategoriaFinanceira, callback, asyncState);
        }
        
        /// <summary>
        /// Yields the RetCadTarefa from the reply to the matching BeginSalveTarefaAbertaNoLocal
        /// call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetCadTarefa Velnevia_WebServiceSoap.EndSalveTarefaAbertaNoLocal(System.IAsyncResult result) {
            return base.Channel.EndSalveTarefaAbertaNoLocal(result);
        }
        
        /// <summary>
        /// Unpacks indexes 0 through 32 in exactly the order SalveTarefaAbertaNoLocalAsync packed
        /// them. Adding a field means updating the interface Begin signature, this method, both
        /// Async overloads and the array, with every index kept aligned.
        /// </summary>
        private System.IAsyncResult OnBeginSalveTarefaAbertaNoLocal(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            long CodigoCliente = ((long)(inValues[2]));
            long CodigoChecklist = ((long)(inValues[3]));
            string NomeCliente = ((string)(inValues[4]));
            string Contato = ((string)(inValues[5]));
            string Endereco = ((string)(inValues[6]));
            string Orientacao = ((string)(inValues[7]));
            string Relato = ((string)(inValues[8]));
            // Value-type slots must unbox to their declared types: Prioridade as int, Latitude and
            // Longitude as double, and the flags as bool. The typed parameters of the Async method
            // ensure the boxed values match.
            int Prioridade = ((int)(inValues[9]));
            double Latitude = ((double)(inValues[10]));
            double Longitude = ((double)(inValues[11]));
            string DataTarefa = ((string)(inValues[12]));
            string DataCheckin = ((string)(inValues[13]));
            string DataCheckout = ((string)(inValues[14]));
            string DataVisualizacao = ((string)(inValues[15]));
            bool ehRetorno = ((bool)(inValues[16]));
            int TipoDeVisita = ((int)(inValues[17]));
            int OperacaoGpsCheckin = ((int)(inValues[18]));
            bool CheckinManual = ((bool)(inValues[19]));
            int OperacaoGpsCheckout = ((int)(inValues[20]));
            bool CheckoutManual = ((bool)(inValues[21]));
            // DistanciaCheckOut at index 22 and DistanciaLocalCheckIn at index 31 are both int, so
            // only their positions distinguish them.
            int DistanciaCheckOut = ((int)(inValues[22]));
            long CodigoGrupoCliente = ((long)(inValues[23]));
            long CodigoSegmento = ((long)(inValues[24]));
            string UtcDataCriacao = ((string)(inValues[25]));
            string Complemento = ((string)(inValues[26]));
            bool ehRecoveryDiaD = ((bool)(inValues[27]));
            string CpfCNpjCliente = ((string)(inValues[28]));
            string Email = ((string)(inValues[29]));
            string GrupoCliente = ((string)(inValues[30]));
            int DistanciaLocalCheckIn = ((int)(inValues[31]));
            // CategoriaFinanceira is a Guid value type, so index 32 holds a boxed Guid and the
            // cast cannot yield null.
            System.Guid CategoriaFinanceira = ((System.Guid)(inValues[32]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveTarefaAbertaNoLocal(IDApp, CodigoUsuario, CodigoCliente, CodigoChecklist, NomeCliente, Contato, Endereco, Orientacao, Relato, Prioridade, Latitude, Longitude, DataTarefa, DataCheckin, DataCheckout, DataVisualizacao, ehRetorno, TipoDeVisita, OperacaoGpsCheckin, CheckinManual, OperacaoGpsCheckout, CheckoutManual, DistanciaCheckOut, CodigoGrupoCliente, CodigoSegmento, UtcDataCriacao, Complemento, ehRecoveryDiaD, CpfCNpjCliente, Email, GrupoCliente, DistanciaLocalCheckIn, CategoriaFinanceira, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the RetCadTarefa in a one-element array for ClientBase, which delivers it to the
        /// completed callback as Results.
        /// </summary>
        private object[] OnEndSalveTarefaAbertaNoLocal(System.IAsyncResult result) {
            RetCadTarefa retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveTarefaAbertaNoLocal(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SalveTarefaAbertaNoLocalCompleted only when a handler is attached, passing the
        /// results, error, cancellation flag and userState that ClientBase recorded.
        /// </summary>
        private void OnSalveTarefaAbertaNoLocalCompleted(object state) {
            if ((this.SalveTarefaAbertaNoLocalCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveTarefaAbertaNoLocalCompleted(this, new SalveTarefaAbertaNoLocalCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates to the full overload, appending a null userState after the 33 values.
        /// </summary>
        public void SalveTarefaAbertaNoLocalAsync(string IDApp, long CodigoUsuario, long CodigoCliente, long CodigoChecklist, string NomeCliente, string Contato, string Endereco, string Orientacao, string Relato, int Prioridade, double Latitude, double Longitude, string DataTarefa, string DataCheckin, string DataCheckout, string DataVisualizacao, bool ehRetorno, int TipoDeVisita, int OperacaoGpsCheckin, bool CheckinManual, int OperacaoGpsCheckout, bool CheckoutManual, int DistanciaCheckOut, long CodigoGrupoCliente, long CodigoSegmento, string UtcDataCriacao, string Complemento, bool ehRecoveryDiaD, string CpfCNpjCliente, string Email, string GrupoCliente, int DistanciaLocalCheckIn, System.Guid CategoriaFinanceira) {
            this.SalveTarefaAbertaNoLocalAsync(IDApp, CodigoUsuario, CodigoCliente, CodigoChecklist, NomeCliente, Contato, Endereco, Orientacao, Relato, Prioridade, Latitude, Longitude, DataTarefa, DataCheckin, DataCheckout, DataVisualizacao, ehRetorno, TipoDeVisita, OperacaoGpsCheckin, CheckinManual, OperacaoGpsCheckout, CheckoutManual, DistanciaCheckOut, CodigoGrupoCliente, CodigoSegmento, UtcDataCriacao, Complemento, ehRecoveryDiaD, CpfCNpjCliente, Email, GrupoCliente, DistanciaLocalCheckIn, CategoriaFinanceira, null);
        }

        /// <summary>
        /// Keeps the same parameter order as the interface Begin method. The 33 values go into the
        /// array below in that order, and userState travels separately to the completed event args.
        /// </summary>
        public void SalveTarefaAbertaNoLocalAsync(string IDApp, long CodigoUsuario, long CodigoCliente, long CodigoChecklist, string NomeCliente, string Contato, string Endereco, string Orientacao, string Relato, int Prioridade, double Latitude, double Longitude, string DataTarefa, string DataCheckin, string DataCheckout, string DataVisualizacao, bool ehRetorno, int TipoDeVisita, int OperacaoGpsCheckin, bool CheckinManual, int OperacaoGpsCheckout, bool CheckoutManual, int DistanciaCheckOut, long CodigoGrupoCliente, long CodigoSegmento, string UtcDataCriacao, string Complemento, bool ehRecoveryDiaD, string CpfCNpjCliente, string Email, string GrupoCliente, int DistanciaLocalCheckIn, System.Guid CategoriaFinanceira, object userState) {
            if ((this.onBeginSalveTarefaAbertaNoLocalDelegate == null)) {
                this.onBeginSalveTarefaAbertaNoLocalDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveTarefaAbertaNoLocal);
            }
            if ((this.onEndSalveTarefaAbertaNoLocalDelegate == null)) {
                this.onEndSalveTarefaAbertaNoLocalDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveTarefaAbertaNoLocal);
            }
            if ((this.onSalveTarefaAbertaNoLocalCompletedDelegate == null)) {
                this.onSalveTarefaAbertaNoLocalCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveTarefaAbertaNoLocalCompleted);
            }
            // The array layout, from IDApp at index 0 through CategoriaFinanceira at index 32, is
            // the contract with OnBeginSalveTarefaAbertaNoLocal. For example, Latitude sits at
            // index 10 and Longitude at index 11; swapping them would still compile and unbox
            // cleanly as double.
            base.InvokeAsync(
                this.onBeginSalveTarefaAbertaNoLocalDelegate,
                new object[] {
                        IDApp,
                        CodigoUsuario,
                        CodigoCliente,
                        CodigoChecklist,
                        NomeCliente,
                        Contato,
                        Endereco,
                        Orientacao,
                        Relato,
                        Prioridade,
                        Latitude,
                        Longitude,
                        DataTarefa,
                        DataCheckin,
                        DataCheckout,
                        DataVisualizacao,
                        ehRetorno,
                        TipoDeVisita,
                        OperacaoGpsCheckin,
                        CheckinManual,
                        OperacaoGpsCheckout,
                        CheckoutManual,
                        DistanciaCheckOut,
                        CodigoGrupoCliente,
                        CodigoSegmento,
                        UtcDataCriacao,
                        Complemento,
                        ehRecoveryDiaD,
                        CpfCNpjCliente,
                        Email,
                        GrupoCliente,
                        DistanciaLocalCheckIn,
                        CategoriaFinanceira
                },
                this.onEndSalveTarefaAbertaNoLocalDelegate,
                this.onSalveTarefaAbertaNoLocalCompletedDelegate,
                userState);
        }

        #endregion        

        #region NOVO SALVE ASSINATURA TAREFA COM ACAO PARA NAO ABERTAS
        /// <summary>
        /// Takes IDApp, the long CodigoTarefa and four strings. Relato, UrlAnexo, NomeAssinatura
        /// and DocumentoAssinatura share type string, so only their position tells them apart.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveAssinaturaTarefa(string IDApp, long CodigoTarefa, string Relato, string UrlAnexo, string NomeAssinatura, string DocumentoAssinatura, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveAssinaturaTarefa(IDApp, CodigoTarefa, Relato, UrlAnexo, NomeAssinatura, DocumentoAssinatura, callback, asyncState);
        }
        
        /// <summary>
        /// Returns RetCadAnexoTarefa, the same result type that EndSalveAnexoTarefa returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetCadAnexoTarefa Velnevia_WebServiceSoap.EndSalveAssinaturaTarefa(System.IAsyncResult result) {
            return base.Channel.EndSalveAssinaturaTarefa(result);
        }
        
        /// <summary>
        /// Reads indexes 0 through 5 in the order SalveAssinaturaTarefaAsync packed them.
        /// </summary>
        private System.IAsyncResult OnBeginSalveAssinaturaTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            // CodigoTarefa was boxed as long, so it must be unboxed as long.
            long CodigoTarefa = ((long)(inValues[1]));
            string Relato = ((string)(inValues[2]));
            string UrlAnexo = ((string)(inValues[3]));
            string NomeAssinatura = ((string)(inValues[4]));
            string DocumentoAssinatura = ((string)(inValues[5]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveAssinaturaTarefa(IDApp, CodigoTarefa, Relato, UrlAnexo, NomeAssinatura, DocumentoAssinatura, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the RetCadAnexoTarefa in a one-element array that ClientBase hands to the
        /// completed callback as Results.
        /// </summary>
        private object[] OnEndSalveAssinaturaTarefa(System.IAsyncResult result) {
            RetCadAnexoTarefa retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveAssinaturaTarefa(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts ClientBase's completion state into SalveAssinaturaTarefaCompletedEventArgs and
        /// raises the event if it has subscribers.
        /// </summary>
        private void OnSalveAssinaturaTarefaCompleted(object state) {
            if ((this.SalveAssinaturaTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveAssinaturaTarefaCompleted(this, new SalveAssinaturaTarefaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates to the full overload with a null userState.
        /// </summary>
        public void SalveAssinaturaTarefaAsync(string IDApp, long CodigoTarefa, string Relato, string UrlAnexo, string NomeAssinatura, string DocumentoAssinatura) {
            this.SalveAssinaturaTarefaAsync(IDApp, CodigoTarefa, Relato, UrlAnexo, NomeAssinatura, DocumentoAssinatura, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the begin, end and completed delegates, then queues the call
        /// and returns before the reply.
        /// </summary>
        public void SalveAssinaturaTarefaAsync(string IDApp, long CodigoTarefa, string Relato, string UrlAnexo, string NomeAssinatura, string DocumentoAssinatura, object userState) {
            if ((this.onBeginSalveAssinaturaTarefaDelegate == null)) {
                this.onBeginSalveAssinaturaTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveAssinaturaTarefa);
            }
            if ((this.onEndSalveAssinaturaTarefaDelegate == null)) {
                this.onEndSalveAssinaturaTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveAssinaturaTarefa);
            }
            if ((this.onSalveAssinaturaTarefaCompletedDelegate == null)) {
                this.onSalveAssinaturaTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveAssinaturaTarefaCompleted);
            }
            // The six values are boxed in this order, which OnBeginSalveAssinaturaTarefa reads
            // back as indexes 0 through 5.
            base.InvokeAsync(this.onBeginSalveAssinaturaTarefaDelegate, new object[] {
                        IDApp,
                        CodigoTarefa,
                        Relato,
                        UrlAnexo,
                        NomeAssinatura,
                        DocumentoAssinatura}, this.onEndSalveAssinaturaTarefaDelegate, this.onSalveAssinaturaTarefaCompletedDelegate, userState);
        }

        #endregion        

        #region Novo SalveNovoContatoClienteViaApp

        /// <summary>
        /// CodigoCliente is an int in this operation, unlike the long CodigoCliente of
        /// SalveTarefaAbertaNoLocal. Callers holding a long must narrow it, and the boxed slot at
        /// index 2 holds an int.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveNovoContatoClienteViaApp(string IDApp, long CodigoUsuario, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveNovoContatoClienteViaApp(IDApp, CodigoUsuario, CodigoCliente, Nome, Email, Telefone, Cargo, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the long from the reply to the matching BeginSalveNovoContatoClienteViaApp call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        long Velnevia_WebServiceSoap.EndSalveNovoContatoClienteViaApp(System.IAsyncResult result) {
            return base.Channel.EndSalveNovoContatoClienteViaApp(result);
        }

        /// <summary>
        /// Unpacks seven values by index, matching the array built in
        /// SalveNovoContatoClienteViaAppAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSalveNovoContatoClienteViaApp(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            // Unboxes as int to match the int parameter of SalveNovoContatoClienteViaAppAsync. A
            // boxed long in this slot would make the cast throw.
            int CodigoCliente = ((int)(inValues[2]));
            string Nome = ((string)(inValues[3]));
            string Email = ((string)(inValues[4]));
            string Telefone = ((string)(inValues[5]));
            string Cargo = ((string)(inValues[6]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveNovoContatoClienteViaApp(IDApp, CodigoUsuario, CodigoCliente, Nome, Email, Telefone, Cargo, callback, asyncState);
        }

        /// <summary>
        /// The long result is boxed into the array, so the completed event args receive it as
        /// object at index 0 of Results.
        /// </summary>
        private object[] OnEndSalveNovoContatoClienteViaApp(System.IAsyncResult result) {
            long retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveNovoContatoClienteViaApp(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises SalveNovoContatoClienteViaAppCompleted with this client as the sender, and only
        /// when a handler is attached.
        /// </summary>
        private void OnSalveNovoContatoClienteViaAppCompleted(object state) {
            if ((this.SalveNovoContatoClienteViaAppCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveNovoContatoClienteViaAppCompleted(this, new SalveNovoContatoClienteViaAppCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Delegates to the full overload with a null userState.
        /// </summary>
        public void SalveNovoContatoClienteViaAppAsync(string IDApp, long CodigoUsuario, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo) {
            this.SalveNovoContatoClienteViaAppAsync(IDApp, CodigoUsuario, CodigoCliente, Nome, Email, Telefone, Cargo, null);
        }

        /// <summary>
        /// Creates the three delegates on first use, then queues the call through InvokeAsync.
        /// </summary>
        public void SalveNovoContatoClienteViaAppAsync(string IDApp, long CodigoUsuario, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo, object userState) {
            if ((this.onBeginSalveNovoContatoClienteViaAppDelegate == null)) {
                this.onBeginSalveNovoContatoClienteViaAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveNovoContatoClienteViaApp);
            }
            if ((this.onEndSalveNovoContatoClienteViaAppDelegate == null)) {
                this.onEndSalveNovoContatoClienteViaAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveNovoContatoClienteViaApp);
            }
            if ((this.onSalveNovoContatoClienteViaAppCompletedDelegate == null)) {
                this.onSalveNovoContatoClienteViaAppCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveNovoContatoClienteViaAppCompleted);
            }
            // The order IDApp, CodigoUsuario, CodigoCliente, Nome, Email, Telefone, Cargo must
            // match indexes 0 through 6 in OnBeginSalveNovoContatoClienteViaApp.
            base.InvokeAsync(this.onBeginSalveNovoContatoClienteViaAppDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        CodigoCliente,
                        Nome,
                        Email,
                        Telefone,
                        Cargo}, this.onEndSalveNovoContatoClienteViaAppDelegate, this.onSalveNovoContatoClienteViaAppCompletedDelegate, userState);
        }

        #endregion
    
        #region Novos Métodos de Nova Resiliencia de Anexos

        /// <summary>
        /// Sends a whole int array of task codes in one request. The array is forwarded without any
        /// check, so a null or empty array reaches the channel as given.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginAvalieAnexosNaoSincronizadosResiliencia(string IDApp, int[] codigosTarefas, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginAvalieAnexosNaoSincronizadosResiliencia(IDApp, codigosTarefas, callback, asyncState);
        }

        /// <summary>
        /// Yields the RetornosDeConsultaDeResilienciaDeAnexo from the reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetornosDeConsultaDeResilienciaDeAnexo Velnevia_WebServiceSoap.EndAvalieAnexosNaoSincronizadosResiliencia(System.IAsyncResult result)
        {
            return base.Channel.EndAvalieAnexosNaoSincronizadosResiliencia(result);
        }

        /// <summary>
        /// inValues[1] is cast to int[]. A null entry casts to null without error and is forwarded
        /// unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginAvalieAnexosNaoSincronizadosResiliencia(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            int[] codigosTarefas = ((int[])(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginAvalieAnexosNaoSincronizadosResiliencia(IDApp, codigosTarefas, callback, asyncState);
        }

        /// <summary>
        /// Wraps the RetornosDeConsultaDeResilienciaDeAnexo in a one-element array for the
        /// completed callback.
        /// </summary>
        private object[] OnEndAvalieAnexosNaoSincronizadosResiliencia(System.IAsyncResult result)
        {
            RetornosDeConsultaDeResilienciaDeAnexo retVal = ((Velnevia_WebServiceSoap)(this)).EndAvalieAnexosNaoSincronizadosResiliencia(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises AvalieAnexosNaoSincronizadosResilienciaCompleted only if a handler is attached,
        /// carrying results, error, cancellation flag and userState.
        /// </summary>
        private void OnAvalieAnexosNaoSincronizadosResilienciaCompleted(object state)
        {
            if ((this.AvalieAnexosNaoSincronizadosResilienciaCompleted != null))
            {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.AvalieAnexosNaoSincronizadosResilienciaCompleted(this, new AvalieAnexosNaoSincronizadosResilienciaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Delegates to the full overload with a null userState.
        /// </summary>
        public void AvalieAnexosNaoSincronizadosResilienciaAsync(string IDApp, int[] codigosTarefas)
        {
            this.AvalieAnexosNaoSincronizadosResilienciaAsync(IDApp, codigosTarefas, null);
        }

        /// <summary>
        /// Lazily creates and caches the three delegates, then queues the call and returns
        /// immediately.
        /// </summary>
        public void AvalieAnexosNaoSincronizadosResilienciaAsync(string IDApp, int[] codigosTarefas, object userState)
        {
            if ((this.onBeginAvalieAnexosNaoSincronizadosResilienciaDelegate == null))
            {
                this.onBeginAvalieAnexosNaoSincronizadosResilienciaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginAvalieAnexosNaoSincronizadosResiliencia);
            }
            if ((this.onEndAvalieAnexosNaoSincronizadosResilienciaDelegate == null))
            {
                this.onEndAvalieAnexosNaoSincronizadosResilienciaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndAvalieAnexosNaoSincronizadosResiliencia);
            }
            if ((this.onAvalieAnexosNaoSincronizadosResilienciaCompletedDelegate == null))
            {
                this.onAvalieAnexosNaoSincronizadosResilienciaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAvalieAnexosNaoSincronizadosResilienciaCompleted);
            }
            // IDApp is boxed at index 0 and the int[] reference at index 1, matching
            // OnBeginAvalieAnexosNaoSincronizadosResiliencia.
            base.InvokeAsync(this.onBeginAvalieAnexosNaoSincronizadosResilienciaDelegate, new object[] {
                        IDApp,
                        codigosTarefas}, this.onEndAvalieAnexosNaoSincronizadosResilienciaDelegate, this.onAvalieAnexosNaoSincronizadosResilienciaCompletedDelegate, userState);
        }

        #endregion

        #region Métodos WebService SalveAnexoTarefa

        /// <summary>
        /// Forwards eleven attachment values to the channel in order. Url, Legenda, DataAnexo,
        /// Extensao, NomeArquivo and hash are all strings, so misordering them is not caught at
        /// compile time.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveAnexoTarefa(string IDApp, long CodigoTarefa, string Url, string Legenda, int Rotacao, string DataAnexo, int TipoAnexo, long CodigoDono, string Extensao, string NomeArquivo, string hash, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSalveAnexoTarefa(IDApp, CodigoTarefa, Url, Legenda, Rotacao, DataAnexo, TipoAnexo, CodigoDono, Extensao, NomeArquivo, hash, callback, asyncState);
        }

        /// <summary>
        /// Yields the RetCadAnexoTarefa from the reply to the matching BeginSalveAnexoTarefa call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetCadAnexoTarefa Velnevia_WebServiceSoap.EndSalveAnexoTarefa(System.IAsyncResult result)
        {
            return base.Channel.EndSalveAnexoTarefa(result);
        }

        /// <summary>
        /// Unpacks indexes 0 through 10. The local is named Hash while the interface parameter is
        /// hash; the call is positional, so only the order matters.
        /// </summary>
        private System.IAsyncResult OnBeginSalveAnexoTarefa(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            long CodigoTarefa = ((long)(inValues[1]));
            string Url = ((string)(inValues[2]));
            string Legenda = ((string)(inValues[3]));
            // Rotacao and TipoAnexo unbox as int and CodigoDono at index 7 as long, each matching
            // the type it was boxed with.
            int Rotacao = ((int)(inValues[4]));
            string DataAnexo = ((string)(inValues[5]));
            int TipoAnexo = ((int)(inValues[6]));
            long CodigoDono = ((long)(inValues[7]));
            string Extensao = ((string)(inValues[8]));
            string NomeArquivo = ((string)(inValues[9]));
            string Hash = ((string)(inValues[10]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveAnexoTarefa(IDApp, CodigoTarefa, Url, Legenda, Rotacao, DataAnexo, TipoAnexo, CodigoDono, Extensao, NomeArquivo, Hash, callback, asyncState);
        }

        /// <summary>
        /// Wraps the RetCadAnexoTarefa in a one-element array, the shape an EndOperationDelegate
        /// must return to ClientBase.
        /// </summary>
        private object[] OnEndSalveAnexoTarefa(System.IAsyncResult result)
        {
            RetCadAnexoTarefa retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveAnexoTarefa(result);
            return new object[] {
                    retVal};
        }

        #endregion
    }
}
#pragma warning restore 1591
