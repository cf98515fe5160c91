/*
 * Maps one tbUsuarioGrupo row linking a group code to a user code. The constructor leaves Inativo
 * at its default false.
 */
using SQLite;

namespace CydaTro.Objetos
{
    [Table("tbUsuarioGrupo")]
    public class UsuarioGrupo
    {
        #region Propriedades
        public long CodigoGrupo { get; set; }
        public long CodigoUsuario { get; set; }
        public bool Inativo { get; set; }
        #endregion

        #region Construtores
        public UsuarioGrupo(long CodigoGrupo, long CodigoUsuario)
        {
            this.CodigoGrupo = CodigoGrupo;
            this.CodigoUsuario = CodigoUsuario;
        }

        public UsuarioGrupo() { }
        #endregion
    }
}
