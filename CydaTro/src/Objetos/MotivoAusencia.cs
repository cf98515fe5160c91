/*
 * SQLite row for tbMotivoAusencia identified by Guid values. It has flags for whether a
 * description and an attachment are required and whether the entry is removed.
 */
using System;
using SQLite;

namespace CydaTro.Objetos
{
    [Table("tbMotivoAusencia")]
    public class MotivoAusencia
    {
        /// <summary>
        /// Copies every argument into the property of the same name.
        /// </summary>
        public MotivoAusencia(Guid id, string descricao, bool descricaoObrigatoria, bool anexoObrigatorio, Guid adesaoId, bool removido)
        {
            Id = id;
            Descricao = descricao;
            DescricaoObrigatoria = descricaoObrigatoria;
            AnexoObrigatorio = anexoObrigatorio;
            AdesaoId = adesaoId;
            Removido = removido;
        }

        /// <summary>
        /// Leaves both Guids and all flags at their default values; sqlite-net fills them when
        /// reading rows.
        /// </summary>
        public MotivoAusencia()
        {

        }

        public Guid Id { get; set; }
        public string Descricao { get; set; }
        public bool DescricaoObrigatoria { get; set; }
        public bool AnexoObrigatorio { get; set; }
        public Guid AdesaoId { get; set; }
        public bool Removido { get; set; }
    }
}
