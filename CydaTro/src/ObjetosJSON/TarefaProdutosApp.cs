/*
 * Turns the products attached to a task in JSON into ProdutoAssociadoTarefa records. Each product
 * is resolved against the device's stored products so it carries the local codes, name and
 * description. JsonToTarefaProdutoApp deserializes straight into the associated type.
 */
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class TarefaProdutosApp
    {
        public Guid Id { get; set; }
        public Guid AdesaoId { get; set; }
        public Guid TarefaId { get; set; }
        public Guid ProdutoId { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorUnitario { get; set; }
        public Int32 DescontoTipo { get; set; }
        public Decimal DescontoValor { get; set; }
        public DateTime? DataCadatro { get; set; }
        public DateTime? DataEdicao { get; set; }

        public static List<ProdutoAssociadoTarefa> JsonToTarefaProdutoApp(string J)
        {
            return JsonConvert.DeserializeObject<List<ProdutoAssociadoTarefa>>(J);
        }

       /// <summary>
       /// Keeps the input order and builds one record per entry. The list must be non-null, and
       /// TarefaApp.toProdutosTarefa guards that.
       /// </summary>
       public static List<ProdutoAssociadoTarefa> TarefaAssociadoProduto(List<TarefaProdutosApp> produtos)
        {
            var lista = new List<ProdutoAssociadoTarefa>();

            foreach (var T in produtos)
            {
                // Looked up by the Guid's text. When the product is not stored, CodigoProdutoApp
                // and Codigo become 0, and the name and description become "".
                var produtoDispositivo = ServicoDeProduto.Instancia.GetProduto(T.ProdutoId.ToString());

                // ValorUnitario is turned into text with the current culture's decimal format,
                // while the discount stays numeric.
                lista.Add(new ProdutoAssociadoTarefa
                {
                    CodigoApp = 0,
                    ProdutoId = T.ProdutoId,
                    TarefaId = T.TarefaId,
                    Quantidade = T.Quantidade,
                    ValorUnitario = T.ValorUnitario.ToString(),
                    DescontoValor = T.DescontoValor,
                    DescontoTipo = T.DescontoTipo,
                    CodigoProdutoApp = produtoDispositivo == null ? 0 : produtoDispositivo.CodigoApp,
                    Codigo = produtoDispositivo == null ? 0 : produtoDispositivo.Codigo,
                    NomeProduto = produtoDispositivo == null ? "" : produtoDispositivo.Nome,
                    DescricaoProduto = produtoDispositivo == null ? "" : produtoDispositivo.Descricao
                });
            }

            return lista;
        }
        
    }
}
