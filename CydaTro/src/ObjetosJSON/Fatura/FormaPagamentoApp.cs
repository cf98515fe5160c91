/*
 * Holds a payment method as deserialized from JSON and converts it into the local FormaPagamento
 * model.
 */
using System;
using CydaTro.Objetos;
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON.Fatura
{
    public class FormaPagamentoApp
    {
        public Guid Id { get; set; }
        public string Descricao { get; set; }
        public bool Ativo { get; set; }
        public Guid ModalidadePagamentoId { get; set; }
        public int QuantidadeMaxParcelas { get; set; }
        public bool Padrao { get; set; }

        public static FormaPagamentoApp JsonToFormaPagamentoApp(string faturaJson)
        {
            return JsonConvert.DeserializeObject<FormaPagamentoApp>(faturaJson);
        }

        /// <summary>
        /// Only Id, Ativo, Descricao and QuantidadeMaxParcelas are carried over, the last as
        /// NumeroMaxParcela. ModalidadePagamentoId and Padrao are not copied.
        /// </summary>
        public FormaPagamento ToFormaPagamento()
        {
            return new FormaPagamento()
            {
                Id = Id,
                Ativo = Ativo,
                Descricao = Descricao,
                NumeroMaxParcela = QuantidadeMaxParcelas
            }; 
        }
    }
}
