using Android.Content;
using Android.Runtime;
using Android.Views;
using QuaroTro.Telas.Componentes.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(VelneviaListSwipe), typeof(ZalsaTra.CustomRender.VelneviaListSwipeRenderer))]
namespace ZalsaTra.CustomRender
{
    /// <summary>
    /// Collection view renderer that runs every touch through a gesture detector so horizontal
    /// swipes reach the VelneviaListSwipe element.
    /// </summary>
    class VelneviaListSwipeRenderer : CollectionViewRenderer
    {
        private readonly CustomGestureListener _listener;
        private readonly GestureDetector _detector;

        public VelneviaListSwipeRenderer(Context context) : base(context)
        {
            _listener = new CustomGestureListener();
            _detector = new GestureDetector(context, _listener);
        }

        /// <summary>
        /// The detector sees each event before the list does, and the event is still passed on so
        /// scrolling keeps working; the event is always reported as consumed.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (_detector != null)
            {
                _detector.OnTouchEvent(e);
                base.DispatchTouchEvent(e);
                return true;
            }

            return base.DispatchTouchEvent(e);
        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            // The detector has already seen this event in DispatchTouchEvent.
            return base.OnTouchEvent(ev);
        }
        protected override void OnElementChanged(ElementChangedEventArgs<ItemsView> e)
        {
            base.OnElementChanged(e);


            // A null new element means the renderer is being detached, so the swipe handlers are
            // removed and the element is not called after teardown.
            if (e.NewElement == null)
            {
                _listener.OnSwipeLeft -= HandleOnSwipeLeft;
                _listener.OnSwipeRight -= HandleOnSwipeRight;
            }

            // A null old element means first attach, so the handlers are added only once per
            // renderer.
            if (e.OldElement == null)
            {
                _listener.OnSwipeLeft += HandleOnSwipeLeft;
                _listener.OnSwipeRight += HandleOnSwipeRight;
            }
        }

        /// <summary>
        /// The cast throws if the renderer is used for an ItemsView that is not an
        /// VelneviaListSwipe.
        /// </summary>
        void HandleOnSwipeLeft(object sender, EventArgs e) => ((VelneviaListSwipe)Element).OnSwipeLeft();

        void HandleOnSwipeRight(object sender, EventArgs e) => ((VelneviaListSwipe)Element).OnSwipeRight();
    }

}
