namespace CydaTro.Velnevia_WebService {

    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {

        private void OnSalvePosicaoCompleted(object state) {
            if ((this.SalvePosicaoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalvePosicaoCompleted(this, new SalvePosicaoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SalvePosicaoAsync(string IDApp, long CodigoUsuario, double Latitude, double Longitude, string DataPosicao, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, double Altitude, double Velocidade) {
            this.SalvePosicaoAsync(IDApp, CodigoUsuario, Latitude, Longitude, DataPosicao, Precisao, Bateria, Provider, ProvedorGpsAtivo, Operadora, Altitude, Velocidade, null);
        }

        public void SalvePosicaoAsync(string IDApp, long CodigoUsuario, double Latitude, double Longitude, string DataPosicao, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, double Altitude, double Velocidade, object userState) {
            if ((this.onBeginSalvePosicaoDelegate == null)) {
                this.onBeginSalvePosicaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalvePosicao);
            }
            if ((this.onEndSalvePosicaoDelegate == null)) {
                this.onEndSalvePosicaoDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalvePosicao);
            }
            if ((this.onSalvePosicaoCompletedDelegate == null)) {
                this.onSalvePosicaoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalvePosicaoCompleted);
            }
            base.InvokeAsync(this.onBeginSalvePosicaoDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        Latitude,
                        Longitude,
                        DataPosicao,
                        Precisao,
                        Bateria,
                        Provider,
                        ProvedorGpsAtivo,
                        Operadora,
                        Altitude,
                        Velocidade}, this.onEndSalvePosicaoDelegate, this.onSalvePosicaoCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginAlteracaoToJson(string IDApp, long CodigoAlteracao, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAlteracaoToJson(IDApp, CodigoAlteracao, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string Velnevia_WebServiceSoap.EndAlteracaoToJson(System.IAsyncResult result) {
            return base.Channel.EndAlteracaoToJson(result);
        }

        private System.IAsyncResult OnBeginAlteracaoToJson(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoAlteracao = ((long)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginAlteracaoToJson(IDApp, CodigoAlteracao, callback, asyncState);
        }

        private object[] OnEndAlteracaoToJson(System.IAsyncResult result) {
            string retVal = ((Velnevia_WebServiceSoap)(this)).EndAlteracaoToJson(result);
            return new object[] {
                    retVal};
        }

        private void OnAlteracaoToJsonCompleted(object state) {
            if ((this.AlteracaoToJsonCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.AlteracaoToJsonCompleted(this, new AlteracaoToJsonCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void AlteracaoToJsonAsync(string IDApp, long CodigoAlteracao) {
            this.AlteracaoToJsonAsync(IDApp, CodigoAlteracao, null);
        }

        public void AlteracaoToJsonAsync(string IDApp, long CodigoAlteracao, object userState) {
            if ((this.onBeginAlteracaoToJsonDelegate == null)) {
                this.onBeginAlteracaoToJsonDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginAlteracaoToJson);
            }
            if ((this.onEndAlteracaoToJsonDelegate == null)) {
                this.onEndAlteracaoToJsonDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndAlteracaoToJson);
            }
            if ((this.onAlteracaoToJsonCompletedDelegate == null)) {
                this.onAlteracaoToJsonCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAlteracaoToJsonCompleted);
            }
            base.InvokeAsync(this.onBeginAlteracaoToJsonDelegate, new object[] {
                        IDApp,
                        CodigoAlteracao}, this.onEndAlteracaoToJsonDelegate, this.onAlteracaoToJsonCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveAuditoriaApp(string IDApp, long CodigoUsuario, string Data, int StatusGps, int StatusInternet, int TipoRedeInternet, string NomeRedeInternet, string NomeAparelho, string VersaSo, int TipoSo, int NumeroCompilacao, int TempoRespostaSrv, string Observacao, string Operadora, int NivelBateria, int TipoCarregadorApp, string NumeroTelefone, bool EconomiaDeBateria, bool DadosMoveisBackground, bool LogadoApp, bool OtimizacaoBateria, long CodigoAdmin, bool GpsPermitido, long ConsumoMemoria, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveAuditoriaApp(IDApp, CodigoUsuario, Data, StatusGps, StatusInternet, TipoRedeInternet, NomeRedeInternet, NomeAparelho, VersaSo, TipoSo, NumeroCompilacao, TempoRespostaSrv, Observacao, Operadora, NivelBateria, TipoCarregadorApp, NumeroTelefone, EconomiaDeBateria, DadosMoveisBackground, LogadoApp, OtimizacaoBateria, CodigoAdmin, GpsPermitido, ConsumoMemoria, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndSalveAuditoriaApp(System.IAsyncResult result) {
            base.Channel.EndSalveAuditoriaApp(result);
        }

        private System.IAsyncResult OnBeginSalveAuditoriaApp(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUsuario = ((long)(inValues[1]));
            string Data = ((string)(inValues[2]));
            int StatusGps = ((int)(inValues[3]));
            int StatusInternet = ((int)(inValues[4]));
            int TipoRedeInternet = ((int)(inValues[5]));
            string NomeRedeInternet = ((string)(inValues[6]));
            string NomeAparelho = ((string)(inValues[7]));
            string VersaSo = ((string)(inValues[8]));
            int TipoSo = ((int)(inValues[9]));
            int NumeroCompilacao = ((int)(inValues[10]));
            int TempoRespostaSrv = ((int)(inValues[11]));
            string Observacao = ((string)(inValues[12]));
            string Operadora = ((string)(inValues[13]));
            int NivelBateria = ((int)(inValues[14]));
            int TipoCarregadorApp = ((int)(inValues[15]));
            string NumeroTelefone = ((string)(inValues[16]));
            bool EconomiaDeBateria = ((bool)(inValues[17]));
            bool DadosMoveisBackground = ((bool)(inValues[18]));
            bool LogadoApp = ((bool)(inValues[19]));
            bool OtimizacaoBateria = ((bool)(inValues[20]));
            long CodigoAdmin = ((long)(inValues[21]));
            bool GpsPermitido = ((bool)(inValues[22]));
            long ConsumoMemoria = ((long)(inValues[23]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveAuditoriaApp(IDApp, CodigoUsuario, Data, StatusGps, StatusInternet, TipoRedeInternet, NomeRedeInternet, NomeAparelho, VersaSo, TipoSo, NumeroCompilacao, TempoRespostaSrv, Observacao, Operadora, NivelBateria, TipoCarregadorApp, NumeroTelefone, EconomiaDeBateria, DadosMoveisBackground, LogadoApp, OtimizacaoBateria, CodigoAdmin, GpsPermitido, ConsumoMemoria, callback, asyncState);
        }

        private object[] OnEndSalveAuditoriaApp(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndSalveAuditoriaApp(result);
            return null;
        }

        private void OnSalveAuditoriaAppCompleted(object state) {
            if ((this.SalveAuditoriaAppCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveAuditoriaAppCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SalveAuditoriaAppAsync(string IDApp, long CodigoUsuario, string Data, int StatusGps, int StatusInternet, int TipoRedeInternet, string NomeRedeInternet, string NomeAparelho, string VersaSo, int TipoSo, int NumeroCompilacao, int TempoRespostaSrv, string Observacao, string Operadora, int NivelBateria, int TipoCarregadorApp, string NumeroTelefone, bool EconomiaDeBateria, bool DadosMoveisBackground, bool LogadoApp, bool OtimizacaoBateria, long CodigoAdmin, bool GpsPermitido, long ConsumoMemoria) {
            this.SalveAuditoriaAppAsync(IDApp, CodigoUsuario, Data, StatusGps, StatusInternet, TipoRedeInternet, NomeRedeInternet, NomeAparelho, VersaSo, TipoSo, NumeroCompilacao, TempoRespostaSrv, Observacao, Operadora, NivelBateria, TipoCarregadorApp, NumeroTelefone, EconomiaDeBateria, DadosMoveisBackground, LogadoApp, OtimizacaoBateria, CodigoAdmin, GpsPermitido, ConsumoMemoria, null);
        }

        public void SalveAuditoriaAppAsync(string IDApp, long CodigoUsuario, string Data, int StatusGps, int StatusInternet, int TipoRedeInternet, string NomeRedeInternet, string NomeAparelho, string VersaSo, int TipoSo, int NumeroCompilacao, int TempoRespostaSrv, string Observacao, string Operadora, int NivelBateria, int TipoCarregadorApp, string NumeroTelefone, bool EconomiaDeBateria, bool DadosMoveisBackground, bool LogadoApp, bool OtimizacaoBateria, long CodigoAdmin, bool GpsPermitido, long ConsumoMemoria, object userState) {
            if ((this.onBeginSalveAuditoriaAppDelegate == null)) {
                this.onBeginSalveAuditoriaAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveAuditoriaApp);
            }
            if ((this.onEndSalveAuditoriaAppDelegate == null)) {
                this.onEndSalveAuditoriaAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveAuditoriaApp);
            }
            if ((this.onSalveAuditoriaAppCompletedDelegate == null)) {
                this.onSalveAuditoriaAppCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveAuditoriaAppCompleted);
            }
            base.InvokeAsync(this.onBeginSalveAuditoriaAppDelegate, new object[] {
                        IDApp,
                        CodigoUsuario,
                        Data,
                        StatusGps,
                        StatusInternet,
                        TipoRedeInternet,
                        NomeRedeInternet,
                        NomeAparelho,
                        VersaSo,
                        TipoSo,
                        NumeroCompilacao,
                        TempoRespostaSrv,
                        Observacao,
                        Operadora,
                        NivelBateria,
                        TipoCarregadorApp,
                        NumeroTelefone,
                        EconomiaDeBateria,
                        DadosMoveisBackground,
                        LogadoApp,
                        OtimizacaoBateria,
                        CodigoAdmin,
                        GpsPermitido,
                        ConsumoMemoria}, this.onEndSalveAuditoriaAppDelegate, this.onSalveAuditoriaAppCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginDesconecteApp(string IDApp, string Login, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDesconecteApp(IDApp, Login, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndDesconecteApp(System.IAsyncResult result) {
            base.Channel.EndDesconecteApp(result);
        }

        private System.IAsyncResult OnBeginDesconecteApp(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            string Login = ((string)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginDesconecteApp(IDApp, Login, callback, asyncState);
        }

        private object[] OnEndDesconecteApp(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndDesconecteApp(result);
            return null;
        }

        private void OnDesconecteAppCompleted(object state) {
            if ((this.DesconecteAppCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DesconecteAppCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void DesconecteAppAsync(string IDApp, string Login) {
            this.DesconecteAppAsync(IDApp, Login, null);
        }

        public void DesconecteAppAsync(string IDApp, string Login, object userState) {
            if ((this.onBeginDesconecteAppDelegate == null)) {
                this.onBeginDesconecteAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginDesconecteApp);
            }
            if ((this.onEndDesconecteAppDelegate == null)) {
                this.onEndDesconecteAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndDesconecteApp);
            }
            if ((this.onDesconecteAppCompletedDelegate == null)) {
                this.onDesconecteAppCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDesconecteAppCompleted);
            }
            base.InvokeAsync(this.onBeginDesconecteAppDelegate, new object[] {
                        IDApp,
                        Login}, this.onEndDesconecteAppDelegate, this.onDesconecteAppCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaDadosOnPremise(string IDApp, string Login, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaDadosOnPremise(IDApp, Login, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnPremiseApp Velnevia_WebServiceSoap.EndObtenhaDadosOnPremise(System.IAsyncResult result) {
            return base.Channel.EndObtenhaDadosOnPremise(result);
        }

        private System.IAsyncResult OnBeginObtenhaDadosOnPremise(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            string Login = ((string)(inValues[1]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaDadosOnPremise(IDApp, Login, callback, asyncState);
        }

        private object[] OnEndObtenhaDadosOnPremise(System.IAsyncResult result) {
            OnPremiseApp retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaDadosOnPremise(result);
            return new object[] {
                    retVal};
        }

        private void OnObtenhaDadosOnPremiseCompleted(object state) {
            if ((this.ObtenhaDadosOnPremiseCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaDadosOnPremiseCompleted(this, new ObtenhaDadosOnPremiseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ObtenhaDadosOnPremiseAsync(string IDApp, string Login) {
            this.ObtenhaDadosOnPremiseAsync(IDApp, Login, null);
        }

        public void ObtenhaDadosOnPremiseAsync(string IDApp, string Login, object userState) {
            if ((this.onBeginObtenhaDadosOnPremiseDelegate == null)) {
                this.onBeginObtenhaDadosOnPremiseDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaDadosOnPremise);
            }
            if ((this.onEndObtenhaDadosOnPremiseDelegate == null)) {
                this.onEndObtenhaDadosOnPremiseDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaDadosOnPremise);
            }
            if ((this.onObtenhaDadosOnPremiseCompletedDelegate == null)) {
                this.onObtenhaDadosOnPremiseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaDadosOnPremiseCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaDadosOnPremiseDelegate, new object[] {
                        IDApp,
                        Login}, this.onEndObtenhaDadosOnPremiseDelegate, this.onObtenhaDadosOnPremiseCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaQtdeClientesDownload(string IDApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaQtdeClientesDownload(IDApp, CodigoUser, UltimoID, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        long Velnevia_WebServiceSoap.EndObtenhaQtdeClientesDownload(System.IAsyncResult result) {
            return base.Channel.EndObtenhaQtdeClientesDownload(result);
        }

        private System.IAsyncResult OnBeginObtenhaQtdeClientesDownload(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long UltimoID = ((long)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaQtdeClientesDownload(IDApp, CodigoUser, UltimoID, callback, asyncState);
        }

        private object[] OnEndObtenhaQtdeClientesDownload(System.IAsyncResult result) {
            long retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaQtdeClientesDownload(result);
            return new object[] {
                    retVal};
        }

        private void OnObtenhaQtdeClientesDownloadCompleted(object state) {
            if ((this.ObtenhaQtdeClientesDownloadCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaQtdeClientesDownloadCompleted(this, new ObtenhaQtdeClientesDownloadCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ObtenhaQtdeClientesDownloadAsync(string IDApp, long CodigoUser, long UltimoID) {
            this.ObtenhaQtdeClientesDownloadAsync(IDApp, CodigoUser, UltimoID, null);
        }

        public void ObtenhaQtdeClientesDownloadAsync(string IDApp, long CodigoUser, long UltimoID, object userState) {
            if ((this.onBeginObtenhaQtdeClientesDownloadDelegate == null)) {
                this.onBeginObtenhaQtdeClientesDownloadDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaQtdeClientesDownload);
            }
            if ((this.onEndObtenhaQtdeClientesDownloadDelegate == null)) {
                this.onEndObtenhaQtdeClientesDownloadDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaQtdeClientesDownload);
            }
            if ((this.onObtenhaQtdeClientesDownloadCompletedDelegate == null)) {
                this.onObtenhaQtdeClientesDownloadCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaQtdeClientesDownloadCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaQtdeClientesDownloadDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        UltimoID}, this.onEndObtenhaQtdeClientesDownloadDelegate, this.onObtenhaQtdeClientesDownloadCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginReagendeTarefa(string IDApp, long CodigoUser, long CodigoTarefa, string DataReagendamento, string NovaOrientacao, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginReagendeTarefa(IDApp, CodigoUser, CodigoTarefa, DataReagendamento, NovaOrientacao, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndReagendeTarefa(System.IAsyncResult result) {
            base.Channel.EndReagendeTarefa(result);
        }

        private System.IAsyncResult OnBeginReagendeTarefa(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoTarefa = ((long)(inValues[2]));
            string DataReagendamento = ((string)(inValues[3]));
            string NovaOrientacao = ((string)(inValues[4]));
            return ((Velnevia_WebServiceSoap)(this)).BeginReagendeTarefa(IDApp, CodigoUser, CodigoTarefa, DataReagendamento, NovaOrientacao, callback, asyncState);
        }

        private object[] OnEndReagendeTarefa(System.IAsyncResult result) {
            ((Velnevia_WebServiceSoap)(this)).EndReagendeTarefa(result);
            return null;
        }

        private void OnReagendeTarefaCompleted(object state) {
            if ((this.ReagendeTarefaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ReagendeTarefaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ReagendeTarefaAsync(string IDApp, long CodigoUser, long CodigoTarefa, string DataReagendamento, string NovaOrientacao) {
            this.ReagendeTarefaAsync(IDApp, CodigoUser, CodigoTarefa, DataReagendamento, NovaOrientacao, null);
        }

        public void ReagendeTarefaAsync(string IDApp, long CodigoUser, long CodigoTarefa, string DataReagendamento, string NovaOrientacao, object userState) {
            if ((this.onBeginReagendeTarefaDelegate == null)) {
                this.onBeginReagendeTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginReagendeTarefa);
            }
            if ((this.onEndReagendeTarefaDelegate == null)) {
                this.onEndReagendeTarefaDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndReagendeTarefa);
            }
            if ((this.onReagendeTarefaCompletedDelegate == null)) {
                this.onReagendeTarefaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnReagendeTarefaCompleted);
            }
            base.InvokeAsync(this.onBeginReagendeTarefaDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoTarefa,
                        DataReagendamento,
                        NovaOrientacao}, this.onEndReagendeTarefaDelegate, this.onReagendeTarefaCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveNovoClienteViaApp(string IDApp, long CodigoUser, string Nome, string Contato, string Email, string Endereco, double Latitude, double Longitude, long Segmento, long Grupo, string Complemento, string CpfCNPJ, string GrupoCliente, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveNovoClienteViaApp(IDApp, CodigoUser, Nome, Contato, Email, Endereco, Latitude, Longitude, Segmento, Grupo, Complemento, CpfCNPJ, GrupoCliente, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        long Velnevia_WebServiceSoap.EndSalveNovoClienteViaApp(System.IAsyncResult result) {
            return base.Channel.EndSalveNovoClienteViaApp(result);
        }

        private System.IAsyncResult OnBeginSalveNovoClienteViaApp(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            string Nome = ((string)(inValues[2]));
            string Contato = ((string)(inValues[3]));
            string Email = ((string)(inValues[4]));
            string Endereco = ((string)(inValues[5]));
            double Latitude = ((double)(inValues[6]));
            double Longitude = ((double)(inValues[7]));
            long Segmento = ((long)(inValues[8]));
            long Grupo = ((long)(inValues[9]));
            string Complemento = ((string)(inValues[10]));
            string CpfCNPJ = ((string)(inValues[11]));
            string GrupoCliente = ((string)(inValues[12]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveNovoClienteViaApp(IDApp, CodigoUser, Nome, Contato, Email, Endereco, Latitude, Longitude, Segmento, Grupo, Complemento, CpfCNPJ, GrupoCliente, callback, asyncState);
        }

        private object[] OnEndSalveNovoClienteViaApp(System.IAsyncResult result) {
            long retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveNovoClienteViaApp(result);
            return new object[] {
                    retVal};
        }

        private void OnSalveNovoClienteViaAppCompleted(object state) {
            if ((this.SalveNovoClienteViaAppCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveNovoClienteViaAppCompleted(this, new SalveNovoClienteViaAppCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SalveNovoClienteViaAppAsync(string IDApp, long CodigoUser, string Nome, string Contato, string Email, string Endereco, double Latitude, double Longitude, long Segmento, long Grupo, string Complemento, string CpfCNPJ, string GrupoCliente) {
            this.SalveNovoClienteViaAppAsync(IDApp, CodigoUser, Nome, Contato, Email, Endereco, Latitude, Longitude, Segmento, Grupo, Complemento, CpfCNPJ, GrupoCliente, null);
        }

        public void SalveNovoClienteViaAppAsync(string IDApp, long CodigoUser, string Nome, string Contato, string Email, string Endereco, double Latitude, double Longitude, long Segmento, long Grupo, string Complemento, string CpfCNPJ, string GrupoCliente, object userState) {
            if ((this.onBeginSalveNovoClienteViaAppDelegate == null)) {
                this.onBeginSalveNovoClienteViaAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveNovoClienteViaApp);
            }
            if ((this.onEndSalveNovoClienteViaAppDelegate == null)) {
                this.onEndSalveNovoClienteViaAppDelegate = new System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveNovoClienteViaApp);
            }
            if ((this.onSalveNovoClienteViaAppCompletedDelegate == null)) {
                this.onSalveNovoClienteViaAppCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveNovoClienteViaAppCompleted);
            }
            base.InvokeAsync(this.onBeginSalveNovoClienteViaAppDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        Nome,
                        Contato,
                        Email,
                        Endereco,
                        Latitude,
                        Longitude,
                        Segmento,
                        Grupo,
                        Complemento,
                        CpfCNPJ,
                        GrupoCliente}, this.onEndSalveNovoClienteViaAppDelegate, this.onSalveNovoClienteViaAppCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginAtualizeFotoPerfilUser(string IDApp, long CodigoUser, string Url, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAtualizeFotoPerfilUser(IDApp, CodigoUser, Url, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Velnevia_WebServiceSoap.EndAtualizeFotoPerfilUser(System.IAsyncResult result) {
            base.Channel.EndAtualizeFotoPerfilUser(result);
        }
    }
}
