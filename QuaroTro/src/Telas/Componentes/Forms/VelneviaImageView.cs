/*
 * Builds a vertical block from the constructor: an image frame, then an optional caption, then a
 * row of Editar and Excluir buttons. Inside the frame sit the image, a loading spinner and a
 * placeholder icon. The image and the icon start hidden and the spinner starts running. Setting
 * Imagem or Legenda runs one shared change handler, which sets the image source or shows or hides
 * the caption, then binds the spinner to the image's IsLoading and adds triggers that reveal the
 * image or the placeholder. A second shared handler hands each Command property to its button.
 */
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Componentes.Forms
{
    public class VelneviaImageView : StackLayout
    {
        #region [ V A R I A V E I S ]
        // COMPONENTES
        private StackLayout ContainerFrame;
        private StackLayout ContainerProgressao;
        private ActivityIndicator Progressao;
        private Frame FrameImagem;
        private Image CachedImage;
        private Label LabelLegenda;
        /// <summary>
        /// This is a Label, not an Image: it draws the FontAwesome picture glyph as a placeholder
        /// when no image is shown.
        /// </summary>
        private Label ImageIcon;
        private VelneviaBotaoIcone BotaoEditar;
        private VelneviaBotaoIcone BotaoExcluir;
        // TELE VALORES
        private Thickness ValorZero => new Thickness(0d);
        /// <summary>
        /// The margins are left 0, top 0, right 20 and bottom 8. The button row has Spacing 0, so
        /// the right margin of 20 is the only gap between the two buttons.
        /// </summary>
        private Thickness MargemBotaoIcone => new Thickness(0, 0, 20, 8);
        #endregion
        #region [ C O N S T R U T O R ]
        public VelneviaImageView()
        {
            Orientation = StackOrientation.Vertical;
            Margin = ValorZero;
            Padding = ValorZero;
            // Each helper adds straight to this StackLayout's Children, so this call order is the
            // on-screen order from top to bottom.
            AdicioneFrameImagem();
            AdicioneLegenda();
            AdicioneBotoesDeControle();
        }
        #endregion
        #region [ P R O P R I E D A D E S ]
        /// <summary>
        /// Imagem and Legenda share OnImagemChanged, which tells them apart by the runtime type of
        /// the old or new value.
        /// </summary>
        public static readonly BindableProperty ImagemProperty = BindableProperty.Create(propertyName: nameof(Imagem), returnType: typeof(ImageSource),
                                         declaringType: typeof(VelneviaImageView), defaultValue: default(ImageSource),
                                         defaultBindingMode: BindingMode.OneWay, propertyChanged: OnImagemChanged);
        public ImageSource Imagem
        {
            get { return (ImageSource)GetValue(ImagemProperty); }
            set { SetValue(ImagemProperty, value); }
        }

        /// <summary>
        /// Registered with OnImagemChanged, the same handler as Imagem. A string value sends it to
        /// the caption branch there.
        /// </summary>
        public static readonly BindableProperty LegendaProperty = BindableProperty.Create(propertyName: nameof(Legenda), returnType: typeof(string),
                                         declaringType: typeof(VelneviaImageView), defaultValue: default(string),
                                         defaultBindingMode: BindingMode.OneWay, propertyChanged: OnImagemChanged);
        public string Legenda
        {
            get { return (string)GetValue(LegendaProperty); }
            set { SetValue(LegendaProperty, value); }
        }

        /// <summary>
        /// The Command each button runs when tapped; OnCommandChanged hands it to its button.
        /// </summary>
        public static readonly BindableProperty ComandoEditarProperty = BindableProperty.Create(propertyName: nameof(ComandoEditar), returnType: typeof(Command),
                                                 declaringType: typeof(VelneviaImageView), defaultValue: default(Command),
                                                 defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnCommandChanged);
        public Command ComandoEditar
        {
            get { return (Command)GetValue(ComandoEditarProperty); }
            set { SetValue(ComandoEditarProperty, value); }
        }

        public static readonly BindableProperty ComandoExcluirProperty = BindableProperty.Create(propertyName: nameof(ComandoExcluir), returnType: typeof(Command),
                                                 declaringType: typeof(VelneviaImageView), defaultValue: default(Command),
                                                 defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnCommandChanged);
        public Command ComandoExcluir
        {
            get { return (Command)GetValue(ComandoExcluirProperty); }
            set { SetValue(ComandoExcluirProperty, value); }
        }
        #endregion
        #region [ A D I C I O N A R   C A M P O S ]
        /// <summary>
        /// This must run before the other frame helpers. They read FrameImagem.HeightRequest and
        /// add to ContainerFrame, and both objects are created here before those calls.
        /// </summary>
        private void AdicioneFrameImagem()
        {
            FrameImagem = new Frame
            {
                HeightRequest = 100,
                CornerRadius = 4,
                Padding = ValorZero,
                Margin = ValorZero,
                BackgroundColor = (Color)Application.Current.Resources["BordaFrame"],
            };

            ContainerFrame = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = ValorZero,
                Padding = ValorZero,
                Spacing = 0,
                BackgroundColor = Color.Transparent,
            };

            // The add order fixes the vertical order inside the frame: image, then spinner, then
            // placeholder icon.
            AdicioneCachedImagem();
            AdicioneIndicator();
            AdicioneImageIcon();

            FrameImagem.Content = ContainerFrame;

            Children.Add(FrameImagem);
        }

        private void AdicioneCachedImagem()
        {
            // Hidden until the trigger added in VerifiqueSucesso sets IsVisible. Its height copies
            // the frame's 100.
            CachedImage = new Image
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = FrameImagem.HeightRequest,
                IsVisible = false,
            };

            ContainerFrame.Children.Add(CachedImage);
        }

        private void AdicioneIndicator()
        {
            // Visible because FrameImagem is visible by default. The spinner's IsRunning copies
            // this value, so the spinner runs from construction until VerifiqueSucesso binds it to
            // the image.
            ContainerProgressao = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = FrameImagem.IsVisible,
            };

            Progressao = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = ContainerProgressao.IsVisible,
                Color = (Color)Application.Current.Resources["CorBaseVelnevia"],
                HeightRequest = 40,
                WidthRequest = 40,
            };

            ContainerProgressao.Children.Add(Progressao);
            ContainerFrame.Children.Add(ContainerProgressao);
        }

        private void AdicioneImageIcon()
        {
            ImageIcon = new Label
            {
                Text = FontAwesome.FAPictureO,
                Style = (Style)Application.Current.Resources["LabelFA"],
                TextColor = (Color)Application.Current.Resources["IconeInativo"],
                HeightRequest = FrameImagem.HeightRequest,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false,
            };

            ContainerFrame.Children.Add(ImageIcon);
        }

        private void AdicioneLegenda()
        {
            // Hidden until Legenda receives text that is not blank.
            LabelLegenda = new Label
            {
                Style = (Style)Application.Current.Resources["SubTitulo"],
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 5, 0, 0),
                IsVisible = false,
            };

            Children.Add(LabelLegenda);
        }

        private void AdicioneBotoesDeControle()
        {
            // The row is always visible, so both buttons show even before any command is assigned.
            var iconesLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 5),
                Padding = ValorZero,
                Spacing = 0,
                IsVisible = true
            };

            BotaoEditar = new VelneviaBotaoIcone
            {
                Icone = FontAwesome.FAPictureO,
                Texto = "Editar",
                Margin = MargemBotaoIcone,
                IsVisible = true,
            };

            BotaoExcluir = new VelneviaBotaoIcone
            {
                Icone = FontAwesome.FAMinusCircle,
                Texto = "Excluir",
                Margin = MargemBotaoIcone,
                IsVisible = true,
            };

            iconesLayout.Children.Add(BotaoEditar);
            iconesLayout.Children.Add(BotaoExcluir);

            Children.Add(iconesLayout);
        }
        #endregion
        #region [ P R O P R I E D A D E S ]
        private static void OnImagemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var imageView = bindable as VelneviaImageView;

            if (imageView == null)
                return;

            // The old value is checked as well so that clearing a property still reaches its
            // branch. For example, Imagem going from an ImageSource to null sets the source to
            // null, and Legenda going from text to null hides the caption.
            if (newValue is ImageSource || oldValue is ImageSource)
            { imageView.CachedImage.Source = newValue as ImageSource; }

            else if (newValue is string || oldValue is string)
            {
                var legenda = newValue as string;
                // A null or whitespace-only caption hides the label and leaves its previous Text
                // in place.
                if (!string.IsNullOrWhiteSpace(legenda))
                {
                    imageView.LabelLegenda.Text = legenda;
                    imageView.LabelLegenda.IsVisible = true;
                }

                else
                { imageView.LabelLegenda.IsVisible = false; }
            }

            // This runs after every Imagem or Legenda change, not only after image changes.
            VerifiqueSucesso(imageView);
        }

        private static void VerifiqueSucesso(VelneviaImageView imageView)
        {
            // The spinner runs while the image reports IsLoading and stops once the image is no
            // longer loading.
            imageView.Progressao.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading", source: imageView.CachedImage));

            // A trigger on the image, with IsRunningProperty as its condition property and false
            // as its value. Its setter below makes the image visible.
            var animacao = new Trigger(typeof(Image))
            {
                Property = ActivityIndicator.IsRunningProperty,
                Value = false
            };

            animacao.Setters.Add(new Setter()
            {
                Property = VisualElement.IsVisibleProperty,
                Value = true
            });

            imageView.CachedImage.Triggers.Add(animacao);

            // The placeholder appears only when both conditions hold: the spinner has stopped and
            // the image is still hidden.
            var multiTriggers = new MultiTrigger(typeof(Label));

            // The binding sources here are the spinner and image controls themselves.
            multiTriggers.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("IsRunning", source: imageView.Progressao),
                Value = false
            });

            multiTriggers.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("IsVisible", source: imageView.CachedImage),
                Value = false,
            });

            multiTriggers.Setters.Add(new Setter()
            {
                Property = VisualElement.IsVisibleProperty,
                Value = true
            });

            // Bindings and triggers are appended on every call to VerifiqueSucesso; none are
            // removed here.
            imageView.ImageIcon.Triggers.Add(multiTriggers);
        }

        /// <summary>
        /// Editar and Excluir share this handler; each button takes the Command of its own
        /// property.
        /// </summary>
        private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var imageView = bindable as VelneviaImageView;

            // Only a non-null Command is passed on. Setting either property to null leaves that
            // button's current ComandoToque as it was.
            if (imageView != null && newValue is Command comando)
            {
                // The new value is compared with the current property values, so a Command set on
                // both properties reaches both buttons.
                if (imageView.ComandoEditar == comando)
                { imageView.BotaoEditar.ComandoToque = comando; }

                if (imageView.ComandoExcluir == comando)
                { imageView.BotaoExcluir.ComandoToque = comando; }
            }
        }
        #endregion
    }
}
