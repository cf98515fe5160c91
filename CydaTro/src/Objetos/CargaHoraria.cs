using SQLite;
using System;

namespace CydaTro.Objetos
{
    /// <summary>
    /// There is no primary key attribute. Codigo is a cloud value set through the constructor, not
    /// a generated key.
    /// </summary>
    [Table("tbCargaHoraria")]
    public class CargaHoraria
    {
        /// <summary>
        /// Only the time of day in Inicio, Fim and the break bounds is meaningful for the given
        /// weekday, which is stored as a plain int.
        /// </summary>
        public CargaHoraria(long Codigo, long CodigoUsuario, int DiaSemana, DateTime Inicio, DateTime Fim, DateTime InicioIntervalo, DateTime FimIntervalo)
        {
            this.Codigo = Codigo;
            this.CodigoUsuario = CodigoUsuario;
            this.DiaDaSemana = DiaSemana;
            this.Inicio = Inicio;
            this.Fim = Fim;
            this.InicioIntervalo = InicioIntervalo;
            this.FimIntervalo = FimIntervalo;
        }

        public CargaHoraria()
        {

        }

        /// <summary>
        /// Codigo
        /// </summary>
        public long Codigo { get; set; }

        /// <summary>
        /// Campo referente ao usuario da carga horaria
        /// </summary>
        public long CodigoUsuario { get; set; }

        /// <summary>
        /// Dia da semana
        /// </summary>
        public int DiaDaSemana { get; set; }

        /// <summary>
        /// Horario inicio
        /// </summary>
        public DateTime Inicio { get; set; }

        /// <summary>
        /// Horario final
        /// </summary>
        public DateTime Fim { get; set; }

        /// <summary>
        /// Horario de inicio do intervalo
        /// </summary>
        public DateTime InicioIntervalo { get; set; }

        /// <summary>
        /// Horario do fim do intervalo
        /// </summary>
        public DateTime FimIntervalo { get; set; }


    }
}
