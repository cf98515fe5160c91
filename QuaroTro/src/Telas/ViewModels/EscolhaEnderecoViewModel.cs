using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels
{
    /// <summary>
    /// Escolha de um endereço entre as sugestões, ou a opção de informar outro
    /// </summary>
    public class EscolhaEnderecoViewModel : BaseViewModel, INavegacaoView
    {
        public EscolhaEnderecoViewModel(List<CydaTro.Objetos.Endereco> sugestoes)
        {
            itens = new ObservableCollection<CelulaGenericaViewModel>(UtilCelula.Instancia.EnderecoToListCell(sugestoes ?? new List<CydaTro.Objetos.Endereco>()));
            InformarEndereco = new Command(async () =>
            {
                if (InformeEndereco != null)
                    await InformeEndereco();
            });
        }

        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Recebe o endereço escolhido, ou null quando o usuário volta sem escolher
        /// </summary>
        public Action<CydaTro.Objetos.Endereco> Endereco { get; set; }

        /// <summary>
        /// Chamado quando o usuário prefere informar outro endereço
        /// </summary>
        public Func<Task> InformeEndereco { get; set; }

        public ObservableCollection<CelulaGenericaViewModel> itens { get; }

        public Command InformarEndereco { get; }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "";
            Navegacao.ClicouVoltar = () => Endereco?.Invoke(null);
        }

        public void TrateEnderecoEscolhido(CydaTro.Objetos.Endereco endereco)
        {
            Endereco?.Invoke(endereco);
        }
    }
}
