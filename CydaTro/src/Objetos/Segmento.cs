/*
 * A segment row in tbSegmento with a code and description. The parameterless constructor lets
 * sqlite-net build instances from rows.
 */
using SQLite;

namespace CydaTro.Objetos
{
    [SQLite.Table("tbSegmento")]
    public class Segmento
    {
        public Segmento()
        {
        }      

        public Segmento(long Codigo, string Descricao)
        {
            this.Codigo = Codigo;
            this.Descricao = Descricao;            
        }

        public long Codigo { get; set; }
        public string Descricao { get; set; }       
    }
}
