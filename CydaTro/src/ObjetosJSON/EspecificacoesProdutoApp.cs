/*
 * Holds one specification name and value pair for a product, both as text.
 */
namespace CydaTro.ObjetosJSON
{
    public class EspecificacoesProdutoApp
    {
        public long CodigoProduto { get; set; }

        public string Especificacao { get; set; }

        public string Valor { get; set; }
    }
}
