/*
 * Backs a budget line for a product or service, kept untyped in Objeto. Quantity, discount and
 * edit permission are bindable. Border colour, button opacity and discount text are recomputed
 * from them on every read.
 */
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos.Produtos;
using CydaTro.Objetos;
using System;
using QuaroTro.Util;

namespace QuaroTro.Telas.Models
{
    public class CelulaOrcamentoViewModel : BaseViewModel
    {
        /// <summary>
        /// Read through objToProduto or objToServico, which cast directly.
        /// </summary>
        public Object Objeto { get; set; }

        private string _Titulo;
        public string Titulo
        {
            get { return _Titulo; }
            set { this.SetProperty(ref _Titulo, value); }
        }

        private string _SubTitulo;

        public string SubTitulo
        {
            get { return _SubTitulo; }
            set { this.SetProperty(ref _SubTitulo, value); }
        }

        private string _Quantidade;

        public string Quantidade
        {
            get { return _Quantidade; }
            set { this.SetProperty(ref _Quantidade, value); }
        }

        private decimal _ValorDesconto;

        public decimal ValorDesconto
        {
            get { return _ValorDesconto; }
            set { this.SetProperty(ref _ValorDesconto, value); }
        }

        private int _TipoDesconto;
        public int TipoDesconto
        {
            get { return _TipoDesconto; }
            set { this.SetProperty(ref _TipoDesconto, value); }
        }

        private bool _PodeEditar;

        public bool PodeEditar
        {
            get { return _PodeEditar; }
            set { this.SetProperty(ref _PodeEditar, value); }
        }

        public string ValorDescontoFormatado
        {
            get
            {
                if (ValorDesconto > 0)
                {
                    // TipoDesconto 0 means a money value. Any other number means a percentage. For
                    // example, 10 with type 1 gives "Desconto: 10%".
                    return TipoDesconto == 0 ? "Desconto: " + ValorDesconto.DecimalToMoneyBr() : $"Desconto: {ValorDesconto}%";
                }
                else
                {
                    // Zero or negative discounts give this fixed text.
                    return "Desconto R$ 0,00";
                }
            }
        }

        public string CorBorda
        {
            get
            {
                // Parsed with the current culture on each read. A null Quantidade converts to 0,
                // and non-numeric text throws FormatException.
                if (Convert.ToDecimal(Quantidade) > 0)
                    return "Purple";
                else
                    return "Transparent";
            }
        }

        public string OpacidadeBotoes
        {
            get
            {
                // Returned as strings such as "0.5" and "1" for the view to bind as opacity.
                if (!PodeEditar)
                    return "0.5";
                return "1";
            }
        }

        public bool ShowDesconto
        {
            get { return ValorDesconto > 0 ? true : false; }
        }

        public Produto objToProduto
        {
            // An Objeto of another type throws InvalidCastException. A null Objeto returns null.
            get { return (Produto)Objeto; }
        }

        public Servicos objToServico
        {
            get { return (Servicos)Objeto; }
        }
    }
}
