/*
 * Drives a screen that gathers date, time, priority, task type, checklist and description for a
 * new task, then stores it locally and sends it to the server. The constructor takes the client,
 * an optional date, a creation context and an optional source task, fills the date fields and
 * preselects type and checklist. PosConstrutor must run next, once Navegacao is set, to wire the
 * Save button and the back handler and to show client name, priority and description. Save
 * validates the input, asks the task service whether the chosen hour is allowed, and saves only
 * when allowed or confirmed by the user. OnNovaTask then reports the saved task, or null when the
 * user goes back.
 */
using QuaroTro.Recursos;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Client.Result;
using QuaroTro.Util;
using static Enumeradores;
using Tarefa = CydaTro.Objetos.Tarefa;
using FenraVex.Utilidades;

namespace QuaroTro.Telas.ViewModels
{
    public class NovaTarefaViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Listeners receive the task that was saved, or null when the user leaves through the back
        /// button, so one handler can tell a cancel from a save.
        /// </summary>
        public delegate void NovaTask(Tarefa T);
        public event NovaTask OnNovaTask;

        #region propriedades
        public NavegacaoViewModel Navegacao { get; set; }

        private Cliente Cliente { get; set; }
        public PrioridadeTarefa PrioridadeTask { get; set; }
        public TipoTarefa TipoDeTarefaTask { get; set; }
        public Checklist QuestionarioTask { get; set; }

        /// <summary>
        /// Joins the date part of DataPicked with the hours, minutes and seconds of HoraPicked, so
        /// a time of 14:30:00 gives that day at 14:30:00. Yields null when the date fails
        /// UtilData.DataEhValida or when no time is chosen, which is what TarefaOk tests before any
        /// save.
        /// </summary>
        public DateTime? DataTaskFull
        {
            get
            {
                if (UtilData.DataEhValida(DataPicked))
                {
                    if (HoraPicked != null)
                    {
                        return new DateTime(DataPicked.Year, DataPicked.Month, DataPicked.Day, HoraPicked.Value.Hours, HoraPicked.Value.Minutes, HoraPicked.Value.Seconds);
                    }
                    
                }
                return null;
            }
        }

        /// <summary>
        /// Each read of these command properties builds a new Command around the matching handler
        /// in the region below.
        /// </summary>
        public Command ToquePriAlta
        {
            get
            {
                return new Command(ToquePrioridadeAlta);
            }
        }

        public Command ToquePriMedia
        {
            get
            {
                return new Command(ToquePrioridadeMedia);
            }
        }

        public Command ToquePriBaixa
        {
            get
            {
                return new Command(ToquePrioridadeBaixa);
            }
        }

        public Command EscolhaTipoDeTarefa
        {
            get
            {
                return new Command(SelecioneTipoDeTarefa);
            }
        }

        public Command EscolhaQuestionario
        {
            get
            {
                return new Command(SelecioneQuestionario);
            }
        }

        public Command FaleDescricao
        {
            get
            {
                return new Command(PreenchaDescricaoFalando);
            }
        }

        /// <summary>
        /// Starts speech recognition with 5000, a prompt title and the current description. Only a
        /// non-empty result replaces DescricaoTarefa, so an attempt that returns nothing keeps what
        /// was already typed.
        /// </summary>
        private async void PreenchaDescricaoFalando()
        {
            var falado = await AmbienteForms.Instancia.FalaToText(5000, "Descrição da tarefa", DescricaoTarefa);

            if (!string.IsNullOrEmpty(falado))
            {
                UtilTrace.Instancia.TraceAcao("Reconhecimento de voz/Nova tarefa");
                DescricaoTarefa = falado;
            }
        }



        #endregion


        #region Propriedades de tela

        //Data
        private DateTime _DataPicked;

        public DateTime DataPicked
        {
            get { return _DataPicked; }
            set { SetProperty(ref _DataPicked, value); }
        }

