/*
 * Turns raw notification strings from the server into NotificacaoApp objects, routes each one to a
 * handler chosen by its Tabela value, then reports the batch's alteration codes back to the
 * server. ProcessaDadosDoServidorAsync drives the whole path: it parses the batch, handles every
 * item one by one, passes chat-visibility task items to the questionnaire handler, and confirms
 * the codes through REST when on-premise or SOAP otherwise. Alteration requests are queued as
 * pending alterations with a receipt time. Every other type goes through the ProcessePayloadAsync
 * switch. Instances from ObtenhaUtil hold no state of their own, so each call simply creates a
 * fresh one.
 */
using CydaTro;
using CydaTro.Gerentes;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using CydaTro.WebserviceRest;
using CydaTro.WebServiceSoap;
using Xamarin.Essentials;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

public class UtilNotificacaoRemota
{
    private static SemaphoreSlim Semaforo = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Returns a new instance on every call; nothing is cached or reused.
    /// </summary>
    public static UtilNotificacaoRemota ObtenhaUtil()
    {
        return new UtilNotificacaoRemota();
    }
    /// <summary>
    /// Entry point for a batch of server payloads; origem only labels the debug log entry. Items
    /// are handled in list order, and each is awaited before the next, so a later item sees the
    /// effects of earlier ones.
    /// </summary>
    public static async Task ProcessaDadosDoServidorAsync(List<String> dadosSrv, string origem)
    {
        try
        {
            Depuracao.Adicionar("ProcessaDadosDoServidorAsync - " + origem);
            // The whole batch is parsed up front, so if one string fails to parse, the catch below
            // runs and no item of the batch is handled or confirmed.
            List<NotificacaoApp> Notificacoes = ObtenhaUtil().DadosServerToNotificao(dadosSrv);
            List<NotificacaoApp> ListaRespostaTarefa = new List<NotificacaoApp>();
            List<NotificacaoApp> ListaParaRemover = new List<NotificacaoApp>();

            // Every notification ends up in ListaParaRemover, so the loop below processes all of
            // them. Tarefa items whose Coluna is CAMPO_VISIBILIDADE_CHAT are also collected for
            // the questionnaire handler. Example: one Tarefa/CAMPO_VISIBILIDADE_CHAT item and two
            // of other kinds give ListaParaRemover three entries and ListaRespostaTarefa one.
            foreach (var item in Notificacoes)
            {
                if (item.Tabela == (int)Enumeradores.TipoNotificacaoRemota.Tarefa && item.Coluna == (int)Enumeradores.CampoOuColuna.CAMPO_VISIBILIDADE_CHAT)
                {
                    ListaRespostaTarefa.Add(item);
                    ListaParaRemover.Add(item);
                }
                else
                {
                    ListaParaRemover.Add(item);
                }
            }

            foreach (var item in ListaParaRemover)
            {
                // Each item is awaited in turn. ProcessaJsonFromServerAsync catches its own
                // exceptions, so a failing item does not stop the ones after it.
                await ObtenhaUtil().ProcessaJsonFromServerAsync(item);
            }


            // Runs only after every item has gone through the per-type handlers, so the Tarefa
            // items in this list have already been handled once by the Tarefa case of the switch.
            GerenteDeAlteracaoDeTarefa.ObtenhaGerente().TrateAlteracaoQuestionarioRespondido(ListaRespostaTarefa);
            //Esse await é mt importante pq depois quando for marcar a notificação como lida pelo update do service precisa ter baixado os clientes e etc pois
            //eles são usados pela tarefa q é chamada pra poder ficar tudo coerente.
            List<long> Alteracoes = Notificacoes.Select(x => x.CodigoAlteracao).ToList();
            // Confirms the code of every notification in the batch, including alteration requests
            // that were only queued; repeated codes are passed on as they appear.
            await ObtenhaUtil().ProcesseAlteracao(Alteracoes);
        }
        catch (Exception ex)
        {
            // Any exception from parsing, from the questionnaire handler or from confirming ends
            // the batch here. Items already handled keep their effects, and if the failure comes
            // before ProcesseAlteracao, none of the batch's codes are confirmed.
            UtilExcessao.TrateExcessao(ex);
        }
        finally
        {
            // The one-second pause runs whether the batch succeeded or failed, so an awaiting
            // caller always waits at least that long after the work ends.
            await Task.Delay(TimeSpan.FromSeconds(1));
        }

    }
    /// <summary>
    /// Converts each raw string in order, one NotificacaoApp per string; an empty input gives an
    /// empty list.
    /// </summary>
    private List<NotificacaoApp> DadosServerToNotificao(List<String> dados)
    {
        List<NotificacaoApp> Lista = new List<NotificacaoApp>();

        foreach (var item in dados)
        {
            Lista.Add(NotificacaoApp.JsonToNotificacaoApp(item));
        }

        return Lista;
    }

