using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    /// <summary>
    /// Escolha dos filtros da agenda do dia (pendentes, em pausa, em aberto, em execução,
    /// finalizadas)
    /// </summary>
    public class TarefaFiltroViewModel : BaseViewModel, INavegacaoView
    {
        private string _txtData;

        /// <summary>
        /// Recebe os filtros escolhidos, ou null quando o usuário volta sem filtrar
        /// </summary>
        public event Action<List<Enumeradores.FiltroShowTarefa>> onFiltro;

        public TarefaFiltroViewModel(DateTime data, List<Enumeradores.FiltroShowTarefa> filtroAtual)
        {
            txtData = UtilString.FormataData(data, false, true);
            itens = new ObservableCollection<CelulaCheckBoxViewModel>();

            foreach (Enumeradores.FiltroShowTarefa filtro in Enum.GetValues(typeof(Enumeradores.FiltroShowTarefa)))
            {
                var celula = new CelulaCheckBoxViewModel
                {
                    Titulo = DescricaoFiltro(filtro),
                    Objeto = filtro,
                    isChecked = filtroAtual != null && filtroAtual.Contains(filtro),
                    PodeEditar = true,
                    ShowCheck = true
                };
                celula.Set();
                itens.Add(celula);
            }

            Filtrar = new Command(Filtre);
            Limpar = new Command(Limpe);
        }

        public NavegacaoViewModel Navegacao { get; set; }

        public ObservableCollection<CelulaCheckBoxViewModel> itens { get; }

        public string txtData
        {
            get { return _txtData; }
            set { SetProperty(ref _txtData, value); }
        }

        public Command Filtrar { get; }
        public Command Limpar { get; }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "Filtrar";
            Navegacao.SegundoBotao = Filtrar;
            Navegacao.ClicouVoltar = () => onFiltro?.Invoke(null);
        }

        private void Filtre()
        {
            onFiltro?.Invoke(itens.Where(c => c.isChecked).Select(c => c.ToObject<Enumeradores.FiltroShowTarefa>()).ToList());
            VelneviaNavegacao.Voltar();
        }

        private void Limpe()
        {
            onFiltro?.Invoke(new List<Enumeradores.FiltroShowTarefa>());
            VelneviaNavegacao.Voltar();
        }

        public static string DescricaoFiltro(Enumeradores.FiltroShowTarefa filtro)
        {
            switch (filtro)
            {
                case Enumeradores.FiltroShowTarefa.Pendentes: return "Pendentes";
                case Enumeradores.FiltroShowTarefa.EmPausa: return "Em pausa";
                case Enumeradores.FiltroShowTarefa.EmAberto: return "Em aberto";
                case Enumeradores.FiltroShowTarefa.EmExecucao: return "Em execução";
                case Enumeradores.FiltroShowTarefa.Finalizadas: return "Finalizadas";
                default: return filtro.ToString();
            }
        }
    }
}
