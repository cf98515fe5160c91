/*
 * Backs the settings screen. The constructor fills itensConfig with generic cells, and each cell
 * is tagged with a ConfigItensPerfil value. TrateItemEscolhidoAsync turns a chosen value back into
 * an action: pushing a sub-page, opening a web page, sending data, reloading data or closing the
 * app. Database backup and restore go through two static delegates that other code must assign;
 * while either one is unassigned, its command shows its failure alert. Navegacao has to be set
 * before PosConstrutor runs. The flag _enviandoDadosSuporte stops a second support upload from
 * starting while one is in progress.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QuaroTro.Recursos;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Configuracoes;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.ViewModels.Sync;
using QuaroTro.Telas.Views.Configuracoes;
using QuaroTro.Telas.Views.Sync;
using QuaroTro.Util;
using CydaTro.Servicos;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels
{
    public class ConfiguracaoViewModel : BaseViewModel, INavegacaoView
    {
        private bool _visibilidadeDownloadDb3;
        /// <summary>
        /// Assigned from outside this class, and expected to return true when the local db3 copy
        /// succeeded. While it is null, DownloadDb3 takes the failure branch.
        /// </summary>
        public static Func<bool> BackupLocalDB3;
        /// <summary>
        /// Restore counterpart of BackupLocalDB3, read by RestaurarDb3 in the same
        /// null-means-failure way.
        /// </summary>
        public static Func<bool> RestaurarBackupLoadlDB3;
        /// <summary>
        /// True from the start of EnvieDadosSuporteAsync until its progress task finishes. A tap
        /// during that window returns without doing anything.
        /// </summary>
        private bool _enviandoDadosSuporte;

        public NavegacaoViewModel Navegacao { get; set; }

        public bool VisibilidadeDownloadDb3
        {
            get => _visibilidadeDownloadDb3;
            set => SetProperty(ref _visibilidadeDownloadDb3, value);
        }

        public ObservableCollection<CelulaGenericaViewModel> itensConfig { get; set; }
        /// <summary>
        /// The expression body builds a new Command on every read, so each binding gets its own
        /// instance that wraps the same private method.
        /// </summary>
        public Command ComandoDownloadDb3 => new Command(DownloadDb3);
        
        public Command ComandoResturarDb3 => new Command(RestaurarDb3);

        private void DownloadDb3()
        {
            try
            {
                // The null-conditional call plus "?? false" turns a missing delegate into false,
                // which shows the error alert instead of throwing a NullReferenceException.
                var sucesso = BackupLocalDB3?.Invoke() ?? false;

                if (sucesso)
                    UtilDisplayAlert.DisplayAlertOk("Arquivo db3 gerado com sucesso!", false);
                else
                    UtilDisplayAlert.DisplayAlertOk("Erro ao tentar copiar db3.", false);
            }
            catch (Exception ex)
            {
                // Only exceptions thrown by the delegate reach this point. The exception goes to
                // TrateExcessao with false as its second argument, and the user then sees a
                // generic message without the exception text.
                UtilExcessao.TrateExcessao(ex,false);
                UtilDisplayAlert.DisplayAlertOk(
                    "Ocorreu um erro ao tentar fazer o donwload do arquivo db3!",
                    false);
            }
        }

        private void RestaurarDb3()
        {
            try
            {
                // Same pattern as DownloadDb3: a missing delegate or a false result shows the
                // restore error alert.
                var sucesso = RestaurarBackupLoadlDB3?.Invoke() ?? false;

                if (sucesso)
                    UtilDisplayAlert.DisplayAlertOk("Arquivo db3 restaurado com sucesso!", false);
                else
                    UtilDisplayAlert.DisplayAlertOk("Erro ao tentar restaurar db3.", false);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex,false);
                UtilDisplayAlert.DisplayAlertOk(
                    "Ocorreu um erro ao tentar fazer a restauração do arquivo db3!",
                    false);
            }
        }

        /// <summary>
        /// Dereferences Navegacao, so that property must be assigned before this call. Empty text
        /// plus a null command leaves the second navigation button with no label and no action.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
        }

        public ConfiguracaoViewModel()
        {
            itensConfig = new ObservableCollection<CelulaGenericaViewModel>();
            // Start is async void and is not awaited, so the constructor returns before the list
            // is filled. Rows appear one by one as each AddSafeAsync completes.
            Start();
        }

        /// <summary>
        /// Adds the rows in display order, and each row carries the enum value that
        /// TrateItemEscolhidoAsync later switches on. An exception stops the remaining additions,
        /// and the rows already added stay in the list.
        /// </summary>
        private async void Start()
        {
            try
            {
                // Hides the db3 download option each time the screen is built.
                VisibilidadeDownloadDb3 = false;

                await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Permissões",
                    "", Enumeradores.ConfigItensPerfil.ItemPermissoes,
                    Enumeradores.IndicadorCellView.Go));

                await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "GPS",
                    "", Enumeradores.ConfigItensPerfil.ItemGPS,
                    Enumeradores.IndicadorCellView.Go));

                await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Termos de uso",
                    "", Enumeradores.ConfigItensPerfil.ItemTermoDeUso,
                    Enumeradores.IndicadorCellView.Go));

                await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Versão do App",
                    "", Enumeradores.ConfigItensPerfil.ItemVersoesApp,
                    Enumeradores.IndicadorCellView.Go));

                await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Reportar erros",
                    "", Enumeradores.ConfigItensPerfil.ItemReportarErros,
                    Enumeradores.IndicadorCellView.Go));

                await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Recarregar informações",
                    "", Enumeradores.ConfigItensPerfil.ItemSincronizarDados,
                    Enumeradores.IndicadorCellView.Go));

                await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Enviar dados suporte",
                    "", Enumeradores.ConfigItensPerfil.ItemEviarDadosSuporte,
                    Enumeradores.IndicadorCellView.Go));

                await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Status da internet",
                    "", Enumeradores.ConfigItensPerfil.ItemStatusInternet,
                    Enumeradores.IndicadorCellView.Go));

                // The close-app row is added only on Android, and EncerreAppManual likewise acts
                // only there.
                if (Device.RuntimePlatform == Device.Android)
                    await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Encerrar aplicativo",
                        "", Enumeradores.ConfigItensPerfil.ItemEncerrarApp,
                        Enumeradores.IndicadorCellView.Go));

                // This row appears only when AmbienteForms.Instancia.ehXiaomi is true, and it
                // leads to AbraConfiguracoesXiaomi.
                if (AmbienteForms.Instancia.ehXiaomi)
                    await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Configurações Xiaomi",
                        "", Enumeradores.ConfigItensPerfil.ItensXiaomi,
                        Enumeradores.IndicadorCellView.Go));

                await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Política de Privacidade",
                    "", Enumeradores.ConfigItensPerfil.ItemPolPrivacidade,
                    Enumeradores.IndicadorCellView.Go));
                
                await itensConfig.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Performance",
                    "", Enumeradores.ConfigItensPerfil.ItensPerformance,
                    Enumeradores.IndicadorCellView.Go));
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Index is cast straight to ConfigItensPerfil, so the caller must pass the enum value
        /// stored with the cell. A value that matches no case does nothing.
        /// </summary>
        public async Task TrateItemEscolhidoAsync(int Index)
        {
            try
            {
                var item = (Enumeradores.ConfigItensPerfil)Index;

                switch (item)
                {
                    case Enumeradores.ConfigItensPerfil.ItemPermissoes:
                        ShowPermissoesDoApp();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItemGPS:
                        ShowGps();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItemTermoDeUso:
                        ShowTermoDeUso();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItemVersoesApp:
                        ShowVersoesApp();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItemReportarErros:
                        ReporteErros();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItemStatusInternet:
                        MostreConexaoInternet();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItemSincronizarDados:
                        SincronizeDados();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItemEviarDadosSuporte:
                        // This is the only branch that is awaited. The async void handlers return
                        // at their first await, so exceptions raised after that point do not reach
                        // the catch below.
                        await EnvieDadosSuporteAsync();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItemEncerrarApp:
                        EncerreAppManual();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItensXiaomi:
                        AbraConfiguracoesXiaomi();
                        break;
                    case Enumeradores.ConfigItensPerfil.RecarregarDbDoSns:
                        AbrirConsoleDeDepuracao();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItemPolPrivacidade:
                        MostrePrivacidade();
                        break;
                    case Enumeradores.ConfigItensPerfil.ItensPerformance:
                        MostrePerformance();
                        break;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private void EncerreAppManual()
        {
            // Compares the platform names ignoring case. On any other platform the call does
            // nothing.
            if (Device.RuntimePlatform.Equals(Device.Android, StringComparison.InvariantCultureIgnoreCase))
                DependencyService.Get<IAndroidKillProcess>().CloseApp();
        }

        private void AbraConfiguracoesXiaomi()
        {
            AmbienteForms.Instancia.AbraConfiguracoesAutoStartXiaomi();
        }

        private async Task EnvieDadosSuporteAsync()
        {
            // Re-entry guard: while an upload is in progress, further taps return immediately.
            if (_enviandoDadosSuporte)
                return;

            _enviandoDadosSuporte = true;
            // The upload runs inside the progress helper with its wait message. Errors are caught
            // inside the lambda, so the user sees the exception's Message appended to the alert.
            await UtilProgressao.InvokeShowAsync("Aguarde, pode demorar um pouco", async () =>
            {
                try
                {
                    UtilTrace.Instancia.TraceAcao("Configurações/Envio de dados suporte");
                    // The trace entry is written before the upload starts, so it is recorded even
                    // when EnvieDB3Async fails.
                    await AmbienteForms.Instancia.EnvieDB3Async();
                    await UtilDisplayAlert.DisplayAlertOk("Dados enviados com sucesso", false);
                }
                catch (Exception exception)
                {
                    UtilExcessao.TrateExcessao(exception,false);
                    await UtilDisplayAlert.DisplayAlertOk(
                        "Não conseguimos completar a solicitação " + exception.Message,
                        false);
                }
            });
            // Runs only after the progress helper's task completes, which lets the user start
            // another upload.
            _enviandoDadosSuporte = false;
        }

        private async void SincronizeDados()
        {
            // Nothing happens unless the user answers "Sim". The task control flags are reset
            // before the full reload is requested, so the reload starts from cleared flags.
            if (await UtilDisplayAlert.DisplayAlertYesNo("Esta ação irá recarregar todas as tarefas, lista de clientes, despesas, etc. Deseja continuar?", "Velnevia", "Sim", "Não"))
            {
                ServicoDeTarefa.ObtenhaServico().ResetFlagsControleTarefa();
                ServicoDeAmbiente.ObtenhaServico().ReloadTodasInformacoes();

                // Task.Run keeps RegistreSns off the UI thread while this method waits for it. The
                // success alert is shown only after RegistreSns has returned.
                await Task.Run(() =>
                {
                    AmbienteForms.Instancia.RegistreSns();
                });

                await UtilDisplayAlert.DisplayAlertOk(
                    "Ação efetuada com sucesso, você será notificado quando os dados forem recarregados.", false);
                // The trace is written after the user has dismissed the success alert.
                UtilTrace.Instancia.TraceAcao("Configurações/Sincronia de dados");
            }
        }

        private async void AbrirConsoleDeDepuracao()
        {
            await VelneviaNavegacao.PushNavegacao<ConsoleDeDepuracaoViewModel, ConsoledeDepuracaoView>(true);
        }

        private async void MostreConexaoInternet()
        {
            await VelneviaNavegacao.PushNavegacao<InternetViewModel, InternetView>(true);
        }

        private void ReporteErros()
        {
            // The task returned by the progress helper is not awaited, so ReporteErros returns
            // right away while the upload continues in the background.
            UtilProgressao.InvokeShowAsync("Reportando erros", async () =>
            {
                try
                {
                    // Pending exceptions are flushed with a 30-second limit. Any failure, whatever
                    // its cause, shows the no-internet alert.
                    await UtilExcessao.DescarregueExcessoesAssync(TimeSpan.FromSeconds(30));
                    await UtilDisplayAlert.DisplayAlertOk("Erros enviados com sucesso", false);
                    UtilTrace.Instancia.TraceAcao("Configurações/Reporte de erros");
                }
                catch
                {
                    UtilDisplayAlert.ShowAlertSemInternet();
                }
            });
        }

        private void ShowTermoDeUso()
        {
            // Records the action before the launcher call, and the launcher task itself is not
            // awaited.
            UtilTrace.Instancia.TraceAcao("Configurações/Termos de uso");
            Launcher.OpenAsync(new Uri("https://www.velnevia.com/termos-de-uso"));
        }

        private async void ShowVersoesApp()
        {
            await VelneviaNavegacao.PushNavegacao<ConfigVersaoAppViewModel, ConfigVersaoAppView>(true);
        }

        private async void ShowGps()
        {
            await VelneviaNavegacao.PushNavegacao<ConfigGpsViewModel, ConfigGpsView>(true);
        }

        private async void ShowPermissoesDoApp()
        {
            await VelneviaNavegacao.PushNavegacao<ConfigPermissoesViewModel, ConfigPermissoesView>(true);
        }

        private async void MostrePrivacidade()
        {
            try
            {
                // Opens the page in the system-preferred browser. Any exception is caught with no
                // message, so a failed open leaves the user on this screen.
                await Browser.OpenAsync("https://www.velnevia.com/politica-de-privacidade", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }
        
        private async void MostrePerformance()
        {
            await VelneviaNavegacao.PushNavegacao<ConfigPerformanceViewModel, ConfigPerformanceView>(true);
        }
        
        public void Reload(Enumeradores.Reload r, object o)
        {
            
        }
    }
}
