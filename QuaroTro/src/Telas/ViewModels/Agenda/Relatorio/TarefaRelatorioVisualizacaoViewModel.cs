/*
 * Builds a read-only summary of a task's report: title, visit type, user, check-in and check-out
 * times, answered questionnaires, photos, distance, report text, signature and ticket. The
 * constructor calls Start, which fills each section in turn inside one try, so an exception in one
 * section stops the later ones and is shown on screen. Questionnaire counts, photo loading and the
 * signature download finish later on worker threads or the main-thread queue and update bound
 * properties when done. The report text and the signature share one attachment read through
 * GetAssinatura; capturing a new signature keeps the stored text, and the full text opens in
 * TarefaRelatorioRelatoViewModel.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;
using CydaTro;
using FenraVex.Utilidades;
using CydaTro.Utilidades;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Agenda.Relatorio;
using FenraVex.Objetos;
using FenraVex.Interfaces;
using QuaroTro.UtilUx;
using QuaroTro.Util;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace QuaroTro.Telas.ViewModels.Agenda.Relatorio
{
    public class TarefaRelatorioVisualizacaoViewModel : BaseViewModel, INavegacaoView
    {
        #region Propriedades
        private Tarefa Tarefa { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }
        #endregion


        public TarefaRelatorioVisualizacaoViewModel(Tarefa T)
        {
            Tarefa = T;
            // Visibility of the share option follows the logged user's permission and is set once
            // here.
            showCompartilharOS = UtilAmbiente.UserLogado.PodeCompartilharOsDigital;
            ListaImagens = new ObservableCollection<AppImagem>();
            // AbrirImagem is created once, while the other commands build a new Command each time
            // they are read.
            AbrirImagem = new Command(AcaoAbrirImagem);
            // ListaImagens must exist before Start runs, since MostreImagens adds to it.
            Start();
        }

        /// <summary>
        /// Requires Navegacao to be set; the second button only navigates back.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "Sair";
            Navegacao.SegundoBotao = new Command(() =>
            {
                VelneviaNavegacao.Voltar();
            });
        }

        private void Start()
        {
            // Sections run in this order inside one try: if one throws, those after it stay at
            // their defaults and the error is shown through UtilEx.
            try
            {
                MostreTituloSubTitulo();
                MostreTipoTarefa();
                MostreDadosUser();
                MostreDadosCheckinCheckout();
                MostraDadosQuestionario();
                MostreImagens();
                MostreKm();
                MostreRelato();
                MostreAssinatura();
                MostreDadosTicket();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private string _SubTituloTask;
        public string SubTituloTask
        {
            get => _SubTituloTask;
            set => SetProperty(ref _SubTituloTask, value);
        }

        private bool _showCompartilharOS;
        public bool showCompartilharOS
        {
            get => _showCompartilharOS;
            set => SetProperty(ref _showCompartilharOS, value);
        }

        private void MostreTituloSubTitulo()
        {
            SubTituloTask = $"Tarefa #{Tarefa.CodigoFormatado} em {Tarefa.EnderecoFormatado}";
        }

        public Command enviePorEmail
        {
            get { return new Command(this.EnviePorEmail); }
        }

        private bool _ShowTipoTarefa;
        public bool ShowTipoTarefa
        {
            get => _ShowTipoTarefa;
            set => SetProperty(ref _ShowTipoTarefa, value);
        }

        private string _TipoTarefa;
        public string TipoTarefa
        {
            get => _TipoTarefa;
            set => SetProperty(ref _TipoTarefa, value);
        }
        private void MostreTipoTarefa()
        {
            // The visit type is looked up only for a positive code and shown only when the lookup
            // returns a type; otherwise ShowTipoTarefa stays false.
            if (Tarefa.TipoDaVisita > 0)
            {
                TipoTarefa tipo = ServicoDeTarefa.ObtenhaServico().ObtenhaTipoTarefa(Tarefa.TipoDaVisita);

                if (tipo != null)
                {
                    TipoTarefa = UtilString.FormataNome(tipo.Descricao);
                    ShowTipoTarefa = true;
                }
            }
        }

        private string _NomeUser;
        public string NomeUser
        {
            get => _NomeUser;
            set => SetProperty(ref _NomeUser, value);
        }

        public void MostreDadosUser()
        {
            // Shows the logged user's name, not a name taken from the task.
            NomeUser = UtilAmbiente.UserLogado.NomeFormatado;
        }

        private bool _ShowTicket;
        public bool ShowTicket
        {
            get => _ShowTicket;
            set => SetProperty(ref _ShowTicket, value);
        }

        private string _CodigoTicket;
        public string CodigoTicket
        {
            get => _CodigoTicket;
            set => SetProperty(ref _CodigoTicket, value);
        }

        private void MostreDadosTicket()
        {
            // Visibility depends on TextoTicket while the code text is always built, so with no
            // ticket text CodigoTicket is filled but hidden.
            ShowTicket = !string.IsNullOrEmpty(Tarefa.TextoTicket);
            CodigoTicket = $"#{Tarefa.CodigoTicket}";
        }

        private bool _ShowCheckin;
        public bool ShowCheckin
        {
            get => _ShowCheckin;
            set => SetProperty(ref _ShowCheckin, value);
        }

        private string _txtCheckin;
        public string txtCheckin
        {
            get => _txtCheckin;
            set => SetProperty(ref _txtCheckin, value);
        }

        private bool _ShowCheckout;
        public bool ShowCheckout
        {
            get => _ShowCheckout;
            set => SetProperty(ref _ShowCheckout, value);
        }

        private string _txtCheckout;
        public string txtCheckout
        {
            get => _txtCheckout;
            set => SetProperty(ref _txtCheckout, value);
        }

        private bool _ShowDuracao;
        public bool ShowDuracao
        {
            get => _ShowDuracao;
            set => SetProperty(ref _ShowDuracao, value);
        }

        private string _txtDuracao;
        public string txtDuracao
        {
            get => _txtDuracao;
            set => SetProperty(ref _txtDuracao, value);
        }

        /// <summary>
        /// Each block sets its text and visibility on its own; a missing check-in, missing
        /// check-out or null duration leaves that line hidden.
        /// </summary>
        void MostreDadosCheckinCheckout()
        {
            if (Tarefa.CheckIn)
            {
                txtCheckin = UtilString.FormataData(Tarefa.DataCheckin, true);
                ShowCheckin = true;
            }

            if (Tarefa.CheckOut)
            {
                txtCheckout = UtilString.FormataData(Tarefa.DataCheckOut, true);
                ShowCheckout = true;
            }

            if (Tarefa.Duracao != null)
            {
                txtDuracao = UtilString.FormataDuracao(Tarefa.Duracao.Value);
                ShowDuracao = true;
            }
        }

        private bool _ShowQuestionarios;
        public bool ShowQuestionarios
        {
            get => _ShowQuestionarios;
            set => SetProperty(ref _ShowQuestionarios, value);
        }

        private string _txtQtdeQuestionarios;
        public string txtQtdeQuestionarios
        {
            get => _txtQtdeQuestionarios;
            set => SetProperty(ref _txtQtdeQuestionarios, value);
        }

        public Command MostraQuestionarios
        {
            get { return new Command(this.ShowQuestionariosRespondidos); }
        }

        private void MostraDadosQuestionario()
        {
            // Runs on a worker task and blocks there on the service result, so the constructor
            // does not wait; the properties are set from that worker thread, and exceptions thrown
            // inside it do not reach Start's catch.
            Task.Factory.StartNew(() =>
            {
                List<ResumoChk> Retorno = ServicoDeChecklist.ObtenhaServico().ObtenhaResumoChecklist(Tarefa).Result;
                List<ResumoChk> Respondidos = new List<ResumoChk>();

                foreach(var r in Retorno)
                {
                    if (r.JaFoiRespondido)
                        Respondidos.Add(r);
                }

                // Only answered questionnaires are counted, with singular or plural wording: 1
                // gives "1 questionário respondido", 3 gives "3 questionários respondidos"; with
                // none the section stays hidden.
                if (Respondidos.Count > 0)
                {
                    string msg_questionario = Respondidos.Count > 1 ? "questionários" : "questionário";
                    string msg_respondido = Respondidos.Count > 1 ? "respondidos" : "respondido";
                    txtQtdeQuestionarios = $"{Respondidos.Count} {msg_questionario} {msg_respondido}";
                    ShowQuestionarios = true;
                }
            });
        }

        private async void ShowQuestionariosRespondidos()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioQuestionarioViewModel, TarefaRelatorioQuestionarioView>(true, Tarefa, null);
        }

        public ObservableCollection<AppImagem> ListaImagens { get; set; } = null;

        public Command AbrirImagem { get; }

        private bool _ShowFotos;
        public bool ShowFotos
        {
            get => _ShowFotos;
            set => SetProperty(ref _ShowFotos, value);
        }

        private string _txtQtdeFotos;
        public string txtQtdeFotos
        {
            get => _txtQtdeFotos;
            set => SetProperty(ref _txtQtdeFotos, value);
        }

        private void MostreImagens()
        {
            try
            {
                List<AnexoTarefa> Anexos = ServicoDeTarefa
                                            .ObtenhaServico()
                                            .ObtenhaAnexos(Tarefa.CodigoInterno, Enumeradores.TipoAnexo.Foto, Enumeradores.FiltroArquivoTarefa.Todos);

                if (Anexos.Count > 0)
                {
                    // Items are added on the main thread because ListaImagens is bound to the
                    // view; the count and wording are computed after all adds, so 2 photos give "2
                    // fotos inclusas".
                    Device.BeginInvokeOnMainThread( async () =>
                    {
                        foreach (var A in Anexos)
                            await ListaImagens.AddSafeAsync(A.ToAppImagem());

                        ShowFotos = ListaImagens.Count > 0;
                        string msg_foto = ListaImagens.Count > 1 ? "fotos" : "foto";
                        string msg_inclusa = ListaImagens.Count > 1 ? "inclusas" : "inclusa";
                        txtQtdeFotos = $"{ListaImagens.Count} {msg_foto} {msg_inclusa}";
                    });
                }
            }
            catch(Exception ex)
            {
                // Errors here go to UtilExcessao and are not rethrown, so Start goes on with the
                // next sections.
                UtilExcessao.TrateExcessao(ex);
            }
        }

        private async void AcaoAbrirImagem(object indiceImagem)
        {
            // The command parameter must be a boxed int index; an index outside the list yields
            // null, which is then handed to TrataImagem.
            AppImagem ImagemSelecionada = ListaImagens.ElementAtOrDefault((int)indiceImagem);
            await UtilPick.Instancia.TrataImagem(ImagemSelecionada, true, true, false);
        }

        private bool _ShowKm;
        public bool ShowKm
        {
            get => _ShowKm;
            set => SetProperty(ref _ShowKm, value);
        }

        private string _TxtKm;
        public string TxtKm
        {
            get => _TxtKm;
            set => SetProperty(ref _TxtKm, value);
        }

        private void MostreKm()
        {
            if (Tarefa.Quilometragem > 0)
            {
                ShowKm = true;

                double Km = UtilString.ToDoubleSafe(Tarefa.Quilometragem.ToString("#.##"));
                TxtKm = Km.ToString() + " km";
            }
        }

        private bool _ShowRelato;
        public bool ShowRelato
        {
            get => _ShowRelato;
            set => SetProperty(ref _ShowRelato, value);
        }

        private string _txtRelato;
        public string txtRelato
        {
            get => _txtRelato;
            set => SetProperty(ref _txtRelato, value);
        }

        private bool _ShowBotaoVerRelato;
        public bool ShowBotaoVerRelato
        {
            get => _ShowBotaoVerRelato;
            set => SetProperty(ref _ShowBotaoVerRelato, value);
        }

        public Command MostraRelato
        {
            get { return new Command(this.ShowFullRelato); }
        }

        /// <summary>
        /// Queries the service on each read, so every caller gets the currently stored signature
        /// attachment, which also holds the report text.
        /// </summary>
        private AnexoTarefa GetAssinatura
        {
            get
            {
                return ServicoDeTarefa
                               .ObtenhaServico()
                               .ObtenhaAssinatura(Tarefa.CodigoInterno);
            }
        }
        private void MostreRelato()
        {
            AnexoTarefa Relato = GetAssinatura;

            // Texts of 250 characters or more are cut with UtilString.Truncate at 250 and the
            // button for the full text is shown: a 300-character report shows the cut text plus
            // the button, while 249 characters show in full with no button.
            if (Relato != null && !string.IsNullOrEmpty(Relato.Observacao))
            {
                ShowRelato = true;
                ShowBotaoVerRelato = Relato.Observacao.Length >= 250;
                txtRelato = Relato.Observacao.Length >= 250 ? UtilString.Truncate(Relato.Observacao, 250) : Relato.Observacao;
            }
        }

        private async void ShowFullRelato()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioRelatoViewModel, TarefaRelatorioRelatoView>(true, Tarefa);
        }

        private ImageSource _SourceImage;

        public ImageSource SourceImg
        {
            get => _SourceImage;
            set => SetProperty(ref _SourceImage, value);
        }

        private string _txtAss;
        public string txtAss
        {
            get => _txtAss;
            set => SetProperty(ref _txtAss, value);
        }

        public Command Assinar
        {
            get { return new Command(this.ColhaAssinatura); }
        }

        void MostreAssinatura()
        {
            // The prompt is set first and kept unless the attachment has a formatted document
            // name.
            txtAss = "Toque para assinar";
            var Assinatura = this.GetAssinatura;

            if (Assinatura == null)
                return;

            // A local file, when present, is shown right away; the URL download below may replace
            // it later.
            if (!string.IsNullOrEmpty(Assinatura.ArquivoFull))
            {
                FileInfo fi = new FileInfo(Assinatura.ArquivoFull);
                if (fi.Exists)
                    SourceImg = ImageSource.FromFile(fi.FullName);
            }

            if (!string.IsNullOrEmpty(Assinatura.Url))
            {
                // Downloads on a worker task; on success the local path is stored for the task and
                // the image is swapped on the main thread, while a failed download leaves the
                // current image.
                Task.Run(async () =>
                {
                    RetornoDownload Download = await UtilAwsS3.Download(Assinatura.Url);
                    if (Download.Retorno == Enumeradores.RetornoDownload.Ok)
                    {
                        ServicoDeTarefa.ObtenhaServico().UpdatePathAssinatura(Tarefa.CodigoInterno, Download.Arquivo);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SourceImg = ImageSource.FromFile(Download.Arquivo);
                        });
                    }
                });
            }

            if (!string.IsNullOrEmpty(Assinatura.NomeDocumentoFormatado))
            {
                txtAss = Assinatura.NomeDocumentoFormatado;
            }
        }

        private void EnviePorEmail()
        {
            try
            {
                UtilTarefa.Instancia.ShareTarefa(Tarefa);
            }
            catch(Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }


        private bool _colhendoAssinatura { get; set; }
        /// <summary>
        /// _colhendoAssinatura blocks a second capture while one is running; the finally clears it
        /// on every exit, including the early return.
        /// </summary>
        private async void ColhaAssinatura()
        {
            if (_colhendoAssinatura)
                return;

            try
            {
                UtilTrace.Instancia.TraceAcao("Tarefa/Assinar e enviar/Coleta de assinatura");

                _colhendoAssinatura = true;
                // Checks run in order, first edit permission on a reloaded task and then the
                // not-started validation; capture starts only when both pass.
                if (await ValideEdicaoTarefa())
                {
                    if (!await ValideTarefaNaoIniciada())
                        return;
                    Assinatura Assinatura = await UtilPadAssinatura.Instancia.GetAssinatura();

                    // A null result means no signature was captured and nothing is saved.
                    if (Assinatura != null)
                    {
                        ServicoDeTarefa.ObtenhaServico().AtualizePendenciaTarefa(true, Tarefa.CodigoTarefa);

                        SourceImg = ImageSource.FromFile(Assinatura.Path);
                        var anx = GetAssinatura;
                        // The existing report text is carried into the new attachment so capturing
                        // a signature does not erase it; the new record gets the signature path,
                        // signer name and document.
                        string obs = anx == null ? string.Empty : anx.Observacao;
                        var tarefa = Tarefa.Reload(false);
                        AnexoTarefa Asst = new AnexoTarefa(0, tarefa.CodigoInterno, tarefa.CodigoTarefa, Enumeradores.TipoAnexo.Assinatura, obs, 0,
                                       string.Empty, UtilAmbiente.UserLogado.Codigo, ".png", string.Empty, false, Assinatura.Path)
                        { NomeAssinatura = Assinatura.Nome, DocumentoAssinatura = Assinatura.Documento };

                        ServicoDeTarefa.ObtenhaServico().SalveAnexo(Asst);
                        // Re-reads the saved attachment to refresh the image and the signer label.
                        MostreAssinatura();
                        VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, Tarefa);
                    }
                }
            }
            catch(Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                _colhendoAssinatura = false;
            }
        }

        /// <summary>
        /// Reload notices are ignored; the summary keeps the values loaded at construction.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {

        }

        bool _ValidouTarefaNaoIniciada;
        /// <summary>
        /// The check runs until it passes once and returns its result; later calls return true
        /// without checking again.
        /// </summary>
        private async Task<bool> ValideTarefaNaoIniciada()
        {
            if (!_ValidouTarefaNaoIniciada)
            {
                _ValidouTarefaNaoIniciada = await Util.UtilTarefa.Instancia.ValideInsercaoDeDadosTarefaNaoIniciada(Tarefa);
                return _ValidouTarefaNaoIniciada;
            }
            else
                return true;
        }


        /// <summary>
        /// Reloads the task so the permission reflects its stored state, and shows the not-editable
        /// alert before returning false.
        /// </summary>
        private async Task<bool> ValideEdicaoTarefa()
        {
            var tarefa = Tarefa.Reload(false);
            if (tarefa.PodeEditar != Enumeradores.EdicaoTarefa.Ok)
            {
                await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa();
                return false;
            }
            else
                return true;
        }
    }
}
