/*
 * Plain menu entry pairing an ItemDeMenu id with a title and icon text.
 */
namespace QuaroTro.Telas.Models
{
    public class ItemDeMenuTelaPrincipal
    {
        public ItemDeMenu Id { get; set; }

        public string Titulo { get; set; }

        public string IconeFA { get; set; }
    }
}
