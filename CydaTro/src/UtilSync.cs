/*
 * Runs the app's background sync of tasks, expenses, GPS, clients, user, audit, budgets, pending
 * changes, equipment, products and services, picking REST or SOAP web services by
 * UtilAmbiente.ehOnPremise. SincronizeAsync is the entry point: it tries to reconnect MQTT through
 * the facade handed to the constructor, checks PodeSincronizar, runs a manual task sync on iOS,
 * calls TasksPrepare and then SincronizeAppEquipeAsync. That method starts each area's job and
 * keeps its Task in the static _tasks dictionary, so an area still running is not started a second
 * time. All fields are static and shared: the last run time limits rounds to one per five minutes,
 * and two flags keep the manual task sync steps from overlapping. SincronizeDadosSeguroAsync runs
 * the same kind of jobs one after another and reports whether all succeeded, while the last
 * methods reset attachment flags in the local database and compare local attachment counts with an
 * HTTP endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Servicos;
using FenraVex.Interfaces;
using FenraVex.Objetos;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;

public class UtilSync
{
    /// <summary>
    /// Keys of _tasks, one per sync area; each names the slot that holds that area's latest job.
    /// </summary>
    private const string TAREFAS = "TAREFAS";
    private const string GPS = "GPS";
    private const string DESPESAS = "DESPESAS";
    private const string CLIENTES = "CLIENTES";
    private const string USUARIO = "USUARIO";
    private const string AUDITORIA = "AUDITORIA";
    private const string ORCAMENTO = "ORCAMENTO";
    private const string EQUIPAMENTOS = "EQUIPAMENTOS";
    private const string ALTERACOESPEDENTES = "ALTERACOESPEDENTES";
    private const string PRODUTOS = "PRODUTOS";
    private const string SERVICOS = "SERVICOS";
    /// <summary>
    /// Latest job per area, created once by TasksPrepare; SincronizeAppEquipeAsync indexes it
    /// directly, so TasksPrepare has to run first.
    /// </summary>
    private static Dictionary<string, Task> _tasks;
    /// <summary>
    /// Minimum gap between sync rounds, compared against _ultimaExecucao.
    /// </summary>
    private static TimeSpan _waitTime = TimeSpan.FromMinutes(5);
    /// <summary>
    /// Starts at DateTime.MinValue, so the first PodeSincronizar check passes; it is set when a
    /// round begins in SincronizeAppEquipeAsync.
    /// </summary>
    private static DateTime _ultimaExecucao;
    /// <summary>
    /// Static, so the last UtilSync built decides which facade every static call uses; while null,
    /// the MQTT reconnect is skipped.
    /// </summary>
    private static IMqttServiceFacade _mqttServiceFacade;
    /// <summary>
    /// One client for every attachment-count request; PostNumeroDeTarefaAsync replaces its
    /// Authorization header before each call.
    /// </summary>
    private static readonly HttpClient httpClient = new HttpClient();
    /// <summary>
    /// Read on each use, so the environment variable can change the endpoint; the task number is
    /// appended directly to it.
    /// </summary>
    private static string apiUrl => Environment.GetEnvironmentVariable("QUAROTRO_URL_ANEXOS") ?? "https://api.sistema.example/tarefas/quantidade-anexos/";
    /// <summary>
    /// Set while GetTarefasJsonAsync runs in SincronizeTarefasManual, so an overlapping call skips
    /// that step.
    /// </summary>
    private static bool SyncTarefaManual = false;
    /// <summary>
    /// Set while the iOS manual task sync runs, so a second SincronizeAsync call in that window
    /// does not start it again.
    /// </summary>
    private static bool SincronizeTarefasManualIOS = false;

    /// <summary>
    /// Only stores the facade in the static field; the sync methods themselves are static.
    /// </summary>
    public UtilSync(IMqttServiceFacade mqttServiceFacade)
    {
        _mqttServiceFacade = mqttServiceFacade;
    }

    public static async Task SincronizeAsync([System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        try
        {
            // An MQTT connect failure is reported and then ignored, so data sync still goes ahead.
            if (_mqttServiceFacade != null && !_mqttServiceFacade.IsConnected())
            {
                await _mqttServiceFacade.ConnectAsync().ConfigureAwait(false);
            }
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }
        
        try
        {
            // Returns early when logged out, offline, or within five minutes of the last round.
            if (!PodeSincronizar())
                return;

            // On iOS the manual task sync runs first, then a "Refresh" message is sent so
            // listeners can reload the task list.
            if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.IOS
                && !SincronizeTarefasManualIOS)
            {   
                SincronizeTarefasManualIOS = true;
                await UtilSync.SincronizeTarefasManual(false,false);

                // App recarregar View, Atualizar lista nova
                Xamarin.Forms.MessagingCenter.Send<String>("refresh", "Refresh");
                SincronizeTarefasManualIOS = false;
            }

            // Must run before SincronizeAppEquipeAsync, which reads _tasks by key.
            TasksPrepare();

            await CydaTro.WebServiceSoap.WebServiceLogin.FinalizeLoginAssync(UtilAmbiente.UserLogado);
            await SincronizeAppEquipeAsync();
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }
    }

    private static void TasksPrepare()
    {
        if (_tasks == null)
        {
            _tasks = new Dictionary<string, Task>
            {
                { TAREFAS, null },
                { GPS , null},
                { DESPESAS, null },
                { CLIENTES, null },
                { USUARIO, null },
                { AUDITORIA, null },
                { ORCAMENTO, null },
                { EQUIPAMENTOS, null},
                { ALTERACOESPEDENTES, null },
                { PRODUTOS, null},
                { SERVICOS, null}
            };
        }
    }

    /// <summary>
    /// Starts one job per area unless that area's previous job is still pending, stamps the round
    /// time, then waits for every stored job; the first round fills every slot, so Task.WhenAll
    /// never sees a null entry.
    /// </summary>
    public static async Task SincronizeAppEquipeAsync()
    {
        try
        {
            if (!PodeSincronizar())
                return;

            // While a questionnaire is open without automatic saving, the round is skipped if
            // under five minutes have passed since the last one and an analytics event records the
            // skip.
            if (UtilAmbiente.ObterEstaEmQuestionario() && !UtilAmbiente.Ambiente.SalvamentoAutomaticoQuestionario)
            {
                if ((DateTime.UtcNow - _ultimaExecucao) < _waitTime)
                {
                    try
                    {
                        Analytics.TrackEvent("Pulou sincronização as : " + DateTime.UtcNow.ToString("dd/MM/yy hh:mm:ss"));
                        return;
                    }
                    catch (Exception e)
                    {
                        UtilExcessao.TrateExcessao(e,false);
                        return;
                    }
                }
            }

            // Stamped before any job starts, so the next round is blocked for five minutes even if
            // the jobs are slow or fail.
            _ultimaExecucao = DateTime.UtcNow;

            // A job that has completed, faulted or been cancelled counts as not in progress and is
            // replaced by a new one.
            if (!IsProgress(_tasks[TAREFAS]))
            {
                Prepare(_tasks[TAREFAS]);
                _tasks[TAREFAS] = SincronizeTarefas(false);
            } 

            if (!IsProgress(_tasks[DESPESAS]))
            {
                Prepare(_tasks[DESPESAS]);
                _tasks[DESPESAS] = SincronizeDespesas();
            }
                
            if (!IsProgress(_tasks[GPS]))
            {
                Prepare(_tasks[GPS]);
                _tasks[GPS] = SincronizeGps();
            }

            if (!IsProgress(_tasks[CLIENTES]))
            {
                Prepare(_tasks[CLIENTES]);
                _tasks[CLIENTES] = SincronizeClientes();
            }
            
            if (!IsProgress(_tasks[USUARIO]))
            {
                Prepare(_tasks[USUARIO]);
                _tasks[USUARIO] = SincronizeUsuario();
            }
                
            if (!IsProgress(_tasks[AUDITORIA]))
            {
                Prepare(_tasks[AUDITORIA]);
                _tasks[AUDITORIA] = SincronizeAuditoria();
            }
                
            if (!IsProgress(_tasks[ORCAMENTO]))
            {
                Prepare(_tasks[ORCAMENTO]);
                _tasks[ORCAMENTO] = SincronizeOrcamentos();
            }
            
            if (!IsProgress(_tasks[ALTERACOESPEDENTES]))
            {
                Prepare(_tasks[ALTERACOESPEDENTES]);
                _tasks[ALTERACOESPEDENTES] = ProcesseAlteracoesPendentesAsync();
            }

            if (!IsProgress(_tasks[EQUIPAMENTOS]))
            {
                Prepare(_tasks[EQUIPAMENTOS]);
                _tasks[EQUIPAMENTOS] = SincronizeEquipamentos();
            }

            if (!IsProgress(_tasks[PRODUTOS]))
            {
                Prepare(_tasks[PRODUTOS]);
                _tasks[PRODUTOS] = SincronizeProdutos();
            }

            if (!IsProgress(_tasks[SERVICOS]))
            {
                Prepare(_tasks[SERVICOS]);
                _tasks[SERVICOS] = SincronizeServicos();
            }

            // Also waits for jobs left running from an earlier round, since their tasks stay in
            // the dictionary.
            await Task.WhenAll(_tasks.Values);
        }
        catch (Exception)
        {
        }
    }

    private static void Prepare(Task task)
    {
        task = null;
    }

    /// <summary>
    /// Example: a round that began 3 minutes ago gives 3 &lt; 5 minutes, so false; after 6 minutes,
    /// 6 &gt; 5 gives true, if also logged in and connected.
    /// </summary>
    private static bool PodeSincronizar()
    {
        var waitTime = DateTime.UtcNow - _ultimaExecucao;

        return UtilAmbiente.Logado
               && UtilAmbiente.EstaConectado()
               && waitTime > _waitTime;
    }

    /// <summary>
    /// Pending states count as in progress; an async method's task sits in WaitingForActivation
    /// until it finishes, and a null task counts as idle.
    /// </summary>
    private static bool IsProgress(Task task)
    {
        try
        {
            if (task == null)
                return false;

            if (task.Status == TaskStatus.Running ||
                task.Status == TaskStatus.WaitingForActivation ||
                task.Status == TaskStatus.WaitingToRun)
            {
                return true;
            }

            return false;
        }
        catch
        {
            return false;
        }
    }


    /// <summary>
    /// On-premise users sync equipment over REST, others over SOAP; any exception is reported and
    /// gives false.
    /// </summary>
    private static async Task<bool> SincronizeEquipamentos()
    {
        try
        {
            if (UtilAmbiente.ehOnPremise)
            {
                return await CydaTro.WebServiceRest.WebServiceEquipamento.SincronizeAsync(true);
            }

            return await CydaTro.WebServiceSoap.WebServiceEquipamento.SincronizeAsync(true);
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }

        return false;
    }

    /// <summary>
    /// SOAP only; any exception is reported and gives false.
    /// </summary>
    private static async Task<bool> SincronizeProdutos()
    {
        try
        {
            return await CydaTro.WebServiceSoap.WebServiceProduto.SincronizeAssync(true);
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }

        return false;
    }

    private static async Task<bool> SincronizeServicos()
    {
        try
        {
            return await CydaTro.WebServiceSoap.WebServiceServico.SincronizeAssync(true);
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }

        return false;
    }

    /// <summary>
    /// Runs the batch operations first, then syncs pending changes; with no catch here, a failure
    /// faults the stored task and surfaces at Task.WhenAll.
    /// </summary>
    private static async Task ProcesseAlteracoesPendentesAsync()
    {
        await CydaTro.Servicos.ServicoDeOperacaoEmLote.Instancia.ProcesseOperacoesAsync();

        if (UtilAmbiente.ehOnPremise)
        {
            // Caso o usuário esteja onPremise, o sync será feito por rest

            await CydaTro.WebServiceRest.WebServiceAlteracaoPendente.SyncAsync();
        }
        else
        {
            await CydaTro.WebServiceSoap.WebServiceAlteracaoPendente.SincronizeAsync();
        }
    }

    private static async Task SincronizeChats()
    {
        try
        {
            await CydaTro.Servicos.ServicoDeMensagemPrivada.ObtenhaServico()
                .SyncMsgRecebidasNaoNotificadasAsync();
            await CydaTro.Servicos.ServicoDeMensagemPrivada.ObtenhaServico()
                .SyncMsgVisualizadaRecebidaNaoNotificadaAsync();
            await CydaTro.Servicos.ServicoDeMensagemGrupo.ObtenhaServico().SyncMsgRecebidasAssync();
            await CydaTro.Servicos.ServicoDeMensagemGrupo.ObtenhaServico().SyncVisualizadasAsync();
            await CydaTro.Servicos.ServicoDeMensagemGrupo.ObtenhaServico().SyncStatusMsgsGrupoAssync();
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }
    }

    private static async Task<bool> SincronizeOrcamentos()
    {
        var sincronizado = false;

        try
        {
            if (UtilAmbiente.ehOnPremise)
            {
                sincronizado = await CydaTro.WebServiceRest.WebServiceProduto.SincronizeAsync(true);
            }
            else
            {
                sincronizado = await CydaTro.WebServiceSoap.WebServiceProduto.SincronizeAssync(true);
            }
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }

        return await Task.FromResult(sincronizado);
    }

    /// <summary>
    /// Chooses REST or SOAP as the other areas do; errors are reported, not rethrown.
    /// </summary>
    private static async Task SincronizeAuditoria()
    {
        try
        {
            if (UtilAmbiente.ehOnPremise)
            {
                await CydaTro.WebserviceRest.WebServiceAuditoriaApp.SincronizeAsync();
            }
            else
            {
                await CydaTro.WebServiceSoap.WebServiceAuditoriaApp.SincronizeAsync();
            }
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }
    }

    /// <summary>
    /// Public, so it can also be called outside a sync round; returns false after reporting any
    /// exception.
    /// </summary>
    public static async Task<bool> SincronizeClientes()
    {
        try
        {
            if (UtilAmbiente.ehOnPremise)
            {
                return await CydaTro.WebserviceRest.WebServiceCliente.SincronizeAsync(true);
            }

            return await CydaTro.WebServiceSoap.WebServiceCliente.SincronizeAsync(true);
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }

        return false;
    }

    /// <summary>
    /// True only when the task service sync finishes without throwing; stopSeErro is passed on to
    /// the service.
    /// </summary>
    public static async Task<bool> SincronizeTarefas(bool stopSeErro)
    {
        try
        {
            await ServicoDeTarefa.ObtenhaServico().SincronizeAsync(stopSeErro,false);
            return true;
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }
        return false;
    }
    /// <summary>
    /// Resets the task control flags, syncs with the syncManual flag, runs the service's manual
    /// sync, then fetches task JSON unless another call is already fetching it.
    /// </summary>
    public static async Task<bool> SincronizeTarefasManual(bool stopSeErro = false,bool syncManual = true)
    {
        try
        {
            ServicoDeTarefa servicoTarefa = ServicoDeTarefa.ObtenhaServico();
            
            servicoTarefa.ResetFlagsControleTarefa();
            
            await servicoTarefa.SincronizeAsync(stopSeErro, syncManual);

            await servicoTarefa.SincronizarTarefasManual();

            if (!SyncTarefaManual)
            {
                SyncTarefaManual = true;
                try
                {
                    // The finally clears the flag even when the fetch throws, so later calls are
                    // not blocked.
                    await servicoTarefa.GetTarefasJsonAsync();
                }
                finally
                {
                    SyncTarefaManual = false;
                }
            }
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }

        return false;
    }

    /// <summary>
    /// REST for on-premise users, SOAP otherwise; a thrown error is reported and gives false.
    /// </summary>
    private static async Task<bool> SincronizeDespesas()
    {
        try
        {
            if (UtilAmbiente.ehOnPremise)
            {
                return await CydaTro.WebserviceRest.WebServiceDespesa.SincronizeAsync(true);
            }

            return await CydaTro.WebServiceSoap.WebServiceDespesa.SincronizeAsync(true);
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }

        return false;
    }

    /// <summary>
    /// Returns no result; errors are reported and swallowed like in the other area jobs.
    /// </summary>
    private static async Task SincronizeUsuario()
    {
        try
        {
            if (UtilAmbiente.ehOnPremise)
            {
                await CydaTro.WebserviceRest.WebServiceUsuario.SincronizeAsync();
            }
            else
            {
                await CydaTro.WebServiceSoap.WebServiceUsuario.SincronizeAsync();
            }
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }
    }

    /// <summary>
    /// The position is read before Task.Run, so the job sends the value current when the round
    /// started; the inner Task.Run is not awaited, so the returned task finishes without waiting
    /// for that send.
    /// </summary>
    private static Task SincronizeGps()
    {
        var gps = UtilGps.UltimaPosicao;

        return Task.Run(() =>
        {
            try
            {
                if (UtilAmbiente.ehOnPremise)
                {
                    CydaTro.WebserviceRest.WebServiceGps.Sincronize();
                }
                else
                {
                    CydaTro.WebServiceSoap.WebServiceGps.Sincronize();
                }

                Task.Run(() => CydaTro.WebServiceSoap.WebServiceGps.SincronizeAssync(gps));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        });
    }

    /// <summary>
    /// SOAP-only, awaited form of the GPS sync, returning true only when both the sync and the
    /// position send complete without an exception.
    /// </summary>
    private static async Task<bool> SincronizeSyncGps()
    {
        var gps = UtilGps.UltimaPosicao;

        try
        {
            CydaTro.WebServiceSoap.WebServiceGps.Sincronize();
            
            await CydaTro.WebServiceSoap.WebServiceGps.SincronizeAssync(gps);

            return true;
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
            return false;
        }
    }

    /// <summary>
    /// Clears the sending flag on attachments marked as sending, then runs each sync one after
    /// another instead of in parallel; the result is true only when all seven return true, and an
    /// exception here is reported and rethrown.
    /// </summary>
    public static async Task<bool> SincronizeDadosSeguroAsync()
    {
        try
        {
            var incluindoTarefaTiveramoAnexosEnviandoTrue = ServicoDeTarefa.ObtenhaServico().ObtenhaAnexosEnviandoTrue();
            if (incluindoTarefaTiveramoAnexosEnviandoTrue != null && incluindoTarefaTiveramoAnexosEnviandoTrue.Any())
            {
                foreach (var anexoTarefa in incluindoTarefaTiveramoAnexosEnviandoTrue)
                {
                    ServicoDeTarefa.ObtenhaServico().AtualizeStatusEnvioAnexo(anexoTarefa.Codigo, false);
                }
            }

            var syncTarefas = await SincronizeTarefas(true);
            var syncDespesas = await SincronizeDespesas();
            var syncOrcamentos = await SincronizeOrcamentos();
            var syncEquipamentos = await SincronizeEquipamentos();
            var syncGps = await SincronizeSyncGps();
            var syncProduto = await SincronizeProdutos();
            var syncServicos = await SincronizeServicos();

            // Each value is already computed, so all syncs have run whether or not an earlier one
            // failed.
            return syncTarefas & syncDespesas & syncOrcamentos & syncGps & syncEquipamentos & syncProduto & syncServicos;
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
            throw;
        }
    }
    /// <summary>
    /// Touches only rows with sync = 0: enviando and recebendo become false and
    /// DataExpiracaoEnviando moves three minutes ahead; the values bind to the ? marks in order.
    /// </summary>
    public static async Task ResetFlagsControleTarefa()
    {
        using (AppDb bd = new AppDb())
        {
            try
            {
                var dataAtual = UtilData.Now().AddMinutes(3); // Cria um datetime 3 minutos para frente.
                bd.Execute("UPDATE tbAnexoTarefa SET enviando =?, DataExpiracaoEnviando = ?, recebendo = ? where sync = 0", false, dataAtual, false);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }
    }

    /// <summary>
    /// Finds tasks with more than one synced attachment inside a fixed DataAnexo window and asks
    /// the server for each task's attachment count; when the server reports more, all that task's
    /// attachments get Sync false.
    /// </summary>
    public static async Task ValidacaoDeAnexoNaoSincronizados()
    {
        try
        {
            string query1 = $"SELECT CodigoTarefa, COUNT(*) as QuantidadeDeAnexos, Url,Sync,Enviando FROM tbAnexoTarefa where DataAnexo > DATE('2022-12-01T00:00:00.000') and DataAnexo < DATE('2023-03-15T00:00:00.000') and Sync = 1 GROUP BY CodigoTarefa HAVING COUNT(*) > 1";

            using (var bd = new AppDb())
            {
                var quaquerCoisa = bd.Query<QuantidadeAnexosTarefas>(query1);

                // TakeWhile stops the whole loop at the first check without internet access; the
                // remaining tasks wait for a later call.
                foreach (var tarefa in quaquerCoisa.TakeWhile(tarefa => Connectivity.NetworkAccess == NetworkAccess.Internet))
                {
                    var retorno = await PostNumeroDeTarefaAsync(tarefa.CodigoTarefa, tarefa.QuantidadeDeAnexos);

                    // Example: local count 3, server 5 gives 5 > 3, so the rows are reset; server
                    // 3 leaves them as they are.
                    if (retorno)
                    {
                        bd.Execute($"UPDATE tbAnexoTarefa SET Sync =? where CodigoTarefa =?", false,tarefa.CodigoTarefa);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }
    }

    /// <summary>
    /// Sends a GET for the task number with the stored bearer token and returns true when the
    /// server count exceeds quantidadeDeAnexos.
    /// </summary>
    public static async Task<bool> PostNumeroDeTarefaAsync(long numeroDeTarefa,  int quantidadeDeAnexos)
    {
        var accessToken = await SecureStorage.GetAsync("accessToken");

        // Adiciona o token ao cabeçalho da requisição
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

        try
        {
            // Only HttpRequestException, which includes a failed status from
            // EnsureSuccessStatusCode, is turned into false; a body that int.Parse rejects throws
            // to the caller.
            HttpResponseMessage response = await httpClient.GetAsync(apiUrl + numeroDeTarefa);
            response.EnsureSuccessStatusCode();

            var retorno = int.Parse(await response.Content.ReadAsStringAsync());
            return retorno > quantidadeDeAnexos;
        }
        catch (HttpRequestException e)
        {
            UtilExcessao.TrateExcessao(e, false);
            return false;
        }
    }
}
