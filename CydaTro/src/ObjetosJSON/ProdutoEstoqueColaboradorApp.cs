/*
 * Holds how much of a product one user holds; ProdutoApp.ToProduto matches entries by CodigoUser.
 */
using System.Security.Principal;

namespace CydaTro.ObjetosJSON
{
    public class ProdutoEstoqueColaboradorApp
    {
        public long CodigoUser { get; set; }

        public decimal Quantidade { get; set; }
    }
}
