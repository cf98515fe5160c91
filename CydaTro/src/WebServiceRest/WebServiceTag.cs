/*
 * Downloads tags from the web service, converts them all, saves them together locally and marks
 * tags as synchronized. Returns true on success and false after logging any failure.
 */
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CydaTro.WebserviceRest {
    public class WebServiceTag
    {
        public static async Task<bool> CarregueTagsAsync()
        {
            try
            {
                var listaTag = await UtilWs.ObtenhaUtil().InvokeAsync<List<TagApp>>("obtenhatags", new ParamWsGenerico());

                List<Objetos.Tag> listaNovaTags = new List<Objetos.Tag>();
                foreach (var tagAppItem in listaTag)
                {
                    listaNovaTags.Add(tagAppItem.ToTag());
                }
                // Saving starts only after every tag has converted, so a conversion error means
                // SalveTagsFromServer and the sync flag are never reached.
                ServicoDeTag.ObtenhaServico().SalveTagsFromServer(listaNovaTags);

                ServicoDeAmbiente.ObtenhaServico().AtualizeTagsSincronizadas();

                return true;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                return false;
            }
        }
    }
}
