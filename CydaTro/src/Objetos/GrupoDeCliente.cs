/*
 * SQLite row for tbGrupoDeCliente with only a code and a description.
 */
using System;
using SQLite;

namespace CydaTro.Objetos
{
    [Table("tbGrupoDeCliente")]
    public class GrupoDeCliente
    {
        public GrupoDeCliente()
        {

        }

        public long Codigo { get; set; }

        public String Descricao { get; set; }
    }
}
