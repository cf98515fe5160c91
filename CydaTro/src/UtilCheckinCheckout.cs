/*
 * Records a task check-in or check-out. The local task store is updated first, through
 * ServicoDeTarefa keyed by CodigoInterno. Only tasks that already have a positive CodigoTarefa get
 * the values copied onto the object and are sent to the server: REST when on-premise, SOAP
 * otherwise. After that, an optional GPS position is saved and a CentralDeEventos event is raised.
 */
using CydaTro;
using System;
using CydaTro.Objetos;
using CydaTro.Servicos;

public class UtilCheckinCheckout
{
    public static void FacaCheckin(Tarefa T, int Distancia, DateTime DataCheckin, bool ehCheckinManual, int OperacaoGps, Gps Posicao = null)
    {
        // The local update happens for every task, including those with no CodigoTarefa yet.
        ServicoDeTarefa.ObtenhaServico().AtualizeCheckIn(T.CodigoInterno, DataCheckin, Distancia, OperacaoGps, ehCheckinManual);
        // The fields are copied onto T before the web service call, which sends T itself.
        if (T.CodigoTarefa > 0)
        {
            T.DataCheckin = DataCheckin;
            T.OperacaoGpsCheckIn = OperacaoGps;
            T.FezCheckInManual = ehCheckinManual;
            T.DistanciaLocalCheckIn = Distancia;

            if (UtilAmbiente.ehOnPremise)
            {
                CydaTro.WebserviceRest.WebServiceTarefa.SalveCheckIn(T);
            }
            else
            {
                CydaTro.WebServiceSoap.WebServiceTarefa.SalveCheckIn(T, null);
            }
        }

        // For a check-in, the supplied position is overwritten with the task's own coordinates and
        // a precision of 0 before saving. The event below is raised only when T.CheckinManual is
        // false.
        if (Posicao != null && !T.CheckinManual)
        {
            Posicao.Latitude = T.Latitude;
            Posicao.Longitude = T.Longitude;
            Posicao.Precisao = 0;
            UtilGps.SalvePosicao(Posicao, true);
        }

        if (!T.CheckinManual)
            CentralDeEventos.LanceEventoCheckinTarefa(T.CodigoInterno);
    }

    public static void FacaCheckOut(Tarefa T, int Distancia, DateTime DataCheckout, bool ehCheckoutManual, int OperacaoGps, Gps Posicao = null)
    {
        ServicoDeTarefa.ObtenhaServico().AtualizeCheckOut(T.CodigoInterno, DataCheckout, Distancia, OperacaoGps, ehCheckoutManual);
        if (T.CodigoTarefa > 0)
        {
            T.DataCheckOut = DataCheckout;
            T.OperacaoGpsCheckout = OperacaoGps;
            T.FezCheckOutManual = ehCheckoutManual;
            T.DistanciaLocalCheckOut = Distancia;

            if (UtilAmbiente.ehOnPremise)
            {
                CydaTro.WebserviceRest.WebServiceTarefa.SalveCheckOut(T, Posicao);
            }
            else
            {
                CydaTro.WebServiceSoap.WebServiceTarefa.SalveCheckOut(T, Posicao);
            }
        }

        // Here the position keeps its own coordinates and only its precision is forced to 0. The
        // check still reads T.CheckinManual.
        if (Posicao != null && !T.CheckinManual)
        {
            Posicao.Precisao = 0;
            UtilGps.SalvePosicao(Posicao, true);
        }

        // The checkout event is raised whether or not the checkout was manual.
        CentralDeEventos.LanceEventoCheckoutTarefa(T.CodigoInterno);
    }
}
