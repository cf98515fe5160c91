/*
 * Stores a contact (name, role, WhatsApp number and e-mail) linked to a quote by its local and
 * stored codes, as a row of tbServicosOrcamento.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbServicosOrcamento")]
    public class ServicosOrcamento
    {
        [PrimaryKey]
        [AutoIncrement]
        [Column("_Codigo")]
        public int CodigoApp { get; set; }

        public long Codigo { get; set; }

        public int CodigoOrcamentoApp { get; set; }
        public long CodigoOrcamento { get; set; }

        public string NomeContato { get; set; }
        public string CargoContato { get; set; }
        public string WhatsApp { get; set; }
        public string Email { get; set; }

        public DateTime DataAdd { get; set; }

        /// <summary>
        /// Joins the four contact fields with underscores and lower-cases the result, so the same
        /// data in any letter case gives the same key; a null field adds empty text.
        /// </summary>
        public string Key { get { return (NomeContato + "_" + CargoContato + "_" + WhatsApp + "_" + Email).ToLower(); } }
    }
}
