/*
 * Applies change notifications that arrive from the server to the locally stored task data:
 * checklists, answers, photos, statuses, pauses, pause reasons, financial categories and the tasks
 * themselves. Public entry points switch on the notification's TipoAlteracao and, for field edits,
 * on its Coluna, and hand each case to a private handler. Most handlers first look the task up
 * locally by the server code in Chave and do nothing when it is not stored. They then parse the
 * JSON in Objeto, write through ServicoDeTarefa, ServicoDeChecklist, ServicoDeEquipamento or
 * ServicoDeProduto, and raise an event through CentralDeEventos so screens can refresh. The class
 * has no fields, so calls share only what the services store. A Chave of 0 or less sends new,
 * finalized and deleted tasks down batch paths that reload or queue work instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Objetos.Produtos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using CydaTro.WebserviceRest;
using CydaTro.WebServiceSoap;

namespace CydaTro.Gerentes
{
    /// <summary>
    /// Holds no fields, so any two instances behave the same and nothing carries over from one
    /// notification to the next; ordering between notifications is kept only by what the services
    /// have already written.
    /// </summary>
    public class GerenteDeAlteracaoDeTarefa
    {
        /// <summary>
        /// Returns a fresh instance on every call rather than a shared one. Because the class is
        /// stateless this costs only an allocation, and callers may keep or discard the instance
        /// freely.
        /// </summary>
        public static GerenteDeAlteracaoDeTarefa ObtenhaGerente()
        {
            return new GerenteDeAlteracaoDeTarefa();
        }

        /// <summary>
        /// Handles the catalogue of pause reasons, not the pauses of a task. An exclusion deletes
        /// by N.Chave and never reads the payload; every other TipoAlteracao goes through the same
        /// save call, so inclusion and alteration are not told apart here.
        /// </summary>
        public void ProcesseAlteracaoMotivoPausaTarefa(NotificacaoApp N)
        {
            // Only Exclusao is tested, so ExclusaoValores or any unknown value also reaches the
            // save path below.
            if (N.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Exclusao)
            {
                ServicoDeTarefa.ObtenhaServico().DeleteMotivoPausaTarefa(N.Chave);
                return;
            }

            // A payload that does not parse is ignored.
            var motivo = MotivoPausaTarefaApp.fromJson(N.Objeto?.ToString());
            if (motivo == null)
                return;
            // toMotivo turns the app-side shape into the local model before saving; no event is
            // raised for pause reasons.
            ServicoDeTarefa.ObtenhaServico().SalveMotivoPausaTarefa(motivo.toMotivo());
         
        }

        /// <summary>
        /// Handles notifications about which checklist a task uses. Inclusao and Alteracao share
        /// one handler, Exclusao removes the checklist, and any other value, such as
        /// ExclusaoValores, falls out of the switch and does nothing because there is no default
        /// case.
        /// </summary>
        public void Processe(NotificacaoApp N)
        {
            switch (N.TipoAlteracao)
            {
                case (int)Enumeradores.TipoAlteracao.Inclusao:
                    AltereChecklistDaTarefa(N);
                    break;
                case (int)Enumeradores.TipoAlteracao.Alteracao:
                    AltereChecklistDaTarefa(N);
                    break;
                case (int)Enumeradores.TipoAlteracao.Exclusao:
                    RemovaCheckListDaTarefa(N);
                    break;
            }
        }

        /// <summary>
        /// Handles answers to photo questions; each change type has its own handler, and values
        /// with no case are ignored.
        /// </summary>
        public void ProcesseRespostaComFoto(NotificacaoApp N)
        {
            switch (N.TipoAlteracao)
            {
                case (int)Enumeradores.TipoAlteracao.Inclusao:
                    InsiraRespostaComFotoTarefa(N);
                    break;
                case (int)Enumeradores.TipoAlteracao.Exclusao:
                    RemovaRespostaComFotoTarefa(N);
                    break;
                case (int)Enumeradores.TipoAlteracao.Alteracao:
                    AtualizarRespostaComFotoTarefa(N);
                    break;
            }
        }

        /// <summary>
        /// Handles status notifications (check-in, check-out and travel). Inclusao and Alteracao
        /// both go to AtualizeStatusDaTarefa, which picks the status from the payload, so a
        /// repeated inclusion simply rewrites the same time.
        /// </summary>
        public void ProcesseStatusDaTarefa(NotificacaoApp N)
        {
            switch (N.TipoAlteracao)
            {
                case (int)Enumeradores.TipoAlteracao.Inclusao:
                    AtualizeStatusDaTarefa(N);
                    break;
                case (int)Enumeradores.TipoAlteracao.Exclusao:
                    RemovaStatusDaTarefa(N);
                    break;
                case (int)Enumeradores.TipoAlteracao.Alteracao:
                    AtualizeStatusDaTarefa(N);
                    break;
            }
        }

        /// <summary>
        /// Handles pause notifications for a task. Inclusao and Alteracao both reach
        /// AtualizePausaDaTarefa, which reads N.TipoAlteracao itself to decide whether a pause it
        /// already knows may be changed.
        /// </summary>
        public void ProcessePausasDaTarefa(NotificacaoApp N)
        {
            switch (N.TipoAlteracao)
            {
                case (int)Enumeradores.TipoAlteracao.Inclusao:
                    AtualizePausaDaTarefa(N);
                    break;
                case (int)Enumeradores.TipoAlteracao.Exclusao:
                    RemovaPausaDaTarefa(N);
                    break;
                case (int)Enumeradores.TipoAlteracao.Alteracao:
                    AtualizePausaDaTarefa(N);
                    break;
            }
        }

        /// <summary>
        /// Financial categories of tasks: Inclusao and Alteracao go to the upsert in
        /// ProcesseCategoriaFinanceira; every other value, including ExclusaoValores, takes the
        /// delete branch.
        /// </summary>
        public void ProcesseAlteracaoDeCategoriaFinanceira(NotificacaoApp Dados)
        {

            if (Dados.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Inclusao || Dados.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Alteracao)
            {
                ProcesseCategoriaFinanceira(Dados);
            }
            else
            {
                // The delete is keyed on ChaveId, while the event below reports Chave, with an
                // empty description because no category was loaded.
                ServicoDeTarefa.ObtenhaServico().ExcluaCategoriaFinanceiraTarefa(Dados.ChaveId);
                // Removal does not look up the category first.
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.CategoriaFinanceira, Dados.Chave, 0, Enumeradores.TipoAlteracao.Exclusao, "");
            }
        }

        /// <summary>
        /// Upsert for one financial category. The existence test is by the category's own Id, so an
        /// Id 7 that is not stored is inserted and raises an Inclusao event, while a stored Id 7 is
        /// edited and raises an Alteracao event. Both events carry code 0 and the description as
        /// their data.
        /// </summary>
        private void ProcesseCategoriaFinanceira(NotificacaoApp Dados)
        {
            // A missing payload is ignored. Which path runs, insert or edit, decides whether an
            // Inclusao or an Alteracao event is raised.
            if (Dados.Objeto == null) return;
            // Parses the payload into the app-side shape and converts it to the local model below.
            var appObject = CategoriaFinanceiraApp.JsonToCategoriaFinanceiraApp(Dados.Objeto.ToString());

            var categoria = appObject.ToCategoriaFinanceira();
            // This lookup result only picks between SalveCategoriaFinanceiraTarefa and
            // EditeCategoriaFinanceiraTarefa; its contents are not used.
            var salved = ServicoDeTarefa.ObtenhaServico().ObtenhaCategoriaFinanceiraTarefa(categoria.Id);

            if (salved == null)
            {
                ServicoDeTarefa.ObtenhaServico().SalveCategoriaFinanceiraTarefa(categoria);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.CategoriaFinanceira, 0, 0, Enumeradores.TipoAlteracao.Inclusao, categoria.Descricao);
            }
            else
            {
                ServicoDeTarefa.ObtenhaServico().EditeCategoriaFinanceiraTarefa(categoria);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.CategoriaFinanceira, 0, 0, Enumeradores.TipoAlteracao.Alteracao, categoria.Descricao);
            }

        }

        /// <summary>
        /// Removes the checklist from a locally stored task, marks the task pending and raises an
        /// exclusion event that carries the task object. A task that is not stored locally is
        /// skipped silently.
        /// </summary>
        private void RemovaCheckListDaTarefa(NotificacaoApp N)
        {
            // The lookup is by the server code in N.Chave with an empty second argument, the form
            // most handlers here use.
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                ServicoDeTarefa.ObtenhaServico().ExcluaCheckListDaTarefa(localTask.CodigoTarefa);
                // Flags the task as pending with true; the same call follows every checklist
                // change handled here.
                ServicoDeTarefa.ObtenhaServico().AtualizePendenciaTarefa(true, localTask.CodigoTarefa);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.CheckListTarefa, localTask.CodigoTarefa, 0, Enumeradores.TipoAlteracao.Exclusao, localTask);
            }
        }

        /// <summary>
        /// Shared by inclusion and alteration of a task's checklist. The payload is a whole task,
        /// of which only CodigoChecklist is read.
        /// </summary>
        private void AltereChecklistDaTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                // The payload is parsed only after the task is found, so notifications for tasks
                // not stored locally are never parsed.
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                // A checklist code of 0 or less leaves the task's checklist untouched.
                if (taskApp.CodigoChecklist > 0)
                {
                    // Passes the new checklist code together with the one currently stored, so the
                    // service receives both the old and the new value.
                    ServicoDeTarefa.ObtenhaServico().AtualizeCheckListTarefa(localTask.CodigoTarefa, taskApp.CodigoChecklist, localTask.CodigoCheckList);
                    ServicoDeTarefa.ObtenhaServico().AtualizePendenciaTarefa(true, localTask.CodigoTarefa);
                    // localTask holds the values from before AtualizeCheckListTarefa, so this
                    // detects whether the checklist actually changed.
                    if (localTask.CodigoCheckList != taskApp.CodigoChecklist)
                    {
                        CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.CheckListTarefa, localTask.CodigoTarefa, 0, Enumeradores.TipoAlteracao.Alteracao, localTask);
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for notifications about tasks themselves. caminhoSalveTarefa defaults to
        /// "soap" and reaches only the new-task path, where it is handed to
        /// SalveTarefasFromServerAsync. ExclusaoValores runs synchronously; unknown types skip the
        /// switch but still reach the location request below.
        /// </summary>
        public async System.Threading.Tasks.Task ProcesseAlteracaoDeTarefaAsync(NotificacaoApp notificacao, string caminhoSalveTarefa = "soap")
        {
            // Only Alteracao goes through TrateAlteracaoTarefa, so only field edits get the
            // pending flag set at its end; inclusion, deletion and value deletion do not.
            switch (notificacao.TipoAlteracao)
            {
                case (int)Enumeradores.TipoAlteracao.Inclusao:
                    await this.TrateNovaTarefaAsync(notificacao, caminhoSalveTarefa);
                    break;
                case (int)Enumeradores.TipoAlteracao.Alteracao:
                    await TrateAlteracaoTarefa(notificacao);
                    break;
                case (int)Enumeradores.TipoAlteracao.Exclusao:
                    await TrateExclusaoDeTarefa(notificacao);
                    break;
                case (int)Enumeradores.TipoAlteracao.ExclusaoValores:
                    TrateExclusaoDeValores(notificacao);
                    break;
            }
            // A position request is raised after every task change, whatever its type.
            CentralDeEventos.LanceEventoSolicitacaoLocalizacao(Enumeradores.RazaoSolicitacaoPosicao.Alteracoes);
        }

        /// <summary>
        /// Dispatches a field edit on N.Coluna. Pausa and JustificativaPausaTarefa share one
        /// handler, and Anexo and AnexoEmFoto share one handler that differs only in the attachment
        /// type passed. Only the finalization branch is awaited, because it may queue a batch
        /// operation.
        /// </summary>
        private async System.Threading.Tasks.Task TrateAlteracaoTarefa(NotificacaoApp N)
        {
            switch (N.Coluna)
            {
                case (int)Enumeradores.CampoTarefa.Orientacao:
                    TrateAlteracaoOrientacao(N);
                    break;
                case (int)Enumeradores.CampoTarefa.TarefaReagendada:
                    TrateTarefaReagendada(N);
                    break;
                case (int)Enumeradores.CampoTarefa.Prioridade:
                    TrateAlteracaoPrioridade(N);
                    break;
                case (int)Enumeradores.CampoTarefa.Finalizacao:
                    await TrateAlteracaoFinalizacao(N);
                    break;
                case (int)Enumeradores.CampoTarefa.TipoTarefaNaTarefa:
                    TrateAlteracaoTipoTarefaNaTarefa(N);
                    break;
                case (int)Enumeradores.CampoTarefa.KmInformado:
                    TrateAlteracaoKmInformado(N);
                    break;
                case (int)Enumeradores.CampoTarefa.TipoCheckin:
                    TrateAlteracaoTipoCheckin(N);
                    break;
                case (int)Enumeradores.CampoTarefa.AprovacaoReprovacaoKmRodado:
                    TrateAprovacaoReprovacaoKmRodado(N);
                    break;
                case (int)Enumeradores.CampoTarefa.Anexo:
                    TrateAlteracaoAnexoTarefa(N, Enumeradores.TipoAnexo.Arquivo);
                    break;
                case (int)Enumeradores.CampoTarefa.AnexoEmFoto :
                    TrateAlteracaoAnexoTarefa(N, Enumeradores.TipoAnexo.Foto);
                    break;
                case (int)Enumeradores.CampoTarefa.Tag:
                    TrateAlteracaoTagTarefa(N);
                    break;
                case (int)Enumeradores.CampoTarefa.Relato:
                    TrateAlteracaoRelatoTarefa(N);
                    break;
                case (int)Enumeradores.CampoTarefa.QuestionarioRespondido:
                    TrateAlteracaoQuestionarioTarefaRespondido(N);
                    break;
                case (int)Enumeradores.CampoTarefa.ItemResposta:
                    TrateAlteracaoItemQuestionarioTarefaExcluido(N);
                    break;
                case (int)Enumeradores.CampoTarefa.Equipamento:
                    this.TrateAlteracaoEquipamentoTarefa(N);
                    break;
                case (int)Enumeradores.CampoTarefa.Orcamento:
                    this.TrateAlteracaoOrcamentoTarefa(N);
                    break;
                case (int)Enumeradores.CampoTarefa.QuestionarioComFotoRespondido:
                    TrateAlteracaoQuestionarioComFotoTarefaRespondido(N);
                    break;
                case (int)Enumeradores.CampoTarefa.ClassificacaoPeriodicidade:
                    TrateAlteracaoClassificacaoPeriodicidade(N);
                    break;
                case (int)Enumeradores.CampoTarefa.ProdutosDaTarefa:
                    TrateAlteracaoProdutosDaTarefa(N);
                    break;
                case (int)Enumeradores.CampoTarefa.ServicosDaTarefa:
                    TrateAlteracaoServicosDaTarefa(N);
                    break;
                case (int)Enumeradores.CampoTarefa.CustosAdicionaisDaTarefa:
                    TrateAlteracaoCustosAdicionaisDaTarefa(N);
                    break;
                case (int)Enumeradores.CampoTarefa.DescontoNaTarefa:
                    TrateAlteracaoDescontosDaTarefa(N);
                    break;
                case (int)Enumeradores.CampoTarefa.CodigoExterno:
                    TrateAlteracaoCodigoExterno(N);
                    break;
                case (int)Enumeradores.CampoTarefa.Pausa:
                case (int)Enumeradores.CampoTarefa.JustificativaPausaTarefa:
                    TrateAlteracaoPausa(N);
                    break;
                case (int)Enumeradores.CampoTarefa.Deslocamento:
                    TrateAlteracaoDeslocamento(N);
                    break;
                case (int)Enumeradores.CampoTarefa.CheckIn:
                    TrateAlteracaoCheckin(N);
                    break;
                case (int)Enumeradores.CampoTarefa.CheckOut:
                    TrateAlteracaoCheckout(N);
                    break;
                case (int)Enumeradores.CampoTarefa.TempoDuracao:
                    TrateAlteracaoTempoDuracao(N);
                    break;
                case (int)Enumeradores.CampoTarefa.CategoriaFinanceira:
                    TrateAlteracaoCategoriaFinanceira(N);
                    break;
            }
            // Every field change marks the task as pending, even when the field is unknown or the
            // task is not stored locally.
            Servicos.ServicoDeTarefa.ObtenhaServico().AtualizePendenciaTarefa(true, N.Chave);
        }

        /// <summary>
        /// Hands the whole list of pauses from the payload to AtualizePausaViaWeb. The local task
        /// serves only as an existence check, and no event is raised here.
        /// </summary>
        private void TrateAlteracaoPausa(NotificacaoApp notificacao)
        {
            var localTask = Servicos.ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(notificacao.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(notificacao.Objeto.ToString());
                Servicos.ServicoDeTarefa.ObtenhaServico().AtualizePausaViaWeb(taskApp.Pausas);
            }
        }
        
        /// <summary>
        /// Updates the last travel time. The update is keyed on the payload's Codigo, not on the
        /// local task, which is only checked for existence; no event is raised.
        /// </summary>
        private void TrateAlteracaoDeslocamento(NotificacaoApp notificacao)
        {
            var localTask = Servicos.ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(notificacao.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(notificacao.Objeto.ToString());
                Servicos.ServicoDeTarefa.ObtenhaServico().AtualizeDeslocamentoAlteradoViaWeb(taskApp.Codigo,taskApp.DataUltimoDeslocamento);
            }
        }

        /// <summary>
        /// Updates the check-in time from the payload, keyed on the payload's Codigo; the local
        /// task is only an existence check and no event is raised.
        /// </summary>
        private void TrateAlteracaoCheckin(NotificacaoApp notificacao)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(notificacao.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(notificacao.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AtualizeCheckinAlteradoViaWeb(taskApp.Codigo,taskApp.DataCheckIn);
            }
        }
        
        /// <summary>
        /// Same shape as the check-in handler, for the check-out time.
        /// </summary>
        private void TrateAlteracaoCheckout(NotificacaoApp notificacao)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(notificacao.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(notificacao.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AtualizeCheckoutAlteradoViaWeb(taskApp.Codigo,taskApp.DataCheckOut);
            }
        }

        
        /// <summary>
        /// Updates the task duration from TempoDeDuracao, keyed on the payload's Codigo; no event
        /// is raised.
        /// </summary>
        private void TrateAlteracaoTempoDuracao(NotificacaoApp notificacao)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(notificacao.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(notificacao.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AtualizeDuracaoAlteradoViaWeb(taskApp.Codigo, taskApp.TempoDeDuracao);
            }
        }

        /// <summary>
        /// Points the task at the financial category given by CategoriaFinanceiraId. Only the link
        /// is changed; the category itself is handled by ProcesseCategoriaFinanceira. No event is
        /// raised.
        /// </summary>
        private void TrateAlteracaoCategoriaFinanceira(NotificacaoApp notificacao)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(notificacao.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(notificacao.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AtualizeCategoriaFinanceiraTarefa(taskApp.Codigo, taskApp.CategoriaFinanceiraId);
            }
        }


        /// <summary>
        /// Rebuilds the list of equipment linked to the task. Each incoming item is resolved to a
        /// stored piece of equipment, saving it first when missing, and the resulting list is
        /// passed to AssocieEquipamentosToTarefa with the flags true and false. An empty incoming
        /// list still makes that call with an empty list.
        /// </summary>
        private void TrateAlteracaoEquipamentoTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                var Equipamentos = taskApp.toEquipamento();
                
                List<Equipamento> equipamentosAssociados = new List<Equipamento>();

                foreach (EquipamentoFull equipamentoFull in Equipamentos)
                {
                    // Looks equipment up by its server code.
                    var equip = ServicoDeEquipamento.Instancia.GetEquipamento(equipamentoFull.Equipamento.Codigo);
                    // Equipment not yet stored is saved first so it can be linked. Equipment that
                    // still comes back null is left out of the link.
                    if (equip == null)
                        equip = ServicoDeEquipamento.Instancia.SalveEquipamento(equipamentoFull);

                    if (equip != null)
                        equipamentosAssociados.Add(equip);
                }

                // The association receives the stored objects returned by GetEquipamento or
                // SalveEquipamento, not the incoming ones.
                ServicoDeTarefa.ObtenhaServico().AssocieEquipamentosToTarefa(localTask, equipamentosAssociados, true, false);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.Equipamento, Enumeradores.TipoAlteracao.Alteracao, localTask);
            }
        }

        /// <summary>
        /// Rebuilds the list of quotes linked to the task. Unlike the equipment handler, both
        /// branches below add the incoming Orcamento object, so the association uses the server's
        /// values even for quotes already stored.
        /// </summary>
        private void TrateAlteracaoOrcamentoTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                var orcamentos = taskApp.toOrcamento();

                List<ProdutoOrcamento> orcamentosAssociados = new List<ProdutoOrcamento>();

                foreach (var orcamentoFull in orcamentos)
                {
                    // Looks a quote up by its server code; the result is used only to decide
                    // whether it must be saved first.
                    var orcamento = ServicoDeProduto.Instancia.GetOrcamento(orcamentoFull.Orcamento.Codigo);

                    if (orcamento == null)
                    {
                        // The result of the save is not checked; the incoming quote is added to
                        // the association either way.
                        ServicoDeProduto.Instancia.SalveOrcamentoFromServer(orcamentoFull);
                        orcamentosAssociados.Add(orcamentoFull.Orcamento);
                    }
                    else
                    {
                        orcamentosAssociados.Add(orcamentoFull.Orcamento);
                    }
                }

                // An empty incoming list means every quote should be taken off the task, so
                // removeAll is set only in that case. Quotes already stored are associated again
                // without being saved again.
                var removeAll = !orcamentosAssociados.Any();

                // removeAll is passed where the equipment handler passes true. Example: three
                // incoming quotes give removeAll false; none give true, which clears the task's
                // quotes.
                ServicoDeTarefa.ObtenhaServico().AssocieOrcamentosToTarefa(localTask, orcamentosAssociados, removeAll, false);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.Orcamento, Enumeradores.TipoAlteracao.Alteracao, localTask);
            }
        }

        /// <summary>
        /// Handles removal of one checklist answer item. It deletes by the task's internal code and
        /// the ItemID from RespostaByWeb, and raises the event only when the payload parsed and
        /// carries RespostaByWeb.
        /// </summary>
        private void TrateAlteracaoItemQuestionarioTarefaExcluido(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var TaskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                if (TaskApp != null && TaskApp.RespostaByWeb != null)
                {
                    // The item is identified by ItemID alone within the task, so every answer
                    // stored under that item for this task is the target of the delete.
                    ServicoDeChecklist.ObtenhaServico().ExcluaRespostaChecklist(localTask.CodigoInterno, TaskApp.RespostaByWeb.ItemID);
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.ItemResposta, Enumeradores.TipoAlteracao.Alteracao, localTask);
                }
            }
        }

        /// <summary>
        /// Batch version of TrateAlteracaoQuestionarioRespondido for many notifications at once.
        /// The empty-answer guard compares each item only with what is already stored, not with
        /// earlier items in the same batch, because nothing is written until the single call at the
        /// end. No event is raised and no pending flag is set here.
        /// </summary>
        public void TrateAlteracaoQuestionarioRespondido(List<NotificacaoApp> Respostas)
        {
            // Loads every task and every piece of equipment once for the whole batch, so the loop
            // below looks them up in memory instead of querying once per answer. Answers whose
            // task is not in that list are dropped.
            var task = ServicoDeTarefa.ObtenhaServico().GetTodasTarefaParaResponderQuestionario();
            var equipamentos = ServicoDeEquipamento.Instancia.GetEquipamentosParaResponderQuestionario();
            var respostas = new List<Resposta>();

            foreach (var altResposta in Respostas)
            {
                // A linear search per answer, so the cost grows with the number of tasks times the
                // number of answers.
                var localTask = task.FirstOrDefault(x => x.CodigoTarefa == altResposta.Chave);

                if (localTask != null)
                {
                    var TaskApp = TarefaApp.JsonToTarefaApp(altResposta.Objeto.ToString());
                    if (TaskApp != null && TaskApp.RespostaByWeb != null)
                    {
                        int codigoApp = 0;
                        // Answers tied to equipment also need the local CodigoApp of that
                        // equipment. When the equipment is not stored locally, CodigoApp stays 0.
                        if (TaskApp.RespostaByWeb?.CodigoEquipamento > 0)
                            codigoApp = equipamentos?.FirstOrDefault(x => x.Codigo == TaskApp.RespostaByWeb.CodigoEquipamento)?.CodigoApp ?? 0;

                        // Still one query per answer: the stored answer is found by the task's
                        // internal code, the question code and the item id.
                        var existingResp = ServicoDeChecklist.ObtenhaServico().ObtenhaResposta(
                            localTask.CodigoInterno,
                            TaskApp.RespostaByWeb.CodigoPergunta,
                            TaskApp.RespostaByWeb.ItemID
                        );

                        // An empty answer from the web must not wipe out a non-empty answer
                        // already stored, so the item is skipped. An empty answer where nothing is
                        // stored yet is still written.
                        if (string.IsNullOrEmpty(TaskApp.RespostaByWeb.Resposta) && existingResp != null && !string.IsNullOrEmpty(existingResp.DescricaoResposta))
                            continue;

                        // The fields are passed in the same order as in the single-answer handler
                        // and in RespostaAppToResposta, with the server task code and the local
                        // internal code side by side.
                        var resposta = new Resposta(
                            TaskApp.RespostaByWeb.CodigoChecklist,
                            TaskApp.RespostaByWeb.CodigoPergunta,
                            localTask.CodigoTarefa,
                            localTask.CodigoInterno,
                            TaskApp.RespostaByWeb.Resposta,
                            TaskApp.RespostaByWeb.Data,
                            TaskApp.RespostaByWeb.ItemID,
                            TaskApp.RespostaByWeb.Observacao,
                            TaskApp.RespostaByWeb.CodigoEquipamento,
                            codigoApp,
                            true
                        );

                        respostas.Add(resposta);
                    }
                }
            }

            // All collected answers are written in a single call. It is still called when the list
            // is empty.
            ServicoDeChecklist.ObtenhaServico().Responda(respostas);
        }

        /// <summary>
        /// Single-notification version of the batch method above. Equipment is looked up one piece
        /// at a time with GetEquipamento instead of from a preloaded list. No event is raised here,
        /// though TrateAlteracaoTarefa still marks the task pending afterwards.
        /// </summary>
        private void TrateAlteracaoQuestionarioTarefaRespondido(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var TaskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                if (TaskApp != null && TaskApp.RespostaByWeb != null)
                {
                    int codigoApp = 0;
                    // A CodigoEquipamento of 0 or less keeps codigoApp at 0 without any lookup.
                    if (TaskApp.RespostaByWeb?.CodigoEquipamento > 0)
                        codigoApp = ServicoDeEquipamento.Instancia.GetEquipamento(TaskApp.RespostaByWeb.CodigoEquipamento)?.CodigoApp ?? 0;

                    var existingResp = ServicoDeChecklist.ObtenhaServico().ObtenhaResposta(
                        localTask.CodigoInterno,
                        TaskApp.RespostaByWeb.CodigoPergunta,
                        TaskApp.RespostaByWeb.ItemID
                    );

                    // Same rule as in the batch version: an empty web answer never overwrites a
                    // stored non-empty answer.
                    if (string.IsNullOrEmpty(TaskApp.RespostaByWeb.Resposta) && existingResp != null && !string.IsNullOrEmpty(existingResp.DescricaoResposta))
                        return;

                    var resposta = new Resposta(
                        TaskApp.RespostaByWeb.CodigoChecklist,
                        TaskApp.RespostaByWeb.CodigoPergunta,
                        localTask.CodigoTarefa,
                        localTask.CodigoInterno,
                        TaskApp.RespostaByWeb.Resposta,
                        TaskApp.RespostaByWeb.Data,
                        TaskApp.RespostaByWeb.ItemID,
                        TaskApp.RespostaByWeb.Observacao,
                        TaskApp.RespostaByWeb.CodigoEquipamento,
                        codigoApp,
                        true
                    );


                    // Writes the one answer through the single-item Responda overload.
                    ServicoDeChecklist.ObtenhaServico().Responda(resposta);
                }
            }
        }


        /// <summary>
        /// Adds one photo answer that arrived from the server, placing it after the photos already
        /// stored for the same question and item. Nothing happens when the task is not stored or
        /// the payload does not parse.
        /// </summary>
        private void InsiraRespostaComFotoTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var respostaApp = RespostaApp.JsonToRespostaApp(N.Objeto.ToString());
                if (respostaApp != null)
                {
                    // Photos are scoped by the task's internal code, checklist, question and item
                    // id, so the numbering restarts for each item.
                    var fotosSalvas = ServicoDeChecklist.ObtenhaServico().ObtenhaFotosDaPergunta(localTask.CodigoInterno, respostaApp.CodigoChecklist, respostaApp.CodigoPergunta, respostaApp.ItemID);
                        
                    var proximoIndice = 1;

                    if (fotosSalvas != null && fotosSalvas.Any())
                    {
                        // The new photo goes after the highest existing sequence number rather
                        // than after the count, so gaps left by deleted photos are never reused.
                        // Example: with stored sequences 1, 2 and 5, the new photo gets 6; with
                        // none stored, it gets 1.
                        proximoIndice = fotosSalvas.Max(r => r.SequencialFoto) + 1;
                    }

                    // ToResposta supplies the answer fields; the sequence and both task codes are
                    // then overwritten with local values, and Sync is set to true whatever the
                    // payload said.
                    var resposta =  respostaApp.ToResposta();
                    resposta.SequencialFoto = proximoIndice;
                    resposta.CodigoTarefaAbs = localTask.CodigoTarefa;
                    resposta.CodigoTarefaInterno = localTask.CodigoInterno;
                    resposta.Sync = true;
                    
                    ServicoDeChecklist.ObtenhaServico().RespondaPerguntaFoto(resposta);

                }
            }
        }

        /// <summary>
        /// Removes one photo answer. The photo is found by task internal code, question code and
        /// answer value, so among several photos on the same question the answer value picks which
        /// one goes. When nothing matches, nothing is deleted and no event is raised.
        /// </summary>
        private void RemovaRespostaComFotoTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var respostaApp = RespostaApp.JsonToRespostaApp(N.Objeto.ToString());

                if (respostaApp != null)
                {
                    var resposta = ServicoDeChecklist.ObtenhaServico().ObtenhaRespostaUnica(localTask.CodigoInterno, respostaApp.CodigoPergunta, respostaApp.Resposta);

                    if (resposta != null)
                    {
                        ServicoDeChecklist.ObtenhaServico().ExcluaRespostaTipoFotoChecklist(resposta);
                    }
                }
            }
        }

        /// <summary>
        /// Updates an answer sent from the server, branching on the question's answer type. When no
        /// stored row matches, a new row is inserted instead, so an update can create data.
        /// </summary>
        private void AtualizarRespostaComFotoTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);

            if(localTask != null)
            {
                var respostaApp = RespostaApp.JsonToRespostaApp(N.Objeto.ToString());

                if(respostaApp != null)
                {
                    // The question is looked up by its code alone to learn its type; an unknown
                    // question stops the handler with no change.
                    var perguntaOrigem = ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(respostaApp.CodigoPergunta);

                    if (perguntaOrigem != null)
                    {
                        Resposta resp;

                        // Photo questions can have several answers per item, so the row to update
                        // is found by matching the answer value as well. Other question types have
                        // one answer per item. For photo questions only the observation is
                        // updated; for other types only the answer text is updated.
                        bool isResposta = perguntaOrigem.TipoResposta == (int)Enumeradores.TipoResposta.Foto;
                        if (isResposta)
                        {
                            resp = ServicoDeChecklist.ObtenhaServico().ObtenhaFotoDaPergunta(localTask.CodigoInterno, respostaApp.CodigoChecklist, respostaApp.CodigoPergunta, respostaApp.ItemID, respostaApp.Resposta);
                        }
                        else
                        {
                            resp = ServicoDeChecklist.ObtenhaServico().ObtenhaResposta(localTask.CodigoInterno, respostaApp.CodigoPergunta, respostaApp.ItemID);
                        }

                        // In the insert branch below, blank or whitespace answer text is stored as
                        // null, SequencialFoto is 0 rather than the next number
                        // InsiraRespostaComFotoTarefa would give, the item id goes into Id, and
                        // the insert uses RespondaPerguntaFoto whatever the question type.
                        if (resp != null)
                        {
                            if (isResposta)
                            {
                                resp.Observacao = respostaApp.Observacao;

                                // Only the observation was changed on resp; the rest of the stored
                                // row is passed back as it was.
                                ServicoDeChecklist.ObtenhaServico().AtualizeObservacaoResposta(resp, true);
                            }
                            else
                            {
                                resp.DescricaoResposta = respostaApp.Resposta;
                                // For non-photo questions only the answer text is replaced, so an
                                // observation in the payload is not applied.
                                ServicoDeChecklist.ObtenhaServico().AtualizeResposta(resp);
                            }
                        }
                        else
                        {
                            // insere a resposta no banco de dados caso ela não exista
                            ServicoDeChecklist.ObtenhaServico().RespondaPerguntaFoto
                            (
                                new Resposta()
                                {
                                    DescricaoResposta = !string.IsNullOrWhiteSpace(respostaApp.Resposta) ? respostaApp.Resposta : null,
                                    CodigoCheckList = respostaApp.CodigoChecklist,
                                    CodigoEquipamento = respostaApp.CodigoEquipamento,
                                    CodigoPergunta = respostaApp.CodigoPergunta,
                                    CodigoTarefaAbs = localTask.CodigoTarefa,
                                    CodigoTarefaInterno = localTask.CodigoInterno,
                                    Data = respostaApp.Data,
                                    Id = respostaApp.ItemID,
                                    SequencialFoto = 0,
                                    Observacao = respostaApp.Observacao,
                                    Sync = true,
                                }
                            );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes all photo-question answers carried in one task payload with a single
        /// RespondaQuestionarioComFoto call, then raises one event. A null or empty
        /// RespostasByWebComFoto makes the Count test false, so nothing is written and no event is
        /// raised.
        /// </summary>
        private void TrateAlteracaoQuestionarioComFotoTarefaRespondido(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);

            if(localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                
                if(taskApp != null)
                {
                    if(taskApp.RespostasByWebComFoto?.Count > 0)
                    {
                        // The equipment list is loaded once per notification and searched in
                        // memory for each answer; answers with CodigoEquipamento 0 or less keep
                        // codigoApp 0.
                        var equipamentos = ServicoDeEquipamento.Instancia.GetEquipamentos();
                        var listaRespostaComFoto = taskApp.RespostasByWebComFoto.Select(app => {
                            int codigoApp = 0;
                            if (app.CodigoEquipamento > 0)
                                codigoApp = equipamentos?.FirstOrDefault(e => e.Codigo == app.CodigoEquipamento)?.CodigoApp ?? 0;

                            return new Resposta(
                                app.CodigoChecklist,
                                app.CodigoPergunta,
                                localTask.CodigoTarefa,
                                localTask.CodigoInterno,
                                app.Resposta,
                                app.Data,
                                app.ItemID,
                                app.Observacao,
                                app.CodigoEquipamento,
                                codigoApp,
                                true
                            );
                        }).ToList();

                        // The list is built eagerly with ToList, so every conversion runs before
                        // the write starts.
                        ServicoDeChecklist.ObtenhaServico().RespondaQuestionarioComFoto(listaRespostaComFoto);
                        CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.QuestionarioComFotoRespondido, Enumeradores.TipoAlteracao.Alteracao, localTask);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the products of the task with the list in the payload; a payload that does not
        /// parse leaves them untouched and raises no event.
        /// </summary>
        private void TrateAlteracaoProdutosDaTarefa(NotificacaoApp N)
        {
            // Here ChaveId is passed as text to the task lookup; other handlers pass an empty
            // string.
            var localTarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, N.ChaveId.ToString());
            if (localTarefa != null)
            {
                var produtosAssociados = TarefaProdutosApp.JsonToTarefaProdutoApp(N.Objeto.ToString());
                if (produtosAssociados != null)
                {
                    // The association receives both the local internal code and the server code of
                    // the task.
                    ServicoDeTarefa.ObtenhaServico().AssocieProdutosTarefa(localTarefa.CodigoInterno, localTarefa.CodigoTarefa, produtosAssociados);
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTarefa.CodigoTarefa, (int)Enumeradores.CampoTarefa.ProdutosDaTarefa, Enumeradores.TipoAlteracao.Alteracao, localTarefa);
                }
            }
        }

        /// <summary>
        /// Same shape as the products handler, for the services of the task, including the ChaveId
        /// lookup.
        /// </summary>
        private void TrateAlteracaoServicosDaTarefa(NotificacaoApp N)
        {
            var localTarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, N.ChaveId.ToString());
            if (localTarefa != null)
            {
                var servicosAssociados = TarefaServicosApp.JsonToTarefaServicoApp(N.Objeto.ToString());
                if (servicosAssociados != null)
                {
                    ServicoDeTarefa.ObtenhaServico().AssocieServicosTarefa(localTarefa.CodigoInterno, localTarefa.CodigoTarefa, servicosAssociados);
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTarefa.CodigoTarefa, (int)Enumeradores.CampoTarefa.ServicosDaTarefa, Enumeradores.TipoAlteracao.Alteracao, localTarefa);
                }
            }
        }

        /// <summary>
        /// Same shape again, for the extra costs of the task.
        /// </summary>
        private void TrateAlteracaoCustosAdicionaisDaTarefa(NotificacaoApp N)
        {
            var localTarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, N.ChaveId.ToString());
            if (localTarefa != null)
            {
                var custosAdicionaisAssociados = TarefaCustosAdicionaisApp.JsonToTarefaCustosApp(N.Objeto.ToString());
                if (custosAdicionaisAssociados != null)
                {
                    ServicoDeTarefa.ObtenhaServico().AssocieCustosAdicionaisTarefa(localTarefa.CodigoInterno, localTarefa.CodigoTarefa, custosAdicionaisAssociados);
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTarefa.CodigoTarefa, (int)Enumeradores.CampoTarefa.CustosAdicionaisDaTarefa, Enumeradores.TipoAlteracao.Alteracao, localTarefa);
                }
            }
        }

        /// <summary>
        /// Replaces the discount value and its type together, so both come from the same payload.
        /// </summary>
        private void TrateAlteracaoDescontosDaTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                if (taskApp != null)
                {
                    ServicoDeTarefa.ObtenhaServico().EditeDescontoTarefa(localTask.CodigoInterno, localTask.CodigoTarefa, taskApp.Desconto, taskApp.TipoDesconto);
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.DescontoNaTarefa, Enumeradores.TipoAlteracao.Alteracao, localTask);
                }
            }
        }

        /// <summary>
        /// Stores the report text (Relato) as the Observacao of the task's signature attachment,
        /// updating it when one exists and creating it otherwise, then saves and raises the event.
        /// </summary>
        private void TrateAlteracaoRelatoTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
			
                // The signature is looked up by the task's internal code.
                var assinaturaTask = ServicoDeTarefa.ObtenhaServico().ObtenhaAssinatura(localTask.CodigoInterno);

                if (assinaturaTask != null)
                {
                    assinaturaTask.Observacao = taskApp.Relato;
                }
                else
                {
                    // When no signature attachment exists yet, the report text is stored on a new
                    // one that belongs to the logged-in user.
                    assinaturaTask = new AnexoTarefa
                    (
                        0,
                        localTask.CodigoInterno,
                        localTask.CodigoTarefa,
                        Enumeradores.TipoAnexo.Assinatura,
                        taskApp.Relato,
                        0,
                        string.Empty,
                        UtilAmbiente.UserLogado.Codigo,
                        ".png",
                        string.Empty,
                        false,
                        ""
                    );
                }

                // One save call serves both the updated and the newly built attachment.
                ServicoDeTarefa.ObtenhaServico().SalveAnexo(assinaturaTask);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.Relato, Enumeradores.TipoAlteracao.Alteracao, localTask);
            }
        }

        /// <summary>
        /// Replaces the task's tags. The conversion uses the local task, so each tag gets its
        /// internal code, while the save is keyed on the server code.
        /// </summary>
        private void TrateAlteracaoTagTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                var tags = TagTarefaAppToTagTarefa(taskApp.Tags, localTask);
                ServicoDeTarefa.ObtenhaServico().SalveTagsByAlteracaoTarefa(localTask.CodigoTarefa, tags);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.Tag, Enumeradores.TipoAlteracao.Alteracao, localTask);
            }
        }

        /// <summary>
        /// Syncs one type of attachment by diffing on CodigoAbs. Example: stored attachments 1 and
        /// 2 with incoming 2 and 3 make 3 new, 1 removed and 2 a caption refresh. The incoming list
        /// is not filtered by Tipo, so any incoming attachment with no match among the stored ones
        /// of this Tipo counts as new.
        /// </summary>
        private void TrateAlteracaoAnexoTarefa(NotificacaoApp N, Enumeradores.TipoAnexo Tipo)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                // The conversion fills the internal code from the local task, unlike the new-task
                // path, which passes null and gets 0.
                List<AnexoTarefa> anexos = AnexoAppToAnexo(taskApp, localTask, taskApp.Anexos);
                List<AnexoTarefa> anexosSalvos = ServicoDeTarefa.ObtenhaServico().ObtenhaApenasAnexosSync(localTask.CodigoInterno, Tipo);
                var anexosNovos = new List<AnexoTarefa>();
                foreach (AnexoTarefa anexo in anexos)
                {
                    // CodigoAbs is the key used to match incoming attachments with stored ones. A
                    // match only gets its caption (Observacao) refreshed; incoming ones with no
                    // match are added.
                    var anexoSalv = anexosSalvos.FirstOrDefault(B => B.CodigoAbs == anexo.CodigoAbs);
                    if (anexoSalv == null)
                        anexosNovos.Add(anexo);
                    else
                    {
                        anexoSalv.Observacao = anexo.Observacao;
                        ServicoDeTarefa.ObtenhaServico().AtualizeLegendaFotoTarefa(anexoSalv);
                    }
                }

                var anexosRemover = new List<AnexoTarefa>();
                // Stored attachments of this type that are missing from the incoming list are
                // removed. Only attachments returned by ObtenhaApenasAnexosSync for this Tipo are
                // considered, so other types are never removed here.
                foreach (AnexoTarefa anexo in anexosSalvos)
                {
                    if (anexos.FirstOrDefault(B => B.CodigoAbs == anexo.CodigoAbs) == null)
                        anexosRemover.Add(anexo);
                }
                // Additions and removals are handed over in one call, which is made even when both
                // lists are empty.
                ServicoDeTarefa.ObtenhaServico().TrateAlteracaoAnexo(anexosNovos, anexosRemover);
                // Caption-only changes are already saved above but raise no event; screens are
                // told only when attachments were added or removed.
                if (anexosNovos.Count > 0 || anexosRemover.Count > 0)
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.Anexo, Enumeradores.TipoAlteracao.Alteracao, localTask);
            }
        }

        /// <summary>
        /// Stores whether the reported distance was approved; no event is raised.
        /// </summary>
        private void TrateAprovacaoReprovacaoKmRodado(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AtualizeAprovacaoKmTarefa(localTask.CodigoTarefa, taskApp.KmAprovado);
            }
        }

        /// <summary>
        /// Updates the manual check-in and check-out flags together from the payload.
        /// </summary>
        private void TrateAlteracaoTipoCheckin(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AtualizeTipoCheckInTarefa(localTask.CodigoTarefa, taskApp.CheckInManual, taskApp.CheckOutManual);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.TipoCheckin, Enumeradores.TipoAlteracao.Alteracao, localTask);
            }
        }

        /// <summary>
        /// Stores the reported distance; like the approval handler it raises no event.
        /// </summary>
        private void TrateAlteracaoKmInformado(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AtualizeKmTarefa(localTask.CodigoTarefa, taskApp.Quilometragem);
            }
        }

        /// <summary>
        /// Changes the task type by the task's server code.
        /// </summary>
        private void TrateAlteracaoTipoTarefaNaTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AltereTipoTarefa(localTask.CodigoTarefa, taskApp.TipoTarefa);
                // The comparison uses the task as read before the update, so the event fires only
                // on a real change. The same holds for priority, orientation and checklist below.
                if (localTask.TipoDaVisita != taskApp.TipoTarefa)
                {
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.TipoTarefaNaTarefa, Enumeradores.TipoAlteracao.Alteracao, localTask);
                }
            }
        }

        private async System.Threading.Tasks.Task TrateAlteracaoFinalizacao(NotificacaoApp N)
        {
            // Chave 0 or less means the change covers many tasks, so a batch operation is queued
            // instead of looking up a single task.
            if (N.Chave > 0)
                FinalizeTarefaUnica(N);
            else
                await FinalizeTarefaByLote(N);
        }

        /// <summary>
        /// Queues finalization of many tasks as an OperacaoEmLote built from the notification's
        /// table, change code, column and type, stamped with the current time and with UltimoID and
        /// Codigo at 0. The call awaits StartOperacaoEmLoteAsync.
        /// </summary>
        private async System.Threading.Tasks.Task FinalizeTarefaByLote(NotificacaoApp N)
        {
            var operacao = new OperacaoEmLote() { Alteracao = N.Tabela, CodigoAlteracao = N.CodigoAlteracao, Coluna = N.Coluna, Data = UtilData.Now(), Tipo = N.TipoAlteracao, UltimoID = 0, Codigo = 0 };
            await ServicoDeOperacaoEmLote.Instancia.StartOperacaoEmLoteAsync(operacao);
        }

        /// <summary>
        /// Finalizes one stored task and raises the event. The event is raised whenever the task is
        /// found, with no check of whether it was already finalized.
        /// </summary>
        private void FinalizeTarefaUnica(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                ServicoDeTarefa.ObtenhaServico().FinalizeTarefaManualmente(localTask.CodigoTarefa);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.Finalizacao, Enumeradores.TipoAlteracao.Alteracao, localTask);
            }
        }

        /// <summary>
        /// The new priority is written even when it equals the stored one.
        /// </summary>
        private void TrateAlteracaoPrioridade(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AtualizePrioridadeTarefa(localTask.CodigoTarefa, taskApp.Prioridade);
                if (localTask.Prioridade != taskApp.Prioridade)
                {
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.Prioridade, Enumeradores.TipoAlteracao.Alteracao, localTask);
                }
            }
        }

        /// <summary>
        /// Moves a task to a new date and time.
        /// </summary>
        private void TrateTarefaReagendada(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                // The full date and time are saved before the comparison. Example: stored the 10th
                // at 09:00 and incoming the 10th at 15:00 saves the new time only; incoming the
                // 11th at 09:00 also reverts the task data and raises the event.
                ServicoDeTarefa.ObtenhaServico().AltereDataDaTarefa(localTask.CodigoTarefa, taskApp.DataDatarefa);
                // Only the date part is compared, so a change of time alone is saved but does not
                // reset the task data or raise an event.
                if (!DateTime.Equals(localTask.DataDaTarefa.Date, taskApp.DataDatarefa.Date))
                {
                    // Moving a task to another day reverts the data the technician had recorded
                    // for it.
                    ServicoDeTarefa.ObtenhaServico().RevertaDadosTarefaReagendada(localTask.CodigoInterno);
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.TarefaReagendada, Enumeradores.TipoAlteracao.Alteracao, localTask);
                }
            }
        }

        /// <summary>
        /// The comparison uses string.Equals, which is ordinal, so a change of letter case alone,
        /// or null against an empty string, counts as a change and raises the event.
        /// </summary>
        private void TrateAlteracaoOrientacao(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(N.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AltereOrientacaoDaTarefa(localTask.CodigoTarefa, taskApp.Orientacao);
                if (!string.Equals(localTask.Orientacao, taskApp.Orientacao))
                {
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, (int)Enumeradores.CampoTarefa.Orientacao, Enumeradores.TipoAlteracao.Alteracao, localTask);
                }
            }
        }

        private async System.Threading.Tasks.Task TrateExclusaoDeTarefa(NotificacaoApp N)
        {
            // Same rule as finalization: Chave 0 or less means a batch delete.
            if (N.Chave > 0)
                ExcluaTarefaUnica(N);
            else
                await ExcluaTarefaEmLote(N);
        }
        
        /// <summary>
        /// Deletes one product, service or extra cost row; N.ChaveId identifies the row. This path
        /// is called directly from ProcesseAlteracaoDeTarefaAsync, so it neither raises an event
        /// nor sets the pending flag.
        /// </summary>
        private void TrateExclusaoDeValores(NotificacaoApp N)
        {
            var localTarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTarefa != null)
            {
                // Only products, services and extra costs can have single values removed. Any
                // other column is ignored.
                if (N.Coluna == (int)Enumeradores.CampoTarefa.ProdutosDaTarefa)
                    ServicoDeTarefa.ObtenhaServico().DeletaProdutoTarefa(localTarefa.CodigoInterno, localTarefa.CodigoTarefa, N.ChaveId);
                else if (N.Coluna == (int)Enumeradores.CampoTarefa.ServicosDaTarefa)
                    ServicoDeTarefa.ObtenhaServico().DeletaServicoTarefa(localTarefa.CodigoInterno, localTarefa.CodigoTarefa, N.ChaveId);
                else if (N.Coluna == (int)Enumeradores.CampoTarefa.CustosAdicionaisDaTarefa)
                    ServicoDeTarefa.ObtenhaServico().DeletaCustoTarefa(localTarefa.CodigoInterno, localTarefa.CodigoTarefa, N.ChaveId);
            }
        }

        /// <summary>
        /// Builds its OperacaoEmLote the same way as the finalization batch; the two differ only in
        /// the type and column copied from the notification.
        /// </summary>
        private async System.Threading.Tasks.Task ExcluaTarefaEmLote(NotificacaoApp N)
        {
            var operacao = new OperacaoEmLote() { Alteracao = N.Tabela, CodigoAlteracao = N.CodigoAlteracao, Coluna = N.Coluna, Data = UtilData.Now(), Tipo = N.TipoAlteracao, UltimoID = 0, Codigo = 0 };
            await ServicoDeOperacaoEmLote.Instancia.StartOperacaoEmLoteAsync(operacao);
        }

        /// <summary>
        /// Deletes a stored task, or its whole recurrence, and then clears the matching pending
        /// delete notification. A task that is not stored locally changes nothing.
        /// </summary>
        private void ExcluaTarefaUnica(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                // A non-zero Coluna marks a recurring task; the whole recurrence is removed. In
                // that case no exclusion event is raised here.
                if (N.Coluna > 0)
                {
                    TrateExclusaoTarefaComRepeticao(localTask);
                }
                else
                {
                    // Task.FromResult only wraps the Task that SincronizeAsync already returned.
                    // The sync starts at this call and is not awaited, so the local delete runs
                    // without waiting for it.
                    var syncronizeTask = System.Threading.Tasks.Task.FromResult(ServicoDeTarefa.ObtenhaServico().SincronizeAsync(false, false));

                    TrateExclusaoTarefaUnica(localTask);
                }
                // The pending delete notification is cleared on both paths.
                ServicoDeNotificacaoMobile.Instancia.DeleteNotificacao(localTask.CodigoTarefa, Enumeradores.Alteracao.Tarefas, Enumeradores.TipoNotificacao.ExclusaoTarefa);
            }
        }

        /// <summary>
        /// Delegates the whole removal to RemovaTarefaRecorrente; unlike the single delete, no
        /// exclusion event is raised here.
        /// </summary>
        private void TrateExclusaoTarefaComRepeticao(Tarefa Task)
        {
           ServicoDeTarefa.ObtenhaServico().RemovaTarefaRecorrente(Task);
        }
        
        /// <summary>
        /// Deletes the local task and raises the exclusion event with the deleted task object after
        /// ExcluaTarefa returns.
        /// </summary>
        private void TrateExclusaoTarefaUnica(Tarefa Task)
        {
            ServicoDeTarefa.ObtenhaServico().ExcluaTarefa(Task);
            CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, Task.CodigoTarefa, 0, Enumeradores.TipoAlteracao.Exclusao, Task);
        }

        private async System.Threading.Tasks.Task TrateNovaTarefaAsync(NotificacaoApp notificacao, string caminhoSalveTarefa = "soap")
        {
            // Chave 0 or less means new tasks came in as a batch, so every task is reloaded from
            // the server.
            if (notificacao.Chave > 0)
                await ProcessaTarefaUnicaAsync(notificacao, caminhoSalveTarefa);
            else
                await ProcessaTarefaLoteAsync();
        }

        /// <summary>
        /// Marks new tasks as arriving in a batch, then reloads every task through the REST client
        /// when on-premise or the SOAP client otherwise. No event is raised here.
        /// </summary>
        private async System.Threading.Tasks.Task ProcessaTarefaLoteAsync()
        {
            ServicoDeAmbiente.ObtenhaServico().AtualizeNovasTarefasByLote();
            if (UtilAmbiente.ehOnPremise)
                await CydaTro.WebserviceRest.WebServiceTarefa.CarregueTodasTarefasAsync();
            else
                await CydaTro.WebServiceSoap.WebServiceTarefa.CarregueTodasTarefasAsync();
        }

        /// <summary>
        /// Saves one new task from its payload, then confirms delivery. A payload that does not
        /// parse or a task addressed to another user ends the call with nothing saved.
        /// </summary>
        private async System.Threading.Tasks.Task ProcessaTarefaUnicaAsync(NotificacaoApp notificacao, string caminhoSalveTarefa = "soap")
        {
            var taskApp = TarefaApp.JsonToTarefaApp(notificacao.Objeto.ToString());
            if (taskApp == null) return;

            // A task addressed to another user is dropped without being saved. The check is
            // skipped when no user is logged in, so a task received before login is saved whatever
            // its CodigoPara says.
            if (UtilAmbiente.UserLogado != null && UtilAmbiente.UserLogado.Codigo != taskApp.CodigoPara)
                return;

            // toPausa is called here only to inspect the pauses; the save below calls it again.
            var pausas = taskApp.toPausa();
            if (pausas != null && pausas.Count>0)
            {
                foreach (PauseTarefa pausa in pausas)
                {
                    // DateTime.MinValue is the "not set" marker for both ends of a pause. A pause
                    // counts as open only when the start is set and the end is not.
                    if (pausa.InicioPausa != DateTime.MinValue && pausa.FimPausa == DateTime.MinValue)
                    {
                        // A pause with a start but no end means the task is paused right now, so
                        // the task date is moved to today and keeps its own time of day. Example:
                        // a task dated the 3rd at 14:30, received on the 10th with an open pause,
                        // is saved as the 10th at 14:30. Every open pause writes the same value,
                        // so finding several has the same effect as finding one.
                        taskApp.DataDatarefa = new DateTime(UtilData.Now().Year, UtilData.Now().Month, UtilData.Now().Day, taskApp.DataDatarefa.Hour, taskApp.DataDatarefa.Minute, taskApp.DataDatarefa.Second);
                    }
                }
            }
            
            // The task is saved with internal code 0 for its answers, attachments and tags,
            // because there is no local row yet. Pauses are converted again from taskApp, so the
            // date change made above does not apply to them.
            var salvouTarefa = await ServicoDeTarefa.ObtenhaServico().SalveTarefasFromServerAsync(
                TarefaAppToTarefa(taskApp),
                taskApp.Relato,
                taskApp.Assinatura64,
                "", "",
                this.RespostaAppToResposta(taskApp, null, taskApp.RespostasChecklist),
                this.AnexoAppToAnexo(taskApp, null, taskApp.Anexos),
                this.TagTarefaAppToTagTarefa(taskApp.Tags, null),
                taskApp.toOrcamento(),
                taskApp.toEquipamento(),
                taskApp.toPausa(),
                taskApp.toProdutosTarefa(),
                taskApp.toServicosTarefa(),
                taskApp.toCustosAdicionaisTarefa(),
                taskApp.UrlAssinatura,
                caminhoSalveTarefa
            );

            // When the save reports false, no event is raised and no delivery confirmation is
            // sent.
            if(salvouTarefa)
            {
                // The saved task is re-read by its server code so the confirmation below carries
                // the stored copy.
                var salvaTarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(taskApp.Codigo, string.Empty);
                // The event is raised with the server code and no task object; the saved task is
                // read back only to send the delivery confirmation.
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, taskApp.Codigo, 0, Enumeradores.TipoAlteracao.Inclusao, null);

                // The on-premise setting decides between the REST and SOAP clients, for both
                // loading and confirming delivery.
                if (UtilAmbiente.ehOnPremise)
                    CydaTro.WebserviceRest.WebServiceTarefa.AtualizeTarefaEntregue(salvaTarefa);
                else
                    CydaTro.WebServiceSoap.WebServiceTarefa.AtualizeTarefaEntregue(salvaTarefa);
            }
           
        }

        /// <summary>
        /// Maps the server task onto a new local Tarefa. CheckIn and CheckOut are derived from
        /// whether their dates pass UtilData.DataEhValida, and each sync flag copies its state: a
        /// valid check-in date gives CheckIn true and SyncCheckin true, otherwise both are false.
        /// </summary>
        private Tarefa TarefaAppToTarefa(TarefaApp T)
        {
            Tarefa tarefa = new Tarefa()
            {
                CodigoTarefa = T.Codigo,
                CodigoTarefaPai = T.CodigoTarefaPai,
                CodigoDe = T.CodigoDe,
                DataDaTarefa = T.DataDatarefa,
                Endereco = T.Endereco,
                Orientacao = T.Orientacao,
                Prioridade = T.Prioridade,
                Latitude = T.Latitude,
                Longitude = T.Longitude,
                CheckIn = UtilData.DataEhValida(T.DataCheckIn),
                DataCheckin = T.DataCheckIn
            };
            // A check-in, check-out or view that already came from the server is marked as synced,
            // so it is never sent back.
            tarefa.SyncCheckin = tarefa.CheckIn ? true : false;
            tarefa.CheckOut = UtilData.DataEhValida(T.DataCheckOut);
            tarefa.DataCheckOut = T.DataCheckOut;
            tarefa.SyncCheckout = tarefa.CheckOut ? true : false;
            tarefa.Visualizada = T.Visualizada;
            tarefa.DataVisualizacao = T.DataVisualizacao;
            tarefa.SyncVisualizada = tarefa.Visualizada ? true : false;
            // TipoTarefa and Quilometragem are converted with Convert, so their values go through
            // the usual Convert rules for their source types.
            tarefa.TipoDaVisita = Convert.ToInt32(T.TipoTarefa);
            tarefa.CodigoCliente = T.CodigoCliente;
            tarefa.CodigoCheckList = T.CodigoChecklist;
            tarefa.Finalizacao = T.Finalizacao;
            // Distance data from the server counts as synced; its approval comes from the server.
            tarefa.SyncKm = true;
            tarefa.Quilometragem = Convert.ToDouble(T.Quilometragem);
            tarefa.CheckinManual = T.CheckInManual;
            tarefa.CheckOutManual = T.CheckOutManual;
            tarefa.QuilometragemAprovada = T.KmAprovado;
            tarefa.TempoDuracao = T.TempoDeDuracao;
            tarefa.CodigoTicket = T.CodigoTicket;
            tarefa.Guid = T.Guid;
            tarefa.ChaveAcesso = T.ChaveAcesso;
            tarefa.EmPausa = T.emPausa;
            tarefa.Desconto = T.Desconto;
            tarefa.TipoDesconto = T.TipoDesconto;
            tarefa.CodigoPmoc = T.CodigoPmoc;
            tarefa.ClassificacaoPeriodicidade = T.ClassificacaoPeriodicidade;
            tarefa.CodigoExterno = T.CodigoExterno;
            tarefa.CategoriaFinanceira = T.CategoriaFinanceiraId;
            return tarefa;
        }

        /// <summary>
        /// Converts the server's answers one for one, in the same order, loading the equipment list
        /// once for all of them. The task code comes from TaskApp; the internal code is 0 when
        /// TaskLocal is null. An empty RespApp gives an empty list, though the equipment list is
        /// still loaded.
        /// </summary>
        private List<Resposta> RespostaAppToResposta(TarefaApp TaskApp, Tarefa TaskLocal, List<RespostaApp> RespApp)
        {
            var respostas = new List<Resposta>();
            // TaskLocal is null for a task that is not yet stored, so the internal code is 0.
            var codigoInterno = TaskLocal == null ? 0 : TaskLocal.CodigoInterno;
            var equipamentos = ServicoDeEquipamento.Instancia.GetEquipamentos();

            foreach (var R in RespApp)
            { 
                int codigoEquipamentoApp = 0;

                if(R.CodigoEquipamento > 0)
                    codigoEquipamentoApp = equipamentos?.FirstOrDefault(e => e.Codigo == R.CodigoEquipamento)?.CodigoApp ?? 0;

                respostas.Add(new Resposta
                (
                    R.CodigoChecklist,
                    R.CodigoPergunta,
                    TaskApp.Codigo,
                    codigoInterno,
                    R.Resposta,
                    R.Data,
                    R.ItemID,
                    R.Observacao,
                    R.CodigoEquipamento,
                    codigoEquipamentoApp,
                    true
                ));
            }
            return respostas;
        }

        /// <summary>
        /// Converts the server's attachments one for one. TipoAnexo is cast straight to the enum,
        /// and a C# enum cast does not check the value, so an unknown number is carried through as
        /// it is.
        /// </summary>
        private List<AnexoTarefa> AnexoAppToAnexo(TarefaApp TaskApp, Tarefa TaskLocal, List<AnexoApp> AnexosApp)
        {
            var anexos = new List<AnexoTarefa>();
            var codigoInterno = TaskLocal == null ? 0 : TaskLocal.CodigoInterno;
            foreach (var A in AnexosApp)
            {
                anexos.Add(new AnexoTarefa
                (
                    A.CodigoAnexo,
                    codigoInterno,
                    TaskApp.Codigo,
                    (Enumeradores.TipoAnexo)A.TipoAnexo,
                    A.Descricao,
                    A.Rotacao,
                    A.Url,
                    A.CodigoDono,
                    A.Extensao,
                    A.NomeArquivo,
                    true,
                    ""
                ));
            }
            return anexos;
        }

        /// <summary>
        /// Converts tag links one for one. Each link keeps the task code carried by the tag item
        /// itself; only the internal code comes from the local task, or 0 when TaskLocal is null.
        /// </summary>
        private List<AssociacaoTagTarefa> TagTarefaAppToTagTarefa(List<AssTagTarefaApp> Tags, Tarefa TaskLocal)
        {
            var tags = new List<AssociacaoTagTarefa>();
            var codigoInterno = TaskLocal == null ? 0 : TaskLocal.CodigoInterno;
            foreach (var A in Tags)
            {
                tags.Add(new AssociacaoTagTarefa
                (
                    A.CodigoTag,
                    A.CodigoTarefa,
                    codigoInterno,
                    A.CodigoUser,
                    A.Data,
                    true
                ));
            }
            return tags;
        }
        
        /// <summary>
        /// Updates the periodicity classification, keyed on the payload's Codigo and cast to int;
        /// no event is raised.
        /// </summary>
        private void TrateAlteracaoClassificacaoPeriodicidade(NotificacaoApp n)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(n.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(n.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AtualizeClassificacaoPeriodicidade(taskApp.Codigo, (int)taskApp.ClassificacaoPeriodicidade);
            }
        }
        
        /// <summary>
        /// Updates the task's external code, keyed on the payload's Codigo; no event is raised.
        /// </summary>
        private void TrateAlteracaoCodigoExterno(NotificacaoApp n)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(n.Chave, string.Empty);
            if (localTask != null)
            {
                var taskApp = TarefaApp.JsonToTarefaApp(n.Objeto.ToString());
                ServicoDeTarefa.ObtenhaServico().AtualizeCodigoExternoTarefa(taskApp.Codigo, taskApp.CodigoExterno);
            }
        }
        
        /// <summary>
        /// Sets a check-in, check-out or travel time sent from the server, keeping GPS data already
        /// stored for that status. A task that is not stored or a payload that does not parse
        /// changes nothing.
        /// </summary>
        public void AtualizeStatusDaTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var controleDeHoras = ControleDeHorasApp.JsonToControleHoras(N.Objeto.ToString());
                if (controleDeHoras != null)
                {
                    // A status that is neither check-in nor check-out is treated as travel.
                    if (controleDeHoras.TipoStatusTarefa == (int)Enumeradores.TipoStatusTarefa.CheckIn)
                    {
                        // When the task already has a check-in, its stored GPS distance and
                        // operation are kept and only the time changes. Otherwise they are set to
                        // 0.
                        if(localTask.CheckIn)
                            ServicoDeTarefa.ObtenhaServico().AtualizeNovoCheckInViaWeb(localTask.CodigoInterno, controleDeHoras.Data, localTask.DistanciaLocalCheckIn, localTask.OperacaoGpsCheckIn, true, true);
                        else
                            ServicoDeTarefa.ObtenhaServico().AtualizeNovoCheckInViaWeb(localTask.CodigoInterno, controleDeHoras.Data, 0, 0, true, true);
                        
                    }
                    else if (controleDeHoras.TipoStatusTarefa == (int)Enumeradores.TipoStatusTarefa.CheckOut)
                    {
                        // Same rule for check-out: the stored distance and GPS operation are kept
                        // when the task is already checked out. The check-out type is set to
                        // Visita in both branches.
                        if(localTask.CheckOut)
                            ServicoDeTarefa.ObtenhaServico().AtualizeNovoCheckOutViaWeb(localTask.CodigoInterno, controleDeHoras.Data, localTask.DistanciaLocalCheckOut, localTask.OperacaoGpsCheckout, true, (int)Enumeradores.TipoCheckOut.Visita, true);
                        else
                            ServicoDeTarefa.ObtenhaServico().AtualizeNovoCheckOutViaWeb(localTask.CodigoInterno, controleDeHoras.Data, 0, 0, true, (int)Enumeradores.TipoCheckOut.Visita, true);
                    }
                    else
                    {
                        // For travel, an existing travel keeps its stored latitude and longitude;
                        // otherwise both are 0. The first argument is always null here.
                        if (localTask.EstaEmDeslocamento)
                            ServicoDeTarefa.ObtenhaServico().AtualizeNovoTarefaEmDeslocamentoViaWeb(null, localTask.LatitudeDeslocamento, localTask.LongitudeDeslocamento, localTask.CodigoInterno, controleDeHoras.Data, true);
                        else
                            ServicoDeTarefa.ObtenhaServico().AtualizeNovoTarefaEmDeslocamentoViaWeb(null, 0, 0, localTask.CodigoInterno, controleDeHoras.Data, true);
                    }
                     // Marks the task pending, then raises an event with column 0, type
                     // NaoInformado and no task object, so listeners get only the task code.
                     ServicoDeTarefa.ObtenhaServico().AtualizePendenciaTarefa(true, localTask.CodigoTarefa);
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, 0, Enumeradores.TipoAlteracao.NaoInformado, null);
                }

            }
        }

        /// <summary>
        /// Clears a check-in, check-out or travel time. The event is raised whenever the payload
        /// parses, even when the task had no such status and nothing was cleared. Unlike
        /// AtualizeStatusDaTarefa, this method does not set the pending flag.
        /// </summary>
        public void RemovaStatusDaTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var controleDeHoras = ControleDeHorasApp.JsonToControleHoras(N.Objeto.ToString());

                if (controleDeHoras != null)
                {
                    // Removing a status clears it by setting the time to DateTime.MinValue. This
                    // is done only when the task currently has that status set.
                    if (controleDeHoras.TipoStatusTarefa == (int)Enumeradores.TipoStatusTarefa.CheckIn)
                    {
                        if (localTask.CheckIn)
                        {
                           // Clears the check-in together with its distance and GPS operation,
                           // passing false for both flags that AtualizeStatusDaTarefa sets to
                           // true.
                           ServicoDeTarefa.ObtenhaServico().AtualizeNovoCheckInViaWeb(localTask.CodigoInterno,DateTime.MinValue, 0, 0, false, false);
                        }
                    }
                    else if (controleDeHoras.TipoStatusTarefa == (int)Enumeradores.TipoStatusTarefa.CheckOut)
                    {
                        if (localTask.CheckOut)
                        {
                            // The clear passes 0 as the check-out type, where setting a check-out
                            // passes Visita.
                            ServicoDeTarefa.ObtenhaServico().AtualizeNovoCheckOutViaWeb(localTask.CodigoInterno, DateTime.MinValue, 0, 0, false, 0, false);
                        }
                    }
                    else if (localTask.EstaEmDeslocamento)
                    {
                        // A status type other than check-in or check-out clears travel, and only
                        // when the task is travelling now.
                        ServicoDeTarefa.ObtenhaServico().AtualizeNovoTarefaEmDeslocamentoViaWeb(null, 0, 0, localTask.CodigoInterno,DateTime.MinValue, false);
                    }
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, 0, Enumeradores.TipoAlteracao.NaoInformado, null);
                }

            }
        }

        /// <summary>
        /// Starts, edits or ends a pause sent from the server. The event at the end is raised
        /// whenever the payload parses, even when a repeated inclusion changed nothing; a
        /// TipoStatusTarefa other than pause start or end also changes nothing but still raises it.
        /// </summary>
        public void AtualizePausaDaTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var controleDeHoras = ControleDeHorasApp.JsonToControleHoras(N.Objeto.ToString());
                if (controleDeHoras != null)
                {
                    // Pauses are matched by the server's code, not the local one.
                    var pausa = ServicoDeTarefa.ObtenhaServico().GetPausaCodigoExterno(controleDeHoras.Codigo);
                    
                    // For a known pause on Alteracao, the start, reason and justification come
                    // from the payload while the stored end is kept.
                    if (controleDeHoras.TipoStatusTarefa == (int)Enumeradores.TipoStatusTarefa.InicioPausa)
                    {
                        if (pausa != null)
                        {
                            // An existing pause is only changed on an Alteracao; a repeated
                            // Inclusao of a known pause does nothing, so duplicates are not
                            // created.
                            if (N.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Alteracao)
                                ServicoDeTarefa.ObtenhaServico().AtualizaPausaViaWeb(localTask.CodigoInterno, controleDeHoras.Data, pausa.FimPausa, controleDeHoras.CodigoMotivo, controleDeHoras.Justificativa, pausa.Codigo);
                        }
                        else
                        {
                            // The new pause keeps the server code in Codigo, has CodigoApp 0, is
                            // open with FimPausa at DateTime.MinValue, and is marked as synced.
                            var newPausa = new PauseTarefa()
                            {
                                Codigo = controleDeHoras.Codigo, 
                                CodigoApp = 0, 
                                CodigoTarefa = localTask.CodigoTarefa,
                                CodigoTarefaApp = localTask.CodigoInterno, 
                                ehPausaVigente = false, 
                                InicioPausa = controleDeHoras.Data, 
                                FimPausa = DateTime.MinValue, 
                                Motivo = controleDeHoras.CodigoMotivo, 
                                Justificativa = controleDeHoras.Justificativa, 
                                Sync = true
                            };
                            ServicoDeTarefa.ObtenhaServico().NovoPauseTarefa(newPausa);
                        }
                    }
                    else if (controleDeHoras.TipoStatusTarefa == (int)Enumeradores.TipoStatusTarefa.FimPausa)
                    {
                        // An end of pause is applied only while the task is paused and the pause
                        // is known locally.
                        if (localTask.EmPausa && pausa != null)
                        {
                            // Closing a pause keeps the stored start and takes the end, reason and
                            // justification from the payload; the last flag is false here and true
                            // when a pause is reopened.
                            ServicoDeTarefa.ObtenhaServico().AtualizeNovoPausaViaWeb(localTask.CodigoInterno, pausa.InicioPausa, controleDeHoras.Data, controleDeHoras.CodigoMotivo,controleDeHoras.Justificativa, pausa.Codigo, false);
                        }
                    }
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, 0, Enumeradores.TipoAlteracao.NaoInformado, null);
                }
            }
        }
        
        /// <summary>
        /// Undoes a pause start or end sent from the server, matching the pause by its server code.
        /// The event is raised whenever the payload parses, whether or not anything was changed.
        /// </summary>
        public void RemovaPausaDaTarefa(NotificacaoApp N)
        {
            var localTask = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, string.Empty);
            if (localTask != null)
            {
                var controleDeHoras = ControleDeHorasApp.JsonToControleHoras(N.Objeto.ToString());
                if (controleDeHoras != null)
                {
                    var pausa = ServicoDeTarefa.ObtenhaServico().GetPausaCodigoExterno(controleDeHoras.Codigo);
                    // Deletion needs both a known pause and a task that is paused now; with
                    // EmPausa false the stored pause stays.
                    if (controleDeHoras.TipoStatusTarefa == (int)Enumeradores.TipoStatusTarefa.InicioPausa)
                    {
                        // Removing a pause start deletes the whole pause; removing only the end
                        // reopens the pause by setting the end back to DateTime.MinValue.
                        if (localTask.EmPausa && pausa != null)
                            ServicoDeTarefa.ObtenhaServico().DeletePausa(localTask.CodigoInterno, pausa.Codigo);
                    }
                    else if (controleDeHoras.TipoStatusTarefa == (int)Enumeradores.TipoStatusTarefa.FimPausa && pausa != null)
                    {
                        // Reopening does not check EmPausa, only that the pause is known, and
                        // passes true as the last flag.
                        ServicoDeTarefa.ObtenhaServico().AtualizeNovoPausaViaWeb(localTask.CodigoInterno, pausa.InicioPausa, DateTime.MinValue, controleDeHoras.CodigoMotivo, controleDeHoras.Justificativa, pausa.Codigo, true);
                    }
                    CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, localTask.CodigoTarefa, 0, Enumeradores.TipoAlteracao.NaoInformado, null);
                }
            }
        }
    }
}
