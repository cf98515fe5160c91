using SQLite;
using System;

namespace CydaTro.Objetos
{
    /// <summary>
    /// Local record of a task marked absent. CodigoInterno is the SQLite key and Id is the cloud
    /// GUID.
    /// </summary>
    [Table("tbAusenciaTarefa")]
    public class AusenciaTarefa
    {
        /// <summary>
        /// Copies every field as given. Ativo and Removido reflect the cloud state, while Sync
        /// tells whether this row matches it.
        /// </summary>
        public AusenciaTarefa(Guid id, long codigoTarefa, int codigoInternoTarefa, Guid motivoId, string descricao, DateTime dataCadastro, DateTime dataTarefa, long usuarioResponsavelCodigo, long usuarioAusenteCodigo, bool ativo, bool removido, bool sync)
        {
            Id = id;
            CodigoTarefa = codigoTarefa;
            CodigoInternoTarefa = codigoInternoTarefa;
            MotivoId = motivoId;
            Descricao = descricao;
            DataCadastro = dataCadastro;
            DataTarefa = dataTarefa;
            CodigoUsuarioResponsavel = usuarioResponsavelCodigo;
            CodigoUsuarioAusente = usuarioAusenteCodigo;
            // Ativo and Removido are separate flags, so callers must check both.
            Ativo = ativo;
            Removido = removido;
            Sync = sync;
        }

        public AusenciaTarefa()
        {

        }

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        /// <summary>
        /// Codigo interno do objeto
        /// </summary>
        public int CodigoInterno { get; set; }
        /// <summary>
        /// codigo internet absoluto
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Codigo absoluto da tarefa na nuvem
        /// </summary>
        public long CodigoTarefa { get; set; }

        /// <summary>
        /// Codigo Interno da tarefa
        /// </summary>
        public int CodigoInternoTarefa { get; set; }

        /// <summary>
        /// motivo
        /// </summary>
        public Guid MotivoId { get; set; }

        /// <summary>
        /// Descrição do porquê a tarefa foi ausentada
        /// </summary>
        public string Descricao { get; set; }

        /// <summary>
        /// Data que foi inserido no banco
        /// </summary>
        public DateTime DataCadastro { get; set; }

        /// <summary>
        /// Data da tarefa
        /// </summary>
        public DateTime DataTarefa { get; set; }

        /// <summary>
        /// Codigo do usuario responsável pela tarefa 
        /// </summary>
        public long CodigoUsuarioResponsavel { get; set; }

        /// <summary>
        /// Codigo do usuario que fica com a tarefa como ausente na nuvem
        /// </summary>
        public long CodigoUsuarioAusente { get; set; }

        /// <summary>
        /// Lançamento Ativo na nuvem
        /// </summary>
        public bool Ativo { get; set; }

        /// <summary>
        /// Lançamento removido da nuvem
        /// </summary>
        public bool Removido { get; set; }

        /// <summary>
        /// Atualizado com a nuvem?
        /// </summary>
        public bool Sync { get; set; }

    }
}
