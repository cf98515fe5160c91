/*
 * Carries a product as sent by the server and converts it into local records. FromJson reads it,
 * ToProduto builds the Produto row, and ToEspecificacao and ToAnexo build its child rows with
 * CodigoApp 0. ToProduto picks the logged-in user's own quantity out of EstoquePorColaborador.
 */
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CydaTro.ObjetosJSON
{
    public class ProdutoApp
    {
        public long Codigo { get; set; }

        public Guid Id { get; set; }

        public string Nome { get; set; }

        public string Descricao { get; set; }

        public bool Ativo { get; set; }

        public decimal QtdeEstoque { get; set; }

        public string DescricaoCategoria { get; set; }

        public string DescricaoEquipamentoAssociado { get; set; }

        public string ValorUnitario { get; set; }

        public string UrlImagem { get; set; }

        public List<EspecificacoesProdutoApp> Especificacoes { get; set; }

        public List<AnexoProdutoApp> Anexos { get; set; }

        public List<ProdutoEstoqueColaboradorApp> EstoquePorColaborador { get; set; }

        public Objetos.Produtos.Produto ToProduto()
        {
            // Uses the first entry for the logged-in user; with a null list or no match, Arm is
            // null and QuantideComigo becomes 0. Example: entries for users 5 and 7 with 3 and 8
            // units and logged-in user 7 give 8.
            var Arm = EstoquePorColaborador?.FirstOrDefault(c => c.CodigoUser == UtilAmbiente.UserLogado.Codigo);

            // Sets Sync to true and DataUpdateEstoque to the time of conversion; ValorUnitario is
            // copied as text.
            return new Objetos.Produtos.Produto()
            {
                Id = this.Id,
                Ativo = this.Ativo,
                Codigo = this.Codigo,
                CodigoApp = 0,
                DataUpdateEstoque = UtilData.Now(),
                Descricao = this.Descricao,
                DescricaoCategoria = this.DescricaoCategoria,
                DescricaoEquipamentoAssociado = this.DescricaoEquipamentoAssociado,
                Nome = this.Nome,
                UrlImagem = this.UrlImagem,
                QtdeEstoque = this.QtdeEstoque,
                Sync = true,
                ValorUnitario = this.ValorUnitario,
                QuantideComigo = Arm?.Quantidade ?? 0
            };
        }

        public List<ProdutoEspecificacao> ToEspecificacao()
        {
            List<ProdutoEspecificacao> Lista = new List<ProdutoEspecificacao>();

            // Requires Especificacoes to be non-null; an absent JSON key leaves it null, and
            // foreach then throws a NullReferenceException.
            foreach (var item in Especificacoes)
            {
                Lista.Add(new ProdutoEspecificacao()
                {
                    CodigoApp = 0,
                    CodigoProduto = item.CodigoProduto,
                    Especificacao = item.Especificacao,
                    Valor = item.Valor
                });
            }
            return Lista;
        }

        /// <summary>
        /// PathAnexo starts empty and both local keys are 0, while UrlAnexo holds the URL from the
        /// server.
        /// </summary>
        public List<ProdutoAnexo> ToAnexo()
        {
            List<ProdutoAnexo> Lista = new List<ProdutoAnexo>();

            // Requires Anexos to be non-null; an empty list gives an empty result.
            foreach (var item in Anexos)
            {
                Lista.Add(new ProdutoAnexo()
                {
                    Codigo = item.CodigoAnexo,
                    CodigoApp = 0,
                    CodigoAppProduto = 0,
                    CodigoDono = item.CodigoDoDono,
                    CodigoProduto = item.CodigoProduto,
                    NomeAnexo = item.NomeArquivo,
                    PathAnexo = "",
                    Sync = true,
                    UrlAnexo = item.UrlArquivo
                });
            }
            return Lista;
        }
        /// <summary>
        /// Returns null for the JSON literal null.
        /// </summary>
        public static ProdutoApp FromJson(string J)
        {
            return JsonConvert.DeserializeObject<ProdutoApp>(J);
        }
    }
}
