using System.Collections.Generic;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Utilidades;

namespace CydaTro.Servicos
{
    /// <summary>
    /// Only stores and reads records locally. Sending them to the server happens elsewhere.
    /// </summary>
    public class ServicoDeAuditoriaRastreio
    {
        private MapeadorDeAuditoriaRastreio Mapeador { get; set; }

        public static ServicoDeAuditoriaRastreio ObtenhaServico()
        {
            return new ServicoDeAuditoriaRastreio();
        }

        public void SalveAuditoria(AuditoriaRastreio A)
        {
            ObtenhaMapeador().SalveAuditoria(A);
        }

        public List<AuditoriaRastreio> ObtenhaAuditoriasNaoEnviadas()
        {
            return ObtenhaMapeador().ObtenhaAuditoriasNaoEnviadas();
        }

        public void AtualizeAuditoriaSalvaServidor(int Codigo)
        {
            ObtenhaMapeador().AtualizeAuditoriaSalvaServidor(Codigo);
        }

        /// <summary>
        /// Public, unlike in the other services, so callers can reach the mapper directly. It is
        /// created once per service instance.
        /// </summary>
        public MapeadorDeAuditoriaRastreio ObtenhaMapeador()
        {
            if (Mapeador == null)
            {
                Mapeador = new MapeadorDeAuditoriaRastreio();
            }

            return Mapeador;
        }
    }
}
