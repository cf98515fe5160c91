/*
 * Mirrors client-group notifications. Inclusions and alterations build a GrupoDeCliente from the
 * payload and hand it to ServicoDeCliente. Exclusions pass Chave to its group-removal call.
 */
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeGrupoDeClientes
    {
        /// <summary>
        /// Each call returns a new instance; no state is kept between notifications.
        /// </summary>
        public static GerenteDeAlteracaoDeGrupoDeClientes ObtenhaGerente()
        {
            GerenteDeAlteracaoDeGrupoDeClientes G = new GerenteDeAlteracaoDeGrupoDeClientes();
            return G;
        }

        public void Processe(NotificacaoApp N)
        {
            // Inclusion and alteration are handled identically; other type values do nothing.
            switch (N.TipoAlteracao)
            {
                case ((int) Enumeradores.TipoAlteracao.Inclusao):
                    TrateInclusaoAlteracaoGrupoCliente(N);
                    break;

                case ((int) Enumeradores.TipoAlteracao.Alteracao):
                    TrateInclusaoAlteracaoGrupoCliente(N);
                    break;

                case ((int) Enumeradores.TipoAlteracao.Exclusao):
                    TrateExclusaoGrupoCliente(N);
                    break;
            }
        }

        private void TrateExclusaoGrupoCliente(NotificacaoApp N)
        {
            ServicoDeCliente.ObtenhaServico().TrateExclusaoGrupoCliente(N.Chave);
        }

        private void TrateInclusaoAlteracaoGrupoCliente(NotificacaoApp N)
        {
            GrupoClienteApp GCApp = GrupoClienteApp.JsonToGrupoClienteApp(N.Objeto.ToString());
            // A null parse is skipped.
            if (GCApp != null)
            {
                // Only Codigo and Descricao are copied from the payload into the new group.
                ServicoDeCliente.ObtenhaServico().TrateNovoGrupoDeCliente(new GrupoDeCliente {Codigo = GCApp.Codigo, Descricao = GCApp.Descricao });
            }
        }
    }
}
