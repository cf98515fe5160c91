/*
 * Backs a list cell that shows a thumbnail, a title, an optional subtitle, tags and a warranty
 * status for an object such as a Produto. ShowFoto chooses the image: an existing local thumbnail
 * at ThumbPath is shown directly. Otherwise a placeholder flag is raised and, when UrlToDowload is
 * set, the file is downloaded from S3 in the background. The download is shrunk to a 120
 * thumbnail, shown on the main thread and reported through FimDownloadFoto. Callers fill
 * ThumbPath, UrlToDowload and Objeto before calling ShowFoto.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using CydaTro.Objetos.Produtos;
using CydaTro;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Util;
using Xamarin.Forms;

namespace QuaroTro.Telas.Models
{
    public class CelulaFotoComTagViewModel : BaseViewModel
    {
        private bool _mostraFotoFA;
        private bool _mostraFotoPick;
        private ImageSource _imagem;
        private string _titulo;
        private bool _showSubtitulo;
        private bool _ShowIconeAcao;
        private string _subtitulo;
        private bool _showTags;
        private string _textoStatusGarantia;
        private string _corStatusGarantia;
        private bool _showGarantia;

        #region Construtor
        public CelulaFotoComTagViewModel() { Tags = new ObservableCollection<TagGenerica>(); }
        #endregion

        #region Propriedades
        public static object LockDownload { get; set; } = new object();
        /// <summary>
        /// The item this cell represents. It is passed back unchanged to FimDownloadFoto and read
        /// by ObjToProduto.
        /// </summary>
        public object Objeto { get; set; }
        /// <summary>
        /// Receives the cell's Objeto, the downloaded file path and the new thumbnail path, so the
        /// owner can keep them.
        /// </summary>
        public Action<object, string, string> FimDownloadFoto { get; set; }
        public string UrlToDowload { get; set; }
        public string ThumbPath { get; set; }
        public ObservableCollection<TagGenerica> Tags { get; set; }

        public bool MostraFotoFA
        {
            get => _mostraFotoFA;
            set => SetProperty(ref _mostraFotoFA, value);
        }

        public bool MostraFotoPick
        {
            get => _mostraFotoPick;
            set => SetProperty(ref _mostraFotoPick, value);
        }

        public ImageSource Imagem
        {
            get => _imagem;
            set => SetProperty(ref _imagem, value);
        }

        public string Titulo
        {
            get => _titulo;
            set => SetProperty(ref _titulo, value);
        }

        public bool ShowSubtitulo
        {
            get => _showSubtitulo;
            set => SetProperty(ref _showSubtitulo, value);
        }

        public bool ShowIconeAcao
        {
            get => _ShowIconeAcao;
            set => SetProperty(ref _ShowIconeAcao, value);
        }

        public string Subtitulo
        {
            get => _subtitulo;
            set => SetProperty(ref _subtitulo, value);
        }

        public bool ShowTags
        {
            get => _showTags;
            set => SetProperty(ref _showTags, value);
        }

        public string TextoStatusGarantia 
        {
            get => _textoStatusGarantia;
            set => SetProperty(ref _textoStatusGarantia, value);
        }

        public string CorStatusGarantia
        {
            get => _corStatusGarantia;
            set => SetProperty(ref _corStatusGarantia, value);
        }

        public bool ShowGarantia
        {
            get => _showGarantia;
            set => SetProperty(ref _showGarantia, value);
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Copies the tags first because the clear empties the very collection that is then
        /// refilled, and refilling makes bound views redraw every tag. This is async void, so
        /// callers cannot await the refill.
        /// </summary>
        public async void ReloadTags()
        {
            var tags = new List<TagGenerica>(Tags);
            await Tags.ClearSafeAsync();
            Tags.AddRangeSafe(tags);
        }

        public void ShowFoto()
        {
            try
            {
                // faca ends up true only when no usable local thumbnail exists and a download URL
                // is present.
                var faca = false;
                if (!string.IsNullOrEmpty(ThumbPath))
                {
                    var file = new FileInfo(ThumbPath);
                    if (file.Exists)
                    {
                        MostraFoto(file.FullName);
                    }
                    else
                    {
                        // With no URL the placeholder stays up, since no download follows.
                        MostraFotoFA = true;
                        faca = !string.IsNullOrEmpty(UrlToDowload);
                    }
                }
                else
                {
                    MostraFotoFA = true;
                    faca = !string.IsNullOrEmpty(UrlToDowload);
                }
                if (faca)
                {
                    FacaDownload();
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }

        public Produto ObjToProduto
        {
            get
            {
                // Throws ApplicationException rather than returning null when Objeto is not a
                // Produto.
                return Objeto is CydaTro.Objetos.Produtos.Produto produto ? produto : throw new ApplicationException("Cast de objeto inválido");
            }
        }
        #endregion

        #region Auxiliares
        void MostraFoto(string Path)
        {
            // Turning the placeholder off and the picture view on together switches the cell from
            // icon to image.
            MostraFotoFA = false;
            MostraFotoPick = true;
            Imagem = ImageSource.FromFile(Path);
        }

        void FacaDownload()
        {
            // The download runs off the calling thread and is not awaited, so ShowFoto returns at
            // once.
            Task.Factory.StartNew(async () =>
            {
                var Ret = await UtilAwsS3.Download(UrlToDowload, "");
                // On any other result nothing changes and the placeholder stays shown.
                if (Ret.Retorno == Enumeradores.RetornoDownload.Ok)
                {
                    // The resized copy's path replaces ThumbPath, so a later ShowFoto finds it
                    // locally and skips the download.
                    ThumbPath = await ImagemForms.Instancia.Redimensione(Ret.Arquivo, 120);
                    // The image properties are bound to the UI, so they are set on the main
                    // thread.
                    Device.BeginInvokeOnMainThread(() => { MostraFoto(ThumbPath); });
                    FimDownloadFoto?.Invoke(Objeto, Ret.Arquivo, ThumbPath);
                }
            });
        }
        #endregion
    }
}
