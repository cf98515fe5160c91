/*
 * SQLite row for tbGrupo holding a code, a description, a photo string and a last-message date.
 * The full constructor leaves that date at its default.
 */
using System;
using SQLite;
namespace CydaTro.Objetos
{
    [Table("tbGrupo")]
    public class Grupo
    {
        public Grupo(long Codigo, String Descricao, String Foto64)
        {
            this.Codigo = Codigo;
            this.Descricao = Descricao;
            this.Foto64 = Foto64;
        }

        public Grupo()
        {

        }

        public long Codigo { get; set; }

        public String Descricao { get; set; }
        public DateTime DataUltimaMsg { get; set; }

        public String Foto64 { get; set; }
    }
}
