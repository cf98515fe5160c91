/// <summary>
/// Holds a settable root directory path as process-wide static state.
/// </summary>
public class UtilDiretorio
{
    public static string DiretorioRaiz { get; set; }
}
