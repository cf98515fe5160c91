/*
 * Backs the attachment screen of one task. It loads the current user's file attachments for that
 * task into a list of cells, lets the user pick a new file to attach, and handles a tapped cell by
 * opening, downloading or deleting its attachment. Adding and deleting both finish by calling
 * CarregueAnexosAsync, which clears the whole list and rebuilds it from the task service. Download
 * status arrives through the static EventoUpDownload command, and each new instance replaces it.
 * Its handler moves work onto a background task and applies cell updates under a semaphore shared
 * by every instance.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class TarefaAnexosViewModel : BaseViewModel
    {
        private static readonly TimeSpan LockUpDownTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// One slot, static, so status updates from any instance touch cells one at a time.
        /// </summary>
        private static readonly SemaphoreSlim LockUpDown = new SemaphoreSlim(1);

        #region Campos
        private bool _ShowInfo;
        private bool _ShowAddAnexo;
        private bool _RefreshView;

        /// <summary>
        /// Starts true so the add command can run as soon as the screen opens.
        /// </summary>
        private bool _enableAddAnexo = true;

        /// <summary>
        /// Becomes true only after ValideAdd gets an accepted validation.
        /// </summary>
        private bool _ValidouAdd;
        /// <summary>
        /// Re-entry guards: a second add or delete started while one is running returns at once.
        /// </summary>
        private bool _adicionandoAnexo;
        private bool _removendoAnexo;
        #endregion

        #region Propriedade
        private Tarefa Tarefa { get; set; }

        /// <summary>
        /// Each read builds a new Command whose CanExecute reads EnableAddAnexo at the moment it is
        /// asked.
        /// </summary>
        public Command NovoAnexo => new Command(async () => await AddNovoAnexoAsync(), () => EnableAddAnexo);

        /// <summary>
        /// Each cell's Objeto holds an AnexoTarefa, which the handlers below cast back to find or
        /// act on the attachment.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> itensAnexos { get; set; }

        public bool ShowInfo
        {
            get => _ShowInfo;
            set => SetProperty(ref _ShowInfo, value);
        }

        public bool ShowAddAnexo
        {
            get => _ShowAddAnexo;
            set => SetProperty(ref _ShowAddAnexo, value);
        }

        public bool EnableAddAnexo
        {
            get => _enableAddAnexo;
            set
            {
                // The value is stored before ChangeCanExecute is raised, so the command's
                // CanExecute already sees the new flag.
                SetProperty(ref _enableAddAnexo, value);
                NovoAnexo.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Static, so only the handler of the most recently constructed instance receives status;
        /// the Chave it carries is matched against an attachment's Codigo.
        /// </summary>
        public static Command<StatusUpDownload> EventoUpDownload { get; set; }

        public bool RefreshView
        {
            get => _RefreshView;
            set => SetProperty(ref _RefreshView, value);
        }
        #endregion

        #region Construtor
        public TarefaAnexosViewModel(Tarefa T)
        {
            Tarefa = T;
            itensAnexos = new ObservableCollection<CelulaGenericaViewModel>();
            // Adding is offered only when the task reports it can be edited; the delete option
            // checks this same flag later.
            ShowAddAnexo = Tarefa.PodeEditar == Enumeradores.EdicaoTarefa.Ok;
            EventoUpDownload = new Command<StatusUpDownload>(OnAlteracaoUploadDownload);

            // Not awaited, so the constructor returns before the list is filled; RefreshView stays
            // true while loading runs.
            CarregueAnexosAsync();
        }
        #endregion

        #region Eventos
        private void OnAlteracaoUploadDownload(StatusUpDownload S)
        {
            // Moving the work to a new task keeps the caller from waiting on the shared lock.
            Task.Factory.StartNew(() => TrateUpDownload(S.Chave, S.Status));
        }

        private async void TrateUpDownload(int CodigoInterno, Enumeradores.StatusUpDownload Status)
        {
            await LockUpDown.WaitAsync(LockUpDownTimeout);

            try
            {
                // The cell is matched by attachment Codigo. With no match, for example after the
                // list was rebuilt without that attachment, the status is dropped.
                var ItemCell = itensAnexos.GetFirstOrDefault(i => ((AnexoTarefa)i.Objeto).Codigo == CodigoInterno);
                if (ItemCell != null)
                {
                    if (Status == Enumeradores.StatusUpDownload.Feito)
                    {
                        // Reload fetches the attachment's current state before its local path is
                        // read. The subtitle then shows the formatted file size, or stays empty
                        // when the file is not there.
                        var ArquivoAnexo = new FileInfo((ItemCell.Objeto as AnexoTarefa).Reload().ArquivoFull);

                        ItemCell.ShowProgressao = false;
                        ItemCell.Indicador = Enumeradores.IndicadorCellView.Go;
                        ItemCell.Subtitulo = ArquivoAnexo.Exists ? UtilString.FormateTamanhoArquivo(ArquivoAnexo.Length) : "";
                    }
                    else if (Status == Enumeradores.StatusUpDownload.Erro)
                    {
                        // On error only the progress indicator is hidden; the cell's indicator and
                        // subtitle keep their earlier values.
                        ItemCell.ShowProgressao = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
            }
            finally
            {
                LockUpDown.Release();
            }
        }

        private async Task<bool> ValideAdd()
        {
            // The task-not-started validation runs until it is accepted once on this screen; every
            // later add gets true without asking again.
            if (!_ValidouAdd)
            {
                _ValidouAdd = await UtilTarefa.Instancia.ValideInsercaoDeDadosTarefaNaoIniciada(Tarefa);
                return _ValidouAdd;
            }
            else
            {
                return true;
            }
        }

        private async Task AddNovoAnexoAsync()
        {
            if (_adicionandoAnexo) return;

            try
            {
                // The disabled state also blocks the add, covering calls that skip the command's
                // CanExecute.
                if (!EnableAddAnexo) return;
                UtilTrace.Instancia.TraceAcao($"Tarefa/Anexos/Novo anexo");
                _adicionandoAnexo = true;
                // The command stays disabled for the whole add. The finally block turns it back on
                // after a refused validation, a cancelled pick or an exception.
                EnableAddAnexo = false;

                if (!await ValideAdd()) return;

                ServicoDeTarefa Servico = ServicoDeTarefa.ObtenhaServico();

                var Arquivo = await UtilPick.Instancia.PickFile();

                if (Arquivo != null)
                {
                    long Codigo = 0L;
                    int CodigoWS = 0;

                    AnexoTarefa NovoAnexo = new AnexoTarefa(
                        Codigo,
                        Tarefa.CodigoInterno,
                        Tarefa.CodigoTarefa,
                        Enumeradores.TipoAnexo.Arquivo,
                        string.Empty,
                        CodigoWS,
                        string.Empty,
                        UtilAmbiente.UserLogado.Codigo,
                        Arquivo.Extension,
                        Path.GetFileNameWithoutExtension(Arquivo.Name),
                        false,
                        Arquivo.FullName);

                    // Extension includes the leading dot, so lengths 4 to 5 allow three or four
                    // letters after it: ".pdf" and ".docx" pass, ".7z" fails, and ".bin" is
                    // refused outright. The catch below shows the message, and nothing is saved.
                    if (Arquivo.Extension.Equals(".bin") || Arquivo.Extension.Length < 4 || Arquivo.Extension.Length > 5)
                    {
                        throw new Exception("O arquivo não possui extensão válida.");
                    }

                    Servico.SalveAnexo(NovoAnexo);
                    // The info panel is hidden before the reload, because the reload only sets it
                    // back when the list comes back empty.
                    ShowInfo = false;
                    await CarregueAnexosAsync();
                }
            }
            catch (Exception exc)
            {
                exc.MostreExTela();
            }
            finally
            {
                _adicionandoAnexo = false;
                EnableAddAnexo = true;
            }
        }

        private async Task CarregueAnexosAsync()
        {
            RefreshView = true;

            try
            {
                // Clearing first keeps the rebuild from adding cells next to the old ones.
                await itensAnexos?.ClearSafeAsync();

                List<AnexoTarefa> Anexos = ServicoDeTarefa.ObtenhaServico()
                                                          .ObtenhaAnexos(Tarefa.CodigoInterno, Enumeradores.TipoAnexo.Arquivo, Enumeradores.FiltroArquivoTarefa.EnviadoPorMim);
                // Only the empty case touches ShowInfo, setting it true.
                if (Anexos.Count > 0)
                {
                    List<CelulaGenericaViewModel> Anexosn = await UtilCelula.Instancia.AnexosTarefaToListCellAsync(Anexos);
                    itensAnexos.AddRangeSafe(Anexosn);
                }
                else
                {
                    ShowInfo = true;
                }
            }
            catch (Exception exc)
            {
                exc.MostreExTela();
            }
            finally
            {
                // Runs even when loading fails, so the refresh indicator never stays on.
                RefreshView = false;
            }
        }

        public async Task TrateItemSelecionadoAsync(CelulaGenericaViewModel C)
        {
            try
            {
                // Reloaded so EnviadoPorMim and the file state are current. Attachments sent by
                // the user get a menu; those from others go straight to download or open.
                AnexoTarefa Atarefa = (C.Objeto as AnexoTarefa).Reload();

                if (Atarefa.EnviadoPorMim)
                    TrateAnexoEnviadoPorMim(Atarefa, C);
                else
                    await TrateAnexoEnviadoOutrosAsync(Atarefa, C);
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
            }
        }

        private async Task TrateAnexoEnviadoOutrosAsync(AnexoTarefa A, CelulaGenericaViewModel Celula)
        {
            // True means the file still has to be fetched, so a download starts; otherwise the
            // local copy is opened.
            if (await A.FazDownloadAsync())
            {
                FacaDownloadAnexo(A, Celula);
            }
            else
            {
                AbraAnexo(A, Celula);
            }
        }

        private async Task TrateAnexoEnviadoPorMim(AnexoTarefa A, CelulaGenericaViewModel Cell)
        {
            ItemPopup ItemAbrir = new ItemPopup(1, FontAwesome.FAFile, "Abrir", "", Enumeradores.IndicadorCellView.Go);
            ItemPopup ItemDownload = new ItemPopup(2, FontAwesome.FADownload, "Fazer download", "", Enumeradores.IndicadorCellView.Go);
            ItemPopup ItemExcluir = new ItemPopup(3, FontAwesome.FATrash, "Excluir", "", Enumeradores.IndicadorCellView.Go);
            List<ItemPopup> Lista = new List<ItemPopup>();

            // The menu offers either download or open, never both, and always offers delete. The
            // numbers 1 to 3 are the indexes the switch below handles.
            if (await A.FazDownloadAsync())
            {
                Lista.Add(ItemDownload);
            }
            else
            {
                Lista.Add(ItemAbrir);
            }

            Lista.Add(ItemExcluir);
            ItemPopup Item = await UtilPopup.ShowAsync(Lista, "O que você deseja?");

            // Null when the menu is dismissed without a choice.
            if (Item == null) return;

            switch (Item.Index)
            {
                case 1:
                    AbraAnexo(A, Cell);
                    break;

                case 2:
                    FacaDownloadAnexo(A, Cell);
                    break;

                case 3:
                    // Deletion is allowed only when the task is editable; otherwise the user sees
                    // an alert instead.
                    if (ShowAddAnexo)
                    {
                        RemovaAnexo(A);
                    }
                    else
                    {
                        await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa(true);
                    }
                    break;
            }
        }

        private void AbraAnexo(AnexoTarefa A, CelulaGenericaViewModel Cell)
        {
            try
            {
                FileInfo ArquivoAnexo = new FileInfo(A.ArquivoFull);

                // A missing local file gets an alert rather than an attempt to open it.
                if (ArquivoAnexo.Exists)
                {
                    try
                    {
                        // Progress shows only while Open runs and is cleared in finally even if
                        // Open throws; the outer catch then shows the error.
                        Cell.ShowProgressao = true;
                        UtilFile.Instancia.Open(ArquivoAnexo.FullName, A.Url);
                    }
                    finally
                    {
                        Cell.ShowProgressao = false;
                    }
                }
                else
                {
                    UtilDisplayAlert.DisplayAlertOk("Não é possível abrir o arquivo selecionado, ele não existe ou está corrompido.");
                }
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
            }
        }

        private void FacaDownloadAnexo(AnexoTarefa A, CelulaGenericaViewModel Cell)
        {
            // Skipped while the attachment is already being received, so a repeat tap does not
            // start a second download.
            if (!A.Recebendo)
            {
                FileInfo ArquivoAnexo = new FileInfo(A.ArquivoFull);

                string Nome = Path.GetFileNameWithoutExtension(ArquivoAnexo.Name);

                Cell.ShowProgressao = true;

                // Runs on the thread pool without waiting. ShowProgressao stays on until
                // TrateUpDownload gets a Feito or Erro status for this attachment's Codigo.
                Task.Run(async () => await ServicoDeTarefa.ObtenhaServico().FacaDownloadAnexoFromServer(A, Nome));
            }
        }

        private async void RemovaAnexo(AnexoTarefa anexo)
        {
            if (_removendoAnexo) return;

            try
            {
                if (!await UtilDisplayAlert.DisplayAlertYesNo("Confirma exclusão do anexo?"))
                    return;

                UtilTrace.Instancia.TraceAcao($"Tarefa/Anexos/Exclusão anexo");
                // The guard is set only after the user confirms the exclusion.
                _removendoAnexo = true;

                // Reloaded so the CodigoAbs check below uses the attachment's current value.
                anexo.Reload();

                // A positive CodigoAbs marks the local record deleted by Codigo and then sends
                // CodigoAbs to ExcluaAnexoToServer. Zero or less deletes only the local record by
                // Codigo.
                if (anexo.CodigoAbs > 0)
                {
                    ServicoDeTarefa.ObtenhaServico().AtualizeAnexoExcluido(anexo.Codigo);
                    ServicoDeTarefa.ObtenhaServico().ExcluaAnexoToServer(anexo.CodigoAbs);
                }
                else
                {
                    ServicoDeTarefa.ObtenhaServico().ExcluaAnexo(anexo.Codigo);
                }

                // The list is rebuilt so the deleted attachment disappears, or the info panel
                // shows when none are left.
                await CarregueAnexosAsync();
            }
            catch (Exception exc)
            {
                exc.MostreExTela();
            }
            finally
            {
                _removendoAnexo = false;
            }
        }
        #endregion
    }
}
