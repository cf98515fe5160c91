using System.Collections.Generic;
using System.Threading.Tasks;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Utilidades;

namespace CydaTro.Servicos
{
    public class ServicoDeAuditoriaApp
    {
        private MapeadorDeAuditoriaApp Mapeador { get; set; }

        public static ServicoDeAuditoriaApp ObtenhaServico()
        {
            return new ServicoDeAuditoriaApp();
        }

        /// <summary>
        /// The record is saved locally before any send, so it is kept if the send fails. The sync
        /// is started without being awaited.
        /// </summary>
        public void SalveAuditoria(AuditoriaApp A)
        {
            ObtenhaMapeador().SalveAuditoria(A);

            if (UtilAmbiente.ehOnPremise)
            {
                WebserviceRest.WebServiceAuditoriaApp.SincronizeAsync();
            }
            else
            {
                WebServiceSoap.WebServiceAuditoriaApp.SincronizeAsync();
            }

        }

        public void AtualizeAuditoriaSalvaNoServidor(int Codigo)
        {
            ObtenhaMapeador().AtualizeAuditoriaSalvaNoServidor(Codigo);
        }

        public List<AuditoriaApp> ObtenhaAuditoriasNaoEnviadas()
        {
            return ObtenhaMapeador().ObtenhaAuditoriasNaoEnviadas();
        }

        /// <summary>
        /// Sent straight to the server with no local save. A false result means the logoff record
        /// exists nowhere.
        /// </summary>
        public async Task<bool> SalveAuditoriaLogoffAsync(AuditoriaApp AuditoriaLogoff)
        {
            return await SalveAuditoriaAppToServerAsync(AuditoriaLogoff);
        }

        /// <summary>
        /// On-premise installations use REST, the others SOAP. Returns whatever the web service
        /// reports.
        /// </summary>
        public async Task<bool> SalveAuditoriaAppToServerAsync(AuditoriaApp auditoria)
        {
            bool sucesso = false;

            if (UtilAmbiente.ehOnPremise)
            {
                sucesso = await WebserviceRest.WebServiceAuditoriaApp.SalveAuditoriaAppAsync(auditoria);
            }
            else
            {
                sucesso = await WebServiceSoap.WebServiceAuditoriaApp.SalveAuditoriaAppAsync(auditoria);
            }

            return sucesso;
        }

        private MapeadorDeAuditoriaApp ObtenhaMapeador()
        {
            if (Mapeador == null)
            {
                Mapeador = new MapeadorDeAuditoriaApp();
            }

            return Mapeador;
        }
    }
}
