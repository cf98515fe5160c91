/*
 * Decides whether the current moment falls inside the user's configured working hours, and how
 * many milliseconds remain until the next start, break start, break end, end of day or midnight.
 * Schedules come from ServicoDeUsuario on every read; nothing is cached here. The millisecond
 * queries share one pattern. A scan over today plus the next six days finds the first day whose
 * boundary time has not yet passed. The boundary is rebuilt on that day, and its distance from
 * UtilData.Now() is returned. Failures are reported through UtilExcessao and give null.
 */
using System;
using System.Collections.Generic;
using CydaTro.Objetos;
using CydaTro.Servicos;

public class UtilCargaHoraria
{
    public static bool CargaHorariaOk
    {
        get
        {
            // True when no schedule is configured at all. Otherwise today's schedule must exist,
            // now must be inside working hours and now must not be inside the break. Each read of
            // CargaHorariaHoje is a separate service lookup.
            return (!ConfigurouCargaHoraria) || CargaHorariaHoje != null && (EstaEmExpediente(CargaHorariaHoje) && !EstaEmIntervalo(CargaHorariaHoje));
        }
    }

    public static bool EstaEmExpediente(CargaHoraria CargaHoje)
    {
        DateTime dt = UtilData.Now();
        
        // Only the time of day is taken from the schedule and placed on today's date. The check is
        // half-open: with Inicio 08:00 and Fim 18:00, 08:00:00 counts as inside and 18:00:00 as
        // outside.
        DateTime DataInicio = new DateTime(dt.Year, dt.Month, dt.Day, CargaHoje.Inicio.Hour, CargaHoje.Inicio.Minute, CargaHoje.Inicio.Second);
        DateTime DataFim = new DateTime(dt.Year, dt.Month, dt.Day, CargaHoje.Fim.Hour, CargaHoje.Fim.Minute, CargaHoje.Fim.Second);

        return (dt >= DataInicio && dt < DataFim);
    }

    public static bool EstaEmIntervalo(CargaHoraria CargaHoje)
    {
        // An unset break start (DateTime.MinValue) formats as "00010101", which becomes the
        // integer 10101. That has 5 digits, so DataEhValida rejects it and the method reports "not
        // in break".
        if (UtilData.DataEhValida(CargaHoje.InicioIntervalo))
        {
            DateTime dt = UtilData.Now();
            DateTime DataInicio = new DateTime(dt.Year, dt.Month, dt.Day, CargaHoje.InicioIntervalo.Hour, CargaHoje.InicioIntervalo.Minute, CargaHoje.InicioIntervalo.Second);
            DateTime DataFim = new DateTime(dt.Year, dt.Month, dt.Day, CargaHoje.FimIntervalo.Hour, CargaHoje.FimIntervalo.Minute, CargaHoje.FimIntervalo.Second);

            return (dt >= DataInicio && dt < DataFim);
        }
        return false;
    }

    public static bool ConfigurouCargaHoraria
    {
        get
        {
            // Reads the full list through Carga, so each call fetches from the service again.
            return Carga.Count > 0;
        }
    }

    public static List<CargaHoraria> Carga
    {
        get
        {
            return ServicoDeUsuario.ObtenhaServico().ObtenhaCargaHoraria();
        }
    }

    public static CargaHoraria CargaHorariaHoje
    {
        get
        {
            // DayOfWeek numbers Sunday as 0, so this maps Sunday to 1 through Saturday to 7 for
            // the integer overload of ObtenhaCargaHoraria.
            int DiaSemana = ((int)UtilData.Now().DayOfWeek) + 1;
            return ServicoDeUsuario.ObtenhaServico().ObtenhaCargaHoraria(DiaSemana);
        }
    }

    public static int? ObtenhaIntervaloCargaHoraria(Enumeradores.CargaHoraria C)
    {
        try
        {
            // Routes each boundary kind to its own calculator. An enum value with no case falls
            // through to the final null, as does any exception caught below.
            switch(C)
            {
                case Enumeradores.CargaHoraria.Inicio:
                    return ObtenhaIntervaloInicioCargaHoraria();
                case Enumeradores.CargaHoraria.InicioIntervalo:
                    return ObtenhaIntervaloInicioIntervalo();
                case Enumeradores.CargaHoraria.FimIntervalo:
                    return ObtenhaIntervaloFimIntervalo();
                case Enumeradores.CargaHoraria.Fim:
                    return ObtenhaIntervaloFimCargaHoraria();
                case Enumeradores.CargaHoraria.MeiaNoite:
                    return ObtenhaIntervaloMeiaNoite();
                default:
                    break;
            }
        }
        catch (Exception e)
        {
            UtilExcessao.TrateExcessao(e);
        }
        return null;
    }

