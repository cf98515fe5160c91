// Stands in for NewRelic.Xamarin.Plugin (CrossNewRelicClient and its configuration): what the app records is kept
// in memory, within the offline storage size the app sets, oldest first out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NewRelic.Xamarin.Plugin
{
    public enum LogLevel
    {
        AUDIT
    }

    public enum NetworkFailure
    {
        TimedOut
    }

    public sealed record AgentStartConfiguration(bool CrashReportingEnabled, bool LoggingEnabled, LogLevel LogLevel,
        string CollectorAddress, string CrashCollectorAddress, bool AnalyticsEventEnabled, bool NetworkErrorRequestEnabled,
        bool NetworkRequestEnabled, bool InteractionTracingEnabled, bool WebViewInstrumentation, bool FedRampEnabled,
        bool OfflineStorageEnabled, bool NewEventSystemEnabled, bool BackgroundReportingEnabled);

    public static class CrossNewRelicClient
    {
        public static ClienteNewRelic Current { get; } = new ClienteNewRelic();
    }

    public sealed class ClienteNewRelic
    {
        readonly Queue<string> registros = new Queue<string>();
        long tamanho;
        long tamanhoMaximo = 100L * 1024 * 1024;
        bool capturaCorpo;
        bool eventosAnaliticos = true;
        bool tratandoExcecoes;
        string token;
        AgentStartConfiguration configuracao;
        string usuario;

        public void Start(string appToken, AgentStartConfiguration agentConfig)
        {
            token = appToken;
            configuracao = agentConfig;
        }

        public void HandleUncaughtException(bool shouldThrowFormattedException)
        {
            if (tratandoExcecoes)
                return;
            tratandoExcecoes = true;
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Guarde("exception", e.ExceptionObject.ToString());
        }

        /// <summary>In megabytes.</summary>
        public void SetMaxOfflineStorageSize(int megabytes)
        {
            tamanhoMaximo = megabytes * 1024L * 1024L;
            Guarde(null, null);
        }

        public void HttpResponseBodyCaptureEnabled(bool enabled)
        {
            capturaCorpo = enabled;
        }

        public void AnalyticsEventEnabled(bool enabled)
        {
            eventosAnaliticos = enabled;
        }

        public void SetUserId(string userId)
        {
            usuario = userId;
        }

        public void RecordBreadcrumb(string name, Dictionary<string, object> attributes)
        {
            if (eventosAnaliticos)
                Guarde("breadcrumb", name + " " + Texto(attributes));
        }

        public void RecordCustomEvent(string eventType, string eventName, Dictionary<string, object> attributes)
        {
            if (eventosAnaliticos)
                Guarde("event", eventType + " " + eventName + " " + Texto(attributes));
        }

        public void NoticeHttpTransaction(string url, string httpMethod, int statusCode, long startTime, long endTime, long bytesSent, long bytesReceived, string responseBody)
        {
            Guarde("http", $"{httpMethod} {url} {statusCode} {endTime - startTime}ms {bytesSent}/{bytesReceived}" + (capturaCorpo ? " " + responseBody : ""));
        }

        public void NoticeNetworkFailure(string url, string httpMethod, long startTime, long endTime, NetworkFailure failure)
        {
            Guarde("failure", $"{httpMethod} {url} {failure} {endTime - startTime}ms");
        }

        public void RecordException(Exception exception)
        {
            Guarde("exception", exception?.ToString());
        }

        static string Texto(Dictionary<string, object> atributos)
        {
            return atributos == null ? "" : string.Join(", ", atributos.Select(a => a.Key + "=" + a.Value));
        }

        void Guarde(string tipo, string texto)
        {
            lock (registros)
            {
                if (tipo != null)
                {
                    var registro = $"{DateTimeOffset.Now:O} {tipo} {usuario} {texto}";
                    registros.Enqueue(registro);
                    tamanho += registro.Length * sizeof(char);
                }
                while (tamanho > tamanhoMaximo && registros.Count > 0)
                    tamanho -= registros.Dequeue().Length * sizeof(char);
            }
        }
    }
}
