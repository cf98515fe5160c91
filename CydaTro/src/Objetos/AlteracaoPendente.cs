/*
 * Stores a pending change's code and the time it was received, as one row of the SQLite table
 * tbAlteracaoPendente.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbAlteracaoPendente")]
    public class AlteracaoPendente
    {
        public long CodigoAlteracao { get; set; }
        public DateTime DataRecebimento { get; set; }

        public AlteracaoPendente()
        {
        }

    }
}
