/*
 * Shows the device's internet status as a single list cell and offers a button that runs a live
 * connection test. The constructor starts StartAsync without awaiting it. StartAsync reads
 * UtilAmbiente.StatusConexaoInternet once, sets showTeste and adds at most one cell to itensView,
 * chosen by that status. The Teste command runs TesteConexaoInternet, which runs the test under a
 * progress display and reports the result through alerts. PosConstrutor must be called only after
 * Navegacao is assigned, since it writes to Navegacao and would throw on null.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro.Objetos;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CydaTro;
using QuaroTro.Util;

namespace QuaroTro.Telas.ViewModels.Sync
{
    public class InternetViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Backing field for showTeste; StartAsync writes through the property, so the view is
        /// notified of the change.
        /// </summary>
        private bool _ShowTeste;

        /// <summary>
        /// Holds the status cell; StartAsync adds at most one item and nothing in this class
        /// removes it.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> itensView { get; set; }


        #region comandos

        /// <summary>
        /// The expression-bodied getter builds a new Command on each read; every instance runs
        /// TesteConexaoInternet.
        /// </summary>
        public Xamarin.Forms.Command Teste => new Xamarin.Forms.Command(TesteConexaoInternet);

        #endregion

        #region propriedades 

        public bool showTeste
        {
            get { return _ShowTeste; }
            set { SetProperty(ref _ShowTeste, value); }
        }

        public NavegacaoViewModel Navegacao { get; set; }

        #endregion

        #region construtor

        public InternetViewModel()
        {
            itensView = new ObservableCollection<CelulaGenericaViewModel>();
            // Not awaited; the constructor returns before the status cell is added, and errors are
            // handled inside StartAsync.
            StartAsync();
        }

        /// <summary>
        /// Leaves the second navigation button with no text and no command on this screen.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
        }

        /// <summary>
        /// Metodo para a listagem inicial de status da internet
        /// </summary>
        private async Task StartAsync()
        {
            try
            {
                // The status is read only once, so a later change of connection is not reflected
                // in this instance.
                Enumeradores.StatusInternet statusConexaoInternet = UtilAmbiente.StatusConexaoInternet;
                // The test button shows only when already connected.
                showTeste = statusConexaoInternet == Enumeradores.StatusInternet.Conectado;
                CelulaGenericaViewModel celulaCarregando;
                // Every other status shows "Sem conexão" with a reason; a status outside these
                // cases adds no cell.
                switch (statusConexaoInternet)
                {
                    case Enumeradores.StatusInternet.ApenasLocal:
                        celulaCarregando = UtilCelula.Instancia.CrieCelulaGenerica("", "Sem conexão", "Conectado a uma rede sem conexão com a internet ou firewall", null, Enumeradores.IndicadorCellView.Inconsistencia);
                        await itensView.AddSafeAsync(celulaCarregando);
                        break;
                    case Enumeradores.StatusInternet.Conectado:
                        celulaCarregando = UtilCelula.Instancia.CrieCelulaGenerica("", "Conectado", "", null, Enumeradores.IndicadorCellView.Check);
                        await itensView.AddSafeAsync(celulaCarregando);
                        break;
                    case Enumeradores.StatusInternet.SemInternet:
                        celulaCarregando = UtilCelula.Instancia.CrieCelulaGenerica("", "Sem conexão", "", null, Enumeradores.IndicadorCellView.Inconsistencia);
                        await itensView.AddSafeAsync(celulaCarregando);
                        break;
                    case Enumeradores.StatusInternet.Desconhecido:
                        celulaCarregando = UtilCelula.Instancia.CrieCelulaGenerica("", "Sem conexão", "Status desconhecido", null, Enumeradores.IndicadorCellView.Inconsistencia);
                        await itensView.AddSafeAsync(celulaCarregando);
                        break;
                    case Enumeradores.StatusInternet.AguardandoLogin:
                        celulaCarregando = UtilCelula.Instancia.CrieCelulaGenerica("", "Sem conexão", "Aguardando autenticação", null, Enumeradores.IndicadorCellView.Inconsistencia);
                        await itensView.AddSafeAsync(celulaCarregando);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors from reading the status or adding the cell are shown on screen, because
                // nothing awaits the task started in the constructor.
                UtilEx.MostreExTela(ex);
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// async void because the Command calls it without awaiting; there is no try/catch around
        /// the call here.
        /// </summary>
        public async void TesteConexaoInternet()
        {
            await UtilProgressao.InvokeShowAsync("Conectando com a Velnevia ..", async () =>
             {
                 // A new test object is obtained on each run.
                 TesteInternet Teste = await TesteInternet.ObtenhaTeste().TesteConexaoInternetAsync();

                 // MsgErro is read only on the failing branch.
                 if (!Teste.Sucesso)
                 {
                     // Details of the error are shown only when the user picks "Mais informações".
                     if (await UtilDisplayAlert.DisplayAlertCustom("Não conseguimos completar, sua conexão com a internet pode estar ruim", "Mais informações", "Sair"))
                         UtilEx.MostreExTela(new Exception(Teste.MsgErro));
                 }
                 else
                     await UtilDisplayAlert.DisplayAlertOk("Teste finalizado com sucesso. Você possuí conexão com a internet.");
                 // The action is traced whether the test passed or failed, but not when it throws.
                 UtilTrace.Instancia.TraceAcao("Configurações/Teste de conexão internet");
             });

        }

        #endregion

    }
}
