/*
 * Carries an additional product cost from the server with its Id as text, and converts it into a
 * ProdutoCustoAdicional.
 */
using CydaTro.Objetos.Produtos;
using Newtonsoft.Json;
using System;

namespace CydaTro.ObjetosJSON
{
    public class ProdutoCustoAdicionalApp
    {
        public long Codigo { get; set; }

        public string Descricao { get; set; }

        public string Valor { get; set; }

        public string Id { get; set; }

        public static ProdutoCustoAdicionalApp FromJson(string J)
        {
            return JsonConvert.DeserializeObject<ProdutoCustoAdicionalApp>(J);
        }

        public ProdutoCustoAdicional ToCustoAdicional()
        {
            // An Id that is null or not a valid GUID leaves Guid as Guid.Empty instead of
            // throwing.
            System.Guid.TryParse(this.Id, out Guid Guid);

            return new ProdutoCustoAdicional()
            {
                Id = Guid,
                Codigo = Codigo,
                Descricao = Descricao,
                Valor = Valor
            };
        }
    }
}
