/*
 * Drives the screen where a task's questionnaire is answered. The constructor loads the checklist
 * and the task's edit permission, then builds the question list. Each question is paired with its
 * stored answer, or a fresh empty one, found by task internal code, question code and the item id.
 * Answer events from the view (dates, times, speech, item picks, signatures, photos) are written
 * through the checklist service. The affected row of ListaPergunta is then rebuilt from a new
 * query so the bound list refreshes. The chosen equipment is shared state: it is read from stored
 * answers, stamped into new answers, and rewritten across answers when the user picks or clears
 * it.
 */
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CydaTro.Enuns;
using CydaTro.Objetos;
using static Enumeradores;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using Xamarin.Essentials;
using Xamarin.Forms;
using QuaroTro.Telas.ViewModels.Equipamento;
using QuaroTro.Telas.Views.Agenda.Relatorio.Questionario;
using QuaroTro.Telas.Views.Equipamento;
using QuaroTro.Telas.Views.Cliente;
using Command = Xamarin.Forms.Command;
using Device = Xamarin.Forms.Device;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Recursos;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario
{
    public class TarefaRelatorioResponderQuestionarioViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Upper bound that SalveRepostasTipoCheck waits on its semaphore; after one minute it
        /// continues with whatever result has been set by then.
        /// </summary>
        private static TimeSpan TIME_OUT_ASYNC = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Wait limit for lockReposta; the boolean returned by WaitAsync is not checked, so after
        /// this time UpdateRespostaAsync goes ahead without holding the lock.
        /// </summary>
        private static readonly TimeSpan lockRepostaTimeout = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Static with a count of one, so item-list updates from every instance of this view model
        /// run one at a time.
        /// </summary>
        private static readonly SemaphoreSlim lockReposta = new SemaphoreSlim(1);

        /// <summary>
        /// Replaced by the result of Tarefa.Reload in several methods, so each write uses the task
        /// as last re-read.
        /// </summary>
        Tarefa Tarefa { get; set; }
        long CodigoQuestionario { get; set; }
        private Checklist _questionario;

        public NavegacaoViewModel Navegacao { get; set; }

        public StackLayout Stack { get; set; }

        public Checklist Questionario
        {
            get => _questionario;
            set
            {
                SetProperty(ref _questionario, value);
            }
        }

        private bool _podeEditar = false;

        public bool PodeEditar
        {
            get => _podeEditar;
            set
            {
                SetProperty(ref _podeEditar, value);
            }
        }

        private bool _showEmptyList = false;

        public bool ShowEmptyList
        {
            get => _showEmptyList;
            set
            {
                SetProperty(ref _showEmptyList, value);
            }
        }

        public bool MostrarMsgEquipamentoObrigatorio { get; set; }

        private CydaTro.Objetos.Equipamentos.Equipamento _equipamento;

        public CydaTro.Objetos.Equipamentos.Equipamento Equipamento
        {
            get => _equipamento;
            set
            {
                SetProperty(ref _equipamento, value);
            }
        }

        /// <summary>
        /// Set from the constructor argument; when that is null or empty, GetIdItem fills it on
        /// first use.
        /// </summary>
        private string _IdItem { get; set; }

        /// <summary>
        /// Creates a GUID only when no id was given, then keeps it. Every answer read or written by
        /// this instance therefore uses the same item id.
        /// </summary>
        private string GetIdItem
        {
            get
            {
                if (string.IsNullOrEmpty(_IdItem))
                {
                    _IdItem = Guid.NewGuid().ToString();
                }

                return _IdItem;
            }
        }

        /// <summary>
        /// Bound list, rebuilt whole by MostreQuestionariosAsync, Delete and Edit, and changed row
        /// by row by RefreshGetPerguntas and RefreshFotosAcaoVerMais; its setter raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<Pergunta> ListaPergunta { get; set; }

        /// <summary>
        /// Filled once in Start and not rebuilt afterwards; SalveRepostasTipoCheck reads its answer
        /// objects.
        /// </summary>
        public ObservableCollection<Pergunta> ListaPerguntasAtuais { get; set; }

        /// <summary>
        /// Read by GetPerguntas on every rebuild; SemResposta drops questions whose answer reports
        /// Respondido.
        /// </summary>
        public FiltroRespostaQuestionario FiltroAtual { get; set; }

        public string NomeQuestionario { get; set; } = AppResource_ptBR.Unknown;

        public ICommand EscolhaFoto { get; }

        public ICommand VerMaisFotosCommand { get; }

        /// <summary>
        /// Commands are created before Start, and Start does the whole data load synchronously.
        /// UtilAmbiente is then told a questionnaire is open.
        /// </summary>
        public TarefaRelatorioResponderQuestionarioViewModel(Tarefa Task, long CodigoChecklist, string IDItem, EquipamentoFull equipamentoSugestao)
        {
            VerMaisFotosCommand = new Command(VerMaisFotos);
            EscolhaFoto = new Command(TirarFoto);

            Tarefa = Task;
            _IdItem = IDItem;
            CodigoQuestionario = CodigoChecklist;
            // With no suggestion this stays null until SetEquipamentoByResposta finds an equipment
            // code in a stored answer.
            Equipamento = equipamentoSugestao?.Equipamento;
            Start();
            UtilAmbiente.DefinirEstaEmQuestionario(true);
        }

        /// <summary>
        /// Must be called after Navegacao has been assigned, since it wires the second navigation
        /// button to the save flow.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = AppResource_ptBR.Save;
            Navegacao.SegundoBotao = new Command(SalveValidandoRespostasTipoCheck);
            AnalyticEvent.SendEvent("Entrou na Pagina TAREFARELATORIORESPONDERQUESTIONARIO");
        }

        private void Start()
        {
            Questionario = ServicoDeChecklist.ObtenhaServico().ObtenhaChecklist(CodigoQuestionario);
            // Set before the null check so edit permission is known even when the checklist code
            // finds nothing.
            PodeEditar = Tarefa.PodeEditar == EdicaoTarefa.Ok;
            if (Questionario == null)
            {
                return;
            }
            NomeQuestionario = UtilString.FormataNome(Questionario.Descricao);
            // Each read of GetPerguntas queries the service again, so this snapshot and
            // ListaPergunta are separate collections holding separate Pergunta objects.
            ListaPerguntasAtuais = GetPerguntas;
            // MostreQuestionariosAsync contains no await, so this whole chain finishes before the
            // constructor returns.
            FiltraTodasPerguntas();
        }

        #region Commands
        /// <summary>
        /// The property body builds a new Command on each read. IsBusy rejects a second tap while
        /// the equipment picker is open.
        /// </summary>
        public ICommand SelecionarEquipamentoCommand =>
            new Command(async () =>
            {
                try
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;

                    CydaTro.Objetos.Equipamentos.Equipamento equipamentoEscolhido = await GetEquipamentoEscolha();

                    // Picking the equipment already linked changes nothing; when no equipment is
                    // linked yet this check never matches.
                    if (Equipamento != null && equipamentoEscolhido?.CodigoApp == Equipamento?.CodigoApp)
                    {
                        return;
                    }

                    // Linking is allowed when the chosen equipment is bound to a task and its
                    // linked entity code equals the task's client code. A null selection is also
                    // allowed and clears the link.
                    bool podeVincularEquipamento = false;
                    if (equipamentoEscolhido != null)
                    {
                        if (equipamentoEscolhido.Vinculo == VinculoEquipamento.Tarefa && equipamentoEscolhido.CodigoEntidadeVinculado == Tarefa.CodigoCliente)
                        {
                            podeVincularEquipamento = true;
                        }
                    }
                    else
                    {
                        podeVincularEquipamento = true;
                    }

                    if (podeVincularEquipamento)
                    {
                        Equipamento = equipamentoEscolhido;
                        // Records the movement of the equipment to this task in the equipment
                        // service before the answers are rewritten.
                        ServicoDeEquipamento.Instancia.MovimenteEquipamento(
                            MovimentacaoEquipamento.AdicionarTarefa,
                            Equipamento,
                            Tarefa);

                        // Rewrites the equipment codes stored on this questionnaire's answers to
                        // match the new selection.
                        RecarregaEquipamentoNasRespostas();
                    }
                    else
                    {
                        await UtilDisplayAlert.DisplayAlertOk(AppResource_ptBR.Eqto_not_client_task);
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                }
                finally
                {
                    IsBusy = false;
                    AnalyticEvent.SendEvent("Seleciona Equipamento.");
                }
            });


        public ICommand LimparEquipamentoCommand =>
            new Command(async () =>
            {
                try
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    // Runs before the confirmation, so the mandatory-equipment warning reflects
                    // the state before the link is cleared.
                    MostrarMensagemEquipamento();

                    var resposta = await UtilDisplayAlert.DisplayAlertCustom(
                        AppResource_ptBR.Unlink_eqto_task, AppResource_ptBR.Unlink_text, AppResource_ptBR.Cancel_text);
                    // Only on confirmation: the answers are rewritten with zero equipment codes.
                    if (resposta)
                    {
                        Equipamento = null;
                        RecarregaEquipamentoNasRespostas();
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                }
                finally
                {
                    IsBusy = false;
                    AnalyticEvent.SendEvent("Limpar Equipamento.");
                }
            });

        public ICommand FiltrarTodas =>
            new Command(async () =>
            {
                try
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    // The filter must be set before the rebuild, because GetPerguntas reads
                    // FiltroAtual while building the list.
                    FiltroAtual = FiltroRespostaQuestionario.Todas;
                    FiltraTodasPerguntas();
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                }
                finally
                {
                    // An empty property name signals that every property changed. This is how
                    // ListaPergunta and MostrarMsgEquipamentoObrigatorio, which raise nothing
                    // themselves, reach the view.
                    OnPropertyChanged("");
                    AnalyticEvent.SendEvent("Filtar Todos.");
                }
            });

        public ICommand FiltrarSemResposta =>
            new Command(async () =>
            {
                try
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    // With this filter, answered questions are left out of the rebuilt list.
                    FiltroAtual = FiltroRespostaQuestionario.SemResposta;
                    FiltraTodasPerguntas();
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                }
                finally
                {
                    OnPropertyChanged("");
                    AnalyticEvent.SendEvent("Filtar Sem Resposta.");
                }
            });

        /// <summary>
        /// Only marks the tapped RadioButton as checked; this command writes nothing through the
        /// checklist service. AcaoRespostaBoolSim does the same with a different analytics label.
        /// </summary>
        public ICommand AcaoRespostaBoolNao =>
            new Command(async (param) =>
            {
                try
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;

                    (param as RadioButton).IsChecked = true;
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                }
                finally
                {
                    OnPropertyChanged("");
                    AnalyticEvent.SendEvent("Acao Resposta Bool Não.");
                }
            });

        public ICommand AcaoRespostaBoolSim =>
            new Command(async (param) =>
            {
                try
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;

                    (param as RadioButton).IsChecked = true;
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                }
                finally
                {
                    OnPropertyChanged("");
                    AnalyticEvent.SendEvent("Acao Resposta Bool Sim.");
                }
            });
        #endregion

        /// <summary>
        /// Rebuilds ListaPergunta and picks the equipment from the answers, with the busy indicator
        /// shown around the work. The result is false on every path.
        /// </summary>
        public async Task<bool> MostreQuestionariosAsync()
        {
            try
            {
                VelneviaNavegacao.Busy(true);
                ListaPergunta = GetPerguntas;
                if (ListaPergunta != null && ListaPergunta.Count > 0)
                {
                    // Questions whose answer carries either an app or a server equipment code, in
                    // list order.
                    var perguntasComEquipamentos =
                        ListaPergunta.Where(
                            x => x.RespostaTempPergunta != null &&
                            (x.RespostaTempPergunta.CodigoEquipamentoApp != 0 ||
                             x.RespostaTempPergunta.CodigoEquipamento != 0));

                    // Falls back to the first question's answer when no answer has equipment. That
                    // answer is never null after GetPerguntas, and with both codes zero
                    // SetEquipamentoByResposta leaves Equipamento unchanged.
                    SetEquipamentoByResposta(perguntasComEquipamentos?.FirstOrDefault()?.RespostaTempPergunta ?? ListaPergunta.FirstOrDefault()?.RespostaTempPergunta);
                    ShowEmptyList = false;
                }
                else
                {
                    // An empty checklist only flips ShowEmptyList; the equipment is left as it
                    // was.
                    ShowEmptyList = true;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                VelneviaNavegacao.Busy(false);
            }
            return false;
        }

        private async Task FiltraTodasPerguntas()
        {
            await MostreQuestionariosAsync();
            MostrarMensagemEquipamento();
        }

        /// <summary>
        /// For example, a checklist that requires equipment while none is linked yields true; any
        /// linked equipment, or a checklist that does not require one, yields false.
        /// </summary>
        private void MostrarMensagemEquipamento()
        {
            if (Questionario == null)
            {
                MostrarMsgEquipamentoObrigatorio = false;
                return;
            }

            MostrarMsgEquipamentoObrigatorio = Questionario.EquipamentoObrigatorio && Equipamento == null;
        }

        /// <summary>
        /// Recomputed on every read. Queries the questions, attaches answers, applies the current
        /// filter and the task's periodicity rules, and returns a new collection. It also mutates
        /// the Pergunta objects the service returned.
        /// </summary>
        private ObservableCollection<Pergunta> GetPerguntas
        {
            get
            {
                var perguntas = ServicoDeChecklist.ObtenhaServico().ObtenhaPerguntasCheckList(CodigoQuestionario);
                var listaDeRetorno = new List<Pergunta>();
                long equipamentoId = 0;
                int equipamentoIdApp = 0;
                foreach (var pergunta in perguntas)
                {
                    // Every question gets an answer object. When none is stored, an empty one
                    // tagged with the question code stands in, so later code can read
                    // RespostaTempPergunta without null checks.
                    pergunta.RespostaTempPergunta = new Resposta();
                    var resposta = GetRespostaAtualObj(pergunta.Codigo);
                    if (resposta != null)
                    {
                        pergunta.RespostaTempPergunta = resposta;
                        // The equipment codes are taken from one stored answer. The pair keeps
                        // being replaced until an answer with a nonzero server code is met; for
                        // example, server codes 0, 0, 7 end with the third answer's pair.
                        if (equipamentoId == 0)
                        {
                            equipamentoId = pergunta.RespostaTempPergunta.CodigoEquipamento;
                            equipamentoIdApp = pergunta.RespostaTempPergunta.CodigoEquipamentoApp;
                        }
                    }
                    else
                    {
                        pergunta.RespostaTempPergunta.CodigoPergunta = pergunta.Codigo;
                    }

                    // Under the SemResposta filter, answered questions are skipped before their
                    // edit flag is set.
                    if (FiltroAtual == FiltroRespostaQuestionario.SemResposta &&
                        pergunta.RespostaTempPergunta.Respondido())
                    {
                        continue;
                    }
                    // Copies the screen's edit permission into each answer for the row templates.
                    pergunta.RespostaTempPergunta.PodeEditar = PodeEditar;
                    // Repeated question codes keep only the first occurrence. RefreshGetPerguntas
                    // depends on this uniqueness when it builds a dictionary by code.
                    if (!listaDeRetorno.Any(x => x.Codigo == pergunta.Codigo))
                    {
                        listaDeRetorno.Add(pergunta);
                    }
                }

                // For a task with a non-default periodicity classification, only questions whose
                // Periodicidade is in the enabled set remain.
                if (Tarefa.ClassificacaoPeriodicidade != ClassificacaoPeriodicidade.Padrao)
                {
                    var periodicidadesHabilitadas = UtilClassificacaoPeriodicidadeTarefa.ObtenhaPeriodicidades(Tarefa.ClassificacaoPeriodicidade);
                    listaDeRetorno.RemoveAll(p => !periodicidadesHabilitadas.Contains((EnumPeriodicidade)p.Periodicidade));

                    // Unanswered remaining questions receive the equipment codes found above. This
                    // happens only in memory; nothing is stored here.
                    foreach (var pergunta in listaDeRetorno.Where(pergunta => !pergunta.RespostaTempPergunta.Respondido()))
                    {
                        pergunta.RespostaTempPergunta.CodigoEquipamento = equipamentoId;
                        pergunta.RespostaTempPergunta.CodigoEquipamentoApp = equipamentoIdApp;
                    }
                }
                AnalyticEvent.SendEvent("Carregou/Atualizou Lista.");
                return new ObservableCollection<Pergunta>(listaDeRetorno);
            }
        }

        /// <summary>
        /// Turns the equipment screen into an awaitable result. The task completes when that screen
        /// raises OnSelecioneEquipamento, and its list is limited to the task's equipment.
        /// </summary>
        private Task<CydaTro.Objetos.Equipamentos.Equipamento> GetEquipamentoEscolha()
        {
            var retorno = new TaskCompletionSource<CydaTro.Objetos.Equipamentos.Equipamento>();

            List<FiltroVinculoEquipamento> filtros = new List<FiltroVinculoEquipamento>()
            {
                FiltroVinculoEquipamento.EquipamentosDaTarefa(Tarefa.CodigoInterno),
            };

            EquipamentoView View = VelneviaNavegacao.ObtenhaView<EquipamentoViewModel, EquipamentoView>(
                ContextoTelaEquipamento.Questionario, filtros, 0, Tarefa.CodigoTarefa, null);
            View.ViewModel.MensagemAviso = AppResource_ptBR.List_all_eqto_in_task;
            View.ViewModel.OcultarTitulo = true;

            // Navigates back before completing the task; TrySetResult ignores any later selection
            // event.
            View.ViewModel.OnSelecioneEquipamento += (equipamento) =>
            {
                VelneviaNavegacao.Voltar();
                retorno.TrySetResult(equipamento?.Equipamento);
            };

            // The push is scheduled on the UI thread, and the returned task completes only when a
            // selection arrives.
            Device.BeginInvokeOnMainThread(async () =>
                await VelneviaNavegacao.PushNavegacao(View)
            );

            return retorno.Task;
        }

        /// <summary>
        /// Save button handler: stores the pending check answers, shows the success alert, reloads
        /// the task views, then navigates back.
        /// </summary>
        private async void SalveValidandoRespostasTipoCheck()
        {
            await SalveRepostasTipoCheck();
            await UtilDisplayAlert.DisplayAlertOk(AppResource_ptBR.Inf_Save_Sucess, false);
            VelneviaNavegacao.Reload(Reload.Tarefa, Tarefa);
            VelneviaNavegacao.Reload(Reload.Tarefa, Tarefa);
            VelneviaNavegacao.Voltar();
        }

        /// <summary>
        /// Runs the save inside a progress overlay. A semaphore starting at zero is released when
        /// the work ends, and the caller waits on it for at most TIME_OUT_ASYNC. Exceptions inside
        /// the work are handled there and turn the result into false; only an exception from the
        /// overlay call itself is rethrown after the wait.
        /// </summary>
        private async Task<bool> SalveRepostasTipoCheck()
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                await UtilProgressao.InvokeShowAsync(AppResource_ptBR.Wait_finish, async () =>
                {
                    await Task.CompletedTask;
                    try
                    {
                        // Re-reads the task and saves only when it is still editable; otherwise
                        // the result is false and nothing is written.
                        if (Tarefa.Reload(false).PodeEditar == EdicaoTarefa.Ok)
                        {
                            ObservableCollection<Pergunta> perguntas = GetPerguntas;

                            var listaCheckBox = perguntas.Where(x => x.TipoResposta == (long)TipoResposta.ItensME);

                            foreach (var pergunta in perguntas.Where(x => x.TipoResposta == (long)TipoResposta.Foto))
                            {
                                var listaFotosComThumb = ServicoDeChecklist.ObtenhaServico().ObtenhaFotosDaPergunta(Tarefa.CodigoInterno, CodigoQuestionario, pergunta.Codigo, GetIdItem);

                                foreach (Resposta foto in listaFotosComThumb)
                                {
                                    // A photo answer with sequence 0, or with blank description,
                                    // path and thumbnail, is deleted only when its question has
                                    // more than one photo answer. The count comes from the
                                    // original list, so with three blank entries all three go,
                                    // while a single blank entry stays.
                                    if (foto.SequencialFoto == 0 || ((string.IsNullOrWhiteSpace(foto.DescricaoResposta) && string.IsNullOrWhiteSpace(foto.PathFoto) && string.IsNullOrWhiteSpace(foto.PathFotoThumb))))
                                    {
                                        if (listaFotosComThumb.Count > 1)
                                        {
                                            foto.Excluida = true;
                                            ServicoDeChecklist.ObtenhaServico().ExcluaRespostaChecklistFoto(foto, true, false);
                                        }
                                    }
                                }
                            }

                            // Multiple-item questions whose stored answer has an empty description
                            // are set to "N". Questions with no stored answer are left alone.
                            foreach (Pergunta pergunta in listaCheckBox)
                            {
                                var resposta = GetRespostaAtualObj(pergunta.Codigo);
                                if (resposta != null)
                                {
                                    if (string.IsNullOrEmpty(resposta?.DescricaoResposta))
                                    {
                                        AtualizeResposta(pergunta.Codigo, "N", false);
                                    }
                                }
                            }
                            List<Resposta> respostas = new List<Resposta>();
                            foreach (Pergunta pergunta in ListaPerguntasAtuais)
                            {
                                if (pergunta.RespostaTempPergunta != null)
                                {
                                    respostas.Add(pergunta.RespostaTempPergunta);
                                }
                            }



                            retornoWs = true;
                        }
                        else
                        {
                            retornoWs = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilExcessao.TrateExcessao(ex, false);
                        retornoWs = false;
                    }
                    finally
                    {
                        // Released in finally so the wait at the end ends however the work
                        // finishes.
                        semaforoWs.Release();
                        AnalyticEvent.SendEvent("Salva resposta tipo check.");
                    }
                });
            }
            catch (Exception ex)
            {
                exWs = ex;
                // Also released here, so the wait does not hang when the overlay call itself
                // throws.
                semaforoWs.Release();
                UtilEx.MostreExTela(ex);
            }
            await semaforoWs.WaitAsync(TIME_OUT_ASYNC);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }

        #region Acao de atualizar campos

        /// <summary>
        /// Writes an answer only when it changed. Re-reads the task first, then compares the new
        /// text with the stored answer for this question and item id. A question code of 0 writes
        /// nothing.
        /// </summary>
        internal async void AtualizeResposta(long codigoPergunta, string resposta, bool atualizaEquipamentoNaResposta = false)
        {
            try
            {
                Tarefa = Tarefa.Reload(true);

                if (codigoPergunta != 0)
                {
                    Resposta respostaObjeto = ServicoDeChecklist.ObtenhaServico().ObtenhaResposta(Tarefa.CodigoInterno, codigoPergunta, GetIdItem);
                    Pergunta perguntaObj = ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(codigoPergunta);

                    // A write is needed when forced, when nothing is stored and the new text is
                    // non-empty, or when the stored text differs ignoring case. For example,
                    // stored "abc" and new "ABC" writes nothing; no stored answer and new ""
                    // writes nothing.
                    var precisaAtualizar = atualizaEquipamentoNaResposta
                        || ((respostaObjeto == null && !string.IsNullOrEmpty(resposta)) || (respostaObjeto != null && !string.Equals(respostaObjeto.DescricaoResposta, resposta, StringComparison.InvariantCultureIgnoreCase)));

                    // Number answers pass through UtilString.ApenasNumeros after the change check,
                    // so the comparison above used the raw text.
                    if (perguntaObj != null && perguntaObj.TipoResposta == (long)TipoResposta.Numero)
                    {
                        resposta = UtilString.ApenasNumeros(resposta);
                    }

                    if (precisaAtualizar)
                    {
                        // The new answer carries the current equipment codes (0 when none is
                        // linked), the current time and the shared item id.
                        var resp = new Resposta(CodigoQuestionario, codigoPergunta, Tarefa.CodigoTarefa, Tarefa.CodigoInterno, resposta, UtilData.Now(), GetIdItem, "", Equipamento?.Codigo ?? 0, Equipamento?.CodigoApp ?? 0, false);
                        ServicoDeChecklist.ObtenhaServico().Responda(resp);
                    }
                }

                AnalyticEvent.SendEvent("Atualizou Resposta.");
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        #region Eventos

        public DateTime TesteDataInicial { get; set; }

        internal void TrateDataEscolhida(string idPergunta, DateTime? Data)
        {
            // A chosen day is stored as eight digits, year then month then day. A cleared date
            // sends an empty string, which AtualizeResposta writes only when a non-empty answer is
            // already stored.
            string resposta = Data.HasValue ? Data.Value.ToString("yyyyMMdd") : string.Empty;
            // Convert.ToInt64 returns 0 for a null id, and AtualizeResposta ignores code 0; a
            // non-numeric id throws FormatException.
            AtualizeResposta(Convert.ToInt64(idPergunta), resposta, false);
        }

        internal void TrateHoraEscolhida(string idPergunta, TimeSpan? Hora)
        {
            string resposta = string.Empty;
            if (Hora.HasValue)
            {
                // Only hours and minutes are kept. They are placed on today's date with zero
                // seconds before UtilData.DateToDateApi formats them.
                resposta = UtilData.DateToDateApi(new DateTime(UtilData.Now().Year, UtilData.Now().Month, UtilData.Now().Day, Hora.Value.Hours, Hora.Value.Minutes, 0));
            }
            AtualizeResposta(Convert.ToInt64(idPergunta), resposta, false);
            AnalyticEvent.SendEvent("Trate Hora escolhida.");
        }

        private Resposta GetRespostaAtualObj(long CodigoPergunta)
        {
            // The lookup key is task internal code, question code and item id; the result may be
            // null when nothing is stored.
            Resposta resp = ServicoDeChecklist.ObtenhaServico().ObtenhaResposta(Tarefa.CodigoInterno, CodigoPergunta, GetIdItem);
            return resp;
        }
        
        /// <summary>
        /// Stores a signature answer. It fills the answer's keys and equipment codes from this
        /// screen, writes it, then refreshes that one row. A busy screen returns early, but the
        /// finally still refreshes the row.
        /// </summary>
        internal async Task AtualizeAssinatura(Resposta resposta, long CodigoPergunta)
        {
            try
            {
                if (IsBusy) { return; }
                IsBusy = true;
                Tarefa = Tarefa.Reload(false);
                resposta.CodigoCheckList = CodigoQuestionario;
                resposta.CodigoPergunta = CodigoPergunta;
                resposta.CodigoTarefaAbs = Tarefa.CodigoTarefa;
                resposta.CodigoTarefaInterno = Tarefa.CodigoInterno;
                resposta.Id = GetIdItem;
                resposta.CodigoEquipamento = Equipamento?.Codigo ?? 0;
                resposta.CodigoEquipamentoApp = Equipamento?.CodigoApp ?? 0;
                ServicoDeChecklist.ObtenhaServico().Responda(resposta);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                IsBusy = false;
            }
            finally
            {
                await RefreshGetPerguntas(CodigoPergunta);
                AnalyticEvent.SendEvent("Atualizou Assinatura.");
            }
        }

        public async Task<ItemPopup> GetOpcaoLimparOuAssinar(long codigoPergunta)
        {
            // The clear option is offered only when a stored answer has text or a path. Otherwise
            // the sign option, with id 0, is returned without asking.
            Resposta resposta = ServicoDeChecklist.ObtenhaServico().ObtenhaResposta(Tarefa.CodigoInterno, codigoPergunta, GetIdItem);
            ItemPopup assinar = new ItemPopup(0, FontAwesome.FAPencil, AppResource_ptBR.To_sign, string.Empty, Enumeradores.IndicadorCellView.Go, null);
            ItemPopup limpar = new ItemPopup(1, FontAwesome.FATrash, AppResource_ptBR.Clean_text, string.Empty, Enumeradores.IndicadorCellView.Go, null);
            if (resposta != null)
            {
                if (!string.IsNullOrWhiteSpace(resposta.DescricaoResposta) || !string.IsNullOrWhiteSpace(resposta.PathFoto))
                {
                    return await UtilPopup.ShowAsync(new List<ItemPopup>() { assinar, limpar }, AppResource_ptBR.What_want);
                }
                else
                {
                    return assinar;
                }
            }
            else
            {
                return assinar;
            }
        }

        internal void RespondaPath(long codigoPergunta, Assinatura assinatura = null)
        {
            // With no signature, the path and observation are empty, so the stored answer is
            // blanked. Otherwise the observation holds the signature as JSON.
            Resposta resposta = new Resposta() { Data = UtilData.Now(),
                                                 PathFoto = assinatura?.Path ?? string.Empty,
                                                 DescricaoResposta = string.Empty,
                                                 Observacao = assinatura?.toJson() ?? string.Empty,
                                               };
            AtualizeAssinatura(resposta, codigoPergunta);
        }

        public void VerMaisFotos(object pergunta)
        {
            // A null argument casts to null and is ignored; any other type throws
            // InvalidCastException.
            var perg = (Pergunta)pergunta;
            if (perg != null)
            {
                var limiteAtual = perg.LimiteFotosView;
                // Raises the visible photo limit by the number of photos in the question, so a
                // limit of 3 with 10 photos becomes 13.
                RefreshFotosAcaoVerMais(perg, limiteAtual + perg.ListaFotos.Count);
            }
        }

        /// <summary>
        /// async void command handler. Errors are wrapped with context and handled in catch.
        /// </summary>
        private async void TirarFoto(object codigoPergunta)
        {
            IsBusy = true;
            var passouPorCapturaDeImagens = false;
            var contextoCriado = false;
            // Value -2 stays in the error message when the failure happens before the task lookup
            // succeeds.
            var idTarefaInterno = -2;
            bool multiSelecao = true;
            var codPergunta = Convert.ToInt64(codigoPergunta);
            try
            {
                var pergunta = ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(codPergunta);
                // Looks the task up by its external code first and falls back to the internal
                // code.
                var task = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(Tarefa.CodigoTarefa, "") ?? ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(Tarefa.CodigoInterno);
                if (task == null)
                {
                    IsBusy = false;
                    await UtilDisplayAlert.DisplayAlertOk(AppResource_ptBR.Erro_in_task_detail, false);
                    UtilExcessao.TrateExcessao(new Exception($"Não foi possível obter a tarefa. Código externo: {Tarefa.CodigoTarefa} Código interno: {Tarefa.CodigoInterno}"), false);
                    return;
                }
                idTarefaInterno = task?.CodigoInterno ?? idTarefaInterno;

                contextoCriado = true;

                bool adicionaDadosGeograficosNaFoto = pergunta?.DadosGeograficosNaFoto ?? false;
                // Geographic data is added to the photo only when the question asks for it.
                var imagens = await UtilPick.Instancia.PickImagem(
                    UtilAmbiente.UserLogado.PodePegarFotoGaleria, !multiSelecao, false, AppResource_ptBR.Add_Image,
                    true, true, adicionaDadosGeograficosNaFoto);
                // Recorded only after the picker returns, so the error message shows whether the
                // failure came before or after image capture.
                passouPorCapturaDeImagens = true;
                if (imagens != null && imagens.Any())
                {
                    AtualizarImagensAsync(Convert.ToInt64(codigoPergunta), imagens, false);
                }
                AnalyticEvent.SendEvent("Tirar Foto.");
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // Wraps the original exception with the task codes and progress flags, so the
                // handled error shows how far the capture got.
                var msg = $"tarefa: Ext {Tarefa.CodigoTarefa} Int {idTarefaInterno}; contexto criado: --{contextoCriado}--; obteve imagens: --{passouPorCapturaDeImagens}()--;  ";
                var ex2 = new Exception(msg, ex);
                IsBusy = false;
                UtilExcessao.TrateExcessao(ex2, false);
            }
        }

        /// <summary>
        /// Adds picked images to a photo question. Existing photos are merged with the new ones,
        /// and each image without a stored answer gets a new answer numbered after the highest
        /// existing sequence. The question's row is refreshed at the end, even when an error
        /// occurs.
        /// </summary>
        private async Task AtualizarImagensAsync(long codigoPergunta, List<AppImagem> imagens, bool ehAlteracao)
        {
            try
            {
                Tarefa = Tarefa.Reload(false);
                var itemId = GetIdItem;

                var pergunta = ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(codigoPergunta);
                if (pergunta != null)
                {
                    pergunta.RespostaTempPergunta = new Resposta();
                    pergunta.RespostaTempPergunta = GetRespostaAtualObj(codigoPergunta);
                }

                List<AppImagem> antigasImagens = pergunta.ListaFotos;
                antigasImagens.AddRange(imagens);
                // Images with no origin count as 0 here. Stored sequences 1, 2 and 4 plus two new
                // images therefore give the new ones 5 and 6.
                var sequencial = antigasImagens.Select(x => (Resposta)x.ImagemOrigem).Max(x => x?.SequencialFoto ?? 0);
                var listAnti = antigasImagens.Select(img =>
                {
                    if (img.ImagemOrigem == null)
                    {
                        var resposta = new Resposta()
                        {
                            CodigoCheckList = CodigoQuestionario,
                            CodigoPergunta = codigoPergunta,
                            CodigoTarefaAbs = Tarefa.CodigoTarefa,
                            CodigoTarefaInterno = Tarefa.CodigoInterno,
                            Id = itemId,
                            Data = UtilData.Now(),
                            Observacao = img.Legenda,
                            PathFoto = img.CaminhoFull,
                            PathFotoThumb = img.CaminhoThumb,
                            SequencialFoto = ++sequencial,
                            Rotacao = img.Rotacao,
                            CodigoEquipamento = Equipamento?.Codigo ?? 0,
                            CodigoEquipamentoApp = Equipamento?.CodigoApp ?? 0,
                            IsLoadPicture = img.CaminhoFull != string.Empty && img.CaminhoThumb != string.Empty,
                            FoiEditada = true
                        };                     
                        // The new answer is attached to the image so the returned list holds an
                        // answer for every image.
                        img.ImagemOrigem = resposta;
                        ServicoDeChecklist.ObtenhaServico().Responda(resposta);
                    }

                    return img.ImagemOrigem as Resposta;
                }).ToList();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                await RefreshGetPerguntas(codigoPergunta);
                AnalyticEvent.SendEvent("Atualizou Imagem.");
            }
        }

        /// <summary>
        /// Opens the item search screen with the current answer text. Its UpdateResposta callback
        /// stores the chosen items through UpdateRespostaAsync.
        /// </summary>
        internal async Task EscolhaItem(string codigoPergunta)
        {
            var codPergunta = Convert.ToInt64(codigoPergunta);
            var pergunta = ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(codPergunta);
            if (pergunta != null)
            {
                // A missing stored answer is replaced by an empty one, so the search screen gets a
                // null description rather than a null answer.
                pergunta.RespostaTempPergunta = GetRespostaAtualObj(codPergunta) ?? new Resposta();
            }

            var View = VelneviaNavegacao.ObtenhaView<QuestionarioPesquisaItemViewModel, QuestionarioPesquisaItem>(pergunta, pergunta.RespostaTempPergunta.DescricaoResposta);
            View.ViewModel.UpdateResposta = async (respostas, id) => await UpdateRespostaAsync(respostas, id);
            await VelneviaNavegacao.PushNavegacao(View);
        }

        /// <summary>
        /// Fills an answer from speech. The row from ListaPergunta is used when present, with its
        /// current text as the starting value.
        /// </summary>
        internal async Task RespondaFalando(string codigoPergunta)
        {
            try
            {
                var codPergunta = Convert.ToInt64(codigoPergunta);
                var pergunta = ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(codPergunta);
                int index = 0;
                Pergunta perguntaDaLista = ListaPergunta.FirstOrDefault(c => c.Codigo == pergunta.Codigo);
                index = ListaPergunta.IndexOf(perguntaDaLista);

                if (perguntaDaLista == null)
                {
                    perguntaDaLista = pergunta;
                }

                var respostaAtual =
                    await AmbienteForms.Instancia.FalaToText(1000, AppResource_ptBR.Reply_text, perguntaDaLista.RespostaTempPergunta.DescricaoResposta);
                // An empty recognition result changes nothing.
                if (!string.IsNullOrEmpty(respostaAtual))
                {
                    UtilTrace.Instancia.TraceAcao(AppResource_ptBR.Voice_recognition);
                    perguntaDaLista.RespostaTempPergunta.DescricaoResposta = respostaAtual;
                    perguntaDaLista.RespostaTempPergunta.PodeEditar = PodeEditar;
                    AtualizeResposta(codPergunta, perguntaDaLista.RespostaTempPergunta.DescricaoResposta, false);
                    // Removing and reinserting at the same index makes the ObservableCollection
                    // raise a change for that row.
                    ListaPergunta.RemoveAt(index);
                    ListaPergunta.Insert(index, perguntaDaLista);
                    OnPropertyChanged("");
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                AnalyticEvent.SendEvent("Responda Falando.");
            }
        }

        internal async Task EditarFoto(AppImagem imagemSelecionada)
        {
            try
            {
                bool multiSelecao = true;

                // Editing is refused only when the thumbnail is missing locally and there is no
                // internet access.
                if ((string.IsNullOrEmpty(imagemSelecionada.CaminhoThumb) || !new FileInfo(imagemSelecionada.CaminhoThumb).Exists)
                    && Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await UtilDisplayAlert.DisplayAlertOk(AppResource_ptBR.Not_download_select_image);
                    return;
                }
                // Both branches give the same cast result; a null origin simply stays null.
                var questao = (Resposta)imagemSelecionada.ImagemOrigem is null ? null : (Resposta)imagemSelecionada.ImagemOrigem;
                bool adicionaDadosGeograficosNaFoto = false;
                if (questao != null)
                {
                    var pergunta = ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(questao.CodigoPergunta);
                    adicionaDadosGeograficosNaFoto = pergunta?.DadosGeograficosNaFoto ?? false;
                }
                // Delete and Edit are passed as callbacks that run when the user removes or
                // captions the image.
                await UtilPick.Instancia.TrataImagem(imagemSelecionada, Delete, Edit, !multiSelecao, true, false, multiSelecao, adicionaDadosGeograficosNaFoto);
                AnalyticEvent.SendEvent("Editar Foto.");
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Marks the image's answer as excluded and stores that flag. The whole list is then
        /// rebuilt and every binding notified, even when the update fails.
        /// </summary>
        private void Delete(AppImagem imagem)
        {
            try
            {
                var resposta = imagem.ImagemOrigem as Resposta;
                if (resposta != null)
                {
                    resposta.Excluida = true;
                    ServicoDeChecklist.ObtenhaServico().AtualizeRespostaExcluida(resposta);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                ListaPergunta = GetPerguntas;
                OnPropertyChanged("");
                AnalyticEvent.SendEvent("Delete Imagem.");
            }
        }

        /// <summary>
        /// Only the first image is used. Its caption and sync flag are copied into its stored
        /// answer, which is then marked as edited.
        /// </summary>
        private void Edit(List<AppImagem> imagens)
        {
            try
            {
                var imagem = imagens.FirstOrDefault();
                if (imagem != null)
                {
                    var anterior = imagem.ImagemOrigem as Resposta;
                    if (anterior != null)
                    {
                        anterior.Observacao = imagem.Legenda;
                        anterior.Sync = imagem.Sync;
                        anterior.FoiEditada = true;
                        ServicoDeChecklist.ObtenhaServico().AtualizePerguntaFotoRespondida(anterior);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                ListaPergunta = GetPerguntas;
                OnPropertyChanged("");
            }
        }

        /// <summary>
        /// Stores the items chosen on the search screen, one update at a time through the static
        /// lock.
        /// </summary>
        private async Task UpdateRespostaAsync(List<ItemResposta> Itens, long codPergunta)
        {
            await lockReposta.WaitAsync(lockRepostaTimeout);
            var resposta = string.Empty;
            // With items, the question code comes from the first item rather than the parameter;
            // with none, the parameter is used and the answer becomes empty.
            codPergunta = Itens.Count == 0 ? codPergunta : Itens.FirstOrDefault().CodigoPergunta;
            try
            {
                if (Itens.Count > 0)
                {
                    var list = new List<string>();
                    foreach (var item in Itens)
                    {
                        list.Add(item.CodigoItem.ToString());
                    }

                    // Item codes joined by commas, for example items 12 and 7 give "12,7".
                    resposta = string.Join(",", list);
                }

                AtualizeResposta(codPergunta, resposta, false);
                lockReposta.Release();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                await RefreshGetPerguntas(codPergunta);
                AnalyticEvent.SendEvent("Atualzia Resposta Assinc.");
            }
        }

        /// <summary>
        /// Rewrites every answer of this questionnaire and item id with the current equipment codes
        /// (0 and 0 when none is linked), then starts a sync. It runs inside a progress overlay.
        /// </summary>
        private async Task RecarregaEquipamentoNasRespostas()
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.CompletedTask;
                var perguntas = GetPerguntas;

                // With a non-default periodicity the full question list comes straight from the
                // service. GetPerguntas drops questions outside the enabled periodicities, and
                // their answers must be updated too.
                if (Tarefa.ClassificacaoPeriodicidade != ClassificacaoPeriodicidade.Padrao)
                {
                    var perguntasRespondidasCompleta = ServicoDeChecklist.ObtenhaServico().ObtenhaPerguntasCheckList(CodigoQuestionario);
                    foreach (var pergunta in perguntasRespondidasCompleta)
                    {
                        ServicoDeChecklist.ObtenhaServico().UpdateEquipamentoNaResposta(Equipamento?.Codigo ?? 0, Equipamento?.CodigoApp ?? 0, pergunta.Codigo, Tarefa.CodigoInterno, CodigoQuestionario, GetIdItem);
                    }
                }
                else
                {
                    foreach (var pergunta in perguntas)
                    {
                        ServicoDeChecklist.ObtenhaServico().UpdateEquipamentoNaResposta(Equipamento?.Codigo ?? 0, Equipamento?.CodigoApp ?? 0, pergunta.Codigo, Tarefa.CodigoInterno, CodigoQuestionario, GetIdItem);
                    }
                }

                UtilSync.SincronizeAsync("RecarregaEquipamentoNasRespostas");
            });
        }

        /// <summary>
        /// The app code is tried first. The server code is used only when no equipment is set yet
        /// after that.
        /// </summary>
        private void SetEquipamentoByResposta(Resposta resposta)
        {
            if (resposta.CodigoEquipamentoApp > 0)
            {
                Equipamento = ServicoDeEquipamento.Instancia.GetEquipamento(resposta.CodigoEquipamentoApp);
            }
            if (Equipamento == null && resposta.CodigoEquipamento > 0)
            {
                Equipamento = ServicoDeEquipamento.Instancia.GetEquipamento(resposta.CodigoEquipamento);
                if (Equipamento == null)
                {
                    // An equipment not found locally still shows as linked: a placeholder holds
                    // the server code and a waiting description.
                    Equipamento = new CydaTro.Objetos.Equipamentos.Equipamento { Codigo = resposta.CodigoEquipamento, Descricao = AppResource_ptBR.Wait_text };
                }
            }
            AnalyticEvent.SendEvent("Seta Equipamento.");
        }

        /// <summary>
        /// Replaces only the one question in ListaPergunta and keeps its current photo limit. The
        /// position is taken from ListaPergunta itself, matched by question code.
        /// </summary>
        private async Task RefreshGetPerguntas(long codigoPergunta)
        {
            AnalyticEvent.SendEvent("Atauliza a Lista de Perguntas.");

            var list = GetPerguntas;
            // GetPerguntas keeps one question per code, so building a dictionary by code cannot
            // hit a duplicate key.
            var dict = list.ToDictionary(p => p.Codigo);
            // A question absent from the rebuilt list, such as one just answered under the
            // SemResposta filter, leaves its old row in place.
            if (dict.TryGetValue(codigoPergunta, out Pergunta perg))
            {
                var indexOriginal = ListaPergunta.IndexOf(ListaPergunta.FirstOrDefault(p => p.Codigo == codigoPergunta));
                if (indexOriginal >= 0)
                {
                    // The rebuilt question starts with its own limit, so the one the user had
                    // expanded to is carried over.
                    perg.LimiteFotosView = ListaPergunta[indexOriginal].LimiteFotosView;
                    ListaPergunta[indexOriginal] = perg;
                }
            }
        }

        /// <summary>
        /// Sets the new photo limit on the matching question and replaces that row. The position is
        /// taken from ListaPergunta itself, matched by question code.
        /// </summary>
        private async void RefreshFotosAcaoVerMais(Pergunta pergunta, int limitFotos)
        {
            var list = GetPerguntas;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Codigo == pergunta.Codigo)
                {
                    // The limit is set on the freshly built question, which then replaces the
                    // bound row; a question no longer in ListaPergunta is not touched.
                    list[i].LimiteFotosView = limitFotos;
                    var indexOriginal = ListaPergunta.IndexOf(ListaPergunta.FirstOrDefault(p => p.Codigo == pergunta.Codigo));
                    if (indexOriginal >= 0)
                        ListaPergunta[indexOriginal] = list[i];
                    break;
                }
            }
        }
        #endregion

        #endregion
    }
}
