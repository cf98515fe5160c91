/*
 * Read-only detail screen for one ProdutoOrcamento. The constructor stores the quote, and Start
 * fills the bindable text and flag properties from it, showing any error on screen instead of
 * throwing. Products, services and extra costs are rendered by MostreProdutos, MostreServicos and
 * MostreCustos, each of which adds one ItemDeOrcamentoView per item to a StackLayout the caller
 * passes in. Prices become "R$ --" when the logged-in user may not see them, and the commands open
 * change history, the linked task, the contacts and sharing.
 */
using System;
using System.Collections.Generic;
using QuaroTro.Telas.Views.Produto;
using QuaroTro.Util;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using Xamarin.Forms;
using CydaTro.Objetos;
using QuaroTro.Telas.ViewModels.Agenda;
using CydaTro;
namespace QuaroTro.Telas.ViewModels.Produto
{
    public class ProdutoOrcamentoShowViewModel : BaseViewModel
    {
        #region Propriedades
        private string _IdOrcamento;
        public string IdOrcamento
        {
            get => _IdOrcamento;
            set => SetProperty(ref _IdOrcamento, value);
        }

        private string _txtDescEtapa;
        public string txtDescEtapa
        {
            get => _txtDescEtapa;
            set => SetProperty(ref _txtDescEtapa, value);
        }

        private bool _temTarefa;
        public bool temTarefa
        {
            get => _temTarefa;
            set => SetProperty(ref _temTarefa, value);
        }

        private bool _habilitaEmail;
        public bool habilitaEmail
        {
            get => _habilitaEmail;
            set => SetProperty(ref _habilitaEmail, value);
        }

        #endregion

        #region Comandos
        /// <summary>
        /// Each read builds a new Command. showAlteracoes lists every change, while
        /// ShowAltApenasEtapa lists only stage changes.
        /// </summary>
        public Xamarin.Forms.Command showAlteracoes             => new Xamarin.Forms.Command(MostreTodasAlteracoes);
        public Xamarin.Forms.Command ShowAltApenasEtapa         => new Xamarin.Forms.Command(MostreApenasAlteracoesEtapa);
        public Xamarin.Forms.Command showTarefaAssociada        => new Xamarin.Forms.Command(MostreTarefaAssociada);
        public Xamarin.Forms.Command enviePorEmail              => new Xamarin.Forms.Command(EnvieOrcamentoPorEmail);
        #endregion

        private ProdutoOrcamento Orcamento { get; set; }
        /// <summary>
        /// Set by SetDadosGerais from CodigoTarefaApp. It is null when the quote has no task or the
        /// lookup returns none, and temTarefa mirrors that.
        /// </summary>
        private Tarefa TarefaAssocidada { get; set; }

