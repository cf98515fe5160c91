using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Despesa;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels
{
    /// <summary>
    /// Despesas: a lista do dia agrupada por tipo (troca de dia por gesto) e o formulário de uma
    /// despesa, nova ou em edição, com o comprovante
    /// </summary>
    public class DespesaViewModel : BaseViewModel, INavegacaoView, IGestureRecognizeVelnevia
    {
        #region Atributos
        private string _tituloDespesa;
        private string _tipoDespesa;
        private string _valor;
        private string _data;
        private string _descricao;
        private ImageSource _imagemComprovante;
        private bool _showInfo;

        private DateTime DataLista;
        private TipoDespesa TipoDeDespesa;
        private readonly Despesa DespesaEdicao;
        private AppImagem Comprovante;
        private DespesaAgrupada DespesasDoTipo;
        private bool AlterouComprovante;
        #endregion

        #region Construtores
        /// <summary>
        /// Lista das despesas do dia
        /// </summary>
        public DespesaViewModel()
        {
            DataLista = UtilData.Now().Date;
            Despesas = new ObservableCollection<CelulaDespesaViewModel>();
            NovaDespesa = new Command(async () => await AbraNovaDespesaAsync());

            _ = MostreDespesasAsync();
        }

        /// <summary>
        /// Formulário da despesa: sem despesa é uma nova, do tipo informado (ou a escolher)
        /// </summary>
        public DespesaViewModel(TipoDespesa tipoDespesa, Despesa despesa, AnexoDespesa anexo)
        {
            TipoDeDespesa = tipoDespesa;
            DespesaEdicao = despesa;

            TituloDespesa = despesa == null ? "Nova despesa" : "Despesa";
            TipoDespesa = tipoDespesa?.Descricao ?? "Tipo de despesa";
            Valor = despesa == null ? string.Empty : UtilString.DoubleToMoneyBr(despesa.Valor);
            Data = (despesa?.Data ?? UtilData.Now()).ToString("dd/MM/yyyy");
            Descricao = despesa?.Descricao;

            Comprovante = anexo?.ToAppImagem();
            ImagemComprovante = string.IsNullOrEmpty(Comprovante?.CaminhoFull) ? null : ImageSource.FromFile(Comprovante.CaminhoFull);

            EscolhaTipoDespesa = new Command(async () => await EscolhaTipoDespesaAsync());
            AdicioneComprovante = new Command(async () => await AdicioneComprovanteAsync());
            ShowComprovante = new Command(async () => await MostreComprovanteAsync());
            Salvar = new Command(async () => await SalveAsync());
        }
        #endregion

        #region Propriedades
        public NavegacaoViewModel Navegacao { get; set; }

        public ObservableCollection<CelulaDespesaViewModel> Despesas { get; }

        public string TituloDespesa
        {
            get { return _tituloDespesa; }
            set { SetProperty(ref _tituloDespesa, value); }
        }

        public string TipoDespesa
        {
            get { return _tipoDespesa; }
            set { SetProperty(ref _tipoDespesa, value); }
        }

        public string Valor
        {
            get { return _valor; }
            set { SetProperty(ref _valor, value); }
        }

        public string Data
        {
            get { return _data; }
            set { SetProperty(ref _data, value); }
        }

        public string Descricao
        {
            get { return _descricao; }
            set { SetProperty(ref _descricao, value); }
        }

        public ImageSource ImagemComprovante
        {
            get { return _imagemComprovante; }
            set { SetProperty(ref _imagemComprovante, value); }
        }

        public bool showInfo
        {
            get { return _showInfo; }
            set { SetProperty(ref _showInfo, value); }
        }

        public Command NovaDespesa { get; }
        public Command EscolhaTipoDespesa { get; }
        public Command AdicioneComprovante { get; }
        public Command ShowComprovante { get; }
        public Command Salvar { get; }
        #endregion

        #region Lista
        public void PosConstrutor()
        {
            if (Salvar != null)
            {
                Navegacao.TextoSegundoBotao = "Salvar";
                Navegacao.SegundoBotao = Salvar;
            }
        }

        public void Reload(Enumeradores.Reload r, object o)
        {
            if (Despesas != null)
            {
                _ = MostreDespesasAsync();
            }
        }

        public void SlideDireita()
        {
            DataLista = DataLista.AddDays(-1);
            _ = MostreDespesasAsync();
        }

        public void SlideEsquerda()
        {
            DataLista = DataLista.AddDays(1);
            _ = MostreDespesasAsync();
        }

        private async Task MostreDespesasAsync()
        {
            try
            {
                IsBusy = true;
                TituloDespesa = "Despesas " + UtilString.FormataData(DataLista, false, true);

                var grupos = await ServicoDeDespesa.Instancia.ObtenhaDespesasAgrupadas(DataLista);

                var celulas = grupos.Where(g => g.Despesas.Any()).Select(g => new CelulaDespesaViewModel(g)).ToList();

                await Device.InvokeOnMainThreadAsync(() =>
                {
                    if (DespesasDoTipo != null) return;
                    Despesas.AddRangeSafe(celulas, true);
                    showInfo = !celulas.Any();
                });
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Abre as despesas de um tipo, cada uma com edição e exclusão
        /// </summary>
        public async void CarregaTelaDeMensagensPorTipo(DespesaAgrupada despesaAgrupada)
        {
            try
            {
                var view = VelneviaNavegacao.ObtenhaView<DespesaViewModel, DespesaView>();
                (view.BindingContext as DespesaViewModel).MostreDespesasDoTipo(despesaAgrupada);
                await VelneviaNavegacao.PushNavegacao(view, true);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private void MostreDespesasDoTipo(DespesaAgrupada despesaAgrupada)
        {
            DespesasDoTipo = despesaAgrupada;
            TituloDespesa = despesaAgrupada.TipoDeDespesa?.Descricao;
            Despesas.Clear();
            foreach (var despesa in despesaAgrupada.Despesas)
            {
                Despesas.Add(new CelulaDespesaViewModel(despesaAgrupada.TipoDeDespesa, despesa));
            }
        }

        private async Task AbraNovaDespesaAsync()
        {
            var tipo = await PesquisaItem.Instancia.PesquiseTipoDespesa();
            if (tipo == null) return;

            await VelneviaNavegacao.PushNavegacao<DespesaViewModel, DespesaEdicaoView>(true, tipo, null, null);
        }
        #endregion

        #region Formulário
        private async Task EscolhaTipoDespesaAsync()
        {
            var tipo = await PesquisaItem.Instancia.PesquiseTipoDespesa();
            if (tipo == null) return;

            TipoDeDespesa = tipo;
            TipoDespesa = tipo.Descricao;
        }

        private async Task AdicioneComprovanteAsync()
        {
            try
            {
                var imagens = await UtilPick.Instancia.PickImagem(UtilAmbiente.UserLogado.PodePegarFotoGaleria, false, true, "Comprovante");
                var imagem = imagens?.FirstOrDefault();
                if (imagem == null) return;

                Comprovante = imagem;
                AlterouComprovante = true;
                ImagemComprovante = ImageSource.FromFile(imagem.CaminhoFull);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private async Task MostreComprovanteAsync()
        {
            if (Comprovante == null)
            {
                await AdicioneComprovanteAsync();
                return;
            }

            await UtilPick.Instancia.TrataImagem(Comprovante, true, true, false);
        }

        private async Task SalveAsync()
        {
            if (IsBusy) return;

            try
            {
                IsBusy = true;

                var valor = UtilString.ToDoubleSafe(Valor);
                var data = UtilString.ObtenhaData(Data);

                if (TipoDeDespesa == null)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Escolha o tipo da despesa.", false);
                    return;
                }

                if (valor <= 0)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Informe o valor da despesa.", false);
                    return;
                }

                if (data == null)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Informe a data da despesa.", false);
                    return;
                }

                var despesa = DespesaEdicao ?? new Despesa(0, TipoDeDespesa.Codigo, data.Value, Descricao, valor, false);
                despesa.Tipo = TipoDeDespesa.Codigo;
                despesa.Data = data.Value;
                despesa.Descricao = Descricao;
                despesa.Valor = valor;
                despesa.Sync = false;

                AnexoDespesa anexo = null;
                if (Comprovante != null && AlterouComprovante)
                {
                    anexo = new AnexoDespesa(despesa.Codigointerno, despesa.Codigo, string.Empty, Comprovante.Rotacao, false, Comprovante.CaminhoFull);
                }

                var salvou = DespesaEdicao == null
                    ? await ServicoDeDespesa.Instancia.SalveDespesaAsync(despesa, anexo)
                    : await ServicoDeDespesa.Instancia.EditeDespesaAsync(despesa, anexo, AlterouComprovante);

                if (!salvou)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Não foi possível salvar a despesa.", false);
                    return;
                }

                UtilTrace.Instancia.TraceAcao(DespesaEdicao == null ? "Despesa/Nova" : "Despesa/Edição");
                VelneviaNavegacao.CarregueHome<DespesaViewModel, DespesaView>();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
