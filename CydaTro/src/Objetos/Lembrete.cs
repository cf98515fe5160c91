/*
 * SQLite reminder row with an auto-increment key, a creation date and a scheduled date.
 */
using System;
using SQLite;

namespace CydaTro.Objetos
{
    [Table("tbLembrete")]
    public class Lembrete
    {
        [PrimaryKey, AutoIncrement,Column("_Codigo")]
        public int Codigo { get; set; }
        public DateTime DataCadastro { get; set; }
        public DateTime AgendadoPara { get; set; }
        public bool EstaVencido {
            get
            {
                // Strictly greater than, so the reminder counts as overdue only after
                // AgendadoPara, checked against UtilData.Now() on each read.
                return UtilData.Now() > this.AgendadoPara;
            }
        }
    }
}
