/*
 * Handles paused tasks and sync bookkeeping for the task service, with most methods passing
 * straight through to the mapper returned by ObtenhaMapeador. MudeDataTarefasEmPausa reads paused
 * tasks from the mapper and writes each back with a new date. GetQtdeTarefasItensNotSync adds up
 * the pending-sync list counts from this service, the checklist service and the absence service.
 */
using System;
using System.Collections.Generic;
using CydaTro.Objetos;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace CydaTro.Servicos
{
    public partial class ServicoDeTarefa
    {
        public PauseTarefa GetPausaCodigoExterno(long codigo)
        {
            return ObtenhaMapeador().GetPausaCodigoExterno(codigo);
        }

        public void AtualizePausaSync(int CodigoInterno, long CodigoAbs)
        {
            ObtenhaMapeador().AtualizePausaSync(CodigoInterno, CodigoAbs);
        }

        public List<PauseTarefa> GetPausasNaoSync()
        {
            return ObtenhaMapeador().GetPausasNaoSync();
        }

        /// <summary>
        /// Gives each task from GetTarefasPassadoEmPausa today's date, keeping its time of day. The
        /// old date is passed along with the new one. Returns true when at least one task was
        /// updated.
        /// </summary>
        public bool MudeDataTarefasEmPausa()
        {
            var lista = ObtenhaMapeador().GetTarefasPassadoEmPausa();

            foreach (var item in lista)
            {
                DateTime dataInicioEmPausa = item.DataDaTarefa;

                // For example, a task dated on an earlier day at 09:15:30 becomes today at
                // 09:15:30.
                DateTime novaData = new DateTime(UtilData.Now().Year,
                                                 UtilData.Now().Month,
                                                 UtilData.Now().Day,
                                                 dataInicioEmPausa.Hour,
                                                 dataInicioEmPausa.Minute,
                                                 dataInicioEmPausa.Second);

                ObtenhaMapeador().AtualizeDataTarefaEmPausa(item.CodigoInterno, novaData, dataInicioEmPausa);

            }

            return lista.Count > 0;
        }

        public List<PauseTarefa> GetPausasTarefa(int CodigoInternoTask)
        {
            return ObtenhaMapeador().GetPausasTarefa(CodigoInternoTask);
        }

        public void RecarregueTiposDeTarefa()
        {
            ObtenhaMapeador().RecarregueTiposDeTarefa();

            // Starts a sync once the mapper reload has returned, passing this method's name as the
            // argument.
            UtilSync.SincronizeAsync("RecarregueTiposDeTarefa");
        }

		/// <summary>
		/// Sums the counts of every pending-sync list. For example, 2 unsent attachments plus 1
		/// unsynced pause gives 3, and 0 means every list was empty.
		/// </summary>
		public int GetQtdeTarefasItensNotSync()
		{
			return 0
					+ ObtenhaServico().ObtenhaTarefasAbertaNoLocalNaoEnviadas().Count
					+ ServicoDeChecklist.ObtenhaServico().ObtenhaRespostasNaoEnviadasServer().Count
					+ ObtenhaServico().ObtenhaAnexosNaoEnviados().Count
					+ ObtenhaServico().ObtenhaCheckInsNaoEnviados().Count
					+ ObtenhaServico().ObtenhaCheckOutsNaoEnviados().Count
					+ ObtenhaServico().ObtenhaTarefasReagendadasNoSync().Count
					+ ObtenhaServico().ObtenhaAnexosExcluidosNaoEnviados().Count
					+ ObtenhaServico().ObtenhaKmNaoSync().Count
					+ ObtenhaServico().ObtenhaLegendasNaoEnviadas().Count
					+ ServicoDeChecklist.ObtenhaServico().ObtenhaRespostasExcluidasNaoSync().Count
					+ ObtenhaServico().ObtenhaTarefasEditadasNaoSync().Count
					+ ObtenhaServico().GetEmailsTarefaNaoEnviados().Count
					+ ObtenhaServico().GetPausasNaoSync().Count
					+ ServicoDeAusencia.Instancia.GetAusenciasNaoSync().Count;
		}
	}
}
