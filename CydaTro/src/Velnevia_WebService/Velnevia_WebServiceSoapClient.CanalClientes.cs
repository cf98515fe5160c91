#pragma warning disable 1591

namespace CydaTro.Velnevia_WebService {
    
    
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
        
       
        private partial class Velnevia_WebServiceSoapClientChannel : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.ChannelBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap {
            
            
            /// <summary>
            /// Starts SalveAusencia. ChannelBase maps the array onto the contract operation by
            /// position, not by name, so the slots must follow the operation's parameter order;
            /// swapping IDApp and token, both strings, would compile and send each value in the
            /// other's place.
            /// </summary>
            public System.IAsyncResult BeginSalveAusencia(string IDApp, AusenciaTarefaApp ausencia, long codigoUsuario, string token, System.AsyncCallback callback, object asyncState) {
                // The length, 4, equals the operation's input parameter count; callback and
                // asyncState are not operation arguments and go to BeginInvoke separately.
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = ausencia;
                // codigoUsuario is a long, so storing it in the object array boxes it.
                _args[2] = codigoUsuario;
                _args[3] = token;
                // The literal selects the contract operation and must match its name exactly; the
                // IAsyncResult returned here is the only handle EndSalveAusencia accepts for this
                // call.
                System.IAsyncResult _result = base.BeginInvoke("SalveAusencia", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SalveAusencia. Following the Begin/End pattern, it blocks until the reply
            /// arrives if it has not yet, and any communication error or fault from the call
            /// surfaces here rather than in Begin.
            /// </summary>
            public RetornoSalvaAusencia EndSalveAusencia(System.IAsyncResult result) {
                // This array receives out and ref values; the operation has none, so its length is
                // 0.
                object[] _args = new object[0];
                // A reference cast, so a null reply comes back as null and the caller has to check
                // it; an object of any other type throws InvalidCastException.
                RetornoSalvaAusencia _result = ((RetornoSalvaAusencia)(base.EndInvoke("SalveAusencia", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts SalveEditeServico; servicoApp, a ServicoOrcamentoApp, sits at index 1 between
            /// the string IDApp and the boxed long codigoUsuario, in the same layout as
            /// SalveAusencia.
            /// </summary>
            public System.IAsyncResult BeginSalveEditeServico(string IDApp, ServicoOrcamentoApp servicoApp, long codigoUsuario, string token, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = servicoApp;
                _args[2] = codigoUsuario;
                _args[3] = token;
                System.IAsyncResult _result = base.BeginInvoke("SalveEditeServico", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Finishes SalveEditeServico with the IAsyncResult from BeginSalveEditeServico and
            /// yields the reply as RetornoSalvaServico, or null if the reply object is null.
            /// </summary>
            public RetornoSalvaServico EndSalveEditeServico(System.IAsyncResult result) {
                object[] _args = new object[0];
                RetornoSalvaServico _result = ((RetornoSalvaServico)(base.EndInvoke("SalveEditeServico", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts SalveEditeProduto; the ProdutoApp object goes into slot 1 as a reference,
            /// followed by codigoUsuario and token in slots 2 and 3.
            /// </summary>
            public System.IAsyncResult BeginSalveEditeProduto(string IDApp, ProdutoApp produto, long codigoUsuario, string token, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = produto;
                _args[2] = codigoUsuario;
                _args[3] = token;
                System.IAsyncResult _result = base.BeginInvoke("SalveEditeProduto", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends SalveEditeProduto; the reply is cast to RetornoSalvaProduto, so a null reply
            /// passes through unchanged.
            /// </summary>
            public RetornoSalvaProduto EndSalveEditeProduto(System.IAsyncResult result) {
                object[] _args = new object[0];
                RetornoSalvaProduto _result = ((RetornoSalvaProduto)(base.EndInvoke("SalveEditeProduto", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts SalveAnotacaoCliente with five values. CodigoUsuario and CodigoCliente are
            /// adjacent longs at indexes 1 and 2, so a call with them swapped still compiles;
            /// DataAnotacao travels as a plain string and nothing here checks its format.
            /// </summary>
            public System.IAsyncResult BeginSalveAnotacaoCliente(string IDApp, long CodigoUsuario, long CodigoCliente, string Anotacao, string DataAnotacao, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[5];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = CodigoCliente;
                _args[3] = Anotacao;
                _args[4] = DataAnotacao;
                System.IAsyncResult _result = base.BeginInvoke("SalveAnotacaoCliente", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends SalveAnotacaoCliente and casts the reply to RetCadAnotCliente.
            /// </summary>
            public RetCadAnotCliente EndSalveAnotacaoCliente(System.IAsyncResult result) {
                object[] _args = new object[0];
                RetCadAnotCliente _result = ((RetCadAnotCliente)(base.EndInvoke("SalveAnotacaoCliente", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts EditeAnotacaoCliente. Unlike SalveAnotacaoCliente, the note's code comes
            /// first at index 1 and the user's code second at index 2, so argument lists cannot be
            /// copied between the two calls.
            /// </summary>
            public System.IAsyncResult BeginEditeAnotacaoCliente(string IDApp, long CodigoAnotacao, long CodigoUsuario, string Anotacao, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoAnotacao;
                _args[2] = CodigoUsuario;
                _args[3] = Anotacao;
                System.IAsyncResult _result = base.BeginInvoke("EditeAnotacaoCliente", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends EditeAnotacaoCliente. The cast unboxes, so it works only if the reply object is
            /// a boxed long; if the base returned null, unboxing would throw NullReferenceException
            /// rather than yield 0.
            /// </summary>
            public long EndEditeAnotacaoCliente(System.IAsyncResult result) {
                object[] _args = new object[0];
                long _result = ((long)(base.EndInvoke("EditeAnotacaoCliente", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts ExcluaAnotacao with three slots: IDApp, then CodigoAnotacao at 1 and
            /// CodigoUsuario at 2, the same order as EditeAnotacaoCliente.
            /// </summary>
            public System.IAsyncResult BeginExcluaAnotacao(string IDApp, long CodigoAnotacao, long CodigoUsuario, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoAnotacao;
                _args[2] = CodigoUsuario;
                System.IAsyncResult _result = base.BeginInvoke("ExcluaAnotacao", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ExcluaAnotacao and unboxes the reply to a long, with the same null and type
            /// limits as EndEditeAnotacaoCliente.
            /// </summary>
            public long EndExcluaAnotacao(System.IAsyncResult result) {
                object[] _args = new object[0];
                long _result = ((long)(base.EndInvoke("ExcluaAnotacao", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts ObtenhaAnotacoesCliente; only IDApp and one long user code are sent, so the
            /// array has two slots.
            /// </summary>
            public System.IAsyncResult BeginObtenhaAnotacoesCliente(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaAnotacoesCliente", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ObtenhaAnotacoesCliente. The array cast lets a null reply through unchanged, so
            /// callers should test for null as well as for a zero-length array.
            /// </summary>
            public AnotacaoClienteApp[] EndObtenhaAnotacoesCliente(System.IAsyncResult result) {
                object[] _args = new object[0];
                AnotacaoClienteApp[] _result = ((AnotacaoClienteApp[])(base.EndInvoke("ObtenhaAnotacoesCliente", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts CarteiraDeClientesAtiva with the same two-slot layout as
            /// ObtenhaAnotacoesCliente, IDApp then CodigoUser.
            /// </summary>
            public System.IAsyncResult BeginCarteiraDeClientesAtiva(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                System.IAsyncResult _result = base.BeginInvoke("CarteiraDeClientesAtiva", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends CarteiraDeClientesAtiva by unboxing the reply to bool; a null or non-bool reply
            /// would throw instead of meaning false.
            /// </summary>
            public bool EndCarteiraDeClientesAtiva(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("CarteiraDeClientesAtiva", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts SincronizeMensagensPrivadas. CodigoDe, CodigoPara and CodigoAbsMaiorQue are
            /// three longs in slots 1 to 3, so their order rests entirely on the caller; for
            /// example, CodigoDe 5, CodigoPara 9 and CodigoAbsMaiorQue 100 arrive as 5, 9, 100 in
            /// that sequence.
            /// </summary>
            public System.IAsyncResult BeginSincronizeMensagensPrivadas(string IDApp, long CodigoDe, long CodigoPara, long CodigoAbsMaiorQue, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoDe;
                _args[2] = CodigoPara;
                _args[3] = CodigoAbsMaiorQue;
                System.IAsyncResult _result = base.BeginInvoke("SincronizeMensagensPrivadas", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends SincronizeMensagensPrivadas and casts the reply to MsgPvtApp[]; a null reply
            /// stays null.
            /// </summary>
            public MsgPvtApp[] EndSincronizeMensagensPrivadas(System.IAsyncResult result) {
                object[] _args = new object[0];
                MsgPvtApp[] _result = ((MsgPvtApp[])(base.EndInvoke("SincronizeMensagensPrivadas", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts SincronizeMensagensGrupo with the same four-slot shape as the private
            /// variant, here with the requesting user at 1, the group at 2 and CodigoAbsMaiorQue at
            /// 3.
            /// </summary>
            public System.IAsyncResult BeginSincronizeMensagensGrupo(string IDApp, long CodigoUserSolicitacao, long CodigoGrupo, long CodigoAbsMaiorQue, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoUserSolicitacao;
                _args[2] = CodigoGrupo;
                _args[3] = CodigoAbsMaiorQue;
                System.IAsyncResult _result = base.BeginInvoke("SincronizeMensagensGrupo", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends SincronizeMensagensGrupo and returns the reply as MsgGrpApp[].
            /// </summary>
            public MsgGrpApp[] EndSincronizeMensagensGrupo(System.IAsyncResult result) {
                object[] _args = new object[0];
                MsgGrpApp[] _result = ((MsgGrpApp[])(base.EndInvoke("SincronizeMensagensGrupo", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts ObtenhaTiposDeTarefa; the bool novoFluxo is boxed into slot 2 after the user
            /// code.
            /// </summary>
            public System.IAsyncResult BeginObtenhaTiposDeTarefa(string IDApp, long CodigoUsuario, bool novoFluxo, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = novoFluxo;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTiposDeTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ObtenhaTiposDeTarefa; the TipoTarefaApp[] cast passes null through and throws
            /// on any other element type.
            /// </summary>
            public TipoTarefaApp[] EndObtenhaTiposDeTarefa(System.IAsyncResult result) {
                object[] _args = new object[0];
                TipoTarefaApp[] _result = ((TipoTarefaApp[])(base.EndInvoke("ObtenhaTiposDeTarefa", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts ObtenhaTiposDeAusencia with three slots, the string token last at index 2.
            /// </summary>
            public System.IAsyncResult BeginObtenhaTiposDeAusencia(string IDApp, long CodigoUsuario, string token, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = token;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTiposDeAusencia", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ObtenhaTiposDeAusencia and casts the reply to MotivoAusenciaApp[].
            /// </summary>
            public MotivoAusenciaApp[] EndObtenhaTiposDeAusencia(System.IAsyncResult result) {
                object[] _args = new object[0];
                MotivoAusenciaApp[] _result = ((MotivoAusenciaApp[])(base.EndInvoke("ObtenhaTiposDeAusencia", _args, result)));
                return _result;
            }

            /// <summary>
            /// Starts ObtenhaCategoriasFinanceiras; its argument layout, IDApp, CodigoUsuario,
            /// token, is identical to ObtenhaTiposDeAusencia, so only the operation name tells the
            /// two apart.
            /// </summary>
            public System.IAsyncResult BeginObtenhaCategoriasFinanceiras(string IDApp, long CodigoUsuario, string token, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = token;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaCategoriasFinanceiras", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ObtenhaCategoriasFinanceiras and returns CategoriaFinanceiraApp[].
            /// </summary>
            public CategoriaFinanceiraApp[] EndObtenhaCategoriasFinanceiras(System.IAsyncResult result) {
                object[] _args = new object[0];
                CategoriaFinanceiraApp[] _result = ((CategoriaFinanceiraApp[])(base.EndInvoke("ObtenhaCategoriasFinanceiras", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts AtualizeLegendaAnexo with the attachment code at 1 and the new caption string
            /// at 2.
            /// </summary>
            public System.IAsyncResult BeginAtualizeLegendaAnexo(string IDApp, long CodigoAnexo, string Legenda, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoAnexo;
                _args[2] = Legenda;
                System.IAsyncResult _result = base.BeginInvoke("AtualizeLegendaAnexo", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends a void operation: EndInvoke's return value is dropped, but calling it is still
            /// how a failure of the call reaches the caller, so skipping it leaves any error
            /// unobserved.
            /// </summary>
            public void EndAtualizeLegendaAnexo(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("AtualizeLegendaAnexo", _args, result);
            }
            
            /// <summary>
            /// Starts ExcluaRespostaByIdDoItem; the whole RespostaApp object goes into slot 1 as a
            /// single argument.
            /// </summary>
            public System.IAsyncResult BeginExcluaRespostaByIdDoItem(string IDApp, RespostaApp resposta, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = resposta;
                System.IAsyncResult _result = base.BeginInvoke("ExcluaRespostaByIdDoItem", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ExcluaRespostaByIdDoItem; there is no result, only the completion and any error
            /// it carries.
            /// </summary>
            public void EndExcluaRespostaByIdDoItem(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("ExcluaRespostaByIdDoItem", _args, result);
            }
            
            /// <summary>
            /// Starts AtualizeKmRodadoTarefa; KmRodado is a double boxed into slot 2.
            /// </summary>
            public System.IAsyncResult BeginAtualizeKmRodadoTarefa(string IDApp, long CodigoTarefa, double KmRodado, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoTarefa;
                _args[2] = KmRodado;
                System.IAsyncResult _result = base.BeginInvoke("AtualizeKmRodadoTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes AtualizeKmRodadoTarefa and returns nothing.
            /// </summary>
            public void EndAtualizeKmRodadoTarefa(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("AtualizeKmRodadoTarefa", _args, result);
            }
            
            /// <summary>
            /// Starts SalveStatusGps; Status is an int at slot 2 and the timestamp travels as the
            /// string Data at slot 3, unparsed and unchecked here.
            /// </summary>
            public System.IAsyncResult BeginSalveStatusGps(string IDApp, long CodigoUsuario, int Status, string Data, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = Status;
                _args[3] = Data;
                System.IAsyncResult _result = base.BeginInvoke("SalveStatusGps", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SalveStatusGps; the return object is discarded.
            /// </summary>
            public void EndSalveStatusGps(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SalveStatusGps", _args, result);
            }
            
            /// <summary>
            /// Starts EnvieEmailRelatorioTarefa; Destinatarios is one string at slot 3, so however
            /// several recipients are combined into it is left to the caller.
            /// </summary>
            public System.IAsyncResult BeginEnvieEmailRelatorioTarefa(string IDApp, long CodigoUser, long CodigoTarefa, string Destinatarios, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoTarefa;
                _args[3] = Destinatarios;
                System.IAsyncResult _result = base.BeginInvoke("EnvieEmailRelatorioTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends EnvieEmailRelatorioTarefa by unboxing to int; the reply must be a boxed int
            /// exactly, since a boxed long would throw InvalidCastException.
            /// </summary>
            public int EndEnvieEmailRelatorioTarefa(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(base.EndInvoke("EnvieEmailRelatorioTarefa", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts AtualizePontoBase. Latitude and Longitude are both doubles at slots 2 and 3,
            /// so swapping them compiles; a point at latitude -23.5, longitude -46.6 must be passed
            /// in that order.
            /// </summary>
            public System.IAsyncResult BeginAtualizePontoBase(string IDApp, long CodigoUser, double Latitude, double Longitude, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = Latitude;
                _args[3] = Longitude;
                System.IAsyncResult _result = base.BeginInvoke("AtualizePontoBase", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes AtualizePontoBase; no value comes back.
            /// </summary>
            public void EndAtualizePontoBase(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("AtualizePontoBase", _args, result);
            }
            
            /// <summary>
            /// Starts ObtenhaListaDeGruposDeCliente with IDApp and the requesting user's code.
            /// </summary>
            public System.IAsyncResult BeginObtenhaListaDeGruposDeCliente(string IDApp, long CodigoUsersolicitante, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUsersolicitante;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaListaDeGruposDeCliente", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ObtenhaListaDeGruposDeCliente and casts to GrupoDeClientesApp[].
            /// </summary>
            public GrupoDeClientesApp[] EndObtenhaListaDeGruposDeCliente(System.IAsyncResult result) {
                object[] _args = new object[0];
                GrupoDeClientesApp[] _result = ((GrupoDeClientesApp[])(base.EndInvoke("ObtenhaListaDeGruposDeCliente", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts ProcesseAlteracao for one change code, with the user at slot 2 and the
            /// processing date as a string at slot 3.
            /// </summary>
            public System.IAsyncResult BeginProcesseAlteracao(string IDApp, long CodigoAlteracao, long CodigoUsuario, string DataProcessamento, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoAlteracao;
                _args[2] = CodigoUsuario;
                _args[3] = DataProcessamento;
                System.IAsyncResult _result = base.BeginInvoke("ProcesseAlteracao", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes ProcesseAlteracao; only completion and errors are reported.
            /// </summary>
            public void EndProcesseAlteracao(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("ProcesseAlteracao", _args, result);
            }
            
            /// <summary>
            /// Starts ProcesseListaAlteracoes. The long[] is stored as one element at slot 1, not
            /// spread across slots, so the array still has four entries whatever the number of
            /// changes, including zero.
            /// </summary>
            public System.IAsyncResult BeginProcesseListaAlteracoes(string IDApp, long[] Alteracoes, long CodigoUsuario, string DataProcessamento, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = Alteracoes;
                _args[2] = CodigoUsuario;
                _args[3] = DataProcessamento;
                System.IAsyncResult _result = base.BeginInvoke("ProcesseListaAlteracoes", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes ProcesseListaAlteracoes with no result.
            /// </summary>
            public void EndProcesseListaAlteracoes(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("ProcesseListaAlteracoes", _args, result);
            }
            
            /// <summary>
            /// Starts EditeAnexoDespesa; Rotacao is an int at slot 2 and Url a string at slot 3.
            /// </summary>
            public System.IAsyncResult BeginEditeAnexoDespesa(string IDApp, long CodigoDespesa, int Rotacao, string Url, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoDespesa;
                _args[2] = Rotacao;
                _args[3] = Url;
                System.IAsyncResult _result = base.BeginInvoke("EditeAnexoDespesa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes EditeAnexoDespesa; the reply value is ignored.
            /// </summary>
            public void EndEditeAnexoDespesa(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("EditeAnexoDespesa", _args, result);
            }
            
            /// <summary>
            /// Starts ObtenhaHistoricoEnvioRelatorioTarefaEmail with the two-slot layout, IDApp and
            /// CodigoUser.
            /// </summary>
            public System.IAsyncResult BeginObtenhaHistoricoEnvioRelatorioTarefaEmail(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaHistoricoEnvioRelatorioTarefaEmail", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends the history request and casts the reply to RegistroEmailApp[]; null stays null.
            /// </summary>
            public RegistroEmailApp[] EndObtenhaHistoricoEnvioRelatorioTarefaEmail(System.IAsyncResult result) {
                object[] _args = new object[0];
                RegistroEmailApp[] _result = ((RegistroEmailApp[])(base.EndInvoke("ObtenhaHistoricoEnvioRelatorioTarefaEmail", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts ObtenhaCliente; the requester's code at 1 and the client's code at 2 are both
            /// longs, and userToken comes last at 3.
            /// </summary>
            public System.IAsyncResult BeginObtenhaCliente(string IDApp, long CodigoSolicitante, long CodigoCliente, string userToken, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoSolicitante;
                _args[2] = CodigoCliente;
                _args[3] = userToken;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaCliente", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ObtenhaCliente; a null reply becomes a null ClienteApp rather than an
            /// exception.
            /// </summary>
            public ClienteApp EndObtenhaCliente(System.IAsyncResult result) {
                object[] _args = new object[0];
                ClienteApp _result = ((ClienteApp)(base.EndInvoke("ObtenhaCliente", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts EditeTarefa with five slots; Latitude and Longitude follow the task code at 3
            /// and 4.
            /// </summary>
            public System.IAsyncResult BeginEditeTarefa(string IDApp, long CodigoUser, long CodigoTarefa, double Latitude, double Longitude, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[5];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoTarefa;
                _args[3] = Latitude;
                _args[4] = Longitude;
                System.IAsyncResult _result = base.BeginInvoke("EditeTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes EditeTarefa; nothing is returned.
            /// </summary>
            public void EndEditeTarefa(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("EditeTarefa", _args, result);
            }
            
            /// <summary>
            /// Starts SalveAnexoCliente with seven slots. Descricao, Nome, Url and Data are four
            /// consecutive strings at 3 to 6, so any reordering of them compiles and sends the
            /// wrong values; note the user code precedes the client code here.
            /// </summary>
            public System.IAsyncResult BeginSalveAnexoCliente(string IDApp, long CodigoUser, long CodigoCliente, string Descricao, string Nome, string Url, string Data, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[7];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoCliente;
                _args[3] = Descricao;
                _args[4] = Nome;
                _args[5] = Url;
                _args[6] = Data;
                System.IAsyncResult _result = base.BeginInvoke("SalveAnexoCliente", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends SalveAnexoCliente by unboxing the reply to long.
            /// </summary>
            public long EndSalveAnexoCliente(System.IAsyncResult result) {
                object[] _args = new object[0];
                long _result = ((long)(base.EndInvoke("SalveAnexoCliente", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts DeleteAnexoCliente. Its order differs from SalveAnexoCliente: client at 1,
            /// attachment at 2 and user last at 3, all longs.
            /// </summary>
            public System.IAsyncResult BeginDeleteAnexoCliente(string IDApp, long CodigoCliente, long CodigoAnexo, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoCliente;
                _args[2] = CodigoAnexo;
                _args[3] = CodigoUser;
                System.IAsyncResult _result = base.BeginInvoke("DeleteAnexoCliente", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes DeleteAnexoCliente; the return is discarded.
            /// </summary>
            public void EndDeleteAnexoCliente(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteAnexoCliente", _args, result);
            }
            
            /// <summary>
            /// Starts ObtenhaTags with IDApp and CodigoUser.
            /// </summary>
            public System.IAsyncResult BeginObtenhaTags(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTags", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ObtenhaTags and casts to TagApp[].
            /// </summary>
            public TagApp[] EndObtenhaTags(System.IAsyncResult result) {
                object[] _args = new object[0];
                TagApp[] _result = ((TagApp[])(base.EndInvoke("ObtenhaTags", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts DeleteTagTarefa; no user code is sent, only the task code at 1 and the tag
            /// code at 2.
            /// </summary>
            public System.IAsyncResult BeginDeleteTagTarefa(string IDApp, long CodigoTarefa, long CodigoTag, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoTarefa;
                _args[2] = CodigoTag;
                System.IAsyncResult _result = base.BeginInvoke("DeleteTagTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes DeleteTagTarefa with no result.
            /// </summary>
            public void EndDeleteTagTarefa(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteTagTarefa", _args, result);
            }
            
            /// <summary>
            /// Starts AddTagTarefa; unlike DeleteTagTarefa it sends the user code at 1, shifting
            /// task and tag to 2 and 3, with Data as a string at 4.
            /// </summary>
            public System.IAsyncResult BeginAddTagTarefa(string IDApp, long CodigoUser, long CodigoTarefa, long CodigoTag, string Data, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[5];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoTarefa;
                _args[3] = CodigoTag;
                _args[4] = Data;
                System.IAsyncResult _result = base.BeginInvoke("AddTagTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes AddTagTarefa; only completion and errors come back.
            /// </summary>
            public void EndAddTagTarefa(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("AddTagTarefa", _args, result);
            }
            
            /// <summary>
            /// Starts ObtenhaTodoSegmentosAdmin with IDApp and CodigoUser.
            /// </summary>
            public System.IAsyncResult BeginObtenhaTodoSegmentosAdmin(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTodoSegmentosAdmin", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ObtenhaTodoSegmentosAdmin and casts to SegmentoApp[].
            /// </summary>
            public SegmentoApp[] EndObtenhaTodoSegmentosAdmin(System.IAsyncResult result) {
                object[] _args = new object[0];
                SegmentoApp[] _result = ((SegmentoApp[])(base.EndInvoke("ObtenhaTodoSegmentosAdmin", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts CrieSessaoAwsSNS with nine slots; the two ints TipoApp and soDevice land at 4
            /// and 8, and five strings are spread between them, so the order must match the
            /// signature exactly.
            /// </summary>
            public System.IAsyncResult BeginCrieSessaoAwsSNS(string IDApp, string IDSessao, string Token, long CodigoUser, int TipoApp, string NomeAparelho, string DataUltimaConexao, string NomeVersaoApp, int soDevice, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[9];
                _args[0] = IDApp;
                _args[1] = IDSessao;
                _args[2] = Token;
                _args[3] = CodigoUser;
                _args[4] = TipoApp;
                _args[5] = NomeAparelho;
                _args[6] = DataUltimaConexao;
                _args[7] = NomeVersaoApp;
                _args[8] = soDevice;
                System.IAsyncResult _result = base.BeginInvoke("CrieSessaoAwsSNS", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes CrieSessaoAwsSNS; no value is returned.
            /// </summary>
            public void EndCrieSessaoAwsSNS(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CrieSessaoAwsSNS", _args, result);
            }
            
            /// <summary>
            /// Starts LimpeSessaoByTokenAwsSns with the user code at 1 and Token at 2.
            /// </summary>
            public System.IAsyncResult BeginLimpeSessaoByTokenAwsSns(string IDApp, long CodigoUsuario, string Token, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = Token;
                System.IAsyncResult _result = base.BeginInvoke("LimpeSessaoByTokenAwsSns", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes LimpeSessaoByTokenAwsSns with no result.
            /// </summary>
            public void EndLimpeSessaoByTokenAwsSns(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("LimpeSessaoByTokenAwsSns", _args, result);
            }
            
            /// <summary>
            /// Starts TesteConexao, which takes no operation arguments, so an empty array is sent;
            /// callback and asyncState still flow through as for every other call.
            /// </summary>
            public System.IAsyncResult BeginTesteConexao(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("TesteConexao", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends TesteConexao by unboxing the reply to bool; a failed call throws here instead
            /// of returning false.
            /// </summary>
            public bool EndTesteConexao(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("TesteConexao", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts RespondaPergunta with nine slots; three longs lead at 1 to 3, four strings
            /// fill 4 to 7, and CodigoEquipamento, a long, comes last at 8.
            /// </summary>
            public System.IAsyncResult BeginRespondaPergunta(string IDApp, long CodigoChecklist, long CodigoPergunta, long CodigoTarefa, string DataResposta, string Resposta, string Observacao, string ItemID, long CodigoEquipamento, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[9];
                _args[0] = IDApp;
                _args[1] = CodigoChecklist;
                _args[2] = CodigoPergunta;
                _args[3] = CodigoTarefa;
                _args[4] = DataResposta;
                _args[5] = Resposta;
                _args[6] = Observacao;
                _args[7] = ItemID;
                _args[8] = CodigoEquipamento;
                System.IAsyncResult _result = base.BeginInvoke("RespondaPergunta", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends RespondaPergunta and casts the reply to RetRespChecklist.
            /// </summary>
            public RetRespChecklist EndRespondaPergunta(System.IAsyncResult result) {
                object[] _args = new object[0];
                RetRespChecklist _result = ((RetRespChecklist)(base.EndInvoke("RespondaPergunta", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts SalvePosicao with twelve slots: the coordinates at 2 and 3, three ints at 5
            /// to 7, a bool at 8, and the doubles Altitude and Velocidade at 10 and 11.
            /// </summary>
            public System.IAsyncResult BeginSalvePosicao(string IDApp, long CodigoUsuario, double Latitude, double Longitude, string DataPosicao, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, double Altitude, double Velocidade, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[12];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = Latitude;
                _args[3] = Longitude;
                _args[4] = DataPosicao;
                _args[5] = Precisao;
                _args[6] = Bateria;
                _args[7] = Provider;
                _args[8] = ProvedorGpsAtivo;
                _args[9] = Operadora;
                _args[10] = Altitude;
                _args[11] = Velocidade;
                System.IAsyncResult _result = base.BeginInvoke("SalvePosicao", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends SalvePosicao by unboxing the reply to bool.
            /// </summary>
            public bool EndSalvePosicao(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("SalvePosicao", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts AlteracaoToJson with IDApp and one change code.
            /// </summary>
            public System.IAsyncResult BeginAlteracaoToJson(string IDApp, long CodigoAlteracao, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoAlteracao;
                System.IAsyncResult _result = base.BeginInvoke("AlteracaoToJson", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends AlteracaoToJson; the string cast passes null through, so an absent reply reads
            /// as null, not as an empty string.
            /// </summary>
            public string EndAlteracaoToJson(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("AlteracaoToJson", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts SalveAuditoriaApp with twenty-four values. Each parameter owns the index
            /// equal to its position after IDApp at 0; for example, CodigoAdmin is at 21 and
            /// ConsumoMemoria at 23. Adding a parameter without enlarging the array would throw
            /// IndexOutOfRangeException at its assignment.
            /// </summary>
            public System.IAsyncResult BeginSalveAuditoriaApp(string IDApp, long CodigoUsuario, string Data, int StatusGps, int StatusInternet, int TipoRedeInternet, string NomeRedeInternet, string NomeAparelho, string VersaSo, int TipoSo, int NumeroCompilacao, int TempoRespostaSrv, string Observacao, string Operadora, int NivelBateria, int TipoCarregadorApp, string NumeroTelefone, bool EconomiaDeBateria, bool DadosMoveisBackground, bool LogadoApp, bool OtimizacaoBateria, long CodigoAdmin, bool GpsPermitido, long ConsumoMemoria, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[24];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = Data;
                _args[3] = StatusGps;
                _args[4] = StatusInternet;
                _args[5] = TipoRedeInternet;
                _args[6] = NomeRedeInternet;
                _args[7] = NomeAparelho;
                _args[8] = VersaSo;
                _args[9] = TipoSo;
                _args[10] = NumeroCompilacao;
                _args[11] = TempoRespostaSrv;
                _args[12] = Observacao;
                _args[13] = Operadora;
                _args[14] = NivelBateria;
                _args[15] = TipoCarregadorApp;
                _args[16] = NumeroTelefone;
                _args[17] = EconomiaDeBateria;
                _args[18] = DadosMoveisBackground;
                _args[19] = LogadoApp;
                _args[20] = OtimizacaoBateria;
                _args[21] = CodigoAdmin;
                _args[22] = GpsPermitido;
                _args[23] = ConsumoMemoria;
                System.IAsyncResult _result = base.BeginInvoke("SalveAuditoriaApp", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SalveAuditoriaApp; the reply is discarded.
            /// </summary>
            public void EndSalveAuditoriaApp(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SalveAuditoriaApp", _args, result);
            }
            
            /// <summary>
            /// Starts DesconecteApp, keyed by the Login string rather than a numeric user code.
            /// </summary>
            public System.IAsyncResult BeginDesconecteApp(string IDApp, string Login, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = Login;
                System.IAsyncResult _result = base.BeginInvoke("DesconecteApp", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes DesconecteApp with no result.
            /// </summary>
            public void EndDesconecteApp(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DesconecteApp", _args, result);
            }
            
            /// <summary>
            /// Starts ObtenhaDadosOnPremise with the same IDApp and Login pair as DesconecteApp.
            /// </summary>
            public System.IAsyncResult BeginObtenhaDadosOnPremise(string IDApp, string Login, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = Login;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaDadosOnPremise", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ObtenhaDadosOnPremise and casts the reply to OnPremiseApp; null stays null.
            /// </summary>
            public OnPremiseApp EndObtenhaDadosOnPremise(System.IAsyncResult result) {
                object[] _args = new object[0];
                OnPremiseApp _result = ((OnPremiseApp)(base.EndInvoke("ObtenhaDadosOnPremise", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts ObtenhaQtdeClientesDownload; UltimoID follows the user code as a second long
            /// at slot 2.
            /// </summary>
            public System.IAsyncResult BeginObtenhaQtdeClientesDownload(string IDApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = UltimoID;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaQtdeClientesDownload", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends ObtenhaQtdeClientesDownload by unboxing to long.
            /// </summary>
            public long EndObtenhaQtdeClientesDownload(System.IAsyncResult result) {
                object[] _args = new object[0];
                long _result = ((long)(base.EndInvoke("ObtenhaQtdeClientesDownload", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts ReagendeTarefa; DataReagendamento and NovaOrientacao are strings at 3 and 4
            /// after the user and task codes.
            /// </summary>
            public System.IAsyncResult BeginReagendeTarefa(string IDApp, long CodigoUser, long CodigoTarefa, string DataReagendamento, string NovaOrientacao, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[5];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoTarefa;
                _args[3] = DataReagendamento;
                _args[4] = NovaOrientacao;
                System.IAsyncResult _result = base.BeginInvoke("ReagendeTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes ReagendeTarefa; nothing is returned.
            /// </summary>
            public void EndReagendeTarefa(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("ReagendeTarefa", _args, result);
            }
            
            /// <summary>
            /// Starts SalveNovoClienteViaApp with thirteen slots; Segmento and Grupo are longs at 8
            /// and 9, while GrupoCliente is a separate string at 12, so the two group values are
            /// not interchangeable.
            /// </summary>
            public System.IAsyncResult BeginSalveNovoClienteViaApp(string IDApp, long CodigoUser, string Nome, string Contato, string Email, string Endereco, double Latitude, double Longitude, long Segmento, long Grupo, string Complemento, string CpfCNPJ, string GrupoCliente, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[13];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = Nome;
                _args[3] = Contato;
                _args[4] = Email;
                _args[5] = Endereco;
                _args[6] = Latitude;
                _args[7] = Longitude;
                _args[8] = Segmento;
                _args[9] = Grupo;
                _args[10] = Complemento;
                _args[11] = CpfCNPJ;
                _args[12] = GrupoCliente;
                System.IAsyncResult _result = base.BeginInvoke("SalveNovoClienteViaApp", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends SalveNovoClienteViaApp by unboxing the reply to long.
            /// </summary>
            public long EndSalveNovoClienteViaApp(System.IAsyncResult result) {
                object[] _args = new object[0];
                long _result = ((long)(base.EndInvoke("SalveNovoClienteViaApp", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts AtualizeFotoPerfilUser with the user code at 1 and the picture Url at 2.
            /// </summary>
            public System.IAsyncResult BeginAtualizeFotoPerfilUser(string IDApp, long CodigoUser, string Url, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = Url;
                System.IAsyncResult _result = base.BeginInvoke("AtualizeFotoPerfilUser", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes AtualizeFotoPerfilUser with no result.
            /// </summary>
            public void EndAtualizeFotoPerfilUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("AtualizeFotoPerfilUser", _args, result);
            }
            
            /// <summary>
            /// Starts GetListaDeProdutos with the same IDApp, CodigoUser, UltimoID layout as
            /// ObtenhaQtdeClientesDownload.
            /// </summary>
            public System.IAsyncResult BeginGetListaDeProdutos(string IDApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = UltimoID;
                System.IAsyncResult _result = base.BeginInvoke("GetListaDeProdutos", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends GetListaDeProdutos and casts to ProdutoApp[]; a null reply is returned as null.
            /// </summary>
            public ProdutoApp[] EndGetListaDeProdutos(System.IAsyncResult result) {
                object[] _args = new object[0];
                ProdutoApp[] _result = ((ProdutoApp[])(base.EndInvoke("GetListaDeProdutos", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts GetCategoriasDeProduto with IDApp and CodigoUser.
            /// </summary>
            public System.IAsyncResult BeginGetCategoriasDeProduto(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                System.IAsyncResult _result = base.BeginInvoke("GetCategoriasDeProduto", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Ends GetCategoriasDeProduto and casts the reply to ProdutoCategoriaApp[].
            /// </summary>
            public ProdutoCategoriaApp[] EndGetCategoriasDeProduto(System.IAsyncResult result) {
                object[] _args = new object[0];
                ProdutoCategoriaApp[] _result = ((ProdutoCategoriaApp[])(base.EndInvoke("GetCategoriasDeProduto", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts GetTemplatesDeProduto with the two-slot IDApp and CodigoUser layout; the
            /// returned IAsyncResult is the handle for completing this call.
            /// </summary>
            public System.IAsyncResult BeginGetTemplatesDeProduto(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                System.IAsyncResult _result = base.BeginInvoke("GetTemplatesDeProduto", _args, callback, asyncState);
                return _result;
            }
        }
    }
}

#pragma warning restore 1591
