using Android.App;

namespace QuaroTro.Droid.UtilAndroid
{
    public static class UtilUxAndroid
    {
        /// <summary>
        /// Density-independent pixels to screen pixels (a dp is 1/160 inch).
        /// </summary>
        public static float DpToPixels(float dp)
        {
            return dp * Application.Context.Resources.DisplayMetrics.Density;
        }
    }
}
