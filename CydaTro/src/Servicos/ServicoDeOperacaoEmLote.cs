/*
 * Runs stored batch operations on tasks. StartOperacaoEmLoteAsync saves an operation and then
 * starts a processing pass. Each pass takes a static one-slot semaphore, so only one pass runs at
 * a time, then reads every stored operation and sends each one by its Alteracao, Tipo and Coluna
 * to task deletion or task finalization. Both handlers repeat the same loop: read the operation
 * again, fetch a batch of its tasks from the server, apply it to the local tasks, and stop once
 * the server returns an empty list, at which point the operation is marked finished. Any exception
 * is reported, the semaphore is released, and the exception is then thrown again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using CydaTro.Mapeadores;
using CydaTro.Objetos;

namespace CydaTro.Servicos
{
    public class ServicoDeOperacaoEmLote
    {

        private static ServicoDeOperacaoEmLote _Instancia;
        public static ServicoDeOperacaoEmLote Instancia
        {
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new ServicoDeOperacaoEmLote();
                }

                return _Instancia;
            }
        }


        /// <summary>
        /// If the semaphore is not free within one minute, the pass returns without doing anything,
        /// and the saved operations stay stored for a later pass.
        /// </summary>
        static readonly TimeSpan LockOperacaoTimeout = TimeSpan.FromMinutes(1);

        /// <summary>
        /// The initial count of 1 lets only one pass through ProcesseOperacoesAsync at a time.
        /// </summary>
        static readonly SemaphoreSlim LockOperacao = new SemaphoreSlim(1);

        /// <summary>
        /// Salve runs first so that ObtenhaTodasOperacoes in the pass below includes O. The pass
        /// also handles any other operations that are still stored.
        /// </summary>
        public async Task StartOperacaoEmLoteAsync(OperacaoEmLote O)
        {
            MapeadorDeOperacaoEmLote.Instancia.Salve(O);
            await ProcesseOperacoesAsync();
        }


        public async Task ProcesseOperacoesAsync()
        {
            Exception exLocal = null;
            bool LockObtido = false;
            try
            {
                LockObtido = await LockOperacao.WaitAsync(LockOperacaoTimeout);
                if (!LockObtido)
                {
                    return;
                }
                List<OperacaoEmLote> ListOperacao = MapeadorDeOperacaoEmLote.Instancia.ObtenhaTodasOperacoes();
                foreach (OperacaoEmLote O in ListOperacao)
                {
                    // Only task operations are handled. Any other Alteracao throws, which ends the
                    // loop and leaves the later operations in the list unprocessed for this pass.
                    if (O.Alteracao == (int)Enumeradores.Alteracao.Tarefas)
                    {
                        await ProcesseOperacaoEmLoteTarefa(O);
                    }
                    else
                    {
                        throw new Exception("Tipo de operação em lote não implementada.");
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is kept rather than thrown here so that the finally block can
                // release the semaphore first.
                UtilExcessao.TrateExcessao(ex, false);
                exLocal = ex;
            }
            finally
            {
                // The flag makes sure Release only runs after a successful wait, so a timeout or
                // an early failure never raises the count above 1.
                if (LockObtido)
                {
                    LockOperacao.Release();
                }
            }
            if (exLocal != null)
            {
                throw exLocal;
            }
        }

        public void AtualizeUltimoIDOpLote(int CodigoOp, long UltimoID)
        {
            MapeadorDeOperacaoEmLote.Instancia.AtualizeUltimoIDOpLote(CodigoOp, UltimoID);
        }


        private async Task ProcesseOperacaoEmLoteTarefa(OperacaoEmLote O)
        {
            // A Tipo that is neither Exclusao nor Altercao falls through both branches and does
            // nothing.
            if (O.Tipo == (int)Enumeradores.TipoOperacaoEmLote.Exclusao)
            {
                await ExcluaTarefasEmLote(O);
            }
            else if (O.Tipo == (int)Enumeradores.TipoOperacaoEmLote.Altercao)
            {
                await AltereTarefaEmLote(O);
            }
        }


        private async Task AltereTarefaEmLote(OperacaoEmLote O)
        {
            // Finalizar is the only column acted on. Any other Coluna value returns without doing
            // anything.
            if (O.Coluna == (int)Enumeradores.OperacaoEmLoteColuna.Finalizar)
            {
                await FinalizeTarefaEmLote(O);
            }
        }

        /// <summary>
        /// The loop ends in three ways: the operation can no longer be read, the server returns
        /// null (the method returns and the operation stays stored), or the server returns an empty
        /// list (the operation is marked finished).
        /// </summary>
        private async Task FinalizeTarefaEmLote(OperacaoEmLote O)
        {
            var Processa = true;

            while (Processa)
            {
                // The operation is read again on each pass, so if it is removed elsewhere, the
                // loop stops at the next check.
                var OpEmLote = MapeadorDeOperacaoEmLote.Instancia.ObtenhaOperacao(O.Codigo);

                if (OpEmLote != null)
                {
                    var Tarefas = await ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasParaProcessamentoEmLoteFromServerAsync(OpEmLote);

                    if (Tarefas == null)
                        return;

                    if (Tarefas.Count > 0)
                    {
                        foreach (var T in Tarefas)
                        {
                            // Tasks the server lists but that are not found locally are skipped
                            // without any error.
                            var TarefaLocal = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(T.CodigoTarefa, "");
                            if (TarefaLocal != null)
                            {
                                ServicoDeTarefa.ObtenhaServico().FinalizeTarefaManualmente(TarefaLocal.CodigoTarefa);
                            }
                        }
                    }
                    else
                    {
                        // Only an empty batch from the server marks the operation finished.
                        MapeadorDeOperacaoEmLote.Instancia.FinalizEOperacao(O.Codigo);
                        Processa = false;
                    }
                }
                else
                {
                    Processa = false;
                }
            }
        }

        /// <summary>
        /// Has the same loop and exit rules as FinalizeTarefaEmLote, but each task that is found
        /// locally is deleted instead of finalized.
        /// </summary>
        private async Task ExcluaTarefasEmLote(OperacaoEmLote O)
        {
            var Processa = true;

            while (Processa)
            {
                var OpEmLote = MapeadorDeOperacaoEmLote.Instancia.ObtenhaOperacao(O.Codigo);
                if (OpEmLote != null)
                {
                    var Tarefas = await ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasParaProcessamentoEmLoteFromServerAsync(OpEmLote);
                    
                    // A null result returns without calling FinalizEOperacao, so the operation
                    // stays stored and is picked up again by the next pass.
                    if (Tarefas == null)
                        return;
                    
                    if (Tarefas.Count > 0)
                    {
                        foreach (var T in Tarefas)
                        {
                            var TarefaLocal = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(T.CodigoTarefa, "");
                            if (TarefaLocal != null)
                            {
                                ServicoDeTarefa.ObtenhaServico().ExcluaTarefa(TarefaLocal);
                            }
                        }
                    }
                    else
                    {
                        MapeadorDeOperacaoEmLote.Instancia.FinalizEOperacao(O.Codigo);
                        Processa = false;
                    }
                }
                else
                {
                    Processa = false;
                }
            }
        }
    }
}