        /// <summary>
        /// Sharing is delegated to UtilOrcamento; any error is shown on screen instead of
        /// propagating.
        /// </summary>
        private void EnvieOrcamentoPorEmail()
        {
            try
            {
                UtilOrcamento.Instancia.ShareOrcamento(Orcamento);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private void MostreApenasAlteracoesEtapa()
        {
            MostreAlteracoes(true);
        }

        private void MostreTodasAlteracoes()
        {
            MostreAlteracoes(false);
        }

        /// <summary>
        /// A non-positive IDPublico shows "#Sincronizando" instead of a number; IDPublico 57 gives
        /// "#57". Email sharing needs both a positive Codigo and the user's
        /// PodeCompartilharOrcamento permission.
        /// </summary>
        public void SetDadosGerais()
        {
            IdOrcamento     = (Orcamento.IDPublico > 0) ? $"#{Orcamento.IDPublico}" : "#Sincronizando";
            txtDescEtapa    = Orcamento.DescricaoEtapa;

            TarefaAssocidada =  Orcamento.CodigoTarefaApp > 0 ? 
                                                    ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(Orcamento.CodigoTarefaApp) : null;
            temTarefa        = TarefaAssocidada != null;

            habilitaEmail = (Orcamento.Codigo > 0) && UtilAmbiente.UserLogado.PodeCompartilharOrcamento;
        }

        /// <summary>
        /// Passes TarefaAssocidada as the navigation argument for TarefaShowViewModel.
        /// </summary>
        async void MostreTarefaAssociada()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaShowViewModel, Telas.Views.Agenda.TarefaShowView>(true, TarefaAssocidada);
        }

        #region txtNomeSolicitante
        private string _txtNomeSolicitante;
        public string txtNomeSolicitante
        {
            get => _txtNomeSolicitante;
            set => SetProperty(ref _txtNomeSolicitante, value);
        }

        private void SetDadosSolicitante()
        {
            txtNomeSolicitante = UtilString.FormataNome(Orcamento.NomeCliente);
        }
        #endregion
        #region txtContatos
        private bool _temContato;
        public bool temContato
        {
            get => _temContato;
            set => SetProperty(ref _temContato, value);
        }

        private string _txtContatos;
        public string txtContatos
        {
            get => _txtContatos;
            set => SetProperty(ref _txtContatos, value);
        }

        public Xamarin.Forms.Command showContatos => new Xamarin.Forms.Command(MostreContatos);

        /// <summary>
        /// Recomputed on every read. Each quote contact is looked up by CodigoApp and Id, and
        /// contacts whose lookup returns null are skipped, so the result can be shorter than
        /// Orcamento.Contatos.
        /// </summary>
        private List<ContatoGenerico> ContatosToShow
        {
            get
            {
                List<ContatoGenerico> l = new List<ContatoGenerico>();
                foreach (ProdutoOrcamentoContato P in Orcamento.Contatos)
                {
                    ContatoCliente c = ServicoDeCliente.ObtenhaServico().ObtenhaContato(P.CodigoApp,P.Id);
                    if (c != null)
                    {
                        l.Add(new ContatoGenerico
                        {
                            Nome    = c.Nome,
                            Cargo   = c.Cargo,
                            Fone    = c.Telefone,
                            Email   = c.Email
                        });
                    }
                }
                return l;
            }
        }

        private async void MostreContatos()
        {
            // The contact list is built at tap time, so it reflects the client service's data at
            // that moment.
            await PesquisaItem.Instancia.PesquiseContatos(ContatosToShow, true);
        }

        /// <summary>
        /// Uses the singular for 0 and 1 and the plural above 1, e.g. 0 gives "0 contato
        /// adicionado" and 3 gives "3 contatos adicionados". temContato is false only for an empty
        /// list.
        /// </summary>
        private void SetDadosContatos()
        {
            List<ProdutoOrcamentoContato> Lista = Orcamento.Contatos;
            temContato = Lista.Count > 0;
            string plural = (Lista.Count > 1) ? "contatos" : "contato";
            string adicionado = (Lista.Count > 1) ? "adicionados" : "adicionado";
            txtContatos = $"{ Lista.Count} {plural} {adicionado}";
        }
        #endregion

        #region MostreProdutos / MostreServicos
        /// <summary>
        /// Appends to S without clearing it, so each call adds a full set of rows. The title is the
        /// quantity, "x " and the name passed through PrimeiraLetraMaiscula, so quantity 2 gives a
        /// title starting "2x ". The value is the formatted TotalByItem, or "R$ --" without price
        /// permission.
        /// </summary>
        public void MostreProdutos(StackLayout S)
        {
            try
            {
                foreach (ProdutoAssociadoOrcamento P  in Orcamento.Produtos)
                {
                    string itemTitulo = $"{P.Quantidade}x {UtilString.PrimeiraLetraMaiscula(P.NomeProduto)}";
                    string itemValor = "";
                    if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    {
                        itemValor = "R$ --";
                    }
                    else 
                    {
                        itemValor = UtilString.DecimalToMoneyBr(P.TotalByItem);
                    }
                    
                    S.Children.Add(new ItemDeOrcamentoView(itemTitulo, itemValor));
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Same row layout and price masking as MostreProdutos, but the title uses TituloServico.
        /// </summary>
        public void MostreServicos(StackLayout S)
        {
            try
            {

                foreach (ServicoAssociadoOrcamento P in Orcamento.Servicos)
                {
                    string itemTitulo = $"{P.Quantidade}x {UtilString.PrimeiraLetraMaiscula(P.TituloServico)}";
                    string itemValor = "";
                    if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    {
                        itemValor = "R$ --";
                    }
                    else 
                    {
                        itemValor = UtilString.DecimalToMoneyBr(P.TotalByItem);
                    }
                    S.Children.Add(new ItemDeOrcamentoView(itemTitulo, itemValor));
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        #endregion

        #region MostreCustos
        private bool _temCusto;
        public bool temCusto
        {
            get => _temCusto;
            set => SetProperty(ref _temCusto, value);
        }

        /// <summary>
        /// Unlike the product and service methods it has no try/catch, so exceptions reach the
        /// caller. temCusto is set from the count before any row is added, and values are formatted
        /// from ValorDouble with DoubleToMoneyBr.
        /// </summary>
        public void MostreCustos(StackLayout S)
        {
            List<ProdutoAssociadoCA> L = Orcamento.CustosAdicionais;
            temCusto = L.Count > 0;
            foreach (ProdutoAssociadoCA P in L)
            {
                string itemValor = "";
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                {
                    itemValor = "R$ --";
                }
                else 
                {
                    itemValor = UtilString.DoubleToMoneyBr(P.ValorDouble);
                }
                S.Children.Add(new ItemDeOrcamentoView(UtilString.PrimeiraLetraMaiscula(P.DescricaoCusto), itemValor));
            }
        }
        #endregion

        #region txtObservacao
        private bool _temObs;
        public bool temObs
        {
            get => _temObs;
            set => SetProperty(ref _temObs, value);
        }

        private string _Observacao;
        public string Observacao
        {
            get => _Observacao;
            set => SetProperty(ref _Observacao, value);
        }

        /// <summary>
        /// temObs is false only for null or empty text; whitespace-only text still counts as an
        /// observation.
        /// </summary>
        public void SetObservacao()
        {
            temObs = !string.IsNullOrEmpty(Orcamento.Observacao);
            Observacao = Orcamento.Observacao;
        }
        #endregion

        #region txtDesconto
        private bool _temDesconto;
        public bool temDesconto
        {
            get => _temDesconto;
            set => SetProperty(ref _temDesconto, value);
        }

        private string _txtDesconto;
        public string txtDesconto
        {
            get => _txtDesconto;
            set => SetProperty(ref _txtDesconto, value);
        }

        /// <summary>
        /// Without price permission the text is masked and the method returns before temDesconto is
        /// set, so the flag keeps its earlier value (false on a new instance). Otherwise the flag
        /// is true only for a discount above zero.
        /// </summary>
        private void SetDesconto()
        {
            if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
            {
                txtDesconto = "R$ --";
                return;
            }            

            temDesconto = Orcamento.DescontoDouble > 0;
            txtDesconto = Orcamento.DescontoFormatado;

        }
        #endregion

        #region txtTotal
        private string _txtTotal;
        public string txtTotal
        {
            get => _txtTotal;
            set => SetProperty(ref _txtTotal, value);
        }

        /// <summary>
        /// The total is shown unmasked, whatever the price permission.
        /// </summary>
        private void SetTotal()
        {
            txtTotal = Orcamento.ValorTotalFormatado;
        }
        #endregion

        /// <summary>
        /// orcamento must not be null: Start reads it at once, and a null would only surface as an
        /// error shown through Start's catch.
        /// </summary>
        public ProdutoOrcamentoShowViewModel(ProdutoOrcamento orcamento)
        {
            Orcamento = orcamento;
            Start();
        }

        private void MostreAlteracoes(bool ApenasMudancaDeEtapa)
        {
            UtilOrcamento.Instancia.MostreAlteracoesDoOrcamento(Orcamento, ApenasMudancaDeEtapa);
        }

        /// <summary>
        /// Runs the setters in this order, and an exception in one skips the rest; a failed task
        /// lookup in SetDadosGerais leaves the solicitor, contacts, observation, total and discount
        /// unset. Products, services and costs are not filled here, because they need a StackLayout
        /// passed to their own methods.
        /// </summary>
        void Start()
        {
            try
            {
                SetDadosGerais();
                SetDadosSolicitante();
                SetDadosContatos();
                SetObservacao();
                SetTotal();
                SetDesconto();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
    }
}
