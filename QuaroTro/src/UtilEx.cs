/*
 * Shows errors to the user from any thread. An exception is recorded through UtilNewRelic and
 * opens the error screen on the main thread, falling back to UtilExcessao if either step fails; a
 * plain message becomes an OK alert.
 */
using System;
using FenraVex.Utilidades;
using Xamarin.Forms;

public static class UtilEx
{
    public static void MostreExTela(this Exception ex)
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                UtilNewRelic.RecordException(ex);

                await QuaroTro.Util.VelneviaNavegacao.PushNavegacao<QuaroTro.Telas.ViewModels.Erro.ErroViewModel, QuaroTro.Telas.Views.Erro.ErroView>(true, ex);
            }
            catch
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        });
    }

    public static void MostreExTela(string mensagem)
    {
        _ = UtilDisplayAlert.DisplayAlertOk(mensagem);
    }
}
