/*
 * Turns a geocoding response of the form {"items": [...]} into Endereco records. ToEndereco
 * deserializes the text straight into ListItems, not into JsonHereGeoCode, walks each Item and
 * copies its address label and coordinates. Items lacking Position or Address are dropped, so the
 * result may be shorter than the input or empty, but never null. The remaining classes give
 * Json.NET the shape of each item, and it matches property names without regard to case.
 */
using CydaTro.Objetos;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class JsonHereGeoCode
    {
        #region PROPRIEDADES

        public ListItems Response { get; set; }

        #endregion

        #region MÉTODOS

        /// <summary>
        /// Converte o Json de geocodificação em uma lista de endereços
        /// </summary>
        /// <param name="J">Json de geocodificação</param>
        /// <returns></returns>
        public static List<Endereco> ToEndereco(string J)
        {
            List<Endereco> Lista = new List<Endereco>();
            // A JSON null gives a null Obj, which the null-conditional on the next line handles.
            var Obj = JsonConvert.DeserializeObject<ListItems>(J);
            // Falls back to an empty list when the root or its items array is missing, so the loop
            // then runs zero times.
            foreach (var item in Obj?.Items ?? new List<Item>())
            {
                // Both parts are read below; skipping here avoids a NullReferenceException on
                // Label, Lat or Lng.
                if (item.Position != null && item.Address != null)
                {
                    Lista.Add(new Objetos.Endereco()
                    {
                        NomeLocal = item.Address.Label,
                        Latitude = item.Position.Lat,
                        Longitude = item.Position.Lng
                    });
                }
            }
            return Lista;
        }

        #endregion
    }
    public class Address
    {
        public string Label { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public string StateCode { get; set; }
        public string State { get; set; }
        public string CountyCode { get; set; }
        public string County { get; set; }
        public string City { get; set; }
        public string District { get; set; }
        public string Street { get; set; }
        public string PostalCode { get; set; }
        public string HouseNumber { get; set; }
    }
    public class position
    {
        public double Lat { get; set; }
        public double Lng { get; set; }
    }
    public class Access
    {
        public double Lat { get; set; }
        public double Lng { get; set; }
    }

    public class MapView
    {
        public double West { get; set; }
        public double South { get; set; }
        public double East { get; set; }
        public double North { get; set; }
    }

    public class Item
    {
        public string Title { get; set; }
        public string Id { get; set; }
        public string ResultType { get; set; }
        public string HouseNumberType { get; set; }
        public Address Address { get; set; }
        /// <summary>
        /// Uses the Position class with lat and lng keys; ToEndereco reads this for latitude and
        /// longitude.
        /// </summary>
        public Position Position { get; set; }
        public List<Access> Access { get; set; }
        public int Distance { get; set; }
        public MapView MapView { get; set; }
    }

    public class ListItems
    {
        public List<Item> Items { get; set; }
    }
}
