/*
 * Downloads and applies the changes queued on the device as pending. SyncAsync reads the pending
 * list. For each entry, GetProcesseAlteracaoFromServerAsync fetches the change as JSON and passes
 * it to UtilNotificacaoRemota for processing, and then the entry is removed.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CydaTro.WebServiceRest
{
    public class WebServiceAlteracaoPendente
    {
        private static Object Lock { get; set; }
        static WebServiceAlteracaoPendente() { Lock = new object(); }

        public static async Task SyncAsync()
        {
            try
            {
                List<AlteracaoPendente> pendentes = ServicoDeAlteracaoPendente.Instancia.ObtenhaAlteracoesPendentes();

                //Processa as tarefas que tem alterações pendentes de download
                foreach(var alteracao in pendentes)
                {
                    await GetProcesseAlteracaoFromServerAsync(alteracao);
                    // Removal happens only after the fetch and processing have returned. A failure
                    // jumps to the catch and leaves this entry and all later ones queued.
                    ServicoDeAlteracaoPendente.Instancia.RemovaAlteracaoPendente(alteracao.CodigoAlteracao);
                }
            }
            catch (Exception Excecao) { UtilExcessao.TrateExcessao(Excecao, false); }
        }

        public static async Task GetProcesseAlteracaoFromServerAsync(AlteracaoPendente A)
        {
            //Obtenha a tarefa em JSON da ALTERACAO e processe esse JSON resgatado de acordo com as regras
            string JsonInfos = await UtilWs.ObtenhaUtil().InvokeAsync<string>("alteracaotojson", new CydaTro.ParametrosWs.ParamWsGenerico() { ValorLong = A.CodigoAlteracao});
            // A null or empty reply is skipped but still counts as done, so the caller removes the
            // entry.
            if (!String.IsNullOrEmpty(JsonInfos))
            {
                await UtilNotificacaoRemota.ProcessaDadosDoServidorAsync(new List<string>() { JsonInfos }, "soap");
            }
        }
    }
}
