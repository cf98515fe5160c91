/*
 * Two view models present a task history record. TarefaHistoricoVisualizacaoViewModel copies the
 * record and its task into bindable show-flag and text pairs, one region per section. Its
 * constructor starts all the fill steps once, in a fixed order, and its commands push detail
 * pages, each given the same HistoricoTarefa. TarefaHistoricoQuestionarioViewModel is one of those
 * detail pages. It groups the record's checklist answers by ItemID, builds one list cell per group
 * whose checklist resolves, and opens the answered questionnaire for a chosen item id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views.Agenda.Historico;
using QuaroTro.Util;

using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Agenda.Historico
{
    public class TarefaHistoricoQuestionarioViewModel : BaseViewModel
    {
        /// <summary>
        /// Cells for the list; starts empty and is filled in the background after the constructor
        /// returns.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> itenQuestionario { get; set; }

        /// <summary>
        /// Record received in the constructor; its TarefaApp.RespostasChecklist feeds the list, and
        /// it is passed on with an item id to the answers page.
        /// </summary>
        HistoricoTarefa Historico { get; set; }

        public TarefaHistoricoQuestionarioViewModel(HistoricoTarefa historico)
        {
            itenQuestionario = new ObservableCollection<CelulaGenericaViewModel>();
            this.Historico = historico;
            MostreQuestionarios();
        }

        private void MostreQuestionarios()
        {
            // The list is built on a pool task after a 500 ms pause, inside
            // UtilProgressao.InvokeShowAsync. The constructor returns at once, and cells appear as
            // AddSafeAsync adds them.
            _ = Task.Factory.StartNew(async () =>
            {
                await Task.Delay(500);

                await UtilProgressao.InvokeShowAsync(async () =>
                {
                    await Task.CompletedTask;

                    try
                    {
                        // Answers are grouped by ItemID and keep their order within each group.
                        // For example, answers with item ids A, B, A give two groups: A with two
                        // answers and B with one.
                        Dictionary<string, List<RespostaApp>> DicAgrp = new Dictionary<string, List<RespostaApp>>();

                        foreach (RespostaApp c in this.Historico.TarefaApp.RespostasChecklist)
                        {
                            if (!DicAgrp.ContainsKey(c.ItemID))
                            {
                                DicAgrp.Add(c.ItemID, new List<RespostaApp>());
                            }
                            DicAgrp[c.ItemID].Add(c);
                        }

                        foreach (string idItem in DicAgrp.Keys)
                        {
                            List<RespostaApp> l = DicAgrp[idItem];

                            // The checklist code and the date come from the group's first answer
                            // only. A group is never empty, because each key is created together
                            // with its first answer.
                            long idChecklist = l.FirstOrDefault().CodigoChecklist;
                            DateTime Data = l.FirstOrDefault().Data;

                            Checklist checklist = ServicoDeChecklist.ObtenhaServico().ObtenhaChecklist(idChecklist);

                            // A group whose checklist code the service cannot resolve gets no
                            // cell, so the list can hold fewer cells than there are groups.
                            if (checklist != null)
                            {
                                // The cell title is the formatted checklist description and its
                                // detail is the first answer's date. The cell also carries the
                                // group's item id, the value that MostreRespostas takes.
                                await itenQuestionario.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", UtilString.FormataNome(checklist.Descricao), UtilString.FormataData(Data, true, true), idItem, Enumeradores.IndicadorCellView.Go));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                    }
                });
            });
        }

        /// <summary>
        /// Opens the answered-questionnaire page with this record and the given item id; being
        /// async void, it returns to its caller before navigation completes.
        /// </summary>
        public async void MostreRespostas(string idItem)
        {
            await VelneviaNavegacao.PushNavegacao<TarefaHistoricoQuestionarioRespondidoViewModel, TarefaHistoricoQuestionarioRespondidoView>(true, Historico, idItem);
        }
    }


    /// <summary>
    /// Read-only screen for one history record. Each region holds a Show flag and the texts for one
    /// section, and each Mostre method fills one region.
    /// </summary>
    public class TarefaHistoricoVisualizacaoViewModel : BaseViewModel
    {
        private HistoricoTarefa Historico { get; set; }

        private Tarefa Tarefa { get; set; }

        /// <summary>
        /// Tarefa is taken from H.Tarefa once here, and later steps read both this field and
        /// Historico. StartAsync is started without being awaited, so the constructor returns
        /// before the signature step finishes.
        /// </summary>
        public TarefaHistoricoVisualizacaoViewModel(HistoricoTarefa H)
        {
            this.Historico = H;
            Tarefa = H.Tarefa;
            StartAsync();
        }

        private async Task StartAsync()
        {
            // The steps run in this order on one call. An exception in any step skips every later
            // step and is shown by UtilEx.MostreExTela. The questionnaire count and the tags queue
            // work that finishes later, outside this try.
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                try
                {
                    MostreDadosEdicao();
                    MostreTituloSubTitulo();
                    MostreTipoTarefa();
                    MostreDadosUser();
                    MostreDadosCheckinCheckout();
                    MostraDadosQuestionario();
                    MostreImagens();
                    MostreKm();
                    MostreRelato();
                    await MostreAssinaturaAsync();
                    MostreDadosTicket();
                    MostreEquipamentos();
                    MostrePausas();
                    ShowPalavrasChave();
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
            });
        }



        #region icones de editar, compartilhar e excluir tarefa
        private bool _showEditaTarefa;
        public bool showEditaTarefa
        {
            get { return _showEditaTarefa; }
            set
            {
                SetProperty(ref _showEditaTarefa, value);
            }
        }

        private bool _showDelTarefa;
        public bool showDelTarefa
        {
            get { return _showDelTarefa; }
            set
            {
                SetProperty(ref _showDelTarefa, value);
            }
        }


        private bool _showCompartilharOS;
        public bool showCompartilharOS
        {
            get { return _showCompartilharOS; }
            set
            {
                SetProperty(ref _showCompartilharOS, value);
            }
        }

        /// <summary>
        /// The logged user's rights decide the three icons. Editing is also hidden once the task
        /// has check-out, unless the user has EditaTarefaCheckout. For example, PodeEditarTarefa
        /// true, CheckOut true and EditaTarefaCheckout false give no edit icon.
        /// </summary>
        private void MostreDadosEdicao()
        {
            showCompartilharOS = UtilAmbiente.UserLogado.PodeCompartilharOsDigital;
            showEditaTarefa = UtilAmbiente.UserLogado.PodeEditarTarefa;

            if (Tarefa.CheckOut && !UtilAmbiente.UserLogado.EditaTarefaCheckout)
            {
                showEditaTarefa = false;
            }
            showDelTarefa = UtilAmbiente.UserLogado.PodeExcluirTarefa;
        }

        public Xamarin.Forms.Command deleteTarefa
        {
            get
            {
                return new Xamarin.Forms.Command(ExcluaTarefa);
            }
        }

        public Xamarin.Forms.Command editaTarefa
        {
            get
            {
                return new Xamarin.Forms.Command(EditeTarefa);
            }
        }

        public Xamarin.Forms.Command shareTarefa
        {
            get
            {
                return new Xamarin.Forms.Command(CompartilheTarefa);
            }
        }

        private void ExcluaTarefa()
        {
            UtilTarefa.Instancia.ExcluaTarefaAppGestor(Tarefa);
        }

        private void CompartilheTarefa()
        {
            UtilTarefa.Instancia.ShareTarefa(Tarefa);
        }

        private void EditeTarefa()
        {
            // Costs are rebuilt from Historico.Task rather than from the Tarefa field. The
            // record's user code is passed both inside the costs and as its own argument.
            CustosTemporariosNovaTarefa custosTemp = new CustosTemporariosNovaTarefa()
            {
                ProdutosAssociados = Historico.Task.toProdutosTarefa(),
                ServicosAssociados = Historico.Task.toServicosTarefa(),
                CustosAdicionaisAssociados = Historico.Task.toCustosAdicionaisTarefa(),
                Desconto = Historico.Task.Desconto,
                TipoDesconto = Historico.Task.TipoDesconto,
                CodigoUsuarioResponsavelTarefa = Historico.CodigoUser,
            };

            UtilTarefa.Instancia.EditeTarefaAppGestor(Tarefa, Historico.CodigoUser, custosTemp);
        }

        #endregion

        #region codigo Ticket
        private bool _ShowTicket;
        public bool ShowTicket
        {
            get { return _ShowTicket; }
            set
            {
                SetProperty(ref _ShowTicket, value);
            }
        }

        private string _CodigoTicket;
        public string CodigoTicket
        {
            get { return _CodigoTicket; }
            set
            {
                SetProperty(ref _CodigoTicket, value);
            }
        }

        private void MostreDadosTicket()
        {
            // Visibility depends on TextoTicket, while the code text is always set; for example,
            // CodigoTicket 57 gives "#57".
            ShowTicket = !string.IsNullOrEmpty(Tarefa.TextoTicket);
            CodigoTicket = "#" + Tarefa.CodigoTicket.ToString();
        }
        #endregion


        #region dados do cliente e da tarefa
        private string _SubTituloTask;
        public string SubTituloTask
        {
            get { return _SubTituloTask; }
            set
            {
                SetProperty(ref _SubTituloTask, value);
            }
        }

        private string _Data;
        public string Data
        {
            get { return _Data; }
            set
            {
                SetProperty(ref _Data, value);
            }
        }

        private string _Prioridade;
        public string Prioridade
        {
            get { return _Prioridade; }
            set
            {
                SetProperty(ref _Prioridade, value);
            }
        }

        private void MostreTituloSubTitulo()
        {
            // When the record has no client name, it takes the task's formatted address. That
            // value is written back onto Historico, so later reads of NomeCliente see the address.
            Tarefa tarefa = Historico.Tarefa;

            if (tarefa != null && string.IsNullOrEmpty(Historico.NomeCliente))
            {
                Historico.NomeCliente = tarefa.EnderecoFormatado;
            }

            SubTituloTask = "Tarefa #" + Tarefa.CodigoFormatado + " em " + Historico.NomeCliente;
            Data = Tarefa.DataTarefaFormatada;
            Prioridade = "Prioridade: " + Tarefa.PrioridadeFormatada;
        }

        #endregion

        #region dados os tipos da tarefa
        private bool _ShowTipoTarefa;
        public bool ShowTipoTarefa
        {
            get { return _ShowTipoTarefa; }
            set
            {
                SetProperty(ref _ShowTipoTarefa, value);
            }
        }

        private string _TipoTarefa;
        public string TipoTarefa
        {
            get { return _TipoTarefa; }
            set
            {
                SetProperty(ref _TipoTarefa, value);
            }
        }

        private void MostreTipoTarefa()
        {
            // The type section stays hidden when TipoDaVisita is zero or less, or when the type
            // lookup returns null.
            if (Tarefa.TipoDaVisita > 0)
            {
                TipoTarefa TipoTarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTipoTarefa(Tarefa.TipoDaVisita);
                if (TipoTarefa != null)
                {
                    this.TipoTarefa = UtilString.FormataNome(TipoTarefa.Descricao);
                    ShowTipoTarefa = true;
                }
            }
        }

        #endregion

        #region dados do user
        private string _NomeUser;
        public string NomeUser
        {
            get { return _NomeUser; }
            set
            {
                SetProperty(ref _NomeUser, value);
            }
        }

        public void MostreDadosUser()
        {
            // A missing or empty name shows "Sem colaborador"; otherwise the name is reduced by
            // UtilString.PrimeiroUltimoNome.
            NomeUser = string.IsNullOrEmpty(Historico.NomeUser) ? "Sem colaborador" : UtilString.PrimeiroUltimoNome(Historico.NomeUser);
        }
        #endregion

        #region dados do check in check out
        private bool _ShowCheckin;
        public bool ShowCheckin
        {
            get { return _ShowCheckin; }
            set
            {
                SetProperty(ref _ShowCheckin, value);
            }
        }

        private string _txtCheckin;
        public string txtCheckin
        {
            get { return _txtCheckin; }
            set
            {
                SetProperty(ref _txtCheckin, value);
            }
        }

        private bool _ShowCheckout;
        public bool ShowCheckout
        {
            get { return _ShowCheckout; }
            set
            {
                SetProperty(ref _ShowCheckout, value);
            }
        }

        private string _txtCheckout;
        public string txtCheckout
        {
            get { return _txtCheckout; }
            set
            {
                SetProperty(ref _txtCheckout, value);
            }
        }

        private bool _ShowDuracao;
        public bool ShowDuracao
        {
            get { return _ShowDuracao; }
            set
            {
                SetProperty(ref _ShowDuracao, value);
            }
        }

        private string _txtDuracao;
        public string txtDuracao
        {
            get { return _txtDuracao; }
            set
            {
                SetProperty(ref _txtDuracao, value);
            }
        }


        /// <summary>
        /// Each part appears only when present: check-in and check-out by their flags, and duration
        /// when Duracao has a value. No flag is ever set back to false here.
        /// </summary>
        private void MostreDadosCheckinCheckout()
        {
            if (Tarefa.CheckIn)
            {
                txtCheckin = UtilString.FormataData(Tarefa.DataCheckin, true, true);
                ShowCheckin = true;
            }

            if (Tarefa.CheckOut)
            {
                txtCheckout = UtilString.FormataData(Tarefa.DataCheckOut, true, true);
                ShowCheckout = true;
            }

            if (Tarefa.Duracao.HasValue)
            {
                txtDuracao = UtilString.FormataDuracao(Tarefa.Duracao.Value);
                ShowDuracao = true;
            }
        }

        #endregion

        #region dados dos questionários
        private bool _ShowQuestionarios;
        public bool ShowQuestionarios
        {
            get { return _ShowQuestionarios; }
            set
            {
                SetProperty(ref _ShowQuestionarios, value);
            }
        }

        private string _txtQtdeQuestionarios;
        public string txtQtdeQuestionarios
        {
            get { return _txtQtdeQuestionarios; }
            set
            {
                SetProperty(ref _txtQtdeQuestionarios, value);
            }
        }

        public Xamarin.Forms.Command MostraQuestionarios
        {
            get
            {
                return new Xamarin.Forms.Command(ShowQuestionariosRespondidos);
            }
        }

        private void MostraDadosQuestionario()
        {
            // Runs on a pool thread and sets the fields on the main thread; the grouping
            // matches the one in TarefaHistoricoQuestionarioViewModel so the count equals the
            // number of cells there.
            _ = Task.Factory.StartNew(() =>
              {
                  Dictionary<string, List<RespostaApp>> DicAgrp = new Dictionary<string, List<RespostaApp>>();

                  foreach (RespostaApp c in this.Historico.TarefaApp.RespostasChecklist)
                  {
                      if (!DicAgrp.ContainsKey(c.ItemID))
                      {
                          DicAgrp.Add(c.ItemID, new List<RespostaApp>());
                      }
                      DicAgrp[c.ItemID].Add(c);
                  }

                  // Plural forms start at two groups: 1 gives "1 questionário respondido" and 3
                  // gives "3 questionários respondidos". With no answers nothing is set and the
                  // section stays hidden.
                  if (DicAgrp.Count > 0)
                  {
                      string quest = DicAgrp.Count > 1 ? "questionários" : "questionário";

                      string respond = DicAgrp.Count > 1 ? "respondidos" : "respondido";

                      Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                      {
                          txtQtdeQuestionarios = $"{DicAgrp.Count} {quest} {respond}";
                          ShowQuestionarios = true;
                      });
                  }
              });
        }

        private async void ShowQuestionariosRespondidos()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaHistoricoQuestionarioViewModel, TarefaHistoricoQuestionarioView>(true, Historico);
        }
        #endregion

        #region dados da parte de imagens
        private bool _ShowFotos;
        public bool ShowFotos
        {
            get { return _ShowFotos; }
            set
            {
                SetProperty(ref _ShowFotos, value);
            }
        }

        private string _txtQtdeFotos;
        public string txtQtdeFotos
        {
            get { return _txtQtdeFotos; }
            set
            {
                SetProperty(ref _txtQtdeFotos, value);
            }
        }

        public Xamarin.Forms.Command VerFotos
        {
            get
            {
                return new Xamarin.Forms.Command(MostraFotos);
            }
        }

        private void MostreImagens()
        {
            try
            {
                // Uses the same plural rule as the questionnaires; for example, 2 photos give "2
                // fotos inclusas", and no photos leave the section hidden. Exceptions here go to
                // UtilExcessao.TrateExcessao instead of propagating, so they do not stop the later
                // steps.
                List<AnexoApp> anexosFotos = Historico.TarefaApp.AnexosFotos;

                if (anexosFotos.Count > 0)
                {
                    ShowFotos = anexosFotos.Count > 0;
                    string txt = anexosFotos.Count > 1 ? "fotos" : "foto";

                    string inclusas = anexosFotos.Count > 1 ? "inclusas" : "inclusa";

                    txtQtdeFotos = $"{anexosFotos.Count} {txt} {inclusas}";
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        private async void MostraFotos()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaHistoricoFotosViewModel, TarefaHistoricoFotosView>(true, Historico);
        }

        #endregion

        #region dados dos equipamentos
        private bool _ShowEquips;
        public bool ShowEquips
        {
            get { return _ShowEquips; }
            set
            {
                SetProperty(ref _ShowEquips, value);
            }
        }

        private string _txtQtdeEquips;
        public string txtQtdeEquips
        {
            get { return _txtQtdeEquips; }
            set
            {
                SetProperty(ref _txtQtdeEquips, value);
            }
        }

        private void MostreEquipamentos()
        {
            // A count above one gives the plural text with the number; otherwise the fixed text "1
            // equipamento incluso" is set, and ShowEquips alone decides visibility.
            ShowEquips = Historico.TarefaApp.Equipamentos.Count > 0;
            txtQtdeEquips = Historico.TarefaApp.Equipamentos.Count > 1 ? $"{Historico.TarefaApp.Equipamentos.Count} equipamentos inclusos" : $"1 equipamento incluso";
        }

        public Xamarin.Forms.Command VerEquips
        {
            get
            {
                return new Xamarin.Forms.Command(ShowEquipamentosDaTarefa);
            }
        }

        private async void ShowEquipamentosDaTarefa()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaHistoricoEquipamentoViewModel, TarefaHistoricoEquipamentoView>(true, Historico);
        }

        #endregion
        #region dados da pausa
        private bool _ShowPausas;
        public bool ShowPausas
        {
            get { return _ShowPausas; }
            set
            {
                SetProperty(ref _ShowPausas, value);
            }
        }

        private string _txtQtdePausas;
        public string txtQtdePausas
        {
            get { return _txtQtdePausas; }
            set
            {
                SetProperty(ref _txtQtdePausas, value);
            }
        }

        private void MostrePausas()
        {
            // Follows the same pattern as equipment: three pauses give "3 pausas", any other count
            // gives the fixed "1 pausa", and visibility comes from the count.
            ShowPausas = Historico.TarefaApp.Pausas.Count > 0;
            txtQtdePausas = Historico.TarefaApp.Pausas.Count > 1 ? $"{Historico.TarefaApp.Pausas.Count} pausas" : $"1 pausa";
        }

        public Xamarin.Forms.Command VerPausas
        {
            get
            {
                return new Xamarin.Forms.Command(ShowPausasTarefa);
            }
        }

        private async void ShowPausasTarefa()
        {
            // The pauses page comes from the Relatorio namespace and receives the same history
            // record.
            await VelneviaNavegacao.PushNavegacao<Relatorio.TarefaRelatorioPausasViewModel, QuaroTro.Telas.Views.Agenda.Relatorio.TarefaRelatorioPausasView>(true, Historico);
        }
        #endregion

        #region tags: palavras chave
        private bool _ShowPalavras;
        public bool ShowPalavras
        {
            get { return _ShowPalavras; }
            set
            {
                SetProperty(ref _ShowPalavras, value);
            }
        }

        private ObservableCollection<TagGenerica> _PalavrasChave;
        public ObservableCollection<TagGenerica> PalavrasChave
        {
            get { return _PalavrasChave; }
            set
            {
                SetProperty(ref _PalavrasChave, value);
            }
        }

        private void ShowPalavrasChave()
        {
            // A new collection is assigned with a change notice, so the view sees it even if it
            // bound before this point.
            PalavrasChave = new ObservableCollection<TagGenerica>();

            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
          {
              // This block is queued to the main thread, where both the flag and the additions to
              // the bound collection are raised.
              ShowPalavras = Historico.TarefaApp.Tags.Count > 0;

              foreach (AssTagTarefaApp tagTarefa in Historico.TarefaApp.Tags)
              {
                  // Tags whose code the service cannot resolve are skipped, so ShowPalavras can be
                  // true while fewer tags are listed.
                  Tag t = CydaTro.Servicos.ServicoDeTag.ObtenhaServico().ObtenhaTag(tagTarefa.CodigoTag);

                  if (t != null)
                  {
                      // Every "#" is removed and a single one is put in front, so "urgente" and
                      // "##urgente" both become "#urgente".
                      string desc = t.Descricao.Replace("#", "");
                      desc = "#" + desc;

                      PalavrasChave.Add(new TagGenerica() { Descricao = desc });
                  }
              }
          });
        }

        #endregion

        #region km
        private bool _ShowKm;
        public bool ShowKm
        {
            get { return _ShowKm; }
            set
            {
                SetProperty(ref _ShowKm, value);
            }
        }

        private string _TxtKm;
        public string TxtKm
        {
            get { return _TxtKm; }
            set
            {
                SetProperty(ref _TxtKm, value);
            }
        }

        private void MostreKm()
        {

            if (Tarefa.Quilometragem > 0)
            {
                ShowKm = true;

                double km = UtilString.ToDoubleSafe(Tarefa.Quilometragem.ToString("#.##"));

                TxtKm = km.ToString() + " km";
            }
        }

        #endregion

        #region relato
        private bool _ShowRelato;
        public bool ShowRelato
        {
            get { return _ShowRelato; }
            set
            {
                SetProperty(ref _ShowRelato, value);
            }
        }

        private string _txtRelato;
        public string txtRelato
        {
            get { return _txtRelato; }
            set
            {
                SetProperty(ref _txtRelato, value);
            }
        }

        private bool _ShowBotaoVerRelato;

        public bool ShowBotaoVerRelato
        {
            get { return _ShowBotaoVerRelato; }
            set { SetProperty(ref _ShowBotaoVerRelato, value); }
        }

        public Xamarin.Forms.Command MostraRelato
        {
            get
            {
                return new Xamarin.Forms.Command(ShowFullRelato);
            }
        }

        private void MostreRelato()
        {
            TarefaApp tarefaApp = Historico.TarefaApp;

            // Reports of 250 characters or more are cut by UtilString.Truncate to 250 and turn on
            // the full-text button; shorter ones show whole. For example, a 300-character report
            // shows its cut form plus the button.
            if (!string.IsNullOrEmpty(tarefaApp.Relato))
            {
                ShowRelato = true;

                ShowBotaoVerRelato = tarefaApp.Relato.Length >= 250;

                txtRelato = tarefaApp.Relato.Length >= 250 ? UtilString.Truncate(tarefaApp.Relato, 250) : tarefaApp.Relato;
            }
        }

        private async void ShowFullRelato()
        {
            // The button shows the uncut report in an OK alert.
            await UtilDisplayAlert.DisplayAlertOk(Historico.TarefaApp.Relato, false);
        }

        #endregion

        #region assinatura
        private Xamarin.Forms.ImageSource _SourceImage;
        public Xamarin.Forms.ImageSource SourceImg
        {
            get { return _SourceImage; }
            set
            {
                SetProperty(ref _SourceImage, value);
            }
        }

        private bool _ShowAssinatura;
        public bool ShowAssinatura
        {
            get { return _ShowAssinatura; }
            set
            {
                SetProperty(ref _ShowAssinatura, value);
            }
        }

        private async Task MostreAssinaturaAsync()
        {
            TarefaApp tarefaApp = Historico.TarefaApp;

            // UtilAnexo saves the Base64 signature as a temporary file, and the image source
            // points at that file path. With no signature, the section stays hidden.
            if (!string.IsNullOrEmpty(tarefaApp.Assinatura64))
            {
                SourceImg = Xamarin.Forms.ImageSource.FromFile(await UtilAnexo.SalveFotoDiretorioTempVelneviaAsync(tarefaApp.Assinatura64));
                ShowAssinatura = true;
            }
        }
        #endregion
    }
}
