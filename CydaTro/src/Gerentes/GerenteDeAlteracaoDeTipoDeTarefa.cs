/*
 * Handles task-type change notifications. TipoAlteracao 1 or 2 reloads every task type through the
 * task service without reading the payload. Any other value deletes the type whose key the
 * notification carries.
 */
using CydaTro.WebserviceRest;
using CydaTro.ObjetosJSON;
using CydaTro.Objetos;
using CydaTro.Servicos;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeTipoDeTarefa
    {
        public static GerenteDeAlteracaoDeTipoDeTarefa ObtenhaGerente()
        {
            return new GerenteDeAlteracaoDeTipoDeTarefa();
        }

        public void Processe(NotificacaoApp N)
        {
            if (N.TipoAlteracao == 2 || N.TipoAlteracao == 1)
            {
                ServicoDeTarefa.ObtenhaServico().RecarregueTiposDeTarefa();
            }
            else //Deleção
            {
                ServicoDeTarefa.ObtenhaServico().ExcluaTipoTarefa(N.Chave);
            }
        }
    }
}
