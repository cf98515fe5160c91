// Stand-in for the Google Play services and Firebase bindings (Xamarin.GooglePlayServices.Maps,
// .Tasks, Xamarin.Firebase.Messaging) that ZalsaTra calls. Maps are never drawn here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Android.Gms.Tasks
{
    /// <summary>A task that has its result already (Play services' Task after completion).</summary>
    public class Task : Java.Lang.Object
    {
        internal Task(System.Threading.Tasks.Task<Java.Lang.Object> tarefa) { Tarefa = tarefa; }

        internal System.Threading.Tasks.Task<Java.Lang.Object> Tarefa { get; }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Tasks.Task task) => task.Tarefa.GetAwaiter();
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        /// <summary>The install's registration token: made once (random) and kept in the data folder.</summary>
        public Android.Gms.Tasks.Task GetToken()
        {
            var arquivo = Path.Combine(Android.Hospedeiro.PastaDados, "firebase_token");
            lock (this)
            {
                if (!File.Exists(arquivo))
                    File.WriteAllText(arquivo, Convert.ToBase64String(Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_'));
                return new Android.Gms.Tasks.Task(System.Threading.Tasks.Task.FromResult<Java.Lang.Object>(new Texto(File.ReadAllText(arquivo))));
            }
        }

        sealed class Texto : Java.Lang.Object
        {
            readonly string Valor;

            public Texto(string valor) { Valor = valor; }

            public override string ToString() => Valor;
        }
    }
}

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;

    public class CameraUpdate : Java.Lang.Object
    {
        internal LatLngBounds Limites;
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate { Limites = bounds };
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool MyLocationButtonEnabled { get; set; }
        public bool RotateGesturesEnabled { get; set; }
        public bool ZoomControlsEnabled { get; set; }
    }

    public class GoogleMap : Java.Lang.Object
    {
        public UiSettings UiSettings { get; } = new UiSettings();

        internal CameraUpdate Camera { get; private set; }

        public void AnimateCamera(CameraUpdate update) => Camera = update;
    }
}

namespace Android.Gms.Maps.Model
{
    public class BitmapDescriptor : Java.Lang.Object
    {
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor DefaultMarker(float hue) => new BitmapDescriptor();

        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor();
    }

    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class LatLngBounds : Java.Lang.Object
    {
        LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }
        public LatLng Northeast { get; }

        public class Builder : Java.Lang.Object
        {
            readonly List<LatLng> Pontos = new List<LatLng>();

            public Builder Include(LatLng point)
            {
                Pontos.Add(point);
                return this;
            }

            public LatLngBounds Build()
            {
                if (Pontos.Count == 0)
                    throw new InvalidOperationException("no included points");
                return new LatLngBounds(new LatLng(Pontos.Min(p => p.Latitude), Pontos.Min(p => p.Longitude)), new LatLng(Pontos.Max(p => p.Latitude), Pontos.Max(p => p.Longitude)));
            }
        }
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }
}
