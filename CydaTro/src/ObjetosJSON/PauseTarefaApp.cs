/*
 * Holds a task pause with its start and end as text, and exposes both parsed as DateTime.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;

namespace CydaTro.ObjetosJSON
{
    public class PauseTarefaApp
    {
        public long Codigo { get; set; }

        public long CodigoTarefa { get; set; }

        public string InicioPausa { get; set; }

        public string FimPausa { get; set; }

        public long Motivo { get; set; }

        public string Justificativa { get; set; }

        public bool ehPausaVigente { get; set; }

        /// <summary>
        /// TryParse uses the current culture; text that is null, empty or unparseable yields
        /// DateTime.MinValue, so a missing FimPausa also reads as MinValue in FimDate.
        /// </summary>
        public DateTime InicioDate
        {
            get
            {
                DateTime Data = DateTime.MinValue;
                DateTime.TryParse(InicioPausa, out Data);
                return Data;
            }
        }

        public DateTime FimDate
        {
            get
            {
                DateTime Data = DateTime.MinValue;
                DateTime.TryParse(FimPausa, out Data);
                return Data;
            }
        }
    }
}
