/*
 * Turns incoming GPS fixes into task events and stored track points, and works out how often the
 * tracking timer should fire. Processe drops low-precision fixes, checks each new fix against the
 * last stored one with ValidaPosicao, then starts ProcesseAssync without awaiting it.
 * ProcesseAssync holds a one-slot semaphore while ProcesseTarefas tests every geolocated task in
 * processing for arrival, exit, check-in or check-out by distance. A fix is stored through
 * SalvePosicao only when no task moved, because the task handlers store the fix themselves. Server
 * calls go to the REST client when on-premise and to the SOAP client otherwise.
 */
using CydaTro;
using CydaTro.Gerentes;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using CydaTro.WebserviceRest;
using CydaTro.WebServiceSoap;
using Xamarin.Essentials;

using System;
using System.Threading;
using System.Threading.Tasks;

public class UtilGps
{
    /// <summary>
    /// How long ProcesseAssync waits for the semaphore before going on.
    /// </summary>
    private static readonly TimeSpan LockPosicaoTimeout = System.TimeSpan.FromMinutes(1);
    /// <summary>
    /// Initial count of one, so only one call of ProcesseAssync at a time holds it.
    /// </summary>
    private static readonly SemaphoreSlim LockPosicao = new SemaphoreSlim(1);

    public static CydaTro.Objetos.Gps UltimaPosicao
    {
        get
        {
            return ServicoDeGps.ObtenhaServico().ObtenhaUltimaPosicao();
        }
    }


    /// <summary>
    /// Speed-outlier fixes are dropped. Fixes too close to the last one still drive the tasks but
    /// are never stored as track points.
    /// </summary>
    public static void Processe(CydaTro.Objetos.Gps Posicao, Enumeradores.OperacaoGps OperacaoGps)
    {
        if (Posicao.BaixaPrecisao) return;

        var retorno = ValidaPosicao(Posicao);
        switch (retorno)
        {
            case Enumeradores.RetornoValidacaoPosicao.Ok:
                _ = ProcesseAssync(Posicao, OperacaoGps);
                break;
            case Enumeradores.RetornoValidacaoPosicao.ProximoDemais:
                _ = ProcesseAssync(Posicao, OperacaoGps, false);
                break;
            case Enumeradores.RetornoValidacaoPosicao.VelocidadeEstranha:
            default:
                break;
        }    
    }

    /// <summary>
    /// The semaphore is released only when WaitAsync returned true, so the count is never raised
    /// above one. Any exception goes to UtilExcessao and is not rethrown.
    /// </summary>
    public static async System.Threading.Tasks.Task ProcesseAssync(CydaTro.Objetos.Gps Posicao, Enumeradores.OperacaoGps OperacaoGps, bool SalvaPosicao = true)
    {
        bool LockAdquirido = false;
        try
        {
            LockAdquirido = await LockPosicao.WaitAsync(LockPosicaoTimeout);
            //Caso a posição movimentou as tarefas, não salva a posição, porque as tarefas registram a posição.
            if(!ProcesseTarefas(Posicao, OperacaoGps) && SalvaPosicao)
            {
                SalvePosicao(Posicao);
            }
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }
        finally
        {
            if (LockAdquirido)
                LockPosicao.Release();
        }

    }

    /// <summary>
    /// Each flag is overwritten for every task, but processou latches once any task moves, so the
    /// result is true if at least one task registered something for this fix.
    /// </summary>
    public static bool ProcesseTarefas(CydaTro.Objetos.Gps Posicao, Enumeradores.OperacaoGps OperacaoGps)
    {
        var processou = false;

        var tarefasEmProcessamento = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasProcessamento();
        var movimentouChegada = false;
        var movimentouSaida = false;
        var movimentouCheckIn = false;
        var movimentouCheckOut = false;

        foreach (var T in tarefasEmProcessamento)
        {
            // Tasks without valid geolocation have no reference point to measure against.
            if (!T.GeolocalizacaoOk)
                continue;

            switch (ObtenhaAcaoByPosicaoTarefa(T))
            {
                case Enumeradores.AcaoByPosicaoGps.RegistrarChegada:
                    movimentouChegada = VerifiqueChegada(T, Posicao);
                    break;
                case Enumeradores.AcaoByPosicaoGps.RegistrarSaida:
                    movimentouSaida = VerifiqueSaida(T, Posicao);
                    break;
                case Enumeradores.AcaoByPosicaoGps.RegistrarCheckin:
                    movimentouCheckIn = VerifiqueCheckin(Posicao, T, OperacaoGps);
                    break;
                case Enumeradores.AcaoByPosicaoGps.RegistrarCheckout:
                    movimentouCheckOut = VerifiqueCheckout(T, Posicao, OperacaoGps);
                    break;
                default:
                    break;
            }

            if((movimentouChegada || movimentouSaida || movimentouCheckIn || movimentouCheckOut) && !processou)
            {
                processou = true;
            }
        }

        return processou;
    }

