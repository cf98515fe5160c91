/*
 * Pairs an internet provider kind with a network name string; both are set in the constructor and
 * can be changed later.
 */
using static Enumeradores;

namespace CydaTro.Objetos
{
    public class InfoConexaoInternetApp
    {
        public InfoConexaoInternetApp(ProvedorInternetApp Provedor, string NomeDaRede)
        {
            this.Provedor = Provedor;
            this.NomeDaRede = NomeDaRede;
        }

        public ProvedorInternetApp Provedor { get; set; }
        public string NomeDaRede { get; set; }
    }
}
