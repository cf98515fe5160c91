namespace CydaTro.Velnevia_WebService
{
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap
    {
        public enum EndpointConfiguration
        {

            Velnevia_WebServiceSoap,
        }

        private partial class Velnevia_WebServiceSoapClientChannel : ChannelBase<Velnevia_WebServiceSoap>, Velnevia_WebServiceSoap
        {

            public TemplateProdutoApp[] EndGetTemplatesDeProduto(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                TemplateProdutoApp[] _result = ((TemplateProdutoApp[])(this.EndInvoke("GetTemplatesDeProduto", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The argument order must match the operation's parameter order, because BeginInvoke
            /// passes the parameters by position.
            /// </summary>
            public System.IAsyncResult BeginObtenhaQuantidadeEmEstoque(string IDApp, long CodigoUser, long CodigoProduto, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoProduto;
                return base.BeginInvoke("ObtenhaQuantidadeEmEstoque", _args, callback, asyncState);
            }
            
            public decimal EndObtenhaQuantidadeEmEstoque(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                // The result is unboxed straight to decimal, so an empty or non-decimal reply
                // throws an InvalidCastException or a NullReferenceException.
                decimal _result = ((decimal)(this.EndInvoke("ObtenhaQuantidadeEmEstoque", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetCustosAdicionaisProduto(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[2];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                return base.BeginInvoke("GetCustosAdicionaisProduto", _args, callback, asyncState);
            }
            
            public ProdutoCustoAdicionalApp[] EndGetCustosAdicionaisProduto(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                ProdutoCustoAdicionalApp[] _result = ((ProdutoCustoAdicionalApp[])(this.EndInvoke("GetCustosAdicionaisProduto", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSalveEditeOrcamento(string IDApp, OrcamentoApp O, string UserToken, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = O;
                _args[2] = UserToken;
                return base.BeginInvoke("SalveEditeOrcamento", _args, callback, asyncState);
            }
            
            public RetornoSalvaOrcamento EndSalveEditeOrcamento(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                RetornoSalvaOrcamento _result = ((RetornoSalvaOrcamento)(this.EndInvoke("SalveEditeOrcamento", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// IdOrcamento is sent together with CodigoOrcamento. Both are passed every time,
            /// whatever value either one has.
            /// </summary>
            public System.IAsyncResult BeginExcluaOrcamento(string IDApp, long CodigoUser, long CodigoOrcamento, System.Guid IdOrcamento, string UserToken, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[5];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = CodigoOrcamento;
                _args[3] = IdOrcamento;
                _args[4] = UserToken;
                return base.BeginInvoke("ExcluaOrcamento", _args, callback, asyncState);
            }
            
            /// <summary>
            /// The reply carries no value, but EndInvoke must still be called to complete the call
            /// and raise any fault the server returned.
            /// </summary>
            public void EndExcluaOrcamento(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                this.EndInvoke("ExcluaOrcamento", _args, result);
            }
            
            public System.IAsyncResult BeginObtenhaEtapasDeOrcamento(string IDApp, long CodigoUser, string UserToken, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[3];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = UserToken;
                return base.BeginInvoke("ObtenhaEtapasDeOrcamento", _args, callback, asyncState);
            }
            
            public EtapaDeFluxoOrcamentoApp[] EndObtenhaEtapasDeOrcamento(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                EtapaDeFluxoOrcamentoApp[] _result = ((EtapaDeFluxoOrcamentoApp[])(this.EndInvoke("ObtenhaEtapasDeOrcamento", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetOrcamentos(string IDApp, long CodigoUser, string Token, int VersaoApp, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[4];
                _args[0] = IDApp;
                _args[1] = CodigoUser;
                _args[2] = Token;
                _args[3] = VersaoApp;
                return base.BeginInvoke("GetOrcamentos", _args, callback, asyncState);
            }
            
            public OrcamentoApp[] EndGetOrcamentos(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                OrcamentoApp[] _result = ((OrcamentoApp[])(this.EndInvoke("GetOrcamentos", _args, result)));
                return _result;
            }
        }
    }
}
