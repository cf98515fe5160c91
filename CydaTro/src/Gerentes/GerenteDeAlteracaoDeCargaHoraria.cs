/*
 * Applies server notifications about work-hour schedules to local storage. Inclusions and
 * alterations parse the JSON payload into CargaHoraria rows and save them. Exclusions, and
 * payloads that parse to an empty list, clear the stored schedule. After dispatching, Processe
 * raises an alteration event and a location request.
 */
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using System.Collections.Generic;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeCargaHoraria
    {
        /// <summary>
        /// Each call returns a new instance; no state is kept between notifications.
        /// </summary>
        public static GerenteDeAlteracaoDeCargaHoraria ObtenhaGerente()
        {
            GerenteDeAlteracaoDeCargaHoraria G = new GerenteDeAlteracaoDeCargaHoraria();
            return G;
        }

        public void Processe(NotificacaoApp N)
        {
            switch (N.TipoAlteracao)
            {
                // Inclusion and alteration share one path. A value matching no case skips storage
                // but still reaches the two events below.
                case ((int) Enumeradores.TipoAlteracao.Inclusao):
                    TrateAlteracaoDeCargaHoraria(N);
                    break;

                case ((int) Enumeradores.TipoAlteracao.Alteracao):
                    TrateAlteracaoDeCargaHoraria(N);
                    break;

                case ((int) Enumeradores.TipoAlteracao.Exclusao):
                    TrateExclusaoDeCargaHoraria(N);
                    break;
            }
            CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.CargaHoraria);
            CentralDeEventos.LanceEventoSolicitacaoLocalizacao(Enumeradores.RazaoSolicitacaoPosicao.Alteracoes);
        }

        private void TrateAlteracaoDeCargaHoraria(NotificacaoApp N)
        {
            List<CargaHorariaApp> ListaCargaHorariaApp = CargaHorariaApp.JsonToCargaHorariaApp(N.Objeto.ToString());
            // An empty list is handled as an exclusion, so a payload of [] clears the stored
            // schedule instead of saving nothing.
            if (ListaCargaHorariaApp.Count > 0)
            {
                List<CargaHoraria> Lista = new List<CargaHoraria>();
                foreach (var item in ListaCargaHorariaApp)
                {
                    // The owner is always the logged-in user's Codigo, never a value taken from
                    // the payload.
                    Lista.Add(new CargaHoraria(item.Codigo, UtilAmbiente.UserLogado.Codigo, item.Dia, item.Inicio, item.Fim, item.InicioIntervalo, item.FimIntervalo));
                }
                ServicoDeUsuario.ObtenhaServico().SalveCargaHoraria(Lista);
            }
            else
                TrateExclusaoDeCargaHoraria(N);
        }

        private void TrateExclusaoDeCargaHoraria(NotificacaoApp N)
        {
            ServicoDeUsuario.ObtenhaServico().ExcluaCargaHoraria();
        }
    }
}
