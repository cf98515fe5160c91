using SQLite;
using System.Linq;

namespace CydaTro.Objetos
{
    /// <summary>
    /// What the phone was doing when a photo was taken; kept until the app starts again, so a
    /// restart during the photo can be reported.
    /// </summary>
    [Table("tbContextoFoto")]
    public class ContextoFoto
    {
        public int ChaveInterna { get; set; }
        public Enumeradores.FotoBy Origem { get; set; }
        public long ArmazenamentoLivre { get; set; }
        public string Conexao { get; set; }
        public string PerfilDeConexao { get; set; }
        public long MemoriaHeapMaxima { get; set; }
        public long MemoriaHeapDisponivel { get; set; }
        public double Bateria { get; set; }
        public bool EconomiaDeBateria { get; set; }
        public string ObjetoJson { get; set; }

        public static ContextoFoto Get()
        {
            using (var db = new AppDb())
            {
                return db.Table<ContextoFoto>().FirstOrDefault();
            }
        }

        public static void Del()
        {
            using (var db = new AppDb())
            {
                db.DeleteAll<ContextoFoto>();
            }
        }
    }
}
