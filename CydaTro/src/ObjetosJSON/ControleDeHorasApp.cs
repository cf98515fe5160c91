/*
 * Holds one time-tracking record for a task: a status type, a date, a reason code and a
 * justification. It is deserialized from a single JSON object.
 */
using Newtonsoft.Json;
using System;

namespace CydaTro.ObjetosJSON
{
    public class ControleDeHorasApp
    {
        public long Codigo { get; set; }

        public long CodigoTarefa { get; set; }

        public int TipoStatusTarefa { get; set; }

        public DateTime Data { get; set; }

        public int CodigoMotivo { get; set; }

        public string Justificativa { get; set; }

        public static ControleDeHorasApp JsonToControleHoras(string Json)
        {
            return JsonConvert.DeserializeObject<ControleDeHorasApp>(Json);
        }
    }
}
