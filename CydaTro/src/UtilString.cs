using CydaTro.Objetos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

/// <summary>
/// Text helpers shared by the core and the app: money, dates, names, documents, SQL filters.
/// </summary>
public static class UtilString
{
    private static readonly CultureInfo CulturaBr = new CultureInfo("pt-BR");

    #region Valores

    /// <summary>
    /// Quantidade x ValorUni minus the discount: TipoDesconto 1 is a percentage, any other value an amount.
    /// </summary>
    public static decimal CalcularDescontoValor(decimal Quantidade, decimal ValorUni, decimal Desconto, int TipoDesconto)
    {
        decimal Total = Quantidade * ValorUni;
        if (TipoDesconto == 1)
            return Total - (Total * Desconto / 100);
        return Total - Desconto;
    }

    public static string DecimalToMoneyBr(this decimal Valor)
    {
        return "R$ " + Valor.ToString("N2", CulturaBr);
    }

    public static string DoubleToMoneyBr(double Valor)
    {
        return DecimalToMoneyBr(Convert.ToDecimal(Valor));
    }

    public static string DoubleToMoneyBr(string Valor)
    {
        return DoubleToMoneyBr(ToDoubleSafe(Valor));
    }

    /// <summary>
    /// A comma means pt-BR ("1.234,50"), otherwise the invariant form ("1234.50"); 0 when it does not parse.
    /// </summary>
    public static decimal ToDecimalSafe(string Valor)
    {
        if (string.IsNullOrWhiteSpace(Valor))
            return 0;
        var cultura = Valor.Contains(",") ? CulturaBr : CultureInfo.InvariantCulture;
        return decimal.TryParse(Valor, NumberStyles.Any, cultura, out decimal d) ? d : 0;
    }

    /// <summary>
    /// A money text as the invariant culture reads it: with a comma it is pt-BR ("1.234,50" becomes "1234.50"),
    /// without one it is kept as it is.
    /// </summary>
    public static string ValorComPonto(string Valor) => Valor.Contains(",") ? Valor.Replace(".", "").Replace(',', '.') : Valor;

    public static double ToDoubleSafe(string Valor)
    {
        return Convert.ToDouble(ToDecimalSafe(Valor));
    }

    public static string ObtenhaPercentual(long Total, long Atual)
    {
        if (Total <= 0)
            return "0%";
        return $"{Atual * 100 / Total}%";
    }

    public static string FormateTamanhoArquivo(long Bytes)
    {
        if (Bytes < 1024)
            return $"{Bytes} B";
        if (Bytes < 1024 * 1024)
            return $"{(Bytes / 1024.0).ToString("0.#", CulturaBr)} KB";
        return $"{(Bytes / (1024.0 * 1024.0)).ToString("0.#", CulturaBr)} MB";
    }

    /// <summary>
    /// Money mask while typing: the digits are cents ("12345" gives "123,45").
    /// </summary>
    public static string FormataMoedaDigitando(string Texto, bool ComSimbolo = true)
    {
        var digitos = ApenasNumeros(Texto);
        decimal valor = string.IsNullOrEmpty(digitos) ? 0 : decimal.Parse(digitos) / 100;
        return ComSimbolo ? DecimalToMoneyBr(valor) : valor.ToString("N2", CulturaBr);
    }

    #endregion

    #region Datas

    /// <summary>
    /// The day ("Hoje", "Ontem", "Amanhã" or dd/MM/yyyy) and/or the time (HH:mm), joined by " às ".
    /// </summary>
    public static string FormataData(this DateTime Data, bool mostraHora = false, bool mostraData = true)
    {
        string dia = Data.ToString("dd/MM/yyyy");
        var hoje = UtilData.Now().Date;
        if (Data.Date == hoje) dia = "Hoje";
        else if (Data.Date == hoje.AddDays(-1)) dia = "Ontem";
        else if (Data.Date == hoje.AddDays(1)) dia = "Amanhã";
        if (!mostraHora) return dia;
        return mostraData ? $"{dia} às {Data:HH:mm}" : Data.ToString("HH:mm");
    }

