#pragma warning disable 1591

namespace CydaTro.Velnevia_WebService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Velnevia_WebService.Velnevia_WebServiceSoap")]
    public interface Velnevia_WebServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetCategoriasDoEquipamento", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetCategoriasDoEquipamento(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        EquipamentoCategoriaApp[] EndGetCategoriasDoEquipamento(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetListaDeEquipamentos", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetListaDeEquipamentos(string IDApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState);
        
        EquipamentoApp[] EndGetListaDeEquipamentos(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveMovimentacaoDeEquipamento", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveMovimentacaoDeEquipamento(string IDApp, long CodigoUserLogado, long codigoEquipamento, long codigoCliente, long codigoUsuarioMovimentacao, long codigoTarefa, string data, System.AsyncCallback callback, object asyncState);
        
        void EndSalveMovimentacaoDeEquipamento(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EnvieOrcamentoPorEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEnvieOrcamentoPorEmail(string IDApp, long CodigUser, long CodigoOrcamento, string Destinatarios, System.AsyncCallback callback, object asyncState);
        
        void EndEnvieOrcamentoPorEmail(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveEquipamento", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveEquipamento(string IDApp, long CodigoUser, long CodigoEquipamento, string Nome, string IDentificador, string UrlFoto, long CodigoUserAss, long CodigoClienteAss, string Descricao, long CodigoCategoria, string dataInicioGarantia, string dataFimGarantia, System.AsyncCallback callback, object asyncState);
        
        RetornoSalvaEquipamentoApp EndSalveEquipamento(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/Up", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginUp(CydaTro.Velnevia_WebService.UpRequest request, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.UpResponse EndUp(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/RegSns", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginRegSns(string IDApp, string Token, string LoginApp, int so, System.AsyncCallback callback, object asyncState);
        
        string EndRegSns(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetPreSignedUrl", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetPreSignedUrl(string IDApp, int AnexoPara, string Extensao, long CodigoAdmin, System.AsyncCallback callback, object asyncState);
        
        PreSignedUrl EndGetPreSignedUrl(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/Getauth", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetauth(string login, string senha, System.AsyncCallback callback, object asyncState);
        
        string EndGetauth(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetAuthWithReload", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetAuthWithReload(long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto, System.AsyncCallback callback, object asyncState);
        
        string EndGetAuthWithReload(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EntidadeExiste", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEntidadeExiste(string IDApp, CydaTro.Velnevia_WebService.Entidade Entidade, long Chave, System.AsyncCallback callback, object asyncState);
        
        bool EndEntidadeExiste(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/CadastreUserReload", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginCadastreUserReload(string IDApp, long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto, System.AsyncCallback callback, object asyncState);
        
        void EndCadastreUserReload(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetMotivosPausa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetMotivosPausa(string IDApp, long CodigoSolicitante, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.MotivoPausaTarefaApp[] EndGetMotivosPausa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/PauseContinueTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginPauseContinueTarefa(string IDApp, long CodigoUser, long CodigoPausa, long CodigoTarefa, long CodigoMotivo, string DataInicio, string DataFim, string Justificativa, System.AsyncCallback callback, object asyncState);
        
        long EndPauseContinueTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GereRollBackMovimentacaoCancelamento", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGereRollBackMovimentacaoCancelamento(string IdApp, long CodigoUser, long CodigoEquipamento, long CodigoTarefa, bool ApenasTarefa, System.AsyncCallback callback, object asyncState);
        
        void EndGereRollBackMovimentacaoCancelamento(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetResumoTarefasAppGestor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetResumoTarefasAppGestor(string IdApp, long CodigoUser, string Filtro, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ResumoTarefaAppGestor[] EndGetResumoTarefasAppGestor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetTarefasAppGestor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetTarefasAppGestor(string IdApp, long CodigoUser, string Filtro, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp[] EndGetTarefasAppGestor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetTipoUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetTipoUser(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        int EndGetTipoUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetTarefasAppGestorPaginacao", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetTarefasAppGestorPaginacao(string IDApp, long CodigoUser, string Filtro, bool OutrasAgendas, string UserToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp[] EndGetTarefasAppGestorPaginacao(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetResumoGpsGestor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetResumoGpsGestor(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ResumoGpsAppGestor[] EndGetResumoGpsGestor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetChecklistsLote", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetChecklistsLote(string IdApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.CheckListApp[] EndGetChecklistsLote(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetChecklist", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetChecklist(string IdApp, long CodigoUser, long CodigoChk, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.CheckListApp[] EndGetChecklist(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetItensPerguntaQuestionario", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetItensPerguntaQuestionario(string IdApp, long CodigoUser, long CodigoPergunta, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ItemRespostaApp[] EndGetItensPerguntaQuestionario(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetChecklistByTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetChecklistByTarefa(string IdApp, long CodigoUser, long CodigoTarefa, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RespostaApp[] EndGetChecklistByTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ExcluaTarefaAppGestor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginExcluaTarefaAppGestor(string IdApp, long CodigoUser, long CodigoTarefa, System.AsyncCallback callback, object asyncState);
        
        void EndExcluaTarefaAppGestor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetEquipesDoUsuario", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetEquipesDoUsuario(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.EquipeApp[] EndGetEquipesDoUsuario(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaServicoOrcamentoApp", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaServicoOrcamentoApp(string IDApp, long CodigoUser, string UserToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ServicoOrcamentoApp[] EndObtenhaServicoOrcamentoApp(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaNovoTokenAutenticacao", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaNovoTokenAutenticacao(string IDApp, string login, string senha, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TokenApp EndObtenhaAdesaoId(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaAdesaoId", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaAdesaoId(string IDApp, long codigoAdmin, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TokenApp EndObtenhaNovoTokenAutenticacao(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaVersao", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaVersao(System.AsyncCallback callback, object asyncState);
        
        string EndObtenhaVersao(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveTarefaGestor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveTarefaGestor(string IDApp, long CodigoUserPara, string Data, int Prioridade, long CodigoColaborador, long CodigoCliente, string Equipamentos, long CodigoTipoTarefa, string TempoDuracao, long Questionario, string Descricao, string UtcCriacao, CydaTro.Velnevia_WebService.TarefaProdutosApp[] listaProdutos, CydaTro.Velnevia_WebService.TarefaServicosApp[] listaServicos, CydaTro.Velnevia_WebService.TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, System.AsyncCallback callback, object asyncState);
        
        string[] EndSalveTarefaGestor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EditeTarefaAppGestor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEditeTarefaAppGestor(string IdApp, long CodigoUserLogado, long CodigoNovoUser, long CodigoTarefa, string Data, int Prioridade, long NovoTipoTarefa, long NovoQuestionario, string NovaDescricao, CydaTro.Velnevia_WebService.TarefaProdutosApp[] listaProdutos, CydaTro.Velnevia_WebService.TarefaServicosApp[] listaServicos, CydaTro.Velnevia_WebService.TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, bool possuiCustos, System.Guid categoriaFinanceira, System.AsyncCallback callback, object asyncState);
        
        string[] EndEditeTarefaAppGestor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveEditeFatura", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveEditeFatura(string IDApp, CydaTro.Velnevia_WebService.FaturaApp fatura, string UserToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetornoSalvaFatura EndSalveEditeFatura(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EditeRecebimentoFatura", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEditeRecebimentoFatura(string IdApp, CydaTro.Velnevia_WebService.FaturaRecebimentosApp recebimento, string UserToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetornoSalvaFatura EndEditeRecebimentoFatura(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EnvieFatura", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEnvieFatura(string IdApp, System.Guid idFatura, string[] listaEmails, int statusEnvio, string UserToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetornoEnvieFatura EndEnvieFatura(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaFormasPagamento", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaFormasPagamento(string IDApp, long CodigoUser, string UserToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.FormaPagamentoApp[] EndObtenhaFormasPagamento(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EfetueLoginApp", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEfetueLoginApp(string IdApp, string Login, string Senha, string IDAparelho, string ModeloAparelho, string VersaoAndroid, string DataLogin, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.UsuarioApp EndEfetueLoginApp(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaConfigUsuario", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaConfigUsuario(string IdApp, string user, string tokenAuth, bool logadoEmOutroAparelho, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.UsuarioApp EndObtenhaConfigUsuario(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaListaDeContatos", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaListaDeContatos(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.UsuarioApp[] EndObtenhaListaDeContatos(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaGruposDoUsuario", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaGruposDoUsuario(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.GrupoApp[] EndObtenhaGruposDoUsuario(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTarefasDoDia2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTarefasDoDia2(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp[] EndObtenhaTarefasDoDia2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTarefasPorFiltroCodigo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTarefasPorFiltroCodigo(string IDApp, long CodigoTarefa, long CodigoUsuarioPara, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp[] EndObtenhaTarefasPorFiltroCodigo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaHistoricoDeTarefasCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaHistoricoDeTarefasCliente(string IDApp, long CodigoCliente, long CodigoUsuario, long UltimoIDApp, string DataApp, long CodigoEquipamento, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp[] EndObtenhaHistoricoDeTarefasCliente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaHistoricoDeTarefaClienteByCodigoTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaHistoricoDeTarefaClienteByCodigoTarefa(string IDApp, long CodigoCliente, long CodigoUsuario, long CodigoTarefa, long CodigoEquipamento, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp EndObtenhaHistoricoDeTarefaClienteByCodigoTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ReloadHistoricoTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginReloadHistoricoTarefa(string IDApp, long CodigoTarefa, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp EndReloadHistoricoTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaQtdeTarefasHistoricoToDownload", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaQtdeTarefasHistoricoToDownload(string IDApp, long CodigoCliente, long CodigoUser, long UltimoIDApp, string DataApp, long CodigoEquipamento, System.AsyncCallback callback, object asyncState);
        
        long EndObtenhaQtdeTarefasHistoricoToDownload(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTarefasByAlteracaoLote", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTarefasByAlteracaoLote(string IDApp, long CodigoUser, long CodigoAlteracao, long UltimoIDApp, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp[] EndObtenhaTarefasByAlteracaoLote(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTarefasDoMes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTarefasDoMes(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp[] EndObtenhaTarefasDoMes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaQtdeTarefasParaDownload", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaQtdeTarefasParaDownload(string IDApp, long CodigoUsuario, long UltimoIDTarefa, System.AsyncCallback callback, object asyncState);
        
        long EndObtenhaQtdeTarefasParaDownload(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTarefasByLote", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTarefasByLote(string IDApp, long CodigoUsuario, long UltimoIdTarefa, string UserToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp[] EndObtenhaTarefasByLote(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTarefasDoPassado", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTarefasDoPassado(string IDApp, long CodigoUsuario, string DataInicio, string DataFim, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TarefaApp[] EndObtenhaTarefasDoPassado(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaListaDeClientes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaListaDeClientes(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ClienteApp[] EndObtenhaListaDeClientes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaListaDeContatosClientesAppLote", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaListaDeContatosClientesAppLote(string IDApp, long CodigoUser, long UltimoIDCliente, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ContatoClienteApp[] EndObtenhaListaDeContatosClientesAppLote(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaListaDeClientesAppLote", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaListaDeClientesAppLote(string IDApp, long CodigoUser, long UltimoIDCliente, string UserToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ClienteApp[] EndObtenhaListaDeClientesAppLote(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTodosCheckLists", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTodosCheckLists(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.CheckListApp1 EndObtenhaTodosCheckLists(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaCargaHoraria", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaCargaHoraria(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.CargaHorariaApp EndObtenhaCargaHoraria(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveTarefaAbertaNoLocal", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveTarefaAbertaNoLocal(string IDApp, long CodigoUsuario, long CodigoCliente, long CodigoChecklist, string NomeCliente, string Contato, string Endereco, string Orientacao, string Relato, int Prioridade, double Latitude, double Longitude, string DataTarefa, string DataCheckin, string DataCheckout, string DataVisualizacao, bool ehRetorno, int TipoDeVisita, int OperacaoGpsCheckin, bool CheckinManual, int OperacaoGpsCheckout, bool CheckoutManual, int DistanciaCheckOut, long CodigoGrupoCliente, long CodigoSegmento, string UtcDataCriacao, string Complemento, bool ehRecoveryDiaD, string CpfCNpjCliente, string Email, string GrupoCliente, int DistanciaLocalCheckIn, System.Guid CategoriaFinanceira, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetCadTarefa EndSalveTarefaAbertaNoLocal(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveAssinaturaTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveAssinaturaTarefa(string IDApp, long CodigoTarefa, string Relato, string UrlAnexo, string NomeAssinatura, string DocumentoAssinatura, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetCadAnexoTarefa EndSalveAssinaturaTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveNovoContatoClienteViaApp", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveNovoContatoClienteViaApp(string IDApp, long CodigoUsuario, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo, System.AsyncCallback callback, object asyncState);
        
        long EndSalveNovoContatoClienteViaApp(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AvalieAnexosNaoSincronizadosResiliencia", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginAvalieAnexosNaoSincronizadosResiliencia(string IDApp, int[] codigosTarefas, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetornosDeConsultaDeResilienciaDeAnexo EndAvalieAnexosNaoSincronizadosResiliencia(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveAnexoTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveAnexoTarefa(string IDApp, long CodigoTarefa, string Url, string Legenda, int Rotacao, string DataAnexo, int TipoAnexo, long CodigoDono, string Extensao, string NomeArquivo, string hash, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetCadAnexoTarefa EndSalveAnexoTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ExcluaAnexo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginExcluaAnexo(string IDApp, long CodigoAnexo, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetCadAnexoTarefa EndExcluaAnexo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/RespondaPerguntaComFoto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginRespondaPerguntaComFoto(string IDApp, long codigoTarefa, long codigoCheckList, long codigoPergunta, string itemId, CydaTro.Velnevia_WebService.RespostaApp[] respostas, bool alteracao, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetRespChecklist EndRespondaPerguntaComFoto(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTiposDeDespesa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTiposDeDespesa(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TipoDespesaApp[] EndObtenhaTiposDeDespesa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveDespesa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveDespesa(string IDApp, long CodigoDespesa, long CodigoUsuario, long TipoDespesa, string Data, double Valor, string Descricao, string Url, int Rotacao, string DescricaoTipo, string DataCriacao, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetCadDespesa EndSalveDespesa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ExclusaDespesa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginExclusaDespesa(string IDApp, long CodigoDespesa, System.AsyncCallback callback, object asyncState);
        
        void EndExclusaDespesa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ExcluaProduto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginExcluaProduto(string IDApp, long CodigoProduto, long CodigoUsuario, System.AsyncCallback callback, object asyncState);
        
        void EndExcluaProduto(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ExcluaServico", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginExcluaServico(string IDApp, System.Guid IdServico, long CodigoUsuario, string UserToken, System.AsyncCallback callback, object asyncState);
        
        void EndExcluaServico(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaDespesas", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaDespesas(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.DespesaApp[] EndObtenhaDespesas(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveStatusTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveStatusTarefa(string IDApp, long CodigoTarefa, int CodigoStatus, string DataStatus, bool TemPosicao, double Latitude, double Longitude, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, int OperacaoGps, bool Manual, int Distancia, string DataTarefaApp, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetCadStatusTarefa EndSalveStatusTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveAusencia", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveAusencia(string IDApp, CydaTro.Velnevia_WebService.AusenciaTarefaApp ausencia, long codigoUsuario, string token, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetornoSalvaAusencia EndSalveAusencia(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveEditeServico", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveEditeServico(string IDApp, CydaTro.Velnevia_WebService.ServicoOrcamentoApp servicoApp, long codigoUsuario, string token, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetornoSalvaServico EndSalveEditeServico(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveEditeProduto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveEditeProduto(string IDApp, CydaTro.Velnevia_WebService.ProdutoApp produto, long codigoUsuario, string token, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetornoSalvaProduto EndSalveEditeProduto(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AtualizeTarefaVisualizada", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginAtualizeTarefaVisualizada(string IDApp, long CodigoTarefa, string DataVisualizacao, System.AsyncCallback callback, object asyncState);
        
        void EndAtualizeTarefaVisualizada(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AtualizeTarefaEntregueNoApp", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginAtualizeTarefaEntregueNoApp(string IDApp, long CodigoTarefa, string DataRecebidaNoApp, System.AsyncCallback callback, object asyncState);
        
        void EndAtualizeTarefaEntregueNoApp(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveOcorrenciaDeExcessao", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveOcorrenciaDeExcessao(string IDApp, int CodigoUser, string Data, string Excessao, System.AsyncCallback callback, object asyncState);
        
        void EndSalveOcorrenciaDeExcessao(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaAnexoTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaAnexoTarefa(string IDApp, long CodigoAnexo, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetAnexoTarefa EndObtenhaAnexoTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EditeCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEditeCliente(string IDApp, long CodigoUserEdicao, long CodigoCliente, string Nome, string Endereco, string Contato, string Email, double Latitude, double Longitude, string Complemento, long Segmento, string GrupoCliente, string CPFouCnpj, System.AsyncCallback callback, object asyncState);
        
        long EndEditeCliente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EditeContatoCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEditeContatoCliente(string IDApp, long CodigoUserEdicao, long CodigoContatoCliente, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo, System.AsyncCallback callback, object asyncState);
        
        long EndEditeContatoCliente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveAnotacaoCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveAnotacaoCliente(string IDApp, long CodigoUsuario, long CodigoCliente, string Anotacao, string DataAnotacao, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetCadAnotCliente EndSalveAnotacaoCliente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EditeAnotacaoCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEditeAnotacaoCliente(string IDApp, long CodigoAnotacao, long CodigoUsuario, string Anotacao, System.AsyncCallback callback, object asyncState);
        
        long EndEditeAnotacaoCliente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ExcluaAnotacao", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginExcluaAnotacao(string IDApp, long CodigoAnotacao, long CodigoUsuario, System.AsyncCallback callback, object asyncState);
        
        long EndExcluaAnotacao(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaAnotacoesCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaAnotacoesCliente(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.AnotacaoClienteApp[] EndObtenhaAnotacoesCliente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/CarteiraDeClientesAtiva", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginCarteiraDeClientesAtiva(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        bool EndCarteiraDeClientesAtiva(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SincronizeMensagensPrivadas", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSincronizeMensagensPrivadas(string IDApp, long CodigoDe, long CodigoPara, long CodigoAbsMaiorQue, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.MsgPvtApp[] EndSincronizeMensagensPrivadas(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SincronizeMensagensGrupo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSincronizeMensagensGrupo(string IDApp, long CodigoUserSolicitacao, long CodigoGrupo, long CodigoAbsMaiorQue, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.MsgGrpApp[] EndSincronizeMensagensGrupo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTiposDeTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTiposDeTarefa(string IDApp, long CodigoUsuario, bool novoFluxo, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TipoTarefaApp[] EndObtenhaTiposDeTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTiposDeAusencia", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTiposDeAusencia(string IDApp, long CodigoUsuario, string token, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.MotivoAusenciaApp[] EndObtenhaTiposDeAusencia(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaCategoriasFinanceiras", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaCategoriasFinanceiras(string IDApp, long CodigoUsuario, string token, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.CategoriaFinanceiraApp[] EndObtenhaCategoriasFinanceiras(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AtualizeLegendaAnexo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginAtualizeLegendaAnexo(string IDApp, long CodigoAnexo, string Legenda, System.AsyncCallback callback, object asyncState);
        
        void EndAtualizeLegendaAnexo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ExcluaRespostaByIdDoItem", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginExcluaRespostaByIdDoItem(string IDApp, CydaTro.Velnevia_WebService.RespostaApp resposta, System.AsyncCallback callback, object asyncState);
        
        void EndExcluaRespostaByIdDoItem(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AtualizeKmRodadoTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginAtualizeKmRodadoTarefa(string IDApp, long CodigoTarefa, double KmRodado, System.AsyncCallback callback, object asyncState);
        
        void EndAtualizeKmRodadoTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveStatusGps", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveStatusGps(string IDApp, long CodigoUsuario, int Status, string Data, System.AsyncCallback callback, object asyncState);
        
        void EndSalveStatusGps(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EnvieEmailRelatorioTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEnvieEmailRelatorioTarefa(string IDApp, long CodigoUser, long CodigoTarefa, string Destinatarios, System.AsyncCallback callback, object asyncState);
        
        int EndEnvieEmailRelatorioTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AtualizePontoBase", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginAtualizePontoBase(string IDApp, long CodigoUser, double Latitude, double Longitude, System.AsyncCallback callback, object asyncState);
        
        void EndAtualizePontoBase(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaListaDeGruposDeCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaListaDeGruposDeCliente(string IDApp, long CodigoUsersolicitante, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.GrupoDeClientesApp[] EndObtenhaListaDeGruposDeCliente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ProcesseAlteracao", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginProcesseAlteracao(string IDApp, long CodigoAlteracao, long CodigoUsuario, string DataProcessamento, System.AsyncCallback callback, object asyncState);
        
        void EndProcesseAlteracao(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ProcesseListaAlteracoes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginProcesseListaAlteracoes(string IDApp, long[] Alteracoes, long CodigoUsuario, string DataProcessamento, System.AsyncCallback callback, object asyncState);
        
        void EndProcesseListaAlteracoes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EditeAnexoDespesa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEditeAnexoDespesa(string IDApp, long CodigoDespesa, int Rotacao, string Url, System.AsyncCallback callback, object asyncState);
        
        void EndEditeAnexoDespesa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaHistoricoEnvioRelatorioTarefaEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaHistoricoEnvioRelatorioTarefaEmail(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RegistroEmailApp[] EndObtenhaHistoricoEnvioRelatorioTarefaEmail(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaCliente(string IDApp, long CodigoSolicitante, long CodigoCliente, string userToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ClienteApp EndObtenhaCliente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/EditeTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginEditeTarefa(string IDApp, long CodigoUser, long CodigoTarefa, double Latitude, double Longitude, System.AsyncCallback callback, object asyncState);
        
        void EndEditeTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveAnexoCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveAnexoCliente(string IDApp, long CodigoUser, long CodigoCliente, string Descricao, string Nome, string Url, string Data, System.AsyncCallback callback, object asyncState);
        
        long EndSalveAnexoCliente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DeleteAnexoCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginDeleteAnexoCliente(string IDApp, long CodigoCliente, long CodigoAnexo, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        void EndDeleteAnexoCliente(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTags", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTags(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TagApp[] EndObtenhaTags(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DeleteTagTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginDeleteTagTarefa(string IDApp, long CodigoTarefa, long CodigoTag, System.AsyncCallback callback, object asyncState);
        
        void EndDeleteTagTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AddTagTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginAddTagTarefa(string IDApp, long CodigoUser, long CodigoTarefa, long CodigoTag, string Data, System.AsyncCallback callback, object asyncState);
        
        void EndAddTagTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaTodoSegmentosAdmin", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaTodoSegmentosAdmin(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.SegmentoApp[] EndObtenhaTodoSegmentosAdmin(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/CrieSessaoAwsSNS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginCrieSessaoAwsSNS(string IDApp, string IDSessao, string Token, long CodigoUser, int TipoApp, string NomeAparelho, string DataUltimaConexao, string NomeVersaoApp, int soDevice, System.AsyncCallback callback, object asyncState);
        
        void EndCrieSessaoAwsSNS(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/LimpeSessaoByTokenAwsSns", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginLimpeSessaoByTokenAwsSns(string IDApp, long CodigoUsuario, string Token, System.AsyncCallback callback, object asyncState);
        
        void EndLimpeSessaoByTokenAwsSns(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/TesteConexao", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginTesteConexao(System.AsyncCallback callback, object asyncState);
        
        bool EndTesteConexao(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/RespondaPergunta", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginRespondaPergunta(string IDApp, long CodigoChecklist, long CodigoPergunta, long CodigoTarefa, string DataResposta, string Resposta, string Observacao, string ItemID, long CodigoEquipamento, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetRespChecklist EndRespondaPergunta(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalvePosicao", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalvePosicao(string IDApp, long CodigoUsuario, double Latitude, double Longitude, string DataPosicao, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, double Altitude, double Velocidade, System.AsyncCallback callback, object asyncState);
        
        bool EndSalvePosicao(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AlteracaoToJson", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginAlteracaoToJson(string IDApp, long CodigoAlteracao, System.AsyncCallback callback, object asyncState);
        
        string EndAlteracaoToJson(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveAuditoriaApp", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveAuditoriaApp(string IDApp, long CodigoUsuario, string Data, int StatusGps, int StatusInternet, int TipoRedeInternet, string NomeRedeInternet, string NomeAparelho, string VersaSo, int TipoSo, int NumeroCompilacao, int TempoRespostaSrv, string Observacao, string Operadora, int NivelBateria, int TipoCarregadorApp, string NumeroTelefone, bool EconomiaDeBateria, bool DadosMoveisBackground, bool LogadoApp, bool OtimizacaoBateria, long CodigoAdmin, bool GpsPermitido, long ConsumoMemoria, System.AsyncCallback callback, object asyncState);
        
        void EndSalveAuditoriaApp(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DesconecteApp", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginDesconecteApp(string IDApp, string Login, System.AsyncCallback callback, object asyncState);
        
        void EndDesconecteApp(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaDadosOnPremise", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaDadosOnPremise(string IDApp, string Login, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.OnPremiseApp EndObtenhaDadosOnPremise(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaQtdeClientesDownload", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaQtdeClientesDownload(string IDApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState);
        
        long EndObtenhaQtdeClientesDownload(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ReagendeTarefa", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginReagendeTarefa(string IDApp, long CodigoUser, long CodigoTarefa, string DataReagendamento, string NovaOrientacao, System.AsyncCallback callback, object asyncState);
        
        void EndReagendeTarefa(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveNovoClienteViaApp", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveNovoClienteViaApp(string IDApp, long CodigoUser, string Nome, string Contato, string Email, string Endereco, double Latitude, double Longitude, long Segmento, long Grupo, string Complemento, string CpfCNPJ, string GrupoCliente, System.AsyncCallback callback, object asyncState);
        
        long EndSalveNovoClienteViaApp(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AtualizeFotoPerfilUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginAtualizeFotoPerfilUser(string IDApp, long CodigoUser, string Url, System.AsyncCallback callback, object asyncState);
        
        void EndAtualizeFotoPerfilUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetListaDeProdutos", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetListaDeProdutos(string IDApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ProdutoApp[] EndGetListaDeProdutos(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetCategoriasDeProduto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetCategoriasDeProduto(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ProdutoCategoriaApp[] EndGetCategoriasDeProduto(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetTemplatesDeProduto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetTemplatesDeProduto(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.TemplateProdutoApp[] EndGetTemplatesDeProduto(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaQuantidadeEmEstoque", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaQuantidadeEmEstoque(string IDApp, long CodigoUser, long CodigoProduto, System.AsyncCallback callback, object asyncState);
        
        decimal EndObtenhaQuantidadeEmEstoque(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetCustosAdicionaisProduto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetCustosAdicionaisProduto(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.ProdutoCustoAdicionalApp[] EndGetCustosAdicionaisProduto(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SalveEditeOrcamento", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSalveEditeOrcamento(string IDApp, CydaTro.Velnevia_WebService.OrcamentoApp O, string UserToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.RetornoSalvaOrcamento EndSalveEditeOrcamento(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ExcluaOrcamento", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginExcluaOrcamento(string IDApp, long CodigoUser, long CodigoOrcamento, System.Guid IdOrcamento, string UserToken, System.AsyncCallback callback, object asyncState);
        
        void EndExcluaOrcamento(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ObtenhaEtapasDeOrcamento", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginObtenhaEtapasDeOrcamento(string IDApp, long CodigoUser, string UserToken, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.EtapaDeFluxoOrcamentoApp[] EndObtenhaEtapasDeOrcamento(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetOrcamentos", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetOrcamentos(string IDApp, long CodigoUser, string Token, int VersaoApp, System.AsyncCallback callback, object asyncState);
        
        CydaTro.Velnevia_WebService.OrcamentoApp[] EndGetOrcamentos(System.IAsyncResult result);
    }
}
#pragma warning restore 1591
