/*
 * Maps one product row of the sqlite-net table tbProduto and adds display and lookup helpers on
 * top of it. Prices and costs are stored as strings and converted through UtilString whenever a
 * number or a label is needed. The price and cost labels are masked unless the logged-in user may
 * view prices. Specifications, attachments and fresh copies of the row come from
 * ServicoDeProduto.Instancia, keyed by the local CodigoApp, and Update copies edited fields from
 * another instance onto this one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CydaTro.Servicos;
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProduto")]
    public class Produto
    {
        /// <summary>
        /// Every new instance starts with Sync = true and the current UtilData.Now() time. This
        /// includes the empty fallback that the associated-item GetProduto methods return.
        /// </summary>
        public Produto()
        {
            Sync = true;
            DataUltimaAtualizacao = UtilData.Now();
        }

        /// <summary>
        /// Local auto-increment key stored in column _Codigo. It is 0 until sqlite-net inserts the
        /// row, and the service lookups below all use it.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public Guid Id { get; set; }
        public long Codigo { get; set; }
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public decimal ValorDesconto { get; set; }
        public int TipoDesconto { get; set; }
        public bool Ativo { get; set; }
        public decimal QtdeEstoque { get; set; }
        public int EstoqueMinimo { get; set; }
        public DateTime DataUpdateEstoque { get; set; }
        public string DescricaoCategoria { get; set; }
        public string DescricaoEquipamentoAssociado { get; set; }
        public string ValorUnitario { get; set; }
        public string UrlImagem { get; set; }
        public bool Sync { get; set; }
        public DateTime DataUltimaAtualizacao { get; set; }
        public string PathFotoTamanhoMax { get; set; }
        public string PathFotoThumbLista { get; set; }
        public string PathFotoThumbDetalhes { get; set; }
        public DateTime DataSetFoto { get; set; }
        public decimal QuantideComigo { get; set; }
        public bool Removido { get; set; }
        public string CustoUnitario { get; set; }
        public long CodigoCategoria { get; set; }

        public double ValorUnitarioDouble => UtilString.ToDoubleSafe(ValorUnitario);

        public double CustoUnitarioDouble => UtilString.ToDoubleSafe(CustoUnitario);

        /// <summary>
        /// Each read queries the service again with CodigoApp, and nothing is cached on the
        /// instance.
        /// </summary>
        public List<ProdutoEspecificacao> GetEspecificacoes =>
            ServicoDeProduto.Instancia.ObtenhaEspecificacoes(CodigoApp);

        public List<ProdutoAnexo> GetAnexos => ServicoDeProduto.Instancia.GetAnexos(CodigoApp);

        public string ValorUnitarioFormatado
        {
            get
            {
                // Permission is checked on every read, and without it ValorUnitario is not parsed
                // at all. Any parsed value not above zero, negative included, falls through to R$
                // 0,00.
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos) return "Valor unitário: --";

                var doubleProduto = UtilString.ToDoubleSafe(ValorUnitario);
                if (doubleProduto > 0) return "Valor unitário: " + UtilString.DoubleToMoneyBr(doubleProduto);

                return "Valor unitário: R$ 0,00";
            }
        }

        public string CustoUnitarioFormatado
        {
            get
            {
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos) return "Custo unitário: --";

                var doubleProduto = UtilString.ToDoubleSafe(CustoUnitario);
                if (doubleProduto > 0) return "Custo unitário: " + UtilString.DoubleToMoneyBr(doubleProduto);

                return "Custo unitário: R$ 0,00";
            }
        }

        public string UltimaAtualizacaoFormatado
        {
            get
            {
                if (UtilData.DataEhValida(DataUltimaAtualizacao))
                    return "Atualizado " + UtilString.FormataData(DataUltimaAtualizacao, true, true);

                return "Sincronizando..";
            }
        }

        public string QteEstoqueFormatado
        {
            get
            {
                // Zero and negative stock both show Esgotado. Other amounts are formatted with the
                // current culture, so 2.5 shows as 2,5 under pt-BR.
                if (QtdeEstoque <= 0)
                    return "Esgotado";

                return QtdeEstoque.ToString();
            }
        }

        /// <summary>
        /// Returns null both when PathFotoTamanhoMax is empty and when opening the stream throws. A
        /// returned stream is the caller's to dispose.
        /// </summary>
        public async Task<Stream> FotoStreamAsync()
        {
            try
            {
                return string.IsNullOrEmpty(PathFotoTamanhoMax)
                    ? null
                    : await UtilAnexo.ObtenhaStreamAsync(PathFotoTamanhoMax);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the editable fields from P and returns this instance for chaining. CodigoApp,
        /// Codigo, Id, the discount fields, EstoqueMinimo, UrlImagem, the date fields and Removido
        /// keep their current values. A null P throws.
        /// </summary>
        public Produto Update(Produto P)
        {
            Nome = P.Nome;
            Descricao = P.Descricao;
            Ativo = P.Ativo;
            QtdeEstoque = P.QtdeEstoque;
            DescricaoCategoria = P.DescricaoCategoria;
            DescricaoEquipamentoAssociado = P.DescricaoEquipamentoAssociado;
            ValorUnitario = P.ValorUnitario;
            CustoUnitario = P.CustoUnitario;
            QuantideComigo = P.QuantideComigo;
            Sync = P.Sync;
            CodigoCategoria = P.CodigoCategoria;
            PathFotoTamanhoMax = P.PathFotoTamanhoMax;
            PathFotoThumbDetalhes = P.PathFotoThumbDetalhes;
            PathFotoThumbLista = P.PathFotoThumbLista;
            return this;
        }

        /// <summary>
        /// Falls back to this instance when the service finds no row, so the result is never null.
        /// </summary>
        public Produto Reload()
        {
            return ServicoDeProduto.Instancia.GetProduto(CodigoApp) ?? this;
        }
    }
}
