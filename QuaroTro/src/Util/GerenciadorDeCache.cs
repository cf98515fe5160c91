/*
 * A process-wide holder around a Microsoft.Extensions.Caching MemoryCache, created lazily with
 * default options. It also exposes two lazily built facades. CacheDePaginas keeps Page instances
 * in a static HashSet and rebuilds the main menu page whenever that page appears. CacheDeRelatorio
 * stores four report view models in the MemoryCache under fixed string keys, each written with a
 * 30-minute absolute expiry. Both facades reach the MemoryCache through Instancia, so building
 * either one also builds the singleton. None of these lazy initialisations use a lock.
 */
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using QuaroTro.Telas.Views;
using Xamarin.Forms;

namespace QuaroTro.Util
{
    public class GerenciadorDeCache:IDisposable
    {
               
        /// <summary>
        /// The constructor is private, so Instancia is the only way to get an instance, and every
        /// caller shares one MemoryCache.
        /// </summary>
        private GerenciadorDeCache()
        {
            var options = new MemoryCacheOptions();
            CacheInterno = new MemoryCache(options);
        }

        private static GerenciadorDeCache _instancia;
        private static CacheDePaginas _cacheDePaginas;
        private static CacheDeRelatorio cacheDeRelatorio;

        public static CacheDePaginas Paginas =>
            _cacheDePaginas ?? (_cacheDePaginas = new CacheDePaginas());

        public static CacheDeRelatorio Relatorio =>
            cacheDeRelatorio ?? (cacheDeRelatorio = new CacheDeRelatorio());

        /// <summary>
        /// Created on first access with a plain null check, so two threads starting at the same
        /// time could each build one.
        /// </summary>
        public static GerenciadorDeCache Instancia {
            get
            {
                if (_instancia == null)
                    _instancia = new GerenciadorDeCache();
                return _instancia;
            }
        }                

        private IMemoryCache CacheInterno;
             
        /// <summary>
        /// Disposes the shared MemoryCache but leaves _instancia set. Instancia keeps returning
        /// this same object after Dispose.
        /// </summary>
        public void Dispose() =>
            CacheInterno.Dispose();

        /// <summary>
        /// Keys the entry by the Type object of TCache, not by a string. Lookups must use that same
        /// Type to find it.
        /// </summary>
        private void Adicionar<TCache, T>(T objeto) =>
            CacheInterno.Set(typeof(TCache), objeto);

        /// <summary>
        /// This TimeSpan overload sets an absolute expiration measured from the moment of the call.
        /// </summary>
        private void Adicionar<TCache, T>(T objeto, TimeSpan duracao) =>
            CacheInterno.Set(typeof(TCache), objeto, duracao);

        private void Adicionar<T>(object chave, T objeto) =>
            CacheInterno.Set(chave, objeto);

        private void Adicionar<T>(object chave, T objeto, TimeSpan duracao) =>
            CacheInterno.Set(chave, objeto, duracao);

        /// <summary>
        /// Returns default(T), which is null for the view models here, when the key is missing or
        /// has expired.
        /// </summary>
        private T Obter<TCache, T>(TCache chave) =>
            CacheInterno.Get<T>(chave);

        private void Remover<TChave>(TChave chave) => CacheInterno.Remove(chave);

        public class CacheDePaginas
        {
            internal CacheDePaginas()
            {
                // Looks up the string key nameof(CacheDePaginas). If nothing is found, it
                // registers the static page set under the Type key.
                if (!GerenciadorDeCache.Instancia.CacheInterno.TryGetValue(nameof(CacheDePaginas), out HashSet<Page> paginas))
                    GerenciadorDeCache.Instancia.Adicionar<CacheDePaginas, HashSet<Page>>(cacheDePaginas);
            }

            /// <summary>
            /// Resets the set to a single new main menu page with a fresh view model. It then
            /// subscribes to Application.Current.PageAppearing. Each call adds its own handler.
            /// </summary>
            public void AdicionePaginasPrincipais()
            {
                try
                {  
                    cacheDePaginas.Clear();
                    cacheDePaginas.Add(new MenuPrincipalPage { BindingContext = new MenuPrincipalViewModel() });
                    Application.Current.PageAppearing += (sender, page) =>
                    {
                        
                        // Every time a MenuPrincipalPage appears, the status bar is hidden and the
                        // cached menu is replaced with a new page and view model. Any other pages
                        // held in the set are dropped.
                        if (page is MenuPrincipalPage)
                        {
                            VelneviaNavegacao.MostrarBarraDeStatus(false);
                            cacheDePaginas.Clear();
                            cacheDePaginas.Add(new MenuPrincipalPage { BindingContext = new MenuPrincipalViewModel() });
                        }
                    };
                }
                catch (Exception ex)
                {
                    ex.TrateExcessao(false);
                }
            }

