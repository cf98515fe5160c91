/*
 * Builds a list of sync-status cells, one per data category, and marks each with how many of its
 * records have not yet been sent to the server. Start runs LoadView to create the cells, then
 * MostraDadosSync to fill their subtitles and indicators from the pending counts returned by the
 * environment service. The Sync command checks connectivity, runs the full sync under a progress
 * overlay, refreshes the counts, and then resets the task control flags. ShowDetalhesStatus opens
 * a detail screen for one category, listing its unsynced items.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Sync;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;
using static UtilCelula;
using static UtilDisplayAlert;
using static Enumeradores;

namespace QuaroTro.Telas.ViewModels.Sync
{
    public class SyncViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Shown alone when the device is offline or the sync reports failure, and used as the
        /// prefix of the error alert in MensagemErro.
        /// </summary>
        const string MSG_SEM_NET = "Não conseguimos completar, parece que " +
             "sua conexão com a internet está ruim";

        #region Propriedades
        private bool _ShowSync;
        public NavegacaoViewModel Navegacao { get; set; }
        public ObservableCollection<CelulaGenericaViewModel> itensView { get; set; }
        /// <summary>
        /// Because the property is expression-bodied, each read creates a new Command wrapping
        /// Sincronize.
        /// </summary>
        public Command Sync => new Command(Sincronize);
        /// <summary>
        /// Set by MostraDadosSync; true when any category reported by the environment service has a
        /// pending quantity above zero.
        /// </summary>
        public bool showSync
        {
            get => _ShowSync;
            set
            {
                SetProperty(ref _ShowSync, value);
            }
        }
        private string _txtSub;
        public string txtSub
        {
            get => _txtSub;
            set
            {
                SetProperty(ref _txtSub, value);
            }
        }
        #endregion
        public SyncViewModel()
        {
            Start();
        }
        /// <summary>
        /// Each cell carries its DadosToSync value in Objeto, and MostraDadosSync casts it back to
        /// match the cell against the pending counts. Subtitles start empty and are filled in
        /// later.
        /// </summary>
        private async Task LoadView()
        {

            itensView = new ObservableCollection<CelulaGenericaViewModel>
            {
                UtilCelula.Instancia.CrieCelulaGenerica(
                  iconeFa:"",
                  titulo:"Dados de tarefas",
                  subTitulo:"",
                  objeto:Enumeradores.DadosToSync.Tarefas,
                  indicador:Enumeradores.IndicadorCellView.Go,
                  observacoesAdicionais:""),

                 UtilCelula.Instancia.CrieCelulaGenerica(
                  iconeFa:"",
                  titulo:"Dados de clientes",
                  subTitulo:"",
                  objeto:Enumeradores.DadosToSync.Clientes,
                  indicador:Enumeradores.IndicadorCellView.Go,
                  observacoesAdicionais:""),

                  UtilCelula.Instancia.CrieCelulaGenerica(
                  iconeFa:"",
                  titulo:"Dados de despesa",
                  subTitulo:"",
                  objeto:Enumeradores.DadosToSync.Despesas,
                  indicador:Enumeradores.IndicadorCellView.Go,
                  observacoesAdicionais:""),

                  UtilCelula.Instancia.CrieCelulaGenerica(
                  iconeFa:"",
                  titulo:"Dados de GPS",
                  subTitulo:"",
                  objeto:Enumeradores.DadosToSync.GPS,
                  indicador:Enumeradores.IndicadorCellView.Go,
                  observacoesAdicionais:""),

                  UtilCelula.Instancia.CrieCelulaGenerica(
                  iconeFa:"",
                  titulo:"Dados de Produtos",
                  subTitulo:"",
                  objeto:Enumeradores.DadosToSync.Produtos,
                  indicador:Enumeradores.IndicadorCellView.Go,
                  observacoesAdicionais:""),

                  UtilCelula.Instancia.CrieCelulaGenerica(
                  iconeFa:"",
                  titulo:"Dados de Servicos",
                  subTitulo:"",
                  objeto:Enumeradores.DadosToSync.Servicos,
                  indicador:Enumeradores.IndicadorCellView.Go,
                  observacoesAdicionais:""),
                  };
            // The budget and equipment cells exist only when this environment flag is on. They are
            // appended after the six fixed cells, so they always appear last.
            if (UtilAmbiente.VelneviaServiceAtivo) {
                    var CellOrcamentos = UtilCelula.Instancia.CrieCelulaGenerica(
                   iconeFa: "",
                   titulo: "Dados de orçamentos",
                   subTitulo: "",
                   objeto: Enumeradores.DadosToSync.Orcamentos,
                   indicador: Enumeradores.IndicadorCellView.Go,
                   observacoesAdicionais: "");

                var   CellEquipamentos = UtilCelula.Instancia.CrieCelulaGenerica(
                   iconeFa: "",
                   titulo: "Dados de equipamentos",
                   subTitulo: "",
                   objeto: Enumeradores.DadosToSync.Equipamentos,
                   indicador: Enumeradores.IndicadorCellView.Go,
                   observacoesAdicionais: "");
                await itensView.AddSafeAsync(CellOrcamentos);
                await itensView.AddSafeAsync(CellEquipamentos);
            }

        }

        /// <summary>
        /// The order inside the callback matters: MostraDadosSync iterates itensView, which is only
        /// assigned by LoadView. Any exception from either step is shown on screen instead of
        /// propagating out of the constructor.
        /// </summary>
        private void Start()
        {
            UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.CompletedTask;
                try
                {
                    await LoadView();
                    MostraDadosSync();
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
            });
        }

        /// <summary>
        /// When the connection status is SemInternet, the offline alert is shown and no sync is
        /// attempted.
        /// </summary>
        private async void Sincronize()
        {
            if (UtilAmbiente.StatusConexaoInternet == Enumeradores.StatusInternet.SemInternet)
            {
                MensagemSemInternet();
                return;
            }

            await UtilProgressao.InvokeShowAsync("Sincronizando pode demorar um pouquinho", async () =>
            {
                try
                {
                    // A false result is treated as a connectivity problem and shows the offline
                    // alert. The counts are refreshed only when the sync succeeds.
                    if (await UtilSync.SincronizeDadosSeguroAsync())
                    {
                        UtilProgressao.Instancia.AltereTexto("Finalizando");
                        MostraDadosSync();
                    }
                    else
                        MensagemSemInternet();
                }
                catch (Exception ex)
                {
                    this.MensagemErro(ex);
                }
                // This runs after the sync attempt whether it succeeded, returned false or threw,
                // because the first block catches its own exceptions.
                try
                {
                    ServicoDeTarefa.ObtenhaServico().ResetFlagsControleTarefa();
                }
                catch (Exception ex)
                {
                    // A failure here is passed to the exception handler and also shown to the user
                    // through the error alert.
                    UtilExcessao.TrateExcessao(ex, false);
                    this.MensagemErro(ex);
                }
            });
        }

        /// <summary>
        /// When the alert returns true, the internet help screen (InternetView) is pushed;
        /// otherwise the alert simply closes.
        /// </summary>
        private async void MensagemSemInternet()
        {
            bool resposta = await DisplayAlertCustom(
                   MSG_SEM_NET,
                   "Mais informações",
                   "Sair");
            if (resposta)
            {
                await VelneviaNavegacao.PushNavegacao<InternetViewModel, InternetView>(true);
            }
        }

        /// <summary>
        /// The alert combines the connection message with the exception message. A true response
        /// opens the full exception display.
        /// </summary>
        private async void MensagemErro(Exception ex)
        {
            bool resposta = await DisplayAlertCustom(
                   $"{MSG_SEM_NET} Informações para o suporte Erro:{ex.Message}",
                   "Mais informações",
                   "Sair");
            if (resposta)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// For each cell, the first NotSync entry with the same entity is used. With Quantidade 3
        /// the subtitle becomes "3 itens não sincronizados" and the indicator Inconsistencia; with
        /// 1 it becomes "1 item não sincronizado"; with 0 the subtitle is cleared and the indicator
        /// set to Nenhum. A cell with no matching entry keeps its current subtitle and indicator.
        /// </summary>
        private void MostraDadosSync()
        {
            List<NotSync> naoSincronizados = ServicoDeAmbiente.ObtenhaServico().GetDadosNaoSincronizados();
            foreach (CelulaGenericaViewModel Celula in this.itensView)
            {
                // The cast relies on every cell's Objeto being a DadosToSync value, as LoadView
                // sets it.
                DadosToSync Enum = (DadosToSync)Celula.Objeto;
                NotSync pendente = naoSincronizados.FirstOrDefault(x => x.Entidade == Enum);
                if (pendente != null)
                {
                    if (pendente.Quantidade > 0)
                    {
                        var item = pendente.Quantidade > 1 ? "itens" : "item";
                        var not = pendente.Quantidade > 1 ? "não sincronizados" : "não sincronizado";
                        Celula.Subtitulo = $"{pendente.Quantidade} {item} {not}";
                        Celula.Indicador = IndicadorCellView.Inconsistencia;
                    }
                    else
                    {
                        Celula.Subtitulo = "";
                        Celula.Indicador = IndicadorCellView.Nenhum;
                    }
                }
            }
            // Computed over the whole service list rather than only the displayed cells, so an
            // entity with no cell can still turn the banner on.
            showSync = naoSincronizados.Any(x => x.Quantidade > 0);

            this.txtSub = showSync ? "Dados salvos no app que ainda não foram sincronizados" :
                                         "Todos os dados foram sincronizados";
        }

        /// <summary>
        /// The null-conditional call makes this a no-op when no navigation object has been
        /// assigned.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao?.DesabiliteSegundoBotao();
        }

        public void Reload(Enumeradores.Reload r, object o)
        { }

        /// <summary>
        /// The option must match one of the case labels exactly, including case. Any other value,
        /// such as GPS, Produtos or Servicos, matches no label, so no screen opens. Exceptions are
        /// passed to the exception handler with false, and no alert is shown.
        /// </summary>
        public void ShowDetalhesStatus(string opcao)
        {
            try
            {
                switch (opcao)
                {
                    case "Tarefas":
                        List<ItemNotSyncDetail> tarefas = ServicoDeTarefa.ObtenhaServico().GetTarefasItensNotSync();
                        VelneviaNavegacao.PushNavegacao<SyncDetalhesViewModel, SyncDetalhesView>(true, opcao, tarefas);
                        break;
                    case "Clientes":
                        List<ItemNotSyncDetail> clientes = ServicoDeCliente.ObtenhaServico().GetItensClientesNotSync();
                        VelneviaNavegacao.PushNavegacao<SyncDetalhesViewModel, SyncDetalhesView>(true, opcao, clientes);
                        break;
                    case "Despesas":
                        List<ItemNotSyncDetail> despesas = ServicoDeDespesa.Instancia.GetItensDespesaNotSync();
                        VelneviaNavegacao.PushNavegacao<SyncDetalhesViewModel, SyncDetalhesView>(true, opcao, despesas);
                        break;
                    // Budget items are fetched from the product service and passed to the same
                    // detail screen as the other categories.
                    case "Orcamentos":
                        List<ItemNotSyncDetail> orcamentos = ServicoDeProduto.Instancia.GetItensOrcamentoNotSync();
                        VelneviaNavegacao.PushNavegacao<SyncDetalhesViewModel, SyncDetalhesView>(true, opcao, orcamentos);
                        break;
                    // Equipment items come from QtdeItemEqtoNotSync, which returns the item list
                    // despite its quantity-like name.
                    case "Equipamentos":
                        List<ItemNotSyncDetail> EqtoEquipamentos = ServicoDeEquipamento.Instancia.QtdeItemEqtoNotSync();
                        VelneviaNavegacao.PushNavegacao<SyncDetalhesViewModel, SyncDetalhesView>(true, opcao, EqtoEquipamentos);
                        break;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
