/*
 * Wraps async work in the app's busy indicator. Each InvokeShowAsync turns the indicator on with
 * an optional text through VelneviaNavegacao.Busy, awaits the delegate, and turns it off in a
 * finally block. The indicator is cleared even when the work throws, and the exception still
 * reaches the caller.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;

public class UtilProgressao
{
    #region Singleton

    private static UtilProgressao _instancia;

    private UtilProgressao() { }

    /// <summary>
    /// Created lazily on first access without locking; only AltereTexto needs the instance, since
    /// the InvokeShowAsync helpers are static.
    /// </summary>
    public static UtilProgressao Instancia
    {
        get
        {
            if (_instancia == null)
            {
                _instancia = new UtilProgressao();
            }

            return _instancia;
        }
    }
    #endregion
    public static async Task InvokeShowAsync(Func<Task> funcTask)
    {
        await InvokeShowAsync(string.Empty, funcTask);
    }

    public static async Task InvokeShowAsync(string texto, Func<Task> funcTask)
    {
        QuaroTro.Util.VelneviaNavegacao.Busy(true, texto);

        try
        {
            await funcTask();
        }
        finally
        {
            QuaroTro.Util.VelneviaNavegacao.Busy(false, "");
        }
    }

    public static async Task<T> InvokeShowAsync<T>(Func<Task<T>> funcTask)
    {
        return await InvokeShowAsync<T>(string.Empty, funcTask);
    }

    public static async Task<T> InvokeShowAsync<T>(string texto, Func<Task<T>> funcTask)
    {
        QuaroTro.Util.VelneviaNavegacao.Busy(true, texto);

        try
        {
            var result = await funcTask();

            return result;
        }
        finally
        {
            QuaroTro.Util.VelneviaNavegacao.Busy(false,"");
        }
    }

    /// <summary>
    /// Changes the busy indicator's text through VelneviaNavegacao without turning it on or off.
    /// </summary>
    public void AltereTexto(string Txt)
    {
        QuaroTro.Util.VelneviaNavegacao.AltereTextoBusy(Txt);
    }
}
