/*
 * View model for the product detail screen. It serves two purposes: showing a product and
 * optionally choosing a quantity for a quote, or creating and editing a product. The constructor
 * reloads the product and keeps the caller's price and discount. PosConstrutorAsync then wires the
 * navigation bar, which needs Navegacao set first, and calls MostreInfoAsync to fill the bound
 * properties. Quantity and discount changes go through SetItemOrcamentoDecimal, which writes them
 * back into Produto and hands quantity and product to the AddNoCarrinho callback. Photos and stock
 * are refreshed on background tasks that post their screen updates to the main thread, and saving
 * validates the name, persists through ServicoDeProduto, broadcasts "Refresh" and navigates back.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.ViewModels.Produto
{
    /// <summary>
    /// Works in two modes. When EhNovoEditeProduto is true the screen edits the product. When
    /// HabilitaAddOrcamento is true it picks a quantity and reports it through AddNoCarrinho and
    /// FimEscolha.
    /// </summary>
    public class ProdutoDetalhesViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Navigation bar model. PosConstrutorAsync and EditarProdutoExistente set its second
        /// button and back action, so it must be assigned before either runs.
        /// </summary>
        public NavegacaoViewModel Navegacao { get; set; }
        /// <summary>
        /// Working instance obtained from Reload() in the constructor. Quantity, discount, price
        /// and photo changes are written onto it, and UpdateQtdeEstoque replaces it with a fresh
        /// Reload() after a stock refresh.
        /// </summary>
        private CydaTro.Objetos.Produtos.Produto Produto { get; set; }

        private ImageSource _imgSource;
        /// <summary>
        /// Set only through SetFoto, from a local file path.
        /// </summary>
        public ImageSource imgSource
        {
            get => _imgSource;
            set { SetProperty(ref _imgSource, value); }
        }

        private bool _ShowFoto;
        public bool ShowFoto
        {
            get => _ShowFoto;
            set { SetProperty(ref _ShowFoto, value); }
        }

        /// <summary>
        /// Shown in create/edit mode. For an existing product it is shown only when there is no
        /// UrlImagem, and SetFoto hides it as soon as a photo is displayed.
        /// </summary>
        private bool _showAddFoto;

        public bool ShowAddFoto
        {
            get => _showAddFoto;
            set => SetProperty(ref _showAddFoto, value);
        }

        private Thickness _PaddingFoto;
        public Thickness PaddingFoto
        {
            get => _PaddingFoto;
            set { SetProperty(ref _PaddingFoto, value); }
        }

        /// <summary>
        /// Placeholder colour while no category is chosen and the default entry colour once one is;
        /// ShowDadosCategoria sets it together with the text and icon below.
        /// </summary>
        private Color _corTxtSelCategoria;
        public Color corTxtSelCategoria
        {
            get => _corTxtSelCategoria;
            set { SetProperty(ref _corTxtSelCategoria, value); }
        }

        private string _txtSelCategoria;
        public string txtSelCategoria
        {
            get => _txtSelCategoria;
            set { SetProperty(ref _txtSelCategoria, value); }
        }

        /// <summary>
        /// Font glyph beside the category picker: a chevron when empty, a close mark when a
        /// category is chosen, matching the toggle in EscolhaCategoria.
        /// </summary>
        private string _faSelCategoria;
        public string faSelCategoria
        {
            get => _faSelCategoria;
            set { SetProperty(ref _faSelCategoria, value); }
        }

        /// <summary>
        /// Looked up in the application resource dictionary on every read rather than cached.
        /// </summary>
        private Color CorTxtPlaceHolder => (Color)Application.Current.Resources["CorPadraoEntryPlaceHolder"];

        private Color CorTxtDefault => (Color)Application.Current.Resources["CorPadraoEntryTxt"];

        private bool MovimentaEstoque { get; set; }
        /// <summary>
        /// Zero means no category chosen. ShowDadosCategoria sets it, and both save methods copy it
        /// into CodigoCategoria.
        /// </summary>
        private long CodigoCategoriaEscolhida { get; set; }

        /// <summary>
        /// countItemOrcamento is the starting quantity, addCarrinho receives each quantity pushed
        /// with the product, and fimEscolha runs when the choice ends.
        /// </summary>
        public ProdutoDetalhesViewModel(CydaTro.Objetos.Produtos.Produto P,
                                        bool HabilitaOrcamento,
                                        decimal countItemOrcamento,
                                        Func<decimal, CydaTro.Objetos.Produtos.Produto, bool> addCarrinho,
                                        Action fimEscolha,
                                        bool habilitaDesconto,
                                        bool desabilitaEdicaoValor,
                                        bool movimentaEstoque = false,
                                        bool ehNovoEditeProduto = false)
        {
            EhNovoEditeProduto = ehNovoEditeProduto;
            // In create mode the caller's product is discarded and replaced by a blank one, so
            // every value read from P below comes from that blank product.
            if (EhNovoEditeProduto)
            {
                EhNovoProduto = true;
                P = new CydaTro.Objetos.Produtos.Produto();
            }
            // Produto comes from Reload, but P is still read below so the caller's price and
            // discount take priority over the stored ones.
            Produto = P.Reload();
            MovimentaEstoque = movimentaEstoque;
            // The price is overwritten only when the reloaded one is non-null and differs. For
            // example, reloaded "10,00" and passed "12,00" yields "12,00", while a null reloaded
            // price stays null.
            if (Produto.ValorUnitario != null && !Produto.ValorUnitario.Equals(P.ValorUnitario))
            {
                Produto.ValorUnitario = P.ValorUnitario;
            }
            HabilitaDesconto = habilitaDesconto;
            DesabilitaEdicaoValor = desabilitaEdicaoValor;
            // Discount value and type are copied from P unconditionally, unlike the price above.
            Produto.ValorDesconto = P.ValorDesconto;
            Produto.TipoDesconto = P.TipoDesconto;
            // Sets SimboloDesconto before MostreInfoAsync runs, so the symbol is right even before
            // the screen is filled.
            AlteraIconeDesconto(Produto.TipoDesconto);
            ItensView = new ObservableCollection<CelulaGenericaViewModel>();
            CountItensOrcamentoDecimal = countItemOrcamento;
            HabilitaAddOrcamento = HabilitaOrcamento;
            AddNoCarrinho = addCarrinho;
            FimEscolha = fimEscolha;
            // Edit and delete visibility follow the logged user's permissions;
            // UtilAmbiente.UserLogado is dereferenced here.
            ShowEditarProduto = UtilAmbiente.UserLogado.PodeCadastrarEditarProduto;
            ShowExcluirProduto = UtilAmbiente.UserLogado.PodeRemoverProduto;
        }

        /// <summary>
        /// In quote mode the second button is disabled and the back action calls FimEscolha before
        /// leaving, so the caller is told the choice ended even without confirming. In create mode
        /// the second button becomes "Salvar" bound to SalveNovoProduto.
        /// </summary>
        public async Task PosConstrutorAsync()
        {
            if (HabilitaAddOrcamento)
            {
                Navegacao.DesabiliteSegundoBotao();
                Navegacao.AcaoVoltar = (object b) => { FimEscolha?.Invoke(); VelneviaNavegacao.Voltar(); };
            }
            if (EhNovoEditeProduto)
            {
                Navegacao.TextoSegundoBotao = "Salvar";
                Navegacao.SegundoBotao = new Command(SalveNovoProduto);
            }
            await MostreInfoAsync();
        }

        /// <summary>
        /// Has no body; all setup happens in PosConstrutorAsync.
        /// </summary>
        public void PosConstrutor()
        {
        }

        /// <summary>
        /// Each read of these command properties creates a new Command instance.
        /// </summary>
        public Command abraFoto => new Command(AbraFotoProduto);

        /// <summary>
        /// Opens the full-size image only when its path is set and the file exists on disk;
        /// otherwise the tap does nothing. UrlImagem is passed along with the local path.
        /// </summary>
        private async void AbraFotoProduto()
        {
            FileInfo fileTamanhoMax = string.IsNullOrWhiteSpace(Produto.PathFotoTamanhoMax) ? null : new FileInfo(Produto.PathFotoTamanhoMax);
            if (fileTamanhoMax != null && fileTamanhoMax.Exists)
            {
                await AmbienteForms.Instancia.OpenFile(fileTamanhoMax.FullName, Produto.UrlImagem);
            }
        }

        public Command addFoto => new Command(AdicioneFoto);

        public Command EditarProduto => new Command(EditarProdutoExistente);

        public Command ExcluirProduto => new Command(RemoverProdutoExistente);

        public Command addCategoria => new Command(EscolhaCategoria);

        private string _tituloPageNovoProduto;

        public string TituloPageNovoProduto
        {
            get => _tituloPageNovoProduto;
            set => SetProperty(ref _tituloPageNovoProduto, value);
        }

        private string _txtNomeProduto;

        public string TxtNomeProduto
        {
            get => _txtNomeProduto;
            set { SetProperty(ref _txtNomeProduto, value); }
        }

        private bool _habilitaDesconto;

        public bool HabilitaDesconto
        {
            get => _habilitaDesconto;
            set { SetProperty(ref _habilitaDesconto, value); }
        }

        private bool _desabilitaEdicaoValor;

        public bool DesabilitaEdicaoValor
        {
            get => _desabilitaEdicaoValor;
            set { SetProperty(ref _desabilitaEdicaoValor, value); }
        }

        private string _txtAtualizacao;

        public string TxtAtualizacao
        {
            get => _txtAtualizacao;
            set { SetProperty(ref _txtAtualizacao, value); }
        }

        private string _txtDescricaoProduto;

        public string TxtDescricaoProduto
        {
            get => _txtDescricaoProduto;
            set { SetProperty(ref _txtDescricaoProduto, value); }
        }

        private string _txtValorUnitario;

        public string TxtValorUnitario
        {
            get => _txtValorUnitario;
            set { SetProperty(ref _txtValorUnitario, value); }
        }

        private bool _txtVisibleValorUnitario;

        public bool TxtVisibleValorUnitario
        {
            get => _txtVisibleValorUnitario;
            set => SetProperty(ref _txtVisibleValorUnitario, value);
        }

        private bool _txtVisibleEntryValorUnitario;

        public bool TxtVisibleEntryValorUnitario
        {
            get => _txtVisibleEntryValorUnitario;
            set => SetProperty(ref _txtVisibleEntryValorUnitario, value);
        }

        private decimal _valorUnitarioProduto;

        public decimal ValorUnitarioProduto
        {
            get => _valorUnitarioProduto;
            set => SetProperty(ref _valorUnitarioProduto, value);
        }

        private decimal _custoUnitarioProduto;

        public decimal CustoUnitarioProduto
        {
            get => _custoUnitarioProduto;
            set => SetProperty(ref _custoUnitarioProduto, value);
        }

        private decimal _valorQtdeEstoque;

        public decimal ValorQtdeEstoque
        {
            get => _valorQtdeEstoque;
            set => SetProperty(ref _valorQtdeEstoque, value);
        }

        private string _txtQtdeEstoque;

        public string TxtQtdeEstoque
        {
            get => _txtQtdeEstoque;
            set { SetProperty(ref _txtQtdeEstoque, value); }
        }

        private decimal _valorDesconto;
        public decimal ValorDesconto
        {
            get => _valorDesconto;
            set => SetProperty(ref _valorDesconto, value);
        }

        private int _tipoDesconto;
        public int TipoDesconto
        {
            get => _tipoDesconto;
            set => SetProperty(ref _tipoDesconto, value);
        }

        private string _simboloDesconto;
        public string SimboloDesconto
        {
            get => _simboloDesconto;
            set => SetProperty(ref _simboloDesconto, value);
        }

        private string _txtQtdeVc;

        public string txtQtdeVc
        {
            get => _txtQtdeVc;
            set { SetProperty(ref _txtQtdeVc, value); }
        }

        private bool _ShowCategoria;

        public bool ShowCategoria
        {
            get => _ShowCategoria;
            set { SetProperty(ref _ShowCategoria, value); }
        }

        private string _txtCategoria;

        public string TxtCategoria
        {
            get => _txtCategoria;
            set { SetProperty(ref _txtCategoria, value); }
        }

        private bool _ShowEquipAss;

        public bool ShowEquipAss
        {
            get => _ShowEquipAss;
            set { SetProperty(ref _ShowEquipAss, value); }
        }

        private bool _ehNovoEditeProduto;

        public bool EhNovoEditeProduto
        {
            get => _ehNovoEditeProduto;
            set { SetProperty(ref _ehNovoEditeProduto, value); }
        }

        private bool _ehNovoProduto;

        public bool EhNovoProduto
        {
            get => _ehNovoProduto;
            set { SetProperty(ref _ehNovoProduto, value); }
        }

        private string _txtEquipAss;

        public string TxtEquipAss
        {
            get => _txtEquipAss;
            set { SetProperty(ref _txtEquipAss, value); }
        }

        private decimal _countItensOrcamentoDecimal;

        public decimal CountItensOrcamentoDecimal
        {
            get => _countItensOrcamentoDecimal;
            set { SetProperty(ref _countItensOrcamentoDecimal, value); }
        }

        private bool _ShowEditarProduto;

        public bool ShowEditarProduto
        {
            get => _ShowEditarProduto;
            set { SetProperty(ref _ShowEditarProduto, value); }
        }

        private bool _ShowExcluirProduto;

        public bool ShowExcluirProduto
        {
            get => _ShowExcluirProduto;
            set { SetProperty(ref _ShowExcluirProduto, value); }
        }

        public ObservableCollection<CelulaGenericaViewModel> ItensView { get; set; }

        public decimal QuantidadeProdutoTemporario { get; set; }

        /// <summary>
        /// One-shot guard. Once set, FinalizeAddProduto does nothing more for this instance, so
        /// repeated taps cannot push the quantity and navigate back twice.
        /// </summary>
        private bool _AddProduto { get; set; }

        public Command AddProduto => new Command(() => FinalizeAddProduto());

        /// <summary>
        /// Routes the current quantity through TrateQdeInformada, the same path typed input takes,
        /// which pushes it to AddNoCarrinho. It then signals FimEscolha and navigates back.
        /// </summary>
        private void FinalizeAddProduto()
        {
            if (!_AddProduto)
            {
                _AddProduto = true;
                // ToString and decimal.TryParse both use the current culture, so the round trip
                // keeps the value, e.g. 2.5 becomes "2,5" and back to 2.5 under a comma-decimal
                // culture.
                TrateQdeInformada(CountItensOrcamentoDecimal.ToString());
                FimEscolha?.Invoke();

                VelneviaNavegacao.Voltar();
            }
        }

        private int CountItensOrcamento { get; set; }
        /// <summary>
        /// Receives quantity and product; its bool result is not read by SetItemOrcamentoDecimal.
        /// </summary>
        public Func<decimal, CydaTro.Objetos.Produtos.Produto, bool> AddNoCarrinho { get; set; }
        public Action FimEscolha { get; set; }

        public Command AddItemOrcamento => new Command(AddNovoItemOrcamento);

        public Command DelItemOrcamento => new Command(RemovaItemOrcamento);

        public Command AlteraTipoDesconto => new Command(AlterarTipoDeDesconto);

        private string _textoQuantidadeItens;

        public string TextoQuantidadeItens
        {
            get => _textoQuantidadeItens;
            set { SetProperty(ref _textoQuantidadeItens, value); }
        }

        private bool _HabilitaAddOrcamento;

        public bool HabilitaAddOrcamento
        {
            get => _HabilitaAddOrcamento;
            set { SetProperty(ref _HabilitaAddOrcamento, value); }
        }

        /// <summary>
        /// Text that fails to parse leaves TryParse's output at 0, so the quantity becomes 0 and 0
        /// is sent to the cart callback.
        /// </summary>
        public void TrateQdeInformada(string Q)
        {
            decimal.TryParse(Q, out decimal Qtde);
            CountItensOrcamentoDecimal = Qtde;
            QuantidadeProdutoTemporario = CountItensOrcamentoDecimal;
            SetItemOrcamentoDecimal(CountItensOrcamentoDecimal);
        }

        /// <summary>
        /// Refreshes the quantity text and writes price and discount into Produto without invoking
        /// AddNoCarrinho, so opening the screen does not add the item.
        /// </summary>
        private void MostreDadosOrcamento()
        {
            SetItemOrcamentoDecimal(CountItensOrcamentoDecimal, false);
        }

        /// <summary>
        /// Re-entry flag. It is set and cleared within the same synchronous call.
        /// </summary>
        private bool AdicionandoItem;

        private void AddNovoItemOrcamento()
        {
            if (!AdicionandoItem)
            {
                AdicionandoItem = true;
                CountItensOrcamentoDecimal += 1;
                AdicionandoItem = false;
            }
        }

        private bool RemovendoItem;

        /// <summary>
        /// The quantity never goes below 0. At 0 nothing changes and the callback is not called;
        /// from 1 it drops to 0 and AddNoCarrinho receives 0.
        /// </summary>
        private void RemovaItemOrcamento()
        {
            if (!RemovendoItem)
            {
                RemovendoItem = true;
                if (CountItensOrcamentoDecimal > 0)
                {
                    CountItensOrcamentoDecimal -= 1;
                    SetItemOrcamentoDecimal(CountItensOrcamentoDecimal);
                }
                RemovendoItem = false;
            }
        }

        /// <summary>
        /// The popup offers index 0 "Real" and index 1 "Porcentagem", which map directly to
        /// TipoDesconto. A null result, from a dismissed popup, leaves the type unchanged.
        /// </summary>
        private async void AlterarTipoDeDesconto()
        {
            var ret = await UtilPopup.ShowAsync(new List<ItemPopup>() { new ItemPopup(0, FontAwesome.FAMoney, "Real"),
                                                                     new ItemPopup(1, FontAwesome.FAMoney, "Porcentagem"),},
                                                                     "Tipo de desconto");
            if (ret != null)
            {
                switch (ret.Index)
                {
                    case 0:
                        TipoDesconto = 0;
                        AlteraIconeDesconto(0);
                        break;
                    case 1:
                        TipoDesconto = 1;
                        AlteraIconeDesconto(1);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Only 0 shows "R$"; every other value shows "%".
        /// </summary>
        private void AlteraIconeDesconto(int tipoDesconto)
        {
            SimboloDesconto = tipoDesconto == 0 ? "R$" : "%";
        }

        /// <summary>
        /// Updates the quantity text, copies the discount, its type, price and cost into Produto,
        /// and then, unless AddCarrinho is false, passes the quantity and product to AddNoCarrinho.
        /// </summary>
        private void SetItemOrcamentoDecimal(decimal Qtde, bool AddCarrinho = true)
        {
            TextoQuantidadeItens = CountItensOrcamentoDecimal.ToString();
            if (!string.IsNullOrWhiteSpace(ValorDesconto.ToString()))
            {
                Produto.ValorDesconto = ValorDesconto;
                Produto.TipoDesconto = TipoDesconto;
            }

            // Plain ToString here, unlike ToString("N") in the save methods. For example, 1234.5
            // is stored here without group separators, but there with group separators and two
            // decimals.
            Produto.ValorUnitario = ValorUnitarioProduto.ToString();
            Produto.CustoUnitario = CustoUnitarioProduto.ToString();

            if (AddCarrinho)
                AddNoCarrinho?.Invoke(CountItensOrcamentoDecimal, Produto);
        }

        /// <summary>
        /// Fills every bound property from Produto. It is called from PosConstrutorAsync and again
        /// from EditarProdutoExistente, and any exception is shown on screen instead of
        /// propagating.
        /// </summary>
        private async Task MostreInfoAsync()
        {
            try
            {
                TxtNomeProduto = UtilString.FormataNome(Produto.Nome);
                TxtDescricaoProduto = Produto.Descricao;
                ValorDesconto = Produto.ValorDesconto;
                TipoDesconto = Produto.TipoDesconto;
                AlteraIconeDesconto(Produto.TipoDesconto);
                // Price and cost are loaded in both branches, so discount checks and saving still
                // use the real values. The permission only decides between the editable entry and
                // a "--" label.
                if (UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                {
                    ValorUnitarioProduto = Convert.ToDecimal(Produto.ValorUnitarioDouble);
                    CustoUnitarioProduto = Convert.ToDecimal(Produto.CustoUnitarioDouble);
                    TxtValorUnitario = Produto.ValorUnitario;
                    TxtVisibleValorUnitario = false;
                    TxtVisibleEntryValorUnitario = true;
                }
                else
                {
                    ValorUnitarioProduto = Convert.ToDecimal(Produto.ValorUnitarioDouble);
                    CustoUnitarioProduto = Convert.ToDecimal(Produto.CustoUnitarioDouble);

                    TxtValorUnitario = "--";
                    TxtVisibleValorUnitario = true;
                    TxtVisibleEntryValorUnitario = false;
                }
                // Code 0 or an unknown code resets the picker to "Selecione"; otherwise the stored
                // category is shown as chosen.
                ShowDadosCategoria(Produto.CodigoCategoria);
                ShowCategoria = !string.IsNullOrWhiteSpace(Produto.DescricaoCategoria);
                TxtCategoria = UtilString.FormataNome(Produto.DescricaoCategoria);
                ShowEquipAss = !string.IsNullOrWhiteSpace(Produto.DescricaoEquipamentoAssociado);
                TxtEquipAss = UtilString.FormataNome(Produto.DescricaoEquipamentoAssociado);
                // Top padding is 30 on Android and 20 elsewhere while no photo is shown; SetFoto
                // later replaces it.
                PaddingFoto = UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android ? new Thickness(20, 30, 20, 0) : new Thickness(20, 20, 20, 0);
                // Cells are added only when the product has specifications or attachments. Their
                // int id comes back to TrateItemView on tap.
                if (Produto.GetEspecificacoes.Count > 0)
                    await ItensView.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Especificações", "", (int)Enumeradores.ProdutoDetalhe.Especificacoes));
                if (Produto.GetAnexos.Count > 0)
                    await ItensView.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Anexos", "", (int)Enumeradores.ProdutoDetalhe.Anexos));

                // CodigoApp 0 means the product has no local code yet and is titled "Novo
                // Produto"; otherwise the title is "Editar Produto".
                if (EhNovoEditeProduto)
                {
                    ShowAddFoto = true;
                    if (Produto.CodigoApp == 0)
                        TituloPageNovoProduto = "Novo Produto";
                    else
                    {
                        TituloPageNovoProduto = "Editar Produto";
                        ShowAddFoto = string.IsNullOrWhiteSpace(Produto.UrlImagem) ? true : false;
                    }
                }

                // Order: quote data, stock fields, photo, then a background stock refresh. That
                // refresh runs only for a product with a server code above 0 and Sync set.
                MostreDadosOrcamento();
                MostreQuantidadeEmEstoque();
                CarregueFoto();
                if (Produto.Codigo > 0 && Produto.Sync)
                    UpdateQtdeEstoque();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Acts as a toggle. With a category chosen, a tap calls ShowDadosCategoria with the
        /// default 0, which clears it. Otherwise a search opens, and cancelling it, which returns
        /// null, changes nothing.
        /// </summary>
        private async void EscolhaCategoria()
        {
            if (CodigoCategoriaEscolhida > 0)
                ShowDadosCategoria();
            else
            {
                var Categoria = await PesquisaItem.Instancia.PesquiseCategoriaProduto();
                if (Categoria != null)
                    ShowDadosCategoria(Categoria.Codigo);
            }
        }

        /// <summary>
        /// A code of 0 or less, or a lookup returning null, clears the selection and returns early.
        /// Only a found category updates Produto.DescricaoCategoria.
        /// </summary>
        private void ShowDadosCategoria(long CodigoEscolhido = 0)
        {
            ProdutoCategoria categoriaEscolhida = CodigoEscolhido > 0 ? ServicoDeProduto.Instancia.ObtenhaCategoriaProduto(CodigoEscolhido) : null;
            if (categoriaEscolhida == null)
            {
                CodigoCategoriaEscolhida = 0;
                corTxtSelCategoria = CorTxtPlaceHolder;
                txtSelCategoria = "Selecione";
                faSelCategoria = FontAwesome.FAChevronRight;
                return;
            }
            CodigoCategoriaEscolhida = categoriaEscolhida.Codigo;
            corTxtSelCategoria = CorTxtDefault;
            txtSelCategoria = UtilString.FormataNome(categoriaEscolhida.Descricao);
            faSelCategoria = FontAwesome.FATimes;
            Produto.DescricaoCategoria = UtilString.FormataNome(categoriaEscolhida.Descricao);
        }

        /// <summary>
        /// Runs under the progress indicator. After the name check it builds a fresh Produto from
        /// the edited fields, photo paths and chosen category rather than saving the working
        /// instance, and marks it with Sync false.
        /// </summary>
        public async void SalveNovoProduto()
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                try
                {
                    UtilTrace.Instancia.TraceAcao("Produto/Novo Produto");
                    if (await ProdutoOk())
                    {
                        var novoProduto = new CydaTro.Objetos.Produtos.Produto
                        {
                            Nome = TxtNomeProduto,
                            Ativo = true,
                            Descricao = TxtDescricaoProduto,
                            ValorUnitario = ValorUnitarioProduto.ToString("N"),
                            CustoUnitario = CustoUnitarioProduto.ToString("N"),
                            PathFotoTamanhoMax = Produto.PathFotoTamanhoMax,
                            PathFotoThumbDetalhes = Produto.PathFotoThumbDetalhes,
                            QtdeEstoque = ValorQtdeEstoque,
                            CodigoCategoria = CodigoCategoriaEscolhida,
                            DescricaoCategoria = Produto.DescricaoCategoria,
                            Sync = false
                        };
                        // Success alert, refresh broadcast and navigation happen only if this call
                        // does not throw; an exception goes to MostreExTela and the screen stays
                        // open.
                        ServicoDeProduto.Instancia.SalveEditeNovoProduto(novoProduto);
                        await UtilDisplayAlert.DisplayAlertOk("Produto salvo com sucesso", false);
                        // MessagingCenter.Send with a string sender "refresh" and message
                        // "Refresh"; subscribers registered for that message with sender type
                        // string receive it.
                        MessagingCenter.Send("refresh", "Refresh");
                        VelneviaNavegacao.Voltar();
                    }
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
            });
        }

        /// <summary>
        /// Updates the working Produto in place and saves it, so its existing codes are kept. It is
        /// bound to "Salvar" by EditarProdutoExistente when CodigoApp is not 0.
        /// </summary>
        public async void SalveEdicaoProduto()
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                try
                {
                    UtilTrace.Instancia.TraceAcao("Produto/Editar Produto");
                    if (await ProdutoOk())
                    {
                        Produto.Nome = TxtNomeProduto;
                        Produto.Ativo = true;
                        Produto.Descricao = TxtDescricaoProduto;
                        Produto.ValorUnitario = ValorUnitarioProduto.ToString("N");
                        Produto.CustoUnitario = CustoUnitarioProduto.ToString("N");
                        Produto.PathFotoTamanhoMax = Produto.PathFotoTamanhoMax;
                        Produto.PathFotoThumbDetalhes = Produto.PathFotoThumbDetalhes;
                        Produto.QtdeEstoque = Produto.QtdeEstoque;
                        Produto.CodigoCategoria = CodigoCategoriaEscolhida;
                        Produto.Sync = false;

                        ServicoDeProduto.Instancia.SalveEditeNovoProduto(Produto);
                        await UtilDisplayAlert.DisplayAlertOk("Produto editado com sucesso", false);
                        MessagingCenter.Send("refresh", "Refresh");
                        VelneviaNavegacao.Voltar();
                    }
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
            });
        }

        /// <summary>
        /// The only check is a non-blank name. When the name is blank it shows an alert and returns
        /// false, and both save methods then stop without saving.
        /// </summary>
        public async Task<bool> ProdutoOk()
        {
            if (string.IsNullOrWhiteSpace(TxtNomeProduto))
            {
                await UtilDisplayAlert.DisplayAlertOk("Informe o nome do produto", false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Index is the cell id assigned in MostreInfoAsync. It pushes the specifications or
        /// attachments screen with Produto as argument; other values are ignored.
        /// </summary>
        public async void TrateItemView(int Index)
        {
            switch (Index)
            {
                case (int)Enumeradores.ProdutoDetalhe.Especificacoes:
                    await VelneviaNavegacao.PushNavegacao<ProdutoDetalhesEspecificacoesViewModel, Views.Produto.ProdutoDetalhesEspecificacoesView>(true, Produto);
                    break;

                case (int)Enumeradores.ProdutoDetalhe.Anexos:
                    await VelneviaNavegacao.PushNavegacao<ProdutoDetalhesAnexosViewModel, Views.Produto.ProdutoDetalhesAnexosView>(true, Produto);
                    break;
            }
        }

        /// <summary>
        /// Reads the current Produto, so after UpdateQtdeEstoque swaps in a reloaded instance the
        /// stock fields show the new figures.
        /// </summary>
        private void MostreQuantidadeEmEstoque()
        {
            txtQtdeVc = Produto.QuantideComigo.ToString();
            TxtAtualizacao = Produto.UltimaAtualizacaoFormatado.ToLower();
            TxtQtdeEstoque = Produto.QteEstoqueFormatado;
            ValorQtdeEstoque = Produto.QtdeEstoque;
        }

        /// <summary>
        /// Fire-and-forget. StartNew with an async lambda returns a nested task that nobody awaits,
        /// so failures are only seen through the catch below.
        /// </summary>
        private void UpdateQtdeEstoque()
        {
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // Only a true result reloads Produto and updates the stock fields, and that
                    // update is posted to the main thread because this code runs on a pool thread.
                    if (await ServicoDeProduto.Instancia.GetQuantidadeEmEstoque(Produto.Codigo))
                    {
                        Produto = Produto.Reload();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MostreQuantidadeEmEstoque();
                        });
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                }
            });
        }

        /// <summary>
        /// Switches a displayed product into edit mode, which turns off quote mode. CodigoApp 0
        /// binds "Salvar" to SalveNovoProduto, any other value to SalveEdicaoProduto, and then the
        /// screen is refilled.
        /// </summary>
        public async void EditarProdutoExistente()
        {
            EhNovoEditeProduto = true;
            if (EhNovoEditeProduto)
            {
                Navegacao.TextoSegundoBotao = "Salvar";
                HabilitaAddOrcamento = false;
                if (Produto.CodigoApp == 0)
                    Navegacao.SegundoBotao = new Command(SalveNovoProduto);
                else
                    Navegacao.SegundoBotao = new Command(SalveEdicaoProduto);
            }
            await MostreInfoAsync();
        }

        /// <summary>
        /// After confirmation the product is soft-removed by CodigoApp. When Codigo is 0 it is also
        /// deleted with ExcluaProduto, and then the screen goes back.
        /// </summary>
        public async void RemoverProdutoExistente()
        {
            if (await UtilDisplayAlert.DisplayAlertYesNo("Tem certeza que deseja excluir esse produto?", "Velnevia", "Sim", "Não"))
            {
                ServicoDeProduto.Instancia.ExcluaProdutoSoftRemove(Produto.CodigoApp);
                if (Produto.Codigo == 0)
                    ServicoDeProduto.Instancia.ExcluaProduto(Produto.CodigoApp);
                VelneviaNavegacao.Voltar();
            }
        }

        /// <summary>
        /// Only the first picked image is used. Its full path is shown at once, and both paths are
        /// stored on Produto; they are persisted only when a save method runs.
        /// </summary>
        private async void AdicioneFoto()
        {
            var imagens = await UtilPick.Instancia.PickImagem(true, true, true, "Escolha uma opção", true);
            if (imagens != null && imagens.Any())
            {
                SetFoto(imagens.FirstOrDefault().CaminhoFull);
                Produto.PathFotoThumbDetalhes = imagens.FirstOrDefault().CaminhoThumb;
                Produto.PathFotoTamanhoMax = imagens.FirstOrDefault().CaminhoFull;
            }
        }

        /// <summary>
        /// Shows the image from a local file and swaps the add-photo control for the photo.
        /// </summary>
        private void SetFoto(string Path)
        {
            imgSource = ImageSource.FromFile(Path);
            ShowFoto = true;
            ShowAddFoto = false;
            PaddingFoto = ShowFoto ? new Thickness(20, 0, 20, 0) : UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android ? new Thickness(20, 30, 20, 0) : new Thickness(20, 20, 20, 0);
        }

        /// <summary>
        /// Three fallbacks in order: an existing thumbnail is shown directly. Else an existing
        /// full-size file is resized with 500 and stored as the details path. Else UrlImagem is
        /// downloaded from S3, resized with 120, and both paths are stored.
        /// </summary>
        private void CarregueFoto()
        {
            if (!string.IsNullOrWhiteSpace(Produto.PathFotoThumbDetalhes) && new FileInfo(Produto.PathFotoThumbDetalhes).Exists)
                SetFoto(Produto.PathFotoThumbDetalhes);
            else if (!string.IsNullOrWhiteSpace(Produto.PathFotoTamanhoMax) && new FileInfo(Produto.PathFotoTamanhoMax).Exists)
            {
                Task.Run(async () =>
                {
                    var Redim = await ImagemForms.Instancia.Redimensione(Produto.PathFotoTamanhoMax, 500);
                    ServicoDeProduto.Instancia.UpdatePathFotoDetalhes(Produto.CodigoApp, Redim);
                    // The resize runs on a pool thread, so the bound properties are set on the
                    // main thread.
                    Device.BeginInvokeOnMainThread(() => { SetFoto(Redim); });
                });
            }
            else if (!string.IsNullOrWhiteSpace(Produto.UrlImagem))
            {
                Task.Factory.StartNew(async () =>
                {
                    var Ret = await UtilAwsS3.Download(Produto.UrlImagem);
                    // A download result other than Ok leaves the photo area as it was, with no
                    // message.
                    if (Ret.Retorno == Enumeradores.RetornoDownload.Ok)
                    {
                        var ThumbPath = await ImagemForms.Instancia.Redimensione(Ret.Arquivo, 120);
                        ServicoDeProduto.Instancia.UpdatePathFoto(Produto.CodigoApp, Ret.Arquivo, ThumbPath);
                        Device.BeginInvokeOnMainThread(() => { SetFoto(ThumbPath); });
                    }
                });
            }
        }

        /// <summary>
        /// Has no body; reload notifications do not change this screen.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
        }

        /// <summary>
        /// For type 0 (amount) the discount may not exceed price times quantity: price 10 and
        /// quantity 3 allow up to 30, so 35 is reset to 0 with an alert. For any other type it is a
        /// percentage capped at 100.
        /// </summary>
        public async void TrateDesconto()
        {
            if (TipoDesconto == 0)
            {
                if (ValorDesconto > (ValorUnitarioProduto * CountItensOrcamentoDecimal))
                {
                    ValorDesconto = 0;
                    await UtilDisplayAlert.DisplayAlertOk("O desconto que você está dando é maior do que o valor do produto, informe outro desconto.", false);
                }
            }
            else
            {
                if (ValorDesconto > 100)
                {
                    ValorDesconto = 0;
                    await UtilDisplayAlert.DisplayAlertOk("O desconto em porcentagem deve ser entre 0 e 100.", false);
                }
            }
        }
    }
}
