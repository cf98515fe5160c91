/*
 * Mirrors user-group notifications locally. Inclusions and alterations parse the payload into a
 * group with its member users and save both. Exclusions remove the group named by Chave.
 */
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeGrupo
    {
        public static GerenteDeAlteracaoDeGrupo ObtenhaGerente()
        {
            GerenteDeAlteracaoDeGrupo G = new GerenteDeAlteracaoDeGrupo();
            return G;
        }

        public void Processe(NotificacaoApp N)
        {
            // Type values other than the three handled ones are ignored.
            switch (N.TipoAlteracao)
            {
                case ((int) Enumeradores.TipoAlteracao.Inclusao):
                    TrateAlteracaoDeGrupo(N);
                    break;

                case ((int) Enumeradores.TipoAlteracao.Alteracao):
                    TrateAlteracaoDeGrupo(N);
                    break;

                 case ((int) Enumeradores.TipoAlteracao.Exclusao):
                    TrateExclusaoDeGrupo(N);
                    break;
               
            }
        }

        private void TrateExclusaoDeGrupo(NotificacaoApp N)
        {
            // The second argument is passed as true on every exclusion.
            ServicoDeGrupo.ObtenhaServico().TrateExclusaoDeGrupo(N.Chave, true);
        }

        private void TrateAlteracaoDeGrupo(NotificacaoApp N)
        {
            GrupoApp GApp = GrupoApp.JsonToGrupoApp(N.Objeto.ToString());
            // A payload that parses to null is skipped without error.
            if (GApp != null)
            {
                ServicoDeGrupo.ObtenhaServico().SalveGrupo(GApp.ToGrupo(), GApp.ToListUsersGrupo());
            }
        }
    }
}
