/*
 * Maps one row of the tbTipoTarefa SQLite table: code, description, estimated time, default
 * checklist code, active flag and financial category.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbTipoTarefa")]
    public class TipoTarefa
    {
        #region Propriedades
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        /// <summary>
        /// The estimated duration is stored as a DateTime value, not as a TimeSpan.
        /// </summary>
        public DateTime TempoEstimado { get; set; }
        public long CodigoChecklistPadrao { get; set; }
        public bool Ativo { get; set; }
        public Guid CategoriaFinanceira { get; set; }
        #endregion

        #region Construtores
        /// <summary>
        /// This overload leaves CategoriaFinanceira at the default Guid value.
        /// </summary>
        public TipoTarefa(long Codigo, string Descricao, DateTime TempoEstimado, long CodigoChecklistPadrao, bool ativo)
        {
            this.Codigo = Codigo;
            this.Descricao = Descricao;
            this.TempoEstimado = TempoEstimado;
            this.CodigoChecklistPadrao = CodigoChecklistPadrao;
            this.Ativo = ativo;
        }

        public TipoTarefa(long Codigo, string Descricao, DateTime TempoEstimado, long CodigoChecklistPadrao, bool ativo, Guid categoriaFinanceira)
        {
            this.Codigo = Codigo;
            this.Descricao = Descricao;
            this.TempoEstimado = TempoEstimado;
            this.CodigoChecklistPadrao = CodigoChecklistPadrao;
            this.Ativo = ativo;
            this.CategoriaFinanceira = categoriaFinanceira;
        }

        /// <summary>
        /// Lets the SQLite library create instances when it reads rows.
        /// </summary>
        public TipoTarefa() { }
        #endregion
    }
}