            /// <summary>
            /// This static set is shared by all CacheDePaginas instances. Pages are compared by
            /// reference, so adding the same instance twice keeps one copy.
            /// </summary>
            private static readonly HashSet<Page> cacheDePaginas = new HashSet<Page>();

            public void Adicione<TPage>(TPage pagina) where TPage : Page =>
                cacheDePaginas.Add(pagina);

            /// <summary>
            /// Returns the first page of type TPage, or null. With several matches, which one comes
            /// back depends on HashSet order.
            /// </summary>
            public TPage Obtenha<TPage>() where TPage : Page =>
                cacheDePaginas.GetFirstOrDefault(x => x is TPage) as TPage;


            /// <summary>
            /// Removes every page that is a TPage, including pages whose type derives from it.
            /// </summary>
            public void Remova<TPage>() where TPage : Page =>
                cacheDePaginas.RemoveWhere(x => x is TPage);
        }
      
        public class CacheDeRelatorio
        {

            internal CacheDeRelatorio()
            {
                
            }

            public TarefaRelatorioFotoViewModel ViewModelRelatorioFoto
            {
                get => GerenciadorDeCache.Instancia.Obter<string, TarefaRelatorioFotoViewModel>(ChaveViewModelRelatorioFoto);
                set { 
                // Writes only when the value differs from the current one. Assigning the same
                // instance again therefore does not restart the 30-minute expiry, and assigning
                // null when something is cached stores null.
                if (!object.Equals(GerenciadorDeCache.Instancia.Obter<string, TarefaRelatorioFotoViewModel>(ChaveViewModelRelatorioFoto), value))
                        GerenciadorDeCache.Instancia.Adicionar(ChaveViewModelRelatorioFoto, value, TimeSpan.FromMinutes(30));
                }
            } 
            public TarefaRelatorioQuestionarioViewModel ViewModelQuestionario
            {
                get => GerenciadorDeCache.Instancia.Obter<string, TarefaRelatorioQuestionarioViewModel>(ChaveViewModelQuestionario);
                set { 
                if (!object.Equals(GerenciadorDeCache.Instancia.Obter<string, TarefaRelatorioQuestionarioViewModel>(ChaveViewModelQuestionario), value))
                        GerenciadorDeCache.Instancia.Adicionar(ChaveViewModelQuestionario, value, TimeSpan.FromMinutes(30));
                } 
            }
            public TarefaRelatorioQuilometragemViewModel ViewModelQuilometragem
            {
                get => GerenciadorDeCache.Instancia.Obter<string, TarefaRelatorioQuilometragemViewModel>(ChaveViewModelQuilometragem);
                set
                {
                if (!object.Equals(GerenciadorDeCache.Instancia.Obter<string, TarefaRelatorioQuilometragemViewModel>(ChaveViewModelQuilometragem), value))
                        GerenciadorDeCache.Instancia.Adicionar(ChaveViewModelQuilometragem, value, TimeSpan.FromMinutes(30));
                } 
            }
            public TarefaRelatorioRelatoViewModel ViewModelRelato
            {
                get => GerenciadorDeCache.Instancia.Obter<string, TarefaRelatorioRelatoViewModel>(ChaveViewModelRelato);
                set { 
                     if(!object.Equals(GerenciadorDeCache.Instancia.Obter<string, TarefaRelatorioRelatoViewModel>(ChaveViewModelRelato), value))
                        GerenciadorDeCache.Instancia.Adicionar(ChaveViewModelRelato, value, TimeSpan.FromMinutes(30));
                } 
            }
            /// <summary>
            /// The removals run on a pool thread and nothing waits for them. A read made right
            /// after this call may still return the old view models.
            /// </summary>
            public void LimparCache() =>
                Task.Run(() =>
                {
                    var listaChave = new List<string>
                    {
                        ChaveViewModelRelatorioFoto,
                        ChaveViewModelQuestionario,
                        ChaveViewModelQuilometragem,
                        ChaveViewModelRelato
                    };
                    listaChave.ForEach(chave =>
                    {
                        GerenciadorDeCache.Instancia.Remover(chave);
                    });
                });
            
            
            /// <summary>
            /// Keys are the class name and the view model name joined by a dot, for example
            /// "CacheDeRelatorio.TarefaRelatorioFotoViewModel".
            /// </summary>
            private string ChaveViewModelRelatorioFoto => $"{nameof(CacheDeRelatorio)}.{nameof(TarefaRelatorioFotoViewModel)}";
            private string ChaveViewModelQuestionario => $"{nameof(CacheDeRelatorio)}.{nameof(TarefaRelatorioQuestionarioViewModel)}";
            private string ChaveViewModelQuilometragem => $"{nameof(CacheDeRelatorio)}.{nameof(TarefaRelatorioQuilometragemViewModel)}";
            private string ChaveViewModelRelato => $"{nameof(CacheDeRelatorio)}.{nameof(TarefaRelatorioRelatoViewModel)}";

        }
    }

}
