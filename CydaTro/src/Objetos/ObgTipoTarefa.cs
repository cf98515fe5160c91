/*
 * SQLite row for table tbObgTipoTarefa that links a Codigo to a TipoTarefa with an integer Valor
 * and free-text Observacao, which ChaveNumero reads as a number.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbObgTipoTarefa")]
    public class ObgTipoTarefa
    {
        public ObgTipoTarefa()
        {
        }

        public ObgTipoTarefa(long Codigo, long TipoTarefa, int Valor, string Observacao)
        {
            this.Codigo = Codigo;
            this.TipoTarefa = TipoTarefa;
            this.Valor = Valor;
            this.Observacao = Observacao;
        }

        public long Codigo { get; set; }
        public long TipoTarefa { get; set; }
        public int Valor { get; set; }
        public string Observacao { get; set; }
        /// <summary>
        /// Parses Observacao as Int64: "123" gives 123, while text like "abc" or an out-of-range
        /// value throws inside the try and falls through to 0.
        /// </summary>
        public long ChaveNumero
        {
            get
            {
                try
                {
                    return Convert.ToInt64(Observacao);
                }
                catch
                {

                }
                // A null Observacao also yields 0, so 0 cannot tell a missing or bad note from a
                // stored zero.
                return 0;
            }
        }
    }
}
