using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Velnevia_WebService;
using Newtonsoft.Json;

/// <summary>
/// Helpers for calling the HTTP and SOAP web services.
/// </summary>
public class UtilWs
{
    #region

    private static string urlWebServiceSoap => Environment.GetEnvironmentVariable("QUAROTRO_URL_SOAP") ?? "https://ws.sistema.example/Velnevia_WebService.asmx";

    public static UtilWs ObtenhaUtil()
    {
        return new UtilWs();
    }

    /// <summary>
    ///     Uilitario para Consumo de WS HTTP
    /// </summary>
    /// <param name="NomeMetodo"></param>
    /// <param name="Params">- Parametros do WS</param>
    /// <param name="Timeout"></param>
    /// <returns></returns>
    public async Task InvokeAsync(string NomeMetodo, object Params = null, TimeSpan? Timeout = null)
    {
        try
        {
            var UrlRequisicao = ObtenhaUrl(NomeMetodo, Params);

            var client = ObtenhaHttpCliente(Timeout);

            // Only the status code is checked; the response body is ignored.
            var response = await client.GetAsync(UrlRequisicao);

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(
                    $"Http statuscode: {response.StatusCode}, error: {response.ReasonPhrase}, Metodo: {NomeMetodo}, Url: {UrlRequisicao}");
            }
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
            // Logged and rethrown, so callers still see the failure.
            throw;
        }
    }


    /// <summary>
    ///     Uilitario para Consumo de WS HTTP
    /// </summary>
    /// <param name="NomeMetodo"></param>
    /// <param name="Params">- Parametros do WS</param>
    /// <param name="Timeout"></param>
    /// <returns></returns>
    public async Task<T> InvokeAsync<T>(string NomeMetodo, object Params = null, TimeSpan? Timeout = null)
    {
        try
        {
            var UrlRequisicao = ObtenhaUrl(NomeMetodo, Params);

            var client = ObtenhaHttpCliente(Timeout);

            var response = await client.GetAsync(UrlRequisicao);

            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();

                return CastJsonSeguro<T>(json);
            }

            throw new Exception($"Http statuscode: {response.StatusCode}, error: {response.ReasonPhrase}" +
                                $"Metodo: {NomeMetodo}");
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
            throw;
        }
    }

    /// <summary>
    /// Any deserialization error is replaced by one generic message and the original exception is
    /// dropped.
    /// </summary>
    private T CastJsonSeguro<T>(string Json)
    {
        try
        {
            return JsonConvert.DeserializeObject<T>(Json);
        }
        catch
        {
            throw new Exception("Cast inválido, o objeto passado  pode não ser equivalente ao retorno do servidor.");
        }
    }

    /// <summary>
    /// Returns a new client per call using the TimeOut argument as its timeout, or 600 seconds when
    /// it is null.
    /// </summary>
    public HttpClient ObtenhaHttpCliente(TimeSpan? TimeOut)
    {
        var client = new HttpClient
        {
            Timeout = TimeOut ?? TimeSpan.FromSeconds(600)
        };

        return client;
    }

    private string ObtenhaUrl(string NomeMetodo, object Params)
    {
        // Path.Combine joins with the platform path separator.
        var UrlRequisicao = Path.Combine(UtilAmbiente.UrlWebService, NomeMetodo);

        var Query = ToQueryStr(Params);

        if (!string.IsNullOrEmpty(Query))
            UrlRequisicao += $"?{Query}";

        return UrlRequisicao;
    }

    /// <summary>
    /// Builds name=value pairs from every runtime property of the object; values are
    /// URL-encoded, and a null value gives "Name=".
    /// </summary>
    private string ToQueryStr(object O)
    {
        if (O == null)
            return string.Empty;

        var Query = string.Join("&", O.GetType().GetRuntimeProperties()
            .Select(p => $"{p.Name}={Uri.EscapeDataString(p.GetValue(O, null)?.ToString() ?? string.Empty)}"));

        return Query;
    }

    /// <summary>
    /// Throws through LanceExPraIgnorar when there is no internet or, if ValidaUserLogado is set,
    /// no logged-in user.
    /// </summary>
    public static Velnevia_WebServiceSoapClient GetSoap(TimeSpan? Timeout = null, bool ValidaUserLogado = true)
    {
        if (UtilAmbiente.StatusConexaoInternet != Enumeradores.StatusInternet.Conectado)
            UtilExcessao.LanceExPraIgnorar();

        if (ValidaUserLogado && UtilAmbiente.UserLogado == null)
            UtilExcessao.LanceExPraIgnorar();

        var soap = new Velnevia_WebServiceSoapClient(
            Velnevia_WebServiceSoapClient.EndpointConfiguration.Velnevia_WebServiceSoap, urlWebServiceSoap);

        ((IContextChannel)soap.InnerChannel).OperationTimeout = Timeout == null
            ? TimeSpan.FromMinutes(10)
            : (TimeSpan)Timeout;

        return soap;
    }

    /// <summary>
    /// Calls one operation through its Begin/End pair on a client from GetSoap and waits for the
    /// answer; a fault or a timeout is thrown to the caller.
    /// </summary>
    public static async Task<T> InvoqueSoapAsync<T>(string Operacao, Func<Velnevia_WebServiceSoap, AsyncCallback, IAsyncResult> Inicio,
        Func<Velnevia_WebServiceSoap, IAsyncResult, T> Fim, TimeSpan? Timeout = null)
    {
        var soap = GetSoap(Timeout);
        Velnevia_WebServiceSoap canal = soap;
        long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

        T retorno = await Task.Factory.FromAsync((cb, st) => Inicio(canal, cb), r => Fim(canal, r), null);

        FenraVex.Utilidades.UtilNewRelic.GravaTransacao(soap.Endpoint.Address.Uri.AbsoluteUri + "/" + Operacao, startTime, 0, 0, retorno);
        return retorno;
    }

    /// <summary>
    /// The service's data classes and their ObjetosJSON twins carry the same field names, so one
    /// becomes the other through JSON.
    /// </summary>
    public static T ConvertaSoap<T>(object Soap)
    {
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(Soap));
    }

    #endregion
}
