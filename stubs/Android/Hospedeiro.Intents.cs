// Stand-in for the Android host: what the system does with intents, services, broadcasts, alarms,
// positions and pushes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Locations;

namespace Android
{
    public static partial class Hospedeiro
    {
        /// <summary>The app's package, as its push receiver's filters name it.</summary>
        internal const string Pacote = "app.velnevia";

        static readonly Dictionary<string, Java.Lang.Object> Servicos = new Dictionary<string, Java.Lang.Object>();

        internal static Java.Lang.Object Servico(string nome)
        {
            lock (Servicos)
            {
                if (!Servicos.TryGetValue(nome, out var servico))
                {
                    switch (nome)
                    {
                        case Context.AlarmService: servico = new AlarmManager(); break;
                        case Context.LocationService: servico = new LocationManager(); break;
                        case Context.PowerService: servico = new OS.PowerManager(); break;
                        case Context.ConnectivityService: servico = new Net.ConnectivityManager(); break;
                        case Context.TelephonyService: servico = new Telephony.TelephonyManager(); break;
                        case Context.WifiService: servico = new Net.Wifi.WifiManager(); break;
                        case Context.InputMethodService: servico = new Views.InputMethods.InputMethodManager(); break;
                        case Context.NotificationService: servico = new NotificationManager(); break;
                        default: return null;
                    }
                    Servicos[nome] = servico;
                }
                return servico;
            }
        }

        static IEnumerable<Type> TiposDoApp() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(TiposDe);

        #region Atividades de fora

        static TaskCompletionSource<string> EscolhaDeArquivo;
        static readonly Queue<string> ArquivosGuardados = new Queue<string>();

        /// <summary>
        /// An intent for an activity of the app starts it, after the caller returns, as Android does.
        /// Any other screen (settings, dialer, share, chooser) is shown to the phone; asked for a
        /// result, it answers Canceled when the user comes back, or the file the phone picks.
        /// </summary>
        internal static void Entregue(Intent intent, Context origem, int pedido = -1)
        {
            var tipo = intent.Componente?.Tipo;
            if (tipo != null && typeof(Activity).IsAssignableFrom(tipo))
            {
                Poste(() => InicieAtividade(tipo, intent));
                return;
            }
            Avise("Abrir: " + intent);
            if (pedido < 0 || !(origem is Activity atividade))
                return;
            var alvo = intent.Action == Intent.ActionChooser ? (Intent)intent.Extra(Intent.ExtraIntent) : intent;
            if (alvo?.Action == Intent.ActionGetContent)
            {
                EscolhaArquivoAsync().ContinueWith(t => Poste(() =>
                {
                    if (t.Result == null)
                        atividade.EntregueResultado(pedido, Result.Canceled, null);
                    else
                        atividade.EntregueResultado(pedido, Result.Ok, new Intent().SetData(Net.Uri.FromFile(new Java.IO.File(t.Result))));
                }));
            }
            else
                Poste(() => atividade.EntregueResultado(pedido, Result.Canceled, null));
        }

        /// <summary>Waits for the file the phone picks (EntregueArquivo); null when it cancels.</summary>
        internal static Task<string> EscolhaArquivoAsync()
        {
            var guardado = TomeArquivoGuardado();
            if (guardado != null)
                return Task.FromResult(guardado);
            var escolha = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            Interlocked.Exchange(ref EscolhaDeArquivo, escolha)?.TrySetResult(null);
            Avise("Escolha um arquivo");
            return escolha.Task;
        }

        /// <summary>
        /// The file picker that is open returns this file (null: the user cancels); with none open, the next pick
        /// takes it (a file picker, or the camera or gallery through TomeArquivoGuardado).
        /// </summary>
        public static void EntregueArquivo(string caminho)
        {
            var escolha = Interlocked.Exchange(ref EscolhaDeArquivo, null);
            if (escolha != null)
                escolha.TrySetResult(caminho == null ? null : Path.GetFullPath(caminho));
            else if (caminho != null)
                lock (ArquivosGuardados)
                    ArquivosGuardados.Enqueue(Path.GetFullPath(caminho));
        }

        /// <summary>The file the phone picked before this pick opened, or null.</summary>
        public static string TomeArquivoGuardado()
        {
            lock (ArquivosGuardados)
                return ArquivosGuardados.Count > 0 ? ArquivosGuardados.Dequeue() : null;
        }

        #endregion

        #region Serviços

        static readonly Dictionary<Type, Service> ServicosRodando = new Dictionary<Type, Service>();
        static int Inicios;

