/*
 * Links a tag to a task as a row of tbTagTarefa. Each row holds the tag's code and text, the
 * task's codes, the user, a date and a Sync flag. Excluida starts false under both constructors.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbTagTarefa")]
    public class TagTarefa
    {
        public TagTarefa()
        {
            //Método Vazio, necessário para algumas conversões 
            //não acontecerem.
        }
        /// <summary>
        /// The CodigoTarefaAbs argument is stored in CodigoTarefa, and CodigoTarefaInterno is kept
        /// separately for the task's local code.
        /// </summary>
        public TagTarefa(long CodigoTag, long CodigoTarefaAbs, int CodigoTarefaInterno, long CodigoUsuario, string Tag, DateTime Data, bool Sync)
        {
            this.CodigoTag = CodigoTag;
            this.CodigoTarefa = CodigoTarefaAbs;
            this.CodigoTarefaInterno = CodigoTarefaInterno;
            this.CodigoUsuario = CodigoUsuario;
            this.Tag = Tag;
            this.Data = Data;
            this.Sync = Sync;
            this.Excluida = false;
        }

        /// <summary>
        /// Assigned by SQLite on insert; the full constructor does not set it.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("_Codigo")]
        public int CodigoInterno { get; set; }

        public long CodigoTag { get; set; }
        public int CodigoTarefaInterno { get; set; }
        public long CodigoTarefa { get; set; }
        public long CodigoUsuario { get; set; }
        public string Tag { get; set; }
        public DateTime Data { get; set; }
        public bool Sync { get; set; }
        public bool Excluida { get; set; }
    }
}
