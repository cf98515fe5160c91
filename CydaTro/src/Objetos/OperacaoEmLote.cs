/*
 * SQLite row for table tbOperacaoEmLote that records a batch operation: its change code and kind,
 * a type, a column, a timestamp and the last ID reached.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbOperacaoEmLote")]
    public class OperacaoEmLote
    {

        /// <summary>
        /// Stored in column _Codigo, and SQLite assigns it on insert.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("_Codigo")]
        public int Codigo { get; set; }

        public long CodigoAlteracao { get; set; }
        public int Alteracao { get; set; }
        public int Tipo { get; set; }
        public int Coluna { get; set; }
        public DateTime Data { get; set; }
        public long UltimoID { get; set; }
    }
}
