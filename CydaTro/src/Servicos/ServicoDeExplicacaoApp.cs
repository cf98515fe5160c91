using CydaTro.Velnevia_WebService;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.WebServiceSoap;

namespace CydaTro.Servicos
{
    /// <summary>
    /// Thin service over MapeadorDeExplicacaoApp; every ObtenhaServico call returns a new instance
    /// with its own lazily created mapper.
    /// </summary>
    public class ServicoDeExplicacaoApp
    {
        private MapeadorDeExplicacaoApp Mapeador { get; set; }

        public static ServicoDeExplicacaoApp ObtenhaServico()
        {
            return new ServicoDeExplicacaoApp();
        }

        public void SalveExplicacao(ExplicacaoApp E)
        {            
            ObtenhaMapeador().SalveExplicacao(E);            
        }

        /// <summary>
        /// The mapper is created on first use and then reused for the life of this service
        /// instance.
        /// </summary>
        MapeadorDeExplicacaoApp ObtenhaMapeador()
        {
            if(Mapeador == null) { Mapeador = new MapeadorDeExplicacaoApp(); }
            return Mapeador;
        }
    }
}
