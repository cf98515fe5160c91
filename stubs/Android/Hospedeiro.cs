// Stand-in for the Android host itself: the UI loop (main looper), the data folder, the activities,
// receivers, alarms and the things Android shows; the phone (stubs/Aparelho) drives it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;

namespace Android
{
    public static partial class Hospedeiro
    {
        static readonly BlockingCollection<Action> Fila = new BlockingCollection<Action>();
        static readonly Action Parada = () => { };
        static int ThreadDaUi = -1;
        static string _PastaDados;

        public static event Action<string> Aviso;

        public static string PastaDados
        {
            get
            {
                if (_PastaDados == null)
                    Inicie(Environment.GetEnvironmentVariable("QUAROTRO_DADOS") ?? Path.Combine(Path.GetTempPath(), "quarotro-dados"));
                return _PastaDados;
            }
        }

        /// <summary>Counts the app's process starts; a timer of an earlier start does not run.</summary>
        internal static int Partida { get; private set; }

        /// <summary>
        /// A new start of the app's process on this data folder: the timers, alarms, activities and
        /// services of an earlier start are gone. As on Mono.Android, SpecialFolder.Personal (HOME) is
        /// its "files" folder.
        /// </summary>
        public static void Inicie(string pastaDados)
        {
            Partida++;
            CanceleAlarmes();
            lock (Atividades)
                Atividades.Clear();
            lock (ServicosRodando)
                ServicosRodando.Clear();
            pastaDados = Path.GetFullPath(pastaDados);
            Directory.CreateDirectory(Path.Combine(pastaDados, "files"));
            _PastaDados = pastaDados;
            Environment.SetEnvironmentVariable("HOME", Path.Combine(pastaDados, "files"));
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Path.Combine(pastaDados, "files"));
        }

        public static bool NaThreadDaUi => Environment.CurrentManagedThreadId == ThreadDaUi;

        public static void Poste(Action acao) => Fila.Add(acao);

        public static void Pare() => Fila.Add(Parada);

        /// <summary>Runs the UI loop on the calling thread until Pare().</summary>
        public static void RodeLaco()
        {
            var anterior = SynchronizationContext.Current;
            var threadAnterior = ThreadDaUi;
            ThreadDaUi = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new ContextoDaUi());
            try
            {
                while (true)
                {
                    var acao = Fila.Take();
                    if (acao == Parada)
                        break;
                    try
                    {
                        acao();
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("Erro no laço da UI: " + ex);
                    }
                }
            }
            finally
            {
                ThreadDaUi = threadAnterior;
                SynchronizationContext.SetSynchronizationContext(anterior);
            }
        }

        /// <summary>Runs the action on the UI loop: at once when already there, else queued.</summary>
        internal static void NaUi(Action acao)
        {
            if (NaThreadDaUi)
                acao();
            else
                Poste(acao);
        }

        internal static void Avise(string texto) => Aviso?.Invoke(texto);

        sealed class ContextoDaUi : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Poste(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (NaThreadDaUi)
                {
                    d(state);
                    return;
                }
                using (var feito = new ManualResetEventSlim())
                {
                    Poste(() => { try { d(state); } finally { feito.Set(); } });
                    feito.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        #region Atividades

        static readonly List<Activity> Atividades = new List<Activity>();

        public static Activity AtividadeCorrente
        {
            get { lock (Atividades) return Atividades.LastOrDefault(a => !a.IsFinishing); }
        }

        public static Type AtividadeInicial(params Assembly[] assemblies)
        {
            return assemblies.SelectMany(TiposDe)
                .FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        }

        public static Activity InicieAtividade(Type tipo, Intent intent = null)
        {
            Activity atividade;
            lock (Atividades)
            {
                // A single-top activity already on top is not made again.
                if (tipo.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == Content.PM.LaunchMode.SingleTop && Atividades.LastOrDefault()?.GetType() == tipo)
                    return Atividades.Last();
                atividade = (Activity)Activator.CreateInstance(tipo);
                Atividades.Add(atividade);
            }
            atividade.Intent = intent ?? new Intent(Application.Context, tipo);
            atividade.Crie(null);
            return atividade;
        }

        /// <summary>
        /// Android destroys the activity (rotation, memory) and makes it again: a new instance of its
        /// class, with its intent, whose OnCreate gets the state the old one saved.
        /// </summary>
        public static Activity Recrie(Activity atividade)
        {
            var nova = (Activity)Activator.CreateInstance(atividade.GetType());
            lock (Atividades)
            {
                Atividades.Remove(atividade);
                Atividades.Add(nova);
            }
            nova.Intent = atividade.Intent;
            nova.Crie(new OS.Bundle());
            return nova;
        }

        /// <summary>The app's process dies: every activity goes, the phone is told and the UI loop ends.</summary>
        internal static void Encerre()
        {
            lock (Atividades)
                Atividades.Clear();
            Avise("O app foi encerrado");
            Pare();
        }

        internal static void Termine(Activity atividade)
        {
            lock (Atividades)
                Atividades.Remove(atividade);
        }

        internal static IEnumerable<Type> TiposDe(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        #endregion
    }
}
