/*
 * Holds one user's task counters, with a DataInfo timestamp, as a SQLite row, and turns each
 * counter into a Portuguese status phrase through get-only properties. The phrases are rebuilt
 * from the counters on every read, so changing a count changes its phrase at once, and nothing is
 * cached.
 */
using static Enumeradores;
using SQLite;
using System;

namespace CydaTro.Objetos
{
    /// <summary>
    /// Counters for the manager view, stored in tbResumoTarefasAppGestor, with ready-made
    /// Portuguese phrases.
    /// </summary>
    [SQLite.Table("tbResumoTarefasAppGestor")]
    public class ResumoTarefasAppGestor
    {
        /// <summary>
        /// Local auto-increment key kept in column "_Codigo". sqlite-net fills it on insert, so a
        /// new object holds 0 until then.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }
        public long CodigoUser { get; set; }
        public int QuantidadeTarefas { get; set; }
        public int QuantidadeCheckins { get; set; }
        public int QuantidadeEmAberto { get; set; }
        public int QuantidadePausa { get; set; }
        /// <summary>
        /// These columns have no Column attribute, so they take the property names, and renaming a
        /// counter changes the stored schema.
        /// </summary>
        public int QuantideFimSemPendencia { get; set; }
        public int QuantideFimComPendencia { get; set; }
        public int QuantidadeEmDeslocamento { get; set; }
        public DateTime DataInfo { get; set; }

        public string ResumoEmAberto
        {
            get
            {
                // Zero reads "Nenhuma tarefa"; the other phrases below show "0 ..." instead.
                if (QuantidadeEmAberto == 1)
                    return "1 tarefa em aberto";
                else if (QuantidadeEmAberto == 0)
                    return "Nenhuma tarefa";
                // Every value other than 0 and 1 lands here, so -2 reads "-2 tarefas em aberto".
                return $"{QuantidadeEmAberto} tarefas em aberto";
            }
        }
        public string ResumoCheckin
        {
            get
            {
                // Only exactly 1 is singular, so 0 reads "0 tarefas em execução".
                if (QuantidadeCheckins == 1)
                    return "1 tarefa em execução";
                else
                    return $"{QuantidadeCheckins} tarefas em execução";
            }
        }
        public string ResumoDeslocamento
        {
            get
            {
                // The same wording is used for every count, so 1 reads "1 a caminho".
                return $"{QuantidadeEmDeslocamento} a caminho";
            }
        }
        public string ResumoPausas
        {
            get
            {
                if (QuantidadePausa == 1)
                    return "1 tarefa em pausa";
                else
                    return $"{QuantidadePausa} tarefas em pausa";
            }
        }
        public string ResumoFimSemPendencia
        {
            get
            {
                // Same rule as ResumoCheckin: 0 and negative values take the plural.
                if (QuantideFimSemPendencia == 1)
                    return "1 finalizada sem pendência";
                else
                    return $"{QuantideFimSemPendencia} finalizadas sem pendência";
            }
        }
        public string ResumoFimComPendencia
        {
            get
            {
                if (QuantideFimComPendencia == 1)
                    return "1 finalizada com pendência";
                else
                    return $"{QuantideFimComPendencia} finalizadas com pendência";
            }
        }
        /// <summary>
        /// Singular only for exactly 1; 0 or negative reads "Nenhuma tarefa".
        /// </summary>
        public string ResumoQuantidade
        {
            get
            {
                if (QuantidadeTarefas > 0)
                {
                    string s = QuantidadeTarefas > 1 ? "tarefas" : "tarefa";
                    // For 5 this gives "5 tarefas".
                    return $"{QuantidadeTarefas} {s}";
                }
                return "Nenhuma tarefa";
            }
        }
    }
}
