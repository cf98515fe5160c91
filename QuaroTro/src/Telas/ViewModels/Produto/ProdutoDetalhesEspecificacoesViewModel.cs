/*
 * Lists a product's specifications as generic cells, one per specification, with its name and
 * value and no indicator. The constructor starts filling the collection without awaiting it, so
 * the view may bind to a list that is still growing, and any error while filling is shown on
 * screen.
 */
using QuaroTro.Util;
using CydaTro.Servicos;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace QuaroTro.Telas.ViewModels.Produto
{
    using Objetos = CydaTro.Objetos;

    public class ProdutoDetalhesEspecificacoesViewModel : BaseViewModel
    {
        private Objetos.Produtos.Produto Produto { get; set; }
        public ObservableCollection<Models.CelulaGenericaViewModel> itensView { get; set; }
        public ProdutoDetalhesEspecificacoesViewModel(Objetos.Produtos.Produto produto)
        {
            Produto = produto;
            itensView = new ObservableCollection<Models.CelulaGenericaViewModel>();
            MostreItens();
        }

        private async Task MostreItens()
        {
            try
            {
                foreach (var item in Produto.GetEspecificacoes)
                {
                    // The empty first and last arguments and the null leave those parts of the
                    // cell blank.
                    await itensView.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", item.Especificacao, item.Valor, null, Enumeradores.IndicadorCellView.Nenhum, ""));
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

    }
}
