/*
 * Date and time helpers shared by the scheduling and exception utilities. Every "now" here comes
 * from Now(), which returns local DateTime.Now. Integer dates use the yyyyMMdd form, and
 * DateTime.MinValue marks "no date" on return.
 */
using System;
using System.Globalization;

public class UtilData
{
    public static DateTime DataValidacaoPendencia
    {
        get
        {
            return new DateTime(2017, 8, 15);
        }
    }

    public static DateTime MeiaNoite
    {
        get
        {
            // Adds a day and then truncates to 00:00:00, giving the start of tomorrow rather than
            // of today.
            DateTime Agora = UtilData.Now().AddDays(1);
            return new DateTime(Agora.Year, Agora.Month, Agora.Day, 0, 0, 0);
        }
    }

    private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);


    public static long CurrentTimeMillis
    {
        get
        {
            // Milliseconds since the Unix epoch, taken from UTC so that local time zone changes do
            // not affect it.
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }
    }

    public static DateTime HojeInicio
    {
        get
        {
            int DatedtInicio = UtilData.Now().Day;
            int AnodtInicio = UtilData.Now().Year;
            int MesdtInicio = UtilData.Now().Month;
            return new DateTime(AnodtInicio, MesdtInicio, DatedtInicio, 0, 0, 0);
        }
    }

    public static DateTime HojeFim
    {
        get
        {
            int DatedtInicio = UtilData.Now().Day;
            int AnodtInicio = UtilData.Now().Year;
            int MesdtInicio = UtilData.Now().Month;
            return new DateTime(AnodtInicio, MesdtInicio, DatedtInicio, 23, 59, 59);
        }
    }

    public static DateTime ObtenhaDataInicio(DateTime Data)
    {
        int DatedtInicio = Data.Day;
        int AnodtInicio = Data.Year;
        int MesdtInicio = Data.Month;
        return new DateTime(AnodtInicio, MesdtInicio, DatedtInicio, 0, 0, 0);
    }

    public static DateTime ObtenhaDataFim(DateTime Data)
    {
        int DatedtInicio = Data.Day;
        int AnodtInicio = Data.Year;
        int MesdtInicio = Data.Month;
        return new DateTime(AnodtInicio, MesdtInicio, DatedtInicio, 23, 59, 59);
    }

    public static bool DataEhValida(int DatayyyyMMdd)
    {
        string Data = DatayyyyMMdd.ToString();
        try
        {
            // Any number that is not exactly 8 characters long is rejected up front. Splitting
            // gives year = chars 0–3, month = 4–5 and day = the last 2.
            if (Data.Length == 8)
            {
                string dia = Data.Substring(Data.Length - 2);
                string mes = Data.Substring(4, 2);
                string ano = Data.Substring(0, 4);
                // The DateTime constructor throws for impossible parts, such as month 13 or day 31
                // in a 30-day month. The catch turns that into false.
                DateTime D = new DateTime(Convert.ToInt32(ano), Convert.ToInt32(mes), Convert.ToInt32(dia));

                return true;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    public static bool DataEhValida(DateTime D)
    {
        try
        {
            // MinValue formats to 10101 after int conversion, so an unset DateTime is reported as
            // invalid.
            return DataEhValida(Convert.ToInt32(D.ToString("yyyyMMdd")));
        }
        catch { }
        return false;
    }


    public static DateTime PrimeiroDiaDoMes(DateTime Data)
    {
        return new DateTime(Data.Year, Data.Month, 1);
    }

    public static DateTime UltimoDiaDoMes(DateTime Data)
    {
        DateTime Hoje = PrimeiroDiaDoMes(Data);
        Hoje = Hoje.AddMonths(1);
        return Hoje.AddDays(-1);
    }

    public static int DiferencaDeMesesEntre(DateTime DataMenor, DateTime DataMaior)
    {
        // Day of month is ignored and the sign dropped: from month 1 of one year to month 3 of the
        // next gives 12 + 3 − 1 = 14.
        return Math.Abs((DataMaior.Year - DataMenor.Year) * 12 + DataMaior.Month - DataMenor.Month);
    }

    public static TimeSpan? ObtenhaTempoEntreDuasDatas(DateTime DataInicial, DateTime DataFinal)
    {
        if (DataInicial != DateTime.MinValue && DataFinal != DateTime.MinValue)
        {
            return DataFinal.Subtract(DataInicial);
        }
        return null;
    }

    public static DateTime ObtenhaData(string Data)
    {
        int DataInt = 0;
        // A purely numeric string is treated only as yyyyMMdd. If it is not a valid date, MinValue
        // comes back without the slash formats being tried.
        if (Int32.TryParse(Data, out DataInt))
        {
            return ObtenhaData(DataInt);
        }


        CultureInfo Culturac = new CultureInfo("pt-BR");
        DateTime DataTime = new DateTime();
        // The pt-BR formats are tried with time first, then date only. Anything else yields
        // DateTime.MinValue.
        if (DateTime.TryParseExact(Data, "dd/MM/yyyy HH:mm:ss", Culturac, DateTimeStyles.None, out DataTime))
        {
            return DataTime;
        }

        DateTime DataTimea = new DateTime();
        if (DateTime.TryParseExact(Data, "dd/MM/yyyy", Culturac, DateTimeStyles.None, out DataTimea))
        {
            return DataTimea;
        }

        return DateTime.MinValue;
    }

    public static DateTime ObtenhaData(int DatayyyyMMdd)
    {
        if (DataEhValida(DatayyyyMMdd))
        {
            return DtAAAAMMDDParaDtVB(DatayyyyMMdd);
        }
        return DateTime.MinValue;
    }

    private static DateTime DtAAAAMMDDParaDtVB(int dataAAAAMMDD)
    {
        return DateTime.ParseExact(dataAAAAMMDD.ToString(), "yyyyMMdd", null);
    }

    public static string DateToDateApi(DateTime D)
    {
        string DataApi = D.ToString("yyyy-MM-dd");
        string HoraApi = D.ToString("HH:mm:ss");
        // Produces yyyy-MM-ddTHH:mm:ss with no fractional seconds and no offset.
        return DataApi + "T" + HoraApi;
    }

    public static DateTime Now()
    {
        return DateTime.Now;
    }
}
