/*
 * Shows a collection of `AppImagem` as a horizontally scrolling row of square thumbnails, and
 * keeps that row in sync with the bound `ItemSource`. Setting `ItemSource` subscribes the control
 * to the collection's change events. Each Add appends a `Frame` to `LayoutCarousel` that shows a
 * spinner first and then the thumbnail, from a local file or after a download on the thread pool.
 * Each Remove deletes the matching frame and renumbers the tap parameters after it. The control
 * relies on frame N in `LayoutCarousel` matching item N in `ItemSource`, and it posts visual
 * changes to the main thread through `Device.BeginInvokeOnMainThread`.
 */
using CydaTro.Objetos;
using QuaroTro.Recursos;
using QuaroTro.Util;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.Componentes.Forms
{
    public class VelneviaCarouselImagem : ScrollView
    {
        /// <summary>
        /// Two-way bindable collection; its `propertyChanged` callback moves the
        /// `CollectionChanged` subscription from the old collection to the new one.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty =
        BindableProperty.Create(propertyName: "ItemSource", returnType: typeof(Collection<AppImagem>), declaringType: typeof(VelneviaCarouselImagem), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnItemSourceChanged);
        public Collection<AppImagem> ItemSource
        {
            get => (Collection<AppImagem>)GetValue(ItemSourceProperty);
            set => SetValue(ItemSourceProperty, value);
        }

        /// <summary>
        /// Bindable slot for an image; nothing in this control reads or writes it.
        /// </summary>
        public static readonly BindableProperty ImagemAtualProperty =
        BindableProperty.Create(propertyName: "ImagemAtual", returnType: typeof(AppImagem), declaringType: typeof(VelneviaCarouselImagem), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public AppImagem ImagemAtual
        {
            get => (AppImagem)GetValue(ImagemAtualProperty);
            set => SetValue(ImagemAtualProperty, value);
        }

        /// <summary>
        /// Command attached to every thumbnail's tap; it receives the tapped image's index in
        /// `ItemSource` as its parameter.
        /// </summary>
        public static readonly BindableProperty ToqueProperty =
        BindableProperty.Create(propertyName: "Toque", returnType: typeof(Command), declaringType: typeof(VelneviaCarouselImagem), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public Command Toque
        {
            get => (Command)GetValue(ToqueProperty);
            set => SetValue(ToqueProperty, value);
        }

        /// <summary>
        /// Read each time `ExibaThumb` builds a thumbnail, so changing it only affects thumbnails
        /// built afterwards.
        /// </summary>
        public static readonly BindableProperty ExibirIconeSyncProperty =
        BindableProperty.Create(propertyName: "ExibirIconeSync", returnType: typeof(bool), declaringType: typeof(VelneviaCarouselImagem), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
        public bool ExibirIconeSync
        {
            get => (bool)GetValue(ExibirIconeSyncProperty);
            set => SetValue(ExibirIconeSyncProperty, value);
        }

        /// <summary>
        /// Holds one `Frame` per `ItemSource` item, in the same order; `AtualizeThumb`,
        /// `AtualizarThumbsAsync` and `RemovaThumb` all look frames up by the item's index.
        /// </summary>
        private readonly FlexLayout LayoutCarousel;

        public VelneviaCarouselImagem()
        {
            // `ExpessuraPadrao` is already set here because instance field initializers run before
            // the constructor body.
            LayoutCarousel = new FlexLayout()
            {
                Direction = FlexDirection.Row,
                Margin = ExpessuraPadrao,
                Padding = ExpessuraPadrao,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            Orientation = ScrollOrientation.Horizontal;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Content = LayoutCarousel;

            // Keeps every thumbnail square, with sides equal to the carousel's height, whenever
            // the control is resized.
            SizeChanged += AoMudarTamanho;
        }

        private readonly Thickness ExpessuraPadrao = new Thickness(0);

        /// <summary>
        /// Only edits the collection; the `CollectionChanged` subscription then removes the
        /// matching frame. Any exception, including from a null `ItemSource`, goes to
        /// `UtilExcessao`.
        /// </summary>
        public void RemovaImagem(AppImagem imagem)
        {
            try
            {
                ItemSource.Remove(imagem);
            }
            catch (Exception ex)
            {
                //Erro tratado no método abaixo.
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Redraws one thumbnail in place. If the image is not in `ItemSource`, `IndexOf` returns
        /// -1, the indexer throws, and the catch passes the exception to `UtilExcessao`.
        /// </summary>
        public void AtualizeThumb(AppImagem imagem)
        {
            try
            {
                var indexImagem = ItemSource.IndexOf(imagem);
                var frame = LayoutCarousel.Children[indexImagem] as Frame;

                if (frame != null)
                {
                    ExibaThumb(imagem, frame);
                }
            }
            catch (Exception ex)
            {
                //Erro tratado no método abaixo.
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// First puts every frame back to a spinner synchronously, then re-downloads and redraws
        /// all thumbnails on the thread pool.
        /// </summary>
        public async Task TenteAtualizar()
        {
            try
            {
                // `Cast<Frame>` expects every child to be a `Frame`, which holds while frames are
                // only added by `AdicioneThumb`.
                var thumbs = LayoutCarousel.Children.Cast<Frame>();

                foreach (var thumb in thumbs)
                {
                    thumb.Content = GetThumbIndicador(thumb);
                }

                await Task.Run(AtualizarThumbsAsync);
            }
            catch (Exception ex)
            {
                //Erro tratado no método abaixo.
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        #region Eventos de propriedades
        /// <summary>
        /// Unsubscribes from the old collection before subscribing to the new one. Setting null or
        /// a non-observable collection leaves the control with no subscription.
        /// </summary>
        private static void OnItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var parent = bindable as VelneviaCarouselImagem;

            if (parent != null)
            {
                if (oldValue is INotifyCollectionChanged colecaoAnterior)
                {
                    colecaoAnterior.CollectionChanged -= parent.AoMudarColecao;
                }

                var itemsSourceCollection = parent.ItemSource as INotifyCollectionChanged;

                if (itemsSourceCollection != null && newValue is Collection<AppImagem>)
                {
                    // Removing before adding keeps a single handler when the same collection is
                    // assigned again.
                    itemsSourceCollection.CollectionChanged -= parent.AoMudarColecao;

                    itemsSourceCollection.CollectionChanged += parent.AoMudarColecao;
                }
            }
        }

        private async void AoMudarColecao(object s, NotifyCollectionChangedEventArgs e)
        {
            await ItemsSourceCollectionChanged(s, e, this);
        }

        /// <summary>
        /// An Add builds a thumbnail for the collection's last item, so frames stay aligned with
        /// `ItemSource` only when items are appended at the end.
        /// </summary>
        private static async Task ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, VelneviaCarouselImagem parent)
        {
            if (sender is Collection<AppImagem> collection)
            {
                try
                {
                    await parent.AtualizarListaDeItens(collection.LastOrDefault(), e.Action, e.OldStartingIndex);
                }
                catch (Exception ex)
                {
                    //Erro tratado no método abaixo.
                    UtilExcessao.TrateExcessao(ex, false);
                }
            }
        }

        /// <summary>
        /// Only Add and Remove are handled; Replace, Move and Reset leave the frames unchanged.
        /// </summary>
        private async Task AtualizarListaDeItens(AppImagem imagem, NotifyCollectionChangedAction acao, int indexParaRemover)
        {
            if (acao == NotifyCollectionChangedAction.Add)
            {
                await AdicioneThumb(imagem);
            }
            else if (acao == NotifyCollectionChangedAction.Remove)
            {
                RemovaThumb(indexParaRemover);
            }
        }
        #endregion

        #region Executores de ações
        /// <summary>
        /// Adds the frame to the layout before resolving its image, so its index already matches
        /// the new item when `ExibaThumb` computes the tap parameter.
        /// </summary>
        private async Task AdicioneThumb(AppImagem imagem)
        {
            var frame = new Frame
            {
                Padding = ExpessuraPadrao,
                HasShadow = Device.RuntimePlatform == Device.Android,
                BorderColor = (Color)Application.Current.Resources["BordaFrame"],
                BackgroundColor = (Color)Application.Current.Resources["BordaFrame"],
                CornerRadius = 2,
                HeightRequest = Height,
                WidthRequest = Height,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            frame.Content = GetThumbIndicador(frame);
            frame.Margin = new Thickness(left: 15, top: 0, right: 0, bottom: 0);
            LayoutCarousel.Children.Add(frame);

            var caminhoThumb = imagem.CaminhoThumb;

            var possuiThumb = !string.IsNullOrEmpty(caminhoThumb);
            // A thumbnail path is used only if the file still exists; otherwise the image is
            // downloaded, or shown through `GetThumbImagem`'s fallbacks when offline.
            if (possuiThumb && new FileInfo(caminhoThumb).Exists)
            {
                ExibaThumb(imagem, frame);
            }
            else
            {
                await FacaDownload(imagem, frame);
            }

            // Android scrolls by an x offset equal to the control's width; other platforms scroll
            // the layout to its end position.
            if (Device.RuntimePlatform == Device.Android)
            {
                Device.BeginInvokeOnMainThread(() => ScrollToAsync(Width, 0, true));
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => ScrollToAsync(LayoutCarousel, ScrollToPosition.End, true));
            }
        }

        /// <summary>
        /// Returns early on an empty layout. The removal itself runs later on the main thread with
        /// the index captured now.
        /// </summary>
        private void RemovaThumb(int indexParaRemover)
        {
            if (!LayoutCarousel.Children.Any())
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                LayoutCarousel.Children.RemoveAt(indexParaRemover);

                #region Ajustando indexes
                var frames = LayoutCarousel.Children.Where(x => x is Frame).ToList();

                // Renumbers taps from the removed slot onward. Example: removing index 1 of four
                // frames leaves three, and the former frames 2 and 3 get parameters 1 and 2.
                for (var frameIndex = indexParaRemover; frameIndex < frames.Count(); frameIndex++)
                {
                    var tap = frames[frameIndex].GestureRecognizers.FirstOrDefault() as TapGestureRecognizer;
                    if (tap != null)
                    {
                        tap.CommandParameter = frameIndex;
                    }
                }
                #endregion
            });
        }

        /// <summary>
        /// Downloads run one after another; each image finds its frame through its current position
        /// in `ItemSource`.
        /// </summary>
        private async Task AtualizarThumbsAsync()
        {
            foreach (var imagem in ItemSource)
            {
                var frame = LayoutCarousel.Children[ItemSource.IndexOf(imagem)] as Frame;

                await FacaDownload(imagem, frame);
            }
        }

        /// <summary>
        /// Downloads only when connected and the URL is not blank, and does the download and resize
        /// on the thread pool. `ExibaThumb` runs either way, so the spinner is always replaced.
        /// </summary>
        private async Task FacaDownload(AppImagem imagem, Frame frame)
        {
            var conectado = UtilAmbiente.EstaConectado();
            var temFullPath = !string.IsNullOrWhiteSpace(imagem?.Url);

            if (conectado && temFullPath)
            {
                await Task.Run(async () => 
                {
                    var downloadFeito = await imagem.FacaDownload();

                    if (downloadFeito != null)
                    {                        
                        // Resizes the downloaded file with 250 as the size argument, then stores
                        // the result as the thumbnail path on the object returned by the download.
                        var caminhoRedimensionado = await ImagemForms.Instancia.Redimensione(downloadFeito?.CaminhoFull, 250);
                        downloadFeito.CaminhoThumb = caminhoRedimensionado;
                        downloadFeito.AtualizeThumb();
                    }
                });
            }

            ExibaThumb(imagem, frame);
        }

        /// <summary>
        /// Builds the view tree on the calling thread, which may be a pool thread, but posts only
        /// the frame content and gesture change to the main thread.
        /// </summary>
        private void ExibaThumb(AppImagem imagem, Frame frame)
        {
            if (frame == null)
            {
                return;
            }

            var imagemFrame = GetThumbImagem(imagem);

            var grid = new Grid();
            grid.Children.Add(imagemFrame);

            if (ExibirIconeSync)
            {
                var cor = Color.White;
                var icone = string.Empty;

                // An error mark takes precedence over an inconsistency mark; with neither flag
                // set, no badge is added.
                if (imagem.Erro)
                {
                    icone = FontAwesome.FATimesCircle;
                    cor = (Color)Application.Current.Resources["AlertaVermelho"];
                }
                else if (imagem.Inconsistente)
                {
                    icone = FontAwesome.FAExclamationCircle;
                    cor = (Color)Application.Current.Resources["AlertaAmarelo"];
                }

                if (!string.IsNullOrWhiteSpace(icone))
                {
                    var icon = new Label
                    {
                        FontFamily = ComponenteForms.FontAwesomeSolid,
                        Text = icone,
                        TextColor = cor,
                        FontSize = 12,
                        Margin = new Thickness(1, 0),
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.End
                    };

                    grid.Children.Add(icon);
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                frame.Content = grid;

                // The index is read when the posted action runs, not when `ExibaThumb` was called.
                var frameTap = new TapGestureRecognizer
                {
                    Command = Toque,
                    CommandParameter = ItemSource.IndexOf(imagem)
                };

                // Clearing first keeps exactly one tap recognizer per frame, which `RemovaThumb`
                // reads with `FirstOrDefault`.
                frame.GestureRecognizers.Clear();
                frame.GestureRecognizers.Add(frameTap);
            });
        }
        #endregion

        #region Controle de view
        /// <summary>
        /// Source precedence: images flagged `Erro` always get the camera glyph. Otherwise a
        /// non-empty thumbnail path wins, then the remote URL when connected, and the glyph is used
        /// as a last resort.
        /// </summary>
        private Image GetThumbImagem(AppImagem imagem)
        {
            ImageSource caminho = null;

            if(!imagem.Erro)
            {
                if (!string.IsNullOrEmpty(imagem.CaminhoThumb))
                {
                    caminho = ImageSource.FromFile(imagem.CaminhoThumb);
                }
                else if (UtilAmbiente.EstaConectado() && !string.IsNullOrWhiteSpace(imagem.Url))
                {
                    caminho = ImageSource.FromUri(new Uri(imagem.Url));
                }
            }

            if (caminho == null)
            {
                caminho = new FontImageSource()
                {
                    FontFamily = ComponenteForms.FontAwesome,
                    Glyph = FontAwesome.FACamera,
                    Size = 25,
                    Color = (Color)Application.Current.Resources["CorPadraoIconeFA"]
                };
            }

            var image = new Image { Parent = this, Source = caminho };

            // The glyph is centred at its natural size, while real photos are stretched with
            // `Aspect.Fill` to cover the whole frame.
            if (caminho is FontImageSource)
            {
                image.Aspect = Aspect.AspectFit;
                image.HorizontalOptions = LayoutOptions.Center;
                image.VerticalOptions = LayoutOptions.Center;
            }
            else
            {
                image.Aspect = Aspect.Fill;
                image.HorizontalOptions = LayoutOptions.FillAndExpand;
                image.VerticalOptions = LayoutOptions.FillAndExpand;
            }

            return image;
        }

        /// <summary>
        /// Spinner sized to 70% of the frame. A frame that has not yet been laid out has no real
        /// size yet.
        /// </summary>
        private View GetThumbIndicador(Frame frame)
        {
            var icon = new ActivityIndicator
            {
                Color = (Color)Application.Current.Resources["CorBaseVelnevia"],
                IsRunning = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                HeightRequest = (frame.Height * 0.7),
                WidthRequest = (frame.Width * 0.7),
            };

            return icon;
        }
        #endregion

        #region Ações para scroll
        /// <summary>
        /// The catch keeps layout exceptions from escaping the `SizeChanged` handler.
        /// </summary>
        private void AoMudarTamanho(object s, EventArgs e)
        {
            try
            {
                foreach (var thumb in LayoutCarousel.Children)
                {
                    thumb.HeightRequest = Height;
                    thumb.WidthRequest = Height;
                }
            }
            catch (Exception ex)
            {
                //Erro Ok no método abaixo.
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Same scroll as the Android branch of `AdicioneThumb`: moves to an x offset equal to the
        /// control's width.
        /// </summary>
        private void RolarParaLargura()
        {
            ScrollToAsync(Width, 0, true);
        }

        /// <summary>
        /// Same scroll as the non-Android branch of `AdicioneThumb`: brings the end of
        /// `LayoutCarousel` into view.
        /// </summary>
        private void RolarParaFim()
        {
            ScrollToAsync(LayoutCarousel, ScrollToPosition.End, true);
        }
        #endregion
    }
}
