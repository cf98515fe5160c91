/*
 * Backs one cell of the expense list in one of two modes. The grouped constructor sums up a
 * DespesaAgrupada as its type description, a count text and the currency-formatted total of its
 * expenses, and turns on the action indicator. The single-expense constructor shows one Despesa
 * with its own description and value, turns on the edit controls and wires two commands. Those
 * commands open the edit screen or, after confirmation, delete the expense and reload the expense
 * home screen. The VisibilidadeEdicao and VisibilidadeAction setters keep those two flags
 * opposite.
 */
using System;
using System.Linq;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.Views.Despesa;
using QuaroTro.Util;
using Xamarin.Forms;

namespace QuaroTro.Telas.Models
{
    public class CelulaDespesaViewModel : BaseViewModel
    {
        private string _tipoDespesa;
        private string _descricao;
        private bool _visibilidadeDescricao;
        private string _total;
        private bool _visibilidadeEdicao;  
        private bool _visibilidadeAction;

        public DespesaAgrupada DespesaAgrupada { get; set; }
        public TipoDespesa TipoDeDespesa { get; set; }
        public Despesa Despesa { get; set; }

        #region Commands
        public Command EditaDespesa { get; set; }
        public Command ExclueDespesa { get; set; }
        #endregion

        #region Construtores
        /// <summary>
        /// Throws when a group is given but holds no expenses, since the count text and the sum
        /// below expect at least one. Commands are not created here, so EditaDespesa and
        /// ExclueDespesa stay null on grouped cells.
        /// </summary>
        public CelulaDespesaViewModel(DespesaAgrupada despesaAgrupada)
        {
            if (despesaAgrupada != null && !despesaAgrupada.Despesas.Any())
            {
                throw new InvalidOperationException("O objeto é nulo ou a lista de despesas está vazia.");
            }

            DespesaAgrupada = despesaAgrupada;
            TipoDespesa = despesaAgrupada?.TipoDeDespesa?.Descricao;
            // Any count other than 1 takes the plural form: 3 expenses give "3 despesas
            // cadastradas", while 1 gives "1 despesa cadastrada".
            Descricao = despesaAgrupada?.Despesas?.Count != 1 ?
                $"{despesaAgrupada?.Despesas?.Count} despesas cadastradas" : "1 despesa cadastrada";
            VisibilidadeDescricao = true;
            var total = despesaAgrupada.Despesas.Sum(x => x.Valor);
            // The "C" format uses the current culture's currency symbol and decimal places.
            Total = total.ToString("C");
            
            // Through its setter this also sets VisibilidadeEdicao to false.
            VisibilidadeAction = true;
        }

        public CelulaDespesaViewModel(TipoDespesa tipoDespesa, Despesa despesa)
        {
            EditaDespesa = new Command(AcaoEditar);
            ExclueDespesa = new Command(AcaoExcluir);

            TipoDeDespesa = tipoDespesa;
            Despesa = despesa;
            TipoDespesa = tipoDespesa?.Descricao;
            Descricao = despesa?.Descricao;
            // Set explicitly because the Descricao setter only updates visibility when SetProperty
            // reports a change, and a null description on a fresh cell reports none.
            VisibilidadeDescricao = !string.IsNullOrWhiteSpace(despesa?.Descricao);
            Total = despesa.Valor.ToString("C");
            
            // Through its setter this also sets VisibilidadeAction to false.
            VisibilidadeEdicao = true;
        }
        #endregion

        #region Propriedades
        public string TipoDespesa
        {
            get => _tipoDespesa;
            set => SetProperty(ref _tipoDespesa, value);
        }

        public string Descricao
        {
            get => _descricao;
            set
            {
                if (SetProperty(ref _descricao, value))
                {
                    VisibilidadeDescricao = !string.IsNullOrWhiteSpace(value);
                }
            }
        }

        public bool VisibilidadeDescricao
        {
            get => _visibilidadeDescricao;
            set => SetProperty(ref _visibilidadeDescricao, value);
        }

        public string Total
        {
            get => _total;
            set => SetProperty(ref _total, value);
        }

        public bool VisibilidadeEdicao
        {
            get => _visibilidadeEdicao;
            set
            {
                // Each setter negates its partner only on a real change. Setting one flips the
                // other once, and the partner's reverse assignment finds the value already in
                // place, which ends the exchange.
                if (SetProperty(ref _visibilidadeEdicao, value))
                {
                    VisibilidadeAction = !value;
                }
            }
        }

        public bool VisibilidadeAction
        {
            get => _visibilidadeAction;
            set
            {
                if (SetProperty(ref _visibilidadeAction, value))
                {
                    VisibilidadeEdicao = !value;
                }
            }
        }
        #endregion

        #region Logica
        /// <summary>
        /// Guards AcaoEditar so a second tap cannot open another edit screen while the first push
        /// is still being awaited.
        /// </summary>
        private bool edicao = true;

        private async void AcaoEditar()
        {
            if (edicao)
            {
                edicao = false;
                // The attachment is loaded before navigating so the edit view model receives it
                // together with the type and the expense.
                var anexoDespesa = ServicoDeDespesa.Instancia.ObtenhaAnexoDespesa(Despesa.Codigointerno);
                var view = VelneviaNavegacao.ObtenhaView<DespesaViewModel, DespesaEdicaoView>(TipoDeDespesa, Despesa, anexoDespesa);
                await VelneviaNavegacao.PushNavegacao(view, true);
                // The title is set after the push completes, on the view model of the view just
                // shown.
                view.ViewModel.TituloDespesa = "Despesa";
                edicao = true;
            }
        }

        private async void AcaoExcluir()
        {
            var ret = await UtilDisplayAlert.DisplayAlertYesNo("Tem certeza que deseja excluir", "Velnevia", "Sim", "Não");
            if (ret)
            {
                // Deletion goes by the expense's internal code. The whole expense home screen is
                // then reloaded so the list no longer shows this cell.
                ServicoDeDespesa.Instancia.ExcluaDespesa(Despesa.Codigointerno);
                VelneviaNavegacao.CarregueHome<DespesaViewModel, DespesaView>();
            }
        }
        #endregion
    }
}