    /// <summary>
    /// Returns true whenever the fix is inside the check-in radius, even when CodigoTarefa is not
    /// positive. In that case only the local arrival is stored, with no event, track point or
    /// server call.
    /// </summary>
    private static bool VerifiqueChegada(CydaTro.Objetos.Tarefa T, CydaTro.Objetos.Gps Posicao)
    {
        if (T.RegistrouChegada) return false;

        var noRaio = EstaNoRaioDeCheckIn(Posicao.Latitude, Posicao.Longitude, T.Latitude, T.Longitude);
        if (noRaio)
        {
            var data = UtilData.Now();
            ServicoDeTarefa.ObtenhaServico().AtualizeChegadaNoLocal(T.CodigoInterno, data);
            if (T.CodigoTarefa > 0)
            {
                T.DataChegada = data;
                SalvePosicao(Posicao);

                CentralDeEventos.LanceEventoChegadaTarefa(T.CodigoInterno);

                if (UtilAmbiente.ehOnPremise)
                {
                    CydaTro.WebserviceRest.WebServiceTarefa.AtualizeDataChegada(T);
                }
                else
                {
                    CydaTro.WebServiceSoap.WebServiceTarefa.AtualizeDataChegada(T);
                }
            }
        }

        return noRaio;
    }

    /// <summary>
    /// Uses EstaNoRaioDeCheckOut, which is true when the fix is at or beyond the check-out radius.
    /// Leaving the area is what counts as exit.
    /// </summary>
    private static bool VerifiqueSaida(CydaTro.Objetos.Tarefa T, CydaTro.Objetos.Gps Posicao)
    {
        if (T.RegistrouSaida) return false;


        // A task with RegistrouSaida already set returned false above and is not recorded again.
        var noRaio = EstaNoRaioDeCheckOut(Posicao.Latitude, Posicao.Longitude, T.Latitude, T.Longitude);
        if (noRaio)
        {
            var data = UtilData.Now();
            ServicoDeTarefa.ObtenhaServico().AtualizeSaidaLocal(T.CodigoInterno, data);

            if (T.CodigoTarefa > 0)
            {
                T.DataSaida = data;

                SalvePosicao(Posicao);

                CentralDeEventos.LanceEventoSaidaTarefa(T.CodigoInterno);

                if (UtilAmbiente.ehOnPremise)
                {
                    CydaTro.WebserviceRest.WebServiceTarefa.AtualizeDataSaida(T, Posicao);
                }
                else
                {
                    CydaTro.WebServiceSoap.WebServiceTarefa.AtualizeDataSaida(T, Posicao);
                }
            }
        }

        return noRaio;
    }

    public static bool VerifiqueCheckin(CydaTro.Objetos.Gps Posicao, CydaTro.Objetos.Tarefa T, Enumeradores.OperacaoGps OperacaoGps)
    {
        var noRaio = EstaNoRaioDeCheckIn(Posicao.Latitude, Posicao.Longitude, T.Latitude, T.Longitude);
        if (noRaio)
        {
            // The distance is passed to FacaCheckin as whole meters, so 37.6 m becomes 38 through
            // Convert.ToInt32 rounding.
            var distanciaCheckinCheckout = DistanciaEntre(Posicao.Latitude, Posicao.Longitude, T.Latitude, T.Longitude);

            UtilCheckinCheckout.FacaCheckin(T, Convert.ToInt32(distanciaCheckinCheckout), UtilData.Now(), false, (int)OperacaoGps, Posicao);
        }

        return noRaio;
    }

    /// <summary>
    /// Same flow as VerifiqueCheckin, but it fires once the fix is at or beyond the check-out
    /// radius.
    /// </summary>
    public static bool VerifiqueCheckout(CydaTro.Objetos.Tarefa T, CydaTro.Objetos.Gps Posicao, Enumeradores.OperacaoGps Operacao)
    {
        var noRaio = EstaNoRaioDeCheckOut(Posicao.Latitude, Posicao.Longitude, T.Latitude, T.Longitude);
        if (noRaio)
        {
            var distanciaCheckinCheckout = DistanciaEntre(Posicao.Latitude, Posicao.Longitude, T.Latitude, T.Longitude);

            UtilCheckinCheckout.FacaCheckOut(T, Convert.ToInt32(distanciaCheckinCheckout), UtilData.Now(), false, (int)Operacao, Posicao);
        }

        return noRaio;
    }

