using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.Locations;

using CydaTro.Objetos;

namespace ZalsaTra.ObjetosAndroid
{
    /// <summary>
    /// Address search through the phone's geocoder. A phone without a geocoding service gives an
    /// empty list.
    /// </summary>
    public class GetEndereco
    {
        const int MaximoDeResultados = 5;

        public static GetEndereco Instancia { get; } = new GetEndereco();

        public async Task<List<Endereco>> PesquiseAsync(string texto)
        {
            try
            {
                var enderecos = await new Geocoder(UtilApp.Contexto).GetFromLocationNameAsync(texto, MaximoDeResultados);
                return enderecos.Select(ToEndereco).ToList();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }

            return new List<Endereco>();
        }

        public async Task<List<Endereco>> PesquiseAsync(double latitude, double longitude)
        {
            try
            {
                var enderecos = await new Geocoder(UtilApp.Contexto).GetFromLocationAsync(latitude, longitude, MaximoDeResultados);
                return enderecos.Select(ToEndereco).ToList();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }

            return new List<Endereco>();
        }

        static Endereco ToEndereco(Address A)
        {
            return new Endereco()
            {
                NomeLocal = A.FeatureName,
                DescricaoEndereco = A.GetAddressLine(0),
                Latitude = A.Latitude,
                Longitude = A.Longitude
            };
        }
    }
}
