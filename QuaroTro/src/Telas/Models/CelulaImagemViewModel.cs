/*
 * Backs a cell that shows one app image with edit-or-download and delete buttons. The constructor
 * stores the AppImagem and the edit permission. InicieFotos then checks on a background task for a
 * usable local thumbnail, building it again from the full image when GeraThumb asks, and downloads
 * the image otherwise. The shared EditarOuDownload button follows EhDownload: after a failed
 * download it retries with a no-internet alert, and after a shown photo it hands the image to
 * AcaoEditar. Deletion is passed to AcaoExcluir, which the owner sets.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CydaTro.Objetos;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Util;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Models
{
    public class CelulaImagemViewModel : BaseViewModel
    {
        private ImageSource _SourceImg;
        private bool _ShowFoto;
        private bool _ShowCarregando;
        private bool _ShowIconeImageO;
        private bool _ShowIndicador;
        private bool _ShowEditarOuDownload;
        private bool _ShowBtoExcluir;
        private string _Legenda;
        private bool _ShowLegenda;
        private string _txtEditarOuDownload;
        private string _iconeEditarOuDownload;

        #region Logica
        /// <summary>
        /// True while the cell waits for a download, which makes the shared button retry instead of
        /// edit.
        /// </summary>
        bool EhDownload { get; set; }
        /// <summary>
        /// ShowFotoLocal treats null as allowed.
        /// </summary>
        public bool? TemPermissaoAcessoEditar { get; set; }
        #endregion

        #region Construtor
        public CelulaImagemViewModel(AppImagem I, bool temPermissaoAcessoEditar)
        {
            Imagem = I;
            TemPermissaoAcessoEditar = temPermissaoAcessoEditar;
            InicieComponente();
        }
        #endregion

        #region Propriedades
        public AppImagem Imagem { get; set; }

        #region Commands
        /// <summary>
        /// Both commands are built again on each read of their property.
        /// </summary>
        public Command EditarOuDownload => new Command(EditeOuDownload);
        public Command Excluir => new Command(Delete);
        #endregion

        #region Actions
        /// <summary>
        /// Set by the owning screen; a null action makes its button do nothing.
        /// </summary>
        public Action<AppImagem> AcaoEditar { get; set; }
        public Action<AppImagem> AcaoExcluir { get; set; }
        #endregion

        public ImageSource SourceImg
        {
            get => _SourceImg;
            set => SetProperty(ref _SourceImg, value);
        }

        public bool ShowFoto
        {
            get => _ShowFoto;
            set => SetProperty(ref _ShowFoto, value);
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

        public bool ShowEditarOuDownload
        {
            get => _ShowEditarOuDownload;
            set => SetProperty(ref _ShowEditarOuDownload, value);
        }

        public bool ShowBtoExcluir
        {
            get => _ShowBtoExcluir;
            set => SetProperty(ref _ShowBtoExcluir, value);
        }

        public string Legenda
        {
            get => _Legenda;
            set => SetProperty(ref _Legenda, value);
        }

        public bool ShowLegenda
        {
            get => _ShowLegenda;
            set => SetProperty(ref _ShowLegenda, value);
        }

        public string TxtEditarOuDownload
        {
            get => _txtEditarOuDownload;
            set => SetProperty(ref _txtEditarOuDownload, value);
        }

        public string IconeEditarOuDownload
        {
            get => _iconeEditarOuDownload;
            set => SetProperty(ref _iconeEditarOuDownload, value);
        }
        #endregion

        #region Logica
        void Delete()
        {
            AcaoExcluir?.Invoke(Imagem);
        }

        public void EditeOuDownload()
        {
            if (EhDownload)
            {
                // The manual retry passes true so that a failure shows the no-internet alert.
                FacaDownload(true);
            }
            else
            {
                AcaoEditar?.Invoke(Imagem);
            }
        }

        void InicieComponente()
        {
            try
            {
                ShowCarregando = true;
                ShowIndicador = true;
                Legenda = Imagem?.Legenda;
                // ShowLegenda follows the legend text and is false when the image or its legend is
                // null or empty.
                ShowLegenda = !string.IsNullOrEmpty(Imagem?.Legenda);
                InicieFotos();

            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }

        public void InicieFotos()
        {
            // Runs apart from the constructor's thread and is not awaited, so exceptions are
            // caught inside because nothing observes the task.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    var fazThumb = await ValideFotoLocal();
                    // false means no thumbnail could be shown locally, so the image is fetched
                    // without an alert.
                    if (fazThumb == false)
                    {
                        await FacaDownload(false);
                    }
                    else
                    {
                        ShowFotoLocal();
                    }
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                }
            });
        }

        async Task FacaDownload(bool ShowInfoSemInternet)
        {
            try
            {
                PrepareParaDownload();
                // A null result is treated as a failed download.
                var img = await Imagem.FacaDownload();

                if (img != null)
                {
                    Imagem.CaminhoFull = img.CaminhoFull;
                    // The thumbnail is built from the downloaded full image at size 250, the same
                    // size ValideFotoLocal uses.
                    Imagem.CaminhoThumb = await ImagemForms.Instancia.Redimensione(img.CaminhoFull, 250);
                    Imagem.AtualizeThumb();
                    ShowFotoLocal();
                }
                else
                {
                    MostreAguardandoDownload();
                    if (ShowInfoSemInternet)
                    {
                        UtilDisplayAlert.ShowAlertSemInternet();
                    }
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }

        void MostreAguardandoDownload()
        {
            ShowFoto = false;
            ShowCarregando = true;
            ShowIndicador = false;
            ShowEditarOuDownload = true;
            // The delete button shows here whatever TemPermissaoAcessoEditar holds; the permission
            // is applied only in ShowFotoLocal.
            ShowBtoExcluir = true;
            ShowIconeImageO = true;
            IconeEditarOuDownload = FontAwesome.FACloudDownload;
            TxtEditarOuDownload = "Download";
            EhDownload = true;
        }

        void PrepareParaDownload()
        {
            ShowFoto = false;
            ShowCarregando = true;
            ShowIndicador = true;
            ShowEditarOuDownload = false;
            ShowBtoExcluir = false;
            ShowIconeImageO = false;
        }

        void ShowFotoLocal()
        {
            ShowFoto = true;
            ShowCarregando = false;
            // GetValueOrDefault(true) makes a null permission show both buttons; only an explicit
            // false hides them.
            ShowEditarOuDownload = TemPermissaoAcessoEditar.GetValueOrDefault(true) ? true : false;
            ShowBtoExcluir = TemPermissaoAcessoEditar.GetValueOrDefault(true) ? true : false;
            IconeEditarOuDownload = FontAwesome.FAPencilSquareO;
            TxtEditarOuDownload = "Editar";
            EhDownload = false;
            ShowIndicador = false;
            // Shows the thumbnail, not the full image.
            SourceImg = ImageSource.FromFile(Imagem.CaminhoThumb);
        }

        async Task<bool> ValideFotoLocal()
        {
            // When GeraThumb is set, the thumbnail is made again from the full file. A missing
            // full file returns false at once and leads to a download even if an older thumbnail
            // exists.
            if (Imagem.GeraThumb)
            {
                var fileFull = new FileInfo(Imagem.CaminhoFull);
                if (fileFull.Exists)
                {
                    Imagem.CaminhoThumb = await ImagemForms.Instancia.Redimensione(fileFull.FullName, 250);
                    Imagem.AtualizeThumb();
                }
                else
                {
                    return false;
                }
            }

            // An empty thumbnail path and a missing thumbnail file both return false.
            var file = string.IsNullOrEmpty(Imagem.CaminhoThumb) ? null : new FileInfo(Imagem.CaminhoThumb);
            if (file != null && file.Exists)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
