/*
 * Shows the app's modal alerts from any thread by queuing each dialog onto the main thread and
 * giving the result back to the caller as a task. The generic helpers bridge the UI callback
 * either with a TaskCompletionSource or with a semaphore that starts at zero and is released once
 * the dialog closes. The GPS, internet, photo, position and task-editing helpers build on them
 * with fixed messages, and some of them push an explanation page when the user picks the first
 * option.
 */
using System;
using System.Threading.Tasks;
using QuaroTro.Controladores;
using QuaroTro.Telas.Views;
using QuaroTro.Util;
using FenraVex.Utilidades;
using Xamarin.Forms;

public static class UtilDisplayAlert
{
    private const string TITULO_MSG = "Velnevia";
    private const string OK_BUTTON = "Ok";

    public static Task<bool> DisplayAlertOk(string mensagem, bool vibra = false)
    {
        // Completed from the main-thread callback, so the returned task finishes only when the
        // dialog closes: true if it closed normally, false if showing it threw.
        TaskCompletionSource<bool> Resultado = new TaskCompletionSource<bool>();
        Device.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                // If MainPage is null, awaiting the null task throws, which lands in the catch
                // below and yields false.
                await Application.Current.MainPage?.DisplayAlert(TITULO_MSG, mensagem, OK_BUTTON);
                Resultado.TrySetResult(true);
            }
            catch (Exception)
            {
                Resultado.TrySetResult(false);
            }
        });

        // Vibration is requested right away, alongside the queued dialog and not after it closes.
        if (vibra && UtilDependencyService.Instancia.isSafe)
        {
            DependencyService.Get<IControladorDoAparelho>().Vibre(1000);
        }

        return Resultado.Task;
    }

    public static async Task<bool> DisplayAlertYesNo(string mensagem, string titulo = TITULO_MSG, string opcaoConfirma = "Sim", string opcaoNega = "Não")
    {
        // Starts at zero, so the WaitAsync below blocks until the main-thread callback releases
        // it.
        var semaforoLocal = new System.Threading.SemaphoreSlim(0);
        var ret = false;
        try
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var tela = await Application.Current.MainPage?.DisplayAlert(titulo, mensagem, opcaoConfirma, opcaoNega);
                    ret = tela;
                }
                finally
                {
                    // Releasing in finally wakes the waiting caller even when the dialog throws,
                    // and ret then stays false.
                    semaforoLocal.Release();
                }
            });
        }
        catch (Exception)
        {
            // Covers a failure to queue the callback, so the caller is not left waiting.
            semaforoLocal.Release();
        }

        await semaforoLocal.WaitAsync();

        return ret;
    }

    public static async Task<bool> DisplayAlertCustom(string mensagem, string OpcaoSim, string OpcaoNao)
    {
        var semaforoLocal = new System.Threading.SemaphoreSlim(0);
        var ret = false;
        try
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var tela = await Application.Current.MainPage?.DisplayAlert(TITULO_MSG, mensagem, OpcaoSim, OpcaoNao);
                    ret = tela;
                }
                finally
                {
                    semaforoLocal.Release();
                }
            });
        }
        catch (Exception)
        {
            semaforoLocal.Release();
        }

        // Unlike DisplayAlertYesNo, this wait has a 60-second limit, and the timeout result is
        // ignored: if the user has not answered by then, the method returns the current ret, which
        // is false.
        await semaforoLocal.WaitAsync(TimeSpan.FromSeconds(60));
        return ret;
    }

    public static async Task<bool> AlertGpsInativo(bool OkSeNaoAtivar)
    {
        // With high-precision GPS already on, no dialog is shown.
        if (GpsForms.Instancia.GpsOperacao == Enumeradores.OperacaoGps.AltaPrecisao)
        {
            return true;
        }

        var opcaoConf = OkSeNaoAtivar ? "Continuar" : "Sair";

        // A "Continuar"/"Sair" answer returns the flag itself: for example, OkSeNaoAtivar false
        // with "Sair" gives false.
        if (!await DisplayAlertCustom("Precisamos que você ative o gps do seu aparelho.", "Ativar gps", opcaoConf))
        {
            return OkSeNaoAtivar;
        }

        await GpsForms.Instancia.AbraConfiguracaoGps();

        // In strict mode the result depends on the GPS state after the settings screen returns, so
        // any mode other than Inativo counts as success.
        return OkSeNaoAtivar ? true : GpsForms.Instancia.GpsOperacao != Enumeradores.OperacaoGps.Inativo;
    }


    public static void ShowAlertSemInternet()
    {
        _ = DisplayAlertOk("Não foi possível continuar, talvez você esteja sem internet. Verifique sua conexão com a internet e tente novamente em seguida.");
    }

    public static void ShowAlertaNaoProcessouFoto()
    {
        _ = DisplayAlertOk("Você tentou tirar uma foto recentemente. Houve uma falha ao processar.");
    }

    /// <summary>
    /// async void, so callers cannot await it or catch its errors.
    /// </summary>
    public static async void ShowAlertSemPosicao()
    {
        if (await DisplayAlertCustom("Não conseguimos determinar sua localização atual.", "Me explique melhor", "Sair"))
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await QuaroTro.Util.VelneviaNavegacao.Push<ExplicacaoPage>(new ExplicacaoPage(Enumeradores.ExplicacaoApp.PosicaoNaoDeterminada), true);
            });
        }
    }

    public static async Task ShowAlertNaoPodeEditarTarefa(bool MostraExplicacao = true)
    {
        var msg = "Lembre-se: Você não pode alterar esta tarefa, ela já foi finalizada. Os dados agora são apenas para leitura.";
        if (MostraExplicacao)
        {
            // Answering "Me explique melhor" pushes the explanation page; Ok or the 60-second
            // timeout just closes the dialog.
            if (await DisplayAlertCustom(msg, "Me explique melhor", OK_BUTTON))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await QuaroTro.Util.VelneviaNavegacao.Push<ExplicacaoPage>(new ExplicacaoPage(Enumeradores.ExplicacaoApp.NaoPodeEditarTarefa), true);
                });
            }
        }
        else
        {
            await DisplayAlertOk(msg, false);
        }
    }
}
