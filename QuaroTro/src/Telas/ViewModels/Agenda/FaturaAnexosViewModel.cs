/*
 * Shows an invoice's attachments as list cells and lets the user add files picked from the device,
 * open them, or choose actions on them. The constructor stores the caller's list in a static
 * property and rebinds the static upload/download command to this instance. Navegacao must be set
 * before PosConstrutor runs. PosConstrutorAsync builds the cells. Status events arrive through the
 * static command and update the matching cell one at a time under a static semaphore. The Salvar
 * button hands the list back through FaturaAnexoFimEscolha.
 */
using QuaroTro.Telas.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels.Interfaces;
using System.IO;
using Xamarin.Forms;
using QuaroTro.Util;
using CydaTro.Objetos;
using System.Threading;
using static Enumeradores;
using Xamarin.Essentials;
using QuaroTro.Recursos;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class FaturaAnexosViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Each status update waits up to one minute for the semaphore before it touches the cells.
        /// </summary>
        private static readonly TimeSpan LockUpDownTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// It is static with one slot, so updates from every instance of this view model run one
        /// after another.
        /// </summary>
        private static readonly SemaphoreSlim LockUpDown = new SemaphoreSlim(1);

        private Cliente Cliente { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }
        bool _ShowInfo;
        public bool ShowInfo
        {
            set => SetProperty(ref _ShowInfo, value);
            get => _ShowInfo;
        }

        bool _RefreshView;
        public bool RefreshView
        {
            set => SetProperty(ref _RefreshView, value);
            get => _RefreshView;
        }

        public ObservableCollection<CelulaGenericaViewModel> itensAnexos { set; get; }

        /// <summary>
        /// It is static, so each new instance replaces it, and events raised through it reach the
        /// most recently built instance.
        /// </summary>
        public static Command<CydaTro.Objetos.StatusUpDownload> EventoUpDownload { get; set; }
        public Action<List<AnexoFatura>> FaturaAnexoFimEscolha { get; set; }

        /// <summary>
        /// It is static and holds the caller's list object itself, so files added here also appear
        /// in the list the caller passed in.
        /// </summary>
        public static List<AnexoFatura> ListaAnexosFatura { get; set; }

        public Command NovoAnexo
        {
            get
            {
                // Every read of NovoAnexo builds a new Command bound to AddNovoAnexo.
                return new Command(AddNovoAnexo);
            }
        }

        public FaturaAnexosViewModel(List<AnexoFatura> listaFaturas)
        {
            this.itensAnexos = new ObservableCollection<CelulaGenericaViewModel>();
            ListaAnexosFatura = listaFaturas;
            EventoUpDownload = new Command<CydaTro.Objetos.StatusUpDownload>(OnAlteracaoUploadDownload);
        }

        public async Task PosConstrutorAsync()
        {
            await CarregueAnexosAsync();
        }

        void OnAlteracaoUploadDownload(CydaTro.Objetos.StatusUpDownload S)
        {
            // The event's Chave is matched against each attachment's Codigo. The returned task is
            // not awaited, so the command returns before the update finishes.
            TrateUpDownload(S.Chave, S.Status);
        }
        async Task TrateUpDownload(int CodigoInterno, Enumeradores.StatusUpDownload Status)
        {
            await LockUpDown.WaitAsync(LockUpDownTimeout);
            try
            {
                // The cast uses "as", so a cell whose Objeto is not an AnexoFatura makes the
                // Codigo access throw, and the catch below shows that error.
                var Item = itensAnexos.GetFirstOrDefault(i => (i.Objeto as AnexoFatura).Codigo == CodigoInterno);
                if (Item != null)
                {
                    // When Feito arrives, the attachment is reloaded and its subtitle shows the
                    // local file size, or is left empty if the file is missing. Fazendo only hides
                    // the progress bar. Any other status leaves the cell as it is.
                    if (Status == Enumeradores.StatusUpDownload.Feito)
                    {
                        var F = new FileInfo(await (Item.Objeto as AnexoFatura).Reload().ArquivoFullAsync());
                        Item.ShowProgressao = false;
                        Item.Indicador = IndicadorCellView.Go;
                        Item.Subtitulo = F.Exists ? UtilString.FormateTamanhoArquivo(F.Length) : "";

                    }
                    else if (Status == Enumeradores.StatusUpDownload.Fazendo)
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
                // Release runs in finally, so an exception cannot keep the single slot taken.
                LockUpDown.Release();
            }
        }
        public void PosConstrutor()
        {
            // This needs Navegacao to be assigned already, or the property access throws.
            Navegacao.TextoSegundoBotao = "Salvar";
            Navegacao.SegundoBotao = new Command(() =>
            {
                // The whole shared list, including newly added files, goes to the callback before
                // the page navigates back.
                FaturaAnexoFimEscolha?.Invoke(ListaAnexosFatura);
                VelneviaNavegacao.Voltar(true);
            });
        }

        /// <summary>
        /// This is async void, so every exception has to be caught in this method. Nothing outside
        /// can observe it.
        /// </summary>
        private async void AddNovoAnexo()
        {
            try
            {

                var F = await UtilPick.Instancia.PickFile();
                if (F != null)
                {
                    // The attachment is built with 0 and Guid.Empty as its first two values, the
                    // current time, the picked file's full path, extension and name, and the
                    // logged user's code.
                    var Novo = new AnexoFatura(0, Guid.Empty, UtilData.Now(), "", F.FullName, UtilAmbiente.UserLogado.Codigo, F.Extension, false, true, F.Name);
                    ListaAnexosFatura.Add(Novo);
                    ShowInfo = false;
                    // All cells are cleared and then rebuilt from the full list, so existing
                    // attachments do not appear twice.
                    await itensAnexos?.ClearSafeAsync();
                    await CarregueAnexosAsync();
                    UtilTrace.Instancia.TraceAcao("Fatura/Novo anexo");
                }

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        private async Task CarregueAnexosAsync()
        {

            // RefreshView stays true for the 700 ms delay and for the background load. The
            // Task.Run is not awaited, so this method returns after the delay while the cells are
            // still being added.
            RefreshView = true;
            await Task.Delay(700);
            Task.Run(async () =>
            {
                try
                {
                    if (ListaAnexosFatura.Count > 0)
                    {
                        var ListaCell = await UtilCelula.Instancia.AnexosFaturaToListCellAsync(ListaAnexosFatura);
                        itensAnexos.AddRangeSafe(ListaCell);
                    }
                    else
                    {
                        // With an empty list no cells are added, and the info message is shown
                        // instead.
                        ShowInfo = true;
                    }
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    // Clearing the flag in finally ends the refresh indicator even if building the
                    // cells throws.
                    RefreshView = false;
                }
            });
        }
        public async Task TrateItemSelecionadoAsync(CelulaGenericaViewModel C)
        {
            try
            {
                // The attachment is reloaded before the choice is made, so EnviadoPorMim and the
                // download check use current data.
                var A = (C.Objeto as AnexoFatura).Reload();
                if (A.EnviadoPorMim)
                {
                    await TrateAnexoEnviadoPorMim(A, C);
                }
                else
                {
                    await TrateAnexoEnviadoOutrosAsync(A, C);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        async Task TrateAnexoEnviadoOutrosAsync(AnexoFatura A, CelulaGenericaViewModel Cell)
        {
            // If the attachment still needs a download it is downloaded. Otherwise it is opened
            // directly, without a popup.
            if (await A.FazDownloadAsync())
            {
                FacaDownloadAnexo(A, Cell);
            }
            else
            {
                await AbraAnexoAsync(A, Cell);
            }
        }
        async Task TrateAnexoEnviadoPorMim(AnexoFatura A, CelulaGenericaViewModel Cell)
        {
            // Each popup item's index selects a case in the switch below. The popup offers either
            // download or open, never both, and always offers delete.
            var ItemAbrir = new ItemPopup(1, FontAwesome.FAFile, "Abrir");
            var ItemDownload = new ItemPopup(2, FontAwesome.FADownload, "Fazer download");
            var ItemExcluir = new ItemPopup(3, FontAwesome.FATrash, "Excluir");
            var Lista = new List<ItemPopup>();
            if (await A.FazDownloadAsync())
            {
                Lista.Add(ItemDownload);
            }
            else
            {
                Lista.Add(ItemAbrir);
            }
            Lista.Add(ItemExcluir);
            var R = await UtilPopup.ShowAsync(Lista, "O que você deseja?");
            // A null result means the popup was dismissed, and nothing happens.
            if (R == null)
                return;

            switch (R.Index)
            {
                case 1:
                    await AbraAnexoAsync(A, Cell);
                    break;

                case 2:
                    FacaDownloadAnexo(A, Cell);
                    break;
                case 3:
                    RemovaAnexo(A);
                    break;
            }
        }
        private async Task AbraAnexoAsync(AnexoFatura A, CelulaGenericaViewModel Cell)
        {
            try
            {
                var F = new FileInfo(await A.ArquivoFullAsync());
                if (F.Exists)
                {
                    try
                    {
                        // The progress bar is shown while the file opens. The finally block hides
                        // it again even though the try returns.
                        Cell.ShowProgressao = true;
                        UtilFile.Instancia.Open(F.FullName, A.Url);
                        return;
                    }
                    finally
                    {
                        Cell.ShowProgressao = false;
                    }
                }
                else
                {
                    await UtilDisplayAlert.DisplayAlertOk("Não é possível abrir o arquivo selecionado, ele não existe ou está corrompido.", false);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        void FacaDownloadAnexo(AnexoFatura A, CelulaGenericaViewModel Cell)
        {

        }
        async void RemovaAnexo(AnexoFatura A)
        {
            await Task.CompletedTask;
        }
        /// <summary>
        /// This is the INavegacaoView reload hook, and it has no effect here.
        /// </summary>
        public void Reload(Reload r, object o)
        {
        }
    }
}
