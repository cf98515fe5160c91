namespace CydaTro.Velnevia_WebService {
    using System;
    
    
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        
        public void DeleteAnexoClienteAsync(string IDApp, long CodigoCliente, long CodigoAnexo, long CodigoUser, object userState) {
            if ((this.onBeginDeleteAnexoClienteDelegate == null)) {
                this.onBeginDeleteAnexoClienteDelegate = new BeginOperationDelegate(this.OnBeginDeleteAnexoCliente);
            }
            if ((this.onEndDeleteAnexoClienteDelegate == null)) {
                this.onEndDeleteAnexoClienteDelegate = new EndOperationDelegate(this.OnEndDeleteAnexoCliente);
            }
            if ((this.onDeleteAnexoClienteCompletedDelegate == null)) {
                this.onDeleteAnexoClienteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteAnexoClienteCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteAnexoClienteDelegate, new object[] {
                        IDApp,
                        CodigoCliente,
                        CodigoAnexo,
                        CodigoUser}, this.onEndDeleteAnexoClienteDelegate, this.onDeleteAnexoClienteCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTags(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTags(IDApp, CodigoUser, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TagApp[] Velnevia_WebServiceSoap.EndObtenhaTags(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTags(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaTags(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTags(IDApp, CodigoUser, callback, asyncState);
        }
        
        private object[] OnEndObtenhaTags(System.IAsyncResult result) {
            TagApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTags(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaTagsCompleted(object state) {
            if ((this.ObtenhaTagsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTagsCompleted(this, new ObtenhaTagsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaTagsAsync(string IDApp, long CodigoUser) {
            this.ObtenhaTagsAsync(IDApp, CodigoUser, null);
        }
        
        public void ObtenhaTagsAsync(string IDApp, long CodigoUser, object userState) {
            if ((this.onBeginObtenhaTagsDelegate == null)) {
                this.onBeginObtenhaTagsDelegate = new BeginOperationDelegate(this.OnBeginObtenhaTags);
            }
            if ((this.onEndObtenhaTagsDelegate == null)) {
                this.onEndObtenhaTagsDelegate = new EndOperationDelegate(this.OnEndObtenhaTags);
            }
            if ((this.onObtenhaTagsCompletedDelegate == null)) {
                this.onObtenhaTagsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTagsCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaTagsDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndObtenhaTagsDelegate, this.onObtenhaTagsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginDeleteTagTarefa(string IDApp, long CodigoTarefa, long CodigoTag, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteTagTarefa(IDApp, CodigoTarefa, CodigoTag, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndDeleteTagTarefa(System.IAsyncResult result) {
            base.Channel.EndDeleteTagTarefa(result);
        }
        
        private System.IAsyncResult OnBeginDeleteTagTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoTarefa = ((long)(inValues[1]));
            long CodigoTag = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginDeleteTagTarefa(IDApp, CodigoTarefa, CodigoTag, callback, asyncState);
        }
        
        private object[] OnEndDeleteTagTarefa(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndDeleteTagTarefa(result);
            return null;
        }
        
        private void OnDeleteTagTarefaCompleted(object state) {
            if ((this.DeleteTagTarefaCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteTagTarefaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteTagTarefaAsync(string IDApp, long CodigoTarefa, long CodigoTag) {
            this.DeleteTagTarefaAsync(IDApp, CodigoTarefa, CodigoTag, null);
        }
        
        public void DeleteTagTarefaAsync(string IDApp, long CodigoTarefa, long CodigoTag, object userState) {
            if ((this.onBeginDeleteTagTarefaDelegate == null)) {
                this.onBeginDeleteTagTarefaDelegate = new BeginOperationDelegate(this.OnBeginDeleteTagTarefa);
            }
            if ((this.onEndDeleteTagTarefaDelegate == null)) {
                this.onEndDeleteTagTarefaDelegate = new EndOperationDelegate(this.OnEndDeleteTagTarefa);
            }
            if ((this.onDeleteTagTarefaCompletedDelegate == null)) {
                this.onDeleteTagTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteTagTarefaCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteTagTarefaDelegate, new object[] {
                        IDApp,
                        CodigoTarefa,
                        CodigoTag}, this.onEndDeleteTagTarefaDelegate, this.onDeleteTagTarefaCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginAddTagTarefa(string IDApp, long CodigoUser, long CodigoTarefa, long CodigoTag, string Data, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddTagTarefa(IDApp, CodigoUser, CodigoTarefa, CodigoTag, Data, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndAddTagTarefa(System.IAsyncResult result) {
            base.Channel.EndAddTagTarefa(result);
        }
        
        private System.IAsyncResult OnBeginAddTagTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoTarefa = ((long)(inValues[2]));
            long CodigoTag = ((long)(inValues[3]));
            string Data = ((string)(inValues[4]));
            return ((Velnevia_WebServiceSoap)(this)).BeginAddTagTarefa(IDApp, CodigoUser, CodigoTarefa, CodigoTag, Data, callback, asyncState);
        }
        
        private object[] OnEndAddTagTarefa(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndAddTagTarefa(result);
            return null;
        }
        
        private void OnAddTagTarefaCompleted(object state) {
            if ((this.AddTagTarefaCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.AddTagTarefaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AddTagTarefaAsync(string IDApp, long CodigoUser, long CodigoTarefa, long CodigoTag, string Data) {
            this.AddTagTarefaAsync(IDApp, CodigoUser, CodigoTarefa, CodigoTag, Data, null);
        }
        
        public void AddTagTarefaAsync(string IDApp, long CodigoUser, long CodigoTarefa, long CodigoTag, string Data, object userState) {
            if ((this.onBeginAddTagTarefaDelegate == null)) {
                this.onBeginAddTagTarefaDelegate = new BeginOperationDelegate(this.OnBeginAddTagTarefa);
            }
            if ((this.onEndAddTagTarefaDelegate == null)) {
                this.onEndAddTagTarefaDelegate = new EndOperationDelegate(this.OnEndAddTagTarefa);
            }
            if ((this.onAddTagTarefaCompletedDelegate == null)) {
                this.onAddTagTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddTagTarefaCompleted);
            }
            base.InvokeAsync(this.onBeginAddTagTarefaDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoTarefa,
                        CodigoTag,
                        Data}, this.onEndAddTagTarefaDelegate, this.onAddTagTarefaCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaTodoSegmentosAdmin(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaTodoSegmentosAdmin(IDApp, CodigoUser, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SegmentoApp[] Velnevia_WebServiceSoap.EndObtenhaTodoSegmentosAdmin(System.IAsyncResult result) {
            return base.Channel.EndObtenhaTodoSegmentosAdmin(result);
        }
        
        private System.IAsyncResult OnBeginObtenhaTodoSegmentosAdmin(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaTodoSegmentosAdmin(IDApp, CodigoUser, callback, asyncState);
        }
        
        private object[] OnEndObtenhaTodoSegmentosAdmin(System.IAsyncResult result) {
            SegmentoApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaTodoSegmentosAdmin(result);
            return new object[] {
                    retVal};
        }
        
        private void OnObtenhaTodoSegmentosAdminCompleted(object state) {
            if ((this.ObtenhaTodoSegmentosAdminCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaTodoSegmentosAdminCompleted(this, new ObtenhaTodoSegmentosAdminCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ObtenhaTodoSegmentosAdminAsync(string IDApp, long CodigoUser) {
            this.ObtenhaTodoSegmentosAdminAsync(IDApp, CodigoUser, null);
        }
        
        public void ObtenhaTodoSegmentosAdminAsync(string IDApp, long CodigoUser, object userState) {
            if ((this.onBeginObtenhaTodoSegmentosAdminDelegate == null)) {
                this.onBeginObtenhaTodoSegmentosAdminDelegate = new BeginOperationDelegate(this.OnBeginObtenhaTodoSegmentosAdmin);
            }
            if ((this.onEndObtenhaTodoSegmentosAdminDelegate == null)) {
                this.onEndObtenhaTodoSegmentosAdminDelegate = new EndOperationDelegate(this.OnEndObtenhaTodoSegmentosAdmin);
            }
            if ((this.onObtenhaTodoSegmentosAdminCompletedDelegate == null)) {
                this.onObtenhaTodoSegmentosAdminCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaTodoSegmentosAdminCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaTodoSegmentosAdminDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndObtenhaTodoSegmentosAdminDelegate, this.onObtenhaTodoSegmentosAdminCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginCrieSessaoAwsSNS(string IDApp, string IDSessao, string Token, long CodigoUser, int TipoApp, string NomeAparelho, string DataUltimaConexao, string NomeVersaoApp, int soDevice, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCrieSessaoAwsSNS(IDApp, IDSessao, Token, CodigoUser, TipoApp, NomeAparelho, DataUltimaConexao, NomeVersaoApp, soDevice, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndCrieSessaoAwsSNS(System.IAsyncResult result) {
            base.Channel.EndCrieSessaoAwsSNS(result);
        }
        
        private System.IAsyncResult OnBeginCrieSessaoAwsSNS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            string IDSessao = ((string)(inValues[1]));
            string Token = ((string)(inValues[2]));
            long CodigoUser = ((long)(inValues[3]));
            int TipoApp = ((int)(inValues[4]));
            string NomeAparelho = ((string)(inValues[5]));
            string DataUltimaConexao = ((string)(inValues[6]));
            string NomeVersaoApp = ((string)(inValues[7]));
            int soDevice = ((int)(inValues[8]));
            return ((Velnevia_WebServiceSoap)(this)).BeginCrieSessaoAwsSNS(IDApp, IDSessao, Token, CodigoUser, TipoApp, NomeAparelho, DataUltimaConexao, NomeVersaoApp, soDevice, callback, asyncState);
        }
        
        private object[] OnEndCrieSessaoAwsSNS(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndCrieSessaoAwsSNS(result);
            return null;
        }
        
        private void OnCrieSessaoAwsSNSCompleted(object state) {
            if ((this.CrieSessaoAwsSNSCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CrieSessaoAwsSNSCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CrieSessaoAwsSNSAsync(string IDApp, string IDSessao, string Token, long CodigoUser, int TipoApp, string NomeAparelho, string DataUltimaConexao, string NomeVersaoApp, int soDevice) {
            this.CrieSessaoAwsSNSAsync(IDApp, IDSessao, Token, CodigoUser, TipoApp, NomeAparelho, DataUltimaConexao, NomeVersaoApp, soDevice, null);
        }
        
        public void CrieSessaoAwsSNSAsync(string IDApp, string IDSessao, string Token, long CodigoUser, int TipoApp, string NomeAparelho, string DataUltimaConexao, string NomeVersaoApp, int soDevice, object userState) {
            if ((this.onBeginCrieSessaoAwsSNSDelegate == null)) {
                this.onBeginCrieSessaoAwsSNSDelegate = new BeginOperationDelegate(this.OnBeginCrieSessaoAwsSNS);
            }
            if ((this.onEndCrieSessaoAwsSNSDelegate == null)) {
                this.onEndCrieSessaoAwsSNSDelegate = new EndOperationDelegate(this.OnEndCrieSessaoAwsSNS);
            }
            if ((this.onCrieSessaoAwsSNSCompletedDelegate == null)) {
                this.onCrieSessaoAwsSNSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCrieSessaoAwsSNSCompleted);
            }
            base.InvokeAsync(this.onBeginCrieSessaoAwsSNSDelegate, new object[] {
                        IDApp,
                        IDSessao,
                        Token,
                        CodigoUser,
                        TipoApp,
                        NomeAparelho,
                        DataUltimaConexao,
                        NomeVersaoApp,
                        soDevice}, this.onEndCrieSessaoAwsSNSDelegate, this.onCrieSessaoAwsSNSCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginLimpeSessaoByTokenAwsSns(string IDApp, long CodigoUsuario, string Token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLimpeSessaoByTokenAwsSns(IDApp, CodigoUsuario, Token, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndLimpeSessaoByTokenAwsSns(System.IAsyncResult result) {
            base.Channel.EndLimpeSessaoByTokenAwsSns(result);
        }
        
        private System.IAsyncResult OnBeginLimpeSessaoByTokenAwsSns(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            string Token = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginLimpeSessaoByTokenAwsSns(IDApp, CodigoUsuario, Token, callback, asyncState);
        }
        
        private object[] OnEndLimpeSessaoByTokenAwsSns(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndLimpeSessaoByTokenAwsSns(result);
            return null;
        }
        
        private void OnLimpeSessaoByTokenAwsSnsCompleted(object state) {
            if ((this.LimpeSessaoByTokenAwsSnsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LimpeSessaoByTokenAwsSnsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LimpeSessaoByTokenAwsSnsAsync(string IDApp, long CodigoUsuario, string Token) {
            this.LimpeSessaoByTokenAwsSnsAsync(IDApp, CodigoUsuario, Token, null);
        }
        
        public void LimpeSessaoByTokenAwsSnsAsync(string IDApp, long CodigoUsuario, string Token, object userState) {
            if ((this.onBeginLimpeSessaoByTokenAwsSnsDelegate == null)) {
                this.onBeginLimpeSessaoByTokenAwsSnsDelegate = new BeginOperationDelegate(this.OnBeginLimpeSessaoByTokenAwsSns);
            }
            if ((this.onEndLimpeSessaoByTokenAwsSnsDelegate == null)) {
                this.onEndLimpeSessaoByTokenAwsSnsDelegate = new EndOperationDelegate(this.OnEndLimpeSessaoByTokenAwsSns);
            }
            if ((this.onLimpeSessaoByTokenAwsSnsCompletedDelegate == null)) {
                this.onLimpeSessaoByTokenAwsSnsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLimpeSessaoByTokenAwsSnsCompleted);
            }
            base.InvokeAsync(this.onBeginLimpeSessaoByTokenAwsSnsDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        Token}, this.onEndLimpeSessaoByTokenAwsSnsDelegate, this.onLimpeSessaoByTokenAwsSnsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginTesteConexao(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTesteConexao(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool Velnevia_WebServiceSoap.EndTesteConexao(System.IAsyncResult result) {
            return base.Channel.EndTesteConexao(result);
        }
        
        private System.IAsyncResult OnBeginTesteConexao(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((Velnevia_WebServiceSoap)(this)).BeginTesteConexao(callback, asyncState);
        }
        
        private object[] OnEndTesteConexao(System.IAsyncResult result) {
            bool retVal = ((Velnevia_WebServiceSoap)(this)).EndTesteConexao(result);
            return new object[] {
                    retVal};
        }
        
        private void OnTesteConexaoCompleted(object state) {
            if ((this.TesteConexaoCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.TesteConexaoCompleted(this, new TesteConexaoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void TesteConexaoAsync() {
            this.TesteConexaoAsync(null);
        }
        
        public void TesteConexaoAsync(object userState) {
            if ((this.onBeginTesteConexaoDelegate == null)) {
                this.onBeginTesteConexaoDelegate = new BeginOperationDelegate(this.OnBeginTesteConexao);
            }
            if ((this.onEndTesteConexaoDelegate == null)) {
                this.onEndTesteConexaoDelegate = new EndOperationDelegate(this.OnEndTesteConexao);
            }
            if ((this.onTesteConexaoCompletedDelegate == null)) {
                this.onTesteConexaoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTesteConexaoCompleted);
            }
            base.InvokeAsync(this.onBeginTesteConexaoDelegate, null, this.onEndTesteConexaoDelegate, this.onTesteConexaoCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginRespondaPergunta(string IDApp, long CodigoChecklist, long CodigoPergunta, long CodigoTarefa, string DataResposta, string Resposta, string Observacao, string ItemID, long CodigoEquipamento, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRespondaPergunta(IDApp, CodigoChecklist, CodigoPergunta, CodigoTarefa, DataResposta, Resposta, Observacao, ItemID, CodigoEquipamento, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetRespChecklist Velnevia_WebServiceSoap.EndRespondaPergunta(System.IAsyncResult result) {
            return base.Channel.EndRespondaPergunta(result);
        }
        
        private System.IAsyncResult OnBeginRespondaPergunta(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoChecklist = ((long)(inValues[1]));
            long CodigoPergunta = ((long)(inValues[2]));
            long CodigoTarefa = ((long)(inValues[3]));
            string DataResposta = ((string)(inValues[4]));
            string Resposta = ((string)(inValues[5]));
            string Observacao = ((string)(inValues[6]));
            string ItemID = ((string)(inValues[7]));
            long CodigoEquipamento = ((long)(inValues[8]));
            return ((Velnevia_WebServiceSoap)(this)).BeginRespondaPergunta(IDApp, CodigoChecklist, CodigoPergunta, CodigoTarefa, DataResposta, Resposta, Observacao, ItemID, CodigoEquipamento, callback, asyncState);
        }
        
        private object[] OnEndRespondaPergunta(System.IAsyncResult result) {
            RetRespChecklist retVal = ((Velnevia_WebServiceSoap)(this)).EndRespondaPergunta(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRespondaPerguntaCompleted(object state) {
            if ((this.RespondaPerguntaCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RespondaPerguntaCompleted(this, new RespondaPerguntaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RespondaPerguntaAsync(string IDApp, long CodigoChecklist, long CodigoPergunta, long CodigoTarefa, string DataResposta, string Resposta, string Observacao, string ItemID, long CodigoEquipamento) {
            this.RespondaPerguntaAsync(IDApp, CodigoChecklist, CodigoPergunta, CodigoTarefa, DataResposta, Resposta, Observacao, ItemID, CodigoEquipamento, null);
        }
        
        public void RespondaPerguntaAsync(string IDApp, long CodigoChecklist, long CodigoPergunta, long CodigoTarefa, string DataResposta, string Resposta, string Observacao, string ItemID, long CodigoEquipamento, object userState) {
            if ((this.onBeginRespondaPerguntaDelegate == null)) {
                this.onBeginRespondaPerguntaDelegate = new BeginOperationDelegate(this.OnBeginRespondaPergunta);
            }
            if ((this.onEndRespondaPerguntaDelegate == null)) {
                this.onEndRespondaPerguntaDelegate = new EndOperationDelegate(this.OnEndRespondaPergunta);
            }
            if ((this.onRespondaPerguntaCompletedDelegate == null)) {
                this.onRespondaPerguntaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRespondaPerguntaCompleted);
            }
            base.InvokeAsync(this.onBeginRespondaPerguntaDelegate, new object[] {
                        IDApp,
                        CodigoChecklist,
                        CodigoPergunta,
                        CodigoTarefa,
                        DataResposta,
                        Resposta,
                        Observacao,
                        ItemID,
                        CodigoEquipamento}, this.onEndRespondaPerguntaDelegate, this.onRespondaPerguntaCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalvePosicao(string IDApp, long CodigoUsuario, double Latitude, double Longitude, string DataPosicao, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, double Altitude, double Velocidade, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalvePosicao(IDApp, CodigoUsuario, Latitude, Longitude, DataPosicao, Precisao, Bateria, Provider, ProvedorGpsAtivo, Operadora, Altitude, Velocidade, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool Velnevia_WebServiceSoap.EndSalvePosicao(System.IAsyncResult result) {
            return base.Channel.EndSalvePosicao(result);
        }
        
        private System.IAsyncResult OnBeginSalvePosicao(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            double Latitude = ((double)(inValues[2]));
            double Longitude = ((double)(inValues[3]));
            string DataPosicao = ((string)(inValues[4]));
            int Precisao = ((int)(inValues[5]));
            int Bateria = ((int)(inValues[6]));
            int Provider = ((int)(inValues[7]));
            bool ProvedorGpsAtivo = ((bool)(inValues[8]));
            string Operadora = ((string)(inValues[9]));
            double Altitude = ((double)(inValues[10]));
            double Velocidade = ((double)(inValues[11]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalvePosicao(IDApp, CodigoUsuario, Latitude, Longitude, DataPosicao, Precisao, Bateria, Provider, ProvedorGpsAtivo, Operadora, Altitude, Velocidade, callback, asyncState);
        }
        
        private object[] OnEndSalvePosicao(System.IAsyncResult result) {
            bool retVal = ((Velnevia_WebServiceSoap)(this)).EndSalvePosicao(result);
            return new object[] {
                    retVal};
        }
    }
}