    private static int? ObtenhaIntervaloMeiaNoite()
    {
        try
        {
            DateTime Meia = UtilData.MeiaNoite;
            DateTime Agora = UtilData.Now();

            // MeiaNoite is the start of tomorrow, so the absolute difference is the time left
            // today: at 23:00 it gives 3,600,000 ms.
            TimeSpan Diferenca = Agora.Subtract(Meia);
            return Convert.ToInt32(Math.Abs(Diferenca.TotalMilliseconds));
        }
        catch (Exception e)
        {
            UtilExcessao.TrateExcessao(e);
        }
        return null;
    }

    private static int? ObtenhaIntervaloFimCargaHoraria()
    {
        try
        {
            // Only the day is taken from the search; its schedule is fetched again to read the Fim
            // time.
            DateTime? ProximoFim = ObtenhaProximoFimCargaHoraria();
            if (ProximoFim.HasValue)
            {
                CargaHoraria CargaP = ServicoDeUsuario.ObtenhaServico().ObtenhaCargaHoraria(ProximoFim.Value.DayOfWeek);
                DateTime FimProximo = new DateTime(ProximoFim.Value.Year, ProximoFim.Value.Month, ProximoFim.Value.Day, CargaP.Fim.Hour, CargaP.Fim.Minute, CargaP.Fim.Second);

                // The target lies ahead of now, so the raw difference is negative and Math.Abs
                // turns it positive. With now 17:30 and Fim 18:00, the result is 1,800,000 ms.
                // Seven days at most is 604,800,000 ms, which fits in an int.
                TimeSpan Diferenca = UtilData.Now().Subtract(FimProximo);
                return Convert.ToInt32(Math.Abs(Diferenca.TotalMilliseconds));
            }
        }
        catch (Exception e)
        {
            UtilExcessao.TrateExcessao(e);
        }
        return null;
    }

    private static DateTime? ObtenhaProximoFimCargaHoraria()
    {
        CargaHoraria Carga = null;

        // Dates are checked in order from today, so the nearest day wins. On later days the date
        // alone already puts the boundary after now, so any day with a valid time is accepted.
        foreach (DateTime Data in Obtenha07DiasApartirDeHoje())
        {
            Carga = ServicoDeUsuario.ObtenhaServico().ObtenhaCargaHoraria(Data.DayOfWeek);
            // Days with no schedule, or with no valid end time, are skipped. If none of the seven
            // days qualifies, the result is null.
            if (Carga != null && UtilData.DataEhValida(Carga.Fim))
            {
                if (!Passou(Carga.Fim, Data))
                {
                    return Data;
                }
            }
        }
        return null;
    }

    private static int? ObtenhaIntervaloFimIntervalo()
    {
        try
        {
            DateTime? ProximoFim = ObtenhaProximoFimIntervalo();
            if (ProximoFim.HasValue)
            {
                CargaHoraria CargaP = ServicoDeUsuario.ObtenhaServico().ObtenhaCargaHoraria(ProximoFim.Value.DayOfWeek);
                DateTime FimProximo = new DateTime(ProximoFim.Value.Year, ProximoFim.Value.Month, ProximoFim.Value.Day, CargaP.FimIntervalo.Hour, CargaP.FimIntervalo.Minute, CargaP.FimIntervalo.Second);

                TimeSpan Diferenca = UtilData.Now().Subtract(FimProximo);
                return Convert.ToInt32(Math.Abs(Diferenca.TotalMilliseconds));
            }
        }
        catch (Exception e)
        {
            UtilExcessao.TrateExcessao(e);
        }
        return null;
    }

    private static DateTime? ObtenhaProximoFimIntervalo()
    {
        CargaHoraria Carga = null;

        foreach (DateTime Data in Obtenha07DiasApartirDeHoje())
        {
            Carga = ServicoDeUsuario.ObtenhaServico().ObtenhaCargaHoraria(Data.DayOfWeek);
            // Same search as for the day end, but on the break end, so days without a break are
            // skipped.
            if (Carga != null && UtilData.DataEhValida(Carga.FimIntervalo))
            {
                if (!Passou(Carga.FimIntervalo, Data))
                {
                    return Data;
                }
            }
        }
        return null;
    }

