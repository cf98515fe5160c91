/*
 * Shows the photo attachments of one task history entry as image cells and handles a tapped photo.
 * The constructor adds one cell per attachment. On a tap, TrateFotoEscolhida either opens the
 * photo from its local path through UtilPick or starts its download when no local path exists.
 * Both steps report exceptions through UtilEx.MostreExTela.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda.Historico
{
    public class TarefaHistoricoFotosViewModel : BaseViewModel
    {
        public ObservableCollection<CelulaImagemHistoricoViewModel> itensFoto { get; set; }

        private HistoricoTarefa Historico { get; set; }

        public TarefaHistoricoFotosViewModel(HistoricoTarefa H)
        {
            this.Historico = H;
            itensFoto = new ObservableCollection<CelulaImagemHistoricoViewModel>();
            MostreFotos();
        }

        /// <summary>
        /// The constructor does not await this task, so cells may still be arriving after
        /// construction; an exception stops the remaining adds.
        /// </summary>
        private async Task MostreFotos()
        {
            try
            {
                foreach (AnexoApp Anexo in Historico.TarefaApp.Anexos)
                {
                    await itensFoto.AddSafeAsync(new CelulaImagemHistoricoViewModel(Anexo));
                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }

        public async void TrateFotoEscolhida(CelulaImagemHistoricoViewModel C)
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                // Gives the lambda an await; everything after it runs synchronously.
                await Task.CompletedTask;

                try
                {
                    var caminhoFoto = C.PathFoto;

                    // A null or empty local path means the file is not on the device yet, so the
                    // cell's download runs instead.
                    if (!string.IsNullOrEmpty(caminhoFoto))
                    {
                        // The full and thumbnail paths both point at the same local file; the URL
                        // and source come from the attachment.
                        var Appimg = new AppImagem()
                        {
                            CaminhoFull = caminhoFoto,
                            CaminhoThumb = caminhoFoto,
                            Url = C.Anexo.Url,
                            ImagemOrigem = C.Anexo
                        };

                        // The image handling is queued on the main thread and is not awaited by
                        // the progress wrapper.
                        Device.BeginInvokeOnMainThread(async () => { await UtilPick.Instancia.TrataImagem(Appimg, true, true, false, false, false); });
                    }
                    else
                    {
                        C.FacaDownload();
                    }
                }
                catch (Exception e)
                {
                    UtilEx.MostreExTela(e);
                }
            });
        }
    }
}
