/*
 * Receives budget workflow stages from the server: toList deserializes a JSON array into these
 * objects, and toEtapa copies each one into a ProdutoEtapaOrcamento for local use.
 */
using CydaTro.Objetos.Produtos;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class EtapaDeFluxoOrcamentoApp
    {
        public long Codigo { get; set; }

        public string Descricao { get; set; }

        public int Posicao { get; set; }

        public bool MovimentarEstoque { get; set; }

        public bool EhCancelados { get; set; }

        public bool PodeEditar { get; set; }

        /// <summary>
        /// Returns null when the text is the JSON literal null; malformed text throws from
        /// Json.NET.
        /// </summary>
        public static List<EtapaDeFluxoOrcamentoApp> toList(string json)
        {
            return JsonConvert.DeserializeObject<List<EtapaDeFluxoOrcamentoApp>>(json);
        }

        /// <summary>
        /// CodigoApp is set to 0, and MovimentarEstoque and PodeEditar map to differently named
        /// target fields.
        /// </summary>
        public ProdutoEtapaOrcamento toEtapa()
        {
            return new ProdutoEtapaOrcamento()
            {
                Codigo = Codigo,
                Descricao = Descricao,
                CodigoApp = 0,
                MovimentaEstoque = MovimentarEstoque,
                PodeAlterarOrcamento = PodeEditar,
                Posicao = Posicao
            };
        }
    }
}
