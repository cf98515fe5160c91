using System.Collections.Generic;
using System.Threading.Tasks;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Utilidades;

namespace CydaTro.Servicos
{
    public class ServicoDeAlteracaoPendente
    {
        /// <summary>
        /// Each access creates a new instance, so no state is kept between calls.
        /// </summary>
        public static ServicoDeAlteracaoPendente Instancia { get { return new ServicoDeAlteracaoPendente(); } }

        /// <summary>
        /// The change is saved locally first, so it is kept even when the send fails. On-premise
        /// posts this change by REST; otherwise a SOAP sync sends all pending changes.
        /// </summary>
        public async Task ProcesseAlteracaoPendenteAsync(AlteracaoPendente alteracao)
        {
            var mapeador = MapeadorDeAlteracaoPendente.Instancia;
            mapeador.SalveAlteracaoPendente(alteracao);
            if (UtilAmbiente.ehOnPremise)
            {
                await WebServiceRest.WebServiceAlteracaoPendente.GetProcesseAlteracaoFromServerAsync(alteracao);
            }
            else
            {
                await WebServiceSoap.WebServiceAlteracaoPendente.SincronizeAsync();
            }
        }

        public List<AlteracaoPendente> ObtenhaAlteracoesPendentes()
        {
            return MapeadorDeAlteracaoPendente.Instancia.ObtenhaAlteracoesPendentes();
        }

        public void RemovaAlteracaoPendente(long CodigoAlteracao)
        {
            MapeadorDeAlteracaoPendente.Instancia.RemovaAlteracaoPendente(CodigoAlteracao);
        }
    }
}
