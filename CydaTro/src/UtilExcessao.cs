/*
 * Central exception handling. TrateExcessao publishes the exception over MQTT when a facade is
 * configured and records it in New Relic. It then stores it locally through MapeadorDeExcessao
 * and, unless asked only to save, raises an error event. DescarregueExcessoesAssync later reads
 * stored exceptions and sends each one to the server. Configure must run with a service provider
 * before the MQTT path can be used.
 */
using CydaTro;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.WebServiceSoap;
using System.IO;
using System.ServiceModel;
using FenraVex.Interfaces;
using FenraVex.Utilidades;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

public static class UtilExcessao
{
    private static readonly TimeSpan LockExTimeout = TimeSpan.FromMinutes(1);
    /// <summary>
    /// Initial count 1 lets only one flush run at a time.
    /// </summary>
    private static readonly SemaphoreSlim LockEx = new SemaphoreSlim(1);

    private static IMqttServiceFacade _mqttServiceFacade;

    public static void Configure(IServiceProvider serviceProvider) 
    {
        // GetRequiredService throws if either service is not registered.
        _mqttServiceFacade = serviceProvider.GetRequiredService<IMqttServiceFacade>();
        _mapeadorEx = serviceProvider.GetRequiredService<MapeadorDeExcessao>();
    }

    private static MapeadorDeExcessao _mapeadorEx;
    private static MapeadorDeExcessao MapeadorEx
    {
        get; set;
    }

    public static void TrateExcessao(this Exception Ex, bool ApenasSalva = false)
    {
        try
        {
            // On-premise, exceptions are neither published, stored nor raised.
            if (UtilAmbiente.ehOnPremise)
                return;

            // Messages containing this Portuguese text are dropped without any reporting.
            if (Ex.Message.Contains("Você não tem acesso"))
                return;

            if (_mqttServiceFacade != null || _mapeadorEx != null)
            {
                ResponseMqtt req = new ResponseMqtt()
                {
                    codadmin = UtilAmbiente.UserLogado.CodigoAdm,
                    codusuario = UtilAmbiente.UserLogado.Codigo,
                    tipo = "exception",
                    response = Ex.ToString()
                };

                var message = JsonConvert.SerializeObject(req, Formatting.None);
                _mqttServiceFacade.PublishMessage("exception", message).ConfigureAwait(false).GetAwaiter();
            }

            // The outer catch swallows any failure in reporting, so TrateExcessao never throws
            // back to its caller.
            UtilNewRelic.RecordException(Ex);

            ObtenhaMapeador().SalveExcessao(new Excessao(UtilData.Now(), Ex.ToString(), false));
            // ApenasSalva = true stores the exception without raising CentralDeEventos.LanceErro.
            if (!ApenasSalva)
                CentralDeEventos.LanceErro(Ex);
        }
        catch { }
    }

    public static bool Ignore(this Exception Ex)
    {
        // Classifies network, I/O, timeout and database-setup failures. Matching is by exception
        // type or by text in the full ToString() output, which includes inner exceptions and stack
        // trace.
        return Ex is WebException ||
               Ex is IOException ||
               Ex is AggregateException ||
               Ex is EndpointNotFoundException ||
               Ex is System.Xml.XmlException ||
               Ex is TimeoutException ||
               Ex.ToString().Contains("SERVICE_NOT_AVAILABLE") ||
               Ex.ToString().Contains("BadRequest") ||
               Ex.ToString().Contains("InternalServerError") ||
               Ex.ToString().Contains("ignorar") ||
               Ex.ToString().Contains("no such table") ||
               Ex.ToString().Contains("not an error") ||
               Ex.ToString().ToLower().Contains("many connections") ||
               Ex.ToString().Contains("O banco de dados não foi configurado.");
    }

    public static void LanceExPraIgnorar()
    {
        // The message "ignorar" is one of the texts that Ignore matches.
        throw new Exception("ignorar");
    }

    public static async Task DescarregueExcessoesAssync(TimeSpan? Timeout = null)
    {
        bool adquirido = false;
        try
        {
            // When the wait times out after one minute, this flush is skipped.
            adquirido = await LockEx.WaitAsync(LockExTimeout);
            if (!adquirido)
                return;
            // The same Timeout is passed to every send, so it limits each call rather than the
            // whole flush.
            List<Excessao> Exs = ObtenhaMapeador().ObtenhaExcessoesReportDeErro();
            foreach (Excessao E in Exs)
            {
                await ProcesseExToServerAsync(E, Timeout);
            }
        }
        catch (Exception e)
        {
            TrateExcessao(e);
        }
        finally
        {
            // Release only when the wait succeeded; releasing without acquiring would raise the
            // semaphore count above one.
            if (adquirido)
                LockEx.Release();
        }
    }

    public static async Task ProcesseExToServerAsync(Excessao E, TimeSpan? Timeout = null)
    {
        // On-premise uses the REST "salveexcecao" call; otherwise the SOAP ExToserver call runs
        // synchronously.
        if (UtilAmbiente.ehOnPremise)
        {
            await UtilWs.ObtenhaUtil().InvokeAsync("salveexcecao", E.ToParamWsExcecao(), Timeout);
        }
        else
        {
            WebServiceErro.ExToserver(E, Timeout);
        }
    }

    private static MapeadorDeExcessao ObtenhaMapeador()
    {
        // Creates a MapeadorDeExcessao the first time one is needed and reuses it afterwards.
        if (MapeadorEx == null)
        {
            MapeadorEx = new MapeadorDeExcessao();
        }
        return MapeadorEx;
    }
}
