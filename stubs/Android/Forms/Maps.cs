// Stand-in for Xamarin.Forms.Maps (+ its Android part, Xamarin.Forms.Maps.Android): the map element
// keeps its pins and region; nothing is drawn here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms.Maps
{
    public readonly struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90), 90);
            Longitude = Math.Min(Math.Max(longitude, -180), 180);
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class MapSpan
    {
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }
    }

    public enum PinType
    {
        Generic,
        Place,
        SavedPin,
        SearchResult
    }

    public class PinClickedEventArgs : EventArgs
    {
    }

    public class Pin : Element
    {
        public PinType Type { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
        public Position Position { get; set; }

        public event EventHandler<PinClickedEventArgs> MarkerClicked;

        /// <summary>A finger on the marker.</summary>
        public bool SendMarkerClick()
        {
            MarkerClicked?.Invoke(this, new PinClickedEventArgs());
            return MarkerClicked != null;
        }
    }

    public class Map : View
    {
        readonly ObservableCollection<Pin> _pins = new ObservableCollection<Pin>();

        public IList<Pin> Pins => _pins;

        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }
}

namespace Xamarin.Forms.Maps.Android
{
    public class MapView : global::Android.Views.View
    {
        public MapView(Context context) : base(context) { }
    }

    public class MapRenderer : ViewRenderer<Map, MapView>
    {
        public MapRenderer(Context context) : base(context) { }

        protected virtual void OnMapReady(GoogleMap map) { }

        protected virtual MarkerOptions CreateMarker(Pin pin) => new MarkerOptions().SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude)).SetTitle(pin.Label).SetSnippet(pin.Address);
    }
}
