/*
 * Static wrapper over the New Relic Xamarin plugin. It starts the agent and records breadcrumbs,
 * HTTP transactions, database timings as custom events, network failures and exceptions.
 * StartService has to run first: it starts the agent for the platform, sets the user id and
 * replays breadcrumbs that were saved while offline. RecordBreadCrumb and GravaTransacaoBanco
 * merge in the logged user's data and drop blank entries. RecordBreadCrumb stores its data through
 * MapeadorDeExcessao instead of sending it when the connection status is not Conectado. Every
 * public method other than ConvertToDictionary catches its own errors and passes them to
 * UtilExcessao.TrateExcessao.
 */
using CydaTro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using NewRelic.Xamarin.Plugin;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace FenraVex.Utilidades
{
    public static class UtilNewRelic
    {
        /// <summary>
        /// Built anew on each read, so callers can add to the result freely. Reading it
        /// dereferences UserLogado, which is why callers first check UserLogado?.Codigo &gt; 0.
        /// </summary>
        public static Dictionary<string, object> DadosUsuario
        {
            get
            {
                return new Dictionary<string, object>
                {
                    ["CodigoColaborador"] = UtilAmbiente.UserLogado.Codigo,
                    ["Colaborador"] = UtilAmbiente.UserLogado.Nome
                };
            }
        }

        /// <summary>
        /// Returns true once setup completes, or false if any step threw. On a platform other than
        /// Android or iOS, no Start call is made, yet the user id is still set and true is
        /// returned.
        /// </summary>
        public static bool StartService()
        {
            try
            {
                CrossNewRelicClient.Current.HandleUncaughtException(true);

                // The flags are positional, so their meaning follows the constructor's parameter
                // order; reordering them changes which features are enabled.
                AgentStartConfiguration config = new AgentStartConfiguration(
                    true,
                    true,
                    LogLevel.AUDIT,
                    "mobile-collector.newrelic.com",
                    "mobile-crash.newrelic.com",
                    true,
                    true,
                    true,
                    false,
                    true,
                    false,
                    true,
                    false,
                    true
                );

                if (Device.RuntimePlatform == "Android")
                {
                    CrossNewRelicClient.Current.SetMaxOfflineStorageSize(10);
                    CrossNewRelicClient.Current.Start("<NEW_RELIC_ANDROID_APP_TOKEN>", config);
                    CrossNewRelicClient.Current.HttpResponseBodyCaptureEnabled(true);
                    CrossNewRelicClient.Current.AnalyticsEventEnabled(true);
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    CrossNewRelicClient.Current.Start("<NEW_RELIC_IOS_APP_TOKEN>", config);
                }

                CrossNewRelicClient.Current.SetUserId(UtilAmbiente.idApp);
                // Replay runs on a thread-pool task, so StartService does not wait for the
                // database read. Errors thrown inside the task do not reach the catch below.
                Task.Run(() =>
                {
                    AtualizeBreadCrumb();
                });
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                return false;
            }
        }

        /// <summary>
        /// name corresponde ao tipo da exceção e o Keys contem informações de contexto do registro
        /// </summary>
        public static void RecordBreadCrumb(string name, Dictionary<string, object> conteudo = null)
        {
            try
            {
                // A null conteudo gets a fresh dictionary. A caller's dictionary is changed in
                // place, because user fields and the offline marker are added to it and blank
                // entries are removed from it.
                if (conteudo == null)
                {
                    conteudo = new Dictionary<string, object>();
                }

                // If the caller already supplied CodigoColaborador or Colaborador, Add throws and
                // the method ends in the catch without recording anything.
                if (UtilAmbiente.UserLogado?.Codigo > 0)
                {
                    foreach (var item in DadosUsuario)
                    {
                        conteudo.Add(item.Key, item.Value);
                    }
                }
                // Runs after the user fields are merged, so a null user Nome is dropped too. For
                // example, with {Tela: "x", Obs: " "} and a user whose Nome is null, only Tela and
                // CodigoColaborador remain.
                conteudo = RemoveNullDictionary(conteudo);

                // Any status other than Conectado takes the offline path. The dictionary, with a
                // NewRelic marker added, is saved as text, but the breadcrumb name is not saved;
                // on replay the saved record's Codigo is used as the name.
                if (UtilAmbiente.StatusConexaoInternet != Enumeradores.StatusInternet.Conectado)
                {
                    conteudo.Add("NewRelic", true);
                    //desconectado, salvar esse dado no banco e envia-lo quando conectado
                    var mapeadorExcessao = new MapeadorDeExcessao();
                    mapeadorExcessao.SalveExcessao(new Excessao(UtilData.Now(), UtilString.DictionaryToString(conteudo), false));
                    return;
                }
                CrossNewRelicClient.Current.RecordBreadcrumb(name, conteudo);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        public static void GravaTransacao(string endpoint, long startTime, long byteSent = 0, long byteReceived = 0, object responseBody = null)
        {
            try
            {
                // Always reports a POST with status 200 ending now. startTime must therefore be in
                // Unix milliseconds. A null body is serialized as the string "null".
                CrossNewRelicClient.Current.NoticeHttpTransaction(endpoint, "POST", 200, startTime,
                DateTimeOffset.Now.ToUnixTimeMilliseconds(), byteSent, byteReceived, JsonConvert.SerializeObject(responseBody));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Os parametros do array dever ser o nome do parametro e o seu valor exemplo ("TypeDataBase", query, "TypeConnection.ReadOnly",TypeConnection.ReadOnly)
        /// </summary>
        public static void GravaTransacaoBanco(string type, string query, long startTime, object[] args)
        {
            try
            {
                var transactionTime = DateTimeOffset.Now.ToUnixTimeMilliseconds() - startTime;
                var dadosUsuario = new Dictionary<string, object>();
                if (UtilAmbiente.UserLogado?.Codigo > 0)
                {
                    foreach (var item in DadosUsuario)
                    {
                        dadosUsuario.Add(item.Key, item.Value);
                    }
                }
                // Throws for a null args, an odd-length array or a non-string key. The catch then
                // drops the whole event.
                var dictionary = ConvertToDictionary(args);
                // Blank user values are removed before TransactionTime and the args pairs are
                // added, so those later entries are kept even when null. An args key that repeats
                // an existing key makes Add throw.
                dadosUsuario = RemoveNullDictionary(dadosUsuario);
                dadosUsuario.Add("TransactionTime", transactionTime);
                if (dictionary != null)
                {
                    foreach (var item in dictionary)
                    {
                        dadosUsuario.Add(item.Key, item.Value);
                    }
                }
                CrossNewRelicClient.Current.RecordCustomEvent(type, query, dadosUsuario);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        public static void NoticeNetworkFailure(string endpoint, long startTime)
        {
            try
            {
                // Reports every failure as a GET that timed out, whatever the actual method or
                // cause.
                CrossNewRelicClient.Current.NoticeNetworkFailure(endpoint, "GET",
                    startTime, DateTimeOffset.Now.ToUnixTimeMilliseconds(), NetworkFailure.TimedOut);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        public static void RecordException(Exception ex)
        {
            try
            {
                CrossNewRelicClient.Current.RecordException(ex);
            }
            catch (Exception ex2)
            {
                UtilExcessao.TrateExcessao(ex2, false);
            }
        }

        /// <summary>
        /// Sends each breadcrumb that RecordBreadCrumb saved offline, parsing its text back into a
        /// dictionary. It does nothing while disconnected.
        /// </summary>
        private static void AtualizeBreadCrumb()
        {
            if (UtilAmbiente.StatusConexaoInternet == Enumeradores.StatusInternet.Conectado)
            {
                var mapeadorExcessao = new MapeadorDeExcessao();
                var listaExcccess = mapeadorExcessao.ObtenhaExcessoesNewRelic();
                if (listaExcccess != null && listaExcccess.Any())
                {
                    foreach (var item in listaExcccess)
                    {
                        var conteudo = UtilString.ParseStringToDictionary(item.Ex);
                        CrossNewRelicClient.Current.RecordBreadcrumb(item.Codigo.ToString(), conteudo);
                    }
                }
            }
        }

        /// <summary>
        /// Modifies and returns the same dictionary it receives. Keys are collected first and
        /// removed afterwards, because removing entries while enumerating a Dictionary throws. A
        /// value counts as blank when it is null or its ToString() is empty or whitespace.
        /// </summary>
        private static Dictionary<string, object> RemoveNullDictionary(Dictionary<string, object> conteudo)
        {
            var listaParaExcluir = new List<string>();
            foreach (var item in conteudo)
            {
                if (string.IsNullOrEmpty(item.Value?.ToString()) || string.IsNullOrWhiteSpace(item.Value?.ToString()))
                {
                    listaParaExcluir.Add(item.Key);
                }
            }
            foreach (var item in listaParaExcluir)
            {
                conteudo.Remove(item);
            }
            return conteudo;
        }

        /// <summary>
        /// Reads args as alternating keys and values: ["Tipo", 1, "Modo", "R"] gives {Tipo: 1,
        /// Modo: "R"}. A repeated key keeps its last value because the indexer is used.
        /// </summary>
        public static Dictionary<string, object> ConvertToDictionary(object[] args)
        {
            if (args.Length % 2 != 0)
            {
                throw new ArgumentException("The array must contain an even number of elements.");
            }

            var dictionary = new Dictionary<string, object>();

            for (int i = 0; i < args.Length; i += 2)
            {
                if (args[i] is string key)
                {
                    dictionary[key] = args[i + 1];
                }
                else
                {
                    throw new ArgumentException("Keys must be of type string.");
                }
            }

            return dictionary;
        }
    }
}
