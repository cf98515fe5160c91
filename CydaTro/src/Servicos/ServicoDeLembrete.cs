using CydaTro.Mapeadores;
using CydaTro.Objetos;

namespace CydaTro.Servicos
{
    /// <summary>
    /// Reminder service. A single shared instance is created on first access to Instancia and
    /// reused afterwards; every call goes straight to MapeadorDeLembrete.
    /// </summary>
    public class ServicoDeLembrete
    {
        private static ServicoDeLembrete _Instancia;
        public static ServicoDeLembrete Instancia { get {
                if (_Instancia == null) { _Instancia = new ServicoDeLembrete(); }
                return _Instancia;
            } }

        public void DeleteLembrete()
        {
            MapeadorDeLembrete.Instancia.DeleteLembrete();
        }
        public Lembrete Salve(Lembrete L)
        {
            return MapeadorDeLembrete.Instancia.Salve(L);
        }
        /// <summary>
        /// Returns the reminder that the mapper's GetLembrete gives for processing.
        /// </summary>
        public Lembrete GetLembreParaProcessamento()
        {
            return MapeadorDeLembrete.Instancia.GetLembrete();
        }

    }
}
