using QuaroTro.Recursos;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace QuaroTro.Telas.ViewModels
{
    /// <summary>
    /// Escolha de um endereço entre as sugestões; a última opção é informar outro endereço
    /// </summary>
    public class EscolhaEnderecoViewModel : BaseViewModel, INavegacaoView
    {
        public EscolhaEnderecoViewModel(List<CydaTro.Objetos.Endereco> sugestoes)
        {
            Itens = new ObservableCollection<CelulaGenericaViewModel>(UtilCelula.Instancia.EnderecoToListCell(sugestoes ?? new List<CydaTro.Objetos.Endereco>()));
            // Sem endereço no Objeto: é a opção de informar outro
            Itens.Add(UtilCelula.Instancia.CrieCelulaGenerica(FontAwesome.FAPencil, "Informar outro endereço", string.Empty, null, Enumeradores.IndicadorCellView.Go));
        }

        public NavegacaoViewModel Navegacao { get; set; }

        public string Titulo => "Escolha o endereço";

        /// <summary>
        /// Recebe o endereço escolhido, ou null quando o usuário volta sem escolher
        /// </summary>
        public Action<CydaTro.Objetos.Endereco> Endereco { get; set; }

        /// <summary>
        /// Chamado quando o usuário prefere informar outro endereço
        /// </summary>
        public Func<Task> InformeEndereco { get; set; }

        public ObservableCollection<CelulaGenericaViewModel> Itens { get; }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "";
            Navegacao.ClicouVoltar = () => Endereco?.Invoke(null);
        }

        public async void TrateEnderecoEscolhido(CydaTro.Objetos.Endereco endereco)
        {
            if (endereco != null)
            {
                Endereco?.Invoke(endereco);
            }
            else if (InformeEndereco != null)
            {
                await InformeEndereco();
            }
        }
    }
}
