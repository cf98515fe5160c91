/*
 * Backs a screen that shows and edits the free-text report of a task, which is kept in the
 * Observacao field of the task's signature attachment. On construction ShowRelato loads that text
 * and decides whether editing and voice dictation are offered. Dictated text flows through
 * FaleRelato, AtualizeRelato and ProcesseRelato, which write a new signature attachment only when
 * the text actually changed, keeping the existing signature file and signer data. PosConstrutor
 * must run after Navegacao is assigned, since it wires the second navigation button to Salvar,
 * which writes nothing itself and only confirms and navigates back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Forms;
using FenraVex.Objetos;
using CydaTro.Objetos;
using CydaTro.Servicos;
using FenraVex;
using CydaTro.Utilidades;
using QuaroTro.Telas.ViewModels.Interfaces;
using FenraVex.Interfaces;
using QuaroTro.Util;
using FenraVex.Utilidades;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Agenda.Relatorio
{
    public class TarefaRelatorioRelatoViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Looks the service up again on every access rather than holding one instance.
        /// </summary>
        private ServicoDeTarefa Servico => ServicoDeTarefa.ObtenhaServico();
        private Tarefa TarefaRelatorio { get; set; }

        public TarefaRelatorioRelatoViewModel(Tarefa tarefa)
        {
            this.TarefaRelatorio = tarefa;
            // ShowRelato is async void, so the constructor returns before the text is shown and
            // the editing flags are set.
            this.ShowRelato();
        }

        public NavegacaoViewModel Navegacao { get; set; }


        private string _relatoDaTarefa;
        public string RelatoDaTarefa
        {
            get => _relatoDaTarefa;
            set => SetProperty(ref _relatoDaTarefa, value);
        }

        private bool _PodeEditar;
        public bool PodeEditar
        {
            get => _PodeEditar;
            set => SetProperty(ref _PodeEditar, value);
        }

        private bool _showFale;
        public bool showFale
        {
            get => _showFale;
            set => SetProperty(ref _showFale, value);
        }

        /// <summary>
        /// A new Command is built on each read of this property.
        /// </summary>
        public Command Fale
        {
            get { return new Command(this.FaleRelato); }
        }


        /// <summary>
        /// Requires Navegacao to be set; any failure is passed to UtilExcessao and then rethrown to
        /// the caller.
        /// </summary>
        public void PosConstrutor()
        {
            try
            {
                Navegacao.TextoSegundoBotao = "Salvar";
                Navegacao.SegundoBotao = new Command(Salvar);
            }catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        bool AcaoSalvar { get; set; }
        bool AlterouRelato { get; set; }
        /// <summary>
        /// AcaoSalvar stays true after the first call, so repeated taps confirm and navigate back
        /// only once for this instance.
        /// </summary>
        void Salvar()
        {
            if (AcaoSalvar)
                return;

            AcaoSalvar = true;
            UtilDisplayAlert.DisplayAlertOk("Informações salvas com sucesso");
            VelneviaNavegacao.Voltar();
        }

        private async void ShowRelato()
        {
            AnexoTarefa Anx = ServicoDeTarefa.ObtenhaServico().ObtenhaAssinatura(TarefaRelatorio.CodigoInterno);

            // The text is set, cleared and, after a 500 ms pause, set again, so the bound field
            // receives the stored text a second time once the delay has passed; a missing
            // attachment gives an empty text.
            RelatoDaTarefa = Anx == null ? "" : Anx.Observacao;
            RelatoDaTarefa = string.Empty;
            await Task.Delay(500);
            RelatoDaTarefa = Anx == null ? "" : Anx.Observacao;

            // Editing requires EdicaoTarefa.Ok, and the dictation button is shown only when
            // editing is allowed and the device runs iOS.
            PodeEditar = TarefaRelatorio.PodeEditar == Enumeradores.EdicaoTarefa.Ok;
            showFale = PodeEditar && UtilAmbiente.SistemaOperacional == Enumeradores.SO.IOS;
        }

        bool _ValidouTaskNaoIniciada;
        /// <summary>
        /// Runs the not-started check at most once per instance; the flag is set before awaiting,
        /// so calls made while the check is pending are skipped, and being async void its callers
        /// never wait for it.
        /// </summary>
        private async void ValideTarefaNaoIniciada()
        {
            if (!_ValidouTaskNaoIniciada)
            {
                _ValidouTaskNaoIniciada = true;
                await Util.UtilTarefa.Instancia.ValideInsercaoDeDadosTarefaNaoIniciada(TarefaRelatorio.Reload(false));
            }
        }

        public async void FaleRelato()
        {
            // The current text is passed to FalaToText; a null or empty result leaves the text as
            // it was and saves nothing.
            string retorno = await AmbienteForms.Instancia.FalaToText(4999, "Relato da tarefa", RelatoDaTarefa);

            if (!string.IsNullOrEmpty(retorno))
            {
                RelatoDaTarefa = retorno;
                UtilTrace.Instancia.TraceAcao("Reconhecimento de voz/Relato tarefa");
                UtilNewRelic.RecordBreadCrumb($"Class TarefaRelatorioRelatoViewModel.cs | Method NovaTarefaViewModel: Reconhecimento de voz/Relato tarefa ");
                await AtualizeRelato();
            }
        }

        bool _atualizandoRelato { get; set; } = false;
        /// <summary>
        /// Returns at once while a previous call is still running; the finally resets the flag even
        /// when the work throws.
        /// </summary>
        public async Task AtualizeRelato()
        {
            if (_atualizandoRelato)
                return;

            try
            {
                _atualizandoRelato = true;
                await UtilProgressao.InvokeShowAsync(async () =>
                {
                    await Task.CompletedTask;
                    // ProcesseRelato runs synchronously inside the progress wrapper; awaiting the
                    // completed task only gives the lambda its async form.
                    ProcesseRelato();
                });
            }
            finally
            { _atualizandoRelato = false; }
        }

        public void Reload(Enumeradores.Reload r, object o)
        {

        }


        /// <summary>
        /// Errors are logged and shown on screen here instead of propagating to AtualizeRelato.
        /// </summary>
        private void ProcesseRelato()
        {
            try
            {
                UtilTrace.Instancia.TraceAcao("Tarefa/Relato/Salva relato");
                UtilNewRelic.RecordBreadCrumb($"Class TarefaRelatorioRelatoViewModel.cs | Method ProcesseRelato: Tarefa/Relato/Salva relato ");

                ServicoDeTarefa Servico = ServicoDeTarefa.ObtenhaServico();
                AnexoTarefa Relato = Servico.ObtenhaAssinatura(TarefaRelatorio.CodigoInterno);

                // Caso em que já existe relato mas o texto foi apagado
                // Caso em que nao existe relato ainda mas o texto n é empty
                // Caso em que existe relato mas o texto foi alterado

                if ((Relato == null && !string.IsNullOrWhiteSpace(RelatoDaTarefa)) ||
                    (Relato != null && !string.Equals(RelatoDaTarefa.Trim(), Relato.Observacao, StringComparison.InvariantCulture)))
                {
                    // A save happens when nothing is stored and the text is not blank, or when
                    // something is stored and the trimmed text differs from it: stored "abc" with
                    // text " abc " saves nothing, while text "abcd" saves.
                    ServicoDeTarefa.ObtenhaServico().AtualizePendenciaTarefa(true, TarefaRelatorio.CodigoTarefa);
                    AlterouRelato = true;
                    ValideTarefaNaoIniciada();
                    // The task is reloaded after being marked pending, so the new attachment and
                    // the navigation reload below use the refreshed copy.
                    TarefaRelatorio = TarefaRelatorio.Reload(false);

                    // File and signer fields are copied from the existing attachment, with ".png"
                    // as the extension when none exists, so changing the text keeps the captured
                    // signature; 0 is passed as the id of the new record.
                    AnexoTarefa NewRelato = new AnexoTarefa(0, TarefaRelatorio.CodigoInterno, TarefaRelatorio.CodigoTarefa, Enumeradores.TipoAnexo.Assinatura, RelatoDaTarefa.Trim(), 0,
                                                            Relato?.Url ?? string.Empty, UtilAmbiente.UserLogado.Codigo, Relato?.Extensao ?? ".png", Relato?.NomeArquivo ?? string.Empty, false, Relato == null ? string.Empty : Relato.ArquivoFull)
                    { NomeAssinatura = Relato?.NomeAssinatura ?? string.Empty, DocumentoAssinatura = Relato?.DocumentoAssinatura ?? string.Empty };

                    Servico.SalveAnexo(NewRelato);
                    // Other screens are told to reload this task once the attachment is saved.
                    VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, TarefaRelatorio);
                }
            }
            catch (Exception e)
            {
                UtilNewRelic.RecordBreadCrumb($"Class TarefaRelatorioRelatoViewModel.cs | Method ProcesseRelato | Exception : {e.InnerException} ");
                UtilEx.MostreExTela(e);
            }
        }
    }
}
