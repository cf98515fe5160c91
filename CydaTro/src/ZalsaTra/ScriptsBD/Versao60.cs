/*
 * Migration step for this version whose Converta performs no work.
 */
namespace ZalsaTra.ScriptsBD
{
    public class Versao60
    {
        public static void Converta()
        {
        }
    }
}
