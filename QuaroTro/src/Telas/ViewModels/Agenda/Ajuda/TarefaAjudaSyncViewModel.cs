/*
 * Builds a help screen that lists, part by part, whether a task's data has been synced, and lets
 * the user start a sync by hand. Show reloads the task and builds one generic cell per tracked
 * part, each marked Check or Inconsistencia. It sorts the cells by indicator, replaces the
 * contents of ItensTarefa, and turns on ShowBotao when any cell is inconsistent. The constructor
 * starts Show without awaiting it. The Sincronize command shows two notices, turns on ShowRefresh,
 * runs UtilSync.SincronizeTarefas on a background task, and rebuilds the list when the sync
 * reports success.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda.Ajuda
{
    public class TarefaAjudaSyncViewModel : BaseViewModel
    {
        /// <summary>
        /// Reassigned from Tarefa.Reload at the start of each Show.
        /// </summary>
        private Tarefa Tarefa { get; set; }

        #region [ CTOR ]

        public TarefaAjudaSyncViewModel(Tarefa T)
        {
            // Created before Show runs, because Show clears and refills this collection.
            ItensTarefa = new ObservableCollection<CelulaGenericaViewModel>();
            Tarefa = T;

            // The returned Task is discarded, so construction does not wait for the list. Show
            // catches its own exceptions.
            Show();
        }

        #endregion

        #region [ Observables ]

        public ObservableCollection<CelulaGenericaViewModel> ItensTarefa { get; set; }

        #endregion

        #region [ Commands ]

        /// <summary>
        /// A fresh Command is created on every read of this property.
        /// </summary>
        public Command Sincronize => new Command(SincronizeDados);

        #endregion

        #region [ Propriedades ]

        private bool _ShowBotao;
        public bool ShowBotao
        {
            get => _ShowBotao;
            set => SetProperty(ref _ShowBotao, value);
        }

        private bool _ShowRefresh;
        public bool ShowRefresh
        {
            get => _ShowRefresh;
            set => SetProperty(ref _ShowRefresh, value);
        }

        #endregion

        #region [ Metodos ]

        /// <summary>
        /// As an async void handler, its completion cannot be awaited by the command that invokes
        /// it.
        /// </summary>
        private async void SincronizeDados()
        {
            UtilTrace.Instancia.TraceAcao("Tarefa/Ajuda/Sincronia de dados");

            await UtilDisplayAlert.DisplayAlertOk("Lembre-se: Os dados da tarefa são sincronizados de forma automatica periodicamente ou quando você se conecta a internet.", false);
            await UtilDisplayAlert.DisplayAlertOk("A sincronia de dados pode demorar um pouco", false);

            // Stays on until the finally block, one second after the sync ends or fails.
            ShowRefresh = true;
            // Awaiting StartNew with an async lambda waits only for the outer task, which
            // completes at the lambda's first await. The one-second delay and the sync continue
            // after this method has returned.
            await Task.Factory.StartNew(async () =>
            {
                try
                {
                    await Task.Delay(1000);
                    // A false result is treated as having no internet. The list is rebuilt only
                    // after a successful sync.
                    if (!await UtilSync.SincronizeTarefas(true))
                        UtilDisplayAlert.ShowAlertSemInternet();
                    else
                        await Show();
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    await Task.Delay(1000);
                    ShowRefresh = false;
                }
            });
        }

        private async Task Show()
        {
            try
            {
                var Sync = new List<CelulaGenericaViewModel>();

                // Reloads first so every indicator below reads the task's current flags.
                Tarefa = Tarefa.Reload(false);
                // A CodigoTarefa of 0 or less yields a single inconsistent row marking the task as
                // created in the app and not sent, instead of the detailed rows.
                if (Tarefa.CodigoTarefa > 0)
                {
                    Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Recebimento da tarefa", "Indica que a tarefa foi recebida no app", null, Tarefa.SyncRecebida ? Enumeradores.IndicadorCellView.Check : Enumeradores.IndicadorCellView.Inconsistencia));
                    Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Visualização", "Indica que a tarefa foi visualizada", null, Tarefa.SyncVisualizada ? Enumeradores.IndicadorCellView.Check : Enumeradores.IndicadorCellView.Inconsistencia));

                    // Check-in, check-out and signature rows appear only when that step exists for
                    // the task.
                    if (Tarefa.CheckIn)
                        Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Check-in", "", null, Tarefa.SyncCheckin ? Enumeradores.IndicadorCellView.Check : Enumeradores.IndicadorCellView.Inconsistencia));

                    if (Tarefa.CheckOut)
                        Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Check-out", "", null, Tarefa.SyncCheckout ? Enumeradores.IndicadorCellView.Check : Enumeradores.IndicadorCellView.Inconsistencia));

                    var Assinatura = ServicoDeTarefa.ObtenhaServico().ObtenhaAssinatura(Tarefa.CodigoInterno);
                    if (Assinatura != null)
                        Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Relato e assinatura", "", null, Assinatura.Sync ? Enumeradores.IndicadorCellView.Check : Enumeradores.IndicadorCellView.Inconsistencia));

                    var Fotos = ServicoDeTarefa.ObtenhaServico().ObtenhaAnexos(Tarefa.CodigoInterno, Enumeradores.TipoAnexo.Foto);
                    // Each collection section adds a row only when it has items. The row is Check
                    // when every item has Sync set, and otherwise lists the unsent count. For
                    // example, 3 photos with 2 unsynced give "2 fotos não enviadas" with
                    // Inconsistencia, while 1 unsynced gives the singular "foto não enviada".
                    if (Fotos.Any())
                    {
                        var QtdeFotosNaoSync = 0;
                        foreach (var item in Fotos)
                            if (!item.Sync)
                                QtdeFotosNaoSync++;

                        var textFotos = QtdeFotosNaoSync > 1 ? "fotos" : "foto";
                        var textEnviada = QtdeFotosNaoSync > 1 ? "enviadas" : "enviada";

                        Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Fotos", QtdeFotosNaoSync > 0 ? $"{QtdeFotosNaoSync} {textFotos} não {textEnviada}" : "", null, QtdeFotosNaoSync.Equals(0) ? Enumeradores.IndicadorCellView.Check : Enumeradores.IndicadorCellView.Inconsistencia));
                    }

                    // Questionnaire answers come from ServicoDeChecklist, unlike the other parts,
                    // which come from ServicoDeTarefa; they are counted the same way.
                    var Respostas = ServicoDeChecklist.ObtenhaServico().ObtenhaResposta(Tarefa.CodigoInterno);
                    if (Respostas.Any())
                    {
                        var QtdeRspNaoSync = 0;
                        foreach (var item in Respostas)
                            if (!item.Sync)
                                QtdeRspNaoSync++;

                        var textRespostas = QtdeRspNaoSync > 1 ? "respostas" : "resposta";
                        var textEnviada = QtdeRspNaoSync > 1 ? "enviadas" : "enviada";

                        Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Questionários", QtdeRspNaoSync > 0 ? $"{QtdeRspNaoSync} {textRespostas} não {textEnviada}" : "", null, QtdeRspNaoSync.Equals(0) ? Enumeradores.IndicadorCellView.Check : Enumeradores.IndicadorCellView.Inconsistencia));
                    }

                    var Pausas = ServicoDeTarefa.ObtenhaServico().GetPausasTarefa(Tarefa.CodigoInterno);
                    if (Pausas.Any())
                    {
                        var QtdePausaNaoSync = 0;
                        foreach (var item in Pausas)
                            if (!item.Sync)
                                QtdePausaNaoSync++;

                        var textPausas = QtdePausaNaoSync > 1 ? "pausas" : "pausa";
                        var textEnviada = QtdePausaNaoSync > 1 ? "enviadas" : "enviada";

                        Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Pausas", QtdePausaNaoSync > 0 ? $"{QtdePausaNaoSync} {textPausas} não {textEnviada}" : "", null, QtdePausaNaoSync.Equals(0) ? Enumeradores.IndicadorCellView.Check : Enumeradores.IndicadorCellView.Inconsistencia));
                    }

                    var Tags = ServicoDeTarefa.ObtenhaServico().ObtenhaTagsAssociadaTarefa(Tarefa.CodigoInterno);
                    if (Tags.Any())
                    {
                        var QtdeTagsNaoSync = 0;
                        foreach (var item in Tags)
                            if (!item.Sync)
                                QtdeTagsNaoSync++;

                        var textTags = QtdeTagsNaoSync > 1 ? "palavras chave" : "palavra chave";
                        var textEnviada = QtdeTagsNaoSync > 1 ? "enviadas" : "enviada";

                        Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Palavras chave", QtdeTagsNaoSync > 0 ? $"{QtdeTagsNaoSync} {textTags} não {textEnviada}" : "", null, QtdeTagsNaoSync.Equals(0) ? Enumeradores.IndicadorCellView.Check : Enumeradores.IndicadorCellView.Inconsistencia));
                    }

                    // Mileage adds a row only when SyncKm is false, and always as an
                    // inconsistency; synced mileage adds no row.
                    if (!Tarefa.SyncKm)
                        Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Quilometragem", "", null, Enumeradores.IndicadorCellView.Inconsistencia));

                    var Anexos = ServicoDeTarefa.ObtenhaServico().ObtenhaAnexos(Tarefa.CodigoInterno, Enumeradores.TipoAnexo.Arquivo);
                    if (Anexos.Any())
                    {
                        var QtdeAnxNaoSync = 0;
                        foreach (var item in Anexos)
                            if (!item.Sync)
                                QtdeAnxNaoSync++;

                        var textAnexos = QtdeAnxNaoSync > 1 ? "anexos" : "anexo";
                        var textEnviado = QtdeAnxNaoSync > 1 ? "enviados" : "enviado";

                        Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Anexos", QtdeAnxNaoSync > 0 ? $"{QtdeAnxNaoSync} {textAnexos} não {textEnviado}" : "", null, QtdeAnxNaoSync.Equals(0) ? Enumeradores.IndicadorCellView.Check : Enumeradores.IndicadorCellView.Inconsistencia));
                    }
                }
                else
                {
                    Sync.Add(UtilCelula.Instancia.CrieCelulaGenerica("", "Tarefa aberta no app", "não enviada", null, Enumeradores.IndicadorCellView.Inconsistencia));
                }
                
                // OrderBy is stable, so rows with the same indicator keep the order in which they
                // were added above.
                var SortedList = Sync.OrderBy(o => o.Indicador).ToList();
                // Clears and then adds the whole sorted list rather than updating existing rows in
                // place.
                await ItensTarefa.ClearSafeAsync();
                ItensTarefa.AddRangeSafe(SortedList);

                // The sync button appears only when at least one row is inconsistent, such as an
                // unsent photo or a task never sent.
                ShowBotao = ItensTarefa.Any(i => i.Indicador == Enumeradores.IndicadorCellView.Inconsistencia);
            }
            catch (Exception ex)
            {
                // Any failure while building the list is reported on screen.
                UtilEx.MostreExTela(ex);
            }
        }

        #endregion

    }
}
