/*
 * Static catalogue of UI resources for Xamarin.Forms pages: font family strings chosen per
 * platform, the running app's version, and DataTemplate factories that tie lists and collections
 * to their item view types. Every member is a computed static property, so the platform check,
 * version lookup and template construction run again on each read instead of being cached. Callers
 * read these properties while building views; the class holds no state and needs no setup.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuaroTro.Recursos
{
    public class ComponenteForms
    {
        #region FONTES

        /// <summary>
        /// Android values use the Xamarin.Forms "asset file#family name" form, so the file before
        /// '#' must exist in the Android assets and the name after it must match the font's
        /// internal family name.
        /// </summary>
        public static string AndroidBoldFont => "Poppins-Bold.ttf#Poppins Bold";
        public static string AndroidSemiBoldFont => "Poppins-SemiBold.ttf#Poppins SemiBold";
        public static string AndroidMediumFont => "Poppins-Medium.ttf#Poppins Medium";
        public static string AndroidNormalFont => "Poppins-Regular.ttf#Poppins Regular";
        public static string AndroidFontAwesome => "FontAwesome.ttf#Font Awesome 5 Free Solid";
        public static string AndroidFontAwesomeRegular => "FontAwesomeRegular.ttf#Font Awesome 5 Free Regular";

        /// <summary>
        /// iOS values give only the font name, with no file part.
        /// </summary>
        public static string IosBoldFont => "Poppins-Bold";
        public static string IosSemiBoldFont => "Poppins-SemiBold";
        public static string IosMediumFont => "Poppins-Medium";
        public static string IosNormalFont => "Poppins-Regular";
        public static string IosFontAwesome => "Font Awesome 5 Free";
        /// <summary>
        /// Same string as IosFontAwesome, so on iOS FontAwesomeRegular and FontAwesome resolve to
        /// the same family name.
        /// </summary>
        public static string IosFontAwesomeRegular => "Font Awesome 5 Free";

        /// <summary>
        /// Any platform other than "Android" gets the iOS name, including platforms that are not
        /// iOS; the comparison is an exact, case-sensitive string match against
        /// Device.RuntimePlatform.
        /// </summary>
        public static string BoldFont => Device.RuntimePlatform == "Android" ? AndroidBoldFont : IosBoldFont;
        public static string SemiBoldFont => Device.RuntimePlatform == "Android" ? AndroidSemiBoldFont : IosSemiBoldFont;
        public static string MediumFont => Device.RuntimePlatform == "Android" ? AndroidMediumFont : IosMediumFont;
        public static string NormalFont => Device.RuntimePlatform == "Android" ? AndroidNormalFont : IosNormalFont;

        public static string FontAwesome => Device.RuntimePlatform == "Android" ? AndroidFontAwesome : IosFontAwesome;
        public static string FontAwesomeRegular => Device.RuntimePlatform == "Android" ? AndroidFontAwesomeRegular : IosFontAwesomeRegular;
        /// <summary>
        /// Unlike the properties above, this value is not switched by platform and is returned
        /// unchanged everywhere.
        /// </summary>
        public static string FontAwesomeSolid => "FontAwesomeSolid";

        #endregion

        /// <summary>
        /// Read from Xamarin.Essentials on every access, not cached.
        /// </summary>
        public static string VersaoApp { get { return VersionTracking.CurrentVersion; } }

        #region DataTemplates

        /// <summary>
        /// Each template property builds a new DataTemplate on every read, and the list using it
        /// creates one instance of the given type per item.
        /// </summary>
        public static DataTemplate TemplateListViewGenerico => new DataTemplate(typeof(Telas.Componentes.ViewCells.CelulaGenericaViewCell));

        public static DataTemplate TemplateItemDeMenu => new DataTemplate(typeof(Telas.Componentes.ViewCells.ItemDeMenuViewCell));

        public static DataTemplate TemplateAviso => new DataTemplate(typeof(Telas.Componentes.ViewCells.AvisoViewCell));

        public static DataTemplate TemplateListViewImagem => new DataTemplate(typeof(Telas.Componentes.ViewCells.ImagemViewCell));

        public static DataTemplate TemplateListViewImagemHistorico => new DataTemplate(typeof(Telas.Componentes.ViewCells.ImagemHistoricoViewCell));
        
        public static DataTemplate TemplateListViewTarefa => new DataTemplate(typeof(Telas.Componentes.ViewCells.TarefaViewCell));

        public static DataTemplate TemplateListViewDespesa => new DataTemplate(typeof(Telas.Componentes.ViewCells.DespesaViewCell));

        public static DataTemplate TemplateListViewHistoricoTarefa => new DataTemplate(typeof(Telas.Componentes.ViewCells.CelulaTarefaHistoricoViewCell));

        public static DataTemplate TemplateListViewAnotacaoCliente => new DataTemplate(typeof(Telas.Componentes.ViewCells.CelulaAnotacaoClienteViewCell));

        public static DataTemplate TemplateListViewNotificacoes => new DataTemplate(typeof(Telas.Componentes.ViewCells.CelulaNotificacaoViewCell));

        public static DataTemplate TemplateTarefasEmExecucao => new DataTemplate(typeof(Telas.Componentes.ViewCells.TarefaExecucaoViewCell));

        public static DataTemplate TemplateContatoCliente => new DataTemplate(typeof(Telas.Componentes.ViewCells.ContatoClienteViewCell));

        public static DataTemplate TemplateListViewItemQuestionario => new DataTemplate(typeof(Telas.Componentes.ViewCells.CelulaItemQuestionarioViewCell));

        public static DataTemplate TemplateListaContatos => new DataTemplate(typeof(Telas.Componentes.ViewCells.ContatoViewCell));

        public static DataTemplate TemplateListViewOrcamento => new DataTemplate(typeof(Telas.Componentes.ViewCells.CelulaOrcamentoViewCell));

        public static DataTemplate TemplateListViewCheckBox => new DataTemplate(typeof(Telas.Componentes.ViewCells.CelulaCheckBoxViewCell));

        public static DataTemplate TemplateListVieInfoContato => new DataTemplate(typeof(Telas.Componentes.ViewCells.CelulaInfoContatoViewCell));

        public static DataTemplate TemplateListViewResumoOrcamento => new DataTemplate(typeof(Telas.Componentes.ViewCells.CelulaResumoOrcamentoViewCell));

        public static DataTemplate TemplateListaComFotoETag => new DataTemplate(typeof(Telas.Componentes.ViewCells.FotoComTagViewCell));

        /// <summary>
        /// CollectionView templates use types from the ContentViews namespace, since CollectionView
        /// needs a template that produces a View, whereas ListView needs a Cell.
        /// </summary>
        public static DataTemplate TemplateCollectionViewGenerico => new DataTemplate(typeof(Telas.Componentes.ContentViews.CelulaGenericaContentView));
        
        public static DataTemplate TemplateCollectionViewTarefa => new DataTemplate(typeof(Telas.Componentes.ContentViews.TarefaContentView));

        #endregion
    }
}
