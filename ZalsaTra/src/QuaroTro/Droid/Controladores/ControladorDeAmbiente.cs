/*
 * Serves the shared environment contract on Android by delegating mostly to static helpers such as
 * UtilTelefone, UtilAmbienteAndroid and UtilApp.Contexto. It gathers device readings for logoff
 * audits, starts app and service environments, opens settings screens and files, and reports
 * storage and heap sizes in megabytes. Settings screens are launched from MainActivity.Activity,
 * and the caller receives the TaskBool of an ActivityResultListener attached beforehand. The class
 * holds no state of its own; LogOff only clears UtilAmbienteAndroid.IniciouAmbiente.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;

using QuaroTro.Controladores;
using QuaroTro.Droid.ObjetosAndroid;
using QuaroTro.Droid.Servico;

using CydaTro.Objetos;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuaroTro.Droid.Controladores
{
    public class ControladorDeAmbiente : IControladorDeAmbiente
    {
        private const int RequestDisableBatterySaverMode = 2;

        public string NomeVersaoApp => UtilApp.Contexto.PackageManager.GetPackageInfo(UtilApp.Contexto.PackageName, 0).VersionName;
        public string NomeDoPacote => UtilApp.Contexto.PackageName;

        /// <summary>
        /// Awaits the GPS permission check first, then passes it with the current telephone
        /// readings to AuditoriaApp.ObtenhaAuditoriaByLogOff; the ignore-battery-optimization flag
        /// is negated before being passed.
        /// </summary>
        public async Task<AuditoriaApp> ObterAuditoriaLogoffAsync()
        {
            var gpsPermitido = await UtilTelefone.ChecarSeGpsPermitidoAsync();
            return AuditoriaApp.ObtenhaAuditoriaByLogOff(UtilTelefone.ConexaoInternet, UtilGpsAndroid.Operacao, UtilTelefone.TipoCarregador, UtilTelefone.Operadora, UtilTelefone.NivelBateria, UtilTelefone.NumeroTelefone,
                                                         UtilTelefone.EstaEmModoDeEconomiaDeBateria, UtilTelefone.DadosMoveisHabilitadoBackGround, !UtilTelefone.EstaIgnorandoOtimizacaoDeBateria, UtilTelefone.ConsumoMemoriaApp, gpsPermitido);
        }

        public void InicieAmbiente()
        {
            UtilAmbienteAndroid.InicieAmbienteAndroid(Enumeradores.ContextoStartAmbienteAndroid.ViaApp);
        }

        public void InicieAmbienteDeServico()
        {
            UtilAmbienteAndroid.InicieAmbienteDeServico(Enumeradores.ContextoStartAmbienteAndroid.ViaApp);
        }

        public bool EstaEmModoDeEconomiaDeBateria()
        {
            PowerManager powerManager = (PowerManager)Android.App.Application.Context.GetSystemService(Context.PowerService);
            return powerManager.IsPowerSaveMode;
        }

        /// <summary>
        /// The listener is attached to MainActivity.Activity before the battery optimization list
        /// is launched with request code 1, and its task is returned.
        /// </summary>
        public Task<bool> AbraConfiguracoesDaBateria()
        {
            var activity = MainActivity.Activity;
            var result = new ActivityResultListener(activity);
            var openSettingsIntent = new Intent("android.settings.IGNORE_BATTERY_OPTIMIZATION_SETTINGS");
            activity.StartActivityForResult(openSettingsIntent, 1);
            return result.TaskBool;
        }

        public bool FacaLigacao(string Numero)
        {
            return UtilTelefone.Ligue(QuaroTro.Droid.MainActivity.Activity, Numero);
        }

        public void RegistreSns()
        {
            UtilAmbienteAndroid.RegistreSNS();
        }

        /// <summary>
        /// Copies the file into the downloads directory under its own name, unless a file of that
        /// name already exists there, in which case the existing copy is opened as is. Any
        /// exception, such as a missing source, yields false, and the task is already complete on
        /// return.
        /// </summary>
        public Task<bool> OpenFile(string FullPath)
        {
            var Resultado = new TaskCompletionSource<bool>();

            try
            {

                FileInfo SourceFile = new FileInfo(FullPath);
                FileInfo NewFile = new FileInfo(Path.Combine(UtilDiretorioAndroid.DiretorioDownloads, SourceFile.Name));
                if (!NewFile.Exists)
                    SourceFile.CopyTo(NewFile.FullName);

                bool result = UtilFileAndroid.Instancia.Open(NewFile.FullName);
                Resultado.TrySetResult(result);

            }
            catch (Exception)
            {
                Resultado.TrySetResult(false);
            }


            return Resultado.Task;

        }

        /// <summary>
        /// Returns null when the user cancels. When the picked path does not exist on disk, the
        /// content is streamed to UtilAnexo.SalveArquivoAsync and the saved file is returned;
        /// errors are logged and rethrown.
        /// </summary>
        public async Task<FileInfo> PickFile()
        {
            try
            {
                var pickedFile = await FilePicker.PickAsync(PickOptions.Default);
                if (pickedFile == null)
                {
                    return null;
                }

                var fileInfo = new FileInfo(pickedFile.FullPath);
                if (!fileInfo.Exists) 
                {
                    using (var stream = await pickedFile.OpenReadAsync())
                    {
                        var arquivoSalvo = await UtilAnexo.SalveArquivoAsync(pickedFile.FileName, stream);
                        return new FileInfo(arquivoSalvo);
                    }
                }

                return new FileInfo(pickedFile.FullPath);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void FecheNotificacoesVelnevia()
        {
            Notificador.Instancia.LimpeTodasNotificacoesVelneviaAsync();
            UtilTelefone.EscondaTeclado();
        }

        public void ShowStatusBar(bool Mostra)
        {

            try
            {

                // Default shows the title bar and Never hides it; errors are logged and swallowed.
                AndroidTitleBarVisibility visibility = Mostra ? AndroidTitleBarVisibility.Default : AndroidTitleBarVisibility.Never;
                Xamarin.Forms.Forms.SetTitleBarVisibility(MainActivity.Activity, visibility);

            }
            catch (Exception Ex)
            {

                UtilExcessao.TrateExcessao(Ex);

            }

        }

        public void LogOff()
        {

            // Only clears the flag that marks the environment as started; nothing else is torn
            // down here.
            UtilAmbienteAndroid.IniciouAmbiente = false;

        }

        public void SignalROff()
        {
            // Schedules the SignalROff alarm through UtilAlarme instead of acting directly.
            UtilAlarme.ConfigureAlarme(Enumeradores.AlarmesAndroid.SignalROff);

        }

        public bool FormsIniciado()
        {

            return Xamarin.Forms.Forms.IsInitialized;

        }

        public void MonitoreRegiaoTaskIOS()
        {

            //Não utilizado, Metodo apenas exclusivo para IOS

        }

        public void StartRastreioIOS()
        {

            //Não utilizado, Metodo apenas exclusivo para IOS

        }

        public void AbraConfiguracaoXiaomi()
        {
            try
            {

                // Targets the vendor's autostart manager by explicit component. NewTask is set
                // because Android requires it when an activity is started from a non-activity
                // context. On devices without that screen, StartActivity throws and the user gets
                // an alert.
                Intent intent = new Intent();
                intent.SetFlags(ActivityFlags.NewTask);
                intent.SetComponent(new ComponentName("com.miui.securitycenter", "com.miui.permcenter.autostart.AutoStartManagementActivity"));
                UtilApp.Contexto.StartActivity(intent);

            }
            catch (Exception ex)
            {

                UtilExcessao.TrateExcessao(ex);
                UtilDisplayAlert.DisplayAlertOk("Não foi possível abrir a configuração,  talvez ela não esteja disponível neste dispositivo", false);

            }

        }

        public bool ehXiaomi()
        {
            try
            {

                var xiaomi = "xiaomi";
                // Lower-casing the manufacturer makes the substring match ignore capitalization;
                // any exception yields false.
                return (Android.OS.Build.Manufacturer.ToLower().Contains(xiaomi));

            }
            catch (Exception)
            {

                return false;

            }
        }

        public async Task<List<Endereco>> PesquiseEnderecoByTextoAsync(string txt)
        {
            return await ZalsaTra.ObjetosAndroid.GetEndereco.Instancia.PesquiseAsync(txt);
        }

        public async Task<List<Endereco>> PesquiseEnderecoByLatLongAsync(double Latitude, double Longitude)
        {
            return await ZalsaTra.ObjetosAndroid.GetEndereco.Instancia.PesquiseAsync(Latitude, Longitude);
        }

        public void EnableIQKeyboardManager(bool Enable)
        {
            // Nada a fazer aqui esse metodo e exclusivo do IOS
        }


        /// <summary>
        /// Usable space of the app's external files directory in whole megabytes; integer division
        /// truncates, e.g. 1,610,612,735 bytes gives 1535.
        /// </summary>
        public long ObterArmazenamentoLivre()
        {
            var freeSpace = Android.App.Application.Context.GetExternalFilesDir(null).UsableSpace;
            return freeSpace / 1024 / 1024;
        }

        public long ObterMemoriaHeapMaxima()
        {
            Java.Lang.Runtime runtime = Java.Lang.Runtime.GetRuntime();
            long maxMemory = runtime.MaxMemory() / 1024 / 1024;
            return maxMemory;
        }

        /// <summary>
        /// Used heap is total minus free, and the result is max minus used, each converted to
        /// megabytes first. Example: max 512, total 200 and free 50 give used 150 and a result of
        /// 362.
        /// </summary>
        public long ObterMemoriaHeapDisponivel()
        {
            Java.Lang.Runtime runtime = Java.Lang.Runtime.GetRuntime();
            long maxMemory = runtime.MaxMemory() / 1024 / 1024;
            long totalMemory = (runtime.TotalMemory() - runtime.FreeMemory()) / 1024 / 1024;
            long freeMemory = maxMemory - totalMemory;

            return freeMemory;
        }


    }
}
