/*
 * Shows a product's attachments as a list of generic cells and keeps each cell in step with upload
 * and download status messages. The constructor stores the product, creates the collection, points
 * the static EventoUpDownload command at this instance's handler and starts filling the list
 * without awaiting it. Status messages are applied one at a time through a semaphore shared by
 * every instance. Choosing an attachment either opens it or starts a background download, whose
 * status messages then update the matching cell.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Produto
{
    using Objetos = CydaTro.Objetos;

    public class ProdutoDetalhesAnexosViewModel : BaseViewModel
    {
        private Objetos.Produtos.Produto Produto { get; set; }
        private static readonly TimeSpan LockStatusUpDownTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockStatusUpDown = new SemaphoreSlim(1);
        public ObservableCollection<CelulaGenericaViewModel> itensView { get; set; }
        public static Command<Objetos.StatusUpDownload> EventoUpDownload { get; set; }

        public ProdutoDetalhesAnexosViewModel(Objetos.Produtos.Produto produto)
        {
            Produto = produto;
            itensView = new ObservableCollection<CelulaGenericaViewModel>();
            // The command is static, so the most recently constructed view model is the one that
            // receives status messages.
            EventoUpDownload = new Command<Objetos.StatusUpDownload>(TrateStatusUpDownload);
            MostreAnexos();
        }

        /// <summary>
        /// Trate de mostrar o estado do DownLoad de anexo, estado: [ EnviandoMqtt, Finished, Canceled ]
        /// </summary>
        private async void TrateStatusUpDownload(Objetos.StatusUpDownload S)
        {
            // Waits up to one minute for the shared semaphore so that concurrent status messages
            // do not edit the list at the same time.
            await LockStatusUpDown.WaitAsync(LockStatusUpDownTimeout);
            try
            {
                // Finds the cell whose attachment CodigoApp equals the message key; with no match
                // the message is ignored.
                var Cell = itensView.FirstOrDefault(x => ((Objetos.Produtos.ProdutoAnexo)x.Objeto).CodigoApp == S.Chave);

                if (Cell != null)
                {
                    int indice = itensView.IndexOf(Cell);
                    // The reloaded attachment supplies the file path that the Feito case reads.
                    Objetos.Produtos.ProdutoAnexo Anexo = ((Objetos.Produtos.ProdutoAnexo)Cell.Objeto).Reload();

                    switch (S.Status)
                    {
                        case Enumeradores.StatusUpDownload.Fazendo:
                            Cell.ShowProgressao = true;
                            break;
                        case Enumeradores.StatusUpDownload.Erro:
                            Cell.ShowProgressao = false;
                            break;
                        case Enumeradores.StatusUpDownload.Feito:
                            Cell.Indicador = Enumeradores.IndicadorCellView.Download;
                            Cell.ShowProgressao = false;
                            // The size is shown only for an existing, non-empty file: an empty
                            // path or a missing file gives length 0 and an empty subtitle.
                            var fi = string.IsNullOrEmpty(Anexo.PathAnexo) ? null : new FileInfo(Anexo.PathAnexo);
                            var lenf = fi != null && fi.Exists ? fi.Length : 0;
                            Cell.Subtitulo = lenf > 0 ? UtilString.FormateTamanhoArquivo(lenf) : "";
                            break;
                    }
                    // Writing the cell back at its own index makes the ObservableCollection raise
                    // a Replace change notification, so the view redraws the row.
                    itensView[indice] = Cell;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                // Released in finally so that a failed update cannot block the next status
                // message.
                LockStatusUpDown.Release();
            }
        }

        private async Task MostreAnexos()
        {
            try
            {
                foreach (var celula in await UtilCelula.Instancia.AnexosProdutoToListCellAsync(Produto.GetAnexos))
                {

                    await itensView.AddSafeAsync(celula);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        public async Task TrateAnexoEscolhidoAsync(CelulaGenericaViewModel Cell)
        {
            try
            {
                var Anexo = (Cell.Objeto as Objetos.Produtos.ProdutoAnexo).Reload();

                // When FazDownloadAsync returns false, the attachment is opened from its local
                // path and URL instead of being downloaded.
                if (!await Anexo.FazDownloadAsync())
                {
                    await AmbienteForms.Instancia.OpenFile(Anexo.PathAnexo, Anexo.UrlAnexo);
                    return;
                }

                if (Anexo.Enviando || Anexo.Recebendo)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Aguarde, estamos processando este anexo", false);
                    return;
                }

                // Because the lambda is async, this await ends once the download has started, not
                // when it finishes.
                await Task.Factory.StartNew(async () =>
                {
                    await ServicoDeProduto.Instancia.FacaDownloadAnexo(Anexo);
                });

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
    }
}
