/*
 * Schedules the app's Android alarms through AlarmManager: tracking, the five shift events, audit,
 * sync, the SignalR session check and pending mobile notifications. ConfigureAlarme routes each
 * alarm kind to a method that picks a request code and a delay in milliseconds. That method calls
 * ConfigureAlarmaManager, which builds an explicit broadcast Intent for a receiver class, adds
 * optional extras and wraps it in a PendingIntent. SetAlarme then schedules it for now plus the
 * delay, first with SetAlarmClock and otherwise with Set. ConfigurouAlarmeRastreio is the only
 * state kept between calls.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;

using QuaroTro.Util;

using ZalsaTra.Alarmes;

using CydaTro.Objetos;
using CydaTro.Servicos;


namespace ZalsaTra
{
    public class UtilAlarme
    {
        /// <summary>
        /// Reflects the last ConfigureAlarmeRastreio run: true when a tracking interval was found,
        /// false when it was null. It stays false until that method runs, and it is public, so
        /// other code can also change it.
        /// </summary>
        public static bool ConfigurouAlarmeRastreio { get; set; } = false;

        /// <summary>
        /// Schedules six alarm kinds, with the shift alarms counted as one kind. SignalROff is not
        /// called here because it cancels the session alarm instead of scheduling one.
        /// </summary>
        public static void ConfigureTodosAlarmes()
        {
            ConfigureAlarme(Enumeradores.AlarmesAndroid.Rastreio);
            ConfigureAlarme(Enumeradores.AlarmesAndroid.CargaHoraria);
            ConfigureAlarme(Enumeradores.AlarmesAndroid.Auditoria);
            ConfigureAlarme(Enumeradores.AlarmesAndroid.Sync);
            ConfigureAlarme(Enumeradores.AlarmesAndroid.SessaoSignalR);
            ConfigureAlarme(Enumeradores.AlarmesAndroid.NotificacoesPendentes);
        }

        public static void ConfigureAlarme(Enumeradores.AlarmesAndroid Alarme)
        {
            // Values without a case here do nothing.
            switch (Alarme)
            {
                case Enumeradores.AlarmesAndroid.Rastreio:
                    ConfigureAlarmeRastreio();
                    break;

                case Enumeradores.AlarmesAndroid.Auditoria:
                    ConfigureAlarmeAuditoria();
                    break;

                case Enumeradores.AlarmesAndroid.CargaHoraria:
                    // Called with no argument, so C is null and all five shift alarms are
                    // scheduled.
                    ConfigureAlarmesCargaHoraria();
                    break;

                case Enumeradores.AlarmesAndroid.Sync:
                    ConfigureAlarmeSync();
                    break;

                case Enumeradores.AlarmesAndroid.SessaoSignalR:
                    ConfigureAlarmeValidaSessaoSignalR();
                    break;

                case Enumeradores.AlarmesAndroid.SignalROff:
                    ConfigureAlarmeSignalROff();
                    break;

                case Enumeradores.AlarmesAndroid.NotificacoesPendentes:
                    ConfigureAlarmesNotificacoesPendentes();
                    break;            
            }
        }

        private static void ConfigureAlarmesNotificacoesPendentes()
        {
            try
            {
                // Each pending notification gets its own alarm, and an empty list schedules none.
                // Because the try surrounds the whole loop, an exception on one notification stops
                // the loop, and the notifications after it are not scheduled.
                List<NotificacaoMobile> Notificacoes = ServicoDeNotificacaoMobile.Instancia.ObtenhaNotificacoesPendentes();

                foreach (var N in Notificacoes)
                    ConfigureAlarmeNotificacaoMobile(N);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// With SignalR off (log-off) the session alarm is cancelled, so it no longer reconnects.
        /// </summary>
        public static void ConfigureAlarmeSignalROff()
        {
            try
            {
                // This intent matches the one ConfigureAlarmeValidaSessaoSignalR schedules: the
                // same receiver class, no extras and request code 6. The PendingIntent therefore
                // matches the scheduled one, and Cancel can remove it.
                Intent Intt = new Intent(UtilApp.Contexto, typeof(BroadcastAlarmeSessaoSignalR));

                // Uses the same flags as ConfigureAlarmaManager: Immutable on Android 12 and
                // later, and no flags before that.
                PendingIntent P = Build.VERSION.SdkInt >= BuildVersionCodes.S ? PendingIntent.GetBroadcast(UtilApp.Contexto, 6, Intt, PendingIntentFlags.Immutable) : PendingIntent.GetBroadcast(UtilApp.Contexto, 6, Intt, 0);

                AlarmManager Alarme = (AlarmManager)UtilApp.Contexto.GetSystemService(Context.AlarmService);

                Alarme.Cancel(P);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }


        public static void ConfigureAlarmeRastreio()
        {
            try
            {
                int? IntervaloDuracaoEvento = UtilGps.ObtenhaIntervaloTimerRastreio();

                // Records whether tracking is scheduled. A null interval means tracking stays off.
                ConfigurouAlarmeRastreio = IntervaloDuracaoEvento != null;

                // An empty ExtraBool means the tracking intent carries no extras.
                if (IntervaloDuracaoEvento != null)
                    ConfigureAlarmaManager(1, IntervaloDuracaoEvento.Value, typeof(BroadcastAlarmeRastreio), "");
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// A null value schedules all five shift alarms, and a given value schedules only that one.
        /// </summary>
        public static void ConfigureAlarmesCargaHoraria(Enumeradores.CargaHoraria? C = null)
        {
            try
            {
                // A value without a case in the switch schedules nothing.
                if (C != null)
                {
                    switch (C)
                    {
                        case Enumeradores.CargaHoraria.Inicio:
                            ConfigureAlarmeInicioCargaHoraria();
                            break;
                        case Enumeradores.CargaHoraria.InicioIntervalo:
                            ConfigureAlarmeInicioIntervalo();
                            break;
                        case Enumeradores.CargaHoraria.FimIntervalo:
                            ConfigureAlarmeFimIntervalo();
                            break;
                        case Enumeradores.CargaHoraria.Fim:
                            ConfigureAlarmeFimCargaHoraria();
                            break;
                        case Enumeradores.CargaHoraria.MeiaNoite:
                            ConfigureAlarmeMeiaNoite();
                            break;
                    }
                }
                else
                    ConfigureTodosAlarmesCargaHoraria();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        private static void ConfigureTodosAlarmesCargaHoraria()
        {
            ConfigureAlarmeInicioCargaHoraria();
            ConfigureAlarmeInicioIntervalo();
            ConfigureAlarmeFimIntervalo();
            ConfigureAlarmeFimCargaHoraria();
            ConfigureAlarmeMeiaNoite();
        }

        private static void ConfigureAlarmeInicioCargaHoraria()
        {
            // A null interval leaves this event without a new alarm. Nothing here cancels an alarm
            // already scheduled under the same code.
            int? Intervalo = UtilCargaHoraria.ObtenhaIntervaloCargaHoraria(Enumeradores.CargaHoraria.Inicio);

            // Request codes 1 to 5 identify each shift alarm. The lowercased event name is sent as
            // a boolean extra set to true.
            if (Intervalo != null) ConfigureAlarmaManager(1, Intervalo.Value, typeof(BroadcastAlarmeCargaHoraria), ExtraBool: Enumeradores.CargaHoraria.Inicio.ToString().ToLower());
        }

        private static void ConfigureAlarmeInicioIntervalo()
        {
            int? Intervalo = UtilCargaHoraria.ObtenhaIntervaloCargaHoraria(Enumeradores.CargaHoraria.InicioIntervalo);

            // For example, InicioIntervalo becomes the extra name "iniciointervalo" with the value
            // true.
            if (Intervalo != null) ConfigureAlarmaManager(2, Intervalo.Value, typeof(BroadcastAlarmeCargaHoraria), ExtraBool: Enumeradores.CargaHoraria.InicioIntervalo.ToString().ToLower());
        }

        private static void ConfigureAlarmeFimIntervalo()
        {
            int? Intervalo = UtilCargaHoraria.ObtenhaIntervaloCargaHoraria(Enumeradores.CargaHoraria.FimIntervalo);

            if (Intervalo != null) ConfigureAlarmaManager(3, Intervalo.Value, typeof(BroadcastAlarmeCargaHoraria), ExtraBool: Enumeradores.CargaHoraria.FimIntervalo.ToString().ToLower());
        }

        private static void ConfigureAlarmeFimCargaHoraria()
        {
            int? Intervalo = UtilCargaHoraria.ObtenhaIntervaloCargaHoraria(Enumeradores.CargaHoraria.Fim);

            if (Intervalo != null) ConfigureAlarmaManager(4, Intervalo.Value, typeof(BroadcastAlarmeCargaHoraria), ExtraBool: Enumeradores.CargaHoraria.Fim.ToString().ToLower());
        }

        private static void ConfigureAlarmeMeiaNoite()
        {
            int? Intervalo = UtilCargaHoraria.ObtenhaIntervaloCargaHoraria(Enumeradores.CargaHoraria.MeiaNoite);

            if (Intervalo != null) ConfigureAlarmaManager(5, Intervalo.Value, typeof(BroadcastAlarmeCargaHoraria), ExtraBool: Enumeradores.CargaHoraria.MeiaNoite.ToString().ToLower());
        }

        private static void ConfigureAlarmeAuditoria()
        {
            // 900000 ms is 15 minutes. Request code 2 is shared with the break-start alarm.
            ConfigureAlarmaManager(2, 900000, typeof(BroadcastAlarmeAuditoria), "");
        }

        private static void ConfigureAlarmeSync()
        {
            // 300000 ms is 5 minutes. Request code 4 is shared with the end-of-shift alarm.
            ConfigureAlarmaManager(4, 300000, typeof(BroadcastAlarmeSync), "");
        }

        private static void ConfigureAlarmeValidaSessaoSignalR()
        {
            // 600000 ms is 10 minutes. Request code 6 is the session alarm's own.
            ConfigureAlarmaManager(6, 600000, typeof(BroadcastAlarmeSessaoSignalR), "");
        }

        /// <summary>
        /// Used for each pending notification and also callable from outside. If N.Codigo is zero
        /// or negative, ConfigureAlarmaManager leaves out the "key" extra, and the code is still
        /// used as the request code.
        /// </summary>
        public static void ConfigureAlarmeNotificacaoMobile(NotificacaoMobile N)
        {
            // The notification code is both the request code and the "key" extra. A zero or
            // negative interval means no alarm.
            if (N.IntervaloAlarmManagerAndroid > 0) ConfigureAlarmaManager(N.Codigo, N.IntervaloAlarmManagerAndroid, typeof(QuaroTro.Droid.Alarmes.BroadcastAlarmeNotificacaoMobile), ExtraInt: N.Codigo);
        }

        /// <summary>
        /// Alarms are one-shot, so each must be scheduled again to repeat. PendingIntents with the
        /// same request code and equal intent replace the earlier alarm.
        /// </summary>
        private static void ConfigureAlarmaManager(int Request, long Intervalo, Type Tipo, string ExtraBool = "", int ExtraInt = 0)
        {
            // Skips only when an environment exists and is not logged in. A null environment still
            // schedules.
            if (UtilAmbiente.Ambiente != null && !UtilAmbiente.Ambiente.EfetuoLogin)
                return;

            // The explicit intent sends the alarm straight to the receiver class named by Tipo.
            Intent Intt = new Intent(UtilApp.Contexto, Tipo);

            // The default empty string adds no boolean extra. The tracking, audit, sync, session
            // and notification alarms pass none.
            if (!string.IsNullOrEmpty(ExtraBool))
                Intt.PutExtra(ExtraBool, true);

            // The default of 0 adds no "key" extra, so only a positive value is sent.
            if (ExtraInt > 0)
                Intt.PutExtra("key", ExtraInt);

            // From Android 12 on, PendingIntents must state their mutability, so Immutable is set
            // there.
            PendingIntent P = Build.VERSION.SdkInt >= BuildVersionCodes.S ? PendingIntent.GetBroadcast(UtilApp.Contexto, Request, Intt, PendingIntentFlags.Immutable) : PendingIntent.GetBroadcast(UtilApp.Contexto, Request, Intt, 0);

            SetAlarme(P, Intervalo);
        }

        /// <summary>
        /// The result comes from AlarmManager alone. This class keeps no record of which alarms are
        /// scheduled.
        /// </summary>
        private static void SetAlarme(PendingIntent P, long Intervalo)
        {
            // Tries an exact alarm clock first. If that throws, it falls back to a plain RTC
            // wakeup alarm.
            if (!SetByClock(P, Intervalo))
                SetBySet(P, Intervalo);
        }

        /// <summary>
        /// Returns false for any exception, which is swallowed, so SetAlarme falls back to
        /// SetBySet.
        /// </summary>
        private static bool SetByClock(PendingIntent P, long Intervalo)
        {
            try
            {
                AlarmManager Alarme = (AlarmManager)UtilApp.Contexto.GetSystemService(Context.AlarmService);

                // Wall-clock time plus the interval. For example, 300000 ms fires five minutes
                // from now.
                long MomentoAcionamento = UtilData.CurrentTimeMillis + Intervalo;

                // The same PendingIntent serves as the alarm clock's show intent and as the
                // broadcast that fires when the alarm goes off.
                Alarme.SetAlarmClock(new AlarmManager.AlarmClockInfo(MomentoAcionamento, P), P);

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// This fallback has no try, so an exception reaches the caller. For the audit, sync and
        /// session alarms, no method in this class catches it, so ConfigureTodosAlarmes would stop
        /// before the alarms that come after.
        /// </summary>
        private static void SetBySet(PendingIntent P, long Intervalo)
        {
            AlarmManager Alarme = (AlarmManager)UtilApp.Contexto.GetSystemService(Context.AlarmService);

            long MomentoAcionamento = UtilData.CurrentTimeMillis + Intervalo;

            // RtcWakeup reads the trigger time as wall-clock milliseconds, matching
            // CurrentTimeMillis, and wakes the device when the alarm fires.
            Alarme.Set(AlarmType.RtcWakeup, MomentoAcionamento, P);
        }
    }
}