        private TimeSpan? _HoraPicked;

        public TimeSpan? HoraPicked
        {
            get { return _HoraPicked; }
            set { SetProperty(ref _HoraPicked, value); }
        }

        private bool _HabilitaData;

        /// <summary>
        /// Set in ShowDataTarefa: true when no date came in or when the context is ByEdicaoGestor,
        /// otherwise the given date stays fixed on screen.
        /// </summary>
        public bool HabilitaData
        {
            get { return _HabilitaData; }
            set { SetProperty(ref _HabilitaData, value); }
        }

        private string _NomeCliente;

        public string NomeCliente
        {
            get { return _NomeCliente; }
            set { SetProperty(ref _NomeCliente, value); }
        }

        //Prioridades
        private Color _CorTxtPriAlta;

        /// <summary>
        /// Each priority button has a text color and a background color; SelecionePrioridade resets
        /// all three pairs and then inverts the chosen pair.
        /// </summary>
        public Color CorTxtPriAlta
        {
            get { return _CorTxtPriAlta; }
            set { SetProperty(ref _CorTxtPriAlta, value); }
        }

        private Color _CorBkPriAlta;

        public Color CorBkPriAlta
        {
            get { return _CorBkPriAlta; }
            set { SetProperty(ref _CorBkPriAlta, value); }
        }

        /// <summary>
        /// Looked up in the application resources on each read, like PretoTitulo and FontePreta
        /// below.
        /// </summary>
        private Color RoxoVelnevia
        {
            get
            {
                return (Color)Application.Current.Resources["CorBaseVelnevia"];
            }
        }

        private Color _CorTxtPriMedia;

        public Color CorTxtPriMedia
        {
            get { return _CorTxtPriMedia; }
            set { SetProperty(ref _CorTxtPriMedia, value); }
        }

        private Color _CorBkPriMedia;

        public Color CorBkPriMedia
        {
            get { return _CorBkPriMedia; }
            set { SetProperty(ref _CorBkPriMedia, value); }
        }

        private Color _CorTxtPriBaixa;

        public Color CorTxtPriBaixa
        {
            get { return _CorTxtPriBaixa; }
            set { SetProperty(ref _CorTxtPriBaixa, value); }
        }

        private Color _CorBkPriBaixa;

        public Color CorBkPriBaixa
        {
            get { return _CorBkPriBaixa; }
            set { SetProperty(ref _CorBkPriBaixa, value); }
        }

        //Tipo de Tarefa
        private string _txtTipoDeTarefa;

        /// <summary>
        /// Label, color and font of the task type field are always set together by
        /// UpdateTipoTarefaEscolhido: placeholder style when nothing is chosen, formatted
        /// description style when a type is chosen.
        /// </summary>
        public string txtTipoDeTarefa
        {
            get { return _txtTipoDeTarefa; }
            set { SetProperty(ref _txtTipoDeTarefa, value); }
        }

        private Color PretoTitulo
        {
            get
            {
                return (Color)Application.Current.Resources["CorPadraoTitulo"];
            }
        }

        private Color _corTipoDeTarefa;

        public Color corTipoDeTarefa
        {
            get { return _corTipoDeTarefa; }
            set { SetProperty(ref _corTipoDeTarefa, value); }
        }

        private Color FontePreta
        {
            get
            {
                return (Color)Application.Current.Resources["CorPadraoEntryTxt"];
            }
        }

        private string _fontFTipoDeTarefa;

        public string fontFTipoDeTarefa
        {
            get { return _fontFTipoDeTarefa; }
            set { SetProperty(ref _fontFTipoDeTarefa, value); }
        }

        //Questionários
        private string _txtQuestionario;

        /// <summary>
        /// Label, color and font of the checklist field, set together by
        /// UpdateQuestionarioEscolhido in the same way as the task type field.
        /// </summary>
        public string txtQuestionario
        {
            get { return _txtQuestionario; }
            set { SetProperty(ref _txtQuestionario, value); }
        }

