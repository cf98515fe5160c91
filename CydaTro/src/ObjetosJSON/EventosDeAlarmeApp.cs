/*
 * Holds one alarm event record as read from a single JSON object. It carries event and occurrence
 * identifiers, codes, partition and account numbers, start and end dates, the transmission medium,
 * the protocol, a priority, a type and a description. JsonToNotificacaoApp is its only method, and
 * it deserializes the record with Json.NET default settings.
 */
using Newtonsoft.Json;
using System;

namespace CydaTro.ObjetosJSON
{
    public class EventosDeAlarmeApp
    {
        public EventosDeAlarmeApp() { }

        public string Id { get; set; }
        public string OccurrenceId { get; set; }
        public string Code { get; set; }
        public string PartitionCode { get; set; }
        public string Auxiliary { get; set; }
        public string Cuc { get; set; }
        /// <summary>
        /// StartDate and EndDate are non-nullable, so a key missing from the JSON leaves
        /// DateTime.MinValue. The int fields likewise stay 0 when absent.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string TransmissionMedium { get; set; }
        public string Protocol { get; set; }
        public string Priority { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public bool Vacation { get; set; }
        public int CompanyId { get; set; }
        public int PartitionId { get; set; }
        public int ClientId { get; set; }
        public int AccountId { get; set; }
        public int AccountOffset { get; set; }
        public string TenantId { get; set; }

        public static EventosDeAlarmeApp JsonToNotificacaoApp(string Json)
        {
            return JsonConvert.DeserializeObject<EventosDeAlarmeApp>(Json);
        }

    }
}
