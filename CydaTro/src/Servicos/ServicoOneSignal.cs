/*
 * Schedules background work that reads UtilAmbiente.Ambiente.SincronizouIDOneSignal, and reports
 * errors raised while scheduling through UtilExcessao.
 */
using System;
using System.Threading.Tasks;

namespace CydaTro.Servicos
{
    public class ServicoOneSignal
    {
        public static ServicoOneSignal ObtenhaServico()
        {
            return new ServicoOneSignal();
        }

        public void RegistreIDOneSignal(string IDOneSignal)
        {
            try
            {
                // StartNew returns at once, so the catch covers scheduling only; an exception
                // inside the lambda stays on the returned task.
                Task.Factory.StartNew(() =>
                {
                    _ = UtilAmbiente.Ambiente.SincronizouIDOneSignal;
                });
            }
            catch(Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
        }
    }
}
