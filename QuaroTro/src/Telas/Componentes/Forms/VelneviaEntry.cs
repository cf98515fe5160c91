using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
    /// <summary>
    /// Entry com borda (arredondada ou sublinhada), ícones de limpar e pesquisar e reajuste de tela
    /// com o teclado; o renderer de cada plataforma desenha a partir destas propriedades.
    /// </summary>
    public class VelneviaEntry : Entry
    {
        public static readonly BindableProperty BordaArredondadaProperty =
            BindableProperty.Create(nameof(BordaArredondada), typeof(bool), typeof(VelneviaEntry), false, BindingMode.OneWay);

        public static readonly BindableProperty CorDaBordaProperty =
            BindableProperty.Create(nameof(CorDaBorda), typeof(Color), typeof(VelneviaEntry), Application.Current.Resources["CorPadraoEntryPlaceHolder"], BindingMode.OneWay);

        public static readonly BindableProperty LarguraDaBordaProperty =
            BindableProperty.Create(nameof(LarguraDaBorda), typeof(int), typeof(VelneviaEntry), 1, BindingMode.OneWay);

        public static readonly BindableProperty HabilitaIconeLimparProperty =
            BindableProperty.Create(nameof(HabilitaIconeLimpar), typeof(bool), typeof(VelneviaEntry), false, BindingMode.OneWay);

        public static readonly BindableProperty HabilitaIconeSearchProperty =
            BindableProperty.Create(nameof(HabilitaIconeSearch), typeof(bool), typeof(VelneviaEntry), false, BindingMode.OneWay);

        public static readonly BindableProperty ReajusteTelaProperty =
            BindableProperty.Create(nameof(ReajusteTela), typeof(bool), typeof(VelneviaEntry), false, BindingMode.OneWay);

        public bool BordaArredondada
        {
            get { return (bool)GetValue(BordaArredondadaProperty); }
            set { SetValue(BordaArredondadaProperty, value); }
        }

        public Color CorDaBorda
        {
            get { return (Color)GetValue(CorDaBordaProperty); }
            set { SetValue(CorDaBordaProperty, value); }
        }

        public int LarguraDaBorda
        {
            get { return (int)GetValue(LarguraDaBordaProperty); }
            set { SetValue(LarguraDaBordaProperty, value); }
        }

        public bool HabilitaIconeLimpar
        {
            get { return (bool)GetValue(HabilitaIconeLimparProperty); }
            set { SetValue(HabilitaIconeLimparProperty, value); }
        }

        public bool HabilitaIconeSearch
        {
            get { return (bool)GetValue(HabilitaIconeSearchProperty); }
            set { SetValue(HabilitaIconeSearchProperty, value); }
        }

        public bool ReajusteTela
        {
            get { return (bool)GetValue(ReajusteTelaProperty); }
            set { SetValue(ReajusteTelaProperty, value); }
        }

        /// <summary>
        /// Marcado pelo renderer quando o toque foi no ícone de limpar
        /// </summary>
        public bool ClicouLimparCampo { get; set; }

        /// <summary>
        /// Chamado pelo renderer quando o campo ganha ou perde o foco (foco, altura do teclado)
        /// </summary>
        public Action<bool, int> OnReajusteTela { get; set; }
    }
}
