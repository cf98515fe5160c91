/*
 * Sends checklist answers to the web service and loads the server's checklists into local storage.
 * RespondaChecklistAsync sends one answer, uploading a signature image to S3 first when needed.
 * ExcluaItemChecklistAsync deletes an answer on the server before deleting the local copy.
 * RespondaPerguntaComFotoAsync uploads missing photos and sends a batch in one request. The send
 * methods flag answers as in transit and clear the flag in finally, and errors are reported
 * through UtilExcessao.
 */
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro.WebserviceRest
{
    public class WebServiceChecklist
    {
        public static async Task RespondaChecklistAsync(Resposta resposta, bool StopSeErro = false)
        {
            Exception excpErro = null;
            try
            {
                // The in-transit flag is set before any work and is cleared in finally whether the
                // send succeeds or fails.
                ServicoDeChecklist.ObtenhaServico().AtualizeEnviandoRespostaServer(resposta.CodigoPergunta, true, resposta.Id);

                // The upload happens only for a signature-type question with no URL in
                // DescricaoResposta yet and an image stream present. A null Pergunta fails the
                // first check.
                if (resposta.Pergunta?.TipoResposta == (int)Enumeradores.TipoResposta.Assinatura
                    && string.IsNullOrWhiteSpace(resposta.DescricaoResposta)
                    && await resposta.FotoStreamAsync() != null)
                {
                    // The returned S3 URL becomes the description and is saved locally before the
                    // server call. If that call then fails, a retry skips the upload.
                    resposta.DescricaoResposta =
                        await UtilAwsS3.UploadFileAsync(
                            await resposta.FotoStreamAsync(), Enumeradores.AnexoPara.Tarefa, ".png");
                    ServicoDeChecklist.ObtenhaServico().AtualizeUrlPerguntaTipoAssinatura(resposta);
                }

                await UtilWs.ObtenhaUtil().InvokeAsync("respondapergunta", resposta.ToParamWsResposta());
                // The answer is marked answered only after the server call returns without error.
                ServicoDeChecklist.ObtenhaServico().AtualizePerguntaRespondida(resposta);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro)
                {
                    // The exception is kept and thrown after finally has cleared the flag. With
                    // StopSeErro false, the error is only reported and the method completes
                    // normally.
                    excpErro = ex;
                }
            }
            finally
            {
                ServicoDeChecklist.ObtenhaServico().AtualizeEnviandoRespostaServer(resposta.CodigoPergunta, false, resposta.Id);
            }
            if (excpErro != null)
            {
                throw excpErro;
            }
        }

        public static async Task ExcluaItemChecklistAsync(Resposta resposta, bool StopSeErro = false)
        {
            try
            {
                // Chave, ValorLong and ValorStr carry the answer's task code, question code and
                // item Id.
                await UtilWs.ObtenhaUtil().InvokeAsync("excluaresposta", new ParamWsGenerico()
                {
                    Chave = resposta.CodigoTarefaAbs,
                    ValorLong = resposta.CodigoPergunta,
                    ValorStr = resposta.Id
                });
                // The local answer is deleted only after the server call succeeds, so on failure
                // it stays.
                ServicoDeChecklist.ObtenhaServico().ExcluaRespostaChecklist(resposta, false, false);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro)
                {
                    throw;
                }
            }
        }

        public static async Task RespondaPerguntaComFotoAsync(List<Resposta> respostas, bool ehAlteracao)
        {
            // Null or empty input returns before any answer is flagged.
            if (respostas == null || respostas.Any() == false)
            {
                return;
            }
            var servico = ServicoDeChecklist.ObtenhaServico();
            servico.AtualizeEnviandoRespostaServer(respostas, true);
            try
            {
                var listaParaEnviar = new List<RespostaApp>();
                foreach (Resposta resposta in respostas)
                {
                    // Answers marked Excluida are left out of the request, but they still reach
                    // the loops that follow it.
                    if (resposta.Excluida == false)
                    {
                        // An empty description means the photo at PathFoto has no URL yet. Its
                        // file extension is reused for the S3 object, and the URL is saved locally
                        // at once, so a later failure in the batch does not repeat finished
                        // uploads.
                        if (string.IsNullOrWhiteSpace(resposta.DescricaoResposta))
                        {
                            string urlFoto = await UtilAwsS3.UploadFileAsync(
                                await UtilAnexo.ObtenhaStreamAsync(resposta.PathFoto), Enumeradores.AnexoPara.Tarefa, Path.GetExtension(resposta.PathFoto));
                            resposta.DescricaoResposta = urlFoto;
                            ServicoDeChecklist.ObtenhaServico().AtualizeUrlFoto(resposta, urlFoto);
                        }
                        listaParaEnviar.Add(new RespostaApp()
                        {
                            CodigoResposta = 0,
                            CodigoTarefa = resposta.CodigoTarefaAbs,
                            CodigoChecklist = resposta.CodigoCheckList,
                            CodigoPergunta = resposta.CodigoPergunta,
                            Data = resposta.Data,
                            Resposta = resposta.DescricaoResposta,
                            ItemID = resposta.Id,
                            Observacao = resposta.Observacao,
                            CodigoEquipamento = resposta.CodigoEquipamento
                        });
                    }
                }
                var param = new ParamWsRespostaChkComFoto(listaParaEnviar, ehAlteracao);
                await UtilWs.ObtenhaUtil().InvokeAsync("respondaChecklistComFoto", param);
                // Once the single request succeeds, every answer in the input is marked answered,
                // excluded ones included.
                foreach (Resposta respostaSincronizada in respostas)
                {
                    ServicoDeChecklist.ObtenhaServico().AtualizePerguntaRespondida(respostaSincronizada);
                }
                // Excluded answers with a positive SequencialFoto then have their local photo
                // record removed.
                foreach (Resposta respostaSincronizada in respostas.Where(x => x.Excluida && x.SequencialFoto > 0))
                {
                    ServicoDeChecklist.ObtenhaServico().ExcluaRespostaChecklistFoto(respostaSincronizada, false, false);
                }
            }
            catch (Exception ex)
            {
                // Errors are never rethrown here, so the caller cannot tell a failed batch from a
                // sent one.
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                servico.AtualizeEnviandoRespostaServer(respostas, false);
            }
        }

        static readonly TimeSpan LockCarregaQuestTimeout = TimeSpan.FromMinutes(1);
        static readonly SemaphoreSlim LockCarregaQuest = new SemaphoreSlim(1);
        /// <summary>
        /// Timeout, when given, applies only to the web service call and not to the one-minute lock
        /// wait.
        /// </summary>
        public static async Task<bool> CarregueChecklistsFromServerAsync(TimeSpan? Timeout = null)
        {
            // When the wait times out after one minute, the download is skipped and false is
            // returned.
            if (!await LockCarregaQuest.WaitAsync(LockCarregaQuestTimeout))
            {
                return false;
            }
            try
            {
                List<ChecklistApp> items = await UtilWs.ObtenhaUtil().InvokeAsync<List<ChecklistApp>>("obtenhatodoschecklists",
                    new ParamWsGenerico(), Timeout);
                foreach (var CheckApp in items)
                {
                    // Each downloaded checklist is split into the checklist, its related
                    // questions, its questions and its answer items, and all of them are saved
                    // together.
                    var Checklist = CheckApp.ToChecklist();
                    var Lista_PerguntaRelacionada = CheckApp.ToListaPerguntaRelacionada();
                    var ListPergunta = CheckApp.ToListPergunta();
                    var ListItemResposta = CheckApp.ToListItemResposta();
                    ServicoDeChecklist.ObtenhaServico().SalveCheckList(Checklist, Lista_PerguntaRelacionada, ListPergunta, ListItemResposta);
                }

                // Only after every checklist is saved is the sync marked done and the
                // end-of-download event raised. An exception midway skips both and returns false.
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
                // This finally is reached only after the lock was obtained, so Release never runs
                // without a matching wait.
                LockCarregaQuest.Release();
            }
            return false;
        }
    }
}
