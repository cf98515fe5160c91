using CydaTro.Servicos;
using SQLite;
using CydaTro.Objetos.Produtos;
using System;
using System.Collections.Generic;

namespace CydaTro.Objetos
{
    /// <summary>
    /// An invoice; Id is the server key, CodigoInterno the local one. Its items live in their own tables.
    /// </summary>
    [Table("tbFatura")]
    public class FaturaObjeto
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoInterno { get; set; }

        public Guid Id { get; set; }
        public long CodigoPublico { get; set; }
        public long CodigoCliente { get; set; }
        public Guid ClienteId { get; set; }
        public string CpfCnpjCliente { get; set; }
        public long CodigoTarefa { get; set; }
        public int CodigoTarefaInterno { get; set; }
        public Guid TarefaId { get; set; }
        public long ColaboradorCodigo { get; set; }
        public Guid ColaboradorId { get; set; }
        public string Assunto { get; set; }
        public string Observacao { get; set; }
        public string NotaInterna { get; set; }
        public string RodaPe { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataEmissao { get; set; }
        public decimal Desconto { get; set; }
        public int TipoDesconto { get; set; }
        public bool Enviada { get; set; }

        /// <summary>
        /// Enumeradores.EnumStatusFatura.
        /// </summary>
        public int Status { get; set; }
        public bool Sync { get; set; }
        public decimal ValorTotalFatura { get; set; }

        [Ignore]
        public List<ProdutoAssociadoFatura> ProdutosAssociados => ServicoDeFatura.Instancia.GetProdutosDaFatura(CodigoInterno, Id);

        [Ignore]
        public List<ServicoAssociadoFatura> ServicosAssociados => ServicoDeFatura.Instancia.GetServicosDaFatura(CodigoInterno, Id);

        [Ignore]
        public List<CustoAdicionalAssociadoFatura> CustosAdicionaisAssociados => ServicoDeFatura.Instancia.GetCustosAdicionaisDaFatura(CodigoInterno, Id);

        [Ignore]
        public FormaPagamentoAssociadoFatura FormaPagamentoAssociado => ServicoDeFatura.Instancia.GetFormaPagamentoFaturaAssociado(CodigoInterno, Id);

        [Ignore]
        public List<Pagamento> FaturaParcelamentos => ServicoDeFatura.Instancia.GetFaturaParcelamentos(FormaPagamentoAssociado?.Id ?? Guid.Empty);

        [Ignore]
        public List<AnexoFatura> AnexosFatura => ServicoDeFatura.Instancia.ObtenhaAnexos(CodigoInterno);

        [Ignore]
        public string TxtStatus
        {
            get
            {
                switch ((Enumeradores.EnumStatusFatura)Status)
                {
                    case Enumeradores.EnumStatusFatura.AguardandoPagamento: return "Aguardando pagamento";
                    case Enumeradores.EnumStatusFatura.Enviada: return "Enviada";
                    case Enumeradores.EnumStatusFatura.Paga: return "Paga";
                    default: return "Rascunho";
                }
            }
        }

        [Ignore]
        public string CorStatus
        {
            get
            {
                switch ((Enumeradores.EnumStatusFatura)Status)
                {
                    case Enumeradores.EnumStatusFatura.AguardandoPagamento: return "#FFB232";
                    case Enumeradores.EnumStatusFatura.Enviada: return "#1E88E5";
                    case Enumeradores.EnumStatusFatura.Paga: return "#09B24C";
                    default: return "#7460EE";
                }
            }
        }

    }

    [Table("tbFormaPagamento")]
    public class FormaPagamento
    {
        public Guid Id { get; set; }
        public string Descricao { get; set; }
        public bool Ativo { get; set; }
        public int NumeroMaxParcela { get; set; }
        public bool Removido { get; set; }
    }

    /// <summary>
    /// The payment method chosen for an invoice and its number of installments.
    /// </summary>
    [Table("tbFormaPagamentoAssociadoFatura")]
    public class FormaPagamentoAssociadoFatura
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoInterno { get; set; }

        public Guid Id { get; set; }
        public Guid FaturaId { get; set; }
        public int CodigoFaturaApp { get; set; }
        public Guid FormaPagamentoId { get; set; }
        public string Descricao { get; set; }
        public int NumParcelas { get; set; }
    }
}
