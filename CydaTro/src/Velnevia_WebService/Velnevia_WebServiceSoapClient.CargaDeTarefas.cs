namespace CydaTro.Velnevia_WebService {
    using System.Diagnostics;
    using System.ComponentModel;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        public void ObtenhaQtdeTarefasHistoricoToDownloadAsync(string IDApp, long CodigoCliente, long CodigoUser, long UltimoIDApp, string DataApp, long CodigoEquipamento) {
            this.ObtenhaQtdeTarefasHistoricoToDownloadAsync(IDApp, CodigoCliente, CodigoUser, UltimoIDApp, DataApp, CodigoEquipamento, null);
        }
        
        public void ObtenhaQtdeTarefasHistoricoToDownloadAsync(string IDApp, long CodigoCliente, long CodigoUser, long UltimoIDApp, string DataApp, long CodigoEquipamento, object userState) {
            if ((this.onBeginObtenhaQtdeTarefasHistoricoToDownloadDelegate == null)) {
                this.onBeginObtenhaQtdeTarefasHistoricoToDownloadDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaQtdeTarefasHistoricoToDownload);
            }
            if ((this.onEndObtenhaQtdeTarefasHistoricoToDownloadDelegate == null)) {
                this.onEndObtenhaQtdeTarefasHistoricoToDownloadDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaQtdeTarefasHistoricoToDownload);
            }
            if ((this.onObtenhaQtdeTarefasHistoricoToDownloadCompletedDelegate == null)) {
                this.onObtenhaQtdeTarefasHistoricoToDownloadCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaQtdeTarefasHistoricoToDownloadCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaQtdeTarefasHistoricoToDownloadDelegate, new object[] {
                        IDApp,
                        CodigoCliente,
                        CodigoUser,
                        UltimoIDApp,
                        DataApp,
                        CodigoEquipamento}, this.onEndObtenhaQtdeTarefasHistoricoToDownloadDelegate, this.onObtenhaQtdeTarefasHistoricoToDownloadCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTarefasByAlteracaoLote(string IDApp, long CodigoUser, long CodigoAlteracao, long UltimoIDApp, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTarefasByAlteracaoLote(IDApp, CodigoUser, CodigoAlteracao, UltimoIDApp, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TarefaApp[] Velnevia_WebServiceSoap.EndObtenhaTarefasByAlteracaoLote(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTarefasByAlteracaoLote(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaTarefasByAlteracaoLote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoAlteracao = ((long)(inValues[2]));
            long UltimoIDApp = ((long)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTarefasByAlteracaoLote(IDApp, CodigoUser, CodigoAlteracao, UltimoIDApp, callback, asyncState);
        }
        
        private object[] OnEndObtenhaTarefasByAlteracaoLote(System.IAsyncResult result) {
            TarefaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTarefasByAlteracaoLote(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaTarefasByAlteracaoLoteCompleted(object state) {
            if ((this.ObtenhaTarefasByAlteracaoLoteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTarefasByAlteracaoLoteCompleted(this, new ObtenhaTarefasByAlteracaoLoteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaTarefasByAlteracaoLoteAsync(string IDApp, long CodigoUser, long CodigoAlteracao, long UltimoIDApp) {
            this.ObtenhaTarefasByAlteracaoLoteAsync(IDApp, CodigoUser, CodigoAlteracao, UltimoIDApp, null);
        }
        
        public void ObtenhaTarefasByAlteracaoLoteAsync(string IDApp, long CodigoUser, long CodigoAlteracao, long UltimoIDApp, object userState) {
            if ((this.onBeginObtenhaTarefasByAlteracaoLoteDelegate == null)) {
                this.onBeginObtenhaTarefasByAlteracaoLoteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaTarefasByAlteracaoLote);
            }
            if ((this.onEndObtenhaTarefasByAlteracaoLoteDelegate == null)) {
                this.onEndObtenhaTarefasByAlteracaoLoteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaTarefasByAlteracaoLote);
            }
            if ((this.onObtenhaTarefasByAlteracaoLoteCompletedDelegate == null)) {
                this.onObtenhaTarefasByAlteracaoLoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTarefasByAlteracaoLoteCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaTarefasByAlteracaoLoteDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoAlteracao,
                        UltimoIDApp}, this.onEndObtenhaTarefasByAlteracaoLoteDelegate, this.onObtenhaTarefasByAlteracaoLoteCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTarefasDoMes(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTarefasDoMes(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TarefaApp[] Velnevia_WebServiceSoap.EndObtenhaTarefasDoMes(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTarefasDoMes(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaTarefasDoMes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTarefasDoMes(IDApp, CodigoUsuario, callback, asyncState);
        }
        
        private object[] OnEndObtenhaTarefasDoMes(System.IAsyncResult result) {
            TarefaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTarefasDoMes(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaTarefasDoMesCompleted(object state) {
            if ((this.ObtenhaTarefasDoMesCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTarefasDoMesCompleted(this, new ObtenhaTarefasDoMesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaTarefasDoMesAsync(string IDApp, long CodigoUsuario) {
            this.ObtenhaTarefasDoMesAsync(IDApp, CodigoUsuario, null);
        }
        
        public void ObtenhaTarefasDoMesAsync(string IDApp, long CodigoUsuario, object userState) {
            if ((this.onBeginObtenhaTarefasDoMesDelegate == null)) {
                this.onBeginObtenhaTarefasDoMesDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaTarefasDoMes);
            }
            if ((this.onEndObtenhaTarefasDoMesDelegate == null)) {
                this.onEndObtenhaTarefasDoMesDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaTarefasDoMes);
            }
            if ((this.onObtenhaTarefasDoMesCompletedDelegate == null)) {
                this.onObtenhaTarefasDoMesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTarefasDoMesCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaTarefasDoMesDelegate, new object[] {
                        IDApp,
                        CodigoUsuario}, this.onEndObtenhaTarefasDoMesDelegate, this.onObtenhaTarefasDoMesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaQtdeTarefasParaDownload(string IDApp, long CodigoUsuario, long UltimoIDTarefa, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaQtdeTarefasParaDownload(IDApp, CodigoUsuario, UltimoIDTarefa, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        long Velnevia_WebServiceSoap.EndObtenhaQtdeTarefasParaDownload(System.IAsyncResult result) {
            return base.Channel.EndObtenhaQtdeTarefasParaDownload(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaQtdeTarefasParaDownload(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            long UltimoIDTarefa = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaQtdeTarefasParaDownload(IDApp, CodigoUsuario, UltimoIDTarefa, callback, asyncState);
        }
        
        private object[] OnEndObtenhaQtdeTarefasParaDownload(System.IAsyncResult result) {
            long retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaQtdeTarefasParaDownload(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaQtdeTarefasParaDownloadCompleted(object state) {
            if ((this.ObtenhaQtdeTarefasParaDownloadCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaQtdeTarefasParaDownloadCompleted(this, new ObtenhaQtdeTarefasParaDownloadCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaQtdeTarefasParaDownloadAsync(string IDApp, long CodigoUsuario, long UltimoIDTarefa) {
            this.ObtenhaQtdeTarefasParaDownloadAsync(IDApp, CodigoUsuario, UltimoIDTarefa, null);
        }
        
        public void ObtenhaQtdeTarefasParaDownloadAsync(string IDApp, long CodigoUsuario, long UltimoIDTarefa, object userState) {
            if ((this.onBeginObtenhaQtdeTarefasParaDownloadDelegate == null)) {
                this.onBeginObtenhaQtdeTarefasParaDownloadDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaQtdeTarefasParaDownload);
            }
            if ((this.onEndObtenhaQtdeTarefasParaDownloadDelegate == null)) {
                this.onEndObtenhaQtdeTarefasParaDownloadDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaQtdeTarefasParaDownload);
            }
            if ((this.onObtenhaQtdeTarefasParaDownloadCompletedDelegate == null)) {
                this.onObtenhaQtdeTarefasParaDownloadCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaQtdeTarefasParaDownloadCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaQtdeTarefasParaDownloadDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        UltimoIDTarefa}, this.onEndObtenhaQtdeTarefasParaDownloadDelegate, this.onObtenhaQtdeTarefasParaDownloadCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTarefasByLote(string IDApp, long CodigoUsuario, long UltimoIdTarefa, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTarefasByLote(IDApp, CodigoUsuario, UltimoIdTarefa, UserToken, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TarefaApp[] Velnevia_WebServiceSoap.EndObtenhaTarefasByLote(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTarefasByLote(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaTarefasByLote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            long UltimoIdTarefa = ((long)(inValues[2]));
            string UserToken = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTarefasByLote(IDApp, CodigoUsuario, UltimoIdTarefa, UserToken, callback, asyncState);
        }
        
        private object[] OnEndObtenhaTarefasByLote(System.IAsyncResult result) {
            TarefaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTarefasByLote(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaTarefasByLoteCompleted(object state) {
            if ((this.ObtenhaTarefasByLoteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTarefasByLoteCompleted(this, new ObtenhaTarefasByLoteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaTarefasByLoteAsync(string IDApp, long CodigoUsuario, long UltimoIdTarefa, string UserToken) {
            this.ObtenhaTarefasByLoteAsync(IDApp, CodigoUsuario, UltimoIdTarefa, UserToken, null);
        }
        
        public void ObtenhaTarefasByLoteAsync(string IDApp, long CodigoUsuario, long UltimoIdTarefa, string UserToken, object userState) {
            if ((this.onBeginObtenhaTarefasByLoteDelegate == null)) {
                this.onBeginObtenhaTarefasByLoteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaTarefasByLote);
            }
            if ((this.onEndObtenhaTarefasByLoteDelegate == null)) {
                this.onEndObtenhaTarefasByLoteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaTarefasByLote);
            }
            if ((this.onObtenhaTarefasByLoteCompletedDelegate == null)) {
                this.onObtenhaTarefasByLoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTarefasByLoteCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaTarefasByLoteDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        UltimoIdTarefa,
                        UserToken}, this.onEndObtenhaTarefasByLoteDelegate, this.onObtenhaTarefasByLoteCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTarefasDoPassado(string IDApp, long CodigoUsuario, string DataInicio, string DataFim, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTarefasDoPassado(IDApp, CodigoUsuario, DataInicio, DataFim, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TarefaApp[] Velnevia_WebServiceSoap.EndObtenhaTarefasDoPassado(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTarefasDoPassado(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaTarefasDoPassado(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            string DataInicio = ((string)(inValues[2]));
            string DataFim = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTarefasDoPassado(IDApp, CodigoUsuario, DataInicio, DataFim, callback, asyncState);
        }
        
        private object[] OnEndObtenhaTarefasDoPassado(System.IAsyncResult result) {
            TarefaApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTarefasDoPassado(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaTarefasDoPassadoCompleted(object state) {
            if ((this.ObtenhaTarefasDoPassadoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTarefasDoPassadoCompleted(this, new ObtenhaTarefasDoPassadoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaTarefasDoPassadoAsync(string IDApp, long CodigoUsuario, string DataInicio, string DataFim) {
            this.ObtenhaTarefasDoPassadoAsync(IDApp, CodigoUsuario, DataInicio, DataFim, null);
        }
        
        public void ObtenhaTarefasDoPassadoAsync(string IDApp, long CodigoUsuario, string DataInicio, string DataFim, object userState) {
            if ((this.onBeginObtenhaTarefasDoPassadoDelegate == null)) {
                this.onBeginObtenhaTarefasDoPassadoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaTarefasDoPassado);
            }
            if ((this.onEndObtenhaTarefasDoPassadoDelegate == null)) {
                this.onEndObtenhaTarefasDoPassadoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaTarefasDoPassado);
            }
            if ((this.onObtenhaTarefasDoPassadoCompletedDelegate == null)) {
                this.onObtenhaTarefasDoPassadoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTarefasDoPassadoCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaTarefasDoPassadoDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        DataInicio,
                        DataFim}, this.onEndObtenhaTarefasDoPassadoDelegate, this.onObtenhaTarefasDoPassadoCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaListaDeClientes(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaListaDeClientes(IDApp, CodigoUser, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClienteApp[] Velnevia_WebServiceSoap.EndObtenhaListaDeClientes(System.IAsyncResult result) {
            return base.Channel.EndObtenhaListaDeClientes(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaListaDeClientes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaListaDeClientes(IDApp, CodigoUser, callback, asyncState);
        }
        
        private object[] OnEndObtenhaListaDeClientes(System.IAsyncResult result) {
            ClienteApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaListaDeClientes(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaListaDeClientesCompleted(object state) {
            if ((this.ObtenhaListaDeClientesCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaListaDeClientesCompleted(this, new ObtenhaListaDeClientesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaListaDeClientesAsync(string IDApp, long CodigoUser) {
            this.ObtenhaListaDeClientesAsync(IDApp, CodigoUser, null);
        }
        
        public void ObtenhaListaDeClientesAsync(string IDApp, long CodigoUser, object userState) {
            if ((this.onBeginObtenhaListaDeClientesDelegate == null)) {
                this.onBeginObtenhaListaDeClientesDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaListaDeClientes);
            }
            if ((this.onEndObtenhaListaDeClientesDelegate == null)) {
                this.onEndObtenhaListaDeClientesDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaListaDeClientes);
            }
            if ((this.onObtenhaListaDeClientesCompletedDelegate == null)) {
                this.onObtenhaListaDeClientesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaListaDeClientesCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaListaDeClientesDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndObtenhaListaDeClientesDelegate, this.onObtenhaListaDeClientesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaListaDeContatosClientesAppLote(string IDApp, long CodigoUser, long UltimoIDCliente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaListaDeContatosClientesAppLote(IDApp, CodigoUser, UltimoIDCliente, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ContatoClienteApp[] Velnevia_WebServiceSoap.EndObtenhaListaDeContatosClientesAppLote(System.IAsyncResult result) {
            return base.Channel.EndObtenhaListaDeContatosClientesAppLote(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaListaDeContatosClientesAppLote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long UltimoIDCliente = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaListaDeContatosClientesAppLote(IDApp, CodigoUser, UltimoIDCliente, callback, asyncState);
        }
        
        private object[] OnEndObtenhaListaDeContatosClientesAppLote(System.IAsyncResult result) {
            ContatoClienteApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaListaDeContatosClientesAppLote(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaListaDeContatosClientesAppLoteCompleted(object state) {
            if ((this.ObtenhaListaDeContatosClientesAppLoteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaListaDeContatosClientesAppLoteCompleted(this, new ObtenhaListaDeContatosClientesAppLoteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaListaDeContatosClientesAppLoteAsync(string IDApp, long CodigoUser, long UltimoIDCliente) {
            this.ObtenhaListaDeContatosClientesAppLoteAsync(IDApp, CodigoUser, UltimoIDCliente, null);
        }
        
        public void ObtenhaListaDeContatosClientesAppLoteAsync(string IDApp, long CodigoUser, long UltimoIDCliente, object userState) {
            if ((this.onBeginObtenhaListaDeContatosClientesAppLoteDelegate == null)) {
                this.onBeginObtenhaListaDeContatosClientesAppLoteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaListaDeContatosClientesAppLote);
            }
            if ((this.onEndObtenhaListaDeContatosClientesAppLoteDelegate == null)) {
                this.onEndObtenhaListaDeContatosClientesAppLoteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaListaDeContatosClientesAppLote);
            }
            if ((this.onObtenhaListaDeContatosClientesAppLoteCompletedDelegate == null)) {
                this.onObtenhaListaDeContatosClientesAppLoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaListaDeContatosClientesAppLoteCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaListaDeContatosClientesAppLoteDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        UltimoIDCliente}, this.onEndObtenhaListaDeContatosClientesAppLoteDelegate, this.onObtenhaListaDeContatosClientesAppLoteCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaListaDeClientesAppLote(string IDApp, long CodigoUser, long UltimoIDCliente, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaListaDeClientesAppLote(IDApp, CodigoUser, UltimoIDCliente, UserToken, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClienteApp[] Velnevia_WebServiceSoap.EndObtenhaListaDeClientesAppLote(System.IAsyncResult result) {
            return base.Channel.EndObtenhaListaDeClientesAppLote(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaListaDeClientesAppLote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long UltimoIDCliente = ((long)(inValues[2]));
            string UserToken = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaListaDeClientesAppLote(IDApp, CodigoUser, UltimoIDCliente, UserToken, callback, asyncState);
        }
        
        private object[] OnEndObtenhaListaDeClientesAppLote(System.IAsyncResult result) {
            ClienteApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaListaDeClientesAppLote(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaListaDeClientesAppLoteCompleted(object state) {
            if ((this.ObtenhaListaDeClientesAppLoteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaListaDeClientesAppLoteCompleted(this, new ObtenhaListaDeClientesAppLoteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaListaDeClientesAppLoteAsync(string IDApp, long CodigoUser, long UltimoIDCliente, string UserToken) {
            this.ObtenhaListaDeClientesAppLoteAsync(IDApp, CodigoUser, UltimoIDCliente, UserToken, null);
        }
    }
}
