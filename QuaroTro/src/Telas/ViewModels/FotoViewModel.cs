/*
 * Drives a photo-selection screen: it keeps the images in an observable collection and lets the
 * user add images from the camera or gallery, browse them, caption them, delete them or flag one
 * for resend, then returns the list through callbacks. Both constructors store the mode flags and
 * call Start, which records the original captions, loads the initial images, derives which
 * controls are visible and creates the commands. Every new image passes through TrateFotoAsync,
 * which can stamp GPS and time onto fresh camera photos, and then through ProcesseImagens, which
 * builds thumbnails and appends the images. The closing paths shown here end in SalvarSelecao,
 * which hands the list to Retorno and Edit, navigates back and drops the cached page. EnableSalvar
 * and ShowRun are shared by processing and saving, so a save is ignored while images are being
 * processed.
 */
using QuaroTro.Telas.Views.Foto;
using QuaroTro.Util;
using static Enumeradores;
using CydaTro.Objetos;
using CydaTro.Servicos;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels
{
    public class FotoViewModel : BaseViewModel
    {
        /// <summary>
        /// The mode flags are set once by the constructors and read by Start and by the processing
        /// and closing methods.
        /// </summary>
        private readonly bool ReadOnly;
        private readonly bool FotoUnica;
        private readonly bool ForcarBotaoSalvar;
        private readonly bool DadosGeograficosNaFoto;

        /// <summary>
        /// Guards against starting a second camera or gallery pick while one is still open.
        /// </summary>
        private bool isPicking = false;
        private bool _enableSalvar = true;
        /// <summary>
        /// Starts from the logged user's permission; the ShowGaleria setter keeps it false whenever
        /// that permission is missing.
        /// </summary>
        private bool _ShowGaleria = UtilAmbiente.UserLogado.PodePegarFotoGaleria;
        /// <summary>
        /// Captions as they were when the screen opened, keyed by each image's ImagemOrigem;
        /// SalvarSelecao(true) writes them back to undo caption edits.
        /// </summary>
        private Dictionary<object, string> _historicoLegendas = new Dictionary<object, string>();
        /// <summary>
        /// Holds the last stamp text drawn by AddTextToPhoto.
        /// </summary>
        private string textToAdd = "";

        private ImageSource _imagemBackground;
        private AppImagem _imagemAtual;
        private bool _showCamera;
        private bool _showExluir;
        private bool _showCarousel;
        private bool _showDefinirNaoSincronizada;
        private string _legenda;
        private bool _showLegenda;
        private bool _showBotaoSalvar;
        private bool _ShowRun;



        /// <summary>
        /// Used when no delete or edit callbacks are given; the caller can still get the result by
        /// setting Retorno.
        /// </summary>
        public FotoViewModel(List<AppImagem> imagens, bool readOnly, bool fotoUnica, bool showgaleria, bool forcarBotaoSalvar = false, bool dadosGeograficosNaFoto = false)
        {
            ReadOnly = readOnly;
            FotoUnica = fotoUnica;
            ForcarBotaoSalvar = forcarBotaoSalvar;
            ShowGaleria = showgaleria;
            DadosGeograficosNaFoto = dadosGeograficosNaFoto;
            ListaImagens = new ObservableCollection<AppImagem>();
            // Start reads the flags, so it must run after they are all assigned.
            Start(imagens);
        }

        /// <summary>
        /// Same setup as the other constructor, but also keeps Delete, invoked per removed image,
        /// and Edit, invoked with the final list.
        /// </summary>
        public FotoViewModel(List<AppImagem> imagens, Action<AppImagem> delete, Action<List<AppImagem>> edit, bool readOnly, bool fotoUnica, bool showgaleria, bool forcarBotaoSalvar = false, bool dadosGeograficosNaFoto = false)
        {
            Delete = delete;
            Edit = edit;
            ReadOnly = readOnly;
            FotoUnica = fotoUnica;
            ForcarBotaoSalvar = forcarBotaoSalvar;
            ShowGaleria = showgaleria;
            DadosGeograficosNaFoto = dadosGeograficosNaFoto;
            ListaImagens = new ObservableCollection<AppImagem>();
            Start(imagens);
        }

        #region Propriedades
        public Command Camera { get; set; }

        public Command Excluir { get; set; }

        public Command Imagem { get; set; }
        public Command Salvar { get; set; }
        public Command Galeria { get; set; }

        public Command DefinirNaoSincronizada { get; set; }

        public ObservableCollection<AppImagem> ListaImagens { get; set; }

        public Action<List<AppImagem>> Retorno { get; set; }
        public Action<AppImagem> Delete { get; set; }
        public Action<List<AppImagem>> Edit { get; set; }
        public Action<object> AcaoVoltar { get; set; }
        /// <summary>
        /// Builds a new command on each read; it runs AcaoVoltar, which Start assigns.
        /// </summary>
        public Command Voltar => new Command(o => AcaoVoltar?.Invoke(o));
        public ImageSource ImagemBackground
        {
            get { return _imagemBackground; }
            set
            {
                SetProperty(ref _imagemBackground, value);
            }
        }

        public AppImagem ImagemAtual
        {
            get { return _imagemAtual; }
            set
            {
                SetProperty(ref _imagemAtual, value);
            }
        }

        public bool ShowCamera
        {
            get
            {
                return _showCamera;
            }
            set
            {
                SetProperty(ref _showCamera, value);
            }
        }

        public bool ShowExcluir
        {
            get { return _showExluir; }
            set { SetProperty(ref _showExluir, value); }
        }

        public bool ShowCarousel
        {
            get { return _showCarousel; }
            set { SetProperty(ref _showCarousel, value); }
        }

        public bool ShowDefinirNaoSincronizada
        {
            get { return _showDefinirNaoSincronizada; }
            set { SetProperty(ref _showDefinirNaoSincronizada, value); }
        }

        public string Legenda
        {
            get { return _legenda; }
            set
            {
                // Only a real change is written through to ImagemAtual, so an image must be
                // selected before Legenda is set.
                if (SetProperty(ref _legenda, value))
                {
                    ImagemAtual.Legenda = value;
                }
            }
        }

        public bool ShowLegenda
        {
            get { return _showLegenda; }
            set { SetProperty(ref _showLegenda, value); }
        }

        public bool ShowBotaoSalvar
        {
            get { return _showBotaoSalvar; }
            set { SetProperty(ref _showBotaoSalvar, value); }
        }
        public bool EnableSalvar
        {
            get { return _enableSalvar; }
            set { SetProperty(ref _enableSalvar, value); }
        }

        public bool ShowGaleria
        {
            get { return _ShowGaleria; }
            // The value is ANDed with the user's permission, so setting true has no effect for a
            // user who may not use the gallery.
            set { SetProperty(ref _ShowGaleria, UtilAmbiente.UserLogado.PodePegarFotoGaleria && value); }
        }

        public bool ShowRun
        {
            get { return _ShowRun; }
            set { SetProperty(ref _ShowRun, value); }
        }

        #endregion

        #region Métodos

        private void Start(List<AppImagem> imagens)
        {
            try
            {
                // Only images that already have an ImagemOrigem are recorded; two images with the
                // same ImagemOrigem make ToDictionary throw, and the catch then skips the rest of
                // Start.
                _historicoLegendas = imagens.Where(x => x.ImagemOrigem != null).ToDictionary(k => k.ImagemOrigem, v => v.Legenda);
                ImagemAtual = imagens.FirstOrDefault();
                // Not awaited, so Start goes on while the initial images are thumbnailed and added
                // to ListaImagens in the background.
                TrateFotoAsync(imagens);
                // For example, ReadOnly with several photos hides the camera, gallery, carousel
                // and delete, keeps captions visible, and shows Salvar only when ForcarBotaoSalvar
                // is set; ReadOnly with FotoUnica also hides captions.
                ShowCamera = !FotoUnica && !ReadOnly;
                ShowGaleria = ShowGaleria && !FotoUnica && !ReadOnly;
                ShowCarousel = !FotoUnica && !ReadOnly;
                ShowLegenda = !FotoUnica || !ReadOnly;
                ShowExcluir = !ReadOnly;
                ShowBotaoSalvar = !ReadOnly || ForcarBotaoSalvar;

                // An empty input list leaves ImagemAtual null, which hides this button.
                ShowDefinirNaoSincronizada = ImagemAtual?.Inconsistente ?? false;

                // The camera stays available only while the list holds fewer than 10 images.
                Camera = new Command(NovaFotobyCamera, PodeTirarNovaFoto);
                Galeria = new Command(NovaFotoByGaleria);
                Excluir = new Command(ExcluirFotoAtual);
                Imagem = new Command(SelecionarImagem);
                Salvar = new Command(() => SalvarSelecao(false));
                DefinirNaoSincronizada = new Command(DefinirFotoAtualComoNaoSincronizada);

                // With no save button there is nothing to lose, so it closes at once; otherwise
                // the user must confirm before the selection is discarded.
                AcaoVoltar = async (o) =>
                {
                    if (!ShowBotaoSalvar || await UtilDisplayAlert.DisplayAlertYesNo("Deseja realmente fechar a seleção atual?", "Velnevia", "Sim", "Não"))
                        FinalizeSelecao(true);
                };

                // Shows the first input image right away; ProcesseImagens may replace it once that
                // image has been processed.
                AtualizeBackground();



            }
            catch (Exception e)
            {
                e.MostreExTela();
            }
        }

        /// <summary>
        /// Discards the session: when read-only or when every image already has an ImagemOrigem, it
        /// closes through SalvarSelecao(true). Otherwise it first deletes the full and thumbnail
        /// files of images added in this session (those with no ImagemOrigem), then closes only if
        /// SalvaSelecao is true.
        /// </summary>
        public void FinalizeSelecao(bool SalvaSelecao)
        {
            try
            {
                if (ReadOnly || ListaImagens.All(x => x.ImagemOrigem != null))
                {
                    SalvarSelecao(true);
                }
                else
                {
                    foreach (AppImagem foto in ListaImagens.Where(x => x.ImagemOrigem == null).ToList())
                    {
                        // An empty path gives no FileInfo, so that file is skipped instead of
                        // throwing.
                        FileInfo fullImage = string.IsNullOrEmpty(foto.CaminhoFull) ? null : new FileInfo(foto.CaminhoFull);
                        FileInfo thumbImage = string.IsNullOrEmpty(foto.CaminhoThumb) ? null : new FileInfo(foto.CaminhoThumb);

                        // Deletes the files of listed images that have no ImagemOrigem.
                        if (fullImage != null && fullImage.Exists && fullImage != null)
                            fullImage.Delete();

                        if (thumbImage != null && thumbImage.Exists && thumbImage != null)
                            thumbImage.Delete();
                    }

                    if (SalvaSelecao)
                        SalvarSelecao(true);
                }
            }
            catch (Exception e)
            {
                e.TrateExcessao(false);
            }
        }

        /// <summary>
        /// isPicking stays set until the images are processed, because the finally clears it only
        /// after TrateFotoAsync returns.
        /// </summary>
        private async void NovaFotoByGaleria()
        {
            try
            {
                if (isPicking) return;
                isPicking = true;

                var imagens = await GetImagem(OrigemImagem.Galeria);
                await TrateFotoAsync(imagens);
            }
            catch (Exception e)
            {
                e.MostreExTela();
            }
            finally
            {
                isPicking = false;
            }

        }

        private async void NovaFotobyCamera()
        {
            try
            {
                if (isPicking) return;

                isPicking = true;
                var imagens = await GetImagem(OrigemImagem.Camera);
                // Unlike the gallery, the guard is released before processing, so a new camera
                // pick can start while the previous photo is still being stamped and added.
                isPicking = false;

                await TrateFotoAsync(imagens);
            }
            catch (Exception e)
            {
                isPicking = false;
                e.MostreExTela();
            }
        }

        private async void ShowErroMediaNaoEncontrada()
        {
            await UtilDisplayAlert.DisplayAlertOk("Não conseguimos processar a imagem selecionada, certifique se de que você selecionou apenas uma imagem, salve a seleção atual e tente novamente em seguida.", false);
        }

        /// <summary>
        /// Disables saving and shows the busy indicator while images are added; the finally
        /// restores both even if processing throws, and the exception still reaches the caller.
        /// </summary>
        private async Task TrateFotoAsync(List<AppImagem> imagens)
        {
            EnableSalvar = false;
            ShowRun = true;

            try
            {
                // A null or empty result, such as a cancelled pick, only refreshes the background.
                if (imagens != null && imagens.Any())
                {
                    if (FotoUnica)
                    {
                        // In single-photo mode the new image replaces the current one: the list is
                        // cleared and only the first picked image is kept.
                        await ListaImagens.ClearSafeAsync();
                        imagens = imagens.Take(1).ToList();
                    }

                    if (DadosGeograficosNaFoto)
                    {
                        foreach (var imagem in imagens)
                        {
                            // Only fresh camera photos get the GPS and time stamp; images that
                            // already have an ImagemOrigem and gallery images are left as they
                            // are.
                            if (imagem.ImagemOrigem == null && imagem.Origem == OrigemImagem.Camera)
                                await AddTextToPhoto(imagem);
                        }
                    }

                    await ProcesseImagens(imagens);
                }
                else
                {
                    AtualizeBackground();
                }
            }
            finally
            {
                ShowRun = false;
                EnableSalvar = true;
            }
        }
        /// <summary>
        /// Makes a thumbnail only when the image has none, by passing the full-size path and 250 to
        /// Redimensione, and returns the same instance with CaminhoThumb filled in.
        /// </summary>
        private async Task<AppImagem> ImagemToCompact(AppImagem imagem)
        {
            if (string.IsNullOrEmpty(imagem.CaminhoThumb))
            {
                string pathThumn = await ImagemForms.Instancia.Redimensione(imagem.CaminhoFull, 250);
                imagem.CaminhoThumb = pathThumn;
            }
            return imagem;
        }

        /// <summary>
        /// The camera yields a one-item list, or null when no image comes back; the gallery allows
        /// several images unless FotoUnica is set.
        /// </summary>
        private async Task<List<AppImagem>> GetImagem(OrigemImagem origemImagem)
        {
            switch (origemImagem)
            {
                case OrigemImagem.Camera:
                    var imagem = await UtilPick.Instancia.ObtenhaImagemByCameraAsync();

                    return imagem == null ? null : new List<AppImagem> { imagem };
                case OrigemImagem.Galeria:
                    return await UtilPick.Instancia.ObtenhaImagemByGaleriaAsync(!FotoUnica);
            }

            return null;
        }

        /// <summary>
        /// Decodes the photo, redraws it on a new surface with a black rounded box holding
        /// "latitude,longitude dd/MM/yyyy HH:mm" in white, and overwrites CaminhoFull as JPEG at
        /// quality 100. With no GPS fix the coordinates are "0.00000". Errors are reported without
        /// rethrowing, so the batch goes on.
        /// </summary>
        private async Task AddTextToPhoto(AppImagem photo)
        {
            try
            {
                string latitude = "0.00000";
                string longitude = "0.00000";

                if (photo.Origem == OrigemImagem.Camera)
                {
                    var gps = await GpsForms.Instancia.GetPosicaoAtual(SalvaNoBanco: false);
                    latitude = gps == null ? "0.00000" : gps.Latitude.ToString();
                    longitude = gps == null ? "0.00000" : gps.Longitude.ToString();
                }

                using SKBitmap sourceBitmap = SKBitmap.Decode(photo.ImageStream);
                // On iOS a bitmap that is wider than tall is redrawn upright: the surface takes
                // swapped sizes (4032x3024 becomes 3024x4032), and the canvas is shifted by the
                // new width and turned 90 degrees before drawing.
                bool iOSRotate = Device.RuntimePlatform == "iOS" && sourceBitmap.Width > sourceBitmap.Height;
                SKImageInfo imageInfo = iOSRotate ? new SKImageInfo(sourceBitmap.Height, sourceBitmap.Width) : new SKImageInfo(sourceBitmap.Width, sourceBitmap.Height);

                using SKImage image = SKImage.FromBitmap(sourceBitmap);

                using SKSurface graphicsSurface = SKSurface.Create(imageInfo);

                SKCanvas canvas = graphicsSurface.Canvas;

                canvas.Clear(SKColors.Transparent);
                if (iOSRotate)
                {
                    canvas.Translate(imageInfo.Width, 0);
                    canvas.RotateDegrees(90);
                }
                textToAdd = latitude + "," + longitude + " " + DateTime.Now.ToString("dd/MM/yyyy HH:mm");

                canvas.DrawImage(image, 0, 0);

                using (SKPaint paintFullText = new SKPaint())
                {
                    paintFullText.Color = SKColors.Black;
                    paintFullText.Style = SKPaintStyle.Fill;
                    paintFullText.IsAntialias = true;

                    SKRect textBounds = new SKRect();
                    paintFullText.TextSize = 32f;
                    // MeasureText fills textBounds around the baseline, so Top is negative and
                    // Height is the glyph height.
                    paintFullText.MeasureText(textToAdd, ref textBounds);

                    float padding = 10f;
                    // Without rotation, a text height of 24 puts the box at x 30 and y 80-24-10 =
                    // 46, sized text width+20 by 44.
                    float textX = iOSRotate ? -330 : 30;
                    float textY = iOSRotate ? 180f - textBounds.Height - padding : 80f - textBounds.Height - padding;
                    float rectWidth = textBounds.Width + 2 * padding;
                    float rectHeight = textBounds.Height + 2 * padding;

                    if (iOSRotate)
                    {
                        // Save and Restore confine the extra rotation to the box, so the later
                        // text transform starts from the base canvas state.
                        canvas.Save();
                        canvas.Translate(textX + rectWidth / 2, textY + rectHeight / 2);
                        canvas.RotateDegrees(-90);
                        canvas.Translate(-(textX + rectWidth + 420), -(textY + rectHeight / 2 + 25));
                    }

                    canvas.DrawRoundRect(new SKRoundRect(new SKRect(textX, textY, textX + rectWidth, textY + rectHeight), 10, 10), paintFullText);

                    if (iOSRotate)
                        canvas.Restore();

                    paintFullText.Color = SKColors.White;
                    paintFullText.TextSize = 32f;
                    paintFullText.TextAlign = iOSRotate ? SKTextAlign.Right : SKTextAlign.Left;

                    float adjustedTextX = textX + padding;
                    // Subtracting the negative Top moves the baseline down so the glyph tops sit
                    // one padding inside the box: with a box at 46 and Top -24, the baseline is
                    // 46+10+24 = 80.
                    float adjustedTextY = textY + padding - textBounds.Top;

                    if (iOSRotate)
                    {
                        canvas.Save();
                        canvas.Translate(adjustedTextX + textBounds.Width / 2, adjustedTextY + textBounds.Height / 2);
                        canvas.RotateDegrees(-90);
                        canvas.Translate(-(adjustedTextX + textBounds.Width / 2), -(adjustedTextY + textBounds.Height / 2));
                    }

                    canvas.DrawText(textToAdd, adjustedTextX, adjustedTextY, paintFullText);
                }

                // Combine with a single path returns it unchanged, so the stamped image overwrites
                // the original full-size file.
                string filePath = Path.Combine(photo.CaminhoFull);

                using (SKBitmap finalBitmap = SKBitmap.FromImage(graphicsSurface.Snapshot()))
                using (FileStream fileStream = File.OpenWrite(filePath))
                {
                    finalBitmap.Encode(SKEncodedImageFormat.Jpeg, 100).SaveTo(fileStream);
                }
            }
            catch (Exception e)
            {
                e.TrateExcessao(false);
            }
        }

        /// <summary>
        /// Caps the selection at 10 images for the camera command.
        /// </summary>
        private bool PodeTirarNovaFoto()
        {
            return ListaImagens.Count < 10;
        }

        /// <summary>
        /// After confirmation it removes the current image, reports it to Delete and selects its
        /// neighbour. When the list becomes empty the screen closes with an empty list.
        /// </summary>
        private async void ExcluirFotoAtual()
        {
            var resultado = await UtilDisplayAlert.DisplayAlertYesNo($"Deseja excluir essa foto da seleção atual?");

            if (resultado)
            {
                var indicedaImagem = ListaImagens.IndexOf(ImagemAtual);
                // Selects the previous image: deleting index 2 of 4 selects index 1, while
                // deleting index 0 selects whatever moves into index 0.
                indicedaImagem = indicedaImagem > 0 ? indicedaImagem - 1 : indicedaImagem;

                ListaImagens.Remove(ImagemAtual);

                Delete?.Invoke(ImagemAtual);

                var novaImagem = ListaImagens.ElementAtOrDefault(indicedaImagem);
                if (novaImagem == null)
                {
                    SalvarSelecao(false);
                    GerenciadorDeCache.Paginas.Remova<EdicaoFotoPage>();
                }
                else
                {
                    ImagemAtual = novaImagem;
                    // Android shows the thumbnail and other platforms show the full file, as in
                    // AtualizeBackground.
                    ImagemBackground = UtilAmbiente.SistemaOperacional == SO.Android ? ImageSource.FromFile(novaImagem.CaminhoThumb) : ImageSource.FromFile(novaImagem.CaminhoFull);
                    Legenda = novaImagem.Legenda;
                }
            }
        }

        /// <summary>
        /// After confirmation it marks the image's source record as not synced through the service
        /// that matches its type (a checklist answer or a task attachment), clears Sync on the
        /// image, and closes the screen with the list.
        /// </summary>
        private async void DefinirFotoAtualComoNaoSincronizada()
        {
            var resultado = await UtilDisplayAlert.DisplayAlertYesNo($"Deseja reenviar essa imagem?");


            if (resultado)
            {
                if (ImagemAtual.ImagemOrigem is Resposta resposta)
                    ServicoDeChecklist.ObtenhaServico().AtualizeRespostaSincronizada(resposta, false);
                else if (ImagemAtual.ImagemOrigem is AnexoTarefa anexo)
                    ServicoDeTarefa.ObtenhaServico().AtualizeAnexoSincronizado(anexo.Codigo, false);

                ImagemAtual.Sync = false;
                SalvarSelecao(false);
            }

        }

        /// <summary>
        /// Processes the images one at a time in order; the first image of each batch becomes the
        /// current image, caption and background, so picking three gallery images shows the first.
        /// </summary>
        private async Task ProcesseImagens(List<AppImagem> imagens)
        {
            int totalImagens = imagens.Count;

            for (int i = 0; i < totalImagens; i++)
            {
                var imagemCompact = await ImagemToCompact(imagens[i]);

                await ListaImagens.AddSafeAsync(imagemCompact);

                if (i == 0)
                {
                    ImagemAtual = imagemCompact;
                    Legenda = imagemCompact.Legenda;
                    ImagemBackground = !string.IsNullOrEmpty(imagemCompact.CaminhoFull) ? ImageSource.FromFile(imagemCompact.CaminhoFull) : ImagemBackground;
                }
            }
        }

        /// <summary>
        /// The carousel passes the position of the tapped image; any other parameter type is
        /// ignored.
        /// </summary>
        private void SelecionarImagem(object obj)
        {
            try
            {
                if (obj is int id)
                {
                    var foto = ListaImagens.ElementAtOrDefault(id);
                    ImagemAtual = foto;
                    ImagemBackground = UtilAmbiente.SistemaOperacional == SO.Android ? ImageSource.FromFile(foto.CaminhoThumb) : ImageSource.FromFile(foto.CaminhoFull);
                    Legenda = foto?.Legenda;
                }
            }
            catch (Exception e)
            {
                e.MostreExTela();
            }

        }

        /// <summary>
        /// The EnableSalvar check drops repeated taps and saves requested while images are being
        /// processed. Closing via back or discard (true) first restores the original captions and
        /// then empties the list, so the callbacks receive an empty list. A failure shows the error
        /// and turns saving back on.
        /// </summary>
        private async void SalvarSelecao(bool clicouFecharOuVoltar)
        {
            try
            {
                if (!EnableSalvar)
                    return;

                ShowRun = true;
                EnableSalvar = false;

                if (clicouFecharOuVoltar)
                {
                    foreach (var imagem in ListaImagens.Where(x => x.ImagemOrigem != null))
                    {
                        if (_historicoLegendas.ContainsKey(imagem.ImagemOrigem))
                            imagem.Legenda = _historicoLegendas[imagem.ImagemOrigem];
                    }

                    await ListaImagens.ClearSafeAsync();
                }

                var lista = ListaImagens.ToList();
                Retorno?.Invoke(lista);
                Edit?.Invoke(lista);

                // Navigates back before the cached page is dropped, once both callbacks have run.
                VelneviaNavegacao.Voltar(true);

                GerenciadorDeCache.Paginas.Remova<EdicaoFotoPage>();
            }
            catch (Exception e)
            {
                e.TrateExcessao(false);
                EnableSalvar = true;
                ShowRun = false;
            }
        }

        /// <summary>
        /// Prefers the local file (the thumbnail on Android, the full image elsewhere) when it
        /// exists, and falls back to the image URL only when that URL is well formed.
        /// </summary>
        private void AtualizeBackground()
        {
            bool carregarFoiExecutado = false;
            // An empty list leaves ImagemAtual null: there is no background to show.
            if (ImagemAtual == null)
                return;
            string caminho = UtilAmbiente.SistemaOperacional == SO.Android ? ImagemAtual.CaminhoThumb : ImagemAtual.CaminhoFull;

            if (!string.IsNullOrWhiteSpace(caminho) && new FileInfo(caminho).Exists)
            {
                ImagemBackground = ImageSource.FromFile(caminho);
                carregarFoiExecutado = true;
            }

            if (!carregarFoiExecutado && !string.IsNullOrWhiteSpace(ImagemAtual.Url))
            {
                Uri uriresult = new Uri(ImagemAtual.Url);
                if (uriresult.IsWellFormedOriginalString())
                    ImagemBackground = ImageSource.FromUri(uriresult);
            }
        }

        #endregion

    }
}
