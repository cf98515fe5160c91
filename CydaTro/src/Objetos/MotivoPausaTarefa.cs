/*
 * SQLite row for tbMotivoPausaTarefa with a description and an active flag.
 */
using System;
using System.Security.Authentication;
using SQLite;

namespace CydaTro.Objetos
{
    [Table("tbMotivoPausaTarefa")]
    public class MotivoPausaTarefa
    {
        #region [ Propriedades ]

        /// <summary>
        /// Local auto-increment key in column _CodigoInterno, separate from Codigo.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_CodigoInterno")]
        public int CodigoApp { get; set; }

        public long Codigo { get; set; }

        public String Descricao { get; set; }

        public Boolean Ativo { get; set; }

        #endregion
    }
}