    public static string FormataHora(this TimeSpan Hora)
    {
        return Hora.ToString(@"hh\:mm");
    }

    public static string FormataDuracao(TimeSpan Duracao)
    {
        return $"{(int)Duracao.TotalHours:00}:{Duracao.Minutes:00}";
    }

    public static DateTime? StringToDateTime(string Data)
    {
        if (string.IsNullOrWhiteSpace(Data))
            return null;
        if (DateTime.TryParse(Data, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d))
            return d;
        if (DateTime.TryParse(Data, CulturaBr, DateTimeStyles.None, out d))
            return d;
        return null;
    }

    public static DateTime? ObtenhaData(string Texto, CultureInfo Cultura = null)
    {
        if (DateTime.TryParseExact(Texto?.Trim(), "dd/MM/yyyy", Cultura ?? CulturaBr, DateTimeStyles.None, out DateTime d))
            return d;
        return null;
    }

    public static DateTime? ObtenhaDataQuestionario(string Texto, CultureInfo Cultura)
    {
        return ObtenhaData(Texto, Cultura) ?? StringToDateTime(Texto);
    }

    public static TimeSpan? ObtenhaHora(string Texto)
    {
        if (TimeSpan.TryParseExact(Texto?.Trim(), @"hh\:mm", CultureInfo.InvariantCulture, out TimeSpan t))
            return t;
        return null;
    }

    #endregion

    #region Nomes e textos

