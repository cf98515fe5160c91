/*
 * Pairs an integer key with a status from Enumeradores.StatusUpDownload; the class carries no
 * table attribute.
 */
namespace CydaTro.Objetos
{
    public class StatusUpDownload
    {
        public int Chave { get; set; }
        public Enumeradores.StatusUpDownload Status { get; set; }
    }
}
