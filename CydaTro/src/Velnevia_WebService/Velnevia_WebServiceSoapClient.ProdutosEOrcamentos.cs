/*
 * Exposes a set of the SOAP service's operations in two styles: explicit Begin/End methods that
 * forward to the channel proxy, and event-based XxxAsync methods that report through XxxCompleted
 * events. The event-based path runs as one chain. The public XxxAsync method boxes its arguments
 * into an object array and hands three cached delegates to ClientBase.InvokeAsync. OnBeginXxx
 * unboxes the arguments by position and calls the interface Begin method. When the call ends,
 * OnEndXxx calls the End method and wraps any return value in an object array. OnXxxCompleted then
 * raises XxxCompleted with those results, the error, the cancel flag and the caller's user state.
 * Each operation keeps its own delegate fields, filled on first use and then reused.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using Newtonsoft.Json;

namespace CydaTro.Velnevia_WebService
{
    public partial class Velnevia_WebServiceSoapClient : System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>, CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap
    {
        /// <summary>
        /// Begin delegate for AtualizeFotoPerfilUser. ClientBase.InvokeAsync calls it with the
        /// object array built in AtualizeFotoPerfilUserAsync, so indices 0 to 2 here must line up
        /// with the order that array lists IDApp, CodigoUser and Url.
        /// </summary>
        private System.IAsyncResult OnBeginAtualizeFotoPerfilUser(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // A reference cast: a null IDApp passes through as null, while an element of another
            // type would throw InvalidCastException.
            string IDApp = ((string)(inValues[0]));
            // Unboxing must name the exact boxed type. CodigoUser is boxed as a long by the Async
            // method, so (long) succeeds. Had an int been boxed at index 1, this cast would throw
            // InvalidCastException instead of widening.
            long CodigoUser = ((long)(inValues[1]));
            string Url = ((string)(inValues[2]));
            // The cast to the service interface is needed because the Begin/End members are
            // implemented explicitly, as the ones below show, and cannot be called on the class
            // type. The callback and asyncState come from InvokeAsync and must be passed through
            // untouched so it can detect completion.
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginAtualizeFotoPerfilUser(IDApp, CodigoUser, Url, callback, asyncState);
        }

        /// <summary>
        /// End delegate for AtualizeFotoPerfilUser, which InvokeAsync calls once the begin call
        /// completes. If the End call throws a fault or communication exception, InvokeAsync
        /// catches it and reports it as Error in the completion arguments, so it does not escape to
        /// the caller's thread.
        /// </summary>
        private object[] OnEndAtualizeFotoPerfilUser(System.IAsyncResult result)
        {
            ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndAtualizeFotoPerfilUser(result);
            // The operation returns nothing, so there are no results to carry.
            // OnAtualizeFotoPerfilUserCompleted never reads Results, which makes null acceptable
            // here.
            return null;
        }

        /// <summary>
        /// Completion callback. InvokeAsync posts it through the synchronization context captured
        /// when the Async method was called, so in a UI app the event fires on the thread that
        /// started the call.
        /// </summary>
        private void OnAtualizeFotoPerfilUserCompleted(object state)
        {
            // With no subscribers the outcome, including any Error, is dropped without being
            // raised anywhere.
            if ((this.AtualizeFotoPerfilUserCompleted != null))
            {
                // InvokeAsync posts its own InvokeAsyncCompletedEventArgs as the state, which is
                // why this downcast is expected to hold.
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs is enough because a void operation has no result.
                // Subscribers must check Error and Cancelled themselves to learn whether the
                // update happened.
                this.AtualizeFotoPerfilUserCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with a null userState. Handlers cannot tell calls apart by UserState, so it
        /// suits one outstanding AtualizeFotoPerfilUser call at a time.
        /// </summary>
        public void AtualizeFotoPerfilUserAsync(string IDApp, long CodigoUser, string Url)
        {
            this.AtualizeFotoPerfilUserAsync(IDApp, CodigoUser, Url, null);
        }

        /// <summary>
        /// userState travels untouched to the Completed event's UserState. This lets one handler
        /// that serves several concurrent calls tell which call finished.
        /// </summary>
        public void AtualizeFotoPerfilUserAsync(string IDApp, long CodigoUser, string Url, object userState)
        {
            // The three delegates are created on the first call and kept in fields. Later calls
            // reuse the same instances instead of allocating new ones.
            if ((this.onBeginAtualizeFotoPerfilUserDelegate == null))
            {
                this.onBeginAtualizeFotoPerfilUserDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginAtualizeFotoPerfilUser);
            }
            if ((this.onEndAtualizeFotoPerfilUserDelegate == null))
            {
                this.onEndAtualizeFotoPerfilUserDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndAtualizeFotoPerfilUser);
            }
            if ((this.onAtualizeFotoPerfilUserCompletedDelegate == null))
            {
                // SendOrPostCallback is the shape InvokeAsync needs for posting completion through
                // the synchronization context.
                this.onAtualizeFotoPerfilUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAtualizeFotoPerfilUserCompleted);
            }
            // The order of this argument array is the contract with OnBeginAtualizeFotoPerfilUser,
            // which reads it by position; reorder one and you must reorder the other. InvokeAsync
            // returns without waiting, and the outcome arrives only through the Completed event.
            base.InvokeAsync(this.onBeginAtualizeFotoPerfilUserDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        Url}, this.onEndAtualizeFotoPerfilUserDelegate, this.onAtualizeFotoPerfilUserCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit implementation of the interface's Begin method, forwarding straight to the
        /// channel proxy. EditorBrowsable(Advanced) hides it from default IntelliSense lists,
        /// steering callers to GetListaDeProdutosAsync.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetListaDeProdutos(string IDApp, long CodigoUser, long UltimoID, System.AsyncCallback callback, object asyncState)
        {
            // base.Channel is the proxy ClientBase builds for the service contract. Once the reply
            // or a failure is in, the proxy invokes callback.
            return base.Channel.BeginGetListaDeProdutos(IDApp, CodigoUser, UltimoID, callback, asyncState);
        }

        /// <summary>
        /// Must receive the IAsyncResult returned by the matching Begin call. It waits for the
        /// reply, then returns the deserialized array or throws the fault or communication
        /// exception raised by the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.ProdutoApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetListaDeProdutos(System.IAsyncResult result)
        {
            return base.Channel.EndGetListaDeProdutos(result);
        }

        /// <summary>
        /// Begin delegate for GetListaDeProdutos. Compared with the photo operation, index 2 holds
        /// UltimoID as a boxed long instead of a string.
        /// </summary>
        private System.IAsyncResult OnBeginGetListaDeProdutos(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long UltimoID = ((long)(inValues[2]));
            // Routed through the interface so it lands on the explicit BeginGetListaDeProdutos
            // above and from there on the channel.
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetListaDeProdutos(IDApp, CodigoUser, UltimoID, callback, asyncState);
        }

        private object[] OnEndGetListaDeProdutos(System.IAsyncResult result)
        {
            // If EndGetListaDeProdutos throws, this method never returns, and InvokeAsync reports
            // the exception with Results left null.
            CydaTro.Velnevia_WebService.ProdutoApp[] retval = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetListaDeProdutos(result);
            // The product array is wrapped as the single element of an object array. That array
            // becomes e.Results and is passed unchanged to GetListaDeProdutosCompletedEventArgs.
            return new object[] {
                    retval};
        }

        private void OnGetListaDeProdutosCompleted(object state)
        {
            // Nothing is raised when no handler is attached, so a caller that wants the product
            // list must subscribe before calling GetListaDeProdutosAsync.
            if ((this.GetListaDeProdutosCompleted != null))
            {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Unlike the void operations, the typed arguments carry e.Results, so subscribers
                // can read the returned ProdutoApp array. When Error is set, Results is null.
                this.GetListaDeProdutosCompleted(this, new CydaTro.Velnevia_WebService.GetListaDeProdutosCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards with a null userState, so every completion of this overload reports UserState
        /// as null.
        /// </summary>
        public void GetListaDeProdutosAsync(string IDApp, long CodigoUser, long UltimoID)
        {
            this.GetListaDeProdutosAsync(IDApp, CodigoUser, UltimoID, null);
        }

        /// <summary>
        /// Same lazy-delegate pattern as AtualizeFotoPerfilUserAsync, but with its own three
        /// fields. One operation's delegates never serve another.
        /// </summary>
        public void GetListaDeProdutosAsync(string IDApp, long CodigoUser, long UltimoID, object userState)
        {
            if ((this.onBeginGetListaDeProdutosDelegate == null))
            {
                this.onBeginGetListaDeProdutosDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetListaDeProdutos);
            }
            if ((this.onEndGetListaDeProdutosDelegate == null))
            {
                this.onEndGetListaDeProdutosDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetListaDeProdutos);
            }
            if ((this.onGetListaDeProdutosCompletedDelegate == null))
            {
                this.onGetListaDeProdutosCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetListaDeProdutosCompleted);
            }
            // Three elements in the order IDApp, CodigoUser, UltimoID, matching the indices read
            // in OnBeginGetListaDeProdutos.
            base.InvokeAsync(this.onBeginGetListaDeProdutosDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        UltimoID}, this.onEndGetListaDeProdutosDelegate, this.onGetListaDeProdutosCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes only IDApp and CodigoUser, so the event-based path for GetCategoriasDeProduto
        /// boxes a two-element array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetCategoriasDeProduto(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState)
        {
            // Passes callback and asyncState through, so InvokeAsync sees completion of this exact
            // call.
            return base.Channel.BeginGetCategoriasDeProduto(IDApp, CodigoUser, callback, asyncState);
        }

        /// <summary>
        /// Waits for and returns the ProdutoCategoriaApp array, or rethrows whatever failure the
        /// call produced.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.ProdutoCategoriaApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetCategoriasDeProduto(System.IAsyncResult result)
        {
            return base.Channel.EndGetCategoriasDeProduto(result);
        }

        /// <summary>
        /// Reads only indices 0 and 1. The array built in GetCategoriasDeProdutoAsync has exactly
        /// these two elements.
        /// </summary>
        private System.IAsyncResult OnBeginGetCategoriasDeProduto(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetCategoriasDeProduto(IDApp, CodigoUser, callback, asyncState);
        }

        private object[] OnEndGetCategoriasDeProduto(System.IAsyncResult result)
        {
            // Any exception from the End call surfaces in the completion arguments as Error, not
            // here.
            CydaTro.Velnevia_WebService.ProdutoCategoriaApp[] retval = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetCategoriasDeProduto(result);
            // Single-element wrapper so the typed event args can expose the categories through
            // e.Results.
            return new object[] {
                    retval};
        }

        private void OnGetCategoriasDeProdutoCompleted(object state)
        {
            // The event field is read twice, once in the test and once in the raise. A handler
            // removed on another thread between the two could leave the second read null.
            if ((this.GetCategoriasDeProdutoCompleted != null))
            {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // GetCategoriasDeProdutoCompletedEventArgs receives the raw results array together
                // with the error, cancel flag and user state.
                this.GetCategoriasDeProdutoCompleted(this, new CydaTro.Velnevia_WebService.GetCategoriasDeProdutoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload with no caller state.
        /// </summary>
        public void GetCategoriasDeProdutoAsync(string IDApp, long CodigoUser)
        {
            this.GetCategoriasDeProdutoAsync(IDApp, CodigoUser, null);
        }

        /// <summary>
        /// The three delegate fields are filled independently, so if only one were null, only that
        /// one would be recreated.
        /// </summary>
        public void GetCategoriasDeProdutoAsync(string IDApp, long CodigoUser, object userState)
        {
            if ((this.onBeginGetCategoriasDeProdutoDelegate == null))
            {
                this.onBeginGetCategoriasDeProdutoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetCategoriasDeProduto);
            }
            if ((this.onEndGetCategoriasDeProdutoDelegate == null))
            {
                this.onEndGetCategoriasDeProdutoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetCategoriasDeProduto);
            }
            if ((this.onGetCategoriasDeProdutoCompletedDelegate == null))
            {
                this.onGetCategoriasDeProdutoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCategoriasDeProdutoCompleted);
            }
            // Two-element array; adding a parameter to the operation means extending both this
            // array and the reads in OnBeginGetCategoriasDeProduto.
            base.InvokeAsync(this.onBeginGetCategoriasDeProdutoDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndGetCategoriasDeProdutoDelegate, this.onGetCategoriasDeProdutoCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit Begin for GetTemplatesDeProduto, with the same two arguments as the category
        /// operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetTemplatesDeProduto(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState)
        {
            // Forwards unchanged to the channel proxy.
            return base.Channel.BeginGetTemplatesDeProduto(IDApp, CodigoUser, callback, asyncState);
        }

        /// <summary>
        /// Returns the TemplateProdutoApp array received from the service once the asynchronous
        /// call has finished.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.TemplateProdutoApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetTemplatesDeProduto(System.IAsyncResult result)
        {
            return base.Channel.EndGetTemplatesDeProduto(result);
        }

        /// <summary>
        /// Unboxes IDApp and CodigoUser from positions 0 and 1, as placed by
        /// GetTemplatesDeProdutoAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetTemplatesDeProduto(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetTemplatesDeProduto(IDApp, CodigoUser, callback, asyncState);
        }

        private object[] OnEndGetTemplatesDeProduto(System.IAsyncResult result)
        {
            // Called on completion by InvokeAsync, not by user code, so the IAsyncResult here is
            // the one the begin delegate returned.
            CydaTro.Velnevia_WebService.TemplateProdutoApp[] retval = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetTemplatesDeProduto(result);
            // Template array wrapped for transport through InvokeAsync's object[] results.
            return new object[] {
                    retval};
        }

        private void OnGetTemplatesDeProdutoCompleted(object state)
        {
            // Skips event creation entirely when nobody listens.
            if ((this.GetTemplatesDeProdutoCompleted != null))
            {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Subscribers get the template array via the typed arguments' results, along with
                // Error and Cancelled.
                this.GetTemplatesDeProdutoCompleted(this, new CydaTro.Velnevia_WebService.GetTemplatesDeProdutoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Delegates to the userState overload with null.
        /// </summary>
        public void GetTemplatesDeProdutoAsync(string IDApp, long CodigoUser)
        {
            this.GetTemplatesDeProdutoAsync(IDApp, CodigoUser, null);
        }

        /// <summary>
        /// Lazily binds the begin, end and completion delegates for templates, then starts the
        /// call.
        /// </summary>
        public void GetTemplatesDeProdutoAsync(string IDApp, long CodigoUser, object userState)
        {
            if ((this.onBeginGetTemplatesDeProdutoDelegate == null))
            {
                this.onBeginGetTemplatesDeProdutoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetTemplatesDeProduto);
            }
            if ((this.onEndGetTemplatesDeProdutoDelegate == null))
            {
                this.onEndGetTemplatesDeProdutoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetTemplatesDeProduto);
            }
            if ((this.onGetTemplatesDeProdutoCompletedDelegate == null))
            {
                this.onGetTemplatesDeProdutoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTemplatesDeProdutoCompleted);
            }
            // Argument order IDApp, CodigoUser must match OnBeginGetTemplatesDeProduto.
            base.InvokeAsync(this.onBeginGetTemplatesDeProdutoDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndGetTemplatesDeProdutoDelegate, this.onGetTemplatesDeProdutoCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit Begin for ObtenhaQuantidadeEmEstoque, which adds CodigoProduto as a third long
        /// argument.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginObtenhaQuantidadeEmEstoque(string IDApp, long CodigoUser, long CodigoProduto, System.AsyncCallback callback, object asyncState)
        {
            // The request carries IDApp, CodigoUser and CodigoProduto in that order.
            return base.Channel.BeginObtenhaQuantidadeEmEstoque(IDApp, CodigoUser, CodigoProduto, callback, asyncState);
        }

        /// <summary>
        /// Returns a decimal instead of an array, the only scalar result among these operations.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        decimal CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndObtenhaQuantidadeEmEstoque(System.IAsyncResult result)
        {
            return base.Channel.EndObtenhaQuantidadeEmEstoque(result);
        }

        /// <summary>
        /// Three long-or-string reads. CodigoProduto must have been boxed as a long for the unbox
        /// at index 2 to succeed.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaQuantidadeEmEstoque(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoProduto = ((long)(inValues[2]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginObtenhaQuantidadeEmEstoque(IDApp, CodigoUser, CodigoProduto, callback, asyncState);
        }

        private object[] OnEndObtenhaQuantidadeEmEstoque(System.IAsyncResult result)
        {
            // The decimal comes back by value from the End call.
            decimal retval = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndObtenhaQuantidadeEmEstoque(result);
            // Boxing the decimal into the array lets it travel through the same object[] results
            // path as the array-returning operations.
            return new object[] {
                    retval};
        }

        private void OnObtenhaQuantidadeEmEstoqueCompleted(object state)
        {
            // The completion is ignored when ObtenhaQuantidadeEmEstoqueCompleted has no handlers.
            if ((this.ObtenhaQuantidadeEmEstoqueCompleted != null))
            {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // The typed event args receive the array that holds the boxed decimal, plus error
                // and cancel state.
                this.ObtenhaQuantidadeEmEstoqueCompleted(this, new CydaTro.Velnevia_WebService.ObtenhaQuantidadeEmEstoqueCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload without caller state.
        /// </summary>
        public void ObtenhaQuantidadeEmEstoqueAsync(string IDApp, long CodigoUser, long CodigoProduto)
        {
            this.ObtenhaQuantidadeEmEstoqueAsync(IDApp, CodigoUser, CodigoProduto, null);
        }

        /// <summary>
        /// Creates and caches the stock-query delegates on first use, then issues the call.
        /// </summary>
        public void ObtenhaQuantidadeEmEstoqueAsync(string IDApp, long CodigoUser, long CodigoProduto, object userState)
        {
            if ((this.onBeginObtenhaQuantidadeEmEstoqueDelegate == null))
            {
                this.onBeginObtenhaQuantidadeEmEstoqueDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaQuantidadeEmEstoque);
            }
            if ((this.onEndObtenhaQuantidadeEmEstoqueDelegate == null))
            {
                this.onEndObtenhaQuantidadeEmEstoqueDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaQuantidadeEmEstoque);
            }
            if ((this.onObtenhaQuantidadeEmEstoqueCompletedDelegate == null))
            {
                this.onObtenhaQuantidadeEmEstoqueCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaQuantidadeEmEstoqueCompleted);
            }
            // IDApp, CodigoUser and CodigoProduto are boxed here in the positions
            // OnBeginObtenhaQuantidadeEmEstoque reads.
            base.InvokeAsync(this.onBeginObtenhaQuantidadeEmEstoqueDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoProduto}, this.onEndObtenhaQuantidadeEmEstoqueDelegate, this.onObtenhaQuantidadeEmEstoqueCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit Begin for GetCustosAdicionaisProduto, taking IDApp and CodigoUser only.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetCustosAdicionaisProduto(string IDApp, long CodigoUser, System.AsyncCallback callback, object asyncState)
        {
            // Straight forward to the channel.
            return base.Channel.BeginGetCustosAdicionaisProduto(IDApp, CodigoUser, callback, asyncState);
        }

        /// <summary>
        /// Returns the ProdutoCustoAdicionalApp array from the finished call, or throws its
        /// failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.ProdutoCustoAdicionalApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetCustosAdicionaisProduto(System.IAsyncResult result)
        {
            return base.Channel.EndGetCustosAdicionaisProduto(result);
        }

        /// <summary>
        /// Mirrors the two-argument layout built by GetCustosAdicionaisProdutoAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetCustosAdicionaisProduto(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginGetCustosAdicionaisProduto(IDApp, CodigoUser, callback, asyncState);
        }

        private object[] OnEndGetCustosAdicionaisProduto(System.IAsyncResult result)
        {
            // Runs after the begin call signals completion; a thrown exception becomes the event's
            // Error.
            CydaTro.Velnevia_WebService.ProdutoCustoAdicionalApp[] retval = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndGetCustosAdicionaisProduto(result);
            // One-element results array for the typed completion arguments.
            return new object[] {
                    retval};
        }

        private void OnGetCustosAdicionaisProdutoCompleted(object state)
        {
            // No handler, no event.
            if ((this.GetCustosAdicionaisProdutoCompleted != null))
            {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Passes results, error, cancel flag and user state to
                // GetCustosAdicionaisProdutoCompletedEventArgs.
                this.GetCustosAdicionaisProdutoCompleted(this, new CydaTro.Velnevia_WebService.GetCustosAdicionaisProdutoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void GetCustosAdicionaisProdutoAsync(string IDApp, long CodigoUser)
        {
            this.GetCustosAdicionaisProdutoAsync(IDApp, CodigoUser, null);
        }

        /// <summary>
        /// Same caching of three delegates, in fields reserved for this operation.
        /// </summary>
        public void GetCustosAdicionaisProdutoAsync(string IDApp, long CodigoUser, object userState)
        {
            if ((this.onBeginGetCustosAdicionaisProdutoDelegate == null))
            {
                this.onBeginGetCustosAdicionaisProdutoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginGetCustosAdicionaisProduto);
            }
            if ((this.onEndGetCustosAdicionaisProdutoDelegate == null))
            {
                this.onEndGetCustosAdicionaisProdutoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndGetCustosAdicionaisProduto);
            }
            if ((this.onGetCustosAdicionaisProdutoCompletedDelegate == null))
            {
                this.onGetCustosAdicionaisProdutoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCustosAdicionaisProdutoCompleted);
            }
            // Two-element argument array in the order read by OnBeginGetCustosAdicionaisProduto.
            base.InvokeAsync(this.onBeginGetCustosAdicionaisProdutoDelegate, new object[] {
                        IDApp,
                        CodigoUser}, this.onEndGetCustosAdicionaisProdutoDelegate, this.onGetCustosAdicionaisProdutoCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit Begin for SalveEditeOrcamento, which sends a whole OrcamentoApp object with
        /// IDApp and UserToken rather than separate ids.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginSalveEditeOrcamento(string IDApp, CydaTro.Velnevia_WebService.OrcamentoApp O, string UserToken, System.AsyncCallback callback, object asyncState)
        {
            // O goes to the channel as is, to be serialized into the request message.
            return base.Channel.BeginSalveEditeOrcamento(IDApp, O, UserToken, callback, asyncState);
        }

        /// <summary>
        /// Returns the RetornoSalvaOrcamento object sent back by the service.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.RetornoSalvaOrcamento CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndSalveEditeOrcamento(System.IAsyncResult result)
        {
            return base.Channel.EndSalveEditeOrcamento(result);
        }

        /// <summary>
        /// Index 1 holds the OrcamentoApp and index 2 the token, matching SalveEditeOrcamentoAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSalveEditeOrcamento(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            // A reference cast: a null O passes through as null, while an object of another type
            // would throw InvalidCastException.
            CydaTro.Velnevia_WebService.OrcamentoApp O = ((CydaTro.Velnevia_WebService.OrcamentoApp)(inValues[1]));
            string UserToken = ((string)(inValues[2]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginSalveEditeOrcamento(IDApp, O, UserToken, callback, asyncState);
        }

        private object[] OnEndSalveEditeOrcamento(System.IAsyncResult result)
        {
            // Single result object, not an array, from the save call.
            CydaTro.Velnevia_WebService.RetornoSalvaOrcamento retval = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndSalveEditeOrcamento(result);
            // Wrapped like the other results so SalveEditeOrcamentoCompletedEventArgs can take it
            // from e.Results.
            return new object[] {
                    retval};
        }

        private void OnSalveEditeOrcamentoCompleted(object state)
        {
            // Without a handler, the save outcome and any error go unreported.
            if ((this.SalveEditeOrcamentoCompleted != null))
            {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Handlers read the RetornoSalvaOrcamento through the typed args, after checking
                // Error.
                this.SalveEditeOrcamentoCompleted(this, new CydaTro.Velnevia_WebService.SalveEditeOrcamentoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts the save with no caller state.
        /// </summary>
        public void SalveEditeOrcamentoAsync(string IDApp, CydaTro.Velnevia_WebService.OrcamentoApp O, string UserToken)
        {
            this.SalveEditeOrcamentoAsync(IDApp, O, UserToken, null);
        }

        /// <summary>
        /// Caches this operation's delegates on first use, then starts the save.
        /// </summary>
        public void SalveEditeOrcamentoAsync(string IDApp, CydaTro.Velnevia_WebService.OrcamentoApp O, string UserToken, object userState)
        {
            if ((this.onBeginSalveEditeOrcamentoDelegate == null))
            {
                this.onBeginSalveEditeOrcamentoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginSalveEditeOrcamento);
            }
            if ((this.onEndSalveEditeOrcamentoDelegate == null))
            {
                this.onEndSalveEditeOrcamentoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndSalveEditeOrcamento);
            }
            if ((this.onSalveEditeOrcamentoCompletedDelegate == null))
            {
                this.onSalveEditeOrcamentoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSalveEditeOrcamentoCompleted);
            }
            // The OrcamentoApp reference itself sits in the array; OnBeginSalveEditeOrcamento
            // receives that same instance.
            base.InvokeAsync(this.onBeginSalveEditeOrcamentoDelegate, new object[] {
                        IDApp,
                        O,
                        UserToken}, this.onEndSalveEditeOrcamentoDelegate, this.onSalveEditeOrcamentoCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit Begin for ExcluaOrcamento, with five arguments: two string values, two longs
        /// and a Guid.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginExcluaOrcamento(string IDApp, long CodigoUser, long CodigoOrcamento, System.Guid IdOrcamento, string UserToken, System.AsyncCallback callback, object asyncState)
        {
            // Arguments go to the channel in the contract's order.
            return base.Channel.BeginExcluaOrcamento(IDApp, CodigoUser, CodigoOrcamento, IdOrcamento, UserToken, callback, asyncState);
        }

        /// <summary>
        /// Void End: it returns nothing but still throws if the call failed, which is the only way
        /// a failure is seen.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndExcluaOrcamento(System.IAsyncResult result)
        {
            // Completing the call through End is what surfaces a fault, even though no value comes
            // back.
            base.Channel.EndExcluaOrcamento(result);
        }

        /// <summary>
        /// Begin delegate reading all five positions of the array from ExcluaOrcamentoAsync.
        /// </summary>
        private System.IAsyncResult OnBeginExcluaOrcamento(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            long CodigoOrcamento = ((long)(inValues[2]));
            // Guid is a struct boxed into the array, so the element must be a boxed System.Guid. A
            // string holding a Guid's text would fail this unbox.
            System.Guid IdOrcamento = ((System.Guid)(inValues[3]));
            // UserToken sits last, at index 4, after the Guid.
            string UserToken = ((string)(inValues[4]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginExcluaOrcamento(IDApp, CodigoUser, CodigoOrcamento, IdOrcamento, UserToken, callback, asyncState);
        }

        /// <summary>
        /// End delegate for a void operation, so it only completes the call.
        /// </summary>
        private object[] OnEndExcluaOrcamento(System.IAsyncResult result)
        {
            ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndExcluaOrcamento(result);
            // No results for a void operation. OnExcluaOrcamentoCompleted does not read Results.
            return null;
        }

        private void OnExcluaOrcamentoCompleted(object state)
        {
            // Skips raising when no handler is attached.
            if ((this.ExcluaOrcamentoCompleted != null))
            {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs, as for the photo update, because nothing is
                // returned. Success is shown only by Error being null and Cancelled false.
                this.ExcluaOrcamentoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload passing a null userState.
        /// </summary>
        public void ExcluaOrcamentoAsync(string IDApp, long CodigoUser, long CodigoOrcamento, System.Guid IdOrcamento, string UserToken)
        {
            this.ExcluaOrcamentoAsync(IDApp, CodigoUser, CodigoOrcamento, IdOrcamento, UserToken, null);
        }

        /// <summary>
        /// Builds the deletion delegates once and issues the call.
        /// </summary>
        public void ExcluaOrcamentoAsync(string IDApp, long CodigoUser, long CodigoOrcamento, System.Guid IdOrcamento, string UserToken, object userState)
        {
            if ((this.onBeginExcluaOrcamentoDelegate == null))
            {
                this.onBeginExcluaOrcamentoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginExcluaOrcamento);
            }
            if ((this.onEndExcluaOrcamentoDelegate == null))
            {
                this.onEndExcluaOrcamentoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndExcluaOrcamento);
            }
            if ((this.onExcluaOrcamentoCompletedDelegate == null))
            {
                this.onExcluaOrcamentoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExcluaOrcamentoCompleted);
            }
            // Five elements whose order must match the index reads in OnBeginExcluaOrcamento.
            base.InvokeAsync(this.onBeginExcluaOrcamentoDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        CodigoOrcamento,
                        IdOrcamento,
                        UserToken}, this.onEndExcluaOrcamentoDelegate, this.onExcluaOrcamentoCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit Begin for ObtenhaEtapasDeOrcamento, taking IDApp, CodigoUser and UserToken.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginObtenhaEtapasDeOrcamento(string IDApp, long CodigoUser, string UserToken, System.AsyncCallback callback, object asyncState)
        {
            // Forwards to the channel with callback and state intact.
            return base.Channel.BeginObtenhaEtapasDeOrcamento(IDApp, CodigoUser, UserToken, callback, asyncState);
        }

        /// <summary>
        /// Returns the EtapaDeFluxoOrcamentoApp array from the completed call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.EtapaDeFluxoOrcamentoApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndObtenhaEtapasDeOrcamento(System.IAsyncResult result)
        {
            return base.Channel.EndObtenhaEtapasDeOrcamento(result);
        }

        /// <summary>
        /// UserToken is read from index 2 as a string, the third element boxed by
        /// ObtenhaEtapasDeOrcamentoAsync.
        /// </summary>
        private System.IAsyncResult OnBeginObtenhaEtapasDeOrcamento(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string IDApp = ((string)(inValues[0]));
            long CodigoUser = ((long)(inValues[1]));
            string UserToken = ((string)(inValues[2]));
            return ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).BeginObtenhaEtapasDeOrcamento(IDApp, CodigoUser, UserToken, callback, asyncState);
        }

        private object[] OnEndObtenhaEtapasDeOrcamento(System.IAsyncResult result)
        {
            // Exceptions thrown here are reported through the completion args' Error.
            CydaTro.Velnevia_WebService.EtapaDeFluxoOrcamentoApp[] retval = ((CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap)(this)).EndObtenhaEtapasDeOrcamento(result);
            // The array is wrapped as the single result element.
            return new object[] {
                    retval};
        }

        private void OnObtenhaEtapasDeOrcamentoCompleted(object state)
        {
            // No event without subscribers.
            if ((this.ObtenhaEtapasDeOrcamentoCompleted != null))
            {
                System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // The typed args carry the result array with the error, cancel and user state.
                this.ObtenhaEtapasDeOrcamentoCompleted(this, new CydaTro.Velnevia_WebService.ObtenhaEtapasDeOrcamentoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// No caller state.
        /// </summary>
        public void ObtenhaEtapasDeOrcamentoAsync(string IDApp, long CodigoUser, string UserToken)
        {
            this.ObtenhaEtapasDeOrcamentoAsync(IDApp, CodigoUser, UserToken, null);
        }

        /// <summary>
        /// Lazily creates this operation's three delegates, then calls InvokeAsync.
        /// </summary>
        public void ObtenhaEtapasDeOrcamentoAsync(string IDApp, long CodigoUser, string UserToken, object userState)
        {
            if ((this.onBeginObtenhaEtapasDeOrcamentoDelegate == null))
            {
                this.onBeginObtenhaEtapasDeOrcamentoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.BeginOperationDelegate(this.OnBeginObtenhaEtapasDeOrcamento);
            }
            if ((this.onEndObtenhaEtapasDeOrcamentoDelegate == null))
            {
                this.onEndObtenhaEtapasDeOrcamentoDelegate = new System.ServiceModel.ClientBase<CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap>.EndOperationDelegate(this.OnEndObtenhaEtapasDeOrcamento);
            }
            if ((this.onObtenhaEtapasDeOrcamentoCompletedDelegate == null))
            {
                this.onObtenhaEtapasDeOrcamentoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnObtenhaEtapasDeOrcamentoCompleted);
            }
            // The order IDApp, CodigoUser, UserToken is read positionally by
            // OnBeginObtenhaEtapasDeOrcamento.
            base.InvokeAsync(this.onBeginObtenhaEtapasDeOrcamentoDelegate, new object[] {
                        IDApp,
                        CodigoUser,
                        UserToken}, this.onEndObtenhaEtapasDeOrcamentoDelegate, this.onObtenhaEtapasDeOrcamentoCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit Begin for GetOrcamentos, which takes a Token and an int VersaoApp besides IDApp
        /// and CodigoUser.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.BeginGetOrcamentos(string IDApp, long CodigoUser, string Token, int VersaoApp, System.AsyncCallback callback, object asyncState)
        {
            // All four arguments go to the channel in the contract's order.
            return base.Channel.BeginGetOrcamentos(IDApp, CodigoUser, Token, VersaoApp, callback, asyncState);
        }

        /// <summary>
        /// Returns the OrcamentoApp array from the completed call, or throws its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CydaTro.Velnevia_WebService.OrcamentoApp[] CydaTro.Velnevia_WebService.Velnevia_WebServiceSoap.EndGetOrcamentos(System.IAsyncResult result)
        {
            // Must receive the IAsyncResult from BeginGetOrcamentos.
            return base.Channel.EndGetOrcamentos(result);
        }
    }
}
