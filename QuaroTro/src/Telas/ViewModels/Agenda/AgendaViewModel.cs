using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    /// <summary>
    /// Agenda do usuário (conteúdo da home): as tarefas de um dia, com filtro e troca de dia por
    /// gesto
    /// </summary>
    public class AgendaViewModel : BaseViewModel, INavegacaoView, IGestureRecognizeVelnevia
    {
        #region Atributos
        private static readonly TimeSpan LockTarefasTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockTarefas = new SemaphoreSlim(1);
        private string _txtData;
        private bool _showInfo;
        private bool _showFiltro;
        private bool _showNovaTarefa;
        #endregion

        #region Construtor
        public AgendaViewModel()
        {
            Data = UtilData.Now().Date;
            Filtro = new List<Enumeradores.FiltroShowTarefa>();
            itens = new ObservableCollection<CelulaTarefaViewModel>();
            itensFiltro = new ObservableCollection<TagGenerica>();

            ShowNovaTarefa = UtilAmbiente.PodeAbrirTarefaNoApp;

            // A lista ligada ao IsBusy pede o refresh enquanto carrega: só recarrega se estiver livre
            RefreshCommand = new Command(async () =>
            {
                if (!IsBusy)
                    await ShowTarefasAsync();
            });
            TrocaFiltro = new Command(async () => await ApliqueFiltroAsync());
            limpaFiltro = new Command(async () => await AtualizeFiltroAsync(new List<Enumeradores.FiltroShowTarefa>()));
            NovaTarefa = new Command(async () => await AbraNovaTarefaAsync());
            Hoje = new Command(() => TrocaData(UtilData.Now().Date));
            Buscar = new Command(async () => await VelneviaNavegacao.PushNavegacao<BuscaTarefaViewModel, BuscaTarefaView>());

            // A home monta a agenda sem chamar PosConstrutor, então a lista é carregada aqui
            _ = ShowTarefasAsync();
        }
        #endregion

        #region Propriedades
        public NavegacaoViewModel Navegacao { get; set; }

        private DateTime Data { get; set; }

        private List<Enumeradores.FiltroShowTarefa> Filtro { get; set; }

        public ObservableCollection<CelulaTarefaViewModel> itens { get; set; }
        public ObservableCollection<TagGenerica> itensFiltro { get; set; }

        public string txtData
        {
            get { return _txtData; }
            set { SetProperty(ref _txtData, value); }
        }

        public bool showInfo
        {
            get { return _showInfo; }
            set { SetProperty(ref _showInfo, value); }
        }

        public bool showFiltro
        {
            get { return _showFiltro; }
            set { SetProperty(ref _showFiltro, value); }
        }

        public bool ShowNovaTarefa
        {
            get { return _showNovaTarefa; }
            set { SetProperty(ref _showNovaTarefa, value); }
        }

        public Command RefreshCommand { get; }
        public Command TrocaFiltro { get; }
        public Command limpaFiltro { get; }
        public Command NovaTarefa { get; }
        public Command Hoje { get; }
        public Command Buscar { get; }
        #endregion

        #region Métodos
        public void Reload(Enumeradores.Reload r, object o)
        {
            if (r == Enumeradores.Reload.Tarefa)
            {
                _ = ShowTarefasAsync();
            }
        }

        public async void TrateTarefaSelecionada(Tarefa tarefa)
        {
            try
            {
                await VelneviaNavegacao.PushNavegacao<TarefaShowViewModel, TarefaShowView>(true, tarefa.Reload(false) ?? tarefa);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Gesto para a direita volta um dia; para a esquerda avança um dia
        /// </summary>
        public void SlideDireita()
        {
            TrocaData(Data.AddDays(-1));
        }

        public void SlideEsquerda()
        {
            TrocaData(Data.AddDays(1));
        }

        private void TrocaData(DateTime novaData)
        {
            Data = novaData.Date;
            _ = ShowTarefasAsync();
        }

        private async Task AbraNovaTarefaAsync()
        {
            if (IsBusy) return;

            await UtilTarefa.Instancia.NovaTarefa();
            await ShowTarefasAsync();
        }

        private async Task ApliqueFiltroAsync()
        {
            var filtroNovo = await UtilTarefa.Instancia.GetFiltroShowTarefa(Data, Filtro);
            if (filtroNovo != null)
            {
                await AtualizeFiltroAsync(filtroNovo);
            }
        }

        private async Task AtualizeFiltroAsync(List<Enumeradores.FiltroShowTarefa> filtroNovo)
        {
            Filtro = filtroNovo;

            itensFiltro.Clear();
            showFiltro = Filtro.Any();
            await itensFiltro.AddRangeAsync(Filtro.Select(f => new TagGenerica { Descricao = TarefaFiltroViewModel.DescricaoFiltro(f), ObjetoGenerico = f }));

            await ShowTarefasAsync();
        }

        private async Task ShowTarefasAsync()
        {
            await LockTarefas.WaitAsync(LockTarefasTimeout);
            try
            {
                IsBusy = true;
                txtData = UtilString.FormataData(Data, false, true);

                var tarefas = await Task.Run(() => ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasApresentacao(Data, Filtro));
                var celulas = tarefas.Select(t => new CelulaTarefaViewModel(t)).ToList();

                await itens.ClearSafeAsync();
                itens.AddRangeSafe(celulas);
                showInfo = !celulas.Any();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                showInfo = !itens.Any();
            }
            finally
            {
                IsBusy = false;
                LockTarefas.Release();
            }
        }
        #endregion
    }
}
