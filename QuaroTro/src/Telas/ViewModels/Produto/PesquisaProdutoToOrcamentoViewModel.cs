/*
 * Lets the user pick products and quantities for a quote, a task or an invoice. Which one is fixed
 * by the constructor that runs: it sets the FluxoTarefa and FluxoFatura flags, and every later
 * method branches on them. Picking a product calls TrateProdutoEscolhido, which opens the product
 * detail screen. Its confirm callback goes through AddRemoveProdutoAsync to add, update or remove
 * an entry in that flow's list. UpdateTelaPosEscolha then rebuilds ItensView on the main thread
 * through ShowItensAsync, which loads a page of products, lifts the chosen ones to the top and
 * refreshes the total. PosConstrutor must run after Navegacao is set; it wires Save, which hands
 * the live list to the matching callback, and Back, which hands over a copy taken when
 * PosConstrutor ran.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Produto
{
    /// <summary>
    /// One instance serves one screen, and only one of its three chosen-item lists is used in it.
    /// </summary>
    public class PesquisaProdutoToOrcamentoViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// PagineAsync waits at most this long for LockPaginacao.
        /// </summary>
        static readonly TimeSpan LockPaginacaoTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Static with a count of one, so only one PagineAsync body runs at a time across every
        /// instance of this view model.
        /// </summary>
        static readonly SemaphoreSlim LockPaginacao = new SemaphoreSlim(1);

        /// <summary>
        /// AddRemoveProdutoAsync waits at most this long for lockAddRemoveProduto.
        /// </summary>
        static readonly TimeSpan lockAddRemoveProdutoTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Static with a count of one, so selection changes from every instance run one after
        /// another.
        /// </summary>
        static readonly SemaphoreSlim lockAddRemoveProduto = new SemaphoreSlim(1);

        /// <summary>
        /// CONTEXTUALIZAÇÃO: 
        /// Essas propriedades ProdutosEscolhidos, ProdutosTarefaEscolhidos e ProdutosFaturaEscolhidos SÃO TODAS PARA USO DO ORÇAMENTO, TAREFA E FATURA RESPECTIVAMENTE
        /// Não use essas propriedades se não for para incluir produtos em orçamento, tarefa ou fatura.
        /// </summary>

        public NavegacaoViewModel Navegacao { get; set; }
        /// <summary>
        /// Page index passed to GetProdutosToShow. Constructors and every rebuild reset it to 0.
        /// ShowItensAsync sets it to null when a page comes back empty, and PagineAsync then stops
        /// advancing. PosConstrutorAsync and LimpaEscolha read .Value, so they rely on it not being
        /// null at that moment.
        /// </summary>
        public int? Paginacao { get; set; }
        /// <summary>
        /// Receives the quote list on Save or Back; only the callback that matches the flow is
        /// invoked.
        /// </summary>
        public Action<List<ProdutoAssociadoOrcamento>> FimEscolha { get; set; }
        public Action<List<ProdutoAssociadoTarefa>> TarefaFimEscolha { get; set; }
        public Action<List<ProdutoAssociadoFatura>> FaturaFimEscolha { get; set; }
        /// <summary>
        /// Only the task and invoice constructors set these flags, one each. When both are false
        /// the instance runs the quote flow.
        /// </summary>
        private bool FluxoTarefa = false;
        private bool FluxoFatura = false;
        /// <summary>
        /// Passed through to MostreDetalhesProduto when a chosen product is opened.
        /// </summary>
        public bool MovimentaEstoque { get; set; }
        /// <summary>
        /// When true, Back leaves without asking, and task edit permission comes from
        /// EditaTarefaCheckout.
        /// </summary>
        public bool TarefaFinalizada { get; set; }
        /// <summary>
        /// The ChecklistPreenchido and TarefaFinalizada contexts skip the stock check on Save.
        /// </summary>
        public Enumeradores.ContextoCriacaoTarefa Contexto { get; set; }

        /// <summary>
        /// Task items removed by setting their quantity to 0, kept with quantity 0. The next
        /// raising pass of ShowItensAsync moves their cells to the end and then empties this list.
        /// </summary>
        public List<ProdutoAssociadoTarefa> ProdutoTarefasExcluidos { get; private set; } = new List<ProdutoAssociadoTarefa>();

        /// <summary>
        /// Nessas ProdutosEscolhidos, ProdutosTarefaEscolhidos e ProdutosFaturaEscolhidos, serão serializados toda seleção de produtos/servicos que seja para ser passado entre telas, 
        /// faça esse uso somente onde for necessário, não use esses itens quando for apenas para pesquisar produtos/servicos para preencher no código, e sim use os
        /// itens da propriedade ItensView, é como funcionam as sugestões. Você poderá fazer isso pois na ItensView da tela, sempre terá o item selecionado pelo usuário.
        /// </summary>
        private List<ProdutoAssociadoOrcamento> ProdutosEscolhidos { get; set; } = new List<ProdutoAssociadoOrcamento>();
        /// <summary>
        /// Only the list that matches the flow receives items; the other two stay empty for the
        /// life of the instance.
        /// </summary>
        private List<ProdutoAssociadoTarefa> ProdutosTarefaEscolhidos { get; set; } = new List<ProdutoAssociadoTarefa>();
        private List<ProdutoAssociadoFatura> ProdutosFaturaEscolhidos { get; set; } = new List<ProdutoAssociadoFatura>();

        /// <summary>
        /// Cells for the items chosen at construction time. The non-raising branch of
        /// ShowItensAsync appends a chosen cell only if its code is in this snapshot.
        /// </summary>
        private List<CelulaOrcamentoViewModel> listaProdutosInseridos = new List<CelulaOrcamentoViewModel>();
        private List<ProdutoAssociadoOrcamento> ProdutosSelecionadosAnteriormente = new List<ProdutoAssociadoOrcamento>();
        /// <summary>
        /// Quote counterpart of ProdutoTarefasExcluidos, filled on removal and emptied by
        /// ShowItensAsync.
        /// </summary>
        private List<ProdutoAssociadoOrcamento> ProdutosEscolhidosExcluidos { get; set; } = new List<ProdutoAssociadoOrcamento>();
        /// <summary>
        /// Copied into PodeEditar by ProdutoToCell. In the task flow GetCellsItensJaEscolhidos
        /// overwrites it for each item and sets it back to true after each one, so after that call
        /// it is true whenever the task list had items.
        /// </summary>
        bool permissaoEditar = true;

        private ObservableCollection<CelulaOrcamentoViewModel> _itensView;
        /// <summary>
        /// List bound to the screen. After a raising pass it holds the chosen items first, by
        /// descending quantity, then the loaded page, then cells of items just removed.
        /// </summary>
        public ObservableCollection<CelulaOrcamentoViewModel> ItensView
        {
            get { return _itensView; }
            set { SetProperty(ref _itensView, value); }
        }
        /// <summary>
        /// A new Command is built on every read of the property.
        /// </summary>
        public Command LimpaItens { get => new Command(LimpaEscolha); }
        public Command NovoProduto { get => new Command(CadastrarNovoProduto); }
        private bool _ShowCadastrarNovoProduto;
        /// <summary>
        /// Set by PosConstrutor from the logged user's permission to create or edit products.
        /// </summary>
        public bool ShowCadastrarNovoProduto
        {
            get { return _ShowCadastrarNovoProduto; }
            set { SetProperty(ref _ShowCadastrarNovoProduto, value); }
        }
        string _txtValor;
        /// <summary>
        /// Formatted total of the chosen items, written only by MostreTotal.
        /// </summary>
        public string txtValor
        {
            get
            {
                return _txtValor;
            }
            set
            {
                this.SetProperty(ref _txtValor, value);
            }
        }
        bool _showLimparSelecao;
        /// <summary>
        /// True after ShowItensAsync when at least one chosen item exists in the current flow.
        /// </summary>
        public bool showLimparSelecao
        {
            get
            {
                return _showLimparSelecao;
            }
            set
            {
                this.SetProperty(ref _showLimparSelecao, value);
            }
        }

        string _TextoPesquisa;
        /// <summary>
        /// While it is non-empty, AutoCompleteAsync lists search results and PagineAsync does not
        /// advance.
        /// </summary>
        public string TextoPesquisa
        {
            get
            {
                return _TextoPesquisa;
            }
            set
            {
                this.SetProperty(ref _TextoPesquisa, value);
            }
        }
        bool _ShowInfo;
        /// <summary>
        /// Empty-state flag: set when a search finds nothing, or when page 0 leaves the view empty.
        /// </summary>
        public bool ShowInfo
        {
            get
            {
                return _ShowInfo;
            }
            set
            {
                SetProperty(ref _ShowInfo, value);
            }
        }

        /// <summary>
        /// Records that the last AutoCompleteAsync call ran a search, so clearing the text reloads
        /// page 0 once.
        /// </summary>
        bool Pesquisou;
        /// <summary>
        /// These snapshots are filled by PosConstrutor with field-by-field copies.
        /// AddRemoveProdutoAsync changes the chosen entries in place, so the copies keep their
        /// earlier values, and Back hands them over.
        /// </summary>
        private List<ProdutoAssociadoOrcamento> ListaAtual = new List<ProdutoAssociadoOrcamento>();
        private List<ProdutoAssociadoTarefa> TarefaListaAtual = new List<ProdutoAssociadoTarefa>();
        private List<ProdutoAssociadoFatura> FaturaListaAtual = new List<ProdutoAssociadoFatura>();

        /// <summary>
        /// Construtor para ORÇAMENTO, a UI INICIA JÁ CONTENDO ITENS DE OUTROS CONTEXTOS DE SELEÇÃO DE PRODUTOS, POIS AS LISTAS SÃO PARTICIONADAS, PORTANTO, ORÇAMENTO !
        /// </summary>
        public PesquisaProdutoToOrcamentoViewModel(List<ProdutoAssociadoOrcamento> sugestoes, bool movimentaEstoque = false)
        {
            // Quote constructor: the quote list starts with the given items and ItensView stays
            // empty until a ShowItensAsync call.
            MovimentaEstoque = movimentaEstoque;
            _itensView = new ObservableCollection<CelulaOrcamentoViewModel>();
            ProdutosEscolhidos.AddRange(sugestoes);
            Paginacao = 0;
            // GetCellsItensJaEscolhidos also sorts ProdutosEscolhidos in place, newest DataAdd
            // first.
            listaProdutosInseridos = GetCellsItensJaEscolhidos();
        }

        /// <summary>
        /// UI acima será INICIADA VAZIA, porém por baixo do pano, caso o chamador deseje, ela será baseada em ProdutosEscolhidos/TAREFA/FATURA para que quando o usuário sair, seja salva lá em TAREFA.
        /// Apenas usar esse método async se realmente for necessário, relatar este alerta acima sobre a rapidez do construtor da UI. NÃO USE EM NADA DE PRODUTOS DE FATURA.
        /// </summary>
        public async Task PosConstrutorAsync()
        {
            // The constructors leave ItensView empty and Paginacao at 0, so this first call loads
            // page 0 and lifts the chosen items.
            await ShowItensAsync(this.Paginacao.Value);
        }

        /// <summary>
        /// Construtor para TAREFA, A UI INICIA JÁ CONTENDO ITENS DE OUTROS CONTEXTOS!
        /// </summary>
        public PesquisaProdutoToOrcamentoViewModel(List<ProdutoAssociadoTarefa> sugestoes, bool tarefaFinalizada = false, Enumeradores.ContextoCriacaoTarefa contexto = Enumeradores.ContextoCriacaoTarefa.Nenhum, bool movimentaEstoque = false)
        {
            // Task constructor: same steps as the quote one, on the task list, plus the
            // task-specific settings.
            Contexto = contexto;
            TarefaFinalizada = tarefaFinalizada;
            FluxoTarefa = true;
            MovimentaEstoque = movimentaEstoque;
            _itensView = new ObservableCollection<CelulaOrcamentoViewModel>();
            ProdutosTarefaEscolhidos.AddRange(sugestoes);
            Paginacao = 0;
            listaProdutosInseridos = GetCellsItensJaEscolhidos();
            // Set after GetCellsItensJaEscolhidos, because that call leaves permissaoEditar at
            // true when the task list has items.
            if (TarefaFinalizada)
                permissaoEditar = UtilAmbiente.UserLogado.EditaTarefaCheckout;
        }

        /// <summary>
        /// Construtor para FATURA, A UI INICIA JÁ CONTENDO ITENS DE OUTROS CONTEXTOS!
        /// </summary>
        public PesquisaProdutoToOrcamentoViewModel(List<ProdutoAssociadoFatura> sugestoes, bool movimentaEstoque = false)
        {
            // Invoice constructor: fills only the invoice list and sets FluxoFatura.
            FluxoFatura = true;
            MovimentaEstoque = movimentaEstoque;
            _itensView = new ObservableCollection<CelulaOrcamentoViewModel>();
            ProdutosFaturaEscolhidos.AddRange(sugestoes);
            Paginacao = 0;
            listaProdutosInseridos = GetCellsItensJaEscolhidos();
        }

        /// <summary>
        /// Each branch does nothing when its flow's list is empty. Otherwise it asks for
        /// confirmation, then clears the list and the view and reloads page 0. Cleared items do not
        /// go to the excluded lists, so the reload puts no removed cells at the end.
        /// </summary>
        private async void LimpaEscolha()
        {
            if (!FluxoTarefa && !FluxoFatura)
            {
                if (ProdutosEscolhidos.Count.Equals(0))
                    return;
                if (await UtilDisplayAlert.DisplayAlertYesNo("Deseja limpar a seleção atual?", "Velnevia", "Sim", "Não"))
                {
                    ProdutosEscolhidos.Clear();
                    ItensView.Clear();
                    Paginacao = 0;
                    await ShowItensAsync(this.Paginacao.Value);
                }
            }
            else if (FluxoFatura)
            {
                if (ProdutosFaturaEscolhidos.Count.Equals(0))
                    return;
                if (await UtilDisplayAlert.DisplayAlertYesNo("Deseja limpar a seleção atual?", "Velnevia", "Sim", "Não"))
                {
                    ProdutosFaturaEscolhidos.Clear();
                    ItensView.Clear();
                    Paginacao = 0;
                    await ShowItensAsync(this.Paginacao.Value);
                }
            }
            else
            {
                if (ProdutosTarefaEscolhidos.Count.Equals(0))
                    return;
                if (await UtilDisplayAlert.DisplayAlertYesNo("Deseja limpar a seleção atual?", "Velnevia", "Sim", "Não"))
                {
                    ProdutosTarefaEscolhidos.Clear();
                    ItensView.Clear();
                    Paginacao = 0;
                    await ShowItensAsync(this.Paginacao.Value);
                }
            }
        }
        /// <summary>
        /// Meant to be called as cells come into view. It moves Paginacao forward only when Cell
        /// has the same Codigo as the last cell, the view holds at least 100 cells, Paginacao is
        /// not null and there is no search text. With 80 cells, or with Paginacao null after an
        /// empty page, it does nothing. With 100 cells and Paginacao 0 it sets 1 and calls
        /// ShowItensAsync(1).
        /// </summary>
        public async Task PagineAsync(CelulaOrcamentoViewModel Cell)
        {
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);
            try
            {
                if (
                        UltimaCellDaView != null && UltimaCellDaView.objToProduto.Codigo == Cell.objToProduto.Codigo &&
                        Paginacao != null && _itensView.Count >= 100
                        && string.IsNullOrEmpty(this.TextoPesquisa)
                        )
                {
                    Paginacao = Paginacao + 1;
                    await ShowItensAsync(this.Paginacao.Value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown on screen and not rethrown; the finally block still
                // releases the semaphore.
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                LockPaginacao.Release();
            }
        }

        /// <summary>
        /// Non-empty text: clears the view and lists every match through ShowItens, in search mode
        /// with Paginacao at 0. Empty text right after a search: leaves search mode and reloads
        /// page 0. Empty text with no earlier search: nothing happens.
        /// </summary>
        public async Task AutoCompleteAsync()
        {
            try
            {
                if (!string.IsNullOrEmpty(this.TextoPesquisa))
                {
                    _itensView.Clear();
                    Paginacao = 0;
                    Pesquisou = true;
                    await ShowItens(this.TextoPesquisa);
                    return;
                }
                else if(Pesquisou)
                {
                    _itensView.Clear();
                    Pesquisou = false;
                    Paginacao = 0;
                    await ShowItensAsync(this.Paginacao.Value);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Last cell of the view, or null when the view is empty; PagineAsync compares against it.
        /// </summary>
        CelulaOrcamentoViewModel UltimaCellDaView
        {
            get
            {
                if (_itensView.Count > 0)
                    return _itensView[_itensView.Count - 1];
                else
                    return null;
            }
        }

        /// <summary>
        /// Must be called after Navegacao is assigned, since Navegacao is dereferenced at once.
        /// Besides wiring Save and Back, it takes the snapshot that Back hands over, so it should
        /// run once, before the user edits anything.
        /// </summary>
        public void PosConstrutor()
        {
            ShowCadastrarNovoProduto = UtilAmbiente.UserLogado.PodeCadastrarEditarProduto;

            Navegacao.TextoSegundoBotao = "Salvar";
            // Save: hands the live list of the current flow to its callback and navigates back. In
            // the task flow a stock check can stop this first.
            Navegacao.SegundoBotao = new Command(() =>
              {
                  if (!FluxoTarefa && !FluxoFatura)
                      FimEscolha?.Invoke(ProdutosEscolhidos);
                  else if (FluxoFatura)
                      FaturaFimEscolha?.Invoke(ProdutosFaturaEscolhidos);
                  else
                  {
                      // The stock check applies only to users who are neither administrator nor
                      // team manager, and only outside the checklist-filled and finished-task
                      // contexts.
                      if (!UtilAmbiente.UserLogado.EhAdministrador && !UtilAmbiente.UserLogado.EhGestorDeEquipes && Contexto != Enumeradores.ContextoCriacaoTarefa.ChecklistPreenchido && Contexto != Enumeradores.ContextoCriacaoTarefa.TarefaFinalizada)
                      {
                          string toastMessage = "Não foi possível realizar a inclusão pois você não possui estoque dos seguintes produtos: ";
                          bool erro = false;

                          // Each chosen item whose quantity exceeds local stock adds its name to
                          // the message. For example, quantity 5 against 3 in stock adds the name
                          // and sets erro.
                          foreach (ProdutoAssociadoTarefa produto in ProdutosTarefaEscolhidos)
                          {
                              decimal quantidadeEstoque = ServicoDeProduto.Instancia.GetQuantidadeEmEstoqueLocal(produto.Codigo);

                              if (produto.Quantidade > quantidadeEstoque)
                              {
                                  toastMessage += $" {produto.NomeProduto};";
                                  erro = true;
                              }
                          }

                          // A stock shortage blocks saving only for users who also may not move
                          // company stock; other users save as usual.
                          if (!UtilAmbiente.UserLogado.PodeMovimentarEstoqueEmpresa && erro)
                          {
                              UtilDisplayAlert.DisplayAlertOk(toastMessage, false);
                              // Returns before the callback and before Voltar, so the user stays
                              // on this screen with the selection unchanged.
                              return;
                          }
                      }

                      TarefaFimEscolha?.Invoke(ProdutosTarefaEscolhidos);
                  }

                  // Runs after whichever callback was invoked, in every flow.
                  VelneviaNavegacao.Voltar();
              });

            // Back: asks for confirmation unless the task is finished. On yes, it replaces the
            // live list with the snapshot, passes the snapshot to the callback and navigates back,
            // which drops unsaved edits.
            Navegacao.AcaoVoltar = new Action<Object>(async (Object obj) =>
            {
                bool resposta = false;
                if (!TarefaFinalizada)
                    resposta = await UtilDisplayAlert.DisplayAlertYesNo("Os itens não salvos serão perdidos, deseja sair?", "Velnevia", "Sim", "Não");
                else
                    resposta = true;

                if (resposta)
                {
                    if (!FluxoTarefa && !FluxoFatura)
                    {
                        ProdutosEscolhidos = ListaAtual;
                        FimEscolha?.Invoke(ProdutosEscolhidos);
                        VelneviaNavegacao.Voltar();
                    }
                    else if (FluxoFatura)
                    {
                        ProdutosFaturaEscolhidos = FaturaListaAtual;
                        FaturaFimEscolha?.Invoke(ProdutosFaturaEscolhidos);
                        VelneviaNavegacao.Voltar();
                    }
                    else
                    {
                        ProdutosTarefaEscolhidos = TarefaListaAtual;
                        TarefaFimEscolha?.Invoke(ProdutosTarefaEscolhidos);
                        VelneviaNavegacao.Voltar();
                    }
                }
            });

            // Each field is copied one by one, so any field not listed here is left out of the
            // snapshot. For example, UrlFoto, which AddRemoveProdutoAsync sets, is not copied. A
            // field added to these models must also be added here to survive Back.
            if (!FluxoTarefa && !FluxoFatura)
            {
                foreach (ProdutoAssociadoOrcamento item in ProdutosEscolhidos)
                    ListaAtual.Add(new ProdutoAssociadoOrcamento()
                    {
                        CodigoApp = item.CodigoApp,
                        CodigoOrcamento = item.CodigoOrcamento,
                        CodigoOrcamentoApp = item.CodigoOrcamentoApp,
                        CodigoProduto = item.CodigoProduto,
                        CodigoProdutoApp = item.CodigoProdutoApp,
                        DataAdd = item.DataAdd,
                        DescricaoProduto = item.DescricaoProduto,
                        Id = item.Id,
                        NomeProduto = item.NomeProduto,
                        Quantidade = item.Quantidade,
                        TipoDesconto = item.TipoDesconto,
                        ValorDesconto = item.ValorDesconto,
                        ValorUnitario = item.ValorUnitario
                    });
            }
            else if (FluxoFatura)
            {
                foreach (ProdutoAssociadoFatura item in ProdutosFaturaEscolhidos)
                    FaturaListaAtual.Add(new ProdutoAssociadoFatura()
                    {
                        CodigoApp = item.CodigoApp,
                        CodigoTarefa = item.CodigoTarefa,
                        CodigoTarefaApp = item.CodigoTarefaApp,
                        Codigo = item.Codigo,
                        CodigoProdutoApp = item.CodigoProdutoApp,
                        UsuarioResponsavelCodigo = item.UsuarioResponsavelCodigo,
                        DataAdd = item.DataAdd,
                        DescricaoProduto = item.DescricaoProduto,
                        Id = item.Id,
                        FaturaId = item.FaturaId,
                        CodigoFaturaApp = item.CodigoFaturaApp,
                        ProdutoId = item.ProdutoId,
                        NomeProduto = item.NomeProduto,
                        Quantidade = item.Quantidade,
                        DescontoTipo = item.DescontoTipo,
                        DescontoValor = item.DescontoValor,
                        ValorUnitario = item.ValorUnitario
                    });
            }
            else
            {
                foreach (ProdutoAssociadoTarefa item in ProdutosTarefaEscolhidos)
                    TarefaListaAtual.Add(new ProdutoAssociadoTarefa()
                    {
                        CodigoApp = item.CodigoApp,
                        CodigoTarefa = item.CodigoTarefa,
                        CodigoTarefaApp = item.CodigoTarefaApp,
                        Codigo = item.Codigo,
                        CodigoProdutoApp = item.CodigoProdutoApp,
                        UsuarioResponsavelCodigo = item.UsuarioResponsavelCodigo,
                        DataAdd = item.DataAdd,
                        DescricaoProduto = item.DescricaoProduto,
                        Id = item.Id,
                        ProdutoId = item.ProdutoId,
                        NomeProduto = item.NomeProduto,
                        Quantidade = item.Quantidade,
                        DescontoTipo = item.DescontoTipo,
                        DescontoValor = item.DescontoValor,
                        ValorUnitario = item.ValorUnitario
                    });
            }
        }

        /// <summary>
        /// Passes null in the places where TrateProdutoEscolhido passes its confirm and close
        /// callbacks.
        /// </summary>
        public void CadastrarNovoProduto()
        {
            UtilProduto.Instancia.MostreDetalhesProduto(null, false, decimal.Zero, null, null, true, false, false, true);
        }

        /// <summary>
        /// Abre os detalhes do produto escolhido com a quantidade já selecionada e aplica a escolha do usuário.
        /// </summary>
        public void TrateProdutoEscolhido(CydaTro.Objetos.Produtos.Produto produtoEscolhido)
        {
            try
            {
                // Waits synchronously on AddRemoveProdutoAsync, so the detail screen gets its
                // answer only after the list has been changed. It returns true in every case.
                Func<decimal, CydaTro.Objetos.Produtos.Produto, bool> aoConfirmar = (decimal quantidade, CydaTro.Objetos.Produtos.Produto produto) =>
                {
                    AddRemoveProdutoAsync(produto, quantidade, true).Wait();
                    return true;
                };
                // Closing the detail screen clears ItensView and rebuilds it from page 0.
                Action aoFechar = () => UpdateTelaPosEscolha(true, false);

                if (!FluxoTarefa && !FluxoFatura)
                {
                    // Products with a server Codigo above 0 are matched by it, others by the local
                    // CodigoApp. The quote list stores the server code in CodigoProduto, while the
                    // task and invoice lists use Codigo.
                    ProdutoAssociadoOrcamento associado = produtoEscolhido.Codigo > 0 ?
                                                           ProdutosEscolhidos.FirstOrDefault(x => x.CodigoProduto == produtoEscolhido.Codigo)
                                                         :
                                                           ProdutosEscolhidos.FirstOrDefault(x => x.CodigoProdutoApp == produtoEscolhido.CodigoApp);

                    // An existing entry takes the product's current unit price before the screen
                    // opens.
                    if (associado != null && !associado.ValorUnitario.Equals(produtoEscolhido.ValorUnitario))
                        associado.ValorUnitario = produtoEscolhido.ValorUnitario;

                    // The detail screen opens with the quantity already chosen, or zero if the
                    // product is not in the selection.
                    UtilProduto.Instancia.MostreDetalhesProduto(produtoEscolhido, true, associado == null ? decimal.Zero : associado.Quantidade, aoConfirmar, aoFechar, true, false, MovimentaEstoque, false);
                }
                else if (FluxoFatura)
                {
                    ProdutoAssociadoFatura associado = produtoEscolhido.Codigo > 0 ?
                                                         ProdutosFaturaEscolhidos.FirstOrDefault(x => x.Codigo == produtoEscolhido.Codigo)
                                                       :
                                                         ProdutosFaturaEscolhidos.FirstOrDefault(x => x.CodigoProdutoApp == produtoEscolhido.CodigoApp);

                    if (associado != null && !associado.ValorUnitario.Equals(produtoEscolhido.ValorUnitario))
                        associado.ValorUnitario = produtoEscolhido.ValorUnitario;

                    UtilProduto.Instancia.MostreDetalhesProduto(produtoEscolhido, true, associado == null ? decimal.Zero : associado.Quantidade, aoConfirmar, aoFechar, true, false, MovimentaEstoque, false);
                }
                else
                {
                    ProdutoAssociadoTarefa associado = produtoEscolhido.Codigo > 0 ?
                                                         ProdutosTarefaEscolhidos.FirstOrDefault(x => x.Codigo == produtoEscolhido.Codigo)
                                                       :
                                                         ProdutosTarefaEscolhidos.FirstOrDefault(x => x.CodigoProdutoApp == produtoEscolhido.CodigoApp);

                    if (associado != null && !associado.ValorUnitario.Equals(produtoEscolhido.ValorUnitario))
                        associado.ValorUnitario = produtoEscolhido.ValorUnitario;

                    UtilProduto.Instancia.MostreDetalhesProduto(produtoEscolhido, true, associado == null ? decimal.Zero : associado.Quantidade, aoConfirmar, aoFechar, true, false, MovimentaEstoque, false);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Faz adição/edição da seleção atual/já selecionada
        /// </summary>
        public async Task AddRemoveProdutoAsync(CydaTro.Objetos.Produtos.Produto Produto, decimal quantidade, bool atualizeTela = true)
        {
            // A quantity above 0 updates the matching entry or adds a new one; 0 or less removes
            // it. The quote list has no size limit. The invoice and task lists refuse new entries
            // once they hold 100, but updates to existing entries still go through.
            await lockAddRemoveProduto.WaitAsync(lockAddRemoveProdutoTimeout);
            try
            {
                if (!FluxoTarefa && !FluxoFatura)
                {
                    ProdutoAssociadoOrcamento ProdutoAjustar;

                    // Here a Codigo of 0 picks the CodigoApp match, and any other value matches
                    // the server code.
                    ProdutoAjustar = Produto.Codigo == 0 ?
                                                           ProdutosEscolhidos.FirstOrDefault(x => x.CodigoProdutoApp == Produto.CodigoApp)
                                                         :
                                                           ProdutosEscolhidos.FirstOrDefault(x => x.CodigoProduto == Produto.Codigo);

                    if (quantidade > 0)
                    {
                        if (ProdutoAjustar != null)
                        {
                            int indexNoListado = ProdutosEscolhidos.IndexOf(ProdutoAjustar);
                            // The entry takes quantity, discount, unit price and image from the
                            // product returned by the detail screen.
                            ProdutoAjustar.Quantidade = quantidade;
                            ProdutoAjustar.TipoDesconto = Produto.TipoDesconto;
                            ProdutoAjustar.ValorDesconto = Produto.ValorDesconto;
                            ProdutoAjustar.ValorUnitario = Produto.ValorUnitario;
                            ProdutoAjustar.UrlFoto = Produto.UrlImagem;

                            ProdutosEscolhidos[indexNoListado] = ProdutoAjustar;
                        }
                        else
                        {
                            ProdutosEscolhidos.Add(ProdutoAssociadoOrcamento.FromEscolha(Produto, quantidade));
                        }
                    }
                    else
                    {
                        // Removing a product that is not in the list does nothing.
                        if (ProdutoAjustar != null)
                        {
                            int indexNoListado = ProdutosEscolhidos.IndexOf(ProdutoAjustar);
                            ProdutosEscolhidos.RemoveAt(indexNoListado);
                            // Kept with quantity 0 so ShowItensAsync can move its cell to the end.
                            ProdutoAjustar.Quantidade = 0;
                            ProdutosEscolhidosExcluidos.Add(ProdutoAjustar);
                        }
                    }
                }
                else if (FluxoFatura)
                {
                    ProdutoAssociadoFatura ProdutoAjustar;

                    ProdutoAjustar = Produto.Codigo == 0 ?
                                                           ProdutosFaturaEscolhidos.FirstOrDefault(x => x.CodigoProdutoApp == Produto.CodigoApp)
                                                         :
                                                           ProdutosFaturaEscolhidos.FirstOrDefault(x => x.Codigo == Produto.Codigo);

                    if (quantidade > 0)
                    {
                        if (ProdutoAjustar != null)
                        {
                            int indexNoListado = ProdutosFaturaEscolhidos.IndexOf(ProdutoAjustar);
                            ProdutoAjustar.Quantidade = quantidade;
                            ProdutoAjustar.DescontoTipo = Produto.TipoDesconto;
                            ProdutoAjustar.DescontoValor = Produto.ValorDesconto;
                            ProdutoAjustar.ValorUnitario = Produto.ValorUnitario;
                            // An unassigned entry (responsible 0) becomes the logged user's; an
                            // assigned one keeps its responsible user.
                            ProdutoAjustar.UsuarioResponsavelCodigo = ProdutoAjustar.UsuarioResponsavelCodigo == 0 ? UtilAmbiente.UserLogado.Codigo : ProdutoAjustar.UsuarioResponsavelCodigo;

                            ProdutosFaturaEscolhidos[indexNoListado] = ProdutoAjustar;
                        }
                        else
                        {
                            // For example, with 100 entries already in the list, a new product
                            // only shows the limit alert and is not added.
                            if (ProdutosFaturaEscolhidos.Count < 100)
                                ProdutosFaturaEscolhidos.Add(ProdutoAssociadoFatura.FromEscolha(Produto, quantidade));
                            else
                                await UtilDisplayAlert.DisplayAlertOk("Limite de 100 itens adicionados. Remova itens existentes na Tarefa ou selecione menos itens novos para serem adicionados.", false);
                        }
                    }
                    else
                    {
                        // Invoice removals go to no excluded list, so their cells are not moved to
                        // the end.
                        if (ProdutoAjustar != null)
                        {
                            int indexNoListado = ProdutosFaturaEscolhidos.IndexOf(ProdutoAjustar);
                            ProdutosFaturaEscolhidos.RemoveAt(indexNoListado);
                        }
                    }
                }
                else
                {
                    ProdutoAssociadoTarefa ProdutoAjustar;

                    ProdutoAjustar = Produto.Codigo == 0 ?
                                                           ProdutosTarefaEscolhidos.FirstOrDefault(x => x.CodigoProdutoApp == Produto.CodigoApp)
                                                         :
                                                           ProdutosTarefaEscolhidos.FirstOrDefault(x => x.Codigo == Produto.Codigo);

                    if (quantidade > 0)
                    {
                        if (ProdutoAjustar != null)
                        {
                            int indexNoListado = ProdutosTarefaEscolhidos.IndexOf(ProdutoAjustar);
                            ProdutoAjustar.Quantidade = quantidade;
                            ProdutoAjustar.DescontoTipo = Produto.TipoDesconto;
                            ProdutoAjustar.DescontoValor = Produto.ValorDesconto;
                            ProdutoAjustar.ValorUnitario = Produto.ValorUnitario;
                            ProdutoAjustar.UsuarioResponsavelCodigo = ProdutoAjustar.UsuarioResponsavelCodigo == 0 ? UtilAmbiente.UserLogado.Codigo : ProdutoAjustar.UsuarioResponsavelCodigo;

                            ProdutosTarefaEscolhidos[indexNoListado] = ProdutoAjustar;
                        }
                        else
                        {
                            if (ProdutosTarefaEscolhidos.Count < 100)
                                ProdutosTarefaEscolhidos.Add(ProdutoAssociadoTarefa.FromEscolha(Produto, quantidade));
                            else
                                await UtilDisplayAlert.DisplayAlertOk("Limite de 100 itens adicionados. Remova itens existentes na Tarefa ou selecione menos itens novos para serem adicionados.", false);
                        }

                        // In the task flow a positive quantity clears the search text, so the
                        // rebuild that follows shows page 0 and not the search results.
                        if (!string.IsNullOrWhiteSpace(TextoPesquisa))
                            TextoPesquisa = string.Empty;
                    }
                    else
                    {
                        if (ProdutoAjustar != null)
                        {
                            int indexNoListado = ProdutosTarefaEscolhidos.IndexOf(ProdutoAjustar);
                            ProdutosTarefaEscolhidos.RemoveAt(indexNoListado);
                            ProdutoAjustar.Quantidade = 0;
                            // Recorded with quantity 0 for the end-of-list step in ShowItensAsync.
                            ProdutoTarefasExcluidos.Add(ProdutoAjustar);
                        }
                    }
                }

                // The second argument is true when the task or quote list has entries, and the
                // rebuild then keeps the current cells. In the invoice flow both lists stay empty,
                // so the view is always cleared and reloaded.
                UpdateTelaPosEscolha(true, ProdutosTarefaEscolhidos.Any() || ProdutosEscolhidos.Any());
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                // Released even when the body throws; exceptions are only shown on screen.
                lockAddRemoveProduto.Release();
            }
        }

        /// <summary>
        /// Runs on the main thread, where the bound collection is changed, and the caller does not
        /// wait for it. When the view is not cleared, ShowItensAsync loads no products and only
        /// reorders the chosen cells.
        /// </summary>
        private void UpdateTelaPosEscolha(bool subirProdutosSelecionados = true, bool ehProduto = false)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!ehProduto)
                    _itensView.Clear();

                Paginacao = 0;
                await ShowItensAsync(this.Paginacao.Value, subirProdutosSelecionados);
            });
        }

        /// <summary>
        /// The total comes from the service of the current flow; users who may not see prices get a
        /// placeholder in its place.
        /// </summary>
        private void MostreTotal()
        {
            if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
            {
                this.txtValor = $"R$ --";
                return;
            }

            if (!FluxoTarefa && !FluxoFatura)
                this.txtValor = ServicoDeProduto.Instancia.GetTotalProdutosOrcamentoFormatado(ProdutosEscolhidos);
            else if (FluxoFatura)
                this.txtValor = ServicoDeFatura.Instancia.GetTotalProdutosFaturaFormatado(ProdutosFaturaEscolhidos);
            else
                this.txtValor = ServicoDeProduto.Instancia.GetTotalProdutosTarefaFormatado(ProdutosTarefaEscolhidos);
        }

        /// <summary>
        /// Search mode: asks for page 0 of matches and appends each one without checking for
        /// duplicates. It relies on the caller having cleared the view, and it does not lift the
        /// chosen items.
        /// </summary>
        async Task ShowItens(string Texto)
        {
            ShowInfo = false;
            List<CydaTro.Objetos.Produtos.Produto> ProdutosPorPesquisa = ServicoDeProduto.Instancia.GetProdutosToShow(Texto, false, 0);

            foreach (CydaTro.Objetos.Produtos.Produto NaoEscolhido in ProdutosPorPesquisa)
            {
                _itensView.Add(ProdutoToCell(NaoEscolhido));
            }

            ShowInfo = !ProdutosPorPesquisa.Any();
        }

        /// <summary>
        /// Mostra os itens e tb faz reordenação do que o usuário escolheu antes e o que ele acabou de escolher. Faz a UI.
        /// </summary>
        async Task ShowItensAsync(int paginacao, bool subirProdutosSelecionados = true)
        {
            try
            {
                // On iOS it waits 10 ms before touching the collection.
                if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.IOS)
                    await Task.Delay(10);

                // Products are loaded only into an empty view; a view that already has cells is
                // only reordered. Codes already present are skipped, and an empty page sets
                // Paginacao to null.
                if (_itensView == null || !_itensView.Any())
                {
                    List<CydaTro.Objetos.Produtos.Produto> ProdutosNaoEscolhidos = ServicoDeProduto.Instancia.GetProdutosToShow(this.TextoPesquisa, false, paginacao);

                    if (ProdutosNaoEscolhidos.Count.Equals(0))
                        this.Paginacao = null;

                    foreach (CydaTro.Objetos.Produtos.Produto NaoEscolhido in ProdutosNaoEscolhidos)
                    {
                        if (!await ItemJadAddView(NaoEscolhido.Codigo))
                        {
                            _itensView.Add(ProdutoToCell(NaoEscolhido));
                        }
                    }
                }
                ShowInfo = false;

                // Builds fresh cells from the chosen list. This also re-sorts that list newest
                // first and, in the task flow, recomputes edit permission for each item.
                var listaProdutosInseridosNovaOrdenacao = GetCellsItensJaEscolhidos();
                showLimparSelecao = listaProdutosInseridosNovaOrdenacao.Count > 0;

                if (subirProdutosSelecionados)
                {
                    //Editando anterior ou adicionando item
                    int iPosicao = 0;
                    // Chosen cells are put at positions 0, 1, 2... in order of descending
                    // quantity. Quantidade is a string, so it is parsed back with float.Parse.
                    // Quantities 2, 10 and 5 end at positions 2, 0 and 1. Ties keep the
                    // newest-first order, because OrderByDescending is stable.
                    foreach (var item in listaProdutosInseridosNovaOrdenacao.OrderByDescending(c => float.Parse(c.Quantidade)))
                    {
                        int indexCelulaJaAdd = -1;
                        if (item.objToProduto.Codigo > 0)
                            indexCelulaJaAdd = _itensView.IndexOf(_itensView.FirstOrDefault(c => c.objToProduto.Codigo == item.objToProduto.Codigo));
                        else
                            indexCelulaJaAdd = _itensView.IndexOf(_itensView.FirstOrDefault(c => c.objToProduto.CodigoApp == item.objToProduto.CodigoApp));
                        // A chosen cell already in the view is replaced by its fresh cell at the
                        // next top position. One that is missing is inserted only if
                        // ServicoDeProduto still finds the product by Codigo.
                        if (indexCelulaJaAdd >= 0)
                        {
                            _itensView.RemoveAt(indexCelulaJaAdd);
                            _itensView.Insert(iPosicao, item);
                            iPosicao++;
                        }
                        else
                        {
                            if (ServicoDeProduto.Instancia.GetProduto(item.objToProduto.Codigo) != null)
                            {
                                _itensView.Insert(iPosicao, item);
                                iPosicao++;
                            }
                        }
                    }

                    // Removed items have their cell taken out and added again at the end, rebuilt
                    // without the old quantity. If the reload from page 0 left the cell out, it is just added.
                    if (ProdutoTarefasExcluidos.Any())
                    {
                        foreach (var item in ProdutoTarefasExcluidos)
                        {
                            if (item.Codigo > 0)
                                _itensView.Remove(_itensView.FirstOrDefault(c => c.objToProduto.Codigo == item.Codigo));
                            else
                                _itensView.Remove(_itensView.FirstOrDefault(c => c.objToProduto.CodigoApp == item.CodigoProdutoApp));

                            _itensView.Add(ProdutoToCell(item.GetProduto()));
                        }
                    }

                    if (ProdutosEscolhidosExcluidos.Any())
                    {
                        foreach (var item in ProdutosEscolhidosExcluidos)
                        {
                            if (item.CodigoProduto > 0)
                                _itensView.Remove(_itensView.FirstOrDefault(c => c.objToProduto.Codigo == item.CodigoProduto));
                            else
                                _itensView.Remove(_itensView.FirstOrDefault(c => c.objToProduto.CodigoApp == item.CodigoProdutoApp));

                            _itensView.Add(ProdutoToCell(item.GetProduto()));
                        }
                    }

                    // Emptied here so the next raising pass does not move the same cells again.
                    ProdutoTarefasExcluidos.Clear();
                    ProdutosEscolhidosExcluidos.Clear();
                }
                else
                {
                    // Non-raising pass: appends at the end each chosen cell that is not in the
                    // view yet but was chosen at construction. Items added later are not appended
                    // here.
                    foreach (var item in listaProdutosInseridosNovaOrdenacao)
                    {
                        if (item.objToProduto.Codigo > 0)
                        {
                            if (!await ItemJadAddView(item.objToProduto.Codigo) && listaProdutosInseridos.Select(x => x.objToProduto.Codigo).Contains(item.objToProduto.Codigo))
                            {
                                if (Device.RuntimePlatform.Equals("Android"))
                                {
                                    _itensView.Add(item);
                                }
                                else
                                {
                                    _itensView.Add(item);
                                }
                            }
                        }
                        else
                        {
                            if (!await ItemJadAddView(item.objToProduto.CodigoApp))
                            {
                                if (listaProdutosInseridos.Select(x => x.objToProduto.CodigoApp).Contains(item.objToProduto.CodigoApp))
                                {
                                    if (Device.RuntimePlatform.Equals("Android"))
                                    {
                                        _itensView.Add(item);
                                    }
                                    else
                                    {
                                        _itensView.Add(item);
                                    }
                                }
                            }
                        }

                    }
                }

                // The empty state shows only for page 0; an empty later page leaves the flag off.
                ShowInfo = !_itensView.Any() && paginacao.Equals(0);

                // With search text present, AutoCompleteAsync clears the view and shows the search
                // results in its place. Its search path does not call back into this method, so
                // this does not loop.
                if (!string.IsNullOrEmpty(this.TextoPesquisa))
                    await AutoCompleteAsync();

                MostreTotal();
            }
            catch (Exception ex)
            {
                // Exceptions are shown on screen and not rethrown, so callers go on as if the call
                // had ended.
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Looks the product up only in the quote list. In the task and invoice flows that list is
        /// empty, so these cells show the catalogue name, the unit price and quantity "0".
        /// </summary>
        CelulaOrcamentoViewModel ProdutoToCell(CydaTro.Objetos.Produtos.Produto P)
        {
            ProdutoAssociadoOrcamento PA = P.Codigo > 0 ? ProdutosEscolhidos.FirstOrDefault(x => x.CodigoProduto == P.Codigo) : ProdutosEscolhidos.FirstOrDefault(x => x.CodigoProdutoApp == P.CodigoApp);
            return new CelulaOrcamentoViewModel()
            {
                Titulo = PA == null ? UtilString.FormataNome(P.Nome) : PA.NomeProduto,
                SubTitulo = PA == null ? P.ValorUnitarioFormatado : PA.SubTotalFormatado,
                Quantidade = PA == null ? "0" : PA.Quantidade.ToString(),
                ValorDesconto = PA == null ? decimal.Zero : PA.ValorDesconto,
                TipoDesconto = PA == null ? 0 : PA.TipoDesconto,
                PodeEditar = permissaoEditar,
                Objeto = PA == null ? P : PA.GetProduto(),
            };
        }

        /// <summary>
        /// Compares only the server Codigo of each cell; nothing is awaited, and the result is
        /// ready when the task is returned.
        /// </summary>
        async Task<bool> ItemJadAddView(long CodigoProduto)
        {
            return _itensView.Any(X => X.objToProduto.Codigo == CodigoProduto);
        }

        /// <summary>
        /// Sorts the chosen list of the current flow in place, newest DataAdd first, and builds one
        /// cell per item in that order. Quote and invoice cells are always editable.
        /// </summary>
        List<CelulaOrcamentoViewModel> GetCellsItensJaEscolhidos()
        {
            List<CelulaOrcamentoViewModel> CollSugestoes = new List<CelulaOrcamentoViewModel>();

            if (!FluxoTarefa && !FluxoFatura)
            {
                ProdutosEscolhidos.Sort((x, y) => DateTime.Compare(y.DataAdd, x.DataAdd));

                foreach (ProdutoAssociadoOrcamento Pro in ProdutosEscolhidos)
                {
                    CollSugestoes.Add(new CelulaOrcamentoViewModel
                    {
                        Titulo = UtilString.FormataNome(Pro.NomeProduto),
                        SubTitulo = Pro.SubTotalFormatado,
                        Quantidade = Pro.Quantidade.ToString(),
                        ValorDesconto = Pro.ValorDesconto,
                        TipoDesconto = Pro.TipoDesconto,
                        PodeEditar = true,
                        Objeto = Pro.GetProduto(),
                    });
                }
            }
            else if (FluxoFatura)
            {
                ProdutosFaturaEscolhidos.Sort((x, y) => DateTime.Compare(y.DataAdd, x.DataAdd));

                foreach (ProdutoAssociadoFatura Pro in ProdutosFaturaEscolhidos)
                {
                    CollSugestoes.Add(new CelulaOrcamentoViewModel
                    {
                        Titulo = UtilString.FormataNome(Pro.NomeProduto),
                        SubTitulo = Pro.SubTotalFormatado,
                        Quantidade = Pro.Quantidade.ToString(),
                        ValorDesconto = Pro.DescontoValor,
                        TipoDesconto = Pro.DescontoTipo,
                        PodeEditar = true,
                        Objeto = Pro.GetProduto(),
                    });
                }
            }
            else
            {
                ProdutosTarefaEscolhidos.Sort((x, y) => DateTime.Compare(y.DataAdd, x.DataAdd));

                foreach (ProdutoAssociadoTarefa Pro in ProdutosTarefaEscolhidos)
                {
                    // For a task item, administrators and team managers can edit. Other users can
                    // edit only items that are unassigned or their own. For example, user 7 gets
                    // false for an item of user 9 and true for one with responsible 0. A finished
                    // task overrides all of this with EditaTarefaCheckout.
                    permissaoEditar = UtilAmbiente.UserLogado.EhAdministrador || UtilAmbiente.UserLogado.EhGestorDeEquipes;

                    if (!permissaoEditar)
                        permissaoEditar = Pro.UsuarioResponsavelCodigo == 0 || Pro.UsuarioResponsavelCodigo == UtilAmbiente.UserLogado.Codigo;

                    if (this.TarefaFinalizada)
                        permissaoEditar = UtilAmbiente.UserLogado.EditaTarefaCheckout;

                    CollSugestoes.Add(new CelulaOrcamentoViewModel
                    {
                        Titulo = UtilString.FormataNome(Pro.NomeProduto),
                        SubTitulo = Pro.SubTotalFormatado,
                        Quantidade = Pro.Quantidade.ToString(),
                        ValorDesconto = Pro.DescontoValor,
                        TipoDesconto = Pro.DescontoTipo,
                        PodeEditar = permissaoEditar,
                        Objeto = Pro.GetProduto(),
                    });

                    // Reset after each item so the value for one item does not carry over to the
                    // next.
                    permissaoEditar = true;
                }
            }

            return CollSugestoes;
        }

        /// <summary>
        /// Does nothing for any reload kind or argument.
        /// </summary>
        public void Reload(Enumeradores.Reload r, Object o) { }
    }
}
