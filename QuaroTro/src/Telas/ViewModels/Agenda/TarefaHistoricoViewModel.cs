/*
 * Shows the task history of one client or one piece of equipment. It downloads the latest history
 * when the screen opens, then lists it page by page from the service. PosConstrutor starts
 * CarregueHistorico, which downloads, warns on failure and lists the first page either way, while
 * Info holds the status banner text. Further pages load through PagineAsync when the last item is
 * reached. Choosing an item refreshes that task's history before opening its detail page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views.Agenda.Historico;
using QuaroTro.Telas.Views.Agenda;
using Xamarin.Forms;
using QuaroTro.Telas.ViewModels.Agenda.Historico;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using Acr.UserDialogs;
using QuaroTro.Telas.ViewModels.Interfaces;
using Rg.Plugins.Popup.Pages;
using CydaTro.Utilidades;
using FenraVex.Utilidades;
using System.Text.Json;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class TarefaHistoricoViewModel : BaseViewModel, INavegacaoView
    {
        #region Atributos privados        
        string _Info;
        bool _ShowInfo;
        #endregion Atributos privados

        #region Construtor
        private Cliente Cliente { get; set; }
        private CydaTro.Objetos.Equipamentos.Equipamento Equipamento { get; set; }
        public ObservableCollection<CelulaTarefaHistoricoViewModel> ItensHistorico { get; set; }
        public Command Pesquise { get { return new Command(PesquiseHistorico); } }
        /// <summary>
        /// A non-empty text shows the banner, and null or empty hides it. ShowInfo is set before
        /// the text is stored.
        /// </summary>
        public string Info //Vai gerar a mensagem de Aguarde
        {
            get { return _Info; }
            set
            {
                ShowInfo = !string.IsNullOrEmpty(value);
                SetProperty(ref _Info, value);
            }
        }

        public bool ShowInfo
        {
            get { return _ShowInfo; }
            set { SetProperty(ref _ShowInfo, value); }
        }

        /// <summary>
        /// Zero-based page index for ObtenhaHistoricoCliente, advanced after each non-empty page.
        /// </summary>
        public int Paginacao { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Only the client is set, so the equipment code sent to the service is 0.
        /// </summary>
        public TarefaHistoricoViewModel(Cliente C)
        {
            Cliente = C;
            ItensHistorico = new ObservableCollection<CelulaTarefaHistoricoViewModel>();
        }

        /// <summary>
        /// Only the equipment is set, so the client code sent to the service is 0.
        /// </summary>
        public TarefaHistoricoViewModel(CydaTro.Objetos.Equipamentos.Equipamento equipamento)
        {
            Equipamento = equipamento;
            ItensHistorico = new ObservableCollection<CelulaTarefaHistoricoViewModel>();
        }        

        public void PosConstrutor()
        {
            CarregueHistorico();
        }
        #endregion Construtor

        /// <summary>
        /// Opens the search screen for the same client and equipment, one of which is null.
        /// </summary>
        public async void PesquiseHistorico()
        {
            await VelneviaNavegacao.PushNavegacao<BuscaHistoricoTarefaViewModel, BuscaHistoricoTarefaView>(true, Cliente, Equipamento);
        }
        /// <summary>
        /// Downloads the selected task's history first, so the detail page opens after the refresh
        /// attempt, then logs the entry as a breadcrumb. A failure while serializing or logging is
        /// handled and does not stop the navigation.
        /// </summary>
        public async void TrateHistoricoSelecionado(HistoricoTarefa historicoTarefa)
        {                        
            await DownloadHistoricoCliente(historicoTarefa);
            try
            {
                UtilNewRelic.RecordBreadCrumb($"Class TarefaHistoricoViewModel.cs | Method TrateHistoricoSelecionado : {JsonSerializer.Serialize(historicoTarefa, new JsonSerializerOptions() { IgnoreNullValues = true })} ");
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(new Exception(ex.ToString(), ex));
            }
            await VelneviaNavegacao.PushNavegacao<TarefaHistoricoVisualizacaoViewModel, TarefaHistoricoVisualizacaoView>(true, historicoTarefa);
        }

        /// <summary>
        /// A loading dialog covers the call and is hidden in finally on every path. A false result
        /// warns that the copy stored on the device will be shown, and an exception is shown on
        /// screen.
        /// </summary>
        private async Task DownloadHistoricoCliente(HistoricoTarefa historicoTarefa)
        {
            UserDialogs.Instance.ShowLoading("Buscando histórico", MaskType.Gradient);
            try
            {
                bool sucesso = await ServicoDeTarefa.ObtenhaServico().FazerDownloadHistoricoClienteByCodigoTarefa(historicoTarefa);
                if (!sucesso)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Não foi possível buscar o histórico mais recente deste cliente, verifique sua conexão e tente mais tarde. Será exibido o último histórico salvo no seu dispositivo.", false);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Runs the download and the first page load inside Task.Run. The first page is loaded even
        /// when the download fails, so the user sees whatever history is stored locally.
        /// </summary>
        private async void CarregueHistorico()
        {
            Info = "Aguarde, fazendo download do histórico";
            await Task.Run(async () =>
            {
                try
                {
                    bool sucesso = await DownloadHistorico();
                    if (!sucesso)
                    {
                        await UtilDisplayAlert.DisplayAlertOk("Não estamos conseguindo buscar o histórico mais recente deste cliente, parece que sua conexão com a internet está ruim.", false);
                    }
                BusqueHistoricoCliente();
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
            });
        }

        /// <summary>
        /// Static, so one single-slot semaphore is shared by all instances and waited on for up to
        /// one minute.
        /// </summary>
        private static readonly TimeSpan LockPaginacaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockPaginacao = new SemaphoreSlim(1);

        /// <summary>
        /// Loads the next page only when H is the last loaded item. The lock stops concurrent calls
        /// from fetching the same page twice.
        /// </summary>
        public async Task PagineAsync(HistoricoTarefa H)
        {
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);
            try
            {
                if (ehUltimoHistorico(H))
                {
                    BusqueHistoricoCliente();
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                LockPaginacao.Release();
            }
            
        }
        
        /// <summary>
        /// True only when the list is non-empty, its last item has a Historico, and that item's
        /// CodigoTarefa equals H's.
        /// </summary>
        private bool ehUltimoHistorico(HistoricoTarefa H)
        {
            if (ItensHistorico.Count > 0)
            {
                if (ItensHistorico[ItensHistorico.Count - 1].Historico != null)
                {
                    return ItensHistorico[ItensHistorico.Count - 1].Historico.CodigoTarefa.Equals(H.CodigoTarefa);
                }
            }
            return false;
        }

        /// <summary>
        /// Reads with empty text and no filters. A non-empty page clears the banner and appends all
        /// cells at once. An empty page sets the not-found message only when Paginacao is still 0,
        /// so reaching the end of a long list leaves it untouched.
        /// </summary>
        void BusqueHistoricoCliente()
        {
            try
            {
                List<HistoricoTarefa> ListaHistoricos = ServicoDeTarefa.ObtenhaServico().ObtenhaHistoricoCliente(Cliente?.CodigoAbsoluto ?? 0, Equipamento?.Codigo ?? 0, Paginacao, string.Empty, null);
                if (ListaHistoricos.Count > 0)
                {
                    Info = "";
                    Paginacao++;
                    var ListItensHistorico = UtilCelula.Instancia.ListHistoricoTarefaToListCell(ListaHistoricos);
                    ItensHistorico.AddRangeSafe(ListItensHistorico);
                }
                else
                {
                    if (Paginacao == 0)
                    {
                        Info = "Nenhum histórico encontrado";
                    }
                }
                
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Each call adds a handler to the static OnPercentual event while the download runs. Any failure, including
        /// an exception, is reported as false, so the caller falls back to the history already
        /// stored on the device.
        /// </summary>
        private async Task<bool> DownloadHistorico()
        {
            try
            {
                CentralDeEventos.OnPercentual += AtualizeInfoDownload;
                return await ServicoDeTarefa.ObtenhaServico().FacaDownloadHistoricoCliente(Cliente?.CodigoAbsoluto ?? 0, Equipamento?.Codigo ?? 0);
            }
            catch
            {
                return false;
            }
            finally
            {
                // Removing the handler on every path keeps the static event from holding this view
                // model after the download.
                CentralDeEventos.OnPercentual -= AtualizeInfoDownload;
            }
        }

        /// <summary>
        /// Ignores the progress value and rewrites the waiting message, which keeps the banner
        /// visible while progress events arrive.
        /// </summary>
        private void AtualizeInfoDownload<T>(T p)
        {
            Info = "Aguarde, fazendo download do histórico";
        }

        #region INavegacaoView
        /// <summary>
        /// Reload requests have no effect on this screen.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            //Método Obrigatório para interface
        }

        #endregion INavegacaoView
    }
}
