/*
 * A map control that adds two bindable lists of ResumoGpsAppGestor, ResumoToCam and ResumoFull.
 * Both bind one way by default and have no change callback, so this class only stores them for
 * other code to read.
 */
using CydaTro.ObjetosJSON;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace QuaroTro.Telas.Componentes.Forms
{
    public class VelneviaMap : Map
    {
        #region [ B I N D A B L E S ]
        /// <summary>
        /// With no propertyChanged callback, nothing in this class reacts to a new list. Adding
        /// items to the list that is already set does not count as a property change.
        /// </summary>
        public static readonly BindableProperty ResumoToCamProperty = BindableProperty.Create(propertyName: nameof(ResumoToCam), returnType: typeof(List<ResumoGpsAppGestor>),
                                          declaringType: typeof(VelneviaMap), defaultValue: default(List<ResumoGpsAppGestor>),
                        defaultBindingMode: BindingMode.OneWay, propertyChanged: null);

        public List<ResumoGpsAppGestor> ResumoToCam
        {
            get { return (List<ResumoGpsAppGestor>)GetValue(ResumoToCamProperty); }
            set { SetValue(ResumoToCamProperty, value); }
        }

        public static readonly BindableProperty ResumoFullProperty = BindableProperty.Create(propertyName: nameof(ResumoFull), returnType: typeof(List<ResumoGpsAppGestor>),
                                          declaringType: typeof(VelneviaMap), defaultValue: default(List<ResumoGpsAppGestor>),
                        defaultBindingMode: BindingMode.OneWay, propertyChanged: null);

        public List<ResumoGpsAppGestor> ResumoFull
        {
            get { return (List<ResumoGpsAppGestor>)GetValue(ResumoFullProperty); }
            set { SetValue(ResumoFullProperty, value); }
        }
        #endregion
        #region [ C O N S T R U T O R ]
        /// <summary>
        /// Only calls the base Map constructor, so the map starts with the base control's defaults.
        /// </summary>
        public VelneviaMap()
            : base()
        { }
        #endregion
    }
}
