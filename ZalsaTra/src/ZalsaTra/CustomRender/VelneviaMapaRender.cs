/*
 * Android map renderer for VelneviaMap that draws pins with icons and frames the camera around a
 * set of points. It watches element property changes. A ResumoFull change stores the summary list
 * used to choose each pin's icon. A ResumoToCam change rebuilds the bounds from those points and
 * animates the camera. The map from the first OnMapReady is kept for camera moves, which are
 * posted to the main thread. Most errors are logged or ignored, so a failed icon lookup leaves the
 * default marker.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using QuaroTro.Telas.Componentes.Forms;
using CydaTro.ObjetosJSON;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;


namespace ZalsaTra.CustomRender
{
    public class VelneviaMapaRender : MapRenderer
    {
        /// <summary>
        /// Starts empty, so GetIcon finds no match until the element reports ResumoFull. Pins
        /// created before that keep the coloured default marker.
        /// </summary>
        List<ResumoGpsAppGestor> ResumoFull { get; set; } = new List<ResumoGpsAppGestor>();

        public VelneviaMapaRender(Context context) : base(context)
        {
        }

        public VelneviaMapaRender() : base(null)
        {
        }


        /// <summary>
        /// Reset to null on every ResumoToCam change and then extended one point at a time by
        /// Centralize.
        /// </summary>
        LatLngBounds.Builder Builder { get; set; }

        GoogleMap Mapa { get; set; }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            TrateAlteracaoDeElementos(sender, e);
        }

        private void TrateAlteracaoDeElementos(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName.Equals(nameof(VelneviaMap.ResumoToCam)))
                {
                    CentralizeMarkers(sender as VelneviaMap);
                }

                // Matched by a literal name, not nameof. Pins are not recreated here, so only
                // markers created afterwards use the new list.
                if (e.PropertyName.Equals("ResumoFull"))
                {
                    VelneviaMap mapa = sender as VelneviaMap;
                    ResumoFull = mapa.ResumoFull;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }

        }

        protected override void OnMapReady(GoogleMap map)
        {
            try
            {
                // Only the first map is kept. Later OnMapReady calls still configure the incoming
                // map, but camera moves target the stored one.
                if (Mapa == null)
                    Mapa = map;

                base.OnMapReady(map);
                map.UiSettings.ZoomControlsEnabled = false;
                map.UiSettings.MyLocationButtonEnabled = false;
                map.UiSettings.RotateGesturesEnabled = false;
                map.UiSettings.MyLocationButtonEnabled = false;
            }
            catch (Exception ex)
            {
            }
        }

        protected override MarkerOptions CreateMarker(Pin pin)
        {
            return GetMarker(pin);
        }


        private MarkerOptions GetMarker(Pin pin)
        {
            var marker = new MarkerOptions();
            marker.SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude));
            marker.SetTitle(pin.Label);
            marker.SetSnippet(pin.Address);
            // The default coloured marker is set first and is replaced only when GetIcon finds a
            // drawable for this pin.
            marker.SetIcon(getMarker("#6D26C2"));

            BitmapDescriptor icon = GetIcon(pin);
            if (icon != null)
            {
                marker.SetIcon(icon);
            }
            return marker;
        }

        private BitmapDescriptor GetIcon(Pin Pin)
        {
            try
            {
                // Pins are matched to summaries only by exact latitude equality. The first summary
                // with that latitude wins, so two points with the same latitude get the same icon.
                ResumoGpsAppGestor item = ResumoFull.FirstOrDefault(x => x.Latitude == Pin.Position.Latitude);
                if (item != null)
                {
                    // GetIdentifier returns 0 when no drawable has that name, so the check below
                    // falls back to the default marker.
                    int resID = this.Resources.GetIdentifier(item.NomeIconeToAndroid, "drawable", UtilApp.Contexto.PackageName);
                    if (resID > 0)
                    {
                        return BitmapDescriptorFactory.FromResource(resID);
                    }

                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }

        }

        public BitmapDescriptor getMarker(string color)
        {
            // DefaultMarker accepts only a hue, so the colour is converted to HSV and hsv[0] is
            // used. That is the hue in degrees from 0 to 360; saturation and value are dropped.
            var hsv = new float[3];
            Android.Graphics.Color.ColorToHSV(Android.Graphics.Color.ParseColor(color), hsv);
            return BitmapDescriptorFactory.DefaultMarker(hsv[0]);
        }

        private void CentralizeMarkers(VelneviaMap mapa)
        {
            try
            {
                Builder = null;
                // The bounds grow and the camera animates once per point. Three points give three
                // animations, each framing the points seen so far, and the last one frames all of
                // them. An empty list leaves the camera unmoved.
                foreach (ResumoGpsAppGestor resumo in mapa.ResumoToCam)
                {
                    Centralize(resumo.Latitude, resumo.Longitude);
                }
            }
            catch (Exception ex)
            {

                UtilExcessao.TrateExcessao(ex, false);
            }
        }


        private void Centralize(double Latitude, double Longitude)
        {

            try
            {
                if (Builder == null)
                    Builder = new LatLngBounds.Builder();
                var LatLng = new LatLng(Latitude, Longitude);
                Builder.Include(LatLng);
                LatLngBounds b = Builder.Build();
                // 250 is the padding, in pixels, kept between the bounds and the map edges.
                CameraUpdate cu = CameraUpdateFactory.NewLatLngBounds(b, 250);
                AnimateCameraSafe(cu);
            }
            catch (Exception ex)
            {

                UtilExcessao.TrateExcessao(ex, false);
            }
        }
        private void AnimateCameraSafe(CameraUpdate cu)
        {
            // Camera calls must run on the UI thread. Mapa is checked when the posted action runs,
            // so a move requested before any map is ready is dropped.
            Device.BeginInvokeOnMainThread(
                () =>
                {
                    try
                    {
                        if (Mapa != null)
                        {
                            Mapa.AnimateCamera(cu);
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilExcessao.TrateExcessao(ex, false);
                    }

                });
        }
    }
}
