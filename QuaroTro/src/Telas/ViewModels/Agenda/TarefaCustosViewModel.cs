/*
 * Lets the user pick the products, services, additional costs and discount for either a task or an
 * invoice, showing a summary for each section and a running total. One of the two constructors
 * loads the starting costs: a saved task, or in-memory costs for a new task or a new invoice. The
 * host must then set Navegacao and call PosConstrutor, which wires the save and back buttons and
 * fills the labels. Each add command opens a picker, replaces the matching list, refreshes that
 * section's label (which ends in ShowValorTotal) and re-evaluates ShowDesconto. EhFluxoFatura
 * decides in every method whether the task lists or the invoice lists are used, and Salve either
 * persists the result through a service or hands it back through a callback.
 */
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using Xamarin.Forms;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using QuaroTro.Recursos;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class TarefaCustosViewModel : BaseViewModel, INavegacaoView
    {
        #region Ações
        /// <summary>
        /// Invoked with null by the back action set up in PosConstrutor when the user confirms
        /// leaving; no code here invokes it with a value.
        /// </summary>
        public Action<CydaTro.Objetos.Tarefa> onCustosTarefa { get; set; }
        
        /// <summary>
        /// Receives the assembled task costs from Salve when TarefaEdit is null, so the caller
        /// keeps costs for a task that is not saved yet.
        /// </summary>
        public Action<CydaTro.Objetos.CustosTemporariosNovaTarefa> onNovoCustosTarefa { get; set; }

        /// <summary>
        /// Receives the assembled invoice costs from Salve when TarefaEdit is null. The back action
        /// also invokes it with null when the user leaves.
        /// </summary>
        public Action<CustosTemporariosNovaFatura> onNovoCustosFatura { get; set; }

        #endregion

        #region Dados

        /// <summary>
        /// Set only by SetDadosTarefaEdit, from the result of Reload on the given task. When it is
        /// non-null, Salve persists through ServicoDeProduto or ServicoDeFatura instead of invoking
        /// a callback. When it is null, the ToSave builders fill task codes with 0 and task ids
        /// with Guid.Empty.
        /// </summary>
        public Tarefa TarefaEdit { get; set; }

        /// <summary>
        /// Must be assigned before PosConstrutor runs, because that method dereferences it to
        /// install the save button and the back action.
        /// </summary>
        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Assigned only in the constructors. It is true for every invoice and every task not yet
        /// saved and, for a saved task, only when the task reports PODE_EDITAR. Placeholders and
        /// the discount controls depend on it.
        /// </summary>
        private readonly bool PodeAlterar;

        private bool FluxoTarefa;

        /// <summary>
        /// Task-flow products. The list is taken by reference from the source task or temporary
        /// costs, and each picker result replaces it whole.
        /// </summary>
        private List<ProdutoAssociadoTarefa> ProdutosEscolhidos { get; set; }

        private List<ServicoAssociadoTarefa> ServicosEscolhidos { get; set; }

        /// <summary>
        /// Task-flow additional costs, converted with ToCustoAdicional from the associated costs on
        /// load. GetCustosAdicionaisToSave converts them back into association records.
        /// </summary>
        private List<ProdutoCustoAdicional> CustosAdicionais { get; set; }

        /// <summary>
        /// Snapshot of the costs the screen started with. Salve passes it to SalveCustosTarefaAsync
        /// as the original state and reads CodigoUsuarioResponsavelTarefa from it, so it must be
        /// set before a task-flow save.
        /// </summary>
        private CustosTemporariosNovaTarefa CustosOriginais { get; set; }

        /// <summary>
        /// When true, the back action leaves without asking for confirmation. It is also passed to
        /// the task pickers.
        /// </summary>
        private bool TarefaFinalizada { get; set; }

        /// <summary>
        /// Creation context, passed only to the product picker in the task flow.
        /// </summary>
        private Enumeradores.ContextoCriacaoTarefa Contexto { get; set; }

        /// <summary>
        /// The setter also calls ChangeCanExecute, because this flag is the can-execute predicate
        /// of AlteraTipoDesconto.
        /// </summary>
        public bool EnableDesconto
        {
            get => _enableDesconto; set
            {
                SetProperty(ref _enableDesconto, value);
                AlteraTipoDesconto.ChangeCanExecute();
            }
        }

        private bool _enableValorDesconto;

        public bool EnableValorDesconto
        {
            get => _enableValorDesconto; set
            {
                SetProperty(ref _enableValorDesconto, value);
            }
        }

        private CustosTemporariosNovaFatura ValoresFatura { get; set; }

        private List<ProdutoAssociadoFatura> ProdutosEscolhidosFatura { get; set; }

        private List<ServicoAssociadoFatura> ServicosEscolhidosFatura { get; set; }

        private List<ProdutoCustoAdicional> CustosAdicionaisFatura { get; set; }

        /// <summary>
        /// Set true only by the constructor branch that receives invoice costs. It switches every
        /// list, total and save path to the invoice variants.
        /// </summary>
        private bool EhFluxoFatura { get; set; }

        #endregion
        #region Comandos Publicos

        /// <summary>
        /// Each read of these properties builds a new Command around the matching add method.
        /// </summary>
        public Command addProduto => new Command(AddNovoProduto);
        public Command addServicos => new Command(AddNovoServico);
        public Command addCustosAdicionais => new Command(AddCustoAdicional);

        /// <summary>
        /// The command can run only while EnableDesconto is true. The task is awaited inside the
        /// lambda so that the popup finishes before the command body ends.
        /// </summary>
        public Command AlteraTipoDesconto => new Command(async () => await AlterarTipoDeDescontoAsync(), () => EnableDesconto);

        #endregion

        #region Dados da View
        /// <summary>
        /// Both colours are looked up in the application resource dictionary on every read. The
        /// placeholder colour marks an empty, editable section and the default colour marks a
        /// filled one.
        /// </summary>
        private Color CorTxtPlaceHolder => (Color)Xamarin.Forms.Application.Current.Resources["CorPadraoEntryPlaceHolder"];
        private Color CorTxtDefault => (Color)Xamarin.Forms.Application.Current.Resources["CorPadraoEntryTxt"];

        /// <summary>
        /// The total services take the discount as a double, so every total call goes through this
        /// conversion of the decimal Desconto.
        /// </summary>
        private double DescontoToDouble => Convert.ToDouble(Desconto);

        //PRODUTOS
        private Color _corTxtSelProduto;

        public Color corTxtSelProduto
        {
            get => _corTxtSelProduto;
            set { SetProperty(ref _corTxtSelProduto, value); }
        }

        private bool _ShowCustoDesconto;
        
        /// <summary>
        /// Set by ShowDesconto, and shown only when the user may see prices and at least one cost
        /// is chosen.
        /// </summary>
        public bool ShowCustoDesconto
        {
            get { return _ShowCustoDesconto; }
            set { SetProperty(ref _ShowCustoDesconto, value); }
        }

        #region Produtos
        private string _txtSelProduto;

        public string txtSelProduto
        {
            get => _txtSelProduto;
            set { SetProperty(ref _txtSelProduto, value); }
        }
        #endregion
        #region Servicos
        private Color _corTxtSelServico;
        public Color corTxtSelServico
        {
            get => _corTxtSelServico;
            set { SetProperty(ref _corTxtSelServico, value); }
        }

        private string _txtSelServico;

        public string txtSelServico
        {
            get => _txtSelServico;
            set { SetProperty(ref _txtSelServico, value); }
        }
        #endregion

        #region CustoAdicional
        private Color _CorTxtCustoAdicional;

        public Color CorTxtCustoAdicional
        {
            get => _CorTxtCustoAdicional;
            set { SetProperty(ref _CorTxtCustoAdicional, value); }
        }

        private string _txtCustoAdiconal;

        public string txtCustoAdicional
        {
            get => _txtCustoAdiconal;
            set { SetProperty(ref _txtCustoAdiconal, value); }
        }
        #endregion

        #region Desconto
        private int _tipoDesconto;

        /// <summary>
        /// 0 means a monetary discount and 1 a percentage, matching the popup indices in
        /// AlterarTipoDeDescontoAsync and the symbol chosen by AlteraIconeDesconto.
        /// </summary>
        public int TipoDesconto
        {
            get => _tipoDesconto;
            set { SetProperty(ref _tipoDesconto, value); }
        }
        private decimal _Desconto;

        public decimal Desconto
        {
            get => _Desconto;
            set { SetProperty(ref _Desconto, value); }
        }

        private string _simboloDesconto;

        /// <summary>
        /// Shows "R$" for a monetary discount and "%" for a percentage. Only AlteraIconeDesconto
        /// writes it.
        /// </summary>
        public string SimboloDesconto
        {
            get => _simboloDesconto;
            set { SetProperty(ref _simboloDesconto, value); }
        }

        #endregion

        #region ValorTotal

        private string _txtValor;

        /// <summary>
        /// Formatted total shown on screen. It is "R$ --" when the logged user may not see prices.
        /// </summary>
        public string txtValor
        {
            get => _txtValor;
            set { SetProperty(ref _txtValor, value); }
        }

        private string _TipoConversor;

        /// <summary>
        /// Receives a resource name string whenever the discount type is changed through the popup.
        /// </summary>
        public string TipoConversor
        {
            get => _TipoConversor;
            set { SetProperty(ref _TipoConversor, value); }
        }
        
        /// <summary>
        /// Recomputed on every read from the current lists, discount and discount type; nothing is
        /// cached. Salve uses it for the confirmation text.
        /// </summary>
        public double ValorTotal
        {
            get
            {
                if (EhFluxoFatura)
                    return ServicoDeFatura.Instancia.GetTotalCustosFatura(ProdutosEscolhidosFatura, ServicosEscolhidosFatura, CustosAdicionaisFatura, DescontoToDouble, TipoDesconto);

                return ServicoDeProduto.Instancia.GetTotalCustosTarefa(ProdutosEscolhidos, ServicosEscolhidos, CustosAdicionais, DescontoToDouble, TipoDesconto);
            }
        }

        #endregion

        #endregion

        #region Construtor & Flags

        /// <summary>
        /// Does nothing when the user may not see prices, so ShowCustoDesconto keeps its previous
        /// value. Otherwise the discount area is shown when any of the three lists of the active
        /// flow is non-empty: for example, no products, two services and no costs give true.
        /// </summary>
        private void ShowDesconto()
        {
            if (UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
            {
                if (EhFluxoFatura)
                {
                    ShowCustoDesconto = ProdutosEscolhidosFatura.Count > 0 || ServicosEscolhidosFatura.Count > 0 || CustosAdicionaisFatura.Count > 0;
                    return;
                }

                ShowCustoDesconto = ProdutosEscolhidos.Count > 0 || ServicosEscolhidos.Count > 0 || CustosAdicionais.Count > 0;
            }
        }

        /// <summary>
        /// Starts true, so the discount-type command is enabled until a constructor sets
        /// EnableDesconto.
        /// </summary>
        private bool _enableDesconto = true;

        /// <summary>
        /// Loads a saved task. The three lists are created first because SetDadosTarefaEdit appends
        /// additional costs to CustosAdicionais. Editing, the discount button and the discount
        /// value are allowed only when the task reports EdicaoTarefa.Ok.
        /// </summary>
        public TarefaCustosViewModel(Tarefa tarefa = null)
        {
            ProdutosEscolhidos = new List<ProdutoAssociadoTarefa>();
            ServicosEscolhidos = new List<ServicoAssociadoTarefa>();
            CustosAdicionais = new List<ProdutoCustoAdicional>();
            // Sets a default symbol; SetDadosTarefaEdit then replaces it with the task's own
            // discount type.
            AlteraIconeDesconto(0);
            TarefaFinalizada = (bool)tarefa.CheckOut;
            PodeAlterar = tarefa.PodeEditar == Enumeradores.EdicaoTarefa.Ok;
            EnableDesconto = PodeAlterar;
            EnableValorDesconto = PodeAlterar;
            // Must run before ShowDesconto so that the visibility check counts the task's items
            // rather than the empty lists.
            SetDadosTarefaEdit(tarefa);
            ShowDesconto();
        }

        /// <summary>
        /// Builds the screen from costs held in memory for a task or invoice that is not saved yet.
        /// Each branch runs only when its argument is non-null. Both branches set PodeAlterar.
        /// </summary>
        public TarefaCustosViewModel(CustosTemporariosNovaTarefa custosTemporarios = null, CustosTemporariosNovaFatura custosTemporariosFatura = null, bool tarefaFinalizada = false, Enumeradores.ContextoCriacaoTarefa contexto = Enumeradores.ContextoCriacaoTarefa.Nenhum)
        {
            // Builds the screen for a task or an invoice that is not saved yet.
            Contexto = contexto;

            TarefaFinalizada = tarefaFinalizada;

            // The task lists are created here because SetDadosCustosTemporariosNovaTarefa appends
            // to CustosAdicionais and only replaces the product and service lists.
            if (custosTemporarios != null)
            {
                ProdutosEscolhidos = new List<ProdutoAssociadoTarefa>();
                ServicosEscolhidos = new List<ServicoAssociadoTarefa>();
                CustosAdicionais = new List<ProdutoCustoAdicional>();
                PodeAlterar = true;
                AlteraIconeDesconto(0);
                SetDadosCustosTemporariosNovaTarefa(custosTemporarios);
                ShowDesconto();
            }

            // Invoice branch. SetDadosCustosTemporariosNovaFatura creates its own additional-cost
            // list and overwrites ValoresFatura with the received costs.
            if (custosTemporariosFatura != null)
            {
                ValoresFatura = new CustosTemporariosNovaFatura();
                // Set before ShowDesconto and before any label refresh, so those methods read the
                // invoice lists.
                EhFluxoFatura = true;
                PodeAlterar = true;
                AlteraIconeDesconto(0);
                SetDadosCustosTemporariosNovaFatura(custosTemporariosFatura);
                ShowDesconto();
            }

        }

        /// <summary>
        /// Does nothing for a null task. TarefaEdit ends up holding the result of Reload, since the
        /// new Tarefa assigned just before is replaced straight away.
        /// </summary>
        public void SetDadosTarefaEdit(Tarefa tarefa)
        {
            if (tarefa != null)
            {
                TarefaEdit = new Tarefa();
                TarefaEdit = tarefa.Reload();

                // The symbol follows the stored discount type: 0 gives "R$" and any other value
                // gives "%".
                AlteraIconeDesconto(tarefa.TipoDesconto);

                ProdutosEscolhidos = tarefa.ProdutosAssociados;

                ServicosEscolhidos = tarefa.ServicosAssociados;

                // Appends to the list made by the constructor, while products and services replace
                // their lists.
                foreach (var item in tarefa.CustosAdicionaisAssociados)
                {
                    CustosAdicionais.Add(item.ToCustoAdicional());
                }

                TipoDesconto = tarefa.TipoDesconto;
                Desconto = tarefa.Desconto;

                // Keeps the task's starting lists and discount, so that the save service can
                // compare the edited costs with them.
                CustosOriginais = new CustosTemporariosNovaTarefa
                {
                    ProdutosAssociados = tarefa.ProdutosAssociados,
                    ServicosAssociados = tarefa.ServicosAssociados,
                    CustosAdicionaisAssociados = tarefa.CustosAdicionaisAssociados,
                    Desconto = tarefa.Desconto,
                    TipoDesconto = tarefa.TipoDesconto
                };
            }
        }

        /// <summary>
        /// Expects non-null costs with a non-null CustosAdicionaisAssociados. The received object
        /// itself becomes CustosOriginais.
        /// </summary>
        public void SetDadosCustosTemporariosNovaTarefa(CustosTemporariosNovaTarefa custos)
        {
            TipoDesconto = custos.TipoDesconto;
            AlteraIconeDesconto(custos.TipoDesconto);
            Desconto = custos.Desconto;
            ProdutosEscolhidos = custos.ProdutosAssociados;
            ServicosEscolhidos = custos.ServicosAssociados;
            foreach (var item in custos.CustosAdicionaisAssociados)
            {
                CustosAdicionais.Add(item.ToCustoAdicional());
            }

            CustosOriginais = custos;
        }
        
        /// <summary>
        /// Invoice counterpart of the loader above. It creates a fresh additional-cost list, so the
        /// invoice constructor branch does not need to create one.
        /// </summary>
        public void SetDadosCustosTemporariosNovaFatura(CustosTemporariosNovaFatura custos)
        {
            TipoDesconto = custos.TipoDesconto;
            AlteraIconeDesconto(custos.TipoDesconto);
            Desconto = custos.Desconto;
            ProdutosEscolhidosFatura = custos.ProdutosAssociados;
            ServicosEscolhidosFatura = custos.ServicosAssociados;
            CustosAdicionaisFatura = new List<ProdutoCustoAdicional>();

            foreach (var item in custos.CustosAdicionaisAssociados)
            {
                CustosAdicionaisFatura.Add(item.ToCustoAdicional());
            }

            ValoresFatura = custos;
        }

        /// <summary>
        /// Must be called after Navegacao is set. It installs the save button and the back action,
        /// then fills the three section labels for the active flow.
        /// </summary>
        public void PosConstrutor()
        {

            Navegacao.SegundoBotao = new Command(Salve);
            Navegacao.TextoSegundoBotao = "Salvar";

            // The back action replaces the default navigation so that unsaved changes can be
            // confirmed first.
            Navegacao.AcaoVoltar = async obj =>
            {
                bool sair = true;

                // Only an unfinished task asks for confirmation; a finished one leaves directly.
                if (!TarefaFinalizada)
                    sair = await UtilDisplayAlert.DisplayAlertYesNo("As informações não salvas serão perdidas, deseja sair?", 
                                                                    "Velnevia", 
                                                                    "Sim", 
                                                                    "Não");

                // On leaving, both callbacks receive null, so a caller that subscribed learns that
                // no new costs were produced.
                if (sair)
                {
                    onNovoCustosFatura?.Invoke(null);
                    onCustosTarefa?.Invoke(null);
                    VelneviaNavegacao.Voltar();
                }
            };


            // Each ShowDados call also refreshes txtValor through ShowValorTotal.
            if (EhFluxoFatura)
            {
                ShowDadosProdutoFatura();
                ShowDadosServicosFatura();
                ShowDadosCustoAdicionalFatura();

            }
            else
            {
                ShowDadosProduto();
                ShowDadosServicos();
                ShowDadosCustoAdicional();
                // The discount value entry is re-enabled from PodeAlterar only in the task flow.
                EnableValorDesconto = PodeAlterar;
            }

        }

        #endregion

        #region Metodos
        /// <summary>
        /// Being async void, this method catches every exception itself and shows it on screen. The
        /// picker receives the current list, and a null result means the user cancelled, so the
        /// list and label stay as they were.
        /// </summary>
        private async void AddNovoProduto()
        {
            try
            {
                if (EhFluxoFatura)
                {
                    var produtosEscolhidos = await UtilProduto.Instancia.GetProdutosParaFatura(ProdutosEscolhidosFatura);

                    if (produtosEscolhidos != null)
                    {
                        this.ProdutosEscolhidosFatura = produtosEscolhidos;
                        ShowDadosProdutoFatura();
                    }
                }
                else
                {
                    var produtosEscolhidos = await UtilProduto.Instancia.GetProdutosParaTarefa(ProdutosEscolhidos, TarefaFinalizada, Contexto);

                    if (produtosEscolhidos != null)
                    {
                        this.ProdutosEscolhidos = produtosEscolhidos;
                        ShowDadosProduto();
                    }
                }

                // Runs even after a cancel, so the discount area always matches the current lists.
                ShowDesconto();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);

                return;
            }
        }

        /// <summary>
        /// Same pattern as AddNovoProduto, for services. The task picker also receives
        /// TarefaFinalizada.
        /// </summary>
        private async void AddNovoServico()
        {
            try
            {
                if (EhFluxoFatura)
                {
                    var servicosEscolhidos = await UtilProduto.Instancia.GetServicosParaFatura(ServicosEscolhidosFatura);

                    if (servicosEscolhidos != null)
                    {
                        this.ServicosEscolhidosFatura = servicosEscolhidos;
                        ShowDadosServicosFatura();
                    }
                }
                else
                {
                    var servicosEscolhidos = await UtilProduto.Instancia.GetServicosParaTarefa(ServicosEscolhidos, TarefaFinalizada);

                    if (servicosEscolhidos != null)
                    {
                        this.ServicosEscolhidos = servicosEscolhidos;
                        ShowDadosServicos();
                    }
                }

                ShowDesconto();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);

                return;
            }
        }

        /// <summary>
        /// Same pattern as the other add methods, for additional costs: a null picker result keeps
        /// the current list, and ShowDesconto runs afterwards.
        /// </summary>
        private async void AddCustoAdicional()
        {
            if (EhFluxoFatura)
            {
                var custosEscolhidos = await UtilProduto.Instancia.GetCustoAdicional(CustosAdicionaisFatura);

                if (custosEscolhidos != null)
                {
                    this.CustosAdicionaisFatura = custosEscolhidos;
                    ShowDadosCustoAdicionalFatura();
                }
            }
            else
            {
                var custosEscolhidos = await UtilProduto.Instancia.GetCustoAdicionalParaTarefa(CustosAdicionais, TarefaFinalizada);

                if (custosEscolhidos != null)
                {
                    this.CustosAdicionais = custosEscolhidos;
                    ShowDadosCustoAdicional();
                }
            }
            ShowDesconto();
        }

        /// <summary>
        /// Faz a mudança do que esta selecionado como produto na View
        /// </summary>
        private void ShowDadosProduto()
        {
            if (ProdutosEscolhidos.Count > 0)
            {
                corTxtSelProduto = CorTxtDefault;

                decimal valoEItens = 0;
                foreach (ProdutoAssociadoTarefa product in ProdutosEscolhidos)
                {
                    valoEItens += product.Quantidade;
                }
                string valor_total = ServicoDeProduto.Instancia.GetTotalProdutosTarefaFormatado(ProdutosEscolhidos);

                string item_singular_plural = valoEItens > 1 ? "itens" : "item";

                // Without price permission the count is still shown, but the money part is
                // replaced by "R$ --".
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                {
                    txtSelProduto = $"{valoEItens} {item_singular_plural} - R$ --";
                }
                else
                {
                    txtSelProduto = $"{valoEItens} {item_singular_plural} - {valor_total}";
                }
            }
            else if (PodeAlterar)
            {
                corTxtSelProduto = CorTxtPlaceHolder;
                txtSelProduto = "Selecione";
            }

            // Every label refresh ends with a refresh of the total, so callers never need to call
            // ShowValorTotal separately.
            ShowValorTotal();
        }

        /// <summary>
        /// Faz a mudança do que esta selecionado como serviço na View
        /// </summary>
        private void ShowDadosServicos()
        {
            if (ServicosEscolhidos.Count > 0)
            {
                corTxtSelServico = CorTxtDefault;

                int valoEItens = 0;
                foreach (ServicoAssociadoTarefa service in ServicosEscolhidos)
                {
                    valoEItens += service.Quantidade;
                }
                string valor_total = ServicoDeProduto.Instancia.GetTotalServicosTarefaFormatado(ServicosEscolhidos);

                string item_singular_plural = valoEItens > 1 ? "itens" : "item";

                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                {
                    txtSelServico = $"{valoEItens} {item_singular_plural} - R$ --";
                }
                else
                {
                    txtSelServico = $"{valoEItens} {item_singular_plural} - {valor_total}";
                }
            }
            else if (PodeAlterar)
            {
                corTxtSelServico = CorTxtPlaceHolder;
                txtSelServico = "Selecione";
            }

            ShowValorTotal();
        }

        /// <summary>
        /// Faz a mudança do que esta selecionado como Custo Adicional na View
        /// </summary>
        private void ShowDadosCustoAdicional()
        {
            if (CustosAdicionais.Count > 0)
            {
                CorTxtCustoAdicional = CorTxtDefault;

                string valor_total = ServicoDeProduto.Instancia.GetTotalCustoAdicionalFormatado(CustosAdicionais);
                string item_singular_plural = CustosAdicionais.Count > 1 ? "Itens" : "Item";


                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                {
                    txtCustoAdicional = $"{CustosAdicionais.Count} {item_singular_plural} - R$ --";
                }
                else
                {
                    txtCustoAdicional = $"{CustosAdicionais.Count} {item_singular_plural} - {valor_total}";
                }
            }
            else if (PodeAlterar)
            {
                CorTxtCustoAdicional = CorTxtPlaceHolder;
                txtCustoAdicional = "Selecione";
            }

            ShowValorTotal();
        }

        /// <summary>
        /// Invoice version of ShowDadosProduto. The quantity sum and wording are the same, but the
        /// money total comes from ServicoDeFatura.
        /// </summary>
        private void ShowDadosProdutoFatura()
        {
            if (ProdutosEscolhidosFatura.Count > 0)
            {
                corTxtSelProduto = CorTxtDefault;

                decimal valoEItens = 0;
                foreach (ProdutoAssociadoFatura product in ProdutosEscolhidosFatura)
                {
                    valoEItens += product.Quantidade;
                }
                string valor_total = ServicoDeFatura.Instancia.GetTotalProdutosFaturaFormatado(ProdutosEscolhidosFatura);

                string item_singular_plural = valoEItens > 1 ? "itens" : "item";

                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                {
                    txtSelProduto = $"{valoEItens} {item_singular_plural} - R$ --";
                }
                else
                {
                    txtSelProduto = $"{valoEItens} {item_singular_plural} - {valor_total}";
                }
            }
            else if (PodeAlterar)
            {
                corTxtSelProduto = CorTxtPlaceHolder;
                txtSelProduto = "Selecione";
            }

            ShowValorTotal();
        }

        /// <summary>
        /// Invoice version of ShowDadosServicos, with the total formatted by ServicoDeFatura.
        /// </summary>
        private void ShowDadosServicosFatura()
        {
            if (ServicosEscolhidosFatura.Count > 0)
            {
                corTxtSelServico = CorTxtDefault;

                int valoEItens = 0;
                foreach (ServicoAssociadoFatura service in ServicosEscolhidosFatura)
                {
                    valoEItens += service.Quantidade;
                }

                string valor_total = ServicoDeFatura.Instancia.GetTotalServicosFaturaFormatado(ServicosEscolhidosFatura);

                string item_singular_plural = valoEItens > 1 ? "itens" : "item";

                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                {
                    txtSelServico = $"{valoEItens} {item_singular_plural} - R$ --";
                }
                else
                {
                    txtSelServico = $"{valoEItens} {item_singular_plural} - {valor_total}";
                }
            }
            else if (PodeAlterar)
            {
                corTxtSelServico = CorTxtPlaceHolder;
                txtSelServico = "Selecione";
            }

            ShowValorTotal();
        }

        /// <summary>
        /// Invoice version of ShowDadosCustoAdicional. The total is formatted by ServicoDeProduto,
        /// the same call the task flow uses.
        /// </summary>
        private void ShowDadosCustoAdicionalFatura()
        {
            if (CustosAdicionaisFatura.Count > 0)
            {
                CorTxtCustoAdicional = CorTxtDefault;

                string valor_total = ServicoDeProduto.Instancia.GetTotalCustoAdicionalFormatado(CustosAdicionaisFatura);
                string item_singular_plural = CustosAdicionaisFatura.Count > 1 ? "Itens" : "Item";


                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                {
                    txtCustoAdicional = $"{CustosAdicionaisFatura.Count} {item_singular_plural} - R$ --";
                }
                else
                {
                    txtCustoAdicional = $"{CustosAdicionaisFatura.Count} {item_singular_plural} - {valor_total}";
                }
            }
            else if (PodeAlterar)
            {
                CorTxtCustoAdicional = CorTxtPlaceHolder;
                txtCustoAdicional = "Selecione";
            }

            ShowValorTotal();
        }

        /// <summary>
        /// Guards against re-entering Salve. It is set only after ValoresOk succeeds and is cleared
        /// in the finally block, whatever path the save takes.
        /// </summary>
        private bool Salvando = false;

        /// <summary>
        /// Ao clicar no botão Salvar, confirma os valores preenchidos
        /// </summary>
        private async void Salve()
        {
            if (Salvando)
                return;

            if (await ValoresOk())
            {
                try
                {
                    Salvando = true;
                    if (EhFluxoFatura)
                    {
                        // Builds the invoice lists, stamping each item with the task codes and an
                        // empty invoice id.
                        ObtenhaAlteracoesValoresFatura(out var Produtos, out var Servicos, out var Custos);
                        var txtValorTotal = UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos ? UtilString.DoubleToMoneyBr(ValorTotal) : "R$ --";

                        if (await UtilDisplayAlert.DisplayAlertYesNo(!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos ? "Confirmar os valores preenchidos?" : "Confirma valores no valor total de " + txtValorTotal, "Velnevia", "Sim", "Não"))
                        {
                            if (TarefaEdit != null)
                            {
                                var custos = new CustosTemporariosNovaFatura
                                {
                                    ProdutosAssociados = Produtos,
                                    ServicosAssociados = Servicos,
                                    CustosAdicionaisAssociados = Custos,
                                    Desconto = this.Desconto,
                                    TipoDesconto = TipoDesconto
                                };

                                // A non-empty message from the invoice service is treated as an
                                // error and shown. The same costs object is passed in both the new
                                // and the original positions.
                                var msg = ServicoDeFatura.Instancia.SalveCustosFatura(TarefaEdit, custos, custos, true);

                                if (!string.IsNullOrEmpty(msg))
                                {
                                    await UtilDisplayAlert.DisplayAlertOk(msg, false);
                                    return;
                                }
                                else
                                {
                                    await UtilDisplayAlert.DisplayAlertOk("Valores salvos com sucesso", false);

                                    VelneviaNavegacao.Voltar();

                                    return;
                                }
                            }
                            else
                            {
                                var custos = new CustosTemporariosNovaFatura
                                {
                                    ProdutosAssociados = Produtos,
                                    ServicosAssociados = Servicos,
                                    CustosAdicionaisAssociados = Custos,
                                    Desconto = this.Desconto,
                                    TipoDesconto = TipoDesconto
                                };

                                // No saved task exists here, so the costs go to the caller, which
                                // owns persisting them.
                                onNovoCustosFatura?.Invoke(custos);

                                await UtilDisplayAlert.DisplayAlertOk("Valores salvos com sucesso", false);

                                VelneviaNavegacao.Voltar();

                                return;
                            }
                        }
                    }
                    else
                    {
                        // Builds the task lists. Products and services are the chosen instances
                        // themselves, updated with the task codes and ids.
                        ObtenhaAlteracoes(out var Produtos, out var Servicos, out var Custos);

                        var txtValorTotal = UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos ? UtilString.DoubleToMoneyBr(ValorTotal) : "R$ --";

                        // Asks about the responsible user's stock only when the original costs
                        // carry a nonzero responsible user who differs from the logged user.
                        if (CustosOriginais.CodigoUsuarioResponsavelTarefa != 0 && CustosOriginais.CodigoUsuarioResponsavelTarefa != UtilAmbiente.UserLogado.Codigo)
                        {
                            await UtilDisplayAlert.DisplayAlertYesNo("Você está incluindo produtos em uma tarefa da qual outro colaborador é responsável, deseja atribuir esses produtos ao estoque deste colaborador antes?", "Velnevia", "Sim", "Não");
                        }

                        if (await UtilDisplayAlert.DisplayAlertYesNo(!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos ? "Confirmar os valores preenchidos?" : "Confirma valores no valor total de " + txtValorTotal, "Velnevia", "Sim", "Não"))
                        {
                            if (TarefaEdit != null)
                            {
                                var custos = new CustosTemporariosNovaTarefa
                                {
                                    ProdutosAssociados = Produtos,
                                    ServicosAssociados = Servicos,
                                    CustosAdicionaisAssociados = Custos,
                                    Desconto = this.Desconto,
                                    TipoDesconto = TipoDesconto
                                };

                                // A non-empty message is an error, except "SEM_TAREFA", which is
                                // treated like success: the success message is shown and the
                                // screen navigates back.
                                var msg = await ServicoDeProduto.Instancia.SalveCustosTarefaAsync(TarefaEdit, custos, CustosOriginais, true);

                                if (!string.IsNullOrEmpty(msg) && msg != "SEM_TAREFA")
                                {
                                    await UtilDisplayAlert.DisplayAlertOk(msg, false);
                                    return;
                                }
                                else
                                {
                                    await UtilDisplayAlert.DisplayAlertOk("Valores salvos com sucesso", false);

                                    VelneviaNavegacao.Voltar();

                                    return;
                                }
                            }
                            else
                            {
                                var custos = new CustosTemporariosNovaTarefa
                                {
                                    ProdutosAssociados = Produtos,
                                    ServicosAssociados = Servicos,
                                    CustosAdicionaisAssociados = Custos,
                                    Desconto = this.Desconto,
                                    TipoDesconto = TipoDesconto
                                };

                                // No saved task exists here, so the task costs go to the caller
                                // through onNovoCustosTarefa.
                                onNovoCustosTarefa?.Invoke(custos);

                                await UtilDisplayAlert.DisplayAlertOk("Valores salvos com sucesso", false);

                                VelneviaNavegacao.Voltar();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is first passed to TrateExcessao. A message containing
                    // "Estoque" is then shown from the text after its first colon: for example,
                    // "Estoque: sem saldo" shows " sem saldo". Any other exception is shown
                    // through MostreExTela.
                    UtilExcessao.TrateExcessao(ex, false);

                    if (ex.Message.Contains("Estoque"))
                    {
                        await UtilDisplayAlert.DisplayAlertOk(ex.Message.Split(':')[1], false);
                        return;
                    }

                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    Salvando = false;
                }
            }
        }

        /// <summary>
        /// Faz a mudança no que esta inserido como valor total na View
        /// </summary>
        private void ShowValorTotal()
        {
            if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
            {
                txtValor = $"R$ --";
                return;
            }

            if (EhFluxoFatura)
            {
                txtValor = ServicoDeFatura.Instancia.GetTotalCustosFaturaFormatado(ProdutosEscolhidosFatura, ServicosEscolhidosFatura, CustosAdicionaisFatura, DescontoToDouble, TipoDesconto);
                return;
            }

            txtValor = ServicoDeProduto.Instancia.GetTotalCustosTarefaFormatado(ProdutosEscolhidos, ServicosEscolhidos, CustosAdicionais, DescontoToDouble, TipoDesconto);
        }

        /// <summary>
        /// Does nothing for any reload kind or payload.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
        }

        /// <summary>
        /// Faz o tratamento do tipo do Desconto
        /// </summary>
        public async void TrateDesconto()
        {
            // The total is computed with the discount already applied, so a total of zero or less
            // means the discount reached or passed the sum of the items.
            double Total = EhFluxoFatura ? ServicoDeFatura.Instancia.GetTotalCustosFatura(ProdutosEscolhidosFatura, ServicosEscolhidosFatura, CustosAdicionaisFatura, DescontoToDouble, TipoDesconto) : ServicoDeProduto.Instancia.GetTotalCustosTarefa(ProdutosEscolhidos, ServicosEscolhidos, CustosAdicionais, DescontoToDouble, TipoDesconto);

            if (TipoDesconto == 0)
            {
                if (Total <= 0)
                {
                    Desconto = 0;
                    await UtilDisplayAlert.DisplayAlertOk("O desconto que você está dando é maior do que o valor total, informe outro desconto.", false);
                }
            }
            else
            {
                if (DescontoToDouble > 100)
                {
                    Desconto = 0;
                    await UtilDisplayAlert.DisplayAlertOk("O desconto em porcentagem deve ser entre 0 e 100.", false);
                }
            }

            ShowValorTotal();
        }

        /// <summary>
        /// Altera o tipo do desconto selecionado de acordo com o que o Usuario escolhe entre Porcentagem e Monetário
        /// </summary>
        private async Task AlterarTipoDeDescontoAsync()
        {
            try
            {
                if (!PodeAlterar)
                {
                    await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa(false);
                    return;
                }

                var tipo = await UtilPopup.ShowAsync(new List<ItemPopup>
                {
                new ItemPopup(0, FontAwesome.FAMoney, "Monetário", "", Enumeradores.IndicadorCellView.Nenhum , null) ,
                new ItemPopup(1, FontAwesome.FAMoney, "Porcentagem", "", Enumeradores.IndicadorCellView.Nenhum, null)
                },
                "Tipo de desconto"
                );

                // A null result means the popup was dismissed, and then nothing changes.
                if (tipo != null)
                {
                    switch (tipo.Index)
                    {
                        case 0:
                            TipoDesconto = 0;
                            AlteraIconeDesconto(0);
                            TipoConversor = "StaticResource conversorMoedaEPorcentagem";
                            // TrateDesconto is async void, so it runs its alert without being
                            // awaited here.
                            TrateDesconto();
                            break;
                        case 1:
                            TipoDesconto = 1;
                            AlteraIconeDesconto(1);
                            TipoConversor = "StaticResource conversorMoeda";
                            TrateDesconto();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Altera o Icone baseado no Tipo de desconto
        /// 0 - Monetario
        /// 1 - Porcentagem
        /// </summary>
        /// <param name="tipoDesconto"></param>
        private void AlteraIconeDesconto(int tipoDesconto)
        {
            SimboloDesconto = tipoDesconto == 0 ? "R$" : "%";
        }

        /// <summary>
        /// Verifica os valores na tela para salvar
        /// </summary>
        /// <returns></returns>
        private async Task<bool> ValoresOk()
        {
            try
            {                
                // The invoice branch returns before the task checks, so only one flow is ever
                // validated.
                if (EhFluxoFatura)
                {
                    if (ProdutosEscolhidosFatura.Count > 0)
                    {
                        foreach (var product in ProdutosEscolhidosFatura)
                        {
                            if (product.DescontoTipo == 0 && product.DescontoValor > Convert.ToDecimal(product.ValorUnitario) * product.Quantidade)
                            {
                                await UtilDisplayAlert.DisplayAlertOk("O desconto que você está dando ao produto " + product.NomeProduto + " é maior do que o valor total do mesmo, informe outro desconto neste produto.", false);
                                return false;
                            }
                        }
                    }

                    if (ServicosEscolhidosFatura.Count > 0)
                    {
                        foreach (var service in ServicosEscolhidosFatura)
                        {
                            if (service.DescontoTipo == 0 && service.DescontoValor > Convert.ToDecimal(service.ValorUnitario) * service.Quantidade)
                            {
                                await UtilDisplayAlert.DisplayAlertOk("O desconto que você está dando ao serviço " + service.TituloServico + " é maior do que o valor total do mesmo, informe outro desconto neste serviço.", false);
                                return false;
                            }
                        }
                    }

                    return true;
                }

                #region Produtos
                if (ProdutosEscolhidos.Count > 0)
                {
                    foreach (var product in ProdutosEscolhidos)
                    {
                        // The check is skipped for a zero discount. Otherwise a monetary discount
                        // fails when it exceeds ValorUnitario times Quantidade.
                        if (product.DescontoValor > 0 && product.DescontoTipo == 0 && product.DescontoValor > Convert.ToDecimal(product.ValorUnitario)* product.Quantidade)
                        {
                            await UtilDisplayAlert.DisplayAlertOk("O desconto que você está dando ao produto " + product.NomeProduto + " é maior do que o valor total do mesmo, informe outro desconto neste produto.", false);
                            return false;
                        }
                    }
                }
                #endregion
                #region Servicos
                if (ServicosEscolhidos.Count > 0)
                {
                    foreach (var service in ServicosEscolhidos)
                    {
                        if (service.DescontoValor > 0 && service.DescontoTipo == 0 && service.DescontoValor > Convert.ToDecimal(service.ValorUnitario) * service.Quantidade)
                        {
                            await UtilDisplayAlert.DisplayAlertOk("O desconto que você está dando ao serviço " + service.TituloServico + " é maior do que o valor total do mesmo, informe outro desconto neste serviço.", false);
                            return false;
                        }
                    }
                }
                #endregion

                return true;
            }
            catch (Exception ex)
            {
                UtilDisplayAlert.DisplayAlertOk("Ocorreu um problema ao verificar os valores inseridos.", false);

                UtilExcessao.TrateExcessao(ex, false);
                return false;
            }
        }

        /// <summary>
        /// Retorna, em parâmetros de saída, as listas de acordo com o que o usuario alterou na tarefa
        /// </summary>
        /// <param name="Produtos"></param>
        /// <param name="Servicos"></param>
        /// <param name="Custos"></param>
        private void ObtenhaAlteracoes(out List<ProdutoAssociadoTarefa> Produtos, out List<ServicoAssociadoTarefa> Servicos, out List<CustoAdicionalAssociadoTarefa> Custos)
        {
            Produtos = GetProdutosToSave(TarefaEdit);
            Servicos = GetServicosToSave(TarefaEdit);
            Custos = GetCustosAdicionaisToSave(TarefaEdit);
        }

        /// <summary>
        /// Invoice counterpart of ObtenhaAlteracoes. It still reads the task codes from TarefaEdit,
        /// and every invoice id is set to Guid.Empty.
        /// </summary>
        private void ObtenhaAlteracoesValoresFatura(out List<ProdutoAssociadoFatura> Produtos, out List<ServicoAssociadoFatura> Servicos, out List<CustoAdicionalAssociadoFatura> Custos)
        {
            Produtos = GetProdutosFaturaToSave(TarefaEdit);
            Servicos = GetServicosFaturaToSave(TarefaEdit);
            Custos = GetCustosAdicionaisFaturaToSave(TarefaEdit);
        }

        /// <summary>
        /// Reponsavel por criar e associar os Custos Adicionais à tarefa para ser salvo
        /// </summary>
        /// <returns></returns>
        private List<CustoAdicionalAssociadoTarefa> GetCustosAdicionaisToSave(Tarefa tarefa)
        {
            var Custos = new List<CustoAdicionalAssociadoTarefa>();
            foreach (ProdutoCustoAdicional customAdd in CustosAdicionais)
            {
                Custos.Add(
                    new CustoAdicionalAssociadoTarefa
                    {
                        CodigoApp = 0,
                        CustoAdicionalId = customAdd.Id,
                        TarefaId = tarefa != null && !string.IsNullOrEmpty(tarefa.Guid) ? new Guid(tarefa.Guid) : Guid.Empty,
                        Codigo = customAdd.Codigo,
                        CodigoCustoApp = customAdd.CodigoApp,
                        CodigoAppTarefa = tarefa != null ? tarefa.CodigoInterno : 0,
                        CodigoTarefa = tarefa != null ? tarefa.CodigoTarefa : 0,
                        DataAdd = customAdd.DataAdd,
                        DescricaoCusto = customAdd.Descricao,
                        Quantidade = 1,
                        ValorUnitario = customAdd.Valor
                    }
                );
            }

            return Custos;
        }

        /// <summary>
        /// Reponsavel por criar e associar os Produto à tarefa para ser salvo
        /// </summary>
        /// <returns></returns>
        private List<ProdutoAssociadoTarefa> GetProdutosToSave(Tarefa tarefa)
        {
            var Produtos = new List<ProdutoAssociadoTarefa>();

            foreach (var produto in ProdutosEscolhidos)
            {
                produto.CodigoTarefaApp = tarefa != null ? tarefa.CodigoInterno : 0;
                produto.TarefaId = tarefa != null && !string.IsNullOrEmpty(tarefa.Guid) ? new Guid(tarefa.Guid) : Guid.Empty;
                produto.CodigoTarefa = tarefa != null ? tarefa.CodigoTarefa : 0;
                Produtos.Add(produto);
            }

            return Produtos;
        }

        /// <summary>
        /// Reponsavel por criar e associar os Serviço à tarefa para ser salvo
        /// </summary>
        /// <returns></returns>
        private List<ServicoAssociadoTarefa> GetServicosToSave(Tarefa tarefa)
        {
            var Servicos = new List<ServicoAssociadoTarefa>();
            foreach (var servico in ServicosEscolhidos)
            {
                servico.CodigoTarefaApp = tarefa != null ? tarefa.CodigoInterno : 0;
                servico.TarefaId = tarefa != null && !string.IsNullOrEmpty(tarefa.Guid) ? new Guid(tarefa.Guid) : Guid.Empty;
                servico.CodigoTarefa = tarefa != null ? tarefa.CodigoTarefa : 0;
                Servicos.Add(servico);
            }

            return Servicos;
        }

        /// <summary>
        /// Invoice counterpart of GetCustosAdicionaisToSave. It builds new records with a quantity
        /// of 1 and an empty invoice id.
        /// </summary>
        private List<CustoAdicionalAssociadoFatura> GetCustosAdicionaisFaturaToSave(Tarefa tarefa)
        {
            var Custos = new List<CustoAdicionalAssociadoFatura>();
            foreach (ProdutoCustoAdicional customAdd in CustosAdicionaisFatura)
            {
                Custos.Add(
                    new CustoAdicionalAssociadoFatura
                    {
                        CodigoApp = 0,
                        CustoAdicionalId = customAdd.Id,
                        TarefaId = tarefa != null && !string.IsNullOrEmpty(tarefa.Guid) ? new Guid(tarefa.Guid) : Guid.Empty,
                        Codigo = customAdd.Codigo,
                        CodigoCustoApp = customAdd.CodigoApp,
                        CodigoAppTarefa = tarefa != null ? tarefa.CodigoInterno : 0,
                        CodigoTarefa = tarefa != null ? tarefa.CodigoTarefa : 0,
                        DataAdd = customAdd.DataAdd,
                        DescricaoCusto = customAdd.Descricao,
                        Quantidade = 1,
                        ValorUnitario = customAdd.Valor,
                        FaturaId = Guid.Empty,
                    }
                );
            }

            return Custos;
        }

        /// <summary>
        /// Stamps each chosen invoice product in place with the task codes and id and an empty
        /// invoice id, then collects the same instances into a new list.
        /// </summary>
        private List<ProdutoAssociadoFatura> GetProdutosFaturaToSave(Tarefa tarefa)
        {
            var Produtos = new List<ProdutoAssociadoFatura>();

            foreach (var produto in ProdutosEscolhidosFatura)
            {
                produto.CodigoTarefaApp = tarefa != null ? tarefa.CodigoInterno : 0;
                produto.FaturaId = Guid.Empty;
                produto.TarefaId = tarefa != null && !string.IsNullOrEmpty(tarefa.Guid) ? new Guid(tarefa.Guid) : Guid.Empty;
                produto.CodigoTarefa = tarefa != null ? tarefa.CodigoTarefa : 0;
                Produtos.Add(produto);
            }

            return Produtos;
        }

        /// <summary>
        /// Stamps each chosen invoice service in place, in the same way as GetProdutosFaturaToSave,
        /// and collects the same instances into a new list.
        /// </summary>
        private List<ServicoAssociadoFatura> GetServicosFaturaToSave(Tarefa tarefa)
        {
            var Servicos = new List<ServicoAssociadoFatura>();
            foreach (var servico in ServicosEscolhidosFatura)
            {
                servico.CodigoTarefaApp = tarefa != null ? tarefa.CodigoInterno : 0;
                servico.FaturaId = Guid.Empty;
                servico.TarefaId = tarefa != null && !string.IsNullOrEmpty(tarefa.Guid) ? new Guid(tarefa.Guid) : Guid.Empty;
                servico.CodigoTarefa = tarefa != null ? tarefa.CodigoTarefa : 0;
                Servicos.Add(servico);
            }

            return Servicos;
        }
        #endregion
    }
}
