/*
 * Runs when a task's proximity alert fires. On a worker task it reads the task key from the intent
 * and loads that task, and if the task watches proximity for check-in or check-out it raises a
 * location request event with the Proximo reason.
 */
using System;
using System.Threading.Tasks;

using Android.Content;

using CydaTro.Objetos;
using CydaTro.Servicos;


namespace ZalsaTra
{
    public class GeoLocalizadorProximidadeReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent) // executado quando proximo da tarefa
        {
            Task.Run(() =>
            {
                try
                {
                    // 0 is the fallback when the extra is missing, and the Key > 0 test below
                    // treats that as no task, so nothing is looked up.
                    int? Key = intent.GetIntExtra("key", 0);

                    bool Entering = intent.GetBooleanExtra("entering", false);

                    Tarefa tarefa = Key > 0 ? ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(Key.Value) : null;

                    if (tarefa == null)
                        return;

                    if (tarefa.MonitoraProximidadeCheckin || tarefa.MonitoraProximidadeCheckout)
                    {
                        CentralDeEventos.LanceEventoSolicitacaoLocalizacao(Enumeradores.RazaoSolicitacaoPosicao.Proximo);
                    }
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
