/*
 * Shows an equipment's attachments as a list of cells, opens or downloads the one the user picks,
 * and updates each cell as its upload or download status changes. The constructor only stores the
 * equipment and wires the status command, so PosConstrutorAsync must run afterwards to reload the
 * equipment and fill Anexos. TrateAnexoEscolhido handles a tap on a cell.
 * TrateStatusUpDownloadAsync receives status events through the static EventoUpDownload command
 * and is serialized by a static semaphore shared by every instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Equipamento
{
    public class EquipamentoAnexoViewModel : BaseViewModel, INavegacaoView
    {
        #region atributos
        /// <summary>
        /// Upper bound on how long a status event waits for LockStatusUpDown before its handler
        /// goes on.
        /// </summary>
        private static readonly TimeSpan LockStatusUpDownTimeout = TimeSpan.FromMinutes(1);
        private CydaTro.Objetos.Equipamentos.EquipamentoFull Equipamento;
        #endregion

        #region Contrutor
        public EquipamentoAnexoViewModel(CydaTro.Objetos.Equipamentos.EquipamentoFull equipamento)
        {
            Equipamento = equipamento;
            Anexos = new ObservableCollection<CelulaGenericaViewModel>();
            // EventoUpDownload is static, so this assignment replaces the handler of any earlier
            // instance and only the most recently built view model receives status events.
            EventoUpDownload = new Command<StatusUpDownload>(TrateStatusUpDownloadAsync);
        }
        #endregion

        #region observers

        /// <summary>
        /// Count of one and static, so status events from all instances are handled one at a time.
        /// </summary>
        private static SemaphoreSlim LockStatusUpDown = new SemaphoreSlim(1);
        public static Command<StatusUpDownload> EventoUpDownload { get; set; }

        #endregion

        #region Atributos publicos

        public ObservableCollection<CelulaGenericaViewModel> Anexos { get; set; }
        #endregion

        #region Interface
        public NavegacaoViewModel Navegacao { get; set; }
        public async Task PosConstrutorAsync()
        {
            try
            {
                // Replaces the stored object with a reloaded one so the cells reflect the
                // attachments as they are now.
                Equipamento = Equipamento.Reload();
                var celulas = await UtilCelula.Instancia.AnexosEquipamentoToListCellAsync(Equipamento.Anexos);
                Anexos.AddRangeSafe(celulas);

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }

        }
        #endregion

        #region Funções
        public async Task TrateAnexoEscolhido(CelulaGenericaViewModel Cell)
        {
            try
            {
                // Reloaded so the transfer flags and paths checked below are current.
                CydaTro.Objetos.Equipamentos.EquipamentoAnexo Anexo = (Cell.Objeto as CydaTro.Objetos.Equipamentos.EquipamentoAnexo).Reload();

                // The returned flag picks the path: when false, the file is handed to OpenFile
                // with both its local path and its URL, and nothing else runs.
                bool jaExisteNoAparelho = await Anexo.FazDownloadAsyc();

                if (!jaExisteNoAparelho) //caso não exista mais, tenta abrir a url no navegador
                {
                    await AmbienteForms.Instancia.OpenFile(Anexo.PathAnexo, Anexo.UrlAnexo);
                    return;
                }


                // While a transfer is already running for this attachment the user is asked to
                // wait, so a second download is not started.
                if (Anexo.Enviando || Anexo.Recebendo)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Aguarde, estamos processando este anexo", false);
                    return;
                }

                // Not awaited, so the tap handler returns as soon as the download is started.
                ServicoDeEquipamento.Instancia.FacaDownloadAnexo(Anexo);

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }


        }
        #endregion

        #region Eventos/UI
        /// <summary>
        /// async void because a Command invokes it; every step after the wait is inside the try, so
        /// an exception is reported instead of escaping.
        /// </summary>
        private async void TrateStatusUpDownloadAsync(StatusUpDownload status)
        {
            await LockStatusUpDown.WaitAsync(LockStatusUpDownTimeout);
            try
            {
                // Cells are matched by the attachment's CodigoApp against the event key; an event
                // for an attachment not in this list finds nothing and returns, and the finally
                // still releases the lock.
                var celula = this.Anexos.FirstOrDefault(x => (x.Objeto as CydaTro.Objetos.Equipamentos.EquipamentoAnexo).CodigoApp == status.Chave);

                if (celula == null)
                    return;

                var index = Anexos.IndexOf(celula);

                // Reloaded so PathAnexo reflects the file written by a finished download.
                var anexo = (celula.Objeto as CydaTro.Objetos.Equipamentos.EquipamentoAnexo).Reload();
                switch (status.Status)
                {
                    case Enumeradores.StatusUpDownload.Fazendo:
                        {
                            celula.ShowProgressao = true;
                            break;
                        }
                    case Enumeradores.StatusUpDownload.Erro:
                        {
                            celula.ShowProgressao = false;
                            break;
                        }
                    case Enumeradores.StatusUpDownload.Feito:
                        {
                            celula.Indicador = Enumeradores.IndicadorCellView.Nenhum;
                            celula.ShowProgressao = false;
                            // With no path or no file on disk the size is 0 and the subtitle is
                            // cleared; otherwise it shows the formatted file size.
                            var info = string.IsNullOrEmpty(anexo.PathAnexo)? null: new System.IO.FileInfo(anexo.PathAnexo);
                            long tamanho = info != null && info.Exists? info.Length: 0;
                            celula.Subtitulo = tamanho > 0? UtilString.FormateTamanhoArquivo(tamanho): "";
                            break;
                        }
                        

                }

                // Writing the same cell back at its index raises a Replace notification on the
                // ObservableCollection, so the list redraws that row.
                Anexos[index] = celula;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                // Released in finally so a failed or early-returning event does not block later
                // ones.
                LockStatusUpDown.Release();
            }


        }
        #endregion



    }
}
