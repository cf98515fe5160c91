using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro.WebServiceSoap
{
    /// <summary>
    /// Questionários e respostas pelo web service SOAP: o conjunto de métodos do WebserviceRest.WebServiceChecklist.
    /// </summary>
    public class WebServiceChecklist
    {
        public static async Task RespondaChecklistAsync(Resposta resposta, bool StopSeErro = false)
        {
            Exception excpErro = null;
            try
            {
                ServicoDeChecklist.ObtenhaServico().AtualizeEnviandoRespostaServer(resposta.CodigoPergunta, true, resposta.Id);

                // A assinatura sobe uma vez só: com a url já guardada ela vai como está.
                if (resposta.Pergunta?.TipoResposta == (int)Enumeradores.TipoResposta.Assinatura
                    && string.IsNullOrWhiteSpace(resposta.DescricaoResposta)
                    && await resposta.FotoStreamAsync() != null)
                {
                    resposta.DescricaoResposta = await UtilAwsS3.UploadFileAsync(await resposta.FotoStreamAsync(), Enumeradores.AnexoPara.Tarefa, ".png");
                    ServicoDeChecklist.ObtenhaServico().AtualizeUrlPerguntaTipoAssinatura(resposta);
                }

                await UtilWs.InvoqueSoapAsync("RespondaPergunta",
                    (ws, cb) => ws.BeginRespondaPergunta(UtilAmbiente.idApp, resposta.CodigoCheckList, resposta.CodigoPergunta, resposta.CodigoTarefaAbs,
                        UtilData.DateToDateApi(resposta.Data), resposta.DescricaoResposta, resposta.Observacao, resposta.Id, resposta.CodigoEquipamento, cb, null),
                    (ws, r) => ws.EndRespondaPergunta(r));

                ServicoDeChecklist.ObtenhaServico().AtualizePerguntaRespondida(resposta);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro)
                    excpErro = ex;
            }
            finally
            {
                ServicoDeChecklist.ObtenhaServico().AtualizeEnviandoRespostaServer(resposta.CodigoPergunta, false, resposta.Id);
            }

            if (excpErro != null)
                throw excpErro;
        }

        public static async Task ExcluaItemChecklistAsync(Resposta resposta, bool StopSeErro = false)
        {
            try
            {
                await UtilWs.InvoqueSoapAsync("ExcluaRespostaByIdDoItem",
                    (ws, cb) => ws.BeginExcluaRespostaByIdDoItem(UtilAmbiente.idApp, ParaRespostaApp(resposta), cb, null),
                    (ws, r) => { ws.EndExcluaRespostaByIdDoItem(r); return true; });

                ServicoDeChecklist.ObtenhaServico().ExcluaRespostaChecklist(resposta, false, false);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro)
                    throw;
            }
        }

        private static RespostaApp ParaRespostaApp(Resposta resposta)
        {
            return new RespostaApp()
            {
                CodigoResposta = 0,
                CodigoTarefa = resposta.CodigoTarefaAbs,
                CodigoChecklist = resposta.CodigoCheckList,
                CodigoPergunta = resposta.CodigoPergunta,
                Data = resposta.Data,
                Resposta = resposta.DescricaoResposta,
                ItemID = resposta.Id,
                Observacao = resposta.Observacao,
                CodigoEquipamento = resposta.CodigoEquipamento,
                Excluida = resposta.Excluida
            };
        }

        /// <summary>
        /// Envia de uma vez as fotos de uma pergunta: as excluídas ficam fora da lista, que substitui a do servidor.
        /// </summary>
        public static async Task RespondaPerguntaComFotoAsync(long codigoTarefa, long codigoCheckList, long codigoPergunta, string itemId, List<Resposta> respostas, bool ehAlteracao = false)
        {
            if (respostas == null || respostas.Any() == false)
                return;

            var servico = ServicoDeChecklist.ObtenhaServico();
            servico.AtualizeEnviandoRespostaServer(respostas, true);
            try
            {
                var listaParaEnviar = new List<RespostaApp>();
                foreach (Resposta resposta in respostas.Where(x => x.Excluida == false))
                {
                    if (string.IsNullOrWhiteSpace(resposta.DescricaoResposta))
                    {
                        string urlFoto = await UtilAwsS3.UploadFileAsync(
                            await UtilAnexo.ObtenhaStreamAsync(resposta.PathFoto), Enumeradores.AnexoPara.Tarefa, Path.GetExtension(resposta.PathFoto));
                        resposta.DescricaoResposta = urlFoto;
                        servico.AtualizeUrlFoto(resposta, urlFoto);
                    }
                    listaParaEnviar.Add(ParaRespostaApp(resposta));
                }

                await UtilWs.InvoqueSoapAsync("RespondaPerguntaComFoto",
                    (ws, cb) => ws.BeginRespondaPerguntaComFoto(UtilAmbiente.idApp, codigoTarefa, codigoCheckList, codigoPergunta, itemId, listaParaEnviar.ToArray(), ehAlteracao, cb, null),
                    (ws, r) => ws.EndRespondaPerguntaComFoto(r));

                foreach (Resposta respostaSincronizada in respostas)
                    servico.AtualizePerguntaRespondida(respostaSincronizada);

                foreach (Resposta respostaSincronizada in respostas.Where(x => x.Excluida && x.SequencialFoto > 0))
                    servico.ExcluaRespostaChecklistFoto(respostaSincronizada, false, false);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                servico.AtualizeEnviandoRespostaServer(respostas, false);
            }
        }

        public static Task RespondaPerguntaComFotoExcluidaAsync(long codigoTarefa, long codigoCheckList, long codigoPergunta, string itemId, List<Resposta> respostas, bool ehAlteracao) =>
            RespondaPerguntaComFotoAsync(codigoTarefa, codigoCheckList, codigoPergunta, itemId, respostas, ehAlteracao);

        static readonly TimeSpan LockCarregaQuestTimeout = TimeSpan.FromMinutes(1);
        static readonly SemaphoreSlim LockCarregaQuest = new SemaphoreSlim(1);

        /// <summary>
        /// Baixa os questionários em lotes a partir do último recebido; com todosQuestionarios baixa todos de novo.
        /// </summary>
        public static async Task<bool> CarregueCheckLists(TimeSpan? Timeout = null, bool todosQuestionarios = false)
        {
            if (!await LockCarregaQuest.WaitAsync(LockCarregaQuestTimeout)) return false;
            try
            {
                long UltimoID = todosQuestionarios ? 0 : UtilAmbiente.Ambiente.UltimoIDChecklistFromServer;
                while (true)
                {
                    var Lista = await UtilWs.InvoqueSoapAsync("GetChecklistsLote",
                        (ws, cb) => ws.BeginGetChecklistsLote(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, UltimoID, cb, null),
                        (ws, r) => ws.EndGetChecklistsLote(r), Timeout);

                    if (Lista == null || Lista.Length == 0)
                        break;

                    SalveCheckLists(Lista);
                    UltimoID = Lista[Lista.Length - 1].Codigo;
                    ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIDAbsChecklistFromServer(UltimoID);
                }

                ServicoDeAmbiente.ObtenhaServico().AtualizeCheckListsSincronizados();
                CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadQuestionarios);
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                LockCarregaQuest.Release();
            }
            return false;
        }

        public static async Task<bool> CarregueChecklistByCodigoAsync(long CodigoChecklist)
        {
            try
            {
                var Lista = await UtilWs.InvoqueSoapAsync("GetChecklist",
                    (ws, cb) => ws.BeginGetChecklist(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, CodigoChecklist, cb, null),
                    (ws, r) => ws.EndGetChecklist(r));

                SalveCheckLists(Lista ?? new CheckListApp[0]);
                return Lista != null && Lista.Length > 0;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }

        public static async Task<bool> CarregueItensPerguntaQuestionarioAsync(long CodigoPergunta)
        {
            try
            {
                var Itens = await UtilWs.InvoqueSoapAsync("GetItensPerguntaQuestionario",
                    (ws, cb) => ws.BeginGetItensPerguntaQuestionario(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, CodigoPergunta, cb, null),
                    (ws, r) => ws.EndGetItensPerguntaQuestionario(r));

                var Checklist = new ObjetosJSON.ChecklistApp() { ItensResposta = UtilWs.ConvertaSoap<List<ObjetosJSON.ItemRespostaApp>>(Itens ?? new ItemRespostaApp[0]) };
                ServicoDeChecklist.ObtenhaServico().SalveItensPergunta(CodigoPergunta, Checklist.ToListItemResposta());
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }

        private static void SalveCheckLists(CheckListApp[] Lista)
        {
            foreach (var CheckApp in Lista.Select(UtilWs.ConvertaSoap<ObjetosJSON.ChecklistApp>))
            {
                ServicoDeChecklist.ObtenhaServico().SalveCheckList(CheckApp.ToChecklist(), CheckApp.ToListaPerguntaRelacionada(),
                    CheckApp.ToListPergunta(), CheckApp.ToListItemResposta());
            }
        }
    }
}