        private Color _corQuestionario;

        public Color corQuestionario
        {
            get { return _corQuestionario; }
            set { SetProperty(ref _corQuestionario, value); }
        }

        private string _fontFQuestionario;

        public string fontFQuestionario
        {
            get { return _fontFQuestionario; }
            set { SetProperty(ref _fontFQuestionario, value); }
        }

        //Descrição
        private string _DescricaoTarefa;

        /// <summary>
        /// The setter trims, so input of only spaces becomes an empty string and fails the
        /// description check in TarefaOk; null stays null.
        /// </summary>
        public string DescricaoTarefa
        {
            get
            {
                return _DescricaoTarefa;
            }
            set
            {
                SetProperty(ref _DescricaoTarefa, value?.Trim());
            }
        }


        private string SemiBoldFont
        {
            get
            {
                return ComponenteForms.SemiBoldFont;
            }
        }

        private string MediumFont
        {
            get
            {
                return ComponenteForms.MediumFont;
            }
        }

        /// <summary>
        /// Set in the constructor to true only on Android, so the speech input button shows only
        /// there.
        /// </summary>
        private bool _showMicrofone;

        public bool showMicrofone
        {
            get { return _showMicrofone; }
            set { SetProperty(ref _showMicrofone, value); }
        }

        #endregion

        #region Construtor

        /// <summary>
        /// Chooses both the save path in SalveTaskAsync and the builder that NovaTarefa uses.
        /// </summary>
        private ContextoCriacaoTarefa ContextoNovaTask { get; set; }

        /// <summary>
        /// Source of the prefilled priority, description, type and checklist, and in the ByRetorno
        /// context of address, coordinates and client code; may be null.
        /// </summary>
        private Tarefa TaskRetornoOuEdit { get; set; }
        private Gps Posicao { get; set; }

        public NovaTarefaViewModel(Cliente C, DateTime? Data, ContextoCriacaoTarefa Contexto, Tarefa TarefaRetornoOuEdit, Gps PosicaoAtual)
        {
            Cliente = C;
            ContextoNovaTask = Contexto;
            TaskRetornoOuEdit = TarefaRetornoOuEdit;
            Posicao = PosicaoAtual;

            // Compares the running system with SO.Android once, at construction time.
            showMicrofone = UtilAmbiente.SistemaOperacional == SO.Android;

            ShowDataTarefa(Data, Contexto);
            UtilNewRelic.RecordBreadCrumb($"Class NovaTarefaViewModel.cs | Method NovaTarefaViewModel | CodigoTarefa: {TarefaRetornoOuEdit?.CodigoTarefa} - "
                + $"CodigoTarefaPai: {TarefaRetornoOuEdit?.CodigoTarefaPai} - CodigoTicket: {TarefaRetornoOuEdit?.CodigoTicket} "
                + $"DataOriginal: { TarefaRetornoOuEdit?.DataOriginal} - DataRecebimento: { TarefaRetornoOuEdit?.DataRecebimento} - DataTarefaFormatada: { TarefaRetornoOuEdit?.DataTarefaFormatada} ");
            
            // With no source task this passes null and resets the type field to its placeholder; a
            // type with a default checklist also preselects that checklist.
            UpdateTipoTarefaEscolhido(TarefaRetornoOuEdit?.TipoVisitaObj);

            // Runs after the type, so a checklist on the source task replaces the type's default
            // one; when there is no source task or it has no checklist, this sets the checklist
            // back to empty, clearing any default chosen just above.
            UpdateQuestionarioEscolhido(TarefaRetornoOuEdit?.QuestionarioObj);
        }