        /// <summary>
        /// Creates the service once (OnCreate) and hands it each start (OnStartCommand), on the UI loop.
        /// As from Android 8, a plain start while no activity of the app is in front is refused.
        /// A start still queued when the process starts again dies with the old process.
        /// </summary>
        internal static ComponentName InicieServico(Intent intent, Context origem, bool primeiroPlano = false)
        {
            if (!primeiroPlano && AtividadeCorrente == null)
                throw new Java.Lang.IllegalStateException("Not allowed to start service " + intent + ": app is in background");
            var tipo = intent.Componente?.Tipo;
            if (tipo == null || !typeof(Service).IsAssignableFrom(tipo))
                return null;
            var partida = Partida;
            Poste(() =>
            {
                if (partida != Partida)
                    return;
                Service servico;
                bool novo = false;
                lock (ServicosRodando)
                {
                    if (!ServicosRodando.TryGetValue(tipo, out servico))
                    {
                        ServicosRodando[tipo] = servico = (Service)Activator.CreateInstance(tipo);
                        novo = true;
                    }
                }
                if (novo)
                    servico.OnCreate();
                servico.OnStartCommand(intent, 0, Interlocked.Increment(ref Inicios));
                if (primeiroPlano)
                    EspereStartForeground(servico);
            });
            return intent.Componente;
        }

        /// <summary>
        /// As from Android 8, a service started with StartForegroundService that has not called StartForeground
        /// within 10 seconds is stopped and the app's process crashes.
        /// </summary>
        static void EspereStartForeground(Service servico)
        {
            var partida = Partida;
            Task.Delay(10000).ContinueWith(_ => Poste(() =>
            {
                if (partida != Partida || servico.EmPrimeiroPlano || !ServicoRodando(servico.GetType()))
                    return;
                PareServico(new Intent(Application.Context, servico.GetType()));
                Avise("Context.startForegroundService() did not then call Service.startForeground(): " + servico.GetType().Name);
                Encerre();
            }));
        }

        /// <summary>Whether a running service of this class called StartForeground.</summary>
        public static bool ServicoEmPrimeiroPlano(Type tipo)
        {
            lock (ServicosRodando)
                return ServicosRodando.TryGetValue(tipo, out var servico) && servico.EmPrimeiroPlano;
        }

        /// <summary>Whether a service of this class is running (started and not stopped).</summary>
        public static bool ServicoRodando(Type tipo)
        {
            lock (ServicosRodando)
                return ServicosRodando.ContainsKey(tipo);
        }

        internal static bool PareServico(Intent intent)
        {
            var tipo = intent.Componente?.Tipo;
            Service servico;
            lock (ServicosRodando)
            {
                if (tipo == null || !ServicosRodando.TryGetValue(tipo, out servico))
                    return false;
                ServicosRodando.Remove(tipo);
            }
            Poste(servico.OnDestroy);
            return true;
        }

        #endregion

        #region Difusões

        static readonly List<(BroadcastReceiver Receptor, IntentFilter Filtro)> Registrados = new List<(BroadcastReceiver, IntentFilter)>();

        internal static void Registre(BroadcastReceiver receptor, IntentFilter filtro)
        {
            lock (Registrados)
                Registrados.Add((receptor, filtro));
        }

        /// <summary>
        /// A broadcast goes to its target class when named, else to the receivers registered at run
        /// time and to the receiver classes whose [IntentFilter] takes the action and categories.
        /// Each OnReceive runs on the UI loop.
        /// </summary>
        internal static void Difunda(Intent intent, Context contexto)
        {
            var receptores = new List<BroadcastReceiver>();
            var tipo = intent.Componente?.Tipo;
            if (tipo != null)
                receptores.Add((BroadcastReceiver)Activator.CreateInstance(tipo));
            else
            {
                lock (Registrados)
                    receptores.AddRange(Registrados.Where(r => r.Filtro.Acoes.Contains(intent.Action)).Select(r => r.Receptor));
                receptores.AddRange(TiposDoApp()
                    .Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttributes<IntentFilterAttribute>()
                        .Any(f => f.Actions.Contains(intent.Action) && intent.Categorias.All(c => f.Categories?.Contains(c) == true)))
                    .Select(t => (BroadcastReceiver)Activator.CreateInstance(t)));
            }
            foreach (var receptor in receptores)
                Poste(() => receptor.OnReceive(contexto ?? Application.Context, intent));
        }

        /// <summary>A push message as Firebase/SNS hands it to the app: the "message" extra.</summary>
        public static void EntreguePush(string json)
        {
            var intent = new Intent("com.google.android.c2dm.intent.RECEIVE").AddCategory(Pacote);
            intent.Coloque("message", json);
            Difunda(intent, Application.Context);
        }

        /// <summary>BOOT_COMPLETED to the receivers that listen for it.</summary>
        public static void Boot() => Difunda(new Intent(Intent.ActionBootCompleted), Application.Context);

        #endregion

        #region Notificações

        static readonly List<(int Id, Notification Notificacao)> Notificacoes = new List<(int, Notification)>();

        /// <summary>Keeps a posted notification shown (one with the same id replaces it); a null id clears them all.</summary>
        internal static void Mostre(int? id, Notification notificacao)
        {
            lock (Notificacoes)
            {
                Notificacoes.RemoveAll(n => id == null || n.Id == id);
                if (id != null)
                    Notificacoes.Insert(0, (id.Value, notificacao));
            }
        }

