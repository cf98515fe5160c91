/*
 * Stores one equipment-to-task link as a row of the SQLite table tbEquipamentoTarefa, keyed by an
 * auto-incremented local code. Each side of the link has both an app-side int code and a long
 * code. Two read-only properties turn the optional warranty start and end dates into a label text
 * and a color name, and both pick their case from the same three-way check on which dates are set.
 */
using SQLite;
using System;

namespace CydaTro.Objetos.Equipamentos
{
    [Table("tbEquipamentoTarefa")]
    public class EquipamentoTarefa
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }
        public int CodigoTarefaApp { get; set; }
        public long CodigoTarefa { get; set; }
        public int CodigoEquipamentoApp { get; set; }
        public long CodigoEquipamento { get; set; }
        public bool AddPorMim { get; set; }

        public DateTime? GarantiaInicio { get; set; }

        public DateTime? GarantiaFim { get; set; }

        /// <summary>
        /// A start and end date give the end date in short-date format, and a start alone gives the
        /// indefinite text. No start, including the case where only an end date is set, gives an
        /// empty string.
        /// </summary>
        public string TextoTagGarantiaStatus
        {
            get
            {
                if(this.GarantiaInicio != null && this.GarantiaFim != null)
                    return $"Garantia até: {this.GarantiaFim.Value.ToShortDateString()}";
                else if(this.GarantiaInicio != null && this.GarantiaFim == null)
                    return $"Garantia até: Indefinido";
                else
                    return "";
            }
        }

        /// <summary>
        /// Only the date parts are compared, so the time of day never changes the result. For
        /// example, with today 10 Jan and an end of 5 Apr, 5 Apr is not before 10 Jan but is on or
        /// before 10 Apr, which gives Yellow. An end before today gives Red, and an end after today
        /// plus three months gives Green.
        /// </summary>
        public string CorTagGarantiaStatus
        {
            get
            {
                if(this.GarantiaInicio != null && this.GarantiaFim != null)
                {
                    if(this.GarantiaFim.Value.Date < DateTime.Now.Date)
                        return "Red";

                    else if(this.GarantiaFim.Value.Date <= DateTime.Now.AddMonths(3).Date)
                        return "Yellow";

                    else
                        return "Green";
                }
                else if(this.GarantiaInicio != null && this.GarantiaFim == null)
                    return "Gray";
                else
                    return "Transparent";
            }
        }
    }
}
