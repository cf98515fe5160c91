/*
 * Shows an equipment's specifications as a list of name and value cells. The constructor keeps the
 * list it is given, and PosConstrutor must run afterwards to build one cell per specification, in
 * list order, into Especificacoes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro.Objetos.Equipamentos;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Equipamento
{
    public class EquipamentoEspecificaoViewModel : BaseViewModel, INavegacaoView
    {
        #region atributos
        private readonly List<EquipamentoEspecificacao> EspecificacoesDoEquipamento;

        #endregion

        #region Contrutor
        public EquipamentoEspecificaoViewModel(List<EquipamentoEspecificacao> especificacoes)
        {
            EspecificacoesDoEquipamento = especificacoes;
            Especificacoes = new ObservableCollection<CelulaGenericaViewModel>();
        }
        #endregion

        #region Atributos publicos

        public ObservableCollection<CelulaGenericaViewModel> Especificacoes { get; set; }
        #endregion

        #region Interface
        public NavegacaoViewModel Navegacao { get; set; }
        public void PosConstrutor()
        {
            // Name and value are trimmed for display, so each specification needs a non-null Nome
            // and Valor or Trim throws.
            var celulas = EspecificacoesDoEquipamento.Select(espc => UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, espc.Nome.Trim(), espc.Valor.Trim())).ToList();
            Especificacoes.AddRangeSafe(celulas);
        }
        public void Reload(Enumeradores.Reload r, object o)
        {

        }
        #endregion
    }
}
