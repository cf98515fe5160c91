using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
    /// <summary>
    /// ListView counterpart of VelneviaListSwipe, with the same swipe events and a null argument.
    /// </summary>
    public class VelneviaListviewSwipe : ListView
    {
        public event EventHandler SwipeLeft, SwipeRight;

        public void OnSwipeLeft()
        {
            SwipeLeft?.Invoke(this, null);
        }

        public void OnSwipeRight()
        {
            SwipeRight?.Invoke(this, null);
        }
    }
}
