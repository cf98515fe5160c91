/*
 * Shows one service's details and, depending on the constructor flags, either lets the user choose
 * a quantity and discount to add it to a quote cart or lets them create, edit or delete the
 * service. The constructor builds `Servico` from `S.Reload()`, then copies the caller's price and
 * discount over the reloaded values. It then calls `MostreInfo` to fill the screen properties and
 * write them back into `Servico`. `PosConstrutor` and `EditarServicoExistente` configure the
 * `Navegacao` buttons, so `Navegacao` must be set before either runs. The cart callback runs only
 * through `TrateQdeInformada`; the save methods validate with `ServicoOk`, persist through
 * `ServicoDeProduto`, broadcast "Refresh" and navigate back.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views.Servicos;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Servicos;
using FenraVex.Utilidades;
using QuaroTro.Telas.ViewModels.Interfaces;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using static Enumeradores;
using System.Linq;
using FontAwesome = QuaroTro.Recursos.FontAwesome;

namespace QuaroTro.Telas.ViewModels.Servicos
{
    using Servicos = CydaTro.Objetos.Servicos;

    public class ServicoDetalhesViewModel : BaseViewModel, INavegacaoView
    {
        #region .: Variáveis :.
        /// <summary>
        /// Quantity chosen for the quote. The plus and minus commands change it, and
        /// `SetItemOrcamento` sends it to the cart.
        /// </summary>
        private int _countItensOrcamento;
        Thickness _PaddingFoto;
        string _txtNomeProduto;
        string _txtDescricaoServico;
        string _txtAtualizacao;
        string _txtValorUnitario;
        decimal _valorUnitarioServico;
        string _txtQtdeEstoque;
        decimal _valorDesconto;
        int _tipoDesconto;
        string _simboloDesconto;
        string _txtQtdeVc;
        bool _ShowCategoria;
        string _txtCategoria;
        bool _ShowEquipAss;
        string _txtEquipAss;
        bool _txtVisibleValorUnitario;
        bool _txtVisibleEntryValorUnitario;
        bool _ehNovoEditeServico;
        String _tituloPageNovoServico;
        private bool _habilitaDesconto;
        private bool _showEditarServico;
        private bool _showExcluirServico;
        #endregion
        #region .: Propriedades :.
        public int CountItensOrcamento { get => _countItensOrcamento; set => SetProperty(ref _countItensOrcamento, value); }
        Servicos Servico { get; set; }
        #endregion
        #region Construtor
        /// <summary>
        /// `addCarrinho` receives the quantity and the service when the user confirms. `fimEscolha`
        /// runs before leaving the screen, both on confirm and on back. Passing
        /// `ehNovoEditeServico` as true discards `S` and starts from an empty `Servicos`.
        /// </summary>
        public ServicoDetalhesViewModel(Servicos S, 
                                        bool HabilitaOrcamento, 
                                        int countItemOrcamento, 
                                        Func<int, Servicos, bool> addCarrinho, 
                                        Action fimEscolha,
                                        bool habilitaDesconto = true,
                                        bool ehNovoEditeServico = false)
        {
            EhNovoEditeServico = ehNovoEditeServico;
            HabilitaDesconto = habilitaDesconto;
            if (EhNovoEditeServico)
            {
                // From here on, `S` is the blank object, so the price and discount copied below
                // come from it and not from the caller.
                S = new Servicos();
            }
            Servico = S.Reload();
            // Reload está trazendo o preço valor está incorreto, sendo necessário realizar o tratamento abaixo
            if (!Servico.Preco.Equals(S.Preco))
                Servico.Preco = S.Preco;
            // Discount type and value are always copied from `S`, so values set by the caller
            // override those returned by `Reload`.
            Servico.TipoDesconto = S.TipoDesconto;
            Servico.ValorDesconto = S.ValorDesconto;
            // Sets the symbol early; `MostreInfo` sets it again from the same value.
            AlteraIconeDesconto(Servico.TipoDesconto);
            ItensView = new ObservableCollection<CelulaGenericaViewModel>();
            CountItensOrcamento = countItemOrcamento;
            HabilitaAddOrcamento = HabilitaOrcamento;
            // The unit value can only be edited when the screen is not in add-to-quote mode.
            HabilitaEdicaoValorDetalhes = !HabilitaAddOrcamento;
            AddNoCarrinho = addCarrinho;
            FimEscolha = fimEscolha;
            // The edit and delete buttons share one permission flag, so they are always shown or
            // hidden together.
            ShowEditarServico = UtilAmbiente.UserLogado.PodeEditarRemoverServico;
            ShowExcluirServico = UtilAmbiente.UserLogado.PodeEditarRemoverServico;
            // `MostreInfo` contains no await, so even without being awaited it runs to completion
            // before the constructor returns.
            MostreInfo();
        }
        /// <summary>
        /// Must run after `Navegacao` is assigned; it dereferences `Navegacao` whenever either mode
        /// flag is set. In quote mode, back only runs `FimEscolha` and leaves, without adding
        /// anything to the cart.
        /// </summary>
        public void PosConstrutor()
        {
            // Caso seja para mostrar e o usuario apenas quer ver os detalhes
            if (HabilitaAddOrcamento)
            {
                Navegacao.DesabiliteSegundoBotao();
                Navegacao.AcaoVoltar = new Action<Object>(b =>
                {
                    FimEscolha?.Invoke();
                    VelneviaNavegacao.Voltar();
                });
            }
            if (EhNovoEditeServico)
            {
                Navegacao.TextoSegundoBotao = "Salvar";
                // This path always inserts. `EditarServicoExistente` instead picks insert or
                // update by `Codigointerno`.
                Navegacao.SegundoBotao = new Command(() => SalveNovoServico());
            }
        }
        #endregion
        #region .: Propriedades de Tela :.
        public NavegacaoViewModel Navegacao { get; set; }
        public Thickness PaddingFoto
        {
            get { return _PaddingFoto; }
            set { SetProperty(ref _PaddingFoto, value); }
        }
        public string TxtNomeProduto
        {
            get { return _txtNomeProduto; }
            set { SetProperty(ref _txtNomeProduto, value); }
        }
        public string TxtDescricaoServico
        {
            get { return _txtDescricaoServico; }
            set { SetProperty(ref _txtDescricaoServico, value); }
        }
        public string TxtAtualizacao
        {
            get { return _txtAtualizacao; }
            set { SetProperty(ref _txtAtualizacao, value); }
        }
        public string TxtValorUnitario
        {
            get { return _txtValorUnitario; }
            set { SetProperty(ref _txtValorUnitario, value); }
        }
        public decimal ValorUnitarioServico
        {
            get { return _valorUnitarioServico; }
            set { SetProperty(ref _valorUnitarioServico, value); }
        }
        public string TxtQtdeEstoque
        {
            get { return _txtQtdeEstoque; }
            set { SetProperty(ref _txtQtdeEstoque, value); }
        }
        public decimal ValorDesconto
        {
            get { return _valorDesconto; }
            set => SetProperty(ref _valorDesconto, value);
        }
        public int TipoDesconto
        {
            get { return _tipoDesconto; }
            set => SetProperty(ref _tipoDesconto, value);
        }
        public string SimboloDesconto
        {
            get { return _simboloDesconto; }
            set => SetProperty(ref _simboloDesconto, value);
        }
        public string txtQtdeVc
        {
            get { return _txtQtdeVc; }
            set { SetProperty(ref _txtQtdeVc, value); }
        }
        public bool ShowCategoria
        {
            get { return _ShowCategoria; }
            set { SetProperty(ref _ShowCategoria, value); }
        }
        public string TxtCategoria
        {
            get { return _txtCategoria; }
            set { SetProperty(ref _txtCategoria, value); }
        }
        public bool ShowEquipAss
        {
            get { return _ShowEquipAss; }
            set { SetProperty(ref _ShowEquipAss, value); }
        }
        public string TxtEquipAss
        {
            get { return _txtEquipAss; }
            set { SetProperty(ref _txtEquipAss, value); }
        }
        public bool TxtVisibleValorUnitario
        {
            get { return _txtVisibleValorUnitario; }
            set { SetProperty(ref _txtVisibleValorUnitario, value); }
        }
        public bool TxtVisibleEntryValorUnitario
        {
            get { return _txtVisibleEntryValorUnitario; }
            set { SetProperty(ref _txtVisibleEntryValorUnitario, value); }
        }
        public bool EhNovoEditeServico
        {
            get { return _ehNovoEditeServico; }
            set { SetProperty(ref _ehNovoEditeServico, value); }
        }
        public String TituloPageNovoServico
        {
            get { return _tituloPageNovoServico; }
            set { SetProperty(ref _tituloPageNovoServico, value); }
        }
        public bool HabilitaDesconto
        {
            get { return _habilitaDesconto; }
            set => SetProperty(ref _habilitaDesconto, value);
        }

        public bool ShowEditarServico
        {
            get => _showEditarServico;
            set => SetProperty(ref _showEditarServico, value);
        }

        public bool ShowExcluirServico
        {
            get => _showExcluirServico;
            set => SetProperty(ref _showExcluirServico, value);
        }
        public ObservableCollection<CelulaGenericaViewModel> ItensView { get; set; }
        /// <summary>
        /// One-shot guard that is never reset, so repeated taps on `AddProduto` add the item to the
        /// cart only once per view model.
        /// </summary>
        bool _AddProduto { get; set; } = false;
        /// <summary>
        /// Each read of these command properties creates a new `Command` instance.
        /// </summary>
        public Command AddProduto => new Command(() =>
        {
            FinalizeAddProduto();
        });
        public Command EditarServico => new Command(EditarServicoExistente);
        public Command ExcluirServico => new Command(RemoverServicoExistente);

        /// <summary>
        /// Sends the current quantity to the cart through `TrateQdeInformada`, then notifies the
        /// caller and navigates back.
        /// </summary>
        void FinalizeAddProduto()
        {
            if (!_AddProduto)
            {
                _AddProduto = true;
                TrateQdeInformada(CountItensOrcamento.ToString());
                FimEscolha?.Invoke();
                VelneviaNavegacao.Voltar();
            }
        }

        public Func<int, Servicos, bool> AddNoCarrinho { get; set; }
        public Action FimEscolha { get; set; }
        #endregion
        #region Comando de controle de itens
        bool AdicionandoItem = false;
        bool RemovendoItem = false;
        public Command AddItemOrcamento => new Command(AddNovoItemOrcamento);
        public Command DelItemOrcamento => new Command(RemovaItemOrcamento);
        public Command AlteraTipoDesconto => new Command(AlterarTipoDeDesconto);
        #endregion
        #region Propriedades para Tela
        public string TxtQtdeItens
        {
            get { return _txtQtdeItens; }
            set { SetProperty(ref _txtQtdeItens, value); }
        }

        bool _HabilitaAddOrcamento;
        string _txtQtdeItens;

        public bool HabilitaAddOrcamento
        {
            get { return _HabilitaAddOrcamento; }
            set { SetProperty(ref _HabilitaAddOrcamento, value); }
        }

        bool _HabilitaEdicaoValorDetalhes;

        public bool HabilitaEdicaoValorDetalhes
        {
            get { return _HabilitaEdicaoValorDetalhes; }
            set { SetProperty(ref _HabilitaEdicaoValorDetalhes, value); }
        }

        #endregion
        #region Controle de Telas 
        /// <summary>
        /// Non-numeric, empty or null input leaves `a` at 0. For example, "12" gives 12 and "abc"
        /// gives 0. The result is then pushed to the cart with `AddCarrinho` set to true.
        /// </summary>
        public void TrateQdeInformada(String Q)
        {
            // Trava para valor numerico
            int a = 0;
            Int32.TryParse(Q, out a);
            CountItensOrcamento = a;
            SetItemOrcamento(CountItensOrcamento, true);
        }
        void MostreDadosOrcamento()
        {
            SetItemOrcamento(CountItensOrcamento, false);
        }
        void AddNovoItemOrcamento()
        {
            if (!AdicionandoItem)
            {
                AdicionandoItem = true;
                // No upper bound is applied to the quantity.
                CountItensOrcamento = CountItensOrcamento + 1;
                AdicionandoItem = false;
            }
        }
        void RemovaItemOrcamento()
        {
            if (!RemovendoItem)
            {
                RemovendoItem = true;
                // The quantity never goes below zero; at 0 this does nothing.
                if (CountItensOrcamento > 0)
                {
                    CountItensOrcamento = CountItensOrcamento - 1;
                }
                RemovendoItem = false;
            }
        }

        // Popup que muda o tipo de desconto
        private async void AlterarTipoDeDesconto()
        {
            // Index 0 means an absolute amount in R$ and index 1 means a percentage. The same 0/1
            // codes are used by `TipoDesconto` and `TrateDesconto`.
            ItemPopup result = await UtilPopup.ShowAsync(new System.Collections.Generic.List<ItemPopup>(){
                new ItemPopup(0, FontAwesome.FAMoney, "Real", "", Enumeradores.IndicadorCellView.Go),
                new ItemPopup(1, FontAwesome.FAMoney, "Porcentagem", "", Enumeradores.IndicadorCellView.Go)
            }, "Tipo de desconto");

            // A null result, such as a dismissed popup, leaves the current discount type
            // unchanged.
            if (result != null)
            {
                switch (result.Index)
                {
                    case 0:
                        TipoDesconto = 0;
                        AlteraIconeDesconto(0);
                        break;
                    case 1:
                        TipoDesconto = 1;
                        AlteraIconeDesconto(1);
                        break;
                }
            }
        }

        private void AlteraIconeDesconto(int tipoDesconto)
        {
            // Only 0 maps to "R$"; any other type shows "%".
            SimboloDesconto = tipoDesconto == 0 ? "R$" : "%";
        }

        /// <summary>
        /// Writes the values currently on screen into `Servico`, and calls the cart callback only
        /// when `AddCarrinho` is true. The quantity sent is `CountItensOrcamento`.
        /// </summary>
        void SetItemOrcamento(int Qtde, bool AddCarrinho)
        {
            TxtQtdeItens = CountItensOrcamento.ToString();
            // Atualiza o item conforme os dados atualmente na tela
            if (!String.IsNullOrWhiteSpace(ValorDesconto.ToString()))
            {
                Servico.ValorDesconto = ValorDesconto;
                Servico.TipoDesconto = TipoDesconto;
            }
            // The decimal screen value is stored as a double price; for example, 12.50m becomes
            // 12.5.
            Servico.Preco = Convert.ToDouble(ValorUnitarioServico);
            // Caso Esteja dentro de uma etapa de escolha coloca dentro do carrinho
            if (AddCarrinho)
            {
                // The boolean returned by the cart callback is not used.
                AddNoCarrinho?.Invoke(CountItensOrcamento, Servico);
            }
        }
        /// <summary>
        /// Fills every display property from `Servico`, then writes the screen values back through
        /// `MostreDadosOrcamento`.
        /// </summary>
        async Task MostreInfo()
        {
            TxtNomeProduto = UtilString.FormataNome(Servico.Titulo);
            TxtDescricaoServico = UtilString.FormataNome(Servico.Descricao);
            ValorDesconto = Servico.ValorDesconto;
            TipoDesconto = Servico.TipoDesconto;
            AlteraIconeDesconto(Servico.TipoDesconto);
            // Both branches load `ValorUnitarioServico` from `Preco`, so the real price still
            // reaches the cart when it is hidden. Only the visible text and which control is shown
            // differ.
            if (UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
            {
                ValorUnitarioServico = Convert.ToDecimal(Servico.Preco);
                TxtValorUnitario = UtilString.DoubleToMoneyBr(Servico.ValorUnitario);
                TxtVisibleValorUnitario = false;
                TxtVisibleEntryValorUnitario = true;
            }
            else
            {
                ValorUnitarioServico = Convert.ToDecimal(Servico.Preco);
                TxtValorUnitario = "R$ --";
                TxtVisibleValorUnitario = true;
                TxtVisibleEntryValorUnitario = false;
            }

            // Android gets 30 units of top padding, other systems 20.
            PaddingFoto = UtilAmbiente.SistemaOperacional == SO.Android ? new Thickness(20, 30, 20, 0) : new Thickness(20, 20, 20, 0);

            if (EhNovoEditeServico)
            {
                // `Codigointerno` 0 is treated as a service not yet saved.
                TituloPageNovoServico = Servico.Codigointerno == 0 ? "Novo Serviço" : "Editar Serviço";
            }
            // Syncs `Servico` with the screen without touching the cart.
            MostreDadosOrcamento();
        }
        #endregion
        #region .: Controle de Sistemas :.
        public void Reload(Enumeradores.Reload r, object o)
        {
            // Nao faz nada
        }
        /// <summary>
        /// For an absolute discount (type 0), the limit is unit price × quantity. With price 50 and
        /// quantity 2 the limit is 100, so 120 is reset to 0 with an alert. With quantity 0, any
        /// positive discount is rejected. For a percentage, values up to and including 100 pass.
        /// </summary>
        public async void TrateDesconto()
        {
            if (TipoDesconto == 0)
            {
                if ((decimal)ValorDesconto > (decimal)ValorUnitarioServico * (decimal)CountItensOrcamento)
                {
                    ValorDesconto = 0;
                    await UtilDisplayAlert.DisplayAlertOk("O desconto que você está dando é maior do que o valor do produto, informe outro desconto.");
                }
            }
            else
            {
                if ((decimal)ValorDesconto > 100)
                {
                    ValorDesconto = 0;
                    await UtilDisplayAlert.DisplayAlertOk("O desconto em porcentagem deve ser entre 0 e 100.");
                }
            }
        }
        #endregion
        #region .: Controle de Serviço :.
        /// <summary>
        /// Switches the screen into edit mode and hides add-to-quote. It binds save to insert or
        /// update by `Codigointerno`, then reruns `MostreInfo` so the title reflects the mode.
        /// Requires `Navegacao` to be set.
        /// </summary>
        public async void EditarServicoExistente()
        {
            EhNovoEditeServico = true;
            if (EhNovoEditeServico)
            {
                HabilitaAddOrcamento = false;
                Navegacao.TextoSegundoBotao = "Salvar";
                Navegacao.SegundoBotao = Servico.Codigointerno == 0 ? new Command(() => SalveNovoServico()) : new Command(() => SalveEdicaoServico());
            }
            await MostreInfo();
        }

        public async void RemoverServicoExistente()
        {
            if (await UtilDisplayAlert.DisplayAlertYesNo("Tem certeza que deseja excluir esse servico?", "Velnevia", "Sim", "Não"))
            {
                // Soft-deletes by `Codigointerno`; nothing happens unless the user answers "Sim".
                ServicoDeProduto.Instancia.ExcluaServicoSoftRemove(Servico.Codigointerno);
                // Caso seja excluído um serviço dentro do orçamento, remove da lista do orçamento.
                if (Servico.Id == Guid.Empty)
                    ServicoDeProduto.Instancia.RemoverServicoOrcamento(Servico.Codigointerno);

                // Returns to the previous screen only after a confirmed delete.
                VelneviaNavegacao.Voltar();
            }
        }

        /// <summary>
        /// Builds a new `Servicos` from the name, description and price fields only, so discount
        /// fields are not saved. It runs inside the progress wrapper, and any exception is shown on
        /// screen instead of propagating.
        /// </summary>
        public async void SalveNovoServico()
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                try
                {
                    UtilTrace.Instancia.TraceAcao("Servico/Novo Servico");
                    if (await ServicoOk())
                    {
                        Servicos ServicoTemp = new Servicos
                        {
                            Titulo = TxtNomeProduto,
                            Ativo = true,
                            Descricao = TxtDescricaoServico,
                            Preco = Convert.ToDouble(ValorUnitarioServico),
                            Sync = false
                        };

                        ServicoDeProduto.Instancia.InserirServicoOrcamento(ServicoTemp);
                        await UtilDisplayAlert.DisplayAlertOk("Serviço salvo com sucesso");
                        // `ServicoViewModel` listens for "Refresh" and reloads its list when it
                        // arrives.
                        MessagingCenter.Send<string>("refresh", "Refresh");
                        VelneviaNavegacao.Voltar();

                    }
                }
                catch (Exception e)
                {
                    UtilEx.MostreExTela(e);
                }
            });
        }

        /// <summary>
        /// Updates the loaded `Servico` in place rather than creating a copy, so its other fields,
        /// such as the discount written by `SetItemOrcamento`, go along with the update.
        /// </summary>
        public async void SalveEdicaoServico()
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                try
                {
                    UtilTrace.Instancia.TraceAcao("Servico/Editar Servico");
                    if (await ServicoOk())
                    {
                        Servico.Titulo = TxtNomeProduto;
                        Servico.Ativo = true;
                        Servico.Descricao = TxtDescricaoServico;
                        Servico.Preco = Convert.ToDouble(ValorUnitarioServico);
                        // `Sync` is set to false, as in `SalveNovoServico`.
                        Servico.Sync = false;

                        ServicoDeProduto.Instancia.AtualizarServicoOrcamento(Servico, true);

                        await UtilDisplayAlert.DisplayAlertOk("Serviço editado com sucesso");
                        MessagingCenter.Send<string>("refresh", "Refresh");
                        VelneviaNavegacao.Voltar();
                    }
                }
                catch (Exception e)
                {
                    UtilEx.MostreExTela(e);
                }
            });
        }

        /// <summary>
        /// Only the name is required; an empty or whitespace-only name shows an alert and blocks
        /// saving.
        /// </summary>
        public async Task<Boolean> ServicoOk()
        {

            if (String.IsNullOrWhiteSpace(TxtNomeProduto))
            {
                await UtilDisplayAlert.DisplayAlertOk("Informe o nome do serviço");
                return false;
            }
            return true;
        }
        #endregion
    }
}
