/*
 * Adds SwipeLeft and SwipeRight events to a CollectionView; OnSwipeLeft and OnSwipeRight raise
 * them with null event arguments.
 */
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
    public class VelneviaListSwipe : CollectionView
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
