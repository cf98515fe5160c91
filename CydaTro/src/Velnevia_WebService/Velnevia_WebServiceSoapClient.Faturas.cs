namespace CydaTro.Velnevia_WebService {
    using System;

    #pragma warning disable 1591

    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveTarefaGestor(string IDApp, long CodigoUserPara, string Data, int Prioridade, long CodigoColaborador, long CodigoCliente, string Equipamentos, long CodigoTipoTarefa,
                string TempoDuracao, long Questionario, string Descricao, string UtcCriacao, TarefaProdutosApp[] listaProdutos, TarefaServicosApp[] listaServicos, TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveTarefaGestor(IDApp, CodigoUserPara, Data, Prioridade, CodigoColaborador, CodigoCliente, Equipamentos, CodigoTipoTarefa, TempoDuracao, Questionario, Descricao, UtcCriacao, listaProdutos, listaServicos, listaCustosAdicionais, desconto, tipoDesconto, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string[] Velnevia_WebServiceSoap.EndSalveTarefaGestor(System.IAsyncResult result) {
            return base.Channel.EndSalveTarefaGestor(result);
        }

        private System.IAsyncResult OnBeginSalveTarefaGestor(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUserPara = ((long)(inValues[1]));
            string Data = ((string)(inValues[2]));
            int Prioridade = ((int)(inValues[3]));
            long CodigoColaborador = ((long)(inValues[4]));
            long CodigoCliente = ((long)(inValues[5]));
            string Equipamentos = ((string)(inValues[6]));
            long CodigoTipoTarefa = ((long)(inValues[7]));
            string TempoDuracao = ((string)(inValues[8]));
            long Questionario = ((long)(inValues[9]));
            string Descricao = ((string)(inValues[10]));
            string UtcCriacao = ((string)(inValues[11]));
            TarefaProdutosApp[] listaProdutos = ((TarefaProdutosApp[])(inValues[12]));
            TarefaServicosApp[] listaServicos = ((TarefaServicosApp[])(inValues[13]));
            TarefaCustosAdicionaisApp[] listaCustosAdicionais = ((TarefaCustosAdicionaisApp[])(inValues[14]));
            decimal desconto = ((decimal)(inValues[15]));
            int tipoDesconto = ((int)(inValues[16]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveTarefaGestor(IDApp, CodigoUserPara, Data, Prioridade, CodigoColaborador, CodigoCliente, Equipamentos, CodigoTipoTarefa, TempoDuracao, Questionario, Descricao, UtcCriacao, listaProdutos, listaServicos, listaCustosAdicionais, desconto,
                    tipoDesconto, callback, asyncState);
        }

        private object[] OnEndSalveTarefaGestor(System.IAsyncResult result) {
            string[] retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveTarefaGestor(result);
            return new object[] {
                    retVal};
        }

        private void OnSalveTarefaGestorCompleted(object state) {
            if ((this.SalveTarefaGestorCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveTarefaGestorCompleted(this, new SalveTarefaGestorCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SalveTarefaGestorAsync(string IDApp, long CodigoUserPara, string Data, int Prioridade, long CodigoColaborador, long CodigoCliente, string Equipamentos, long CodigoTipoTarefa, string TempoDuracao, long Questionario, string Descricao,
                string UtcCriacao, TarefaProdutosApp[] listaProdutos, TarefaServicosApp[] listaServicos, TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto) {
            this.SalveTarefaGestorAsync(IDApp, CodigoUserPara, Data, Prioridade, CodigoColaborador, CodigoCliente, Equipamentos, CodigoTipoTarefa, TempoDuracao, Questionario, Descricao, UtcCriacao, listaProdutos, listaServicos, listaCustosAdicionais, desconto, tipoDesconto, null);
        }

        public void SalveTarefaGestorAsync(string IDApp, long CodigoUserPara, string Data, int Prioridade, long CodigoColaborador, long CodigoCliente, string Equipamentos, long CodigoTipoTarefa, string TempoDuracao, long Questionario, string Descricao,
                string UtcCriacao, TarefaProdutosApp[] listaProdutos, TarefaServicosApp[] listaServicos, TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, object userState) {
            if ((this.onBeginSalveTarefaGestorDelegate == null)) {
                this.onBeginSalveTarefaGestorDelegate = new BeginOperationDelegate(this.OnBeginSalveTarefaGestor);
            }
            if ((this.onEndSalveTarefaGestorDelegate == null)) {
                this.onEndSalveTarefaGestorDelegate = new EndOperationDelegate(this.OnEndSalveTarefaGestor);
            }
            if ((this.onSalveTarefaGestorCompletedDelegate == null)) {
                this.onSalveTarefaGestorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveTarefaGestorCompleted);
            }
            base.InvokeAsync(this.onBeginSalveTarefaGestorDelegate, new object[] {
                    IDApp,
                    CodigoUserPara,
                    Data,
                    Prioridade,
                    CodigoColaborador,
                    CodigoCliente,
                    Equipamentos,
                    CodigoTipoTarefa,
                    TempoDuracao,
                    Questionario,
                    Descricao,
                    UtcCriacao,
                    listaProdutos,
                    listaServicos,
                    listaCustosAdicionais,
                    desconto,
                    tipoDesconto}, this.onEndSalveTarefaGestorDelegate, this.onSalveTarefaGestorCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginEditeTarefaAppGestor(string IdApp, long CodigoUserLogado, long CodigoNovoUser, long CodigoTarefa, string Data, int Prioridade, long NovoTipoTarefa, long NovoQuestionario, string NovaDescricao,
                TarefaProdutosApp[] listaProdutos, TarefaServicosApp[] listaServicos, TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, bool possuiCustos, System.Guid categoriaFinanceira, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEditeTarefaAppGestor(IdApp, CodigoUserLogado, CodigoNovoUser, CodigoTarefa, Data, Prioridade, NovoTipoTarefa, NovoQuestionario, NovaDescricao, listaProdutos, listaServicos, listaCustosAdicionais, desconto, tipoDesconto,
                    possuiCustos, categoriaFinanceira, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string[] Velnevia_WebServiceSoap.EndEditeTarefaAppGestor(System.IAsyncResult result) {
            return base.Channel.EndEditeTarefaAppGestor(result);
        }

        private System.IAsyncResult OnBeginEditeTarefaAppGestor(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            long CodigoUserLogado = ((long)(inValues[1]));
            long CodigoNovoUser = ((long)(inValues[2]));
            long CodigoTarefa = ((long)(inValues[3]));
            string Data = ((string)(inValues[4]));
            int Prioridade = ((int)(inValues[5]));
            long NovoTipoTarefa = ((long)(inValues[6]));
            long NovoQuestionario = ((long)(inValues[7]));
            string NovaDescricao = ((string)(inValues[8]));
            TarefaProdutosApp[] listaProdutos = ((TarefaProdutosApp[])(inValues[9]));
            TarefaServicosApp[] listaServicos = ((TarefaServicosApp[])(inValues[10]));
            TarefaCustosAdicionaisApp[] listaCustosAdicionais = ((TarefaCustosAdicionaisApp[])(inValues[11]));
            decimal desconto = ((decimal)(inValues[12]));
            int tipoDesconto = ((int)(inValues[13]));
            bool possuiCustos = ((bool)(inValues[14]));
            System.Guid categoriaFinanceira = ((System.Guid)(inValues[15]));
            return ((Velnevia_WebServiceSoap)(this)).BeginEditeTarefaAppGestor(IdApp, CodigoUserLogado, CodigoNovoUser, CodigoTarefa, Data, Prioridade, NovoTipoTarefa, NovoQuestionario, NovaDescricao, listaProdutos, listaServicos, listaCustosAdicionais,
                    desconto, tipoDesconto, possuiCustos, categoriaFinanceira, callback, asyncState);
        }

        private object[] OnEndEditeTarefaAppGestor(System.IAsyncResult result) {
            string[] retVal = ((Velnevia_WebServiceSoap)(this)).EndEditeTarefaAppGestor(result);
            return new object[] {
                    retVal};
        }

        private void OnEditeTarefaAppGestorCompleted(object state) {
            if ((this.EditeTarefaAppGestorCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EditeTarefaAppGestorCompleted(this, new EditeTarefaAppGestorCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void EditeTarefaAppGestorAsync(string IdApp, long CodigoUserLogado, long CodigoNovoUser, long CodigoTarefa, string Data, int Prioridade, long NovoTipoTarefa, long NovoQuestionario, string NovaDescricao, TarefaProdutosApp[] listaProdutos,
                TarefaServicosApp[] listaServicos, TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, bool possuiCustos, System.Guid categoriaFinanceira) {
            this.EditeTarefaAppGestorAsync(IdApp, CodigoUserLogado, CodigoNovoUser, CodigoTarefa, Data, Prioridade, NovoTipoTarefa, NovoQuestionario, NovaDescricao, listaProdutos, listaServicos, listaCustosAdicionais, desconto, tipoDesconto, possuiCustos,
                    categoriaFinanceira, null);
        }

        public void EditeTarefaAppGestorAsync(string IdApp, long CodigoUserLogado, long CodigoNovoUser, long CodigoTarefa, string Data, int Prioridade, long NovoTipoTarefa, long NovoQuestionario, string NovaDescricao, TarefaProdutosApp[] listaProdutos,
                TarefaServicosApp[] listaServicos, TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, bool possuiCustos, System.Guid categoriaFinanceira, object userState) {
            if ((this.onBeginEditeTarefaAppGestorDelegate == null)) {
                this.onBeginEditeTarefaAppGestorDelegate = new BeginOperationDelegate(this.OnBeginEditeTarefaAppGestor);
            }
            if ((this.onEndEditeTarefaAppGestorDelegate == null)) {
                this.onEndEditeTarefaAppGestorDelegate = new EndOperationDelegate(this.OnEndEditeTarefaAppGestor);
            }
            if ((this.onEditeTarefaAppGestorCompletedDelegate == null)) {
                this.onEditeTarefaAppGestorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEditeTarefaAppGestorCompleted);
            }
            base.InvokeAsync(this.onBeginEditeTarefaAppGestorDelegate, new object[] {
                    IdApp,
                    CodigoUserLogado,
                    CodigoNovoUser,
                    CodigoTarefa,
                    Data,
                    Prioridade,
                    NovoTipoTarefa,
                    NovoQuestionario,
                    NovaDescricao,
                    listaProdutos,
                    listaServicos,
                    listaCustosAdicionais,
                    desconto,
                    tipoDesconto,
                    possuiCustos,
                    categoriaFinanceira}, this.onEndEditeTarefaAppGestorDelegate, this.onEditeTarefaAppGestorCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginSalveEditeFatura(string IDApp, FaturaApp fatura, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalveEditeFatura(IDApp, fatura, UserToken, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetornoSalvaFatura Velnevia_WebServiceSoap.EndSalveEditeFatura(System.IAsyncResult result) {
            return base.Channel.EndSalveEditeFatura(result);
        }

        private System.IAsyncResult OnBeginSalveEditeFatura(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            FaturaApp fatura = ((FaturaApp)(inValues[1]));
            string UserToken = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginSalveEditeFatura(IDApp, fatura, UserToken, callback, asyncState);
        }

        private object[] OnEndSalveEditeFatura(System.IAsyncResult result) {
            RetornoSalvaFatura retVal = ((Velnevia_WebServiceSoap)(this)).EndSalveEditeFatura(result);
            return new object[] {
                    retVal};
        }

        private void OnSalveEditeFaturaCompleted(object state) {
            if ((this.SalveEditeFaturaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SalveEditeFaturaCompleted(this, new SalveEditeFaturaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SalveEditeFaturaAsync(string IDApp, FaturaApp fatura, string UserToken) {
            this.SalveEditeFaturaAsync(IDApp, fatura, UserToken, null);
        }

        public void SalveEditeFaturaAsync(string IDApp, FaturaApp fatura, string UserToken, object userState) {
            if ((this.onBeginSalveEditeFaturaDelegate == null)) {
                this.onBeginSalveEditeFaturaDelegate = new BeginOperationDelegate(this.OnBeginSalveEditeFatura);
            }
            if ((this.onEndSalveEditeFaturaDelegate == null)) {
                this.onEndSalveEditeFaturaDelegate = new EndOperationDelegate(this.OnEndSalveEditeFatura);
            }
            if ((this.onSalveEditeFaturaCompletedDelegate == null)) {
                this.onSalveEditeFaturaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveEditeFaturaCompleted);
            }
            base.InvokeAsync(this.onBeginSalveEditeFaturaDelegate, new object[] {
                    IDApp,
                    fatura,
                    UserToken}, this.onEndSalveEditeFaturaDelegate, this.onSalveEditeFaturaCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginEditeRecebimentoFatura(string IdApp, FaturaRecebimentosApp recebimento, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEditeRecebimentoFatura(IdApp, recebimento, UserToken, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetornoSalvaFatura Velnevia_WebServiceSoap.EndEditeRecebimentoFatura(System.IAsyncResult result) {
            return base.Channel.EndEditeRecebimentoFatura(result);
        }

        private System.IAsyncResult OnBeginEditeRecebimentoFatura(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            FaturaRecebimentosApp recebimento = ((FaturaRecebimentosApp)(inValues[1]));
            string UserToken = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginEditeRecebimentoFatura(IdApp, recebimento, UserToken, callback, asyncState);
        }

        private object[] OnEndEditeRecebimentoFatura(System.IAsyncResult result) {
            RetornoSalvaFatura retVal = ((Velnevia_WebServiceSoap)(this)).EndEditeRecebimentoFatura(result);
            return new object[] {
                    retVal};
        }

        private void OnEditeRecebimentoFaturaCompleted(object state) {
            if ((this.EditeRecebimentoFaturaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EditeRecebimentoFaturaCompleted(this, new EditeRecebimentoFaturaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void EditeRecebimentoFaturaAsync(string IdApp, FaturaRecebimentosApp recebimento, string UserToken) {
            this.EditeRecebimentoFaturaAsync(IdApp, recebimento, UserToken, null);
        }

        public void EditeRecebimentoFaturaAsync(string IdApp, FaturaRecebimentosApp recebimento, string UserToken, object userState) {
            if ((this.onBeginEditeRecebimentoFaturaDelegate == null)) {
                this.onBeginEditeRecebimentoFaturaDelegate = new BeginOperationDelegate(this.OnBeginEditeRecebimentoFatura);
            }
            if ((this.onEndEditeRecebimentoFaturaDelegate == null)) {
                this.onEndEditeRecebimentoFaturaDelegate = new EndOperationDelegate(this.OnEndEditeRecebimentoFatura);
            }
            if ((this.onEditeRecebimentoFaturaCompletedDelegate == null)) {
                this.onEditeRecebimentoFaturaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEditeRecebimentoFaturaCompleted);
            }
            base.InvokeAsync(this.onBeginEditeRecebimentoFaturaDelegate, new object[] {
                    IdApp,
                    recebimento,
                    UserToken}, this.onEndEditeRecebimentoFaturaDelegate, this.onEditeRecebimentoFaturaCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginEnvieFatura(string IdApp, System.Guid idFatura, string[] listaEmails, int statusEnvio, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnvieFatura(IdApp, idFatura, listaEmails, statusEnvio, UserToken, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RetornoEnvieFatura Velnevia_WebServiceSoap.EndEnvieFatura(System.IAsyncResult result) {
            return base.Channel.EndEnvieFatura(result);
        }

        private System.IAsyncResult OnBeginEnvieFatura(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            System.Guid idFatura = ((System.Guid)(inValues[1]));
            string[] listaEmails = ((string[])(inValues[2]));
            int statusEnvio = ((int)(inValues[3]));
            string UserToken = ((string)(inValues[4]));
            return ((Velnevia_WebServiceSoap)(this)).BeginEnvieFatura(IdApp, idFatura, listaEmails, statusEnvio, UserToken, callback, asyncState);
        }

        private object[] OnEndEnvieFatura(System.IAsyncResult result) {
            RetornoEnvieFatura retVal = ((Velnevia_WebServiceSoap)(this)).EndEnvieFatura(result);
            return new object[] {
                    retVal};
        }

        private void OnEnvieFaturaCompleted(object state) {
            if ((this.EnvieFaturaCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EnvieFaturaCompleted(this, new EnvieFaturaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void EnvieFaturaAsync(string IdApp, System.Guid idFatura, string[] listaEmails, int statusEnvio, string UserToken) {
            this.EnvieFaturaAsync(IdApp, idFatura, listaEmails, statusEnvio, UserToken, null);
        }

        public void EnvieFaturaAsync(string IdApp, System.Guid idFatura, string[] listaEmails, int statusEnvio, string UserToken, object userState) {
            if ((this.onBeginEnvieFaturaDelegate == null)) {
                this.onBeginEnvieFaturaDelegate = new BeginOperationDelegate(this.OnBeginEnvieFatura);
            }
            if ((this.onEndEnvieFaturaDelegate == null)) {
                this.onEndEnvieFaturaDelegate = new EndOperationDelegate(this.OnEndEnvieFatura);
            }
            if ((this.onEnvieFaturaCompletedDelegate == null)) {
                this.onEnvieFaturaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnvieFaturaCompleted);
            }
            base.InvokeAsync(this.onBeginEnvieFaturaDelegate, new object[] {
                    IdApp,
                    idFatura,
                    listaEmails,
                    statusEnvio,
                    UserToken}, this.onEndEnvieFaturaDelegate, this.onEnvieFaturaCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaFormasPagamento(string IDApp, long CodigoUser, string UserToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaFormasPagamento(IDApp, CodigoUser, UserToken, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FormaPagamentoApp[] Velnevia_WebServiceSoap.EndObtenhaFormasPagamento(System.IAsyncResult result) {
            return base.Channel.EndObtenhaFormasPagamento(result);
        }

        private System.IAsyncResult OnBeginObtenhaFormasPagamento(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            string UserToken = ((string)(inValues[2]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaFormasPagamento(IDApp, CodigoUser, UserToken, callback, asyncState);
        }

        private object[] OnEndObtenhaFormasPagamento(System.IAsyncResult result) {
            FormaPagamentoApp[] retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaFormasPagamento(result);
            return new object[] {
                    retVal};
        }

        private void OnObtenhaFormasPagamentoCompleted(object state) {
            if ((this.ObtenhaFormasPagamentoCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ObtenhaFormasPagamentoCompleted(this, new ObtenhaFormasPagamentoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ObtenhaFormasPagamentoAsync(string IDApp, long CodigoUser, string UserToken) {
            this.ObtenhaFormasPagamentoAsync(IDApp, CodigoUser, UserToken, null);
        }

        public void ObtenhaFormasPagamentoAsync(string IDApp, long CodigoUser, string UserToken, object userState) {
            if ((this.onBeginObtenhaFormasPagamentoDelegate == null)) {
                this.onBeginObtenhaFormasPagamentoDelegate = new BeginOperationDelegate(this.OnBeginObtenhaFormasPagamento);
            }
            if ((this.onEndObtenhaFormasPagamentoDelegate == null)) {
                this.onEndObtenhaFormasPagamentoDelegate = new EndOperationDelegate(this.OnEndObtenhaFormasPagamento);
            }
            if ((this.onObtenhaFormasPagamentoCompletedDelegate == null)) {
                this.onObtenhaFormasPagamentoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaFormasPagamentoCompleted);
            }
            base.InvokeAsync(this.onBeginObtenhaFormasPagamentoDelegate, new object[] {
                    IDApp,
                    CodigoUser,
                    UserToken}, this.onEndObtenhaFormasPagamentoDelegate, this.onObtenhaFormasPagamentoCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginEfetueLoginApp(string IdApp, string Login, string Senha, string IDAparelho, string ModeloAparelho, string VersaoAndroid, string DataLogin, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEfetueLoginApp(IdApp, Login, Senha, IDAparelho, ModeloAparelho, VersaoAndroid, DataLogin, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsuarioApp Velnevia_WebServiceSoap.EndEfetueLoginApp(System.IAsyncResult result) {
            return base.Channel.EndEfetueLoginApp(result);
        }

        private System.IAsyncResult OnBeginEfetueLoginApp(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            string Login = ((string)(inValues[1]));
            string Senha = ((string)(inValues[2]));
            string IDAparelho = ((string)(inValues[3]));
            string ModeloAparelho = ((string)(inValues[4]));
            string VersaoAndroid = ((string)(inValues[5]));
            string DataLogin = ((string)(inValues[6]));
            return ((Velnevia_WebServiceSoap)(this)).BeginEfetueLoginApp(IdApp, Login, Senha, IDAparelho, ModeloAparelho, VersaoAndroid, DataLogin, callback, asyncState);
        }

        private object[] OnEndEfetueLoginApp(System.IAsyncResult result) {
            UsuarioApp retVal = ((Velnevia_WebServiceSoap)(this)).EndEfetueLoginApp(result);
            return new object[] {
                    retVal};
        }

        private void OnEfetueLoginAppCompleted(object state) {
            if ((this.EfetueLoginAppCompleted != null)) {
                System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EfetueLoginAppCompleted(this, new EfetueLoginAppCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void EfetueLoginAppAsync(string IdApp, string Login, string Senha, string IDAparelho, string ModeloAparelho, string VersaoAndroid, string DataLogin) {
            this.EfetueLoginAppAsync(IdApp, Login, Senha, IDAparelho, ModeloAparelho, VersaoAndroid, DataLogin, null);
        }

        public void EfetueLoginAppAsync(string IdApp, string Login, string Senha, string IDAparelho, string ModeloAparelho, string VersaoAndroid, string DataLogin, object userState) {
            if ((this.onBeginEfetueLoginAppDelegate == null)) {
                this.onBeginEfetueLoginAppDelegate = new BeginOperationDelegate(this.OnBeginEfetueLoginApp);
            }
            if ((this.onEndEfetueLoginAppDelegate == null)) {
                this.onEndEfetueLoginAppDelegate = new EndOperationDelegate(this.OnEndEfetueLoginApp);
            }
            if ((this.onEfetueLoginAppCompletedDelegate == null)) {
                this.onEfetueLoginAppCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEfetueLoginAppCompleted);
            }
            base.InvokeAsync(this.onBeginEfetueLoginAppDelegate, new object[] {
                    IdApp,
                    Login,
                    Senha,
                    IDAparelho,
                    ModeloAparelho,
                    VersaoAndroid,
                    DataLogin}, this.onEndEfetueLoginAppDelegate, this.onEfetueLoginAppCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Velnevia_WebServiceSoap.BeginObtenhaConfigUsuario(string IdApp, string user, string tokenAuth, bool logadoEmOutroAparelho, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginObtenhaConfigUsuario(IdApp, user, tokenAuth, logadoEmOutroAparelho, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsuarioApp Velnevia_WebServiceSoap.EndObtenhaConfigUsuario(System.IAsyncResult result) {
            return base.Channel.EndObtenhaConfigUsuario(result);
        }

        private System.IAsyncResult OnBeginObtenhaConfigUsuario(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string IdApp = ((string)(inValues[0]));
            string user = ((string)(inValues[1]));
            string tokenAuth = ((string)(inValues[2]));
            bool logadoEmOutroAparelho = ((bool)(inValues[3]));
            return ((Velnevia_WebServiceSoap)(this)).BeginObtenhaConfigUsuario(IdApp, user, tokenAuth, logadoEmOutroAparelho, callback, asyncState);
        }

        private object[] OnEndObtenhaConfigUsuario(System.IAsyncResult result) {
            UsuarioApp retVal = ((Velnevia_WebServiceSoap)(this)).EndObtenhaConfigUsuario(result);
            return new object[] {
                    retVal};
        }

        public void ObtenhaConfigUsuarioAsync(string IdApp, string user, string tokenAuth, bool logadoEmOutroAparelho) {
            this.ObtenhaConfigUsuarioAsync(IdApp, user, tokenAuth, logadoEmOutroAparelho, null);
        }
    }

    #pragma warning restore 1591
}
