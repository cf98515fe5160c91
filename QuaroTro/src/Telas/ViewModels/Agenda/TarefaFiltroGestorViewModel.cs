using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    /// <summary>
    /// Filtro da agenda do gestor: código da tarefa, período, cliente, tipo de tarefa, orientação e
    /// status
    /// </summary>
    public class TarefaFiltroGestorViewModel : BaseViewModel, INavegacaoView
    {
        private readonly FiltroTarefaApp Filtro;
        private string _codigoTarefa;
        private DateTime _dataInicio;
        private DateTime _dataFim;
        private string _orientacao;
        private string _txtCliente;
        private string _txtTipoTarefa;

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
            DataInicio = Filtro.UsaDataInformada ? Filtro.DataInicio : UtilData.Now().Date;
            DataFim = UtilData.DataEhValida(Filtro.DataFim) ? Filtro.DataFim : DataInicio;
            Orientacao = Filtro.Orientacao;
            txtCliente = Filtro.CodigoCliente > 0 ? "Cliente escolhido" : "Todos";
            txtTipoTarefa = Filtro.CodigoTipoTarefa > 0 ? "Tipo escolhido" : "Todos";

            itensStatus = new ObservableCollection<CelulaCheckBoxViewModel>();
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
                itensStatus.Add(celula);
            }

            EscolhaCliente = new Command(async () => await EscolhaClienteAsync());
            EscolhaTipoTarefa = new Command(async () => await EscolhaTipoTarefaAsync());
            Filtrar = new Command(Filtre);
        }

        public NavegacaoViewModel Navegacao { get; set; }

        public ObservableCollection<CelulaCheckBoxViewModel> itensStatus { get; }

        public string CodigoTarefa
        {
            get { return _codigoTarefa; }
            set { SetProperty(ref _codigoTarefa, value); }
        }

        public DateTime DataInicio
        {
            get { return _dataInicio; }
            set { SetProperty(ref _dataInicio, value); }
        }

        public DateTime DataFim
        {
            get { return _dataFim; }
            set { SetProperty(ref _dataFim, value); }
        }

        public string Orientacao
        {
            get { return _orientacao; }
            set { SetProperty(ref _orientacao, value); }
        }

        public string txtCliente
        {
            get { return _txtCliente; }
            set { SetProperty(ref _txtCliente, value); }
        }

        public string txtTipoTarefa
        {
            get { return _txtTipoTarefa; }
            set { SetProperty(ref _txtTipoTarefa, value); }
        }

        public Command EscolhaCliente { get; }
        public Command EscolhaTipoTarefa { get; }
        public Command Filtrar { get; }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "Filtrar";
            Navegacao.SegundoBotao = Filtrar;
            Navegacao.ClicouVoltar = () => onFiltro?.Invoke(null);
        }

        private async Task EscolhaClienteAsync()
        {
            var cliente = await PesquisaItem.Instancia.PesquiseCliente();
            if (cliente == null) return;

            Filtro.CodigoCliente = (int)cliente.CodigoAbsoluto;
            txtCliente = cliente.Nome;
        }

        private async Task EscolhaTipoTarefaAsync()
        {
            var tipo = await PesquisaItem.Instancia.PesquiseTipoTarefa();
            if (tipo == null) return;

            Filtro.CodigoTipoTarefa = (int)tipo.Codigo;
            txtTipoTarefa = tipo.Descricao;
        }

        private void Filtre()
        {
            Filtro.CodigoTarefa = CodigoTarefa?.Trim();
            Filtro.DataInicio = DataInicio.Date;
            Filtro.DataFim = DataFim.Date < DataInicio.Date ? DataInicio.Date : DataFim.Date;
            Filtro.Orientacao = Orientacao;
            Filtro.FiltroStatus = itensStatus.Where(c => c.isChecked).Select(c => c.ToObject<Enumeradores.FiltroTarefasApp>()).ToList();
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