        /// <summary>
        /// The user taps the n-th notification shown (1 = the latest): its content intent is sent, and an
        /// auto-cancel notification goes. Returns what was tapped, or null when there is no such one.
        /// </summary>
        public static string ToqueNotificacao(int n)
        {
            Notification notificacao;
            lock (Notificacoes)
            {
                if (n < 1 || n > Notificacoes.Count)
                    return null;
                notificacao = Notificacoes[n - 1].Notificacao;
                if (notificacao.SomeNoToque)
                    Notificacoes.RemoveAt(n - 1);
            }
            notificacao.Toque?.Envie();
            return notificacao.ToString();
        }

        #endregion

        #region Alarmes

        static readonly Dictionary<string, Timer> Alarmes = new Dictionary<string, Timer>();

        static void CanceleAlarmes()
        {
            lock (Alarmes)
            {
                foreach (var timer in Alarmes.Values)
                    timer.Dispose();
                Alarmes.Clear();
            }
        }

        /// <summary>At the wall-clock time (ms since 1970) the pending intent fires on the UI loop.</summary>
        internal static void Agende(long quandoMillis, PendingIntent pendente)
        {
            var espera = Math.Clamp(quandoMillis - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), 0, uint.MaxValue - 1L);
            lock (Alarmes)
            {
                if (Alarmes.Remove(pendente.Chave, out var anterior))
                    anterior.Dispose();
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    lock (Alarmes)
                    {
                        if (Alarmes.TryGetValue(pendente.Chave, out var atual) && atual == timer)
                            Alarmes.Remove(pendente.Chave);
                    }
                    timer.Dispose();
                    Poste(pendente.Envie);
                });
                Alarmes[pendente.Chave] = timer;
                timer.Change(espera, Timeout.Infinite);
            }
        }

        internal static void Cancele(PendingIntent pendente)
        {
            lock (Alarmes)
            {
                if (Alarmes.Remove(pendente.Chave, out var anterior))
                    anterior.Dispose();
            }
        }

        #endregion

        #region Posição

        internal static Location Posicao { get; private set; }

        internal static event Action<Location> NovaPosicao;

        /// <summary>The position the phone's GPS reports; listeners and proximity alerts get it on the UI loop.</summary>
        public static void EntreguePosicao(double lat, double lon, float precisao = 5)
        {
            var posicao = new Location(LocationManager.GpsProvider) { Latitude = lat, Longitude = lon, Accuracy = precisao, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            Posicao = posicao;
            Poste(() => NovaPosicao?.Invoke(posicao));
        }

        #endregion

        #region Diálogos e bateria

        /// <summary>
        /// A native dialog reaches the phone as a Forms alert (the Xamarin.SendAlert message);
        /// the answer (true = positive button) comes back on the UI loop.
        /// </summary>
        internal static void Pergunte(string titulo, string mensagem, string positivo, string negativo, Action<bool> resposta)
        {
            var argumentos = new Xamarin.Forms.Internals.AlertArguments(titulo, mensagem, positivo, negativo);
            argumentos.Result.Task.ContinueWith(t => Poste(() => resposta(t.Result)));
            var pagina = Xamarin.Forms.Application.Current?.MainPage ?? new Xamarin.Forms.ContentPage();
            Xamarin.Forms.MessagingCenter.Send<Xamarin.Forms.Page, Xamarin.Forms.Internals.AlertArguments>(pagina, "Xamarin.SendAlert", argumentos);
        }

        /// <summary>The sticky battery broadcast, read from the machine's power supply when it has a battery.</summary>
        internal static Intent Bateria()
        {
            int nivel = 100, status = (int)OS.BatteryStatus.Full, plugado = (int)OS.BatteryPlugged.Ac;
            var bateria = Directory.Exists("/sys/class/power_supply") ? Directory.GetDirectories("/sys/class/power_supply", "BAT*").FirstOrDefault() : null;
            if (bateria != null && int.TryParse(Leia(Path.Combine(bateria, "capacity")), out var capacidade))
            {
                nivel = capacidade;
                var estado = Leia(Path.Combine(bateria, "status"));
                status = (int)(estado == "Charging" ? OS.BatteryStatus.Charging : estado == "Full" ? OS.BatteryStatus.Full : OS.BatteryStatus.Discharging);
                plugado = estado == "Discharging" ? 0 : (int)OS.BatteryPlugged.Ac;
            }
            var intent = new Intent(Intent.ActionBatteryChanged);
            intent.Coloque(OS.BatteryManager.ExtraLevel, nivel);
            intent.Coloque(OS.BatteryManager.ExtraScale, 100);
            intent.Coloque(OS.BatteryManager.ExtraStatus, status);
            intent.Coloque(OS.BatteryManager.ExtraPlugged, plugado);
            return intent;
        }

        static string Leia(string arquivo) => File.Exists(arquivo) ? File.ReadAllText(arquivo).Trim() : null;

        #endregion
    }
}
