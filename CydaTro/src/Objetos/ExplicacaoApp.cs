using SQLite;
using System;

namespace CydaTro.Objetos
{
    /// <summary>
    /// One answer to an in-app explanation (Enumeradores.ExplicacaoApp).
    /// </summary>
    [Table("tbExplicacaoApp")]
    public class ExplicacaoApp
    {
        public Enumeradores.ExplicacaoApp Explicacao { get; set; }
        public DateTime Data { get; set; }
        public bool Entendeu { get; set; }
    }
}
