/*
 * Orders photos by the date and time encoded in their file names, and stores the parsed value in
 * each photo's Data as it goes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CydaTro.Objetos;
using Xamarin.Forms;

public class UtilImagem
{
    private static Stream ObtenhaStreamByBytes(byte[] bytes)
    {
        return new MemoryStream(bytes);
    }

    /// <summary>
    /// On iOS the input is returned untouched. Elsewhere, each photo whose Data is still
    /// DateTime.MinValue gets a date parsed from its name. If any photo then has a date, the
    /// sequence is ordered ascending with undated photos first.
    /// </summary>
    public static IEnumerable<AppImagem> OrdenarFotosPorNome(IEnumerable<AppImagem> fotos)
    {
		if (Device.RuntimePlatform == Device.iOS) return fotos;

        foreach (var a in fotos)
        {
            if (a.Data == DateTime.MinValue)
            {
                try
                {
                    var index = a.CaminhoFull.LastIndexOf('/');
                    // Keeps the text after the last slash, then cuts it at the last dot. A name
                    // with no dot gives index -1, Substring throws, and the catch leaves Data
                    // unset.
                    var StrNome = a.CaminhoFull.Substring(index + 1, a.CaminhoFull.Length - (index + 1));

                    index = StrNome.LastIndexOf('.');

                    StrNome = StrNome.Substring(0, StrNome.Length - (StrNome.Length - index));


                    // Two underscore-separated parts are read as date then time; three are read as
                    // prefix, date, time. Only the first six characters of the time part count,
                    // and any other part count skips the photo.
                    var datas = StrNome.Split('_');
                    DateTime DataImagem = default;
                    DateTime HoraImagem = default;

                    
                    if (datas.Length == 2)
                    {
                        DataImagem = DateTime.ParseExact(datas[0], "yyyyMMdd", null);
                        HoraImagem = DateTime.ParseExact(datas[1].Substring(0, 6), "HHmmss", null);
                    }
                    else if (datas.Length == 3)
                    {
                        DataImagem = DateTime.ParseExact(datas[1], "yyyyMMdd", null);
                        HoraImagem = DateTime.ParseExact(datas[2].Substring(0,6), "HHmmss", null);
                    }
                    else
                    {
                        continue;
                    }

                    a.Data = new DateTime(DataImagem.Year, DataImagem.Month, DataImagem.Day, HoraImagem.Hour, HoraImagem.Minute, HoraImagem.Second);

                }
                catch (Exception e)
                {
                }

            }
        }

        if (!fotos.Any(f => f.Data != DateTime.MinValue))
        {
            return fotos;
        }
        else
        {
            // OrderBy is deferred, so the sort runs when the caller enumerates the result.
            var Retorno = fotos.OrderBy(ob => ob.Data);
            return Retorno;
        }
    }
}
