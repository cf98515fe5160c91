using CydaTro.Mapeadores;
using CydaTro.Objetos;


namespace CydaTro.Servicos
{
    /// <summary>
    /// Menu and app status service. Each call to ObtenhaServico returns a new instance, and that
    /// instance's mapper is created lazily.
    /// </summary>
    public class ServicoDeMenuApp
    {
        private MapeadorDeMenuApp Mapeador { get; set; }
        public static ServicoDeMenuApp ObtenhaServico()
        {
            return new ServicoDeMenuApp();
        }
        public MenuVelnevia ObtenhaMenuAtual()
        {
            return ObtenhaMapeador().ObtenhaMenuAtual();
        }
        public void AtualizeMenu(MenuVelnevia M)
        {
            ObtenhaMapeador().AtualizeMenu(M);
        }
        /// <summary>
        /// Stores the status through the mapper; nothing here checks or changes the value.
        /// </summary>
        public void AtualizeStatusApp(Enumeradores.StatusApp Status)
        {
            ObtenhaMapeador().AtualizeStatusApp(Status);
        }
        private MapeadorDeMenuApp ObtenhaMapeador()
        {
            if (Mapeador == null) { Mapeador = new MapeadorDeMenuApp(); }
            return Mapeador;
        }
    }
}