    /// <summary>
    /// Tasks with both flags manual use arrival and exit. Tasks with both flags automatic use
    /// check-in and check-out. A task with only one manual flag gets SemAcao, and ProcesseTarefas
    /// ignores it.
    /// </summary>
    public static Enumeradores.AcaoByPosicaoGps ObtenhaAcaoByPosicaoTarefa(CydaTro.Objetos.Tarefa T)
    {

        //Se registrou manual não pode trocar.
        if (T.CheckinManual && T.CheckOutManual)
        {
            if (!T.RegistrouChegada)
            {
                return Enumeradores.AcaoByPosicaoGps.RegistrarChegada;
            }
            else
            {
                return Enumeradores.AcaoByPosicaoGps.RegistrarSaida;
            }
        }
        else if (!T.CheckinManual && !T.CheckOutManual)
        {
            if (!T.CheckIn)
            {
                return Enumeradores.AcaoByPosicaoGps.RegistrarCheckin;
            }
            else
            {
                return Enumeradores.AcaoByPosicaoGps.RegistrarCheckout;
            }
        }
        else
        {
            return Enumeradores.AcaoByPosicaoGps.SemAcao;
        }
    }

    /// <summary>
    /// Any zero coordinate gives false. With no logged user the radius is null, and comparing with
    /// a null double? is false. Example with a 100 m radius: 80 m gives true and 150 m gives false.
    /// </summary>
    public static bool EstaNoRaioDeCheckIn(double Latitude01, double Longitude01, double Latitude02, double Longitude02)
    {
        if (Latitude01 == 0 || Longitude01 == 0 || Latitude02 == 0 || Longitude02 == 0)
            return false;

        var distancia = DistanciaEntre(Latitude01, Longitude01, Latitude02, Longitude02);

        double? raioCheckin = UtilAmbiente.UserLogado?.RaioCheckin;
        return distancia <= raioCheckin;
    }

    /// <summary>
    /// The reverse test of check-in: with a 100 m radius, 150 m gives true and 80 m gives false.
    /// Zero coordinates and a missing user also give false.
    /// </summary>
    public static bool EstaNoRaioDeCheckOut(double Latitude01, double Longitude01, double Latitude02, double Longitude02)
    {
        if (Latitude01 == 0 || Longitude01 == 0 || Latitude02 == 0 || Longitude02 == 0)
            return false;

        var distancia = DistanciaEntre(Latitude01, Longitude01, Latitude02, Longitude02);

        double? raioCheckout = UtilAmbiente.UserLogado?.RaioCheckout;
        return distancia >= raioCheckout;
    }


    /// <summary>
    /// The same computation as DistanciaEntre: meters, or -1 for any zero coordinate or an
    /// exception.
    /// </summary>
    public static double DistanciaMetrosEntre(double latInicial, double longInicial, double latFinal, double longFinal)
    {
        try
        {
            if (latInicial == 0 || longInicial == 0 || latFinal == 0 || longFinal == 0)
                return -1;

            Location finalLocation = new Location(latFinal, longFinal);
            // Location.CalculateDistance returns kilometers. Multiplying by 1000 gives meters, so
            // 0.25 km becomes 250.
            return Location.CalculateDistance(latInicial, longInicial, finalLocation, DistanceUnits.Kilometers) * 1000;
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }

        return -1;
    }

