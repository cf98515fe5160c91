/*
 * Records one task email send in tbRegistroEmailTarefa: the task's server code and app code, the
 * sender, the recipients as one string, the date and a sync flag. The constructor defaults Sync to
 * true.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [SQLite.Table("tbRegistroEmailTarefa")]
    public class RegistroEmailTarefa
    {
        public RegistroEmailTarefa()
        {
        }

        public RegistroEmailTarefa(long CodigoTarefa, int CodigoTarefaApp, long CodigoUserEnvio, string Destinatarios, DateTime Data, bool Sync = true)
        {
            this.CodigoTarefa = CodigoTarefa;
            this.CodigoTarefaApp = CodigoTarefaApp;
            this.CodigoUsuarioEnvio = CodigoUserEnvio;
            this.Destinatarios = Destinatarios;
            this.Data = Data;
            this.Sync = Sync;
        }

        /// <summary>
        /// SQLite assigns this key, stored in column "_Codigo", on insert, so the constructor
        /// leaves it at 0.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int Codigo { get; set; }
        public long CodigoTarefa { get; set; }
        public int CodigoTarefaApp { get; set; }
        public long CodigoUsuarioEnvio { get; set; }
        public string Destinatarios { get; set; }
        public DateTime Data { get; set; }
        public bool Sync { get; set; }
    }
}
