/*
 * Turns each typed asynchronous call of the Velnevia_WebServiceSoap contract into WCF's untyped
 * ChannelBase invoke path. Each Begin method boxes its service arguments into an object array and
 * passes it to BeginInvoke with the operation name, callback and state, then returns the
 * IAsyncResult. The matching End method passes that IAsyncResult, the same operation name and an
 * empty array to EndInvoke, then casts the returned object to the contract's result type. None of
 * these methods reads or writes a field. The only link between a Begin and its End is the
 * IAsyncResult the caller carries across.
 */
using System;
using System.Xml.Serialization;

namespace CydaTro.Velnevia_WebService
{
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap
    {
        
        private partial class Velnevia_WebServiceSoapClientChannel : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>.ChannelBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap
        {
            
            /// <summary>
            /// The channel sends each call through ChannelBase.BeginInvoke, which takes the
            /// operation name and a positional object array. Every Begin method below fills the
            /// array in exactly the order the parameters are declared on Velnevia_WebServiceSoap.
            /// WCF maps the array to the message by position, not by name, so swapping two entries
            /// of the same type would compile and then send the wrong value under each element
            /// name.
            /// </summary>
            public System.IAsyncResult BeginEditeRecebimentoFatura(string IdApp, FaturaRecebimentosApp recebimento, string UserToken, System.AsyncCallback callback, object asyncState)
            {
                // Three slots, one per service parameter. The callback and asyncState never go
                // into the array; they go to BeginInvoke as separate arguments and are used only
                // on the client to report completion and carry the caller's state back.
                object[] _args = new object[3];
                _args[0] = IdApp;
                _args[1] = recebimento;
                _args[2] = UserToken;
                // BeginInvoke returns once the request has been started. A fault or error in the
                // reply for this call does not appear here; it is raised later, when
                // EndEditeRecebimentoFatura is called with this IAsyncResult.
                System.IAsyncResult _result = base.BeginInvoke("EditeRecebimentoFatura", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes the call started by BeginEditeRecebimentoFatura and must receive the
            /// IAsyncResult that Begin returned. EndInvoke waits if the reply has not arrived yet.
            /// It then either returns the deserialized return value or rethrows the fault or
            /// communication error.
            /// </summary>
            public RetornoSalvaFatura EndEditeRecebimentoFatura(System.IAsyncResult result)
            {
                // This array holds out and ref parameters. The operation declares none, so it has
                // zero length. The name passed to EndInvoke must be the same string given to
                // BeginInvoke.
                object[] _args = new object[0];
                // A reference-type cast: null from EndInvoke passes through as null, so callers
                // must check for it. Any object of another type would throw InvalidCastException
                // here.
                RetornoSalvaFatura _result = ((RetornoSalvaFatura)(base.EndInvoke("EditeRecebimentoFatura", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Five service parameters go into five slots. The callback and asyncState that close
            /// the signature are not counted.
            /// </summary>
            public System.IAsyncResult BeginEnvieFatura(string IdApp, System.Guid idFatura, string[] listaEmails, int statusEnvio, string UserToken, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[5];
                _args[0] = IdApp;
                // Guid is a value type, so storing idFatura in the object array boxes a copy of
                // it. Changing the caller's variable afterwards does not change this slot.
                _args[1] = idFatura;
                // Stores the reference to the caller's string array, not a new array. The slot's
                // position is what places the email list in the message.
                _args[2] = listaEmails;
                // The int is boxed as an int, so the serializer sees the type the contract
                // declares for this element.
                _args[3] = statusEnvio;
                _args[4] = UserToken;
                System.IAsyncResult _result = base.BeginInvoke("EnvieFatura", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Same completion path as the other End methods. The operation name must match
            /// BeginEnvieFatura's, and the cast to RetornoEnvieFatura accepts a null reply.
            /// </summary>
            public RetornoEnvieFatura EndEnvieFatura(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetornoEnvieFatura _result = ((RetornoEnvieFatura)(base.EndInvoke("EnvieFatura", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The parameter here is spelled IDApp instead of IdApp. Positional mapping ignores C#
            /// parameter names, so the spelling does not change the message.
            /// </summary>
            public System.IAsyncResult BeginObtenhaFormasPagamento(string IDApp, long CodigoUser, string UserToken, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[3];
                _args[0] = IDApp;
                // CodigoUser is boxed as long. Passing an int variable widens it to long before
                // boxing, because the parameter type is long.
                _args[1] = CodigoUser;
                _args[2] = UserToken;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaFormasPagamento", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns the reply as a FormaPagamentoApp array. The array cast accepts null as well
            /// as a zero-length array, so callers should handle both when the service sends no
            /// entries.
            /// </summary>
            public FormaPagamentoApp[] EndObtenhaFormasPagamento(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                FormaPagamentoApp[] _result = ((FormaPagamentoApp[])(base.EndInvoke("ObtenhaFormasPagamento", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginEfetueLoginApp(string IdApp, string Login, string Senha, string IDAparelho, string ModeloAparelho, string VersaoAndroid, string DataLogin, System.AsyncCallback callback, object asyncState)
            {
                // Seven slots, all of them strings. DataLogin is sent as text, so whatever date
                // format the caller builds reaches the service unchanged by this method.
                object[] _args = new object[7];
                _args[0] = IdApp;
                _args[1] = Login;
                _args[2] = Senha;
                _args[3] = IDAparelho;
                _args[4] = ModeloAparelho;
                _args[5] = VersaoAndroid;
                _args[6] = DataLogin;
                // The operation name string is what selects the contract operation. A misspelling
                // here compiles and fails only at run time, when BeginInvoke looks the name up.
                System.IAsyncResult _result = base.BeginInvoke("EfetueLoginApp", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is a single UsuarioApp rather than an array, unlike
            /// EndObtenhaListaDeContatos, which casts to UsuarioApp[].
            /// </summary>
            public UsuarioApp EndEfetueLoginApp(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                UsuarioApp _result = ((UsuarioApp)(base.EndInvoke("EfetueLoginApp", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaListaDeContatos(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState)
            {
                // Two slots: the app identifier at 0 and the user code, boxed as long, at 1.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaListaDeContatos", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to an array of the same UsuarioApp type that EndEfetueLoginApp returns singly.
            /// A null reply comes back as null.
            /// </summary>
            public UsuarioApp[] EndObtenhaListaDeContatos(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                UsuarioApp[] _result = ((UsuarioApp[])(base.EndInvoke("ObtenhaListaDeContatos", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaGruposDoUsuario(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState)
            {
                // Same two-slot layout as BeginObtenhaListaDeContatos: IDApp then CodigoUsuario.
                // Only the operation name passed below differs.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaGruposDoUsuario", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns GrupoApp[]. The cast fails with InvalidCastException only if EndInvoke
            /// yields an object of another type; null is returned as is.
            /// </summary>
            public GrupoApp[] EndObtenhaGruposDoUsuario(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                GrupoApp[] _result = ((GrupoApp[])(base.EndInvoke("ObtenhaGruposDoUsuario", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaTarefasDoDia2(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState)
            {
                // Two slots, IDApp and CodigoUsuario. The operation name carries the suffix 2, and
                // EndObtenhaTarefasDoDia2 must pass the identical string.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTarefasDoDia2", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns TarefaApp[], the same element type returned by several other task queries
            /// here. Each of them still passes its own operation name to EndInvoke.
            /// </summary>
            public TarefaApp[] EndObtenhaTarefasDoDia2(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TarefaApp[] _result = ((TarefaApp[])(base.EndInvoke("ObtenhaTarefasDoDia2", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaTarefasPorFiltroCodigo(string IDApp, long CodigoTarefa, long CodigoUsuarioPara, System.AsyncCallback callback, object asyncState)
            {
                // Three slots. The two long codes sit at indices 1 and 2 after the app identifier.
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoTarefa;
                _args[2] = CodigoUsuarioPara;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTarefasPorFiltroCodigo", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Cast to TarefaApp[] after EndInvoke waits for the reply started by
            /// BeginObtenhaTarefasPorFiltroCodigo.
            /// </summary>
            public TarefaApp[] EndObtenhaTarefasPorFiltroCodigo(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TarefaApp[] _result = ((TarefaApp[])(base.EndInvoke("ObtenhaTarefasPorFiltroCodigo", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaHistoricoDeTarefasCliente(string IDApp, long CodigoCliente, long CodigoUsuario, long UltimoIDApp, string DataApp, long CodigoEquipamento, System.AsyncCallback callback, object asyncState)
            {
                // Six slots. DataApp is a string at index 4, placed between the long UltimoIDApp
                // at 3 and CodigoEquipamento at 5. The strings and longs alternate in the order
                // the contract declares them.
                object[] _args = new object[6];
                _args[0] = IDApp;
                _args[1] = CodigoCliente;
                _args[2] = CodigoUsuario;
                _args[3] = UltimoIDApp;
                _args[4] = DataApp;
                _args[5] = CodigoEquipamento;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaHistoricoDeTarefasCliente", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns an array of TarefaApp. An IAsyncResult from a different Begin method must
            /// not be passed here.
            /// </summary>
            public TarefaApp[] EndObtenhaHistoricoDeTarefasCliente(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TarefaApp[] _result = ((TarefaApp[])(base.EndInvoke("ObtenhaHistoricoDeTarefasCliente", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaHistoricoDeTarefaClienteByCodigoTarefa(string IDApp, long CodigoCliente, long CodigoUsuario, long CodigoTarefa, long CodigoEquipamento, System.AsyncCallback callback, object asyncState)
            {
                // Five slots. CodigoTarefa replaces the UltimoIDApp and DataApp pair used by
                // BeginObtenhaHistoricoDeTarefasCliente, so the array is one shorter.
                object[] _args = new object[5];
                _args[0] = IDApp;
                _args[1] = CodigoCliente;
                _args[2] = CodigoUsuario;
                _args[3] = CodigoTarefa;
                _args[4] = CodigoEquipamento;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaHistoricoDeTarefaClienteByCodigoTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Unlike the other history query, this casts to a single TarefaApp, not an array.
            /// </summary>
            public TarefaApp EndObtenhaHistoricoDeTarefaClienteByCodigoTarefa(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TarefaApp _result = ((TarefaApp)(base.EndInvoke("ObtenhaHistoricoDeTarefaClienteByCodigoTarefa", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginReloadHistoricoTarefa(string IDApp, long CodigoTarefa, System.AsyncCallback callback, object asyncState)
            {
                // Two slots: app identifier and the long task code.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoTarefa;
                System.IAsyncResult _result = base.BeginInvoke("ReloadHistoricoTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Single TarefaApp result. The cast passes null through when the reply carries no
            /// task.
            /// </summary>
            public TarefaApp EndReloadHistoricoTarefa(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TarefaApp _result = ((TarefaApp)(base.EndInvoke("ReloadHistoricoTarefa", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaQtdeTarefasHistoricoToDownload(string IDApp, long CodigoCliente, long CodigoUser, long UltimoIDApp, string DataApp, long CodigoEquipamento, System.AsyncCallback callback, object asyncState)
            {
                // Six slots in the same order as BeginObtenhaHistoricoDeTarefasCliente. The user
                // code is named CodigoUser here but still goes in slot 2.
                object[] _args = new object[6];
                _args[0] = IDApp;
                _args[1] = CodigoCliente;
                _args[2] = CodigoUser;
                _args[3] = UltimoIDApp;
                _args[4] = DataApp;
                _args[5] = CodigoEquipamento;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaQtdeTarefasHistoricoToDownload", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns a count as long.
            /// </summary>
            public long EndObtenhaQtdeTarefasHistoricoToDownload(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                // The (long) cast unboxes, so EndInvoke must return a boxed long. A null would
                // throw NullReferenceException instead of giving zero, and a boxed int would throw
                // InvalidCastException.
                long _result = ((long)(base.EndInvoke("ObtenhaQtdeTarefasHistoricoToDownload", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaTarefasByAlteracaoLote(string IDApp, long CodigoUser, long CodigoAlteracao, long UltimoIDApp, System.AsyncCallback callback, object asyncState)
            {
                // Four slots, all longs after the string IDApp. CodigoAlteracao sits at 2 and
                // UltimoIDApp at 3.
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoAlteracao;
                _args[3] = UltimoIDApp;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTarefasByAlteracaoLote", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns the TarefaApp array from the reply to BeginObtenhaTarefasByAlteracaoLote.
            /// </summary>
            public TarefaApp[] EndObtenhaTarefasByAlteracaoLote(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TarefaApp[] _result = ((TarefaApp[])(base.EndInvoke("ObtenhaTarefasByAlteracaoLote", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaTarefasDoMes(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState)
            {
                // Two slots with the same layout as BeginObtenhaTarefasDoDia2. Only the operation
                // name distinguishes the request.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTarefasDoMes", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// TarefaApp[] result. The operation name must match the one given to
            /// BeginObtenhaTarefasDoMes.
            /// </summary>
            public TarefaApp[] EndObtenhaTarefasDoMes(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TarefaApp[] _result = ((TarefaApp[])(base.EndInvoke("ObtenhaTarefasDoMes", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaQtdeTarefasParaDownload(string IDApp, long CodigoUsuario, long UltimoIDTarefa, System.AsyncCallback callback, object asyncState)
            {
                // Three slots: app identifier, user code and UltimoIDTarefa, all but the first
                // boxed as long.
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = UltimoIDTarefa;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaQtdeTarefasParaDownload", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Unboxes the reply as long, so the same null and type rules apply as in
            /// EndObtenhaQtdeTarefasHistoricoToDownload.
            /// </summary>
            public long EndObtenhaQtdeTarefasParaDownload(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                long _result = ((long)(base.EndInvoke("ObtenhaQtdeTarefasParaDownload", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaTarefasByLote(string IDApp, long CodigoUsuario, long UltimoIdTarefa, string UserToken, System.AsyncCallback callback, object asyncState)
            {
                // Four slots. UserToken is last at index 3, after the two long codes.
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = UltimoIdTarefa;
                _args[3] = UserToken;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTarefasByLote", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns the TarefaApp array for BeginObtenhaTarefasByLote.
            /// </summary>
            public TarefaApp[] EndObtenhaTarefasByLote(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TarefaApp[] _result = ((TarefaApp[])(base.EndInvoke("ObtenhaTarefasByLote", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaTarefasDoPassado(string IDApp, long CodigoUsuario, string DataInicio, string DataFim, System.AsyncCallback callback, object asyncState)
            {
                // Four slots. DataInicio and DataFim are both strings at 2 and 3, so their text
                // format is decided entirely by the caller.
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = DataInicio;
                _args[3] = DataFim;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTarefasDoPassado", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// TarefaApp[] cast on the reply of ObtenhaTarefasDoPassado.
            /// </summary>
            public TarefaApp[] EndObtenhaTarefasDoPassado(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TarefaApp[] _result = ((TarefaApp[])(base.EndInvoke("ObtenhaTarefasDoPassado", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaListaDeClientes(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState)
            {
                // Two slots: the app identifier and CodigoUser as long.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaListaDeClientes", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns ClienteApp[], the same element type as EndObtenhaListaDeClientesAppLote.
            /// Each still completes only its own operation.
            /// </summary>
            public ClienteApp[] EndObtenhaListaDeClientes(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                ClienteApp[] _result = ((ClienteApp[])(base.EndInvoke("ObtenhaListaDeClientes", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaListaDeContatosClientesAppLote(string IDApp, long CodigoUser, long UltimoIDCliente, System.AsyncCallback callback, object asyncState)
            {
                // Three slots. UltimoIDCliente is the long at index 2.
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = UltimoIDCliente;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaListaDeContatosClientesAppLote", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to ContatoClienteApp[]. Null passes through.
            /// </summary>
            public ContatoClienteApp[] EndObtenhaListaDeContatosClientesAppLote(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                ContatoClienteApp[] _result = ((ContatoClienteApp[])(base.EndInvoke("ObtenhaListaDeContatosClientesAppLote", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaListaDeClientesAppLote(string IDApp, long CodigoUser, long UltimoIDCliente, string UserToken, System.AsyncCallback callback, object asyncState)
            {
                // Four slots, the same as BeginObtenhaListaDeContatosClientesAppLote plus
                // UserToken at index 3.
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = UltimoIDCliente;
                _args[3] = UserToken;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaListaDeClientesAppLote", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns ClienteApp[] for the ObtenhaListaDeClientesAppLote operation.
            /// </summary>
            public ClienteApp[] EndObtenhaListaDeClientesAppLote(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                ClienteApp[] _result = ((ClienteApp[])(base.EndInvoke("ObtenhaListaDeClientesAppLote", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginObtenhaTodosCheckLists(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState)
            {
                // Two slots: app identifier and the long user code.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTodosCheckLists", _args, callback, asyncState);
                return _result;
            }

            /// <summary>
            /// The result is a single CheckListApp1 object, not an array, even though the operation
            /// name is plural.
            /// </summary>
            public CheckListApp1 EndObtenhaTodosCheckLists(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                CheckListApp1 _result = ((CheckListApp1)(base.EndInvoke("ObtenhaTodosCheckLists", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginObtenhaCargaHoraria(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState)
            {
                // Two slots, IDApp and CodigoUsuario.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaCargaHoraria", _args, callback, asyncState);
                return _result;
            }

            /// <summary>
            /// Returns one CargaHorariaApp. A null reply is returned as null.
            /// </summary>
            public CargaHorariaApp EndObtenhaCargaHoraria(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                CargaHorariaApp _result = ((CargaHorariaApp)(base.EndInvoke("ObtenhaCargaHoraria", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSalveTarefaAbertaNoLocal(string IDApp, long CodigoUsuario, long CodigoCliente, long CodigoChecklist, string NomeCliente, string Contato, string Endereco, string Orientacao, string Relato, int Prioridade, double Latitude, double Longitude, string DataTarefa, string DataCheckin, string DataCheckout, string DataVisualizacao, bool ehRetorno, int TipoDeVisita, int OperacaoGpsCheckin, bool CheckinManual, int OperacaoGpsCheckout, bool CheckoutManual, int DistanciaCheckOut, long CodigoGrupoCliente, long CodigoSegmento, string UtcDataCriacao, string Complemento, bool ehRecoveryDiaD, string CpfCNpjCliente, string Email, string GrupoCliente, int DistanciaLocalCheckIn, System.Guid CategoriaFinanceira, System.AsyncCallback callback, object asyncState)
            {
                // Thirty-five declared parameters minus callback and asyncState give 33 slots,
                // indices 0 to 32, with CategoriaFinanceira last at 32. If a parameter is added to
                // the signature without raising this size, writing the new index throws
                // IndexOutOfRangeException before any request is sent.
                object[] _args = new object[33];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = CodigoCliente;
                _args[3] = CodigoChecklist;
                _args[4] = NomeCliente;
                _args[5] = Contato;
                _args[6] = Endereco;
                _args[7] = Orientacao;
                _args[8] = Relato;
                _args[9] = Prioridade;
                _args[10] = Latitude;
                _args[11] = Longitude;
                _args[12] = DataTarefa;
                _args[13] = DataCheckin;
                _args[14] = DataCheckout;
                _args[15] = DataVisualizacao;
                // From here to index 22, bools and ints alternate. Each is boxed as its declared
                // type: bool at 16, 19, 21 and int at 17, 18, 20, 22.
                _args[16] = ehRetorno;
                _args[17] = TipoDeVisita;
                _args[18] = OperacaoGpsCheckin;
                _args[19] = CheckinManual;
                _args[20] = OperacaoGpsCheckout;
                _args[21] = CheckoutManual;
                _args[22] = DistanciaCheckOut;
                // Two longs at 23 and 24, followed by the string UtcDataCriacao at 25.
                _args[23] = CodigoGrupoCliente;
                _args[24] = CodigoSegmento;
                _args[25] = UtcDataCriacao;
                _args[26] = Complemento;
                _args[27] = ehRecoveryDiaD;
                _args[28] = CpfCNpjCliente;
                _args[29] = Email;
                _args[30] = GrupoCliente;
                _args[31] = DistanciaLocalCheckIn;
                // Boxes a copy of the Guid into the final slot, 32.
                _args[32] = CategoriaFinanceira;
                System.IAsyncResult _result = base.BeginInvoke("SalveTarefaAbertaNoLocal", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns RetCadTarefa for the SalveTarefaAbertaNoLocal reply.
            /// </summary>
            public RetCadTarefa EndSalveTarefaAbertaNoLocal(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetCadTarefa _result = ((RetCadTarefa)(base.EndInvoke("SalveTarefaAbertaNoLocal", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSalveAssinaturaTarefa(string IDApp, long CodigoTarefa, string Relato, string UrlAnexo, string NomeAssinatura, string DocumentoAssinatura, System.AsyncCallback callback, object asyncState)
            {
                // Six slots. CodigoTarefa is the only non-string entry, a long at index 1.
                object[] _args = new object[6];
                _args[0] = IDApp;
                _args[1] = CodigoTarefa;
                _args[2] = Relato;
                _args[3] = UrlAnexo;
                _args[4] = NomeAssinatura;
                _args[5] = DocumentoAssinatura;
                System.IAsyncResult _result = base.BeginInvoke("SalveAssinaturaTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to RetCadAnexoTarefa, the same type returned by EndSalveAnexoTarefa and
            /// EndExcluaAnexo. Each still passes its own operation name to EndInvoke.
            /// </summary>
            public RetCadAnexoTarefa EndSalveAssinaturaTarefa(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetCadAnexoTarefa _result = ((RetCadAnexoTarefa)(base.EndInvoke("SalveAssinaturaTarefa", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSalveNovoContatoClienteViaApp(string IDApp, long CodigoUsuario, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo, System.AsyncCallback callback, object asyncState)
            {
                // Seven slots. CodigoCliente is declared int here, not long, so it is boxed as int
                // at index 2.
                object[] _args = new object[7];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                _args[2] = CodigoCliente;
                _args[3] = Nome;
                _args[4] = Email;
                _args[5] = Telefone;
                _args[6] = Cargo;
                System.IAsyncResult _result = base.BeginInvoke("SalveNovoContatoClienteViaApp", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Unboxes a long. A null or non-long reply throws rather than returning a default.
            /// </summary>
            public long EndSalveNovoContatoClienteViaApp(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                long _result = ((long)(base.EndInvoke("SalveNovoContatoClienteViaApp", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAvalieAnexosNaoSincronizadosResiliencia(string IDApp, int[] codigosTarefas, System.AsyncCallback callback, object asyncState)
            {
                // Two slots. The int array reference goes in as a single element at index 1.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = codigosTarefas;
                System.IAsyncResult _result = base.BeginInvoke("AvalieAnexosNaoSincronizadosResiliencia", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns one RetornosDeConsultaDeResilienciaDeAnexo object, cast from EndInvoke's
            /// result.
            /// </summary>
            public RetornosDeConsultaDeResilienciaDeAnexo EndAvalieAnexosNaoSincronizadosResiliencia(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetornosDeConsultaDeResilienciaDeAnexo _result = ((RetornosDeConsultaDeResilienciaDeAnexo)(base.EndInvoke("AvalieAnexosNaoSincronizadosResiliencia", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSalveAnexoTarefa(string IDApp, long CodigoTarefa, string Url, string Legenda, int Rotacao, string DataAnexo, int TipoAnexo, long CodigoDono, string Extensao, string NomeArquivo, string hash, System.AsyncCallback callback, object asyncState)
            {
                // Eleven slots, indices 0 to 10. Rotacao and TipoAnexo are ints at 4 and 6,
                // CodigoDono is a long at 7, and hash is the last string at 10.
                object[] _args = new object[11];
                _args[0] = IDApp;
                _args[1] = CodigoTarefa;
                _args[2] = Url;
                _args[3] = Legenda;
                _args[4] = Rotacao;
                _args[5] = DataAnexo;
                _args[6] = TipoAnexo;
                _args[7] = CodigoDono;
                _args[8] = Extensao;
                _args[9] = NomeArquivo;
                _args[10] = hash;
                System.IAsyncResult _result = base.BeginInvoke("SalveAnexoTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns RetCadAnexoTarefa from the SalveAnexoTarefa reply.
            /// </summary>
            public RetCadAnexoTarefa EndSalveAnexoTarefa(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetCadAnexoTarefa _result = ((RetCadAnexoTarefa)(base.EndInvoke("SalveAnexoTarefa", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginExcluaAnexo(string IDApp, long CodigoAnexo, System.AsyncCallback callback, object asyncState)
            {
                // Two slots: app identifier and the long attachment code.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoAnexo;
                System.IAsyncResult _result = base.BeginInvoke("ExcluaAnexo", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Same result type as the other attachment operations, cast from the ExcluaAnexo
            /// reply.
            /// </summary>
            public RetCadAnexoTarefa EndExcluaAnexo(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetCadAnexoTarefa _result = ((RetCadAnexoTarefa)(base.EndInvoke("ExcluaAnexo", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRespondaPerguntaComFoto(string IDApp, long codigoTarefa, long codigoCheckList, long codigoPergunta, string itemId, RespostaApp[] respostas, bool alteracao, System.AsyncCallback callback, object asyncState)
            {
                // Seven slots. The RespostaApp array reference is at index 5 and the bool
                // alteracao is boxed at 6.
                object[] _args = new object[7];
                _args[0] = IDApp;
                _args[1] = codigoTarefa;
                _args[2] = codigoCheckList;
                _args[3] = codigoPergunta;
                _args[4] = itemId;
                _args[5] = respostas;
                _args[6] = alteracao;
                System.IAsyncResult _result = base.BeginInvoke("RespondaPerguntaComFoto", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply of RespondaPerguntaComFoto to RetRespChecklist.
            /// </summary>
            public RetRespChecklist EndRespondaPerguntaComFoto(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetRespChecklist _result = ((RetRespChecklist)(base.EndInvoke("RespondaPerguntaComFoto", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginObtenhaTiposDeDespesa(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState)
            {
                // Two slots: app identifier and user code.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaTiposDeDespesa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns TipoDespesaApp[]. Null passes through the cast.
            /// </summary>
            public TipoDespesaApp[] EndObtenhaTiposDeDespesa(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TipoDespesaApp[] _result = ((TipoDespesaApp[])(base.EndInvoke("ObtenhaTiposDeDespesa", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSalveDespesa(string IDApp, long CodigoDespesa, long CodigoUsuario, long TipoDespesa, string Data, double Valor, string Descricao, string Url, int Rotacao, string DescricaoTipo, string DataCriacao, System.AsyncCallback callback, object asyncState)
            {
                // Eleven slots. Valor is a double boxed at index 5, and Rotacao is an int at 8.
                // Data and DataCriacao are strings at 4 and 10.
                object[] _args = new object[11];
                _args[0] = IDApp;
                _args[1] = CodigoDespesa;
                _args[2] = CodigoUsuario;
                _args[3] = TipoDespesa;
                _args[4] = Data;
                _args[5] = Valor;
                _args[6] = Descricao;
                _args[7] = Url;
                _args[8] = Rotacao;
                _args[9] = DescricaoTipo;
                _args[10] = DataCriacao;
                System.IAsyncResult _result = base.BeginInvoke("SalveDespesa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns RetCadDespesa for the SalveDespesa reply.
            /// </summary>
            public RetCadDespesa EndSalveDespesa(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetCadDespesa _result = ((RetCadDespesa)(base.EndInvoke("SalveDespesa", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginExclusaDespesa(string IDApp, long CodigoDespesa, System.AsyncCallback callback, object asyncState)
            {
                // Two slots: app identifier and the long expense code.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoDespesa;
                System.IAsyncResult _result = base.BeginInvoke("ExclusaDespesa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// There is no return value and no cast, but EndInvoke must still be called. It
            /// completes the call and rethrows any fault, which would otherwise never reach the
            /// caller.
            /// </summary>
            public void EndExclusaDespesa(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                base.EndInvoke("ExclusaDespesa", _args, result);
            }
            
            public System.IAsyncResult BeginExcluaProduto(string IDApp, long CodigoProduto, long CodigoUsuario, System.AsyncCallback callback, object asyncState)
            {
                // Three slots: app identifier, product code and user code, the last two as long.
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoProduto;
                _args[2] = CodigoUsuario;
                System.IAsyncResult _result = base.BeginInvoke("ExcluaProduto", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// A void completion. Calling it is the only way to learn whether ExcluaProduto failed.
            /// </summary>
            public void EndExcluaProduto(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                base.EndInvoke("ExcluaProduto", _args, result);
            }
            
            public System.IAsyncResult BeginExcluaServico(string IDApp, System.Guid IdServico, long CodigoUsuario, string UserToken, System.AsyncCallback callback, object asyncState)
            {
                // Four slots. IdServico is a Guid boxed at index 1, and UserToken is last at 3.
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = IdServico;
                _args[2] = CodigoUsuario;
                _args[3] = UserToken;
                System.IAsyncResult _result = base.BeginInvoke("ExcluaServico", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Waits for and checks the ExcluaServico reply. It returns nothing on success and
            /// throws on a fault.
            /// </summary>
            public void EndExcluaServico(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                base.EndInvoke("ExcluaServico", _args, result);
            }
            
            public System.IAsyncResult BeginObtenhaDespesas(string IDApp, long CodigoUsuario, System.AsyncCallback callback, object asyncState)
            {
                // Two slots: app identifier and user code.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUsuario;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaDespesas", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns DespesaApp[] for the ObtenhaDespesas reply.
            /// </summary>
            public DespesaApp[] EndObtenhaDespesas(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                DespesaApp[] _result = ((DespesaApp[])(base.EndInvoke("ObtenhaDespesas", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSalveStatusTarefa(string IDApp, long CodigoTarefa, int CodigoStatus, string DataStatus, bool TemPosicao, double Latitude, double Longitude, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, int OperacaoGps, bool Manual, int Distancia, string DataTarefaApp, System.AsyncCallback callback, object asyncState)
            {
                // Eighteen declared parameters minus callback and asyncState give 16 slots,
                // indices 0 to 15. Latitude and Longitude are doubles at 5 and 6, Operadora is the
                // only string between 1 and 14, and DataTarefaApp is last at 15.
                object[] _args = new object[16];
                _args[0] = IDApp;
                _args[1] = CodigoTarefa;
                _args[2] = CodigoStatus;
                _args[3] = DataStatus;
                _args[4] = TemPosicao;
                _args[5] = Latitude;
                _args[6] = Longitude;
                _args[7] = Precisao;
                _args[8] = Bateria;
                _args[9] = Provider;
                _args[10] = ProvedorGpsAtivo;
                _args[11] = Operadora;
                _args[12] = OperacaoGps;
                _args[13] = Manual;
                _args[14] = Distancia;
                _args[15] = DataTarefaApp;
                System.IAsyncResult _result = base.BeginInvoke("SalveStatusTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns RetCadStatusTarefa cast from the SalveStatusTarefa reply.
            /// </summary>
            public RetCadStatusTarefa EndSalveStatusTarefa(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetCadStatusTarefa _result = ((RetCadStatusTarefa)(base.EndInvoke("SalveStatusTarefa", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAtualizeTarefaVisualizada(string IDApp, long CodigoTarefa, string DataVisualizacao, System.AsyncCallback callback, object asyncState)
            {
                // Three slots. DataVisualizacao is passed as a string at index 2.
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoTarefa;
                _args[2] = DataVisualizacao;
                System.IAsyncResult _result = base.BeginInvoke("AtualizeTarefaVisualizada", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Void completion for AtualizeTarefaVisualizada. It still has to be called so the call
            /// completes and errors surface.
            /// </summary>
            public void EndAtualizeTarefaVisualizada(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                base.EndInvoke("AtualizeTarefaVisualizada", _args, result);
            }
            
            public System.IAsyncResult BeginAtualizeTarefaEntregueNoApp(string IDApp, long CodigoTarefa, string DataRecebidaNoApp, System.AsyncCallback callback, object asyncState)
            {
                // Three slots, the same shape as BeginAtualizeTarefaVisualizada, with
                // DataRecebidaNoApp at index 2.
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoTarefa;
                _args[2] = DataRecebidaNoApp;
                System.IAsyncResult _result = base.BeginInvoke("AtualizeTarefaEntregueNoApp", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Void completion. Faults of AtualizeTarefaEntregueNoApp surface only here.
            /// </summary>
            public void EndAtualizeTarefaEntregueNoApp(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                base.EndInvoke("AtualizeTarefaEntregueNoApp", _args, result);
            }
            
            public System.IAsyncResult BeginSalveOcorrenciaDeExcessao(string IDApp, int CodigoUser, string Data, string Excessao, System.AsyncCallback callback, object asyncState)
            {
                // Four slots. CodigoUser is declared int here, unlike the long user codes
                // elsewhere, so it is boxed as int at index 1.
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = Data;
                _args[3] = Excessao;
                System.IAsyncResult _result = base.BeginInvoke("SalveOcorrenciaDeExcessao", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Void completion for SalveOcorrenciaDeExcessao. Skipping it leaves any fault
            /// unobserved.
            /// </summary>
            public void EndSalveOcorrenciaDeExcessao(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                base.EndInvoke("SalveOcorrenciaDeExcessao", _args, result);
            }
            
            public System.IAsyncResult BeginObtenhaAnexoTarefa(string IDApp, long CodigoAnexo, System.AsyncCallback callback, object asyncState)
            {
                // Two slots: app identifier and the long attachment code.
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoAnexo;
                System.IAsyncResult _result = base.BeginInvoke("ObtenhaAnexoTarefa", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns one RetAnexoTarefa, a different type from the RetCadAnexoTarefa returned by
            /// the save and delete attachment calls.
            /// </summary>
            public RetAnexoTarefa EndObtenhaAnexoTarefa(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetAnexoTarefa _result = ((RetAnexoTarefa)(base.EndInvoke("ObtenhaAnexoTarefa", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginEditeCliente(string IDApp, long CodigoUserEdicao, long CodigoCliente, string Nome, string Endereco, string Contato, string Email, double Latitude, double Longitude, string Complemento, long Segmento, string GrupoCliente, string CPFouCnpj, System.AsyncCallback callback, object asyncState)
            {
                // Fifteen declared parameters minus callback and asyncState give 13 slots. The
                // doubles Latitude and Longitude sit at 7 and 8, and Segmento is a long at 10
                // between the strings Complemento and GrupoCliente.
                object[] _args = new object[13];
                _args[0] = IDApp;
                _args[1] = CodigoUserEdicao;
                _args[2] = CodigoCliente;
                _args[3] = Nome;
                _args[4] = Endereco;
                _args[5] = Contato;
                _args[6] = Email;
                _args[7] = Latitude;
                _args[8] = Longitude;
                _args[9] = Complemento;
                _args[10] = Segmento;
                _args[11] = GrupoCliente;
                _args[12] = CPFouCnpj;
                System.IAsyncResult _result = base.BeginInvoke("EditeCliente", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Unboxes the reply as long. A null or differently typed value throws.
            /// </summary>
            public long EndEditeCliente(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                long _result = ((long)(base.EndInvoke("EditeCliente", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginEditeContatoCliente(string IDApp, long CodigoUserEdicao, long CodigoContatoCliente, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo, System.AsyncCallback callback, object asyncState)
            {
                // Eight slots. CodigoContatoCliente is a long at 2 and CodigoCliente an int at 3,
                // so each is boxed as its own declared type.
                object[] _args = new object[8];
                _args[0] = IDApp;
                _args[1] = CodigoUserEdicao;
                _args[2] = CodigoContatoCliente;
                _args[3] = CodigoCliente;
                _args[4] = Nome;
                _args[5] = Email;
                _args[6] = Telefone;
                _args[7] = Cargo;
                System.IAsyncResult _result = base.BeginInvoke("EditeContatoCliente", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns the long from the EditeContatoCliente reply through an unboxing cast, with
            /// the same null rule as the other long results.
            /// </summary>
            public long EndEditeContatoCliente(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                long _result = ((long)(base.EndInvoke("EditeContatoCliente", _args, result)));
                return _result;
            }
        }
    }
}