        /// <summary>
        /// Splits a given date into DataPicked at midnight and HoraPicked down to seconds, so
        /// 09:15:30.750 becomes a time of 09:15:30. With no date, DataPicked keeps its default
        /// value and HoraPicked stays null.
        /// </summary>
        private void ShowDataTarefa(DateTime? Data, ContextoCriacaoTarefa Contexto)
        {
            HabilitaData = Data == null || Contexto == ContextoCriacaoTarefa.ByEdicaoGestor;

            if (Data != null)
            {
                DataPicked = Data.Value.Date;
                HoraPicked = new TimeSpan?(new TimeSpan(Data.Value.Hour, Data.Value.Minute, Data.Value.Second));
            }
        }

        /// <summary>
        /// Must be called after Navegacao is assigned, because ConfigureNavegacao writes to it. Any
        /// exception, a null Navegacao included, goes to UtilExcessao.TrateExcessao instead of the
        /// caller, and MostreInfo is then skipped.
        /// </summary>
        public void PosConstrutor()
        {
            try
            {
                ConfigureNavegacao();
                MostreInfo();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }
        #endregion

        private void MostreInfo()
        {
            NomeCliente = UtilString.FormataNome(Cliente?.Nome);
            
            // Without a source task the priority is Desconhecida, which hits the default branch of
            // SelecionePrioridade and leaves every priority button unselected; otherwise the
            // stored int is cast to the enum.
            var prio = TaskRetornoOuEdit == null ? PrioridadeTarefa.Desconhecida : (PrioridadeTarefa)TaskRetornoOuEdit.Prioridade;
            SelecionePrioridade(prio);

            DescricaoTarefa = TaskRetornoOuEdit?.Orientacao;
        }

        private void ConfigureNavegacao()
        {
            Navegacao.TextoSegundoBotao = "Salvar";
            // Replaces the second navigation button's action with the save flow.
            Navegacao.SegundoBotao = new Command(SalveNovaTarefaAsync);

            // Going back raises OnNovaTask with null. Each call of this method adds one more
            // handler to ClicouVoltar.
            Navegacao.ClicouVoltar += () =>
            {
                OnNovaTask?.Invoke(null);
            };
        }

        private async void SalveNovaTarefaAsync()
        {
            if (TarefaOk())
            {
                // TarefaOk returns true only when DataTaskFull has a value, so .Value has a date
                // to read here.
                var validacao = ServicoDeTarefa.ObtenhaServico().ValideNovaTarefaByHora(DataTaskFull.Value);

                if (validacao.Validacao == ValidacaoAberturaTarefa.Ok)
                {
                    await SalveTaskAsync();
                    return;
                }

                // Impede marks a hard block that only shows the message; otherwise the user is
                // asked and the task is saved only on a yes.
                if (validacao.Impede)
                {
                    await UtilDisplayAlert.DisplayAlertOk(validacao.Mensagem);
                }
                else
                {
                    var confirmacao = await UtilDisplayAlert
                    .DisplayAlertYesNo(validacao.Mensagem, "Velnevia");

                    if (confirmacao)
                    {
                        await SalveTaskAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Set while SalveNovaTarefaAppAsyn runs so a second tap during a save returns at once; the
        /// finally block clears it on success and on failure.
        /// </summary>
        bool SalvandoTask { get; set; }
        /// <summary>
        /// Runs the save inside UtilProgressao.InvokeShowAsync; the ByEdicaoGestor context calls
        /// EditeTarefa and every other context saves a new task.
        /// </summary>
        private async Task SalveTaskAsync()
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.CompletedTask;

                if (ContextoNovaTask != ContextoCriacaoTarefa.ByEdicaoGestor)
                    await SalveNovaTarefaAppAsyn();
                else 
                    EditeTarefa();
            });
        }

        private void EditeTarefa()
        {
        }

        private async Task SalveNovaTarefaAppAsyn()
        {
            try
            {
                if (SalvandoTask)
                {
                    return;
                }

                SalvandoTask = true;

                // The client is saved first so that a new client has its CodigoInterno before
                // NovaTarefa copies it into CodigoInternoCliente.
                SalvaCliente();

                // NovaTarefa builds a fresh Tarefa on each read, so it is read once and this one
                // instance is used for every later step.
                var TaskBD = NovaTarefa;

                // The local store returns the task's internal code, which is written onto the task
                // before it is sent to the server.
                var codigoInterno = await ServicoDeTarefa.ObtenhaServico().SalveTarefa(TaskBD, isAberta:true);

                TaskBD.CodigoInterno = codigoInterno.Value;

                await ServicoDeTarefa.ObtenhaServico().SalveNovaTarefaToServerAsync(TaskBD);

                EnviePosicao(TaskBD);

                // The listener hears of the task only after the local save, the upload and the
                // position step have all finished.
                OnNovaTask?.Invoke(TaskBD);

                return;
            }
            catch (Exception ex)
            {
                // A failure in any step is shown on screen and OnNovaTask is not raised.
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                SalvandoTask = false;
            }
        }

        /// <summary>
        /// Only a client with CodigoAbsoluto 0 is stored locally, and the returned internal code is
        /// kept on it; a null client or one with a nonzero CodigoAbsoluto is left as it is.
        /// </summary>
        private void SalvaCliente()
        {
            if (Cliente != null)
            {
                if (Cliente.CodigoAbsoluto == 0)
                {
                    int codigoInternoCliente = ServicoDeCliente.ObtenhaServico().SalveCliente(Cliente);
                    Cliente.CodigoInterno = codigoInternoCliente;
                }
            }
        }

        /// <summary>
        /// Only in the ByTarefaNoLocal context and with a known position: copies the task's
        /// coordinates, which come from the client there, into the Gps object given to the
        /// constructor, sets precision to 0 and saves it.
        /// </summary>
        private void EnviePosicao(Tarefa T)
        {
            if (this.ContextoNovaTask == ContextoCriacaoTarefa.ByTarefaNoLocal && Posicao != null)
            {
                Posicao.Latitude = T.Latitude;
                Posicao.Longitude = T.Longitude;
                Posicao.Precisao = 0;
                UtilGps.SalvePosicao(Posicao);
            }
        }

        #region Validações

        /// <summary>
        /// Checks in order date, time, task type (only when the environment requires one),
        /// description and client; the first failure shows its message and returns false. The date
        /// and time tests run only when DataTaskFull is null.
        /// </summary>
        private bool TarefaOk()
        {
            if (DataTaskFull == null)
            {
                if (!UtilData.DataEhValida(DataPicked))
                {
                    UtilDisplayAlert.DisplayAlertOk("Você precisa informar a data da tarefa.");
                    return false;
                }

                if (HoraPicked == null)
                {

                    UtilDisplayAlert.DisplayAlertOk("Você precisa informar a hora da tarefa.");
                    return false;
                }
            }
            

            if (UtilAmbiente.Ambiente.TipoDeTarefaObrigatorio && TipoDeTarefaTask == null)
            {
                UtilDisplayAlert.DisplayAlertOk("Você precisa informar o tipo da tarefa.");
                return false;
            }

            if (string.IsNullOrEmpty(DescricaoTarefa))
            {
                UtilDisplayAlert.DisplayAlertOk("Você precisa informar a descrição da tarefa.");
                return false;
            }

            if (Cliente == null)

            {
                UtilDisplayAlert.DisplayAlertOk("Um Cliente deve ser selecionado.");
                return false;
            }

            return true;
        }

        #endregion

        #region Toques e Seleções

        private void ToquePrioridadeAlta()
        {
            SelecionePrioridade(PrioridadeTarefa.Alta);
        }

        private void ToquePrioridadeMedia()
        {
            SelecionePrioridade(PrioridadeTarefa.Media);
        }

        private void ToquePrioridadeBaixa()
        {
            SelecionePrioridade(PrioridadeTarefa.Baixa);
        }

        /// <summary>
        /// Stores the priority, resets every button and then highlights the chosen one;
        /// Desconhecida or any value without a case leaves all three unselected.
        /// </summary>
        private void SelecionePrioridade(PrioridadeTarefa P)
        {
            PrioridadeTask = P;

            DescelecioneTodasPrioridades();

            switch (P)
            {
                case PrioridadeTarefa.Alta:
                    {
                        SelecionePrioridadeAlta();
                        break;
                    }

                case PrioridadeTarefa.Media:
                    {
                        SelecionePrioridadeMedia();
                        break;
                    }

                case PrioridadeTarefa.Baixa:
                    {
                        SelecionePrioridadeBaixa();
                        break;
                    }
                default:
                    { 
                        break; 
                    }
            }
        }

        /// <summary>
        /// Unselected look for every button: RoxoVelnevia text on a white background.
        /// </summary>
        private void DescelecioneTodasPrioridades()
        {
            CorTxtPriAlta = this.RoxoVelnevia;

            CorBkPriAlta = Color.White;


            CorTxtPriMedia = this.RoxoVelnevia;

            CorBkPriMedia = Color.White;


            CorTxtPriBaixa = this.RoxoVelnevia;

            CorBkPriBaixa = Color.White;
        }

        /// <summary>
        /// Selected look inverts the pair: white text on a RoxoVelnevia background.
        /// </summary>
        private void SelecionePrioridadeAlta()
        {
            CorTxtPriAlta = Color.White;

            CorBkPriAlta = this.RoxoVelnevia;
        }

        private void SelecionePrioridadeMedia()
        {
            CorTxtPriMedia = Color.White;

            CorBkPriMedia = this.RoxoVelnevia;
        }

        private void SelecionePrioridadeBaixa()
        {
            CorTxtPriBaixa = Color.White;

            CorBkPriBaixa = this.RoxoVelnevia;
        }

        /// <summary>
        /// With no type chosen, ShowLimparEscolher returns Index 1 without a popup, so the search
        /// opens at once. Index 1 opens the search and a null search result keeps the current type;
        /// any other answer, a null popup result included, clears the type.
        /// </summary>
        async void SelecioneTipoDeTarefa()
        {
            var popup = await this.ShowLimparEscolher(TipoDeTarefaTask);
            if (popup?.Index == 1) //Escolher
            {
                var tipo = await PesquisaItem.Instancia.PesquiseTipoTarefa();

                if(tipo != null)
                {
                    UpdateTipoTarefaEscolhido(tipo);
                }
            }
            else
            {
                UpdateTipoTarefaEscolhido(null);
            }
        }

        /// <summary>
        /// Same flow as SelecioneTipoDeTarefa, applied to the checklist; the false argument is
        /// passed on to the checklist search as it stands.
        /// </summary>
        async void SelecioneQuestionario()
        {
            var popup = await this.ShowLimparEscolher(QuestionarioTask);
            if (popup?.Index == 1) //escolher
            {
                var questionario = await PesquisaItem.Instancia.PesquiseQuestionario(false);

                if(questionario != null)
                {
                    UpdateQuestionarioEscolhido(questionario);
                }
            }
            else //limpar
            {
                UpdateQuestionarioEscolhido(null);
            }
        }

        private void UpdateTipoTarefaEscolhido(TipoTarefa T = null)
        {
            TipoDeTarefaTask = T;
            if (T == null)
            {
                txtTipoDeTarefa = "Tipo de tarefa";
                
                corTipoDeTarefa = PretoTitulo;

                fontFTipoDeTarefa = SemiBoldFont;
            }
            else
            {
                txtTipoDeTarefa = UtilString.FormataNome(T.Descricao);
                
                corTipoDeTarefa = FontePreta;

                fontFTipoDeTarefa = MediumFont;
            }

            // The lifted comparison is false when T is null, so only a chosen type with a positive
            // default checklist code loads that checklist; if the service finds none, the current
            // checklist stays.
            if (T?.CodigoChecklistPadrao > 0)
            {
                var check = ServicoDeChecklist.ObtenhaServico().ObtenhaChecklist(T.CodigoChecklistPadrao);
                if(check != null)
                {
                    UpdateQuestionarioEscolhido(check);
                }
                
            }
        }

        private void UpdateQuestionarioEscolhido(Checklist C = null)
        {
            QuestionarioTask = C;
            if (C == null)
            {
                txtQuestionario = "Questionário";
                
                corQuestionario = PretoTitulo;

                fontFQuestionario = SemiBoldFont;
            }
            else
            {
                txtQuestionario = UtilString.FormataNome(C.Descricao);

                corQuestionario = FontePreta;

                fontFQuestionario = MediumFont;
            }
        }

        /// <summary>
        /// Index 1 means choose and 0 means clear; the popup lists the choose option first. When
        /// nothing is chosen yet there is nothing to clear, so choose is returned without asking.
        /// </summary>
        private async Task<ItemPopup> ShowLimparEscolher(object EscolhaAtual)
        {
            if(EscolhaAtual != null)
            {
                var limpar = new ItemPopup(0, FontAwesome.FATrash, "Limpar");
                var escolhe = new ItemPopup(1, FontAwesome.FACheck, "Escolher");
                return await UtilPopup.ShowAsync(new List<ItemPopup>() { escolhe, limpar }, titulo: "O que você deseja?");
            }
            return new ItemPopup() { Index = 1 };
        }
        #endregion


        #region Methods
        /// <summary>
        /// Builds a new Tarefa on every read from the current screen state. Contexts without a
        /// case, ByEdicaoGestor among them, throw ApplicationException, which the catch in
        /// SalveNovaTarefaAppAsyn shows on screen.
        /// </summary>
        public Tarefa NovaTarefa { get 
             {
                switch (ContextoNovaTask)
                {
                    case ContextoCriacaoTarefa.ByCliente:
                        {
                            return TarefaByDetalheCliente();
                        }
                    case ContextoCriacaoTarefa.ByRetorno:
                        {
                            return TarefaByRetornoTarefa();
                        }
                    case ContextoCriacaoTarefa.ByTarefaNoLocal:
                        {
                            return TarefaByTarefaNoLocal();

                        }
                    default:
                        throw new ApplicationException("Contexto não implementado para tipo de tarefa.");
                }
            } }

        /// <summary>
        /// Takes address, coordinates, codes, segment and group from the client; ehRetorno false
        /// and FazCheckin true, so the task is checked in when it is created. Needs a valid
        /// DataTaskFull and a non-null client.
        /// </summary>
        private Tarefa TarefaByTarefaNoLocal()
        {
            return ObtenhaNovaTarefa(DataTaskFull.Value,
                    Cliente.EnderecoToSave,
                    DescricaoTarefa,
                    PrioridadeTask,
                    Cliente.Latitude,
                    Cliente.Longitude,
                    Cliente.CodigoAbsoluto,
                    QuestionarioTask == null ? 0 : QuestionarioTask.Codigo,
                    false,
                    true,
                    TipoDeTarefaTask == null ? 0 : TipoDeTarefaTask.Codigo,
                    Cliente.CodigoSegmento,
                    Cliente.CodigoGrupoEscolhido,
                    Cliente == null ? 0 : Cliente.CodigoInterno);
        }

        /// <summary>
        /// Takes address, coordinates and client code from the source task, so TaskRetornoOuEdit
        /// must not be null here; ehRetorno true, no check-in, segment and group 0.
        /// </summary>
        private Tarefa TarefaByRetornoTarefa()
        {
            return ObtenhaNovaTarefa(DataTaskFull.Value,
                TaskRetornoOuEdit.Endereco,
                DescricaoTarefa,
                PrioridadeTask,
                TaskRetornoOuEdit.Latitude,
                TaskRetornoOuEdit.Longitude,
                TaskRetornoOuEdit.CodigoCliente,
                QuestionarioTask == null ? 0 : QuestionarioTask.Codigo,
                true,
                false,
                TipoDeTarefaTask == null ? 0 : TipoDeTarefaTask.Codigo,
                0,
                0,
                 Cliente == null ? 0 : Cliente.CodigoInterno
                 );
        }

        /// <summary>
        /// Takes address, coordinates and client code from the client; neither a return nor a
        /// check-in, with segment and group 0.
        /// </summary>
        private Tarefa TarefaByDetalheCliente()
        {
            return ObtenhaNovaTarefa(DataTaskFull.Value,
                            Cliente.EnderecoToSave,
                            DescricaoTarefa,
                            PrioridadeTask,
                            Cliente.Latitude,
                            Cliente.Longitude,
                            Cliente.CodigoAbsoluto,
                            QuestionarioTask == null ? 0 : QuestionarioTask.Codigo,
                            false,
                            false,
                            TipoDeTarefaTask == null ? 0 : TipoDeTarefaTask.Codigo,
                            0,
                            0,
                       Cliente == null ? 0 : Cliente.CodigoInterno);
        }

        /// <summary>
        /// Marks the task as viewed now, opened on site and not finished, and copies the manual
        /// check-in and check-out flags from the logged-in user. The check-in date is now when
        /// FazCheckin is true, else DateTime.MinValue. Convert.ToInt32 throws OverflowException for
        /// a type code outside the int range. The creation offset is the local UTC offset as a
        /// TimeSpan string, so an offset of minus three hours gives -03:00:00.
        /// </summary>
        private Tarefa ObtenhaNovaTarefa(DateTime DataTarefa, 
            string Endereco,
            string Orientacao, 
            PrioridadeTarefa Prioridade, 
            double Latitude, 
            double Longitude, 
            long CodigoCliente, 
            long CodigoChecklist, 
            bool ehRetorno, 
            bool FazCheckin,
            long TipoTarefa,
            long CodigoSegmentoCliente,
            long CodigoGrupoCliente,
            int CodigoInternoCliente)
        {
            var t = new Tarefa()
            {
                CodigoDe = UtilAmbiente.UserLogado.Codigo,
                DataDaTarefa = DataTarefa,
                Endereco = Endereco,
                Orientacao = Orientacao,
                Prioridade = (int)Prioridade,
                Latitude = Latitude,
                Longitude = Longitude,
                CheckIn = FazCheckin,
                DataCheckin = FazCheckin ? UtilData.Now() : DateTime.MinValue,
                Visualizada = true,
                DataVisualizacao = UtilData.Now(),
                CodigoCheckList = CodigoChecklist,
                CodigoCliente = CodigoCliente,
                CodigoInternoCliente = CodigoInternoCliente,
                AbertaNoLocal = true,
                ehRetorno = ehRetorno,
                Finalizacao = 0,
                TipoDaVisita = Convert.ToInt32(TipoTarefa),
                CheckinManual = UtilAmbiente.UserLogado.CheckInManual,
                CheckOutManual = UtilAmbiente.UserLogado.CheckOutManual,
                FezCheckInManual = UtilAmbiente.UserLogado.CheckInManual,
                CodigoSegmento = CodigoSegmentoCliente,
                CodigoGrupoCliente = CodigoGrupoCliente,
                UtcDataCriacaoTarefa = TimeZoneInfo.Local.GetUtcOffset(UtilData.Now()).ToString(),
            };

            // Checked-in tasks also record the current GPS operation from GpsForms and a distance
            // of 0 from the place.
            if (FazCheckin)
            {
                t.OperacaoGpsCheckIn = (int)GpsForms.Instancia.GpsOperacao;
                t.FezCheckInManual = t.CheckinManual;
                t.DistanciaLocalCheckIn = 0;
            }

            return t;
        }

        public void Reload(Reload r, object o)
        {
        }


        #endregion

    }
}
