using System;
using Android.Views;

namespace ZalsaTra.CustomRender
{
    /// <summary>
    /// Reports horizontal flings as swipes: a fling whose finger moved left is a left swipe, when
    /// it went farther across than down.
    /// </summary>
    public class CustomGestureListener : Java.Lang.Object, GestureDetector.IOnGestureListener
    {
        const int DistanciaMinima = 100;
        const int VelocidadeMinima = 100;

        public event EventHandler OnSwipeLeft;
        public event EventHandler OnSwipeRight;

        public bool OnDown(MotionEvent e) => false;

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (e1 == null || e2 == null)
                return false;

            float distanciaX = e2.RawX - e1.RawX;
            if (Math.Abs(distanciaX) < DistanciaMinima || Math.Abs(velocityX) < VelocidadeMinima || Math.Abs(velocityX) < Math.Abs(velocityY))
                return false;

            if (distanciaX < 0)
                OnSwipeLeft?.Invoke(this, EventArgs.Empty);
            else
                OnSwipeRight?.Invoke(this, EventArgs.Empty);

            return true;
        }

        public void OnLongPress(MotionEvent e) { }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;

        public void OnShowPress(MotionEvent e) { }

        public bool OnSingleTapUp(MotionEvent e) => false;
    }
}
