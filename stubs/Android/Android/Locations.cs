// Stand-in for Android.Locations of Mono.Android: the position the phone was given, proximity alerts.
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Speed { get; set; }
        public long Time { get; set; }

        /// <summary>Great-circle distance in metres (mean earth radius), as Location.distanceTo.</summary>
        internal static double Distancia(double lat1, double lon1, double lat2, double lon2)
        {
            double rad(double g) => g * Math.PI / 180;
            var a = Math.Pow(Math.Sin(rad(lat2 - lat1) / 2), 2) + Math.Cos(rad(lat1)) * Math.Cos(rad(lat2)) * Math.Pow(Math.Sin(rad(lon2 - lon1) / 2), 2);
            return 6371008.8 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }

    /// <summary>Both providers are on; fixes come from the phone (Hospedeiro.EntreguePosicao).</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        readonly List<ILocationListener> Ouvintes = new List<ILocationListener>();
        readonly Dictionary<string, Alerta> Alertas = new Dictionary<string, Alerta>();

        class Alerta
        {
            public double Latitude, Longitude, Raio;
            public DateTime? Expira;
            public PendingIntent Intent;
            public bool? Dentro;
        }

        internal LocationManager()
        {
            Hospedeiro.NovaPosicao += Trate;
        }

        public bool IsProviderEnabled(string provider) => provider == GpsProvider || provider == NetworkProvider;

        public Location GetLastKnownLocation(string provider) => Hospedeiro.Posicao;

        /// <summary>A listener that starts listening gets the fix the phone already has (the last known location) first.</summary>
        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener, Looper looper)
        {
            lock (Ouvintes)
            {
                if (Ouvintes.Contains(listener))
                    return;
                Ouvintes.Add(listener);
            }
            var ultima = Hospedeiro.Posicao;
            if (ultima != null)
                Hospedeiro.Poste(() => listener.OnLocationChanged(ultima));
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (Ouvintes)
                Ouvintes.Remove(listener);
        }

        /// <summary>The intent fires with the "entering" extra when a fix crosses the circle; a negative expiration never expires.</summary>
        public void AddProximityAlert(double latitude, double longitude, float radius, long expiration, PendingIntent intent)
        {
            lock (Alertas)
                Alertas[intent.Chave] = new Alerta { Latitude = latitude, Longitude = longitude, Raio = radius, Intent = intent, Expira = expiration < 0 ? (DateTime?)null : DateTime.UtcNow.AddMilliseconds(expiration) };
        }

        void Trate(Location posicao)
        {
            List<ILocationListener> ouvintes;
            lock (Ouvintes)
                ouvintes = new List<ILocationListener>(Ouvintes);
            foreach (var ouvinte in ouvintes)
                ouvinte.OnLocationChanged(posicao);

            var disparar = new List<(PendingIntent, bool)>();
            lock (Alertas)
            {
                foreach (var par in new List<KeyValuePair<string, Alerta>>(Alertas))
                {
                    var alerta = par.Value;
                    if (alerta.Expira < DateTime.UtcNow)
                    {
                        Alertas.Remove(par.Key);
                        continue;
                    }
                    var dentro = Location.Distancia(alerta.Latitude, alerta.Longitude, posicao.Latitude, posicao.Longitude) <= alerta.Raio;
                    if (alerta.Dentro != dentro && (alerta.Dentro != null || dentro))
                        disparar.Add((alerta.Intent, dentro));
                    alerta.Dentro = dentro;
                }
            }
            foreach (var (pendente, dentro) in disparar)
            {
                pendente.Intent.PutExtra(KeyProximityEntering, dentro);
                pendente.Envie();
            }
        }

        const string KeyProximityEntering = "entering";
    }
}
