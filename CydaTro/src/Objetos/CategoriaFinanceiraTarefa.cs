/*
 * Local SQLite row in tbCategoriaFinanceiraTarefa for a financial category, identified in the
 * cloud by the Guid Id and marked deleted by Removido.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbCategoriaFinanceiraTarefa")]
    public class CategoriaFinanceiraTarefa
    {
        public CategoriaFinanceiraTarefa(Guid id, string descricao, bool removido)
        {
            Id = id;
            Descricao = descricao;
            Removido = removido;
        }

        public CategoriaFinanceiraTarefa()
        {

        }

        /// <summary>
        /// Autoincrement key stored in column _CodigoInterno. The constructor leaves it at 0 so the
        /// insert assigns it.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_CodigoInterno")]
        /// <summary>
        /// Codigo interno do objeto
        /// </summary>
        public int CodigoApp { get; set; }



        /// <summary>
        /// codigo internet absoluto
        /// </summary>
        public Guid Id { get; set; }

        public string Descricao { get; set; }

        public bool Removido { get; set; }

    }
}