    private static int? ObtenhaIntervaloInicioIntervalo()
    {
        try
        {
            DateTime? ProximoInicio = ObtenhaProximoInicioIntervalo();
            if (ProximoInicio.HasValue)
            {
                CargaHoraria CargaP = ServicoDeUsuario.ObtenhaServico().ObtenhaCargaHoraria(ProximoInicio.Value.DayOfWeek);
                DateTime FimProximo = new DateTime(ProximoInicio.Value.Year, ProximoInicio.Value.Month, ProximoInicio.Value.Day, CargaP.InicioIntervalo.Hour, CargaP.InicioIntervalo.Minute, CargaP.InicioIntervalo.Second);

                TimeSpan Diferenca = UtilData.Now().Subtract(FimProximo);
                return Convert.ToInt32(Math.Abs(Diferenca.TotalMilliseconds));
            }
        }
        catch (Exception e)
        {
            UtilExcessao.TrateExcessao(e);
        }
        return null;
    }

    private static int? ObtenhaIntervaloInicioCargaHoraria()
    {
        try
        {
            DateTime? ProximoInicio = ObtenhaProximoInicioCargaHoraria();
            if (ProximoInicio.HasValue)
            {
                CargaHoraria CargaP = ServicoDeUsuario.ObtenhaServico().ObtenhaCargaHoraria(ProximoInicio.Value.DayOfWeek);
                DateTime FimProximo = new DateTime(ProximoInicio.Value.Year, ProximoInicio.Value.Month, ProximoInicio.Value.Day, CargaP.Inicio.Hour, CargaP.Inicio.Minute, CargaP.Inicio.Second);

                TimeSpan Diferenca = UtilData.Now().Subtract(FimProximo);
                return Convert.ToInt32(Math.Abs(Diferenca.TotalMilliseconds));
            }
        }
        catch (Exception e)
        {
            UtilExcessao.TrateExcessao(e);
        }
        return null;
    }

    private static DateTime? ObtenhaProximoInicioIntervalo()
    {
        CargaHoraria Carga = null;

        foreach (DateTime Data in Obtenha07DiasApartirDeHoje())
        {
            Carga = ServicoDeUsuario.ObtenhaServico().ObtenhaCargaHoraria(Data.DayOfWeek);
            // Days whose break start is not a valid date are passed over in favour of the next day
            // that has one.
            if (Carga != null && UtilData.DataEhValida(Carga.InicioIntervalo))
            {
                if (!Passou(Carga.InicioIntervalo, Data))
                {
                    return Data;
                }
            }
        }
        return null;
    }

    private static DateTime? ObtenhaProximoInicioCargaHoraria()
    {
        CargaHoraria Carga = null;

        foreach (DateTime Data in Obtenha07DiasApartirDeHoje())
        {
            Carga = ServicoDeUsuario.ObtenhaServico().ObtenhaCargaHoraria(Data.DayOfWeek);
            // Unlike the other searches, the Inicio time is not passed through DataEhValida; any
            // non-null schedule is a candidate.
            if (Carga != null)
            {
                if (!Passou(Carga.Inicio, Data))
                {
                    return Data;
                }
            }
        }
        return null;
    }

    private static List<DateTime> Obtenha07DiasApartirDeHoje()
    {
        // Index 0 is today with the current time of day. Indices 1–6 are the following days, each
        // taken from a fresh UtilData.Now() call.
        List<DateTime> Datas = new List<DateTime>();
        Datas.Add(UtilData.Now());
        for (int i = 1; i <= 6; i++)
        {
            Datas.Add(UtilData.Now().AddDays(i));
        }

        return Datas;
    }

    private static bool Passou(DateTime DataCarga, DateTime Data)
    {
        // The boundary's time of day is placed on the candidate date. Both moments are then
        // compared as 16-digit yyyyMMddHHmmssff numbers. Comparavel always has 0 hundredths, so a
        // boundary of 12:00:00 counts as passed from 12:00:00.00 on, because equality returns
        // true.
        DateTime Comparavel = new DateTime(Data.Year, Data.Month, Data.Day, DataCarga.Hour, DataCarga.Minute, DataCarga.Second);
        long Agora = Convert.ToInt64(UtilData.Now().ToString("yyyyMMddHHmmssff"));
        long Outro = Convert.ToInt64(Comparavel.ToString("yyyyMMddHHmmssff"));
        return (Agora >= Outro);
    }
}
