// Stands in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes: what the app
// reports is kept in memory. Once started with Crashes, an unhandled exception is written to the data folder, so
// the next run finds it as the crash of its last session, as the service does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pacotes;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly List<Type> servicos = new List<Type>();
        static string segredo;
        static string usuario;

        public static void Start(string appSecret, params Type[] services)
        {
            lock (servicos)
            {
                segredo = appSecret;
                foreach (var servico in services.Except(servicos).ToArray())
                {
                    servicos.Add(servico);
                    if (servico == typeof(Crashes.Crashes))
                        Crashes.Crashes.Inicie();
                }
            }
        }

        public static void SetUserId(string userId)
        {
            usuario = userId;
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        static readonly List<string> eventos = new List<string>();

        public static void TrackEvent(string name)
        {
            lock (eventos) eventos.Add(name);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class ErrorReport
    {
        public string Id { get; set; }
        public DateTimeOffset AppStartTime { get; set; }
        public DateTimeOffset AppErrorTime { get; set; }
        public string StackTrace { get; set; }
    }

    public class ErrorAttachmentLog
    {
        public string FileName { get; private set; }
        public string ContentType { get; private set; }
        public byte[] Data { get; private set; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName)
        {
            return new ErrorAttachmentLog { FileName = fileName, ContentType = "text/plain", Data = System.Text.Encoding.UTF8.GetBytes(text ?? "") };
        }
    }

    public class Crashes
    {
        static readonly DateTimeOffset inicio = DateTimeOffset.Now;
        static readonly List<(Exception Erro, IDictionary<string, string> Propriedades, ErrorAttachmentLog[] Anexos)> erros = new();
        static ErrorReport ultimaSessao;

        static string Arquivo => Path.Combine(Telefone.PastaDados, "appcenter-crash.json");

        public static Task<bool> HasCrashedInLastSessionAsync()
        {
            return Task.FromResult(ultimaSessao != null);
        }

        public static Task<ErrorReport> GetLastSessionCrashReportAsync()
        {
            return Task.FromResult(ultimaSessao);
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            lock (erros) erros.Add((exception, properties, attachments));
        }

        /// <summary>Not of the SDK: the errors tracked in this run, as the service would list them.</summary>
        public static IReadOnlyList<(Exception Erro, IDictionary<string, string> Propriedades)> Registrados
        {
            get { lock (erros) return erros.Select(e => (e.Erro, e.Propriedades)).ToArray(); }
        }

        /// <summary>Takes the crash the last run left, and writes this run's, should it come.</summary>
        internal static void Inicie()
        {
            if (File.Exists(Arquivo))
            {
                ultimaSessao = JsonSerializer.Deserialize<ErrorReport>(File.ReadAllText(Arquivo));
                File.Delete(Arquivo);
            }
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                var relatorio = new ErrorReport { Id = Guid.NewGuid().ToString(), AppStartTime = inicio, AppErrorTime = DateTimeOffset.Now, StackTrace = e.ExceptionObject.ToString() };
                Directory.CreateDirectory(Telefone.PastaDados);
                File.WriteAllText(Arquivo, JsonSerializer.Serialize(relatorio));
            };
        }
    }
}