    /// <summary>
    /// Callers treat -1 as no distance. Note that -1 is below any positive radius or precision
    /// threshold.
    /// </summary>
    public static double DistanciaEntre(double latInicial, double longInicial, double latFinal, double longFinal)
    {
        try
        {
            if (latInicial == 0 || longInicial == 0 || latFinal == 0 || longFinal == 0)
                return -1;

            Location finalLocation = new Location(latFinal, longFinal);
            return Location.CalculateDistance(latInicial, longInicial, finalLocation, DistanceUnits.Kilometers) * 1000;
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }

        return -1;
    }
    /// <summary>
    /// Compares the new fix with the last stored one. With no stored fix, every position is Ok.
    /// </summary>
    public static Enumeradores.RetornoValidacaoPosicao ValidaPosicao(Gps Posicao)
    {
        var posicaoAnterior = UltimaPosicao;
        if (posicaoAnterior != null)
        {
            var velocidadeMedia = CalculeVelocidadeMediaKmh(Posicao, posicaoAnterior);
            // A NaN speed, for equal timestamps and zero distance, fails this test. An infinite
            // speed, for equal timestamps and any positive distance, passes it.
            if (velocidadeMedia.HasValue && velocidadeMedia.Value > 200)
            {
                //velocidade maior q 200 khm ... coordenada errada.
                return Enumeradores.RetornoValidacaoPosicao.VelocidadeEstranha;
            }

            // Fixes are compared by calendar day only, so a fix just after midnight is accepted
            // even next to the previous one.
            if (Posicao.Data.Date != posicaoAnterior.Data.Date)
                //caso o dia da última posição seja diferente do dia da posição mais recente, a posição deve ser processada
                return Enumeradores.RetornoValidacaoPosicao.Ok;

            double distanciaMetros = UtilGps.DistanciaEntre(posicaoAnterior.Latitude, posicaoAnterior.Longitude, Posicao.Latitude, Posicao.Longitude);

            // Uses the user's threshold unless it is 0, falling back to 50 m. A value of 50 also
            // gives 50.
            int maximaPrecisaoGpsAceita = UtilAmbiente.UserLogado.MaximaPrecisaoGpsAceita != 0 && UtilAmbiente.UserLogado.MaximaPrecisaoGpsAceita != 50 ?
                                    UtilAmbiente.UserLogado.MaximaPrecisaoGpsAceita : 50;

            // When DistanciaEntre returned -1 for a zero coordinate, the test passes and the fix
            // counts as too close.
            if (distanciaMetros < maximaPrecisaoGpsAceita)
                //Se a distância for menor que a precisão máxima do celular do usuário retorna ProximoDemais
                return Enumeradores.RetornoValidacaoPosicao.ProximoDemais;
        }
        return Enumeradores.RetornoValidacaoPosicao.Ok;
    }

    /// <summary>
    /// Meters per second times 3.6 is km/h: 1000 m in 10 s is 100 m/s, which is 360 km/h. The time
    /// gap is absolute, so argument order does not matter.
    /// </summary>
    public static double? CalculeVelocidadeMediaKmh(Gps G1, Gps G2)
    {
        try
        {
            double distancia = DistanciaEntre(G1.Latitude, G1.Longitude, G2.Latitude, G2.Longitude);
            double tempoSegundos = Math.Abs(G1.Data.Subtract(G2.Data).TotalSeconds);

            // Division of doubles does not throw on zero time. It yields infinity or NaN, so the
            // catch does not cover that case.
            return (distancia / tempoSegundos) * 3.6;
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }

        return null;
    }

    /// <summary>
    /// G.SalvaRastreio decides whether the fix is kept. When it is, the fix is stored locally
    /// before the GPS sync is started.
    /// </summary>
    public static void SalvePosicao(CydaTro.Objetos.Gps G, bool ehSolicitacao = false)
    {
        if (G.SalvaRastreio(ehSolicitacao))
        {
            ServicoDeGps.ObtenhaServico().SalvePosicao(G);

            if (UtilAmbiente.ehOnPremise)
            {
                CydaTro.WebserviceRest.WebServiceGps.Sincronize();
            }
            else
            {
                CydaTro.WebServiceSoap.WebServiceGps.Sincronize();
            }
        }
    }

    /// <summary>
    /// Returns milliseconds. On any exception it falls back to the user's frequency, or to 150000
    /// ms when no user is logged in.
    /// </summary>
    public static int? ObtenhaIntervaloTimerRastreio()
    {
        try
        {
            if (UtilCargaHoraria.ConfigurouCargaHoraria)
                return ObtenhaIntervaloRastreioComCargaHoraria();
            else
                return ObtenhaIntervaloRastreioByTempoParado();
        }
        catch (Exception)
        {
            //fixando 2 minutos e meio
            return UtilAmbiente.UserLogado?.FrequenciaAtualizacaoGpsMilli ?? 150000;
        }
    }

    /// <summary>
    /// Outside valid working hours the timer slows to 150000 ms while tasks are in processing, and
    /// returns 0 otherwise.
    /// </summary>
    private static int? ObtenhaIntervaloRastreioComCargaHoraria()
    {
        if (UtilCargaHoraria.CargaHorariaOk)
            return ObtenhaIntervaloRastreioByTempoParado();
        else
        {
            if (ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasProcessamento().Count > 0)
                return 150000;
            else
                return 0;
        }
    }

    /// <summary>
    /// Null when not logged in. A last fix 15 or more minutes away from now, in either direction,
    /// gives 150000 ms. Otherwise, including when there is no stored fix, it uses the user's
    /// configured frequency.
    /// </summary>
    private static int? ObtenhaIntervaloRastreioByTempoParado()
    {
        if (UtilAmbiente.Logado)
        {
            var posicao = UltimaPosicao;
            if (posicao != null && Math.Abs(UtilData.Now().Subtract(posicao.Data).TotalMinutes) >= 15)
                return 150000;
            else
                return UtilAmbiente.UserLogado.FrequenciaAtualizacaoGpsMilli;
        }

        return null;
    }

}
