/*
 * Backs a cell that shows one attachment image from the history, driving its download and the
 * flags for the loading, placeholder and retry states. The constructor starts the download at
 * once: Inicie shows the loading indicator, then DownloadMostraFoto fetches Anexo.Url from S3. The
 * result leads to either MostreFotoOk or MostreNaoFezDownload. The Download command runs the same
 * path again with MostraMsgSemInternet set, so only a user-started retry that fails shows the
 * no-internet alert.
 */
using System;
using System.Threading.Tasks;
using CydaTro.ObjetosJSON;
using CydaTro;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Util;
using Xamarin.Forms;

namespace QuaroTro.Telas.Models
{
    public class CelulaImagemHistoricoViewModel : BaseViewModel
    {
        private string _descricao;
        private bool _ShowFoto;
        private ImageSource _SourceImg;
        private bool _ShowCarregando;
        private bool _ShowIconeImageO;
        private bool _ShowIndicador;
        private bool _ShowLegenda;
        private bool _ShowDownload;

        public string Descricao
        {
            get => _descricao;
            set => SetProperty(ref _descricao, value);
        }

        public bool ShowFoto
        {
            get => _ShowFoto;
            set => SetProperty(ref _ShowFoto, value);
        }

        public ImageSource SourceImg
        {
            get => _SourceImg;
            set => SetProperty(ref _SourceImg, value);
        }

        public bool ShowCarregando
        {
            get => _ShowCarregando;
            set => SetProperty(ref _ShowCarregando, value);
        }

        public bool ShowIconeImageO
        {
            get => _ShowIconeImageO;
            set => SetProperty(ref _ShowIconeImageO, value);
        }

        public bool ShowIndicador
        {
            get => _ShowIndicador;
            set => SetProperty(ref _ShowIndicador, value);
        }

        public bool ShowLegenda
        {
            get => _ShowLegenda;
            set => SetProperty(ref _ShowLegenda, value);
        }

        public bool ShowDownload
        {
            get => _ShowDownload;
            set => SetProperty(ref _ShowDownload, value);
        }

        /// <summary>
        /// A new Command is built each time the property is read.
        /// </summary>
        public Command Download => new Command(FacaDownload);

        public AnexoApp Anexo { get; set; }

        public CelulaImagemHistoricoViewModel(AnexoApp A)
        {
            Anexo = A;
            MostraFoto();
        }

        void Inicie()
        {
            ShowFoto = false;
            ShowCarregando = true;
            ShowIconeImageO = false;
            ShowIndicador = true;
        }

        /// <summary>
        /// Leaves the loading area visible, with the image placeholder and the download button, so
        /// the user can retry.
        /// </summary>
        public void MostreNaoFezDownload()
        {
            ShowFoto = false;
            ShowCarregando = true;
            ShowIconeImageO = true;
            ShowIndicador = false;
            ShowDownload = true;

            // False for the download started by the constructor, so an automatic failure shows no
            // alert.
            if (MostraMsgSemInternet)
            {
                UtilDisplayAlert.ShowAlertSemInternet();
            }
        }

        public void MostreFotoOk()
        {
            ShowFoto = true;
            ShowCarregando = false;
            ShowIconeImageO = false;
            ShowIndicador = false;
            ShowDownload = false;
        }

        #region DOWNLOAD

        public string PathFoto { get; set; }

        void MostraFoto()
        {
            Inicie();
            // The returned task is not awaited: the constructor returns before the download
            // finishes, and errors are handled inside.
            DownloadMostraFoto();
        }

        async Task DownloadMostraFoto()
        {
            try
            {
                // A null description is shown as empty text.
                Descricao = Anexo.Descricao ?? string.Empty;
                if (!string.IsNullOrEmpty(Anexo.Url))
                {
                    var ret = await UtilAwsS3.Download(Anexo.Url, "");
                    if (ret.Retorno == Enumeradores.RetornoDownload.Ok)
                    {
                        // PathFoto keeps the local path of the downloaded file.
                        PathFoto = ret.Arquivo;
                        SourceImg = ImageSource.FromFile(ret.Arquivo);
                        MostreFotoOk();
                    }
                    else
                    {
                        MostreNaoFezDownload();
                    }
                }
                else
                {
                    // An attachment with no URL goes straight to the retry state.
                    MostreNaoFezDownload();
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }

        bool MostraMsgSemInternet { get; set; }

        public void FacaDownload()
        {
            // Once set, the flag stays true for every later attempt on this cell.
            MostraMsgSemInternet = true;
            MostraFoto();
        }
        #endregion
    }
}
