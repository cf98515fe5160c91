/*
 * Builds the report screen for a single task as a list of up to six cells: photos, questionnaire,
 * mileage, report text, sign-and-send, and pauses when the logged user may pause tasks. Each cell
 * carries an integer in its Objeto that later picks the sub-screen to open. After the cells are
 * added, the pending checks compare the task's data with the obligations loaded for its visit type
 * and set each cell's indicator and subtitle. Tapping a cell runs ExecuteAcaoDaCelula, which calls
 * NavegueEntreViewsDoRelatorio, which pushes the matching sub-screen with the task as its
 * argument. When the screen becomes current again, Reload refreshes the task and recomputes the
 * markers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using QuaroTro.Telas.ViewModels.Agenda.Historico;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Agenda.Relatorio;
using CydaTro.Objetos;
using CydaTro.Utilidades;
using CydaTro.Servicos;
using Command = Xamarin.Forms.Command;
using FenraVex.Utilidades;
using QuaroTro.Telas.Views.Agenda.Historico;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class TarefaRelatorioViewModel : BaseViewModel, INavegacaoView
    {
        public TarefaRelatorioViewModel(Tarefa tarefa)
        {
            // Toda vez que for acessar tarefa
            // Fazer o reload da mesma pois e feito cache
            // Das informacoes acessadas pela tela.
            TarefaRelatorio = tarefa.Reload(false);

            // Todas as sub-telas do relatorio tarefa.
            // Isso facilita ao fim identificar as pendendias.
            ItensDoRelatorio = new ObservableCollection<CelulaGenericaViewModel>();
            // Obligations are fetched only when the visit type is positive. Otherwise the list is
            // empty, so every obligation lookup below returns null and each cell takes its
            // non-mandatory branch.
            ObrigacoesDaTarefa = TarefaRelatorio.TipoDaVisita > 0 ? Servico.ObtenhaObrigacoesTarefa(TarefaRelatorio.TipoDaVisita) : new List<ObgTipoTarefa>();
            // InicieTela is async void, so the constructor returns before the cells and pending
            // markers are filled in.
            InicieTela();
        }

        #region Propriedadae
        /// <summary>
        /// Evaluated on every access, so each use calls ObtenhaServico again rather than keeping a
        /// stored instance.
        /// </summary>
        private ServicoDeTarefa Servico => ServicoDeTarefa.ObtenhaServico();
        /// <summary>
        /// Public field that Reload replaces with a refreshed instance; the pending checks read
        /// whatever instance is current.
        /// </summary>
        public Tarefa TarefaRelatorio;
        public Action Finalizou { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }
        public ObservableCollection<CelulaGenericaViewModel> ItensDoRelatorio { get; set; }
        CelulaGenericaViewModel ItemSelecionado { get; set; }
        /// <summary>
        /// Lookups in this class match obligations by Valor: 1 questionnaire, 2 report text, 3
        /// signature, 4 photos (ChaveNumero holds the minimum count), 5 mileage, 6 e-mail.
        /// </summary>
        List<ObgTipoTarefa> ObrigacoesDaTarefa { get; set; }

        AnexoTarefa AnexoRelatoAssinatura { get; set; }
        private string _numeroTarefa;
        public string NumeroTarefa
        {
            get { return _numeroTarefa; }
            set { SetProperty(ref _numeroTarefa, value); }
        }

        private string _checkInTarefa;
        public string CheckInTarefa
        {
            get { return _checkInTarefa; }
            set { SetProperty(ref _checkInTarefa, value); }
        }

        private string _checkOutTarefa;
        public string CheckOutTarefa
        {
            get { return _checkOutTarefa; }
            set { SetProperty(ref _checkOutTarefa, value); }
        }

        private string _duracaoTarefa;
        public string DuracaoTarefa
        {
            get { return _duracaoTarefa; }
            set { SetProperty(ref _duracaoTarefa, value); }
        }

        private bool _showDuracao;
        /// <summary>
        /// Set from Duracao.HasValue and guards the call to CalculaTempoTotalTarefa, which reads
        /// Duracao.Value.
        /// </summary>
        public bool ShowDuracao
        {
            get { return _showDuracao; }
            set { SetProperty(ref _showDuracao, value); }
        }

        private bool _carregandoItens;
        public bool CarregandoItens
        {
            get { return _carregandoItens; }
            set { SetProperty(ref _carregandoItens, value); }
        }

        #endregion

        #region Comando

        /// <summary>
        /// Each read builds a new Command bound to the e-mail history navigation.
        /// </summary>
        public Command MostreHistoricoEmail
        {
            get
            {
                return new Command(MostreHistoricoDeEnviosPorEmail);
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Must run after Navegacao has been assigned, because it sets the back-button handler on
        /// it; going back then clears the report cache.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.ClicouVoltar = GerenciadorDeCache.Relatorio.LimparCache;
        }

        public void ExecuteAcaoDaCelula(CelulaGenericaViewModel item)
        {
            ItemSelecionado = item;
            // The cast requires Objeto to be an int, which holds for cells built in InicieTela;
            // any other value would throw InvalidCastException here.
            NavegueEntreViewsDoRelatorio((int)item.Objeto); // Os membros do relatorio de tarefa estao como inteiro no objeto da celula
        }

        // Metodo chamado sempre quando essa tela passa a ser a tela atual.
        public void Reload(Enumeradores.Reload r, object o)
        {
            // Runs on the thread pool and is not awaited, so the caller returns at once; any
            // exception is reported through MostreExTela instead of propagating.
            Task.Run(async () =>
            {
                try
                {
                    if (r == Enumeradores.Reload.Tarefa && o != null)
                    {
                        // Only a notification for this same task (same CodigoInterno) refreshes
                        // it; notifications for other tasks or other reload kinds are ignored.
                        if (o is Tarefa tare && tare.CodigoInterno == TarefaRelatorio.CodigoInterno)
                        {
                            TarefaRelatorio = TarefaRelatorio.Reload(true);
                            // Update das pendencias na tela de relatorio de tarefa (Estrelas amarelas)
                            await MostrePendenciasAsync();
                        }
                    }

                }
                catch (Exception ex)
                {
                    ex.MostreExTela();
                }
            });
        }

        /// <summary>
        /// Clearing the list first means calling this again rebuilds the cells instead of
        /// duplicating them.
        /// </summary>
        private async void InicieTela()
        {
            //Titulo
            NumeroTarefa = "Tarefa #" + TarefaRelatorio.CodigoFormatado;

            // Check In e Check Out
            if (TarefaRelatorio.DataCheckin != DateTime.MinValue)
                CheckInTarefa = "Check-in: " + TarefaRelatorio.DataCheckin.TimeOfDay.FormataHora() + "h";
            // DateTime.MinValue marks a missing check-in or check-out; in that case the label
            // stays unset.
            if (TarefaRelatorio.DataCheckOut != DateTime.MinValue)
                CheckOutTarefa = "Check-out: " + TarefaRelatorio.DataCheckOut.TimeOfDay.FormataHora() + "h";

            ShowDuracao = TarefaRelatorio.Duracao.HasValue;
            //Duração
            if (ShowDuracao)
                DuracaoTarefa = "Duração: " + CalculaTempoTotalTarefa();

            // A ordem das celulas nao influencia em mais nada, apenas na "memoria de curto prazo do usuario"
            await ItensDoRelatorio.ClearSafeAsync();
            // The integers 1 to 6 passed here are the keys that the pending checks search for and
            // that the navigation switch dispatches on, so they must stay in step with both.
            await ItensDoRelatorio.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica(String.Empty, "Fotos", null, 1, Enumeradores.IndicadorCellView.Inconsistencia));

            await ItensDoRelatorio.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica(String.Empty, "Questionário", null, 2, Enumeradores.IndicadorCellView.Inconsistencia));

            await ItensDoRelatorio.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica(String.Empty, "Quilometragem", null, 3, Enumeradores.IndicadorCellView.Inconsistencia));

            await ItensDoRelatorio.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica(String.Empty, "Relato", null, 4, Enumeradores.IndicadorCellView.Inconsistencia));

            await ItensDoRelatorio.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica(String.Empty, "Assinar e enviar", null, 5, Enumeradores.IndicadorCellView.Inconsistencia));

            // Without this permission there is no cell 6, so the pauses screen can't be reached
            // from this list.
            if (UtilAmbiente.UserLogado.PodePausarTarefa)
                await ItensDoRelatorio.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica(String.Empty, "Pausas", null, 6, Enumeradores.IndicadorCellView.Inconsistencia));

            // The pending checks run while the progress indicator is shown.
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await MostrePendenciasAsync();
            });
        }

        /// <summary>
        /// Requires Duracao to have a value. Example: duration 3h with pauses of 30min, 15min and
        /// one with no total gives 3h minus 45min, which is 2h15min, formatted with FormataDiaHora.
        /// </summary>
        public string CalculaTempoTotalTarefa()
        {
            // Caso não tenha foi feita via app mostra os dados como veio da base
            if (TarefaRelatorio.CodigoTarefa == 0)
                return TarefaRelatorio.Duracao.Value.FormataHora();
            else
            {
                // Pauses are looked up by the internal code, while the branch above is chosen by
                // CodigoTarefa.
                List<PauseTarefa> pausas = CydaTro.Servicos.ServicoDeTarefa.ObtenhaServico().GetPausasTarefa(TarefaRelatorio.CodigoInterno);
                TimeSpan TempoEmPausa = new TimeSpan();

                foreach(PauseTarefa p in pausas)
                {
                    // A pause with no total yet adds nothing to the paused time.
                    if(p.TotalHorasPausa != null)
                        TempoEmPausa = TempoEmPausa.Add(p.TotalHorasPausa.Value);
                }

                TimeSpan TempoTrabalhado = TarefaRelatorio.Duracao.Value.Subtract(TempoEmPausa);

                return TempoTrabalhado.FormataDiaHora();

            }

        }

        /// <summary>
        /// The checks run one after another. Task.Run unwraps the async questionnaire check, so the
        /// await waits for it to finish before mileage is checked.
        /// </summary>
        public async Task MostrePendenciasAsync()
        {
            MostrePendenciaFotos();
            await Task.Run(() => MostrePendenciaQuestionarios());
            MostrePendenciaKm();
            MostrePendenciaRelato();
            await MostrePendenciaAssinaturaEmailAsync();
        }

        /// <summary>
        /// Sets the sign-and-send cell. A missing mandatory signature turns the title to "Assinar",
        /// and a missing mandatory e-mail then takes precedence with "Enviar por e-mail" and stops.
        /// Having both restores the default title. Otherwise, a user without share permission sees
        /// "Assinar" with an indicator based only on the signature.
        /// </summary>
        private async Task MostrePendenciaAssinaturaEmailAsync()
        {
            try
            {
                // With no logged user, sharing is treated as permitted.
                bool permissaoPodeCompartilharOS = UtilAmbiente.UserLogado != null ? UtilAmbiente.UserLogado.PodeCompartilharOsDigital : true;
                ObgTipoTarefa ObgEmail = ObrigacoesDaTarefa.FirstOrDefault(o => o.Valor == 6);
                ObgTipoTarefa ObgAssinar = ObrigacoesDaTarefa.FirstOrDefault(o => o.Valor == 3);
                bool TemAssinatura = false;
                bool TemEmail = false;
                AnexoTarefa Ass = null;

                // pegando posicao
                CelulaGenericaViewModel CellAssinarEnviar = ItensDoRelatorio.FirstOrDefault(i => (int)i.Objeto == 5);
                // If the cell is missing, the property accesses below throw, the catch swallows
                // it, and the cell stays as it was.
                int IndexCell = ItensDoRelatorio.IndexOf(CellAssinarEnviar);

                Ass = Servico.ObtenhaAssinatura(TarefaRelatorio.CodigoInterno);
                if (Ass != null)
                    TemAssinatura = await Ass.AnexoStreamAsync() != null || !String.IsNullOrEmpty(Ass.Url);

                if (ObgAssinar != null)
                {
                    if (!TemAssinatura)
                    {
                        CellAssinarEnviar.Indicador = Enumeradores.IndicadorCellView.Inconsistencia;
                        CellAssinarEnviar.Titulo = "Assinar";
                        CellAssinarEnviar.Subtitulo = "Obrigatório";
                    }
                    else
                    {
                        CellAssinarEnviar.Indicador = Enumeradores.IndicadorCellView.Nenhum;
                        CellAssinarEnviar.Subtitulo = "";
                    }
                }

                // E-mail history is queried by CodigoTarefa, not by the internal code used for the
                // signature.
                TemEmail = Servico.ObtenhaRegistrosEnvioTarefaPorEmail(TarefaRelatorio.CodigoTarefa).Count > 0;

                if (ObgEmail != null)
                {
                    if (!TemEmail)
                    {
                        CellAssinarEnviar.Indicador = Enumeradores.IndicadorCellView.Inconsistencia;
                        CellAssinarEnviar.Titulo = "Enviar por e-mail";
                        CellAssinarEnviar.Subtitulo = "Obrigatório";
                        // The early return skips the reassignment at the end; the cell's
                        // properties have already been changed in place.
                        return;
                    }
                    else
                    {
                        CellAssinarEnviar.Indicador = Enumeradores.IndicadorCellView.Nenhum;
                        CellAssinarEnviar.Subtitulo = "";
                    }
                }

                if (TemAssinatura && TemEmail)
                {
                    CellAssinarEnviar.Indicador = Enumeradores.IndicadorCellView.Nenhum;
                    CellAssinarEnviar.Titulo = "Assinar e enviar";
                    CellAssinarEnviar.Subtitulo = "";
                }
                else if (!permissaoPodeCompartilharOS)
                {
                    CellAssinarEnviar.Titulo = "Assinar";
                    // The nested assignments reduce to: Nenhum when signed, otherwise
                    // Inconsistencia.
                    CellAssinarEnviar.Indicador = TemAssinatura ? CellAssinarEnviar.Indicador = Enumeradores.IndicadorCellView.Nenhum : CellAssinarEnviar.Indicador = Enumeradores.IndicadorCellView.Inconsistencia;
                }

                // Assigning the item back at its own index raises a Replace notification on the
                // ObservableCollection, which makes the list redraw the cell.
                ItensDoRelatorio[IndexCell] = CellAssinarEnviar;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// The report text is read from the Observacao of the signature attachment, so a task with
        /// no signature attachment always counts as having no report.
        /// </summary>
        private void MostrePendenciaRelato()
        {
            try
            {
                ObgTipoTarefa Obg = ObrigacoesDaTarefa.FirstOrDefault(o => o.Valor == 2);
                CelulaGenericaViewModel itemCelula = ItensDoRelatorio.FirstOrDefault(i => (int)i.Objeto == 4);
                int index = ItensDoRelatorio.IndexOf(itemCelula);
                AnexoTarefa Assinatura = Servico.ObtenhaAssinatura(TarefaRelatorio.CodigoInterno);

                // When mandatory, both indicator and subtitle are set; when optional, only the
                // indicator changes and the subtitle is left as it was.
                if (Obg != null)
                {
                    if (Assinatura != null && !String.IsNullOrEmpty(Assinatura.Observacao))
                    {
                        itemCelula.Indicador = Enumeradores.IndicadorCellView.Nenhum;
                        itemCelula.Subtitulo = "";
                    }
                    else
                    {
                        itemCelula.Indicador = Enumeradores.IndicadorCellView.Inconsistencia;
                        itemCelula.Subtitulo = "Obrigatório";
                    }
                }
                else // Nao e obrigatoria apenas mostra a icone
                {
                    itemCelula.Indicador = Assinatura == null || (Assinatura != null && String.IsNullOrEmpty(Assinatura.Observacao)) ? Enumeradores.IndicadorCellView.Inconsistencia : Enumeradores.IndicadorCellView.Nenhum;
                }

                ItensDoRelatorio[index] = itemCelula;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Mileage counts as filled only when it is greater than zero. The task is reloaded from
        /// the cache for each read, not taken from the TarefaRelatorio field as is.
        /// </summary>
        private void MostrePendenciaKm()
        {
            try
            {
                ObgTipoTarefa Obg = ObrigacoesDaTarefa.FirstOrDefault(o => o.Valor == 5); // 5 e o valor do objetivo de quilometragem
                CelulaGenericaViewModel itemCelula = ItensDoRelatorio.FirstOrDefault(i => (int)i.Objeto == 3);
                int index = ItensDoRelatorio.IndexOf(itemCelula);
                if (Obg != null)
                {
                    if (TarefaRelatorio.Reload(false).Quilometragem > 0)
                    {
                        itemCelula.Indicador = Enumeradores.IndicadorCellView.Nenhum;
                        itemCelula.Subtitulo = "";
                    }
                    else
                    {
                        itemCelula.Indicador = Enumeradores.IndicadorCellView.Inconsistencia;
                        itemCelula.Subtitulo = "Obrigatório";
                    }
                }
                else // Nao e obrigatoria apenas mostra a icone
                {
                    itemCelula.Indicador = TarefaRelatorio.Reload(false).Quilometragem > 0 ? Enumeradores.IndicadorCellView.Nenhum : Enumeradores.IndicadorCellView.Inconsistencia;
                }

                ItensDoRelatorio[index] = itemCelula;

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The task's own pending count is checked first. Only when it is zero are the checklist
        /// pendings fetched and counted per distinct checklist.
        /// </summary>
        private async Task MostrePendenciaQuestionarios()
        {
            try
            {
                ObgTipoTarefa obgChk = ObrigacoesDaTarefa.FirstOrDefault(o => o.Valor == 1);
                CelulaGenericaViewModel CellQuestionario = ItensDoRelatorio.FirstOrDefault(i => (int)i.Objeto == 2);
                int IndexCell = ItensDoRelatorio.IndexOf(CellQuestionario);

                if (TarefaRelatorio.QntdPendenciaQuestionarioTarefa > 0)
                {
                    CellQuestionario.Indicador = Enumeradores.IndicadorCellView.Inconsistencia;
                    // Example: 1 gives "1 questionário pendente" and 2 gives "2 questionários
                    // pendentes".
                    string plural = TarefaRelatorio.QntdPendenciaQuestionarioTarefa > 1 ? "questionários" : "questionário";
                    string inflexao = TarefaRelatorio.QntdPendenciaQuestionarioTarefa > 1 ? "pendentes" : "pendente";
                    CellQuestionario.Subtitulo = $"{ TarefaRelatorio.QntdPendenciaQuestionarioTarefa} {plural} {inflexao}";
                }
                else
                {
                    // Se nao houver pendencias por rota pode ser obrigatorio ou nao obrigatorio aci abaixo.
                    List<PendenciaChecklist> pendencias =  await CydaTro.Servicos.ServicoDeTarefa.ObtenhaServico().ObtenhaPendenciasChecklist(TarefaRelatorio.Reload(false));
                    List<long> quantidades = new List<long>();

                    //Adiciona apenas Quntidades que possuem pendencias de questionários nao respondidos Ex : List<Chk1,Chk4,Chk5>
                    foreach(PendenciaChecklist pend in pendencias)
                    {
                        // Counts checklists, not pending items. Example: pendings with checklist
                        // codes 7, 7 and 9 give a count of 2.
                        if(!quantidades.Contains(pend.CodigoChecklist))
                            quantidades.Add(pend.CodigoChecklist);
                    }

                    if (quantidades.Count > 0)
                    {
                        CellQuestionario.Indicador = Enumeradores.IndicadorCellView.Inconsistencia;
                        string plural = quantidades.Count > 1 ? "questionários" : "questionário";
                        string inflexao = quantidades.Count > 1 ? "pendentes" : "pendente";

                        CellQuestionario.Subtitulo = $"{ quantidades.Count} {plural} {inflexao}";
                    }
                    else
                    {
                        CellQuestionario.Subtitulo = "";
                        // With no pendings, a mandatory questionnaire is shown as complete. When
                        // it isn't mandatory, the indicator depends on whether any answer has been
                        // given.
                        if (obgChk != null)
                            CellQuestionario.Indicador = Enumeradores.IndicadorCellView.Nenhum;
                        else
                        {
                            // Counts only responses whose Respondido() returns true; zero leaves
                            // the warning icon.
                            int qntdRespostas = CydaTro.Servicos.ServicoDeChecklist.ObtenhaServico().ObtenhaResposta(TarefaRelatorio.CodigoInterno).Where(res => res.Respondido()).Count();
                            CellQuestionario.Indicador = qntdRespostas > 0 ? Enumeradores.IndicadorCellView.Nenhum : Enumeradores.IndicadorCellView.Inconsistencia;
                        }
                    }
                }

                ItensDoRelatorio[IndexCell] = CellQuestionario;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Unlike the other checks, this one updates the cell in place and doesn't reassign it into
        /// the collection.
        /// </summary>
        private void MostrePendenciaFotos()
        {
            try
            {
                ObgTipoTarefa obgFoto = ObrigacoesDaTarefa.FirstOrDefault(o => o.Valor == 4);
                CelulaGenericaViewModel itemCelula = ItensDoRelatorio.FirstOrDefault(i => (int)i.Objeto == 1);
                ItensDoRelatorio.IndexOf(itemCelula);
                List<AnexoTarefa> anexos = Servico.ObtenhaAnexos(TarefaRelatorio.CodigoInterno, Enumeradores.TipoAnexo.Foto, Enumeradores.FiltroArquivoTarefa.Todos);
                if (obgFoto != null)
                {
                    // Example: ChaveNumero 3 and one photo gives Inconsistencia with subtitle "1
                    // de 3"; three or more photos clear it.
                    Enumeradores.IndicadorCellView IndiOrBlank = anexos.Count >= obgFoto.ChaveNumero ? Enumeradores.IndicadorCellView.Nenhum : Enumeradores.IndicadorCellView.Inconsistencia;
                    itemCelula.Indicador = IndiOrBlank;
                    if (IndiOrBlank == Enumeradores.IndicadorCellView.Inconsistencia)
                    {
                        itemCelula.Subtitulo = String.Format("{0} de {1}", anexos.Count, obgFoto.ChaveNumero);
                    }
                    else
                    {
                        itemCelula.Subtitulo = "";
                    }
                }
                else
                {
                    // Without a photo obligation, any photo at all clears the warning icon; the
                    // subtitle is left untouched.
                    itemCelula.Indicador = anexos.Count > 0 ? Enumeradores.IndicadorCellView.Nenhum : Enumeradores.IndicadorCellView.Inconsistencia;
                }
            }
            catch (Exception ex)
            {
                // Failures are only recorded as a breadcrumb with the inner exception; the cell
                // keeps its earlier state.
                UtilNewRelic.RecordBreadCrumb($"Class TarefaRelatorioRelatoViewModel.cs | Method MostrePendenciaFotos | Exception : {ex.InnerException} ");
            }

        }
        #endregion

        #region Navegacao

        /// <summary>
        /// When the task can't be edited because it is finalized, the alert is awaited and
        /// navigation still continues to the chosen sub-screen. Numbers outside 1 to 6 do nothing.
        /// </summary>
        private async void NavegueEntreViewsDoRelatorio(int indice) // indice e enumerador problema e que esta como inteiro na celula, inves de ter 2 enumeriadores.
        {
            if (TarefaRelatorio.PodeEditar == Enumeradores.EdicaoTarefa.NaoPodeByFinalizacao)
                await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa(false);

            switch (indice)
            {
                case 1:
                    ShowRelatorioFoto();
                    break;
                case 2:
                    ShowRelatorioQuestionario();
                    break;
                case 3:
                    ShowKm();
                    break;
                case 4:
                    ShowRelato();
                    break;
                case 5:
                    MostreAssinar();
                    break;
                case 6:
                    ShowPausas();
                    break;
            }
        }

        private async void ShowPausas()
        {
            UtilTrace.Instancia.TraceAcao("Tarefa/Relatorio/Mostra pausas");
            // Each sub-screen receives the current task instance as its single constructor
            // argument.
            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioPausasViewModel, TarefaRelatorioPausasView>(true, new object[] { TarefaRelatorio });
        }

        private async void ShowRelatorioFoto()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioFotoViewModel, TarefaRelatorioFotoView>(true, new object[] { TarefaRelatorio });
        }

        private async void ShowRelatorioQuestionario()
        {
            // The questionnaire screen takes a second argument, passed here as null.
            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioQuestionarioViewModel, TarefaRelatorioQuestionarioView>(true, new object[] { TarefaRelatorio, null });
        }

        private async void ShowKm()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioQuilometragemViewModel, TarefaRelatorioQuilometragemView>(true, new object[] { TarefaRelatorio });
        }

        private async void ShowRelato()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioRelatoViewModel, TarefaRelatorioRelatoView>(true, new object[] { TarefaRelatorio });
        }

        private async void MostreAssinar()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioVisualizacaoViewModel, TarefaRelatorioVisualizacaoView>(true, new object[] { TarefaRelatorio });
        }

        private async void MostreHistoricoDeEnviosPorEmail()
        {
            UtilTrace.Instancia.TraceAcao("Tarefa/Relatorio/Visualiza histórico envio por e-mail");
            // Logs the action through UtilTrace before pushing the e-mail history screen for this
            // task.
            await VelneviaNavegacao.PushNavegacao<TarefaHistoricoEnvioEmailViewModel, TarefaHistoricoEnvioEmailView>(true, new object[] { TarefaRelatorio });
        }

        #endregion
    }
}
