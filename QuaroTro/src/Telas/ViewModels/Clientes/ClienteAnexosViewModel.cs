/*
 * Shows a client's attachments as a list of cells and lets the user add, open, download or delete
 * them, updating cells as transfer status arrives. The constructor creates the empty collection,
 * points the static EventoUpDownload command at this instance's handler and starts the first load
 * without awaiting it. Status reports come in through that command and are handled one at a time
 * under the static LockUpDown semaphore, matched to a cell by the attachment's Codigo. Adding and
 * deleting both rebuild the whole list through CarregueAnexosAsync. A tapped cell is routed by
 * whether the attachment was sent by the current user.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Objetos;
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro.Servicos;
using CydaTro;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.ViewModels.Clientes
{
    public class ClienteAnexosViewModel : BaseViewModel
    {
        /// <summary>
        /// Upper bound on how long a status update waits for LockUpDown before going on.
        /// </summary>
        private static readonly TimeSpan LockUpDownTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Static with an initial count of 1, so status handling is serialized across every
        /// instance of this view model, not just this one.
        /// </summary>
        private static readonly SemaphoreSlim LockUpDown = new SemaphoreSlim(1);

        private bool _ShowInfo;
        public bool ShowInfo { get => _ShowInfo; set => SetProperty(ref _ShowInfo, value); }
        private bool _RefreshView;
        public bool RefreshView { get => _RefreshView; set => SetProperty(ref _RefreshView, value); }
        private Cliente Cliente { get; set; }
        public ObservableCollection<CelulaGenericaViewModel> itensAnexos { get; set; }
        /// <summary>
        /// Static, so each constructor reassigns it and it runs the handler of the most recently
        /// built instance.
        /// </summary>
        public static Command<StatusUpDownload> EventoUpDownload { get; set; }

        public ClienteAnexosViewModel(Cliente C)
        {
            this.itensAnexos = new ObservableCollection<CelulaGenericaViewModel>();
            this.Cliente = C;
            EventoUpDownload = new Command<StatusUpDownload>(OnAlteracaoUploadDownload);
            // Not awaited: the constructor returns with an empty list, and RefreshView stays true
            // until the load finishes.
            this.CarregueAnexosAsync();
        }

        private void OnAlteracaoUploadDownload(StatusUpDownload S)
        {
            // The returned task is not awaited; TrateUpDownload catches its own exceptions and
            // shows them on screen.
            this.TrateUpDownload(S.Chave, S.Status);
        }

        /// <summary>
        /// Only Feito and Erro change the cell; any other status passes through with no visible
        /// effect.
        /// </summary>
        private async Task TrateUpDownload(int CodigoInterno, Enumeradores.StatusUpDownload Status)
        {
            await LockUpDown.WaitAsync(LockUpDownTimeout);
            try
            {
                // Casts every cell's Objeto to AnexoCliente; a status whose code matches no cell
                // is ignored.
                var Item = this.itensAnexos.GetFirstOrDefault(i => ((AnexoCliente)i.Objeto).Codigo == CodigoInterno);
                if (Item != null)
                {
                    if (Status == Enumeradores.StatusUpDownload.Feito)
                    {
                        var Anexo = Item.Objeto as AnexoCliente;
                        // Reloads the attachment before resolving its file so the size shown
                        // reflects the file the finished download produced.
                        var FileTemp = new FileInfo(await Anexo.Reload().ArquivoFullAsync());
                        Item.ShowProgressao = false;
                        Item.Indicador = Enumeradores.IndicadorCellView.Nenhum;
                        // A file of Length bytes is shown as FormateTamanhoArquivo(Length); if the
                        // file is missing the subtitle is cleared to an empty string.
                        Item.Subtitulo = FileTemp.Exists ? UtilString.FormateTamanhoArquivo(FileTemp.Length) : "";
                    }
                    else if (Status == Enumeradores.StatusUpDownload.Erro)
                    {
                        Item.ShowProgressao = false;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                LockUpDown.Release();
            }
        }

        public Command NovoAnexo
        {
            get
            {
                // Each read of the property builds a new Command around AddNovoAnexo.
                return new Command(new Action(AddNovoAnexo));
            }
        }

        /// <summary>
        /// Re-entry guard: a second tap while the picker or save is still running returns at once,
        /// and finally always clears it.
        /// </summary>
        bool _adicionandoAnexo = false;
        private async void AddNovoAnexo()
        {
            if (_adicionandoAnexo)
                return;

            try
            {
                UtilTrace.Instancia.TraceAcao("Cliente/Novo anexo");
                _adicionandoAnexo = true;
                var FileSelect = await UtilPick.Instancia.PickFile();
                if (FileSelect != null)
                {
                    var Anexo = new AnexoCliente(0, this.Cliente.CodigoInterno, Cliente.CodigoAbsoluto, UtilData.Now(), "", FileSelect.FullName, UtilAmbiente.UserLogado.Codigo, FileSelect.Extension, false, true);
                    // Saved locally first; the returned code is needed before the upload can
                    // reference the attachment.
                    var Codigo = ServicoDeCliente.ObtenhaServico().SalveAnexoCliente(Anexo);

                    //upload
                    if (this.Cliente.Reload().CodigoAbsoluto > 0)
                    {
                        Anexo.Codigo = Codigo;
                        // Not awaited, so the list reload below runs while the upload is still in
                        // progress.
                        ServicoDeCliente.ObtenhaServico().SalveAnexoClienteToServerAsync(Anexo);
                    }

                    // Hides the empty-list message, since the list now has at least the new
                    // attachment.
                    this.ShowInfo = false;
                    await this.CarregueAnexosAsync();
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                _adicionandoAnexo = false;
            }
        }

        private async Task CarregueAnexosAsync()
        {
            this.RefreshView = true;
            try
            {
                // Cleared first so a reload replaces the cells rather than appending duplicates.
                await this.itensAnexos?.ClearSafeAsync();
                var AnexosTotal = ServicoDeCliente.ObtenhaServico().ObtenhaAnexosCliente(this.Cliente.CodigoInterno, Enumeradores.FiltroAnexoCliente.Todos);
                // With attachments, the cells are added and the early return skips ShowInfo; with
                // none, ShowInfo is set to true.
                if (AnexosTotal.Count > 0)
                {
                    var ListaCell = await UtilCelula.Instancia.AnexosClienteToListCellAsync(AnexosTotal);
                    this.itensAnexos.AddRangeSafe(ListaCell, false);
                    return;
                }

                this.ShowInfo = true;
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                // Runs on the early return and on exceptions too, so the refresh indicator never
                // stays on.
                this.RefreshView = false;
            }
        }

        public async Task TrateItemSelecionadoAsync(CelulaGenericaViewModel C)
        {
            try
            {
                // Reloaded so EnviadoPorMim and the file state are current, not those from when
                // the cell was built.
                var Anexo = (C.Objeto as AnexoCliente).Reload();
                if (Anexo.EnviadoPorMim)
                    await this.TrateAnexoEnviadoPorMimAsync(Anexo, C);
                else
                    await this.TrateAnexoEnviadoOutrosAsync(Anexo, C);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private async Task TrateAnexoEnviadoOutrosAsync(AnexoCliente A, CelulaGenericaViewModel Cell)
        {
            // FazDownloadAsync picks between starting a background download and opening the file
            // directly.
            if (await A.FazDownloadAsync())
                FacaDownloadAnexo(A, Cell);
            else
                await AbraAnexoAsync(A, Cell);
        }

        private async Task TrateAnexoEnviadoPorMimAsync(AnexoCliente A, CelulaGenericaViewModel Cell)
        {
            var ItemAbrir = new ItemPopup(1, FontAwesome.FAFile, "Abrir", "", Enumeradores.IndicadorCellView.Nenhum);
            var ItemDownload = new ItemPopup(2, FontAwesome.FADownload, "Fazer download", "", Enumeradores.IndicadorCellView.Nenhum);
            var ItemExcluir = new ItemPopup(3, FontAwesome.FATrash, "Excluir", "", Enumeradores.IndicadorCellView.Nenhum);

            var Lista = new List<ItemPopup>();
            // The menu offers either download or open, never both; delete is always offered.
            if (await A.FazDownloadAsync())
                Lista.Add(ItemDownload);
            else
                Lista.Add(ItemAbrir);

            Lista.Add(ItemExcluir);
            var Item = await UtilPopup.ShowAsync(Lista, "O que você deseja?");
            if (Item == null)
                return;

            // Cases match the first argument given to each ItemPopup; a dismissed popup returned
            // null and exited above.
            switch (Item.Index)
            {
                case 1:
                    await this.AbraAnexoAsync(A, Cell);
                    break;
                case 2:
                    FacaDownloadAnexo(A, Cell);
                    break;
                case 3:
                    RemovaAnexo(A);
                    break;
            }
        }

        private async Task AbraAnexoAsync(AnexoCliente A, CelulaGenericaViewModel Cell)
        {
            try
            {
                var FArquivo = new FileInfo(await A.ArquivoFullAsync());
                if (FArquivo.Exists)
                {
                    try
                    {
                        // Progress is shown only while the synchronous Open call runs; finally
                        // hides it even though the block returns.
                        Cell.ShowProgressao = true;
                        UtilFile.Instancia.Open(FArquivo.FullName, A.Url);
                        return;
                    }
                    finally
                    {
                        Cell.ShowProgressao = false;
                    }
                }

                // Reached only when the file does not exist.
                await UtilDisplayAlert.DisplayAlertOk("Não é possível abrir o arquivo selecionado, ele não existe ou está corrompido.", false);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private void FacaDownloadAnexo(AnexoCliente A, CelulaGenericaViewModel Cell)
        {
            // Ignores the tap if the attachment is already being received.
            if (A.Recebendo) return;

            var FArquivo = new FileInfo(A.NomeArquivoTemp);
            // Example: a NomeArquivoTemp of "/tmp/abc.pdf" gives the name "abc".
            var Nome = Path.GetFileNameWithoutExtension(FArquivo.Name);
            Cell.ShowProgressao = true;
            // Fire-and-forget; the cell's progress is hidden later by TrateUpDownload when a Feito
            // or Erro status for this attachment arrives.
            Task.Run(async () => { await ServicoDeCliente.ObtenhaServico().FacaDownloadAnexo(A, Nome); });
        }

        bool _removendoAnexo = false;
        private async void RemovaAnexo(AnexoCliente A)
        {
            if (_removendoAnexo)
                return;

            try
            {
                UtilTrace.Instancia.TraceAcao("Cliente/Delete anexo");
                _removendoAnexo = true;
                if (await UtilDisplayAlert.DisplayAlertYesNo("Confirma exclusão do anexo?", "Velnevia", "Sim", "Não"))
                {
                    var AnexoAux = A.Reload();
                    // The flag is true when the attachment has a server code, and in that case it
                    // is also deleted from the server.
                    ServicoDeCliente.ObtenhaServico().ExcluaAnexo(AnexoAux, AnexoAux.CodigoAbs > 0);
                    if (AnexoAux.CodigoAbs > 0)
                        ServicoDeCliente.ObtenhaServico().ExcluaAnexoFromServer(AnexoAux);

                    // Rebuilds the list so the deleted attachment's cell disappears.
                    await this.CarregueAnexosAsync();
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                _removendoAnexo = false;
            }
        }
    }
}
