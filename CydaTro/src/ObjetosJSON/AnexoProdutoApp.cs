/*
 * Carries one product attachment as received from the server; ProdutoApp.ToAnexo copies each field
 * into a ProdutoAnexo.
 */
namespace CydaTro.ObjetosJSON
{
    public class AnexoProdutoApp
    {
        public long CodigoProduto { get; set; }

        public long CodigoAnexo { get; set; }

        public long CodigoDoDono { get; set; }

        public string NomeArquivo { get; set; }

        public string UrlArquivo { get; set; }
    }
}
