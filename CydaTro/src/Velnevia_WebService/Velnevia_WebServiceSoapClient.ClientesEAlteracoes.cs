using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace CydaTro.Velnevia_WebService {
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaListaDeGruposDeCliente(string IDApp, long CodigoUsersolicitante, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaListaDeGruposDeCliente(IDApp, CodigoUsersolicitante, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GrupoDeClientesApp[] Velnevia_WebServiceSoap.EndObtenhaListaDeGruposDeCliente(System.IAsyncResult result) {
            return base.Channel.EndObtenhaListaDeGruposDeCliente(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaListaDeGruposDeCliente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsersolicitante = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaListaDeGruposDeCliente(IDApp, CodigoUsersolicitante, callback, asyncState);
        }
        
        private object[] OnEndObtenhaListaDeGruposDeCliente(System.IAsyncResult result) {
            GrupoDeClientesApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaListaDeGruposDeCliente(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaListaDeGruposDeClienteCompleted(object state) {
            if ((this.ObtenhaListaDeGruposDeClienteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaListaDeGruposDeClienteCompleted(this, new ObtenhaListaDeGruposDeClienteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaListaDeGruposDeClienteAsync(string IDApp, long CodigoUsersolicitante) {
            this.ObtenhaListaDeGruposDeClienteAsync(IDApp, CodigoUsersolicitante, null);
        }
        
        public void ObtenhaListaDeGruposDeClienteAsync(string IDApp, long CodigoUsersolicitante, object userState) {
            if ((this.onBeginObtenhaListaDeGruposDeClienteDelegate == null)) {
                this.onBeginObtenhaListaDeGruposDeClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaListaDeGruposDeCliente);
            }
            if ((this.onEndObtenhaListaDeGruposDeClienteDelegate == null)) {
                this.onEndObtenhaListaDeGruposDeClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaListaDeGruposDeCliente);
            }
            if ((this.onObtenhaListaDeGruposDeClienteCompletedDelegate == null)) {
                this.onObtenhaListaDeGruposDeClienteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaListaDeGruposDeClienteCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaListaDeGruposDeClienteDelegate, new object[] {
                        IDApp,
                        CodigoUsersolicitante}, this.onEndObtenhaListaDeGruposDeClienteDelegate, this.onObtenhaListaDeGruposDeClienteCompletedDelegate, userState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginProcesseAlteracao(string IDApp, long CodigoAlteracao, long CodigoUsuario, string DataProcessamento, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginProcesseAlteracao(IDApp, CodigoAlteracao, CodigoUsuario, DataProcessamento, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndProcesseAlteracao(System.IAsyncResult result) {
            base.Channel.EndProcesseAlteracao(result);
        }
        
        private System.IAsyncResult OnBeginProcesseAlteracao(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoAlteracao = ((long)(inValues[1]));
            long CodigoUsuario = ((long)(inValues[2]));
            string DataProcessamento = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginProcesseAlteracao(IDApp, CodigoAlteracao, CodigoUsuario, DataProcessamento, callback, asyncState);
        }
        
        private object[] OnEndProcesseAlteracao(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndProcesseAlteracao(result);
            return null;
        }
        
        private void OnProcesseAlteracaoCompleted(object state) {
            if ((this.ProcesseAlteracaoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ProcesseAlteracaoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ProcesseAlteracaoAsync(string IDApp, long CodigoAlteracao, long CodigoUsuario, string DataProcessamento) {
            this.ProcesseAlteracaoAsync(IDApp, CodigoAlteracao, CodigoUsuario, DataProcessamento, null);
        }
        
        public void ProcesseAlteracaoAsync(string IDApp, long CodigoAlteracao, long CodigoUsuario, string DataProcessamento, object userState) {
            if ((this.onBeginProcesseAlteracaoDelegate == null)) {
                this.onBeginProcesseAlteracaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginProcesseAlteracao);
            }
            if ((this.onEndProcesseAlteracaoDelegate == null)) {
                this.onEndProcesseAlteracaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndProcesseAlteracao);
            }
            if ((this.onProcesseAlteracaoCompletedDelegate == null)) {
                this.onProcesseAlteracaoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnProcesseAlteracaoCompleted);
            }
            base.InvokeAsync(this.onBeginProcesseAlteracaoDelegate, new object[] {
                        IDApp,
                        CodigoAlteracao,
                        CodigoUsuario,
                        DataProcessamento}, this.onEndProcesseAlteracaoDelegate, this.onProcesseAlteracaoCompletedDelegate, userState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginProcesseListaAlteracoes(string IDApp, long[] Alteracoes, long CodigoUsuario, string DataProcessamento, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginProcesseListaAlteracoes(IDApp, Alteracoes, CodigoUsuario, DataProcessamento, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndProcesseListaAlteracoes(System.IAsyncResult result) {
            base.Channel.EndProcesseListaAlteracoes(result);
        }
        
        private System.IAsyncResult OnBeginProcesseListaAlteracoes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long[] Alteracoes = ((long[])(inValues[1]));
            long CodigoUsuario = ((long)(inValues[2]));
            string DataProcessamento = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginProcesseListaAlteracoes(IDApp, Alteracoes, CodigoUsuario, DataProcessamento, callback, asyncState);
        }
        
        private object[] OnEndProcesseListaAlteracoes(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndProcesseListaAlteracoes(result);
            return null;
        }
        
        private void OnProcesseListaAlteracoesCompleted(object state) {
            if ((this.ProcesseListaAlteracoesCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ProcesseListaAlteracoesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ProcesseListaAlteracoesAsync(string IDApp, long[] Alteracoes, long CodigoUsuario, string DataProcessamento) {
            this.ProcesseListaAlteracoesAsync(IDApp, Alteracoes, CodigoUsuario, DataProcessamento, null);
        }
        
        public void ProcesseListaAlteracoesAsync(string IDApp, long[] Alteracoes, long CodigoUsuario, string DataProcessamento, object userState) {
            if ((this.onBeginProcesseListaAlteracoesDelegate == null)) {
                this.onBeginProcesseListaAlteracoesDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginProcesseListaAlteracoes);
            }
            if ((this.onEndProcesseListaAlteracoesDelegate == null)) {
                this.onEndProcesseListaAlteracoesDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndProcesseListaAlteracoes);
            }
            if ((this.onProcesseListaAlteracoesCompletedDelegate == null)) {
                this.onProcesseListaAlteracoesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnProcesseListaAlteracoesCompleted);
            }
            base.InvokeAsync(this.onBeginProcesseListaAlteracoesDelegate, new object[] {
                        IDApp,
                        Alteracoes,
                        CodigoUsuario,
                        DataProcessamento}, this.onEndProcesseListaAlteracoesDelegate, this.onProcesseListaAlteracoesCompletedDelegate, userState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginEditeAnexoDespesa(string IDApp, long CodigoDespesa, int Rotacao, string Url, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEditeAnexoDespesa(IDApp, CodigoDespesa, Rotacao, Url, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndEditeAnexoDespesa(System.IAsyncResult result) {
            base.Channel.EndEditeAnexoDespesa(result);
        }
        
        private System.IAsyncResult OnBeginEditeAnexoDespesa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoDespesa = ((long)(inValues[1]));
            int Rotacao = ((int)(inValues[2]));
            string Url = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginEditeAnexoDespesa(IDApp, CodigoDespesa, Rotacao, Url, callback, asyncState);
        }
        
        private object[] OnEndEditeAnexoDespesa(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndEditeAnexoDespesa(result);
            return null;
        }
        
        private void OnEditeAnexoDespesaCompleted(object state) {
            if ((this.EditeAnexoDespesaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EditeAnexoDespesaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void EditeAnexoDespesaAsync(string IDApp, long CodigoDespesa, int Rotacao, string Url) {
            this.EditeAnexoDespesaAsync(IDApp, CodigoDespesa, Rotacao, Url, null);
        }
        
        public void EditeAnexoDespesaAsync(string IDApp, long CodigoDespesa, int Rotacao, string Url, object userState) {
            if ((this.onBeginEditeAnexoDespesaDelegate == null)) {
                this.onBeginEditeAnexoDespesaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginEditeAnexoDespesa);
            }
            if ((this.onEndEditeAnexoDespesaDelegate == null)) {
                this.onEndEditeAnexoDespesaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndEditeAnexoDespesa);
            }
            if ((this.onEditeAnexoDespesaCompletedDelegate == null)) {
                this.onEditeAnexoDespesaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEditeAnexoDespesaCompleted);
            }
            base.InvokeAsync(this.onBeginEditeAnexoDespesaDelegate, new object[] {
                        IDApp,
                        CodigoDespesa,
                        Rotacao,
                        Url}, this.onEndEditeAnexoDespesaDelegate, this.onEditeAnexoDespesaCompletedDelegate, userState);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaHistoricoEnvioRelatorioTarefaEmail(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaHistoricoEnvioRelatorioTarefaEmail(IDApp, CodigoUser, callback, asyncState);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        RegistroEmailApp[] Velnevia_WebServiceSoap.EndObtenhaHistoricoEnvioRelatorioTarefaEmail(System.IAsyncResult result) {
            return base.Channel.EndObtenhaHistoricoEnvioRelatorioTarefaEmail(result);
        }

        private System.IAsyncResult OnBeginObtenhaHistoricoEnvioRelatorioTarefaEmail(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaHistoricoEnvioRelatorioTarefaEmail(IDApp, CodigoUser, callback, asyncState);
        }

        private object[] OnEndObtenhaHistoricoEnvioRelatorioTarefaEmail(System.IAsyncResult result) {
            RegistroEmailApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaHistoricoEnvioRelatorioTarefaEmail(result);
            return new object[] {
                    retVal};
        }

        private void OnObtenhaHistoricoEnvioRelatorioTarefaEmailCompleted(object state) {
            if ((this.ObtenhaHistoricoEnvioRelatorioTarefaEmailCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaHistoricoEnvioRelatorioTarefaEmailCompleted(this, new ObtenhaHistoricoEnvioRelatorioTarefaEmailCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ObtenhaHistoricoEnvioRelatorioTarefaEmailAsync(string IDApp, long CodigoUser) {
            this.ObtenhaHistoricoEnvioRelatorioTarefaEmailAsync(IDApp, CodigoUser, null);
        }

        public void ObtenhaHistoricoEnvioRelatorioTarefaEmailAsync(string IDApp, long CodigoUser, object userState) {
            if ((this.onBeginObtenhaHistoricoEnvioRelatorioTarefaEmailDelegate == null)) {
                this.onBeginObtenhaHistoricoEnvioRelatorioTarefaEmailDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaHistoricoEnvioRelatorioTarefaEmail);
            }
            if ((this.onEndObtenhaHistoricoEnvioRelatorioTarefaEmailDelegate == null)) {
                this.onEndObtenhaHistoricoEnvioRelatorioTarefaEmailDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaHistoricoEnvioRelatorioTarefaEmail);
            }
            if ((this.onObtenhaHistoricoEnvioRelatorioTarefaEmailCompletedDelegate == null)) {
                this.onObtenhaHistoricoEnvioRelatorioTarefaEmailCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaHistoricoEnvioRelatorioTarefaEmailCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaHistoricoEnvioRelatorioTarefaEmailDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndObtenhaHistoricoEnvioRelatorioTarefaEmailDelegate, this.onObtenhaHistoricoEnvioRelatorioTarefaEmailCompletedDelegate, userState);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaCliente(string IDApp, long CodigoSolicitante, long CodigoCliente, string userToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaCliente(IDApp, CodigoSolicitante, CodigoCliente, userToken, callback, asyncState);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        ClienteApp Velnevia_WebServiceSoap.EndObtenhaCliente(System.IAsyncResult result) {
            return base.Channel.EndObtenhaCliente(result);
        }

        private System.IAsyncResult OnBeginObtenhaCliente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoSolicitante = ((long)(inValues[1]));
            long CodigoCliente = ((long)(inValues[2]));
            string userToken = ((string)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaCliente(IDApp, CodigoSolicitante, CodigoCliente, userToken, callback, asyncState);
        }

        private object[] OnEndObtenhaCliente(System.IAsyncResult result) {
            ClienteApp retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaCliente(result);
            return new object[] {
                    retVal};
        }

        private void OnObtenhaClienteCompleted(object state) {
            if ((this.ObtenhaClienteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaClienteCompleted(this, new ObtenhaClienteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ObtenhaClienteAsync(string IDApp, long CodigoSolicitante, long CodigoCliente, string userToken) {
            this.ObtenhaClienteAsync(IDApp, CodigoSolicitante, CodigoCliente, userToken, null);
        }

        public void ObtenhaClienteAsync(string IDApp, long CodigoSolicitante, long CodigoCliente, string userToken, object userState) {
            if ((this.onBeginObtenhaClienteDelegate == null)) {
                this.onBeginObtenhaClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaCliente);
            }
            if ((this.onEndObtenhaClienteDelegate == null)) {
                this.onEndObtenhaClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaCliente);
            }
            if ((this.onObtenhaClienteCompletedDelegate == null)) {
                this.onObtenhaClienteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaClienteCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaClienteDelegate, new object[] {
                        IDApp,
                        CodigoSolicitante,
                        CodigoCliente,
                        userToken}, this.onEndObtenhaClienteDelegate, this.onObtenhaClienteCompletedDelegate, userState);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginEditeTarefa(string IDApp, long CodigoUser, long CodigoTarefa, double Latitude, double Longitude, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEditeTarefa(IDApp, CodigoUser, CodigoTarefa, Latitude, Longitude, callback, asyncState);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndEditeTarefa(System.IAsyncResult result) {
            base.Channel.EndEditeTarefa(result);
        }

        private System.IAsyncResult OnBeginEditeTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoTarefa = ((long)(inValues[2]));
            double Latitude = ((double)(inValues[3]));
            double Longitude = ((double)(inValues[4]));
            return ((Velnevia_WebServiceSoap)(this)).BeginEditeTarefa(IDApp, CodigoUser, CodigoTarefa, Latitude, Longitude, callback, asyncState);
        }

        private object[] OnEndEditeTarefa(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndEditeTarefa(result);
            return null;
        }

        private void OnEditeTarefaCompleted(object state) {
            if ((this.EditeTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EditeTarefaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void EditeTarefaAsync(string IDApp, long CodigoUser, long CodigoTarefa, double Latitude, double Longitude) {
            this.EditeTarefaAsync(IDApp, CodigoUser, CodigoTarefa, Latitude, Longitude, null);
        }

        public void EditeTarefaAsync(string IDApp, long CodigoUser, long CodigoTarefa, double Latitude, double Longitude, object userState) {
            if ((this.onBeginEditeTarefaDelegate == null)) {
                this.onBeginEditeTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginEditeTarefa);
            }
            if ((this.onEndEditeTarefaDelegate == null)) {
                this.onEndEditeTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndEditeTarefa);
            }
            if ((this.onEditeTarefaCompletedDelegate == null)) {
                this.onEditeTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEditeTarefaCompleted);
            }
            base.InvokeAsync(this.onBeginEditeTarefaDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoTarefa,
                        Latitude,
                        Longitude}, this.onEndEditeTarefaDelegate, this.onEditeTarefaCompletedDelegate, userState);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveAnexoCliente(string IDApp, long CodigoUser, long CodigoCliente, string Descricao, string Nome, string Url, string Data, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveAnexoCliente(IDApp, CodigoUser, CodigoCliente, Descricao, Nome, Url, Data, callback, asyncState);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        long Velnevia_WebServiceSoap.EndSalveAnexoCliente(System.IAsyncResult result) {
            return base.Channel.EndSalveAnexoCliente(result);
        }

        private System.IAsyncResult OnBeginSalveAnexoCliente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoCliente = ((long)(inValues[2]));
            string Descricao = ((string)(inValues[3]));
            string Nome = ((string)(inValues[4]));
            string Url = ((string)(inValues[5]));
            string Data = ((string)(inValues[6]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveAnexoCliente(IDApp, CodigoUser, CodigoCliente, Descricao, Nome, Url, Data, callback, asyncState);
        }

        private object[] OnEndSalveAnexoCliente(System.IAsyncResult result) {
            long retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveAnexoCliente(result);
            return new object[] {
                    retVal};
        }

        private void OnSalveAnexoClienteCompleted(object state) {
            if ((this.SalveAnexoClienteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveAnexoClienteCompleted(this, new SalveAnexoClienteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SalveAnexoClienteAsync(string IDApp, long CodigoUser, long CodigoCliente, string Descricao, string Nome, string Url, string Data) {
            this.SalveAnexoClienteAsync(IDApp, CodigoUser, CodigoCliente, Descricao, Nome, Url, Data, null);
        }

        public void SalveAnexoClienteAsync(string IDApp, long CodigoUser, long CodigoCliente, string Descricao, string Nome, string Url, string Data, object userState) {
            if ((this.onBeginSalveAnexoClienteDelegate == null)) {
                this.onBeginSalveAnexoClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveAnexoCliente);
            }
            if ((this.onEndSalveAnexoClienteDelegate == null)) {
                this.onEndSalveAnexoClienteDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveAnexoCliente);
            }
            if ((this.onSalveAnexoClienteCompletedDelegate == null)) {
                this.onSalveAnexoClienteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveAnexoClienteCompleted);
            }
            base.InvokeAsync(this.onBeginSalveAnexoClienteDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoCliente,
                        Descricao,
                        Nome,
                        Url,
                        Data}, this.onEndSalveAnexoClienteDelegate, this.onSalveAnexoClienteCompletedDelegate, userState);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginDeleteAnexoCliente(string IDApp, long CodigoCliente, long CodigoAnexo, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteAnexoCliente(IDApp, CodigoCliente, CodigoAnexo, CodigoUser, callback, asyncState);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndDeleteAnexoCliente(System.IAsyncResult result) {
            base.Channel.EndDeleteAnexoCliente(result);
        }

        private System.IAsyncResult OnBeginDeleteAnexoCliente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoCliente = ((long)(inValues[1]));
            long CodigoAnexo = ((long)(inValues[2]));
            long CodigoUser = ((long)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginDeleteAnexoCliente(IDApp, CodigoCliente, CodigoAnexo, CodigoUser, callback, asyncState);
        }

        private object[] OnEndDeleteAnexoCliente(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndDeleteAnexoCliente(result);
            return null;
        }

        private void OnDeleteAnexoClienteCompleted(object state) {
            if ((this.DeleteAnexoClienteCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteAnexoClienteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void DeleteAnexoClienteAsync(string IDApp, long CodigoCliente, long CodigoAnexo, long CodigoUser) {
            this.DeleteAnexoClienteAsync(IDApp, CodigoCliente, CodigoAnexo, CodigoUser, null);
        }
    }
}