    /// <summary>
    /// Each word with its first letter upper case and the rest lower case.
    /// </summary>
    public static string FormataNome(this string Nome)
    {
        if (string.IsNullOrWhiteSpace(Nome))
            return Nome;
        return string.Join(" ", Nome.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => PrimeiraLetraMaiscula(p.ToLower())));
    }

    public static string PrimeiraLetraMaiscula(this string Texto)
    {
        if (string.IsNullOrEmpty(Texto))
            return Texto;
        return char.ToUpper(Texto[0]) + Texto.Substring(1);
    }

    public static string PrimeiroUltimoNome(string Nome)
    {
        if (string.IsNullOrWhiteSpace(Nome))
            return Nome;
        var partes = Nome.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return partes.Length == 1 ? partes[0] : partes[0] + " " + partes[partes.Length - 1];
    }

    public static string RemovaAcento(this string Texto)
    {
        if (string.IsNullOrEmpty(Texto))
            return Texto;
        var sb = new StringBuilder();
        foreach (var c in Texto.Normalize(NormalizationForm.FormD))
        {
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                sb.Append(c);
        }
        return sb.ToString().Normalize(NormalizationForm.FormC);
    }

    public static string Truncate(this string Texto, int Tamanho)
    {
        if (string.IsNullOrEmpty(Texto) || Texto.Length <= Tamanho)
            return Texto;
        return Texto.Substring(0, Tamanho) + "...";
    }

    /// <summary>
    /// SQL condition "Coluna LIKE '%filtro%'"; quotes in the filter are doubled.
    /// </summary>
    public static string FiltroLike(string Coluna, string Filtro)
    {
        return $"{Coluna} LIKE '%{(Filtro ?? "").Replace("'", "''")}%'";
    }

    public static List<string> SeparadoPontoVirgulaToList(this string Texto)
    {
        if (string.IsNullOrWhiteSpace(Texto))
            return new List<string>();
        return Texto.Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
    }

    /// <summary>
    /// Every address of the stored recipient lists, once.
    /// </summary>
    public static List<string> SplitDestinatariosEmail(List<string> Destinatarios)
    {
        return Destinatarios.Where(d => d != null).SelectMany(d => d.Split(';', ',')).Select(x => x.Trim())
            .Where(x => x.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
    }

    /// <summary>
    /// Descriptions of the items of a "3,7,12" answer, joined by ", ".
    /// </summary>
    public static string ObtenhaRespostaItensQuestionario(string Resposta)
    {
        var itens = CydaTro.Servicos.ServicoDeChecklist.ObtenhaServico().RespostaStrToListItemResposta(Resposta);
        return string.Join(", ", itens.Select(i => i.Descricao));
    }

    public static string GeraUrlThumb(Resposta Resposta)
    {
        return string.IsNullOrEmpty(Resposta.UrlThumb) ? Resposta.DescricaoResposta : Resposta.UrlThumb;
    }

    public static bool UrlEhValida(string Url)
    {
        return Uri.TryCreate(Url, UriKind.Absolute, out Uri u) && (u.Scheme == Uri.UriSchemeHttp || u.Scheme == Uri.UriSchemeHttps);
    }

    public static string DictionaryToString(Dictionary<string, object> Dicionario)
    {
        return JsonConvert.SerializeObject(Dicionario);
    }

    public static Dictionary<string, object> ParseStringToDictionary(string Texto)
    {
        return JsonConvert.DeserializeObject<Dictionary<string, object>>(Texto);
    }

    public static string toQueryString(Dictionary<string, string> Parametros)
    {
        return string.Join("&", Parametros.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
    }

    public static string GetFromQueryString(string Url, string Chave)
    {
        var i = Url?.IndexOf('?') ?? -1;
        var query = i >= 0 ? Url.Substring(i + 1) : Url ?? "";
        foreach (var par in query.Split('&'))
        {
            var kv = par.Split('=', 2);
            if (kv.Length == 2 && kv[0] == Chave)
                return Uri.UnescapeDataString(kv[1]);
        }
        return null;
    }

    #endregion

    #region Documentos e telefones

    public static string ApenasNumeros(string Texto)
    {
        return new string((Texto ?? "").Where(char.IsDigit).ToArray());
    }

    public static string FiltraCaracteresCnpjCpf(string Texto)
    {
        return ApenasNumeros(Texto);
    }

    public static string FiltraCaracteresTelefone(string Texto)
    {
        return new string((Texto ?? "").Where(c => char.IsDigit(c) || c == '+').ToArray());
    }

    public static string FormateCpfOuCnpj(string Documento)
    {
        var n = ApenasNumeros(Documento);
        if (n.Length == 11) return FormataCpf(n, Documento);
        if (n.Length == 14) return FormataCnpj(n, Documento);
        return Documento;
    }

    /// <summary>
    /// CPF mask over the digits typed so far ("123.456.789-01").
    /// </summary>
    public static string FormataCpf(string Digitos, string Atual)
    {
        return Mascara(Digitos, "###.###.###-##");
    }

    public static string FormataCnpj(string Digitos, string Atual)
    {
        return Mascara(Digitos, "##.###.###/####-##");
    }

    private static string Mascara(string Digitos, string Mascara)
    {
        var sb = new StringBuilder();
        int i = 0;
        foreach (var m in Mascara)
        {
            if (i >= Digitos.Length) break;
            sb.Append(m == '#' ? Digitos[i++] : m);
        }
        return sb.ToString();
    }

    public static bool CpfEhValido(string Cpf)
    {
        var n = ApenasNumeros(Cpf);
        if (n.Length != 11 || n.Distinct().Count() == 1) return false;
        return DigitoVerificador(n.Substring(0, 9), new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }) == n[9] - '0'
            && DigitoVerificador(n.Substring(0, 10), new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 }) == n[10] - '0';
    }

    public static bool CnpjEhValido(string Cnpj)
    {
        var n = ApenasNumeros(Cnpj);
        if (n.Length != 14 || n.Distinct().Count() == 1) return false;
        return DigitoVerificador(n.Substring(0, 12), new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }) == n[12] - '0'
            && DigitoVerificador(n.Substring(0, 13), new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }) == n[13] - '0';
    }

    private static int DigitoVerificador(string Digitos, int[] Pesos)
    {
        int soma = 0;
        for (int i = 0; i < Pesos.Length; i++)
            soma += (Digitos[i] - '0') * Pesos[i];
        int resto = soma % 11;
        return resto < 2 ? 0 : 11 - resto;
    }

    #endregion
}