    //recebe o conteudo de cada notificação da lista
    public async Task ProcessaJsonFromServerAsync(NotificacaoApp dados)
    {
        // Null items are skipped. Any exception from a handler is reported to UtilExcessao and not
        // rethrown, which lets the batch loop carry on with the next item.
        try
        {
            if (dados != null)
            {
                // Alteration requests are not applied here but queued through
                // ObtenhaProcesseAlteracaoAsync; every other Tabela value goes to the payload
                // switch.
                if (dados.Tabela.Equals((int)Enumeradores.TipoNotificacaoRemota.SolicitacaoAlteracao))
                {
                    await ObtenhaProcesseAlteracaoAsync(dados);
                }
                else
                {
                    await ProcessePayloadAsync(dados);
                }
            }
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }
    }

    /// <summary>
    /// Confirms a list of alteration codes. On-premise, each code is sent one at a time through the
    /// single-code overload; otherwise the whole list goes in one awaited SOAP batch call.
    /// On-premise, an empty list sends nothing.
    /// </summary>
    public async Task ProcesseAlteracao(List<Int64> Alteracoes)
    {
        if (UtilAmbiente.ehOnPremise)
        {
            foreach (Int64 codAlteracao in Alteracoes)
            {
                // Resolves to the long overload below, which checks ehOnPremise again and so takes
                // its REST branch here.
                ProcesseAlteracao(codAlteracao);
            }
        }
        else
        {
            await CydaTro.WebServiceSoap.WebServiceAlteracao.ProcesseAlteracoes(Alteracoes);
        }
    }
    /// <summary>
    /// Confirms one alteration code, choosing the REST service when on-premise and the SOAP service
    /// otherwise; nothing is returned to the caller.
    /// </summary>
    public void ProcesseAlteracao(long Codigo)
    {
        if (UtilAmbiente.ehOnPremise)
        {
            CydaTro.WebserviceRest.WebServiceAlteracao.ProcesseAlteracao(Codigo);
        }
        else
        {
            CydaTro.WebServiceSoap.WebServiceAlteracao.ProcesseAlteracao(Codigo);
        }
    }
    public async Task ObtenhaProcesseAlteracaoAsync(NotificacaoApp Dados)
    {
        // Keeps only the alteration code, plus the current time from UtilData.Now as the receipt
        // time; the rest of the notification is not passed on.
        AlteracaoPendente NovaAlteracao = new AlteracaoPendente()
        {
            CodigoAlteracao = Dados.CodigoAlteracao,
            DataRecebimento = UtilData.Now()
        };

        await ServicoDeAlteracaoPendente.Instancia.ProcesseAlteracaoPendenteAsync(NovaAlteracao);
    }

