/*
 * Lists a budget's changes as generic cells and sets a flag when there are none. The constructor
 * only stores the budget and the steps-only flag, and PosConstrutor must be called afterwards to
 * load the list behind a progress display. Reload refreshes the list when a reload notice names a
 * budget with the same CodigoApp. Both paths end in MostreAlteracoesAsync, which replaces
 * itensView's contents and sets showInfo.
 */
using QuaroTro.Util;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace QuaroTro.Telas.ViewModels.Produto
{
    public class AlteracaoDeOrcamentoViewModel : BaseViewModel, Interfaces.INavegacaoView
    {
        /// <summary>
        /// Backing field for showInfo, set through SetProperty so that bindings see the change.
        /// </summary>
        private bool _showInfo;
        public bool showInfo { get => _showInfo; set => SetProperty(ref _showInfo, value); }
        public ObservableCollection<Models.CelulaGenericaViewModel> itensView { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }
        ProdutoOrcamento Orcamento { get; set; }
        bool ApenasEtapas { get; set; }
        /// <summary>
        /// Nothing is loaded here, so the list stays empty until PosConstrutor runs.
        /// </summary>
        public AlteracaoDeOrcamentoViewModel(ProdutoOrcamento orcamento, bool mostraApenasMudancaEtapa)
        {
            itensView = new ObservableCollection<Models.CelulaGenericaViewModel>();
            Orcamento = orcamento;
            ApenasEtapas = mostraApenasMudancaEtapa;
        }

        public void PosConstrutor()
        {
            MostreDados(Orcamento, ApenasEtapas);
        }

        public void Reload(Enumeradores.Reload r, object o)
        {
            // Other reload kinds and null payloads are ignored.
            if ((r == Enumeradores.Reload.Orcamento) && (o != null))
            {
                Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        // A notice for a budget with a different CodigoApp leaves the list as it
                        // is. On a match, Orcamento is replaced by its reloaded copy before the
                        // list is redisplayed.
                        if ((o is ProdutoOrcamento orcamento) && orcamento.CodigoApp == Orcamento.CodigoApp)
                        {
                            Orcamento = Orcamento.Reload();
                            await MostreAlteracoesAsync(Orcamento, ApenasEtapas);
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilExcessao.TrateExcessao(ex, false);
                    }
                });
            }
        }
        async void MostreDados(ProdutoOrcamento orcamento, bool mostraApenasMudancaEtapa)
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.CompletedTask;
                try
                {
                    // The half-second wait runs while the progress display is shown.
                    await Task.Delay(500);
                    await MostreAlteracoesAsync(orcamento, mostraApenasMudancaEtapa);
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
            });
        }

        async Task MostreAlteracoesAsync(ProdutoOrcamento orcamento, bool mostraApenasMudancaEtapa)
        {
            var Alteracoes = ServicoDeProduto.Instancia.ObtenhaAlteracoes(orcamento, mostraApenasMudancaEtapa);

            var Cells = new List<Models.CelulaGenericaViewModel>();
            foreach (var alt in Alteracoes)
            {
                string txt = alt.GetTextoAlteracao();
                // A change whose text is null or empty gets no cell.
                if (!string.IsNullOrEmpty(txt))
                    Cells.Add(UtilCelula.Instancia.CrieCelulaGenerica("", alt.DataFormatada, txt));
            }
            await itensView.ClearSafeAsync();
            itensView.AddRangeSafe(Cells, false);
            // This uses the service's count rather than Cells, so showInfo stays false when
            // changes exist but all of them have empty text.
            showInfo = Alteracoes.Count.Equals(0);
        }
    }
}
