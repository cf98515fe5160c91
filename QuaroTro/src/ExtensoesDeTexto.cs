using System;

/// <summary>
/// Formatações de UtilData e UtilString chamadas como métodos de extensão
/// </summary>
public static class ExtensoesDeTexto
{
    public static bool DataEhValida(this DateTime Data) => UtilData.DataEhValida(Data);

    public static string FormataDiaHora(this TimeSpan Duracao) => UtilString.FormataDuracao(Duracao);
}
