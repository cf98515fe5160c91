/*
 * Downloads the groups from the web service, saves each group with its user list locally, and then
 * marks groups as synchronized; any failure is logged and leaves the flag unset.
 */
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CydaTro.WebserviceRest
{
    public class WebServiceGrupo
    {
        public static async Task DescarreGruposAsync()
        {
            try
            {
                var listaContatos = await UtilWs.ObtenhaUtil().InvokeAsync<List<GrupoApp>>("obtenhagrupos", new ParamWsGenerico());

                foreach (var grupo in listaContatos)
                {
                    // Groups are saved one at a time, so an exception midway leaves earlier groups
                    // stored and the rest unsaved.
                    ServicoDeGrupo.ObtenhaServico().SalveGrupo(grupo.ToGrupo(), grupo.ToListUsersGrupo());
                }

                ServicoDeAmbiente.ObtenhaServico().AtualizeGruposSincronizados();
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
