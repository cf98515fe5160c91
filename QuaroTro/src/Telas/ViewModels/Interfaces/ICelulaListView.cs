/*
 * Cell contract pairing an untyped Objeto with a Titulo string, both settable.
 */
namespace QuaroTro.Telas.ViewModels.Interfaces
{
    public interface ICelulaListView
    {
        object Objeto { get; set; }
        string Titulo { get; set; }
    }

}
