/*
 * Turns a product category received as JSON into the domain ProdutoCategoria: FromJson
 * deserializes it with Json.NET, and ToProdutoCategoria copies Codigo and Descricao.
 */
using CydaTro.Objetos.Produtos;
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON.Produto
{
    public class ProdutoCategoriaApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }

        /// <summary>
        /// CodigoApp is always 0 in the result, whatever was received.
        /// </summary>
        public ProdutoCategoria ToProdutoCategoria() => new ProdutoCategoria()
        {
            CodigoApp = 0,
            Codigo = this.Codigo,
            Descricao = this.Descricao,
        };

        public static ProdutoCategoriaApp FromJson(string J)
        { 
            return JsonConvert.DeserializeObject<ProdutoCategoriaApp>(J);
        }
    }
}