    private async Task ProcessePayloadAsync(NotificacaoApp dados)
    {
        // Dispatches on the integer Tabela value, and a value with no matching case falls to
        // default and is ignored without error. Some handlers are awaited and others are called
        // synchronously; either way, each call returns before the next notification is handled.
        switch (dados.Tabela)
        {
            // Tarefa and TarefaRecorrente share the same task handler with the label "soap", which
            // is passed whether or not the environment is on-premise.
            case (int)Enumeradores.TipoNotificacaoRemota.Tarefa:
                await GerenteDeAlteracaoDeTarefa.ObtenhaGerente().ProcesseAlteracaoDeTarefaAsync(dados, "soap");
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.Tracking:
                GerenteDeAlteracaoDeTarefa.ObtenhaGerente().Processe(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.Usuario:
                await GerenteDeAlteracaoDeUsuario.ObtenhaGerente().ProcesseAsync(dados);
                break;
            // These configuration types share one manager and differ only in the Alteracao value
            // passed along. The names do not always match: ConfiguracoesGerais is passed as
            // SolicitacaoGps and ConfigTracking as Equipe.
            case (int)Enumeradores.TipoNotificacaoRemota.ListaDeClientes:
                await GerenteDeAlteracaoDeConfigGeral.ObtenhaGerente().ProcesseAsync(dados, Enumeradores.Alteracao.ReloadListaDeClientes);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.ConfigHorariosColisaoTarefa:
                await GerenteDeAlteracaoDeConfigGeral.ObtenhaGerente().ProcesseAsync(dados, Enumeradores.Alteracao.InterseccaoHorarioTarefa);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.ConfigObrigaFoto:
                await GerenteDeAlteracaoDeConfigGeral.ObtenhaGerente().ProcesseAsync(dados, Enumeradores.Alteracao.ObrigacaoTipoDeTarefa);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.VisibilidadeChat:
                await GerenteDeAlteracaoDeConfigGeral.ObtenhaGerente().ProcesseAsync(dados, Enumeradores.Alteracao.VisibilidadeChat);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.NovaVersao:
                await GerenteDeAlteracaoDeConfigGeral.ObtenhaGerente().ProcesseAsync(dados, Enumeradores.Alteracao.NovaVersaoApp);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.ConfiguracoesGerais:
                await GerenteDeAlteracaoDeConfigGeral.ObtenhaGerente().ProcesseAsync(dados, Enumeradores.Alteracao.SolicitacaoGps);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.ConfigTracking:
                await GerenteDeAlteracaoDeConfigGeral.ObtenhaGerente().ProcesseAsync(dados, Enumeradores.Alteracao.Equipe);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.CargaHoraria:
                GerenteDeAlteracaoDeCargaHoraria.ObtenhaGerente().Processe(dados);
                break;
            // Cliente and CamposAdicionais go to the same client manager, told apart by Cliente
            // versus AnotacaoCliente.
            case (int)Enumeradores.TipoNotificacaoRemota.Cliente:
                GerenteDeAlteracaoDeCliente.ObtenhaGerente().Processe(dados, Enumeradores.Alteracao.Cliente);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.CamposAdicionais:
                GerenteDeAlteracaoDeCliente.ObtenhaGerente().Processe(dados, Enumeradores.Alteracao.AnotacaoCliente);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.TipoDeTarefa:
                GerenteDeAlteracaoDeTipoDeTarefa.ObtenhaGerente().Processe(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.TipoDeDespesa:
                GerenteDeAlteracaoDeTipoDeDespesa.ObtenhaGerente().Processe(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.Questionario:
                GerenteDeAlteracaoDeChecklist.ObtenhaGerente().Processe(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.Pergunta:
                GerenteDeAlteracaoDePergunta.ObtenhaGerente().Processe(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.Anotacao:
                GerenteDeAlteracaoDeTag.ObtenhaGerente().Processe(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.Segmento:
                GerenteDeAlteracaoDeSegmento.ObtenhaGerente().Processe(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.GrupoDeClientes:
                GerenteDeAlteracaoDeGrupoDeClientes.ObtenhaGerente().Processe(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.EstruturaOrganizacional:
                GerenteDeAlteracaoDeGrupo.ObtenhaGerente().Processe(dados);
                break;
            // The product manager is reached through Instancia rather than ObtenhaGerente, and it
            // also takes the budget, budget-flow and budget-service changes below.
            case (int)Enumeradores.TipoNotificacaoRemota.Produto:
                GerenteDeAlteracaoDeProduto.Instancia.ProcesseProduto(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.CategoriaDeProduto:
                GerenteDeAlteracaoDeProduto.Instancia.ProcesseCategoriaDeProduto(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.TemplateDeProduto:
                GerenteDeAlteracaoDeProduto.Instancia.ProcesseTemplateDeProduto(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.CustoAdicional:
                GerenteDeAlteracaoDeProduto.Instancia.ProcesseCustoAdicional(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.Orcamento:
                GerenteDeAlteracaoDeProduto.Instancia.TrateAlteracaoDeOrcamento(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.FluxoDeOrcamento:
                GerenteDeAlteracaoDeProduto.Instancia.TrateAlteracaoDeEtapaDeFluxo(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.Equipamento:
                GerenteDeAlteracaoDeEquipamento.Instancia.Processe(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.Solicitacao:
                // Only raises an event; none of the notification's content is passed along.
                CentralDeEventos.LanceEventoSolicitacaoDb3();
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.CustomNotificacaoMobileVelnevia:
                // Objeto is turned to text with ToString and parsed as JSON before the event is
                // raised; a parse failure is caught in ProcessaJsonFromServerAsync.
                CentralDeEventos.LanceEventoCustomNotificaoVelnevia(CustomNotificacaoVelnevia.FromJson(dados.Objeto.ToString()));
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.ConfiguracoesOffLine:
                // Reloads questionnaires without looking at the payload's content.
                ServicoDeAmbiente.ObtenhaServico().ReloadQuestionarios();
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.ScriptDB3:
                // Runs the notification's Observacao text as an SQL statement through UtilBD.
                UtilBD.ExecuteSql(dados.Observacao);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.MotivoPausaTarefa:
                GerenteDeAlteracaoDeTarefa.ObtenhaGerente().ProcesseAlteracaoMotivoPausaTarefa(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.CategoriaDeEquipamento:
                GerenteDeAlteracaoDeEquipamento.Instancia.ProcesseCategoriaEquipamento(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.ServicoOrcamento:
                GerenteDeAlteracaoDeProduto.Instancia.ProcesseServicoOrcamento(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.TarefaRecorrente:
                await GerenteDeAlteracaoDeTarefa.ObtenhaGerente().ProcesseAlteracaoDeTarefaAsync(dados, "soap");
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.Fatura:
                GerenteDeAlteracaoDeFatura.Instancia.ProcesseAlteracaoDeFatura(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.FormaPagamento:
                GerenteDeAlteracaoDeFatura.Instancia.ProcesseAlteracaoDeFormaPagamento(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.CpfOuCnpjDuplicado:
                GerenteDeAlteracaoDeConfigGeral.ObtenhaGerente().ProcesseAlteracaoCpfCnpjDuplicado(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.RespostaComFoto:
                GerenteDeAlteracaoDeTarefa.ObtenhaGerente().ProcesseRespostaComFoto(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.StatusDaTarefa:
                GerenteDeAlteracaoDeTarefa.ObtenhaGerente().ProcesseStatusDaTarefa(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.PausasDaTarefa:
                GerenteDeAlteracaoDeTarefa.ObtenhaGerente().ProcessePausasDaTarefa(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.PermissaoDaCategoriaFinanceira:
                GerenteDeAlteracaoDeConfigGeral.ObtenhaGerente().TrateAlteracaoPermissaoCategoriaFinanceira(dados);
                break;
            case (int)Enumeradores.TipoNotificacaoRemota.CategoriaFinanceira:
                GerenteDeAlteracaoDeTarefa.ObtenhaGerente().ProcesseAlteracaoDeCategoriaFinanceira(dados);
                break;
            default:
                break;
        }
    }
}
