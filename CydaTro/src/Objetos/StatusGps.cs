/*
 * Stores one GPS status code and its timestamp as a row of tbStatusGps, keyed by a local
 * auto-increment Codigo and carrying a Sync flag.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbStatusGps")]
    public class StatusGps
    {
        [PrimaryKey]
        [AutoIncrement]
        [Column("_Codigo")]
        public int Codigo { get; set; }
        public int CodigoStatus { get; set; }
        public DateTime DataStatus { get; set; }
        public bool Sync { get; set; }
    }
}
