using CydaTro.ObjetosJSON;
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
    /// Filtro da agenda do gestor: número da tarefa e status; os demais campos do filtro atual são
    /// mantidos
    /// </summary>
    public class TarefaFiltroGestorViewModel : BaseViewModel, INavegacaoView
    {
        private readonly FiltroTarefaApp Filtro;
        private string _codigoTarefa;

        /// <summary>
        /// Recebe o filtro escolhido, ou null quando o usuário volta sem filtrar
        /// </summary>
        public event Action<FiltroTarefaApp> onFiltro;

        public TarefaFiltroGestorViewModel(FiltroTarefaApp filtroAtual)
        {
            Filtro = FiltroTarefaApp.fromJson((filtroAtual ?? FiltroTarefaApp.GereFiltroDefaultObj()).toJson());
            Filtro.PalavrasChave = Filtro.PalavrasChave ?? new List<long>();
            Filtro.FiltroStatus = Filtro.FiltroStatus ?? new List<Enumeradores.FiltroTarefasApp>();

            CodigoTarefa = Filtro.CodigoTarefa;

            Itens = new ObservableCollection<CelulaCheckBoxViewModel>();
            foreach (Enumeradores.FiltroTarefasApp status in Enum.GetValues(typeof(Enumeradores.FiltroTarefasApp)))
            {
                var celula = new CelulaCheckBoxViewModel
                {
                    Titulo = DescricaoStatus(status),
                    Objeto = status,
                    isChecked = Filtro.FiltroStatus.Contains(status),
                    PodeEditar = true,
                    ShowCheck = true
                };
                celula.Set();
                Itens.Add(celula);
            }

            Filtrar = new Command(Filtre);
        }

        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Status das tarefas a mostrar
        /// </summary>
        public ObservableCollection<CelulaCheckBoxViewModel> Itens { get; }

        public string CodigoTarefa
        {
            get { return _codigoTarefa; }
            set { SetProperty(ref _codigoTarefa, value); }
        }

        public Command Filtrar { get; }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "Filtrar";
            Navegacao.SegundoBotao = Filtrar;
            Navegacao.ClicouVoltar = () => onFiltro?.Invoke(null);
        }

        private void Filtre()
        {
            Filtro.CodigoTarefa = CodigoTarefa?.Trim();
            Filtro.FiltroStatus = Itens.Where(c => c.isChecked).Select(c => c.ToObject<Enumeradores.FiltroTarefasApp>()).ToList();
            Filtro.Paginacao = 0;

            onFiltro?.Invoke(Filtro);
            VelneviaNavegacao.Voltar();
        }

        private static string DescricaoStatus(Enumeradores.FiltroTarefasApp status)
        {
            switch (status)
            {
                case Enumeradores.FiltroTarefasApp.Todas: return "Todas";
                case Enumeradores.FiltroTarefasApp.EmExecucao: return "Em execução";
                case Enumeradores.FiltroTarefasApp.Finalizadas: return "Finalizadas";
                case Enumeradores.FiltroTarefasApp.NaoFinalizadas: return "Não finalizadas";
                case Enumeradores.FiltroTarefasApp.Pendentes: return "Pendentes";
                case Enumeradores.FiltroTarefasApp.EmPausa: return "Em pausa";
                default: return status.ToString();
            }
        }
    }
}
