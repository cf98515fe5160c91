/*
 * Fills a list of generic cells describing a task's pauses. The pauses are either read from
 * storage by the task's CodigoInterno or converted from the Pausas of a history record's
 * TarefaApp. Each constructor starts its load on a background task without waiting for it.
 * showRefresh stays true until the load ends, and showInfo is set when no pauses were found.
 * Errors are shown on screen, and the refresh flag is cleared whether the load succeeds or fails.
 */
using QuaroTro.Telas.Models;
using CydaTro.ObjetosJSON;
using QuaroTro;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Util;

namespace QuaroTro.Telas.ViewModels.Agenda.Relatorio
{
    public class TarefaRelatorioPausasViewModel : BaseViewModel
    {

        #region Atributos
        private bool _showInfo;
        private bool _showRefresh;

        public bool showInfo {
            get
            {
                return _showInfo;
            }
            set
            {
                SetProperty(ref _showInfo, value);
            }
        }
        public bool showRefresh
        {
            get
            {
                return _showRefresh;
            }
            set
            {
                SetProperty(ref _showRefresh, value);
            }
        }
        /// <summary>
        /// Filled from a background task through AddSafeAsync, one cell per pause.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> itensView { get; set; }
        #endregion
        #region Construtor
        public TarefaRelatorioPausasViewModel(Tarefa tarefa)
        {
            itensView = new ObservableCollection<CelulaGenericaViewModel>();
            MostrePausas(tarefa);
        }
        public TarefaRelatorioPausasViewModel(HistoricoTarefa historico)
        {
            itensView = new ObservableCollection<CelulaGenericaViewModel>();
            MostrePausasHistorico(historico);
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Waits one second and then converts each PauseTarefaApp into a PauseTarefa, copying the
        /// dates, reason and justification. This lets TituloRelatorio and TextoRelatorio build the
        /// cell title and text in the same way as for stored pauses.
        /// </summary>
        private void MostrePausasHistorico(HistoricoTarefa Historico)
        {
            showRefresh = true;
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);
                    foreach (PauseTarefaApp pause in Historico.TarefaApp.Pausas)
                    {
                        PauseTarefa p = new PauseTarefa()
                        {
                            CodigoTarefa = pause.CodigoTarefa,
                            InicioPausa = pause.InicioDate,
                            FimPausa = pause.FimDate,
                            Motivo = pause.Motivo,
                            Justificativa = pause.Justificativa
                        };
                        await this.itensView.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", p.TituloRelatorio, p.TextoRelatorio,
                                                          null, Enumeradores.IndicadorCellView.Go));
                    }
                    // Set only after every cell has been added. An exception thrown earlier skips
                    // it and leaves showInfo unchanged.
                    showInfo = Historico.TarefaApp.Pausas.Count.Equals(0);

                }
                catch (Exception e)
                {
                    UtilEx.MostreExTela(e);
                }
                finally
                {
                    showRefresh = false;
                }
            });
        }
        /// <summary>
        /// Waits 500 ms and then reads the stored pauses. Example: 3 pauses give 3 cells and
        /// showInfo false; no pauses give showInfo true.
        /// </summary>
        private void MostrePausas(Tarefa tarefa)
        {
            showRefresh = true;
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(500);
                    List<PauseTarefa> Lista = ServicoDeTarefa.ObtenhaServico().GetPausasTarefa(tarefa.CodigoInterno);
                    foreach (var pause in Lista)
                    {
                        await this.itensView.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", pause.TituloRelatorio, pause.TextoRelatorio,
                                                          null, Enumeradores.IndicadorCellView.Go));
                    }
                    showInfo = Lista.Count.Equals(0);
                }
                catch (Exception e)
                {
                    UtilEx.MostreExTela(e);
                }
                finally
                {
                    showRefresh = false;
                }
            });
        }
        #endregion
    }
}
