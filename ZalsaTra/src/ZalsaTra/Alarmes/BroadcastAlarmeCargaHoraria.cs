/*
 * Handles work-schedule alarm broadcasts. OnReceive hands the intent to a thread-pool task, which
 * re-arms the tracking alarm and then reads five boolean extras, one for each schedule point. For
 * each flag that is set, the code reschedules the schedule alarms for that point, raises a
 * location request with the alarm-reset reason and raises the schedule event. The midnight point
 * also clears attachments and asks for a server sync. Exceptions go to the common handler and are
 * not rethrown.
 */
using Android.Content;
using QuaroTro.Util;
using CydaTro;
using CydaTro.SignalR;
using System;
using System.Threading.Tasks;
using static Enumeradores;

namespace ZalsaTra.Alarmes
{
    [BroadcastReceiver]
    public class BroadcastAlarmeCargaHoraria : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // StartNew moves the work off the broadcast thread, and OnReceive returns without
            // waiting for it.
            Task.Factory.StartNew(() => TrateAlarmeCargaHoraria(intent));
        }

        private void TrateAlarmeCargaHoraria(Intent I)
        {
            try
            {
                // A null intent skips everything, including re-arming the tracking alarm.
                if (I != null)
                {
                    UtilAlarme.ConfigureAlarmeRastreio();
                    // Each extra key is the enum member name in lower case. For example,
                    // CargaHoraria.InicioIntervalo is read from "iniciointervalo". A missing extra
                    // reads as false.
                    bool InicioCargaHoraria = I.GetBooleanExtra(CargaHoraria.Inicio.ToString().ToLower(), false);
                    bool InicioIntervalo = I.GetBooleanExtra(CargaHoraria.InicioIntervalo.ToString().ToLower(), false);
                    bool FimIntervalo = I.GetBooleanExtra(CargaHoraria.FimIntervalo.ToString().ToLower(), false);
                    bool FimCargaHoraria = I.GetBooleanExtra(CargaHoraria.Fim.ToString().ToLower(), false);
                    bool MeiaNoite = I.GetBooleanExtra(CargaHoraria.MeiaNoite.ToString().ToLower(), false);

                    // These are separate ifs, not else-if. An intent with several true extras runs
                    // each matching handler, in this fixed order.
                    if (InicioCargaHoraria)
                        TrateAlarmeInicioCargaHoraria();
                    if (InicioIntervalo)
                        TrateAlarmeInicioIntervalo();
                    if (FimIntervalo)
                        TrateAlarmeFimIntervalo();
                    if (FimCargaHoraria)
                        TrateAlarmeFimCargaHoraria();
                    if (MeiaNoite)
                        TrateAlarmeMeiaNoite();

                }
            }
            catch (Exception ex)
            {
                // If one handler throws, the exception is logged here and the handlers after it in
                // the sequence are skipped. Handlers that already ran keep their effects.
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Every handler follows the same order: reschedule the alarms for its point, then request
        /// a location, then raise the schedule event.
        /// </summary>
        private void TrateAlarmeInicioCargaHoraria()
        {
            UtilAlarme.ConfigureAlarmesCargaHoraria(CargaHoraria.Inicio);
            CentralDeEventos.LanceEventoSolicitacaoLocalizacao(RazaoSolicitacaoPosicao.ResetCargaHorariaPorAlarme);
            CentralDeEventos.LanceEventoCargaHoraria(CargaHoraria.Inicio);
        }

        private void TrateAlarmeInicioIntervalo()
        {
            UtilAlarme.ConfigureAlarmesCargaHoraria(CargaHoraria.InicioIntervalo);
            CentralDeEventos.LanceEventoSolicitacaoLocalizacao(RazaoSolicitacaoPosicao.ResetCargaHorariaPorAlarme);
            CentralDeEventos.LanceEventoCargaHoraria(CargaHoraria.InicioIntervalo);

        }
        private void TrateAlarmeFimIntervalo()
        {
            UtilAlarme.ConfigureAlarmesCargaHoraria(CargaHoraria.FimIntervalo);
            CentralDeEventos.LanceEventoSolicitacaoLocalizacao(RazaoSolicitacaoPosicao.ResetCargaHorariaPorAlarme);
            CentralDeEventos.LanceEventoCargaHoraria(CargaHoraria.FimIntervalo);
        }

        private void TrateAlarmeFimCargaHoraria()
        {
            UtilAlarme.ConfigureAlarmesCargaHoraria(CargaHoraria.Fim);
            CentralDeEventos.LanceEventoSolicitacaoLocalizacao(RazaoSolicitacaoPosicao.ResetCargaHorariaPorAlarme);
            CentralDeEventos.LanceEventoCargaHoraria(CargaHoraria.Fim);
        }

        private void TrateAlarmeMeiaNoite()
        {
            UtilAlarme.ConfigureAlarmesCargaHoraria(CargaHoraria.MeiaNoite);
            CentralDeEventos.LanceEventoSolicitacaoLocalizacao(RazaoSolicitacaoPosicao.ResetCargaHorariaPorAlarme);
            CentralDeEventos.LanceEventoCargaHoraria(CargaHoraria.MeiaNoite);
            // Only the midnight handler clears attachments and requests a sync, after the three
            // shared steps.
            AmbienteForms.Instancia.LimpeAnexos();
            SignalRCliente.SoliciteSync();
        }

    }
}
