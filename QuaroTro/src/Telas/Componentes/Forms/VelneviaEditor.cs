/*
 * An editor whose measured height is never less than a bindable minimum, and which carries a
 * bindable border colour whose default comes from the application resources. Measuring defers to
 * the base editor and can only raise the height it asks for.
 */
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
    public class VelneviaEditor : Editor
    {
        /// <summary>
        /// The default is looked up in Application.Current.Resources when this static field is
        /// initialised, so the application and that resource key are needed at that point.
        /// </summary>
        public static readonly BindableProperty CorDaBordaProperty =
            BindableProperty.Create(nameof(CorDaBorda), typeof(Color), typeof(VelneviaEntry), Application.Current.Resources["CorPadraoEntryPlaceHolder"], BindingMode.TwoWay, null, null);

        public Color CorDaBorda
        {

            get { return (Color)GetValue(CorDaBordaProperty); }
            set { SetValue(CorDaBordaProperty, value); }
        }

        public static readonly BindableProperty TamanhoMinimoProperty = BindableProperty.Create(
               nameof(TamanhoMinimo), typeof(double), typeof(VelneviaEntry), null, BindingMode.TwoWay);

        public double TamanhoMinimo
        {
            get { return (double)GetValue(TamanhoMinimoProperty); }
            set { SetValue(TamanhoMinimoProperty, value); }
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var request = base.OnMeasure(widthConstraint, heightConstraint);

            var height = request.Request.Height;
            // Example: if the base asks for 40 and TamanhoMinimo is 80, the request becomes 80; if
            // the base asks for 120, it stays 120.
            if (height < TamanhoMinimo) { height = TamanhoMinimo; }

            // Only the height can change; the width is passed through from the base measurement.
            return new SizeRequest(new Size(request.Request.Width, height));
        }
    }
}
