/*
 * Drives a screen that creates or edits a quote: a chosen client or a typed requester, products,
 * services, additional costs, contacts, a discount, notes and a running total. The constructor
 * takes a ContextoDeOrcamento, creates empty lists and calls Inicie. Inicie loads state through
 * Configure and then refreshes every label through StartTela. PosConstrutor must run after
 * Navegacao is set, to wire the save button and the back confirmation. Each picker command
 * replaces a list on a non-null result and re-renders its label and the total. Salve validates,
 * builds the quote with stamped child lists, records changes, saves, broadcasts a reload and
 * navigates back.
 */
using QuaroTro.UtilUx;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels.Interfaces;
using Xamarin.Forms;
using QuaroTro.Recursos;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Produto
{
    public class NovoOrcamentoViewModel: BaseViewModel, INavegacaoView
    {
        #region Variaveis
        /// <summary>
        /// Invoked with the saved quote after a confirmed save, and with null when the user
        /// confirms leaving through the back action.
        /// </summary>
        public Action<ProdutoOrcamento> onNovoOrcamento { get; set; }
        /// <summary>
        /// Says whether an existing quote is being edited (OrcamentoEdit non-null) and which mode
        /// the screen runs in (Avulso, ViaCliente, ViaTarefa). It also carries the quote, task and
        /// client codes that almost every decision below reads.
        /// </summary>
        private ContextoDeOrcamento Contexto { get; set; }
        public NavegacaoViewModel Navegacao {get;set;}
        public DateTime DataOrcamento { get; set; }
        /// <summary>
        /// Starts empty; when editing, SetInfoByEdicao points it at the edited quote's own Produtos
        /// list rather than filling it.
        /// </summary>
        public List<ProdutoAssociadoOrcamento> ProdutosAtuais { get; set; }
        /// <summary>
        /// Both colors are read from the application resource dictionary on every access. The
        /// placeholder color marks an empty picker and the default color marks a filled one.
        /// </summary>
        private Color CorTxtPlaceHolder => (Color)Application.Current.Resources["CorPadraoEntryPlaceHolder"];
        private Color CorTxtDefault => (Color)Application.Current.Resources["CorPadraoEntryTxt"];
        /// <summary>
        /// Recomputed on every read from the current products, services, costs and discount, so it
        /// always reflects the latest lists. Salve and ShowDadosCustoAdicional read it directly.
        /// </summary>
        public double ValorTotal => ServicoDeProduto.Instancia.GetTotalOrcamento(ProdutosEscolhidos, ServicosEscolhidos, CustosAdicionais, DescontoToDouble, TipoDesconto);
        private string _txtTituloView;
        public string txtTituloView { get => _txtTituloView; set => SetProperty(ref _txtTituloView, value, nameof(txtTituloView)); }
        private string _txtDataOrcamento;
        /// <summary>
        /// Filled in StartTela from Contexto.TituloNovoOrcamento, not formatted from DataOrcamento.
        /// </summary>
        public string txtDataOrcamento { get => _txtDataOrcamento; set => SetProperty(ref _txtDataOrcamento, value, nameof(txtDataOrcamento)); }
        private string _txtValor;
        /// <summary>
        /// Holds either the formatted total or "R$ --" when the logged user may not see prices;
        /// only ShowValorTotal writes it.
        /// </summary>
        public string txtValor { get => _txtValor; set => SetProperty(ref _txtValor, value, nameof(txtValor)); }

        private int _tipoDesconto;
        /// <summary>
        /// 0 means a money discount and 1 a percentage, as AlteraIconeDesconto and TrateDesconto
        /// read it. Setting it does not refresh the total, so callers follow it with TrateDesconto
        /// or ShowValorTotal.
        /// </summary>
        public int TipoDesconto { get => _tipoDesconto; set => SetProperty(ref _tipoDesconto, value); }

        private string _simboloDesconto;
        /// <summary>
        /// "R$" for money mode and "%" for percentage mode, set only through AlteraIconeDesconto.
        /// </summary>
        public string SimboloDesconto { get => _simboloDesconto; set => SetProperty(ref _simboloDesconto, value); }
        #endregion

        #region Cliente
        /// <summary>
        /// Null means the quote uses the typed requester name in txtSolicitante instead;
        /// OrcamentoOk demands one or the other.
        /// </summary>
        private Cliente ClienteEscolhido { get; set; }
        private bool _ShowAddCliente;

        /// <summary>
        /// Kept opposite to ShowAddSolicitante by Setcliente, HabilitaDadosCliente and
        /// HabilitaDadosLead; MostreDadosSolicitante may change it on its own in Avulso mode.
        /// </summary>
        public bool ShowAddCliente
        {
            get => _ShowAddCliente;
            set
            {
                SetProperty(ref _ShowAddCliente, value, nameof(ShowAddCliente));
            }
        }

        private string _txtSelCliente;

        public string txtSelCliente
        {
            get => _txtSelCliente;
            set => SetProperty(ref _txtSelCliente, value, nameof(txtSelCliente));
        }

        private Color _corTxtSelCliente;
        public Color corTxtSelCliente
        {
            get => _corTxtSelCliente;
            set => SetProperty(ref _corTxtSelCliente, value, nameof(corTxtSelCliente));
        }

        private string _faSelCliente;
        /// <summary>
        /// Icon glyph of the client picker: a chevron when no client is set, so a tap searches, and
        /// a cross when one is set, so a tap clears, matching EscolhaCliente.
        /// </summary>
        public string faSelCliente
        {
            get => _faSelCliente;
            set => SetProperty(ref _faSelCliente, value, nameof(faSelCliente));
        }

        private bool _enableSolicitante;

        /// <summary>
        /// True only while creating a new quote; ShowDadosCliente recomputes it on every call.
        /// </summary>
        public bool enableSolicitante
        {
            get => _enableSolicitante;
            set => SetProperty(ref _enableSolicitante, value, nameof(enableSolicitante));
        }

        private bool _temOrcamento;
        /// <summary>
        /// Only Setcliente sets this, so it stays false until a client is applied.
        /// </summary>
        public bool temOrcamento
        {
            get => _temOrcamento;
            set => SetProperty(ref _temOrcamento, value, nameof(temOrcamento));
        }
        private bool _habilitaEmail;
        /// <summary>
        /// Computed in two places with different rules: Setcliente checks the edited quote's
        /// Codigo, while ShowDadosCliente's clearing branch loads the stored quote and uses its
        /// Sync flag.
        /// </summary>
        public bool habilitaEmail
        {
            get => _habilitaEmail;
            set => SetProperty(ref _habilitaEmail, value, nameof(habilitaEmail));
        }
        private bool _ShowContatosCliente;

        public bool ShowContatosCliente
        {
            get => _ShowContatosCliente;
            set => SetProperty(ref _ShowContatosCliente, value, nameof(ShowContatosCliente));
        }

        /// <summary>
        /// Assigned only in ShowDadosCliente, and only for a new quote not tied to a task. For
        /// edits and task quotes the client cannot be changed through this command.
        /// </summary>
        public Command addCliente { get; set; }
        /// <summary>
        /// These expression-bodied commands build a new Command instance on every read.
        /// </summary>
        public Command showAlteracoes => new Command(MostreAlteracoes);
        public Command enviePorEmail => new Command(EnvieOrcamentoPorEmail);
        public Command AlteraTipoDesconto => new Command(AlterarTipoDeDesconto);
        /// <summary>
        /// Shares the quote being edited; any exception is shown on screen instead of escaping the
        /// command handler.
        /// </summary>
        private void EnvieOrcamentoPorEmail()
        {
            try
            {
                UtilOrcamento.Instancia.ShareOrcamento(Contexto.OrcamentoEdit);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        /// <summary>
        /// Shows the change history kept on the edited quote.
        /// </summary>
        private void MostreAlteracoes()
        {
            UtilOrcamento.Instancia.MostreAlteracoesDoOrcamento(Contexto.OrcamentoEdit, false);
        }
        /// <summary>
        /// Works as a toggle. With no client it opens the client search and applies a non-null
        /// result; with a client set it clears it. A cancelled search returns null and leaves
        /// everything as it was.
        /// </summary>
        private async void EscolhaCliente()
        {
            
            if (ClienteEscolhido == null)
            {
                Cliente Cli = await PesquisaItem.Instancia.PesquiseCliente(false);
                if (Cli != null)
                {
                    ShowDadosCliente(Cli);
                }
            }
            else
            {
                ShowDadosCliente(null);
            }

        }
        /// <summary>
        /// Records the client and switches the screen to client mode. It also recomputes
        /// temOrcamento and habilitaEmail: e-mail needs an edited quote with a positive Codigo plus
        /// the user's share permission.
        /// </summary>
        private void Setcliente(Cliente C)
        {
            temOrcamento = Contexto.OrcamentoEdit != null;
            habilitaEmail = Contexto.OrcamentoEdit != null && Contexto.OrcamentoEdit.Codigo > 0 &&
                            UtilAmbiente.UserLogado.PodeCompartilharOrcamento;
            ClienteEscolhido = C;
            ShowAddSolicitante = C == null;
            ShowAddCliente = C != null;
        }
        /// <summary>
        /// A null client resets the picker to its "Selecione" placeholder, hides the contact
        /// section and forgets the client. A client is applied through Setcliente and shown by its
        /// formatted name. Both paths then refresh addCliente and enableSolicitante.
        /// </summary>
        private void ShowDadosCliente(Cliente C=null)
        {
            if (C == null)
            {
                txtSelCliente = "Selecione";
                corTxtSelCliente = CorTxtPlaceHolder;
                faSelCliente = FontAwesome.FAChevronRight;
                ShowContatosCliente = false;
                ClienteEscolhido = null;
                // Short-circuit order matters: the stored quote is loaded only when
                // CodigoOrcamento is positive, the service exists and sharing is allowed. For
                // example, CodigoOrcamento 0 gives false without any lookup, and a positive code
                // gives the loaded quote's Sync flag.
                habilitaEmail = (Contexto.CodigoOrcamento > 0 && ServicoDeProduto.Instancia != null && UtilAmbiente.UserLogado.PodeCompartilharOrcamento) ? ServicoDeProduto.Instancia.GetOrcamento(Contexto.CodigoOrcamento).Sync : false;
            }
                
            else
            {
                Setcliente(C);
                txtSelCliente = UtilString.FormataNome(C.Nome);
                corTxtSelCliente = CorTxtDefault;
                faSelCliente = FontAwesome.FATimes;
                ShowContatosCliente = true;
            }

            if (Contexto.OrcamentoEdit == null && Contexto.CodigoTarefa == 0)
            {
                addCliente = new Command(EscolhaCliente);
            }
               
            
            enableSolicitante = Contexto.OrcamentoEdit == null;
        }



        /// <summary>
        /// 0 selects client mode and any other value selects requester (lead) mode. selectedButton
        /// is true when the user taps the radio; that also clears the contacts. For a task quote, a
        /// tap toward requester mode is refused with an alert and sent back to client mode. Calls
        /// from code pass false and are never refused.
        /// </summary>
        public void ShowDadosRadioSelect(int radioSelect, bool selectedButton = false)
        {
            if (radioSelect == 0)
            {
                HabilitaDadosCliente(selectedButton);
            }
            else
            {
                if (Contexto.CodigoTarefa > 0)
                {
                    if (selectedButton)
                    {
                        UtilDisplayAlert.DisplayAlertOk(
                            "Só é possível criar um orçamento para uma tarefa com cliente.");
                        HabilitaDadosCliente(selectedButton);
                        return;
                    }
                }
                HabilitaDadosLead(selectedButton);
            }

        }

        /// <summary>
        /// Shows the client section, optionally empties Contatos, and always refreshes the contacts
        /// label so it matches the list.
        /// </summary>
        private void HabilitaDadosCliente(bool limpaContatos= false)
        {
            ShowAddSolicitante = false;
            ShowAddCliente = true;
            if (limpaContatos)
                Contatos.Clear();
            MostreDadosContato();
        }
        /// <summary>
        /// Mirror of HabilitaDadosCliente for requester mode, with the same optional clearing of
        /// contacts.
        /// </summary>
        private void HabilitaDadosLead(bool limpaContatos= false)
        {
            ShowAddCliente = false;
            ShowAddSolicitante = true;
            if (limpaContatos)
                Contatos.Clear();
            MostreDadosContato();
        }
        #endregion

        #region Solicitante
        private bool _ShowAddSolicitante;

        public bool ShowAddSolicitante
        {
            get => _ShowAddSolicitante;
            set
            {
                SetProperty(ref _ShowAddSolicitante, value, nameof(ShowAddSolicitante));
            }
        }

        private bool _ShowRadioButton;

        public bool ShowRadioButton
        {
            get => _ShowRadioButton;
            set
            {
                SetProperty(ref _ShowRadioButton, value, nameof(ShowRadioButton));
            }
        }


        private string _txtSolicitante;

        public string txtSolicitante
        {
            get => _txtSolicitante;
            set
            {
                SetProperty(ref _txtSolicitante, value, nameof(txtSolicitante));
            }
        }

        /// <summary>
        /// Static, so every instance of this view model shares one semaphore; each text-change
        /// handler waits up to one minute for it before running.
        /// </summary>
        private static readonly SemaphoreSlim LockTxtchangeSol = new SemaphoreSlim(1);
        private static readonly TimeSpan LockTxtchangeSolTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Runs on requester text changes and serialises them, so two quick edits are handled one
        /// after another. The finally block always releases the semaphore.
        /// </summary>
        public async Task TrateTxtChangeSolicitante()
        {
            await LockTxtchangeSol.WaitAsync(LockTxtchangeSolTimeout);
            try
            {
                MostreDadosSolicitante(txtSolicitante, true);
            }
            finally
            {
                LockTxtchangeSol.Release();
            }
        }
        /// <summary>
        /// Acts only in Avulso mode and only when ValidaAddCliente is true. It hides the client
        /// section while requester text exists: typing any character sets ShowAddCliente to false,
        /// and emptying the field sets it back to true. StartTela calls it with validation off, so
        /// it changes nothing there.
        /// </summary>
        private void MostreDadosSolicitante(string txt = "", bool ValidaAddCliente= false)
        {
            if (Contexto.Contexto == Enumeradores.ContextoNovoOrcamento.Avulso)
            {
                if (ValidaAddCliente)
                    ShowAddCliente = string.IsNullOrEmpty(txt);
            }
        }
        #endregion
        #region Produtos



        public Command addProduto => new Command(AddNovoProduto);
        public Command addServicos => new Command(AddNovoServico);
        /// <summary>
        /// These lists belong to this view model. Pickers replace them wholesale with new lists,
        /// while Reload clears them in place before reloading.
        /// </summary>
        private List<ProdutoAssociadoOrcamento> ProdutosEscolhidos { get; set; }
        private List<ServicoAssociadoOrcamento> ServicosEscolhidos { get; set; }
        private List<ProdutoCustoAdicional> CustosAdicionais { get; set; }
        /// <summary>
        /// The quote's contacts. They are converted to ContatoGenerico for the contact picker and
        /// back again afterwards.
        /// </summary>
        private List<ProdutoOrcamentoContato> Contatos { get; set; }
        private Color _corTxtSelProduto;

        public Color corTxtSelProduto
        {
            get => _corTxtSelProduto;
            set => SetProperty(ref _corTxtSelProduto, value, nameof( corTxtSelProduto));
        }

        private string _txtSelProduto;

        public string txtSelProduto
        {
            get => _txtSelProduto;
            set => SetProperty(ref _txtSelProduto, value, nameof(txtSelProduto));
        }


        private Color _corTxtSelServico;

        public Color corTxtSelServico
        {
            get => _corTxtSelServico;
            set => SetProperty(ref _corTxtSelServico, value, nameof(corTxtSelServico));
        }

        private string _txtSelServico;

        public string txtSelServico
        {
            get => _txtSelServico;
            set => SetProperty(ref _txtSelServico, value, nameof(txtSelServico));
        }

        /// <summary>
        /// Stored as decimal for binding; DescontoToDouble converts it for every total calculation.
        /// </summary>
        private decimal _Desconto;
        public decimal Desconto
        {
            get => _Desconto;
            set
            {
                SetProperty(ref _Desconto, value, nameof(Desconto));
            }
        }
        
        private bool _ShowCustoDesconto;

        /// <summary>
        /// Shows the discount and additional-cost area; only ShowCustosAdicionais changes it.
        /// </summary>
        public bool ShowCustoDesconto
        {
            get => _ShowCustoDesconto;
            set { SetProperty(ref _ShowCustoDesconto, value, nameof(ShowCustoDesconto)); }
        }

        private double DescontoToDouble => Convert.ToDouble(Desconto);

        private string _TipoConversor;

        /// <summary>
        /// Holds the text of a converter resource name; only AlterarTipoDeDesconto sets it.
        /// </summary>
        public string TipoConversor
        {
            get => _TipoConversor;
            set { SetProperty(ref _TipoConversor, value, nameof(TipoConversor)); }
        }
        /// <summary>
        /// Re-validates the discount against the current mode. In money mode, a total of zero or
        /// less resets the discount to 0 and alerts. In percentage mode, any value above 100 resets
        /// it (120 is reset, 100 is kept). The alert is awaited before ShowValorTotal, so the total
        /// label updates after the user closes it.
        /// </summary>
        public async void TrateDesconto()
        {
            var valor = ServicoDeProduto.Instancia.GetTotalOrcamento(ProdutosEscolhidos, ServicosEscolhidos, CustosAdicionais, DescontoToDouble, TipoDesconto);
            if (TipoDesconto == 0) 
            {
                if (valor <= 0)
                {
                    Desconto = 0;
                    await UtilDisplayAlert.DisplayAlertOk(
                        "O desconto que você está dando é maior do que o valor do orçamento, informe outro desconto.");
                }
            }
            else
            {
                if (DescontoToDouble > 100)
                {
                    Desconto = 0;
                    await UtilDisplayAlert.DisplayAlertOk(
                        "O desconto em porcentagem deve ser entre 0 e 100.");
                }
            }

            ShowValorTotal();
        }

        /// <summary>
        /// Starts as the first quote stage in the constructor. AddNovoProduto replaces it with the
        /// edited quote's current stage, and its MovimentaEstoque flag is passed to the product
        /// picker (false when null).
        /// </summary>
        private ProdutoEtapaOrcamento StatusOrcamento;
        private async void AddNovoProduto()
        {
            try
            {
                if (Contexto.OrcamentoEdit!= null)
                    StatusOrcamento = ServicoDeProduto.Instancia.GetEtapaDeOrcamento(Contexto.OrcamentoEdit.EtapaAtual);
                // A null result means the picker was cancelled; only a non-null list replaces
                // ProdutosEscolhidos and triggers a re-render.
                var TemModificacao = await UtilProduto.Instancia.GetItensParaOrcamento(ProdutosEscolhidos, StatusOrcamento?.MovimentaEstoque ?? false);
                if (TemModificacao != null)
                {
                    ProdutosEscolhidos = TemModificacao;
                    ShowDadosProduto();
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }

        }

        /// <summary>
        /// Builds the products label from the summed quantities, which are decimal and may be
        /// fractional. For example, quantities 2 and 0.5 give 2.5 and the plural "itens"; a sum of
        /// exactly 1 keeps "item". Prices are hidden as "R$ --" without permission. It then
        /// refreshes the cost area visibility and the total.
        /// </summary>
        private void ShowDadosProduto()
        {
            if (ProdutosEscolhidos.Count > 0)
            {
                corTxtSelProduto = CorTxtDefault;
                decimal Quant = 0;
                foreach (var item in ProdutosEscolhidos)
                {
                    Quant += item.Quantidade;
                }
                string TotalProdutos = ServicoDeProduto.Instancia.GetTotalProdutosOrcamentoFormatado(ProdutosEscolhidos, null, 0);
                string TextoItem = Quant > decimal.One ? "itens" : "item";
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    txtSelProduto = string.Format("{0} {1} - R$ --", Quant, TextoItem);
                else
                    txtSelProduto = string.Format("{0} {1} - {2}", Quant, TextoItem, TotalProdutos);
            }
            else
            {
                corTxtSelProduto = CorTxtPlaceHolder;
                txtSelProduto =  "Selecione";
            }
            ShowCustosAdicionais();
            ShowValorTotal();
        }
        /// <summary>
        /// Same as ShowDadosProduto for services, whose quantities are integers. For example, 1 and
        /// 2 give "3 itens".
        /// </summary>
        private void ShowDadosServicos()
        {
            if (ServicosEscolhidos.Count > 0)
            {
                corTxtSelServico = CorTxtDefault;
                int Quant = 0;
                foreach (var item in ServicosEscolhidos)
                {
                    Quant += item.Quantidade;
                }
                string TotalServicos = ServicoDeProduto.Instancia.GetTotalServicosOrcamentoFormatado(ServicosEscolhidos);
                string TextoItem = Quant > 1 ? "itens" : "item";
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    txtSelServico = $"{Quant} {TextoItem} - R$ --";
                else
                    txtSelServico = $"{Quant} {TextoItem} - {TotalServicos}";
            }
            else
            {
                corTxtSelServico = CorTxtPlaceHolder;
                txtSelServico = "Selecione";
            }
            ShowCustosAdicionais();
            ShowValorTotal();
        }
        /// <summary>
        /// Changes visibility only for users who may see prices; for the others ShowCustoDesconto
        /// keeps its current value.
        /// </summary>
        private void ShowCustosAdicionais()
        {
            if (UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                ShowCustoDesconto = ProdutosEscolhidos.Count > 0 || ServicosEscolhidos.Count > 0;
        }
        #endregion

        #region Custos Adicionais

        public Command addCustos => new Command(AddCustoAdicional);

        private Color _CorTxtCustoAdicional;

        public Color CorTxtCustoAdicional
        {
            get => _CorTxtCustoAdicional;
            set => SetProperty(ref _CorTxtCustoAdicional, value, nameof(CorTxtCustoAdicional));
        }

        private string _txtCustoAdiconal;

        public string txtCustoAdicional
        {
            get => _txtCustoAdiconal;
            set => SetProperty(ref _txtCustoAdiconal, value, nameof(txtCustoAdicional));
        }


        /// <summary>
        /// Opens the additional-cost editor with the current list; a null result is treated as
        /// cancel and keeps the list.
        /// </summary>
        private async void AddCustoAdicional()
        {
            var TemModificao = await UtilProduto.Instancia.GetCustoAdicional(CustosAdicionais);
            if (TemModificao != null)
            {
                CustosAdicionais = TemModificao;
                ShowDadosCustoAdicional();
            }
        }

        /// <summary>
        /// The label counts cost entries, not quantities, and uses a capitalised "Item"/"Itens".
        /// </summary>
        private void ShowDadosCustoAdicional()
        {
            if (CustosAdicionais.Count > 0)
            {
                CorTxtCustoAdicional = CorTxtDefault;
                var TotalCustoAd = ServicoDeProduto.Instancia.GetTotalCustoAdicionalFormatado(CustosAdicionais);
                var TextoItem = CustosAdicionais.Count > 1 ? "Itens" : "Item";
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    txtCustoAdicional = $"{CustosAdicionais.Count} {TextoItem} - R$ --";
                else
                    txtCustoAdicional = $"{CustosAdicionais.Count} {TextoItem} - {TotalCustoAd}";
            }
            else
            {
                // With no costs left, a discount that drives the total to zero or below is reset.
                // For example, products of 50 with a money discount of 50 give a total of at most
                // 0, so Desconto becomes 0.
                if (ValorTotal <= 0)
                    Desconto = 0;
                CorTxtCustoAdicional = CorTxtPlaceHolder;
                txtCustoAdicional = "Selecione";
            }
            ShowValorTotal();
        }
        #endregion

        #region Contatos
        public Command addContatos => new Command(SelecioneContatos);

        private Color _corTxtContatos;

        public Color corTxtContatos
        {
            get => _corTxtContatos;
            set => SetProperty(ref _corTxtContatos, value, nameof(corTxtContatos));
        }

        private string _txtContatos;

        public string txtContatos
        {
            get => _txtContatos;
            set => SetProperty(ref _txtContatos, value, nameof(txtContatos));
        }

        /// <summary>
        /// Maps each current contact into the picker format, marked selected and editable, and
        /// copies Codigo into both Codigo and CodigoAbsoluto.
        /// </summary>
        private List<ContatoGenerico> ContatosToGenerico()
        {
            var Result = new List<ContatoGenerico>();
            foreach (var item in Contatos)
            {
                Result.Add(new ContatoGenerico()
                {
                    Id = item.Id,
                    CodigoApp = item.CodigoApp,
                    Codigo = item.Codigo, 
                    CodigoAbsoluto = item.Codigo,
                    Nome = item.NomeContato,
                    Cargo = item.CargoContato,
                    Email = item.Email,
                    Fone = item.WhatsApp,
                    PodeAlterar = true,
                    Selecionado = true
                });
            }
            return Result;
        }
        /// <summary>
        /// Rebuilds Contatos in place from the picker result, reading CodigoAbsoluto back into
        /// Codigo so a round trip with ContatosToGenerico keeps the code. The conditional copies of
        /// CodigoCliente and Id give the source value either way.
        /// </summary>
        private void GenericoToContato(List<ContatoGenerico> L)
        {
            Contatos.Clear();
            foreach (var item in L)
            {
                Contatos.Add(new ProdutoOrcamentoContato()
                {
                    CodigoApp = item.CodigoApp,
                    Codigo = item.CodigoAbsoluto,
                    NomeContato = item.Nome,
                    CargoContato = item.Cargo,
                    WhatsApp = item.Fone,
                    Email = item.Email,
                    CodigoCliente = (item.CodigoCliente == 0) ? 0 : item.CodigoCliente,
                    Id = (item.Id == Guid.Empty) ? Guid.Empty : item.Id
                });
            }

        }
        /// <summary>
        /// Before the picker opens, it narrows Contatos to the entries whose Codigo matches a
        /// client contact's CodigoAbsoluto, so this changes Contatos even if the picker is later
        /// cancelled. For example, Contatos {5, 9} and client contacts {5, 7} give Contatos {5} and
        /// a result of 5 (selected) followed by 7 (unselected).
        /// </summary>
        private List<ContatoGenerico> ContatosClienteToGenerico(List<ContatoCliente> listaContatos)
        {
            List<ContatoGenerico> Result = new List<ContatoGenerico>();
            List<ContatoCliente> listExc = listaContatos.Where(x => Contatos.Select(y => y.Codigo).Contains(x.CodigoAbsoluto)).ToList();
            //1 Desmonta os contatos selecionados em Produtos para exibição
            Contatos.Clear();
            foreach (var item in listExc)
            {
                Contatos.Add(new ProdutoOrcamentoContato()
                {
                    CodigoApp = item.CodigoInterno,
                    Codigo = item.CodigoAbsoluto,
                    NomeContato = item.Nome,
                    CargoContato = item.Cargo,
                    WhatsApp = item.Telefone,
                    Email = item.Email,
                    CodigoCliente = (item.CodigoCliente == 0) ? 0 : item.CodigoCliente,
                    Id = (item.Id == Guid.Empty) ? Guid.Empty : item.Id
                });
            }

            //2 Adiciona os selecionados na lista genérica
            foreach (var item in ContatosToGenerico())
            {
                Result.Add(item);
            }

            //3 Tudo que não está selecionado, joga na lista de contatos
            foreach (var item in listaContatos)
            {
                // Client contacts not already in the result are added as unselected, with
                // CodigoApp and Codigo both 0, while keeping their client codes.
                if (!Result.Select(x => x.Codigo).Contains(item.CodigoAbsoluto))
                    Result.Add(new ContatoGenerico()
                    {
                        CodigoApp = 0,
                        Codigo = 0,
                        Id = item.Id,
                        CodigoAbsoluto = item.CodigoAbsoluto,
                        CodigoInterno = item.CodigoInterno,
                        CodigoCliente = item.CodigoCliente,
                        CodigoInternoCliente = item.CodigoInternoCliente,
                        Nome = item.Nome,
                        Cargo = item.Cargo,
                        Email = item.Email,
                        Fone = item.Telefone,
                        PodeAlterar = true,
                        Selecionado = false
                    });
            }

            return Result;
        }
        /// <summary>
        /// Rebuilds Contatos from picker items with both codes set to 0, copying only name, role,
        /// phone and e-mail.
        /// </summary>
        private void GenericoToContatoCliente(List<ContatoGenerico> L)
        {
            Contatos.Clear();
            foreach (var item in L)
            {
                Contatos.Add(new ProdutoOrcamentoContato()
                {
                    CodigoApp = 0,
                    Codigo = 0,
                    NomeContato = item.Nome,
                    CargoContato = item.Cargo,
                    WhatsApp = item.Fone,
                    Email = item.Email
                });
            }

        }
        /// <summary>
        /// Requester mode opens a free contact picker seeded with the current contacts. Client mode
        /// loads the chosen client's contacts and opens the client picker. With no client it only
        /// alerts. A null result keeps the contacts as they are.
        /// </summary>
        private async void SelecioneContatos()
        {
            if (ShowAddSolicitante)
            {
                var L =
                    await PesquisaItem.Instancia.PesquiseContatos(ContatosToGenerico(), false, true, true, null, true);
                if (L != null)
                {
                    GenericoToContato(L);
                    MostreDadosContato();
                }
            }
            else 
            {
                if (ClienteEscolhido != null)
                {
                    // CodigoAbsoluto is narrowed with Convert.ToInt32, which throws
                    // OverflowException for values outside the int range.
                    var listaContatos = ServicoDeCliente.ObtenhaServico().ConsultarTodosContatosCliente(Convert.ToInt32(ClienteEscolhido.CodigoAbsoluto), ClienteEscolhido.CodigoInterno);
                    var L = await PesquisaItem.Instancia.PesquiseContatos(ContatosClienteToGenerico(listaContatos), false, false, false, ClienteEscolhido, true);
                    if (L != null)
                    {
                        GenericoToContato(L);
                        MostreDadosContato();
                    }
                }
                else
                {
                    await UtilDisplayAlert.DisplayAlertOk(
                        "É necessário que um cliente esteja selecionado para verificar seus contatos.");
                }
            }
            
        }

        /// <summary>
        /// Same pattern as AddNovoProduto: a null picker result keeps the services, and errors are
        /// shown on screen.
        /// </summary>
        private async void AddNovoServico()
        {
            try
            {
                var TemModificacao = await UtilProduto.Instancia.GetServicosParaOrcamento(ServicosEscolhidos);
                if (TemModificacao != null)
                {
                    ServicosEscolhidos = TemModificacao;
                    ShowDadosServicos();
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Shows the contact count or the "Selecione" placeholder, using the singular or plural
        /// wording for the count.
        /// </summary>
        private void MostreDadosContato()
        {
            if (Contatos.Count > 0)
            {
                corTxtContatos = CorTxtDefault;
                var TextoItem = Contatos.Count > 1 ? "contatos selecionados" : "contato selecionado";
                txtContatos = $"{Contatos.Count} {TextoItem}"; 
            }
            else
            {
                corTxtContatos = CorTxtPlaceHolder;
                txtContatos = "Selecione";
            }
        }
        #endregion

        private string _Observacao;
        /// <summary>
        /// Copied unchanged into the saved quote by GetOrcamentoToSave, as is NotaInterna below.
        /// </summary>
        public string Observacao
        {
            get => _Observacao;
            set
            {
                SetProperty(ref _Observacao, value,nameof(Observacao));
            }
        }

        private string _NotaInterna;
        public string NotaInterna
        {
            get => _NotaInterna;
            set
            {
                SetProperty(ref _NotaInterna, value, nameof(NotaInterna));
            }
        }
        #region Ações

        private bool _ShowExcluir;

        /// <summary>
        /// True only for an existing quote; set once per Inicie through MostreDadosExcluir.
        /// </summary>
        public bool ShowExcluir
        {
            get => _ShowExcluir;
            set { SetProperty(ref _ShowExcluir, value, nameof(ShowExcluir)); }
        }


        public Command Excluir => new Command(DeleteOrcamento);
        /// <summary>
        /// Does nothing for a new quote. After confirmation it deletes the edited quote, passing
        /// Codigo &gt; 0 as both flags, and broadcasts a reload with no object. This class's own
        /// Reload ignores that broadcast because its object is null.
        /// </summary>
        private async void DeleteOrcamento()
        {
            if (Contexto.OrcamentoEdit == null)
                return;
            if (await UtilDisplayAlert.DisplayAlertYesNo("Confirma a exclusão do orçamento?"))
            {
                ServicoDeProduto.Instancia.ExcluaOrcamento(Contexto.OrcamentoEdit, Contexto.OrcamentoEdit.Codigo > 0, Contexto.OrcamentoEdit.Codigo > 0);
                VelneviaNavegacao.Reload(Enumeradores.Reload.Orcamento);
                await UtilDisplayAlert.DisplayAlertOk("Orçamento excluído com sucesso");
                VelneviaNavegacao.Voltar();
            }
        }

        private void MostreDadosExcluir()
        {
            ShowExcluir = Contexto.OrcamentoEdit != null;
        }
        #endregion



        #region Servicos

        private Color _corTxtServicos;
       
        public Color corTxtServicos
        {
            get => _corTxtServicos;
            set => SetProperty(ref _corTxtServicos, value, nameof(corTxtServicos));

        }
        private string _txtServicos;

        public string txtServicos
        {
            get => _txtServicos;
            set => SetProperty(ref _txtServicos, value, nameof(txtServicos));
        }

        private void MostreDadosServicos()
        {

            if (Contatos.Count > 0)
            {
                
                
                corTxtContatos = CorTxtDefault;
                var TextoItem = Contatos.Count > 1 ? "itens" : "item";
                txtContatos = $"{Contatos.Count} {TextoItem}";
            }
            else
            {
               
                corTxtContatos = CorTxtPlaceHolder;
                txtContatos = "Selecione";
            }
        }

        #endregion

        /// <summary>
        /// Reacts only to a quote reload for the quote open here, matched by CodigoApp. It clears
        /// the lists before Inicie because SetInfoByEdicao appends with AddRange.
        /// ServicosEscolhidos is cleared here as well.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            // Broadcasts without an object, like the one DeleteOrcamento sends, are ignored.
            if (r == Enumeradores.Reload.Orcamento && o != null)
            {
                try
                {
                    if (Contexto.OrcamentoEdit !=null)
                    {
                        if (o is ProdutoOrcamento OS)
                        {
                            if (OS.CodigoApp == Contexto.OrcamentoEdit.CodigoApp)
                            {
                                // The edited quote is replaced by its reloaded copy before the
                                // lists are emptied, so Inicie reads the fresh data.
                                Contexto.OrcamentoEdit = Contexto.OrcamentoEdit.Reload();
                                ProdutosEscolhidos.Clear();
                                ServicosEscolhidos.Clear();
                                CustosAdicionais.Clear();
                                Contatos.Clear();
                                Inicie();
                            }
                        }
                    }
                  
                }
                catch (Exception ex)
                {
                    // Failures during the reload are routed to the shared exception handler
                    // instead of reaching the caller.
                    UtilExcessao.TrateExcessao(ex, false);
                }

            }
        }

        #region Incio 

        /// <summary>
        /// The lists must exist before Inicie, because SetInfoByEdicao appends to them and
        /// StartTela reads their counts. Money mode and the first stage are the defaults, and an
        /// edited quote overrides them in SetInfoByEdicao.
        /// </summary>
        public NovoOrcamentoViewModel(ContextoDeOrcamento C)
        {
            Contexto = C;
            AlteraTituloPagina(Contexto);
            AlteraIconeDesconto(0);
            StatusOrcamento = ServicoDeProduto.Instancia.GetPrimeiraEtapaOrcamento();
            ProdutosAtuais = new List<ProdutoAssociadoOrcamento>();
            ProdutosEscolhidos = new List<ProdutoAssociadoOrcamento>();
            ServicosEscolhidos = new List<ServicoAssociadoOrcamento>();
            CustosAdicionais = new List<ProdutoCustoAdicional>();
            Contatos = new List<ProdutoOrcamentoContato>();
            Inicie();
        }
      

        /// <summary>
        /// A new quote is titled "Novo orçamento"; an edited one shows its public ID, for example
        /// "Orçamento #42".
        /// </summary>
        private void AlteraTituloPagina(ContextoDeOrcamento orcamento)
        {
            txtTituloView = orcamento?.OrcamentoEdit == null ? "Novo orçamento" : "Orçamento #" + orcamento.OrcamentoEdit.IDPublico;
        }

        /// <summary>
        /// Loads state first and renders it second; Reload calls it again after clearing the lists.
        /// </summary>
        private void Inicie()
        {
            Configure();
            StartTela();
            VerificaServicosLocal();
        }

        /// <summary>
        /// Must run after Navegacao is assigned, because it writes into it. It wires Salvar to
        /// Salve. The back action leaves only after confirmation, first calling onNovoOrcamento
        /// with null to report that nothing was saved.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.SegundoBotao = new Command(Salve);
            Navegacao.TextoSegundoBotao = "Salvar";
            Navegacao.AcaoVoltar = async b =>
            {
                if (await UtilDisplayAlert.DisplayAlertYesNo("As informações não salvas serão perdidas, deseja sair?"))
                {
                    onNovoOrcamento?.Invoke(null);
                    VelneviaNavegacao.Voltar();
                }
            };
        }
        public void VerificaServicosLocal()
        {
            var Servicoslocais = ServicoDeProduto.Instancia.GetServicos();
        }
       
        /// <summary>
        /// SetConfigByContexto runs before SetInfoByEdicao, so the client resolved for the mode is
        /// already set when the edited data chooses client or requester mode.
        /// </summary>
        private void Configure()
        {
            DataOrcamento = Contexto.DataOrcamento;
            SetConfigByContexto();
            SetInfoByEdicao();
        }
        /// <summary>
        /// Only acts when editing. It appends the quote's products, services, costs and contacts,
        /// and restores the discount type, symbol, value and notes.
        /// </summary>
        private void SetInfoByEdicao()
        {
            if (Contexto.OrcamentoEdit == null)
                return;
            ProdutosEscolhidos.AddRange(Contexto.OrcamentoEdit.Produtos);
            ServicosEscolhidos.AddRange(Contexto.OrcamentoEdit.Servicos);
            ProdutosAtuais = Contexto.OrcamentoEdit.Produtos;


            TipoDesconto = Contexto.OrcamentoEdit.TipoDesconto;
            AlteraIconeDesconto(Contexto.OrcamentoEdit.TipoDesconto);
            foreach (var item in Contexto.OrcamentoEdit.CustosAdicionais)
            {
                CustosAdicionais.Add(item.ToCustoAdicional());
            }
            Contatos.AddRange(Contexto.OrcamentoEdit.Contatos);
            Desconto = (decimal)UtilString.ToDoubleSafe(Contexto.OrcamentoEdit.Desconto);
            Observacao = Contexto.OrcamentoEdit.Observacao;
            NotaInterna = Contexto.OrcamentoEdit.NotaInterna;
            // Alteração para passar o cliente na edição, para não precisar setar mais vezes
            if (Contexto.OrcamentoEdit.CodigoClienteApp == 0)
            {
                txtSolicitante = UtilString.FormataNome(Contexto.OrcamentoEdit.NomeCliente);
                ShowDadosRadioSelect(1);
            }
            else
            {
                ShowDadosRadioSelect(0);
            }
        }

        /// <summary>
        /// Resolves ClienteEscolhido for each mode. In Avulso, a client is looked up by the quote's
        /// CodigoClienteApp and then by the context's CodigoCliente. In ViaCliente, the quote's app
        /// code is used when positive, otherwise the context's code. In ViaTarefa with a task, an
        /// edit tries the quote's CodigoCliente then CodigoClienteApp, and a new quote tries the
        /// task's codes. Any other mode changes nothing.
        /// </summary>
        private void SetConfigByContexto()
        {
            switch (Contexto.Contexto)
            {
                case Enumeradores.ContextoNovoOrcamento.Avulso:
                    ShowDadosRadioSelect(0);
                    // Alteração para ajeitar a passagem de cliente na edição
                    if (Contexto.OrcamentoEdit != null && (Contexto.OrcamentoEdit.CodigoClienteApp > 0 || Contexto.OrcamentoEdit.CodigoCliente > 0))
                    {
                        ClienteEscolhido = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Contexto.OrcamentoEdit.CodigoClienteApp);
                        if (ClienteEscolhido == null)
                            ClienteEscolhido = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Contexto.CodigoCliente);
                    }
                    break;
                case Enumeradores.ContextoNovoOrcamento.ViaCliente:
                    ShowDadosRadioSelect(0);
                    if (Contexto.OrcamentoEdit != null && Contexto.OrcamentoEdit.CodigoClienteApp > 0)
                    {
                        ClienteEscolhido = ServicoDeCliente.ObtenhaServico()
                            .ObtenhaCliente(Contexto.OrcamentoEdit.CodigoClienteApp);
                    }
                    else
                    {
                        ClienteEscolhido = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Contexto.CodigoCliente);
                    }
                    break;
                case Enumeradores.ContextoNovoOrcamento.ViaTarefa:

                    // When a task is present, ShowDadosRadioSelect is not called here, so the
                    // radio mode comes from SetInfoByEdicao or stays as it was.
                    if (Contexto.Tarefa != null)
                    {
                        if (Contexto.OrcamentoEdit != null)
                        {
                            // Alteração para ajeitar a passagem de cliente na edição
                            if (Contexto.OrcamentoEdit.CodigoCliente > 0 || Contexto.OrcamentoEdit.CodigoClienteApp > 0)
                            {
                                var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Contexto.OrcamentoEdit.CodigoCliente);
                                if (cliente == null)
                                    cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Contexto.OrcamentoEdit.CodigoClienteApp);

                                if(cliente != null)
                                    ClienteEscolhido = cliente;
                            }
                        }
                        else
                        {
                            if (Contexto.Tarefa.CodigoCliente > 0 || Contexto.Tarefa.CodigoInternoCliente > 0)
                            {
                                var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Contexto.Tarefa.CodigoCliente);
                                if(cliente == null)
                                    cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Contexto.Tarefa.CodigoInternoCliente);

                                if(cliente != null)
                                    ClienteEscolhido = cliente;
                            }
                        }
                    }
                    else
                    {
                        ShowDadosRadioSelect(0);
                    }

                    break;
                default: 
                    break;
            }
        }
        /// <summary>
        /// Fills every label from the state that Configure loaded. The radio buttons appear only
        /// for new quotes. ShowDadosCliente receives the resolved client, or null, which leaves the
        /// placeholder. An exception stops the remaining renders and is shown on screen.
        /// </summary>
        private void StartTela()
        {
            try
            {
                txtDataOrcamento = Contexto.TituloNovoOrcamento;
                if (Contexto.OrcamentoEdit == null)
                    ShowRadioButton = true;
                MostreDadosSolicitante("", false);
                ShowDadosCliente(ClienteEscolhido);
                ShowDadosProduto();
                ShowDadosServicos();
                ShowDadosCustoAdicional();
                MostreDadosContato();
                MostreDadosExcluir();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }

        }

        /// <summary>
        /// Without price permission the total shows "R$ --"; otherwise it shows the formatted total
        /// of the current lists and discount.
        /// </summary>
        private void ShowValorTotal()
        {
            if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
            {
                txtValor = "R$ --";
                return;
            }

            txtValor = ServicoDeProduto.Instancia.GetTotalOrcamentoFormatado(ProdutosEscolhidos, ServicosEscolhidos, CustosAdicionais, DescontoToDouble, TipoDesconto);
        }

        /// <summary>
        /// Blocks a second save while one is in progress. It is set after validation and cleared in
        /// finally, whether the user declines, saves, or hits an error.
        /// </summary>
        private bool Salvando;
        /// <summary>
        /// Validates first, then builds the save objects and change records. For a new quote it may
        /// ask for e-mail recipients. It then confirms the displayed total, saves, notifies the
        /// caller, broadcasts the saved quote and navigates back.
        /// </summary>
        private async void Salve()
        {
            if (Salvando) return;
            var ok = await OrcamentoOk();
            if (ok)
            {
                try
                {
                    Salvando = true;

                    //Compara alterações
                    var Alteracoes = ObtenhaAlteracoes(out var Orcamento, out var Produtos, out var Servicos, out var Custos, out var Contatos, out var Original);
                    // Original exists only when editing; the new change records are appended to
                    // its history, which then becomes the Anteriores list passed to
                    // SalveOrcamento.
                    if (Original != null)
                        Original.Alteracoes.AddRange(Alteracoes);

                    var EmailsParaEnvio = await GetEmailsParaEnvio(Contatos);
                    Orcamento.EmailsPosSave = EmailsParaEnvio;
                    string Total = UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos
                        ? UtilString.DoubleToMoneyBr(ValorTotal)
                        : "R$ --";
                    var Result =
                        await UtilDisplayAlert.DisplayAlertYesNo("Confirma orçamento no valor total de  " + Total);
                    if (Result)
                    {
                        var Anteriores = Original == null ? new List<ProdutoOrcamentoAlteracao>() : Original.Alteracoes;
                        var ObjSave = ServicoDeProduto.Instancia.SalveOrcamento(Orcamento, Produtos, Servicos, Custos,
                            Contatos, Anteriores, false);
                        // Order matters: the caller is notified and the success alert is awaited
                        // before the reload broadcast and navigation. The broadcast carries
                        // ObjSave, so a screen showing the same quote, matched by CodigoApp,
                        // rebuilds itself.
                        onNovoOrcamento?.Invoke(ObjSave);
                        await UtilDisplayAlert.DisplayAlertOk("Orçamento salvo com sucesso");

                        VelneviaNavegacao.Reload(Enumeradores.Reload.Orcamento, ObjSave);
                        VelneviaNavegacao.Voltar();
                    }
                    
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    Salvando = false;
                }
            }
        }

        /// <summary>
        /// Builds the quote and its child lists stamped with the quote's codes, snapshots them, and
        /// compares the snapshot with a snapshot of the edited quote. For a new quote the
        /// comparison receives a null Original.
        /// </summary>
        private List<ProdutoOrcamentoAlteracao> ObtenhaAlteracoes(out ProdutoOrcamento Orcamento, out List<ProdutoAssociadoOrcamento> Produtos, out List<ServicoAssociadoOrcamento> Servicos, out List<ProdutoAssociadoCA> Custos, out List<ProdutoOrcamentoContato> Contatos, out OrcamentoFull Original)
        {
            Orcamento = GetOrcamentoToSave();
            Produtos = GetProdutosToSave(Orcamento);
            Servicos = GetServicosToSave(Orcamento);
            Custos = GetCustosAdicionaisToSave(Orcamento);
            Contatos = GetContatosToSave(Orcamento);

            var SnapShot = OrcamentoFull.Crie(Orcamento, Produtos, Servicos, Custos, Contatos);
            Original = Contexto.OrcamentoEdit == null ? null : OrcamentoFull.Crie(Contexto.OrcamentoEdit, Contexto.OrcamentoEdit.Produtos, Contexto.OrcamentoEdit.Servicos, Contexto.OrcamentoEdit.CustosAdicionais, Contexto.OrcamentoEdit.Contatos, Contexto.OrcamentoEdit.Alteracoes);
            return OrcamentoFull.Compare(Original, SnapShot);
        }

        /// <summary>
        /// Asks only for new quotes and only with share permission; every other path returns an
        /// empty string. Contact e-mails are merged with the client's semicolon-separated e-mails
        /// without duplicates. For example, contact A plus a client field "A;B" gives [A, B]. The
        /// user's chosen recipients are joined with commas.
        /// </summary>
        private async Task<string> GetEmailsParaEnvio(List<ProdutoOrcamentoContato> Contatos)
        {
            
            if (Contexto.OrcamentoEdit == null && UtilAmbiente.UserLogado.PodeCompartilharOrcamento)
            {
                var Result = await UtilDisplayAlert.DisplayAlertYesNo("Deseja enviar este orçamento por e-mail?");
                if (Result)
                {
                    var ListEmails = Contatos.Select(c => c.Email).ToList();
                    if (ClienteEscolhido != null)
                    {
                        foreach (var item in UtilString.SeparadoPontoVirgulaToList(ClienteEscolhido.Email))
                        {
                            if (!ListEmails.Contains(item))
                                ListEmails.Add(item);
                        }
                    }
                    var TxtEmailEnvio = await UtilEmail.ObtenhaListaDestinatarios(ListEmails);
                    return string.Join(",", TxtEmailEnvio);
                }
                else return string.Empty;
            }
            else return string.Empty;
        }
        /// <summary>
        /// Writes the quote's codes and client code onto the chosen contact objects themselves and
        /// returns them in a new list.
        /// </summary>
        private List<ProdutoOrcamentoContato> GetContatosToSave(ProdutoOrcamento Orcamento)
        {
            List<ProdutoOrcamentoContato> Result = new List<ProdutoOrcamentoContato>();
            foreach (var item in Contatos)
            {
                item.CodigoOrcamentoApp = Orcamento.CodigoApp;
                item.CodigoOrcamento = Orcamento.Codigo;
                item.CodigoCliente = Orcamento.CodigoCliente == 0 ? 0 : Orcamento.CodigoCliente;
                Result.Add(item);
            }
            return Result;
        }
        /// <summary>
        /// Converts each additional cost into a new link record with CodigoApp 0, pointing to the
        /// cost by Codigo and CodigoApp and to the quote by its codes.
        /// </summary>
        private List<ProdutoAssociadoCA> GetCustosAdicionaisToSave(ProdutoOrcamento Orcamento)
        {
            List<ProdutoAssociadoCA> Result = new List<ProdutoAssociadoCA>();
            foreach (var item in CustosAdicionais)
            {
                Result.Add(new ProdutoAssociadoCA()
                {
                    CodigoApp = 0,
                    CodigoCusto = item.Codigo,
                    CodigoCustoApp = item.CodigoApp,
                    CodigoAppOrcamento = Orcamento.CodigoApp,
                    CodigoOrcamento = Orcamento.Codigo,
                    DataAdd = item.DataAdd,
                    DescricaoCusto = item.Descricao,
                    Valor = item.Valor
                });
            }
            return Result;
        }

        /// <summary>
        /// Writes the quote's codes onto the chosen product items themselves and returns them in a
        /// new list; GetServicosToSave does the same for services.
        /// </summary>
        private List<ProdutoAssociadoOrcamento> GetProdutosToSave(ProdutoOrcamento Orcamento)
        {
            List<ProdutoAssociadoOrcamento> Result = new List<ProdutoAssociadoOrcamento>();
            foreach (var item in ProdutosEscolhidos)
            {
                item.CodigoOrcamentoApp = Orcamento.CodigoApp;
                item.CodigoOrcamento = Orcamento.Codigo;
                Result.Add(item);
            }
            return Result;
        }
        private List<ServicoAssociadoOrcamento> GetServicosToSave(ProdutoOrcamento Orcamento)
        {
            List<ServicoAssociadoOrcamento> Result = new List<ServicoAssociadoOrcamento>();
            foreach (var item in ServicosEscolhidos)
            {
                item.CodigoOrcamentoApp = Orcamento.CodigoApp;
                item.CodigoOrcamento = Orcamento.Codigo;
                Result.Add(item);
            }
            return Result;
        }
        /// <summary>
        /// Identity codes, stage and date come from Contexto and the screen. The discount and total
        /// are stored as double text formatted with the current culture, and Sync starts false. An
        /// edit keeps the original's ID, task and client links. A new quote takes the task codes
        /// from Contexto and the client codes from the chosen client, or 0.
        /// </summary>
        private ProdutoOrcamento GetOrcamentoToSave()
        {
            var usuario = UtilAmbiente.UserLogado;
            var Obj = new ProdutoOrcamento()
            {
                CodigoApp = Contexto.CodigoOrcamentoApp,
                Codigo = Contexto.CodigoOrcamento,
                CodigoUser = usuario.Codigo,
                NomeUser = usuario.Nome,
                Data = DataOrcamento,
                EtapaAtual = Contexto.Etapa,
                Desconto = DescontoToDouble.ToString(),
                TipoDesconto = TipoDesconto,
                ValorTotal = ValorTotal.ToString(),
                Observacao = Observacao,
                Sync = false,
                Excluido = false,
                NotaInterna = NotaInterna
                
            };
            if (Contexto.OrcamentoEdit != null)
            {
                Obj.Id = Contexto.OrcamentoEdit.Id;
                Obj.IDPublico = Contexto.OrcamentoEdit.IDPublico;
                Obj.CodigoTarefaApp = Contexto.OrcamentoEdit.CodigoTarefaApp;
                Obj.ListaCodigoTarefa = Contexto.OrcamentoEdit.ListaCodigoTarefa;
                Obj.CodigoTarefa = Contexto.OrcamentoEdit.CodigoTarefa;
                Obj.CodigoClienteApp = Contexto.OrcamentoEdit.CodigoClienteApp;
                Obj.CodigoCliente = Contexto.OrcamentoEdit.CodigoCliente;

                // When editing with a client, the name saved is the edited quote's stored name;
                // otherwise it is the typed requester text.
                Obj.NomeCliente = ClienteEscolhido != null ? Contexto.OrcamentoEdit.NomeCliente : txtSolicitante;
            }
            else
            {
                
                Obj.CodigoTarefaApp = Contexto.CodigoAppTarefa;
                Obj.CodigoTarefa =Contexto.CodigoTarefa;
                Obj.CodigoClienteApp = ClienteEscolhido == null ? 0 : ClienteEscolhido.CodigoInterno;
                Obj.CodigoCliente = ClienteEscolhido == null ? 0 : ClienteEscolhido.CodigoAbsoluto;
                Obj.NomeCliente = ClienteEscolhido == null ? txtSolicitante : ClienteEscolhido.Nome;
            }
            return Obj;
        }

        /// <summary>
        /// Offers money (index 0) or percentage (index 1); dismissing the popup returns null and
        /// changes nothing. After switching, TrateDesconto re-checks the existing value under the
        /// new mode, so a discount of 150 switched to percentage is reset to 0.
        /// </summary>
        private async void AlterarTipoDeDesconto()
        {
            var Result = await UtilPopup.ShowAsync(new List<ItemPopup>()
            {
                new ItemPopup(0, FontAwesome.FAMoney, "Monetário"),
                new ItemPopup(1, FontAwesome.FAMoney, "Porcentagem")

            }, "Tipo de desconto");
            if (Result != null)
            {
                switch (Result.Index)
                {
                    case 0:
                        TipoDesconto = 0;
                        AlteraIconeDesconto(0);
                        TipoConversor = "StaticResource conversorMoedaEPorcentagem";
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

        private void AlteraIconeDesconto(int tipoDesconto)
        {
            SimboloDesconto = tipoDesconto == 0 ? "R$" : "%";
        }

        /// <summary>
        /// Checks run in order and the first failure alerts and returns false. It needs a client or
        /// requester text, at least one product, service or cost, and, for items with money
        /// discounts, a discount no larger than the unit price times the quantity. For example,
        /// unit 10 × 3 refuses 35 and accepts 30. Percentage item discounts are not checked here.
        /// </summary>
        private async Task<bool> OrcamentoOk()
        {
            if (ClienteEscolhido == null && string.IsNullOrEmpty(txtSolicitante))
            {
                await UtilDisplayAlert.DisplayAlertOk("Você precisa escolher um cliente ou informar um solicitante");
                return false;
            }

            if (ProdutosEscolhidos.Count.Equals(0))
            {
                if (ServicosEscolhidos.Count.Equals(0))
                {
                    if (CustosAdicionais.Count.Equals(0))
                    {
                        await UtilDisplayAlert.DisplayAlertOk("Você não escolheu nenhum produto/serviço/custo adicional");
                        return false;
                    }
                }
            }

            if (ProdutosEscolhidos.Count > 0)
            {
                foreach (var item in ProdutosEscolhidos)
                {
                    if (item.TipoDesconto == 0)
                    {
                        if (item.ValorDesconto > Convert.ToDecimal(item.ValorUnitario) * item.Quantidade)
                        {
                            await UtilDisplayAlert.DisplayAlertOk(
                                $"O desconto que você está dando ao produto {item.NomeProduto} é maior do que o valor total do mesmo, informe outro desconto neste produto.");
                            return false;
                        }
                    }
                }
            }

            if (ServicosEscolhidos.Count > 0)
            {
                foreach (var item in ServicosEscolhidos)
                {
                    if (item.TipoDesconto == 0)
                    {
                        if (item.ValorDesconto > Convert.ToDecimal(item.Preco) * item.Quantidade)
                        {
                            await UtilDisplayAlert.DisplayAlertOk(
                                $"O desconto que você está dando ao serviço {item.TituloServico} é maior do que o valor total do mesmo, informe outro desconto neste serviço.");
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        #endregion
    }
}
