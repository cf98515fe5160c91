/*
 * In-memory aggregate of an invoice with its products, services, extra costs, payment form,
 * receipts and attachments, built in one constructor call.
 */
using CydaTro.Objetos.Produtos;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CydaTro.Objetos.Fatura
{
    public class FaturaFull
    {
        public FaturaObjeto Fatura { get; set; }

        public List<ProdutoAssociadoFatura> Produtos { get; set; }

        public List<ServicoAssociadoFatura> Servicos { get; set; }

        public List<CustoAdicionalAssociadoFatura> Custos { get; set; }

        public FormaPagamentoAssociadoFatura FormaPagamento { get; set; }

        public List<Pagamento> Recebimentos { get; set; }


        public List<AnexoFatura> Anexos { get; set; }

        /// <summary>
        /// Lists are stored as given, so any passed as null stay null, except Recebimentos, which
        /// becomes an empty list. Anexos has no parameter and always starts empty.
        /// </summary>
        public FaturaFull(FaturaObjeto fatura, List<ProdutoAssociadoFatura> produtos, List<ServicoAssociadoFatura> servicos, List<CustoAdicionalAssociadoFatura> custos, 
            FormaPagamentoAssociadoFatura formaPagamento, 
			List<Pagamento> recebimentos)
        {
            this.Fatura = fatura;
            this.Produtos = produtos;
            this.Servicos = servicos;
            this.Custos = custos;
            this.FormaPagamento = formaPagamento;
            this.Recebimentos = recebimentos ?? new List<Pagamento>();
            this.Anexos = new List<AnexoFatura> ();
        }

    }
}
