/*
 * Checks a state abbreviation against a fixed list of the 27 Brazilian state codes plus "PT". The
 * check is exposed through a lazily created shared instance.
 */
namespace CydaTro.Utilidades
{
    public class UtilEndereco
    {
        private static UtilEndereco _Instancia;
        /// <summary>
        /// The instance is created on first read without a lock.
        /// </summary>
        public static UtilEndereco Instancia
        {
            get
            {
                if (_Instancia == null)
                    _Instancia = new UtilEndereco();

                return _Instancia;
            }
        }

        public bool EstadoEhValido(string SiglaEstado)
        {
            string[] Estados = new string[]{"AC", "AL", "AM", "AP", "BA", "CE", "DF",
                "ES", "GO", "MA", "MG", "MS", "MT", "PA", "PB", "PE", "PI", "PR", "RJ", "RN",
                "RO", "RR", "RS", "SC", "SE", "SP", "TO", "PT"};

            bool Valido = false;

            foreach (var item in Estados)
            {
                // The input is upper-cased, so "sp" is accepted; a null argument throws here. The
                // loop checks every entry without stopping early.
                if (SiglaEstado.ToUpper() == item)
                    Valido = true;
            }
            return Valido;
        }
    }
}
