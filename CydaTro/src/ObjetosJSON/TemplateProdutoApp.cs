/*
 * Carries a product template with its specification list and splits it into a ProdutoTemplate
 * header and ProdutoItemTemplate rows. FromJson reads it, and ToProdutoTemplate and ToItens can be
 * called in either order.
 */
using CydaTro.Objetos.Produtos;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class TemplateProdutoApp
    {
        public long Codigo { get; set; }

        public string Descricao { get; set; }

        public List<EspecificacoesProdutoApp> Especificacoes { get; set; }

        public static TemplateProdutoApp FromJson(string J)
        {
            return JsonConvert.DeserializeObject<TemplateProdutoApp>(J);
        }

        public ProdutoTemplate ToProdutoTemplate()
        {
            return new ProdutoTemplate()
            {
                CodigoApp = 0,
                Codigo = Codigo,
                Descricao = Descricao
            };
        }

        /// <summary>
        /// Each item is tied to the template by its server Codigo, with CodigoApp 0.
        /// </summary>
        public List<ProdutoItemTemplate> ToItens()
        {
            List<ProdutoItemTemplate> Lista = new List<ProdutoItemTemplate>();

            // Requires Especificacoes to be non-null or foreach throws; an empty list gives an
            // empty result.
            foreach (var item in Especificacoes)
            {
                Lista.Add(new ProdutoItemTemplate()
                {
                    CodigoApp = 0,
                    CodigoTemplate = Codigo,
                    Especificacao = item.Especificacao,
                    Valor = item.Valor,
                });
            }

            return Lista;
        }
    }
}
