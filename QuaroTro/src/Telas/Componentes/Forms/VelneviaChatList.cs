/*
 * Shows a chat as a vertical scroll of message bubbles over a background image, driven by a
 * bindable collection of FrameChat items. When that collection raises change events, each added
 * item becomes a centered date Label or a Frame bubble inserted at the item's own index, and a
 * removed divider drops its matching Label. Layout events then clamp every bubble's width and,
 * unless the user just pulled to the top, scroll to the bottom. The flags useScroll and
 * animeScroll are shared by these handlers, and AtualizeStatus finds a bubble by its ClassId to
 * swap its status icon.
 */
using QuaroTro.EnumForms;
using QuaroTro.Recursos;
using QuaroTro.Telas.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
    public class VelneviaChatList : AbsoluteLayout
    {
        /// <summary>
        /// Raised from Cuidado with this control as sender whenever the scroll position reaches the
        /// top.
        /// </summary>
        public delegate int Refresh(VelneviaChatList sender);
        public event Refresh SwipeRefresh;

        /// <summary>
        /// ClassId tags put on the labels inside a bubble; only StsId is searched for, by
        /// AtualizeStatus, to find the status icon it replaces.
        /// </summary>
        private const string MsgId = "LabelMsgId";
        private const string CtoId = "LabelCtoId";
        private const string HrsId = "LabelHrsId";
        private const string StsId = "LabelStsId";

        /// <summary>
        /// Its change callback subscribes to the new collection's CollectionChanged, so only items
        /// added after the assignment produce views; items already present are not drawn.
        /// </summary>
        public static readonly BindableProperty ListaMensagensProperty =
            BindableProperty.Create(
              nameof(ListaMensagens),
              typeof(IEnumerable<FrameChat>),
              typeof(VelneviaChatList),
              propertyChanged: OnItemsSourceChanged);

        /// <summary>
        /// Set false by Cuidado when the top is reached, so Atualiza skips exactly one auto-scroll
        /// and then sets it back to true.
        /// </summary>
        bool useScroll;
        /// <summary>
        /// False until the first OnScrollMensagens finishes, so the initial jump to the bottom is
        /// instant and later ones animate.
        /// </summary>
        bool animeScroll;

        Thickness Zero = new Thickness(0);

        /// <summary>
        /// The stack sizes to its content, so this is the full height of all messages and serves as
        /// the scroll target.
        /// </summary>
        public double AlturaDaPilhaDeMensagens { get => Stack.Height; }
        public IEnumerable<FrameChat> ListaMensagens
        {
            get => (IEnumerable<FrameChat>)GetValue(ListaMensagensProperty);
            set => SetValue(ListaMensagensProperty, value);
        }

        private ScrollView Scroll { get; set; }
        private StackLayout Stack { get; set; }

        public VelneviaChatList()
        {
            useScroll = true;
            animeScroll = false;

            BackgroundColor = Color.White;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            // Proportional bounds (0,0,1,1) with all flags stretch the image over the whole
            // layout; it is added before the scroll view so it stays underneath.
            var image = new Image
            {
                Source = "bkg_chat.png",
                Aspect = Aspect.AspectFill
            };
            AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
            Children.Add(image);

            Scroll = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                Margin = Zero,
                Padding = Zero,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // VerticalOptions Start lets the stack grow with its content instead of filling the
            // viewport, which keeps its Height equal to the message total.
            Stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = Zero,
                Padding = new Thickness(10, 0, 10, 0),
                Spacing = 0,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            Scroll.Content = Stack;
            AbsoluteLayout.SetLayoutBounds(Scroll, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(Scroll, AbsoluteLayoutFlags.All);
            Children.Add(Scroll);

            // Stack layout changes resize bubbles, scroll layout changes trigger the auto-scroll,
            // and scroll movement watches for the top.
            Stack.LayoutChanged += Novo;
            Scroll.LayoutChanged += Atualiza;
            Scroll.Scrolled += Cuidado;
        }

        /// <summary>
        /// Runs on every stack layout pass and resizes each Frame child; divider Labels are skipped
        /// by the type filter. Exceptions go to UtilExcessao.TrateExcessao instead of leaving the
        /// handler.
        /// </summary>
        private void Novo(object s, EventArgs e)
        {
            try
            {
                foreach (var view in Stack.Children.Where(v => v is Frame).Cast<Frame>())
                {
                    AjusteTamanhoDoFrame(view);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pendente>")]
        public async Task OnScrollMensagens(double height)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                await Scroll.ScrollToAsync(0, height, animeScroll);
            }
            else
            {
                var ultimoElemento = Stack.Children.LastOrDefault() as Frame;
                if (ultimoElemento != null && ultimoElemento != null)
                {
                    await Scroll.ScrollToAsync(ultimoElemento, ScrollToPosition.End, animeScroll);
                }
            }

            animeScroll = true;
        }

        /// <summary>
        /// The bubble's ClassId is the positive absolute code or else the internal code, so
        /// comparing against both finds the bubble whichever code the caller knows.
        /// </summary>
        public void AtualizeStatus(long codigoAbs, long codigoInterno, StatusMensagem status)
        {
            var frame = Stack.Children.FirstOrDefault(x => x.ClassId == codigoAbs.ToString() || x.ClassId == codigoInterno.ToString()) as Frame;

            if (frame == null)
                return;

            var grid = frame.Content as Grid;

            // A first label coloured CheckVerde means the bubble already shows Lida, so no later
            // status replaces it.
            if (grid.Children.FirstOrDefault(x => x is StackLayout) is StackLayout stackCheck && stackCheck.Children.FirstOrDefault() is Label label && label.TextColor == (Color)Application.Current.Resources["CheckVerde"])
                return;

            // The current icon is either a single Label tagged StsId or a StackLayout of two
            // checks; if the bubble was built with no status there is nothing to remove and the
            // method returns without adding one.
            var icone = grid.Children.FirstOrDefault(x => x.ClassId == StsId || x is StackLayout);

            if (icone == null)
                return;

            grid.Children.Remove(icone);
            AjusteStatusDaMensagem(status, grid);
        }

        /// <summary>
        /// Detaches the handler from the previous collection, then attaches it to the new one;
        /// removing before adding keeps a reassigned same collection from being subscribed twice.
        /// </summary>
        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VelneviaChatList componente)
            {
                if (oldValue is INotifyCollectionChanged colecaoAnterior)
                    colecaoAnterior.CollectionChanged -= componente.AoMudarColecao;

                if (componente.ListaMensagens is INotifyCollectionChanged observable && newValue is IEnumerable<FrameChat>)
                {
                    observable.CollectionChanged -= componente.AoMudarColecao;
                    observable.CollectionChanged += componente.AoMudarColecao;
                }
            }
        }

        /// <summary>
        /// A named instance method is needed so the same delegate can be removed later with -=.
        /// </summary>
        void AoMudarColecao(object s, NotifyCollectionChangedEventArgs e) => ItemsSourceCollectionChanged(s, e, this);

        /// <summary>
        /// Stack children are kept at the same positions as their items in the collection, so each
        /// new view is inserted at the item's IndexOf.
        /// </summary>
        static void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, VelneviaChatList componente)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Only divider removals are mirrored: the Label whose text equals the removed
                // item's DataDivisoria is taken out.
                if (e.OldItems?.Count > 0 && e.OldItems[0] is FrameChat tagToRemove && tagToRemove.EhDivisoria)
                {
                    var removed = componente.Stack.Children.FirstOrDefault(v => v is Label l && l.Text == tagToRemove.DataDivisoria);
                    if (removed != null)
                    {
                        componente.Stack.Children.Remove(removed);
                    }
                }
            }

            // Only the first entry of NewItems is drawn, so an event that adds several items at
            // once produces one view.
            if (sender is Collection<FrameChat> usuarios)
            {
                if (e.NewItems?.Count > 0 && e.NewItems[0] is FrameChat tag)
                {
                    if (tag.EhDivisoria)
                    {
                        var textoDivisoria = new Label()
                        {
                            Text = tag.DataDivisoria,
                            TextColor = (Color)Application.Current.Resources["CorPadraoEntryTxt"],
                            FontFamily = ComponenteForms.MediumFont,
                            FontSize = 12,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            VerticalTextAlignment = TextAlignment.Center
                        };

                        // For example, a divider added as the fourth item has index 3 and goes to
                        // stack position 3.
                        var indexDivisoria = usuarios.IndexOf(tag);

                        componente.Stack.Children.Insert(indexDivisoria, textoDivisoria);
                        return;
                    }

                    // Blank messages produce no view at all.
                    if (string.IsNullOrWhiteSpace(tag.Mensagem))
                    {
                        return;
                    }

                    var mensagem = new Label()
                    {
                        ClassId = MsgId,
                        Text = tag.Mensagem,
                        TextColor = (Color)Application.Current.Resources["CorPadraoEntryTxt"],
                        FontFamily = ComponenteForms.MediumFont,
                        LineBreakMode = LineBreakMode.WordWrap,
                        FontSize = 14,
                        HorizontalOptions = LayoutOptions.Start,
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                        Margin = new Thickness(0, 0, 10, 0)
                    };

                    var hora = new Label()
                    {
                        ClassId = HrsId,
                        Text = tag.Hora,
                        TextColor = (Color)Application.Current.Resources["CorPadraoEntryTxt"],
                        FontFamily = ComponenteForms.MediumFont,
                        FontSize = 12,
                        HorizontalOptions = LayoutOptions.Start,
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        VerticalTextAlignment = TextAlignment.Start
                    };

                    // Two auto-height rows and two columns: column 0 stretches for the contact
                    // name and text, column 1 takes only the width of the time and status icon.
                    var grd = new Grid()
                    {
                        Margin = new Thickness(0),
                        Padding = new Thickness(0),
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = tag.EhMensagemUsuario ? LayoutOptions.End : LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        RowDefinitions = new RowDefinitionCollection(),
                        ColumnDefinitions = new ColumnDefinitionCollection()
                    };

                    grd.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grd.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grd.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grd.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                    if (!string.IsNullOrWhiteSpace(tag.NomeContato))
                    {
                        var contato = new Label()
                        {
                            ClassId = CtoId,
                            Text = tag.NomeContato,
                            Style = (Style)Application.Current.Resources["TituloCelula"],
                            FontSize = 16,
                            HorizontalOptions = LayoutOptions.Start,
                            HorizontalTextAlignment = TextAlignment.Start,
                            VerticalOptions = LayoutOptions.Center,
                            VerticalTextAlignment = TextAlignment.Center,
                            Margin = new Thickness(0, 0, 10, 0)
                        };

                        grd.Children.Add(contato, 0, 0);
                    }

                    // With a contact name the text sits below it in row 1; without one it starts
                    // at row 0 and spans three rows.
                    if (!string.IsNullOrWhiteSpace(tag.NomeContato))
                    {
                        grd.Children.Add(mensagem, 0, 1);
                    }
                    else
                    {
                        grd.Children.Add(mensagem, 0, 0);
                        Grid.SetRowSpan(mensagem, 3);
                    }

                    // Both branches put the time at column 1, row 0; only other people's messages
                    // span it down, while the user's leave row 1 free for the status icon placed
                    // at (1,1).
                    if (tag.EhMensagemUsuario)
                    {
                        grd.Children.Add(hora, 1, 0);
                    }
                    else
                    {
                        grd.Children.Add(hora, 1, 0);
                        Grid.SetRowSpan(hora, 3);
                    }

                    if (tag.Status != null)
                    {
                        AjusteStatusDaMensagem(tag.Status.Value, grd);
                    }

                    // The user's bubbles align right with a light green background, others align
                    // left in white.
                    var frmChat = new Frame
                    {
                        CornerRadius = 10,
                        Padding = new Thickness(10, 5),
                        Margin = new Thickness(0, 5),
                        MinimumHeightRequest = 25,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = tag.EhMensagemUsuario ? LayoutOptions.End : LayoutOptions.Start,
                        BackgroundColor = tag.EhMensagemUsuario ? Color.FromHex("#E8F7E8") : Color.White,
                        BorderColor = Color.FromHex("#EEEEEE"),
                        HasShadow = false,
                        Content = grd
                    };

                    // This ClassId is the key AtualizeStatus matches against either code.
                    if (tag.CodigoAbsMensagem > 0)
                    {
                        frmChat.ClassId = tag.CodigoAbsMensagem.ToString();
                    }
                    else
                    {
                        frmChat.ClassId = tag.CodigoInternoMensagem.ToString();
                    }

                    var index = usuarios.IndexOf(tag);

                    componente.Stack.Children.Insert(index, frmChat);
                }
            }
        }

        /// <summary>
        /// Clamps a bubble to between 15% and 75% of the control width using its grid's measured
        /// width. With a 400-wide control: grid 350 exceeds 300 and gets 300; grid 30 is under 40
        /// and gets 60; grid 200 keeps 200; an unmeasured grid counts as -1 and gets 60.
        /// </summary>
        void AjusteTamanhoDoFrame(Frame frame)
        {
            if (frame == null)
                return;

            double tamanhoDoTextoDaMensagem;

            if (frame.Content is Grid grd && grd.Width > 0)
            {
                tamanhoDoTextoDaMensagem = grd.Width;
            }
            else
            {
                tamanhoDoTextoDaMensagem = -1;
            }

            if (tamanhoDoTextoDaMensagem > this.Width * 0.75)
            {
                frame.WidthRequest = this.Width * 0.75;
                return;
            }

            if (tamanhoDoTextoDaMensagem < this.Width * 0.1)
            {
                frame.WidthRequest = this.Width * 0.15;
                return;
            }

            frame.WidthRequest = tamanhoDoTextoDaMensagem;
        }

        /// <summary>
        /// Adds the icon for a status at column 1, row 1: one check for Enviada, a warning icon for
        /// Erro, two overlapping checks for Recebida, and two CheckVerde checks for Lida; other
        /// values add nothing.
        /// </summary>
        static void AjusteStatusDaMensagem(StatusMensagem status, Grid grid)
        {
            switch (status)
            {
                case StatusMensagem.Enviada:
                    var iconeCheckEnviada = GetIconeCheck();
                    grid.Children.Add(iconeCheckEnviada, 1, 1);
                    break;
                case StatusMensagem.Erro:
                    var erro = GetIconeErro();
                    grid.Children.Add(erro, 1, 1);
                    break;
                case StatusMensagem.Recebida:
                    var ind = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Margin = new Thickness(0),
                        Padding = new Thickness(0),
                        Spacing = 0
                    };

                    ind.Children.Add(GetIconeCheck());
                    var iconeCheck = GetIconeCheck();
                    // The -7 left margin pulls the second check over the first to draw a double
                    // tick.
                    iconeCheck.Margin = new Thickness(-7, 5, 0, 0);
                    ind.Children.Add(iconeCheck);

                    grid.Children.Add(ind, 1, 1);
                    break;
                case StatusMensagem.Lida:

                    var stck = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Margin = new Thickness(0),
                        Padding = new Thickness(0),
                        Spacing = 0
                    };

                    var checkIcon1 = GetIconeCheck();
                    // The CheckVerde colour is what AtualizeStatus reads to recognise a message as
                    // already read.
                    checkIcon1.TextColor = (Color)Application.Current.Resources["CheckVerde"];
                    stck.Children.Add(checkIcon1);

                    var checkIcon2 = GetIconeCheck();
                    checkIcon2.Margin = new Thickness(-7, 5, 0, 0);
                    checkIcon2.TextColor = (Color)Application.Current.Resources["CheckVerde"];
                    stck.Children.Add(checkIcon2);

                    grid.Children.Add(stck, 1, 1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a new Label each call, because a view can have only one parent and each status
        /// needs its own instance.
        /// </summary>
        static Label GetIconeCheck()
        {
            return new Label()
            {
                ClassId = StsId,
                Text = FontAwesome.FACheck,
                Style = (Style)Application.Current.Resources["LabelFA"],
                FontSize = 14,
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
            };
        }

        static Label GetIconeErro()
        {
            return new Label()
            {
                ClassId = StsId,
                Text = FontAwesome.FAExclamationTriangle,
                Style = (Style)Application.Current.Resources["LabelFA"],
                FontSize = 14,
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
            };
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pendente>")]
        void Atualiza(object s, EventArgs e)
        {
            try
            {
                if (useScroll)
                {
                    OnScrollMensagens(Stack.Height);
                }
                else
                {
                    useScroll = true;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Reaching the top disables the next auto-scroll, so views inserted by the refresh don't
        /// snap the list back to the bottom, then raises SwipeRefresh through
        /// UtilProgressao.InvokeShowAsync.
        /// </summary>
        void Cuidado(object s, ScrolledEventArgs e)
        {
            if (e.ScrollY == 0)
            {
                useScroll = false;

                UtilProgressao.InvokeShowAsync(async () =>
                {
                    // Only makes the lambda an async delegate; it completes at once.
                    await Task.CompletedTask;
                    SwipeRefresh?.Invoke(this);
                });
            }
        }
    }
}
