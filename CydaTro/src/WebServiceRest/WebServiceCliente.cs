/*
 * Sends locally pending client data to the REST web service and pulls server data into local
 * storage. SincronizeAsync pushes client edits, new and edited annotations, annotation deletions,
 * attachment uploads, attachment deletions and contact changes, in that order. The download
 * methods page through clients by last processed ID and also refresh segments and client groups.
 * Each push or download method uses its own SemaphoreSlim(1) with a one-minute wait, except the
 * new-contact save, which reuses the annotation lock. On success, push methods mark the local
 * record as sent through ServicoDeCliente and broadcast the returned change code through
 * SignalRCliente.
 */
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using CydaTro.RetornosWs;
using CydaTro.Servicos;
using CydaTro.SignalR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Enumeradores;

namespace CydaTro.WebserviceRest
{
    /// <summary>
    /// Holds only static members, so every semaphore below is shared by all callers in the process.
    /// </summary>
    public class WebServiceCliente
    {
        #region SALVE DE DADOS

        /// <summary>
        /// Returns true once every pending list has been walked. With StopSeErro false, the
        /// per-item methods swallow their own errors, so true does not mean every item reached the
        /// server. With StopSeErro true, the first rethrown error ends the pass here, so the
        /// remaining items wait for a later call.
        /// </summary>
        public static async Task<bool> SincronizeAsync(bool StopSeErro = false)
        {
            try
            {
                // Each list is read just before it is processed, so items that become pending
                // while the pass runs may still be picked up by a later step.
                var Clientes = ServicoDeCliente.ObtenhaServico().ObtenhaEdicoesNaoEnviadasServer();
                foreach (var C in Clientes)
                {
                    await EditeClienteAssync(C, StopSeErro);
                }

                var Anotacoes = ServicoDeCliente.ObtenhaServico().ObtenhaAnotacoesNaoEnviadasServer();
                foreach (var C in Anotacoes)
                {
                    // A positive CodigoAbs means the server already knows this annotation, so it
                    // is edited; zero or negative means it has not been created there yet.
                    if (C.CodigoAbs > 0)
                        await EditeAnotacaoClienteAssync(C, StopSeErro);
                    else
                        await SalveAnotacaoClienteAssync(C, StopSeErro);
                }

                var AnotacoesExcluidas = ServicoDeCliente.ObtenhaServico().ObtenhaAnotacoesExcluidasNaoEnviadasServer();
                foreach (var C in AnotacoesExcluidas)
                {
                    await ExcluaAnotacaoClienteAssync(C.CodigoAbs, StopSeErro);
                }

                var Anexos = ServicoDeCliente.ObtenhaServico().ObtenhaAnexosNaoEnviados();
                foreach (var C in Anexos)
                {
                    await SalveAnexoClienteAsync(C, StopSeErro);
                }

                var AnexosExcluidos = ServicoDeCliente.ObtenhaServico().ObtenhaAnexosExcluidosNaoEnviados();
                foreach (var A in AnexosExcluidos)
                {
                    await ExcluaAnexoClienteAsync(A, StopSeErro);
                }

                var Contatos = ServicoDeCliente.ObtenhaServico().ObtenhaContatosEditadosNaoEnviadosServer();

                foreach (var C in Contatos)
                {
                    // Same rule as for annotations: a positive CodigoAbsoluto means edit,
                    // otherwise the contact is created on the server.
                    if (C.CodigoAbsoluto > 0)
                        await EditeContatoClienteAssync(C, StopSeErro);
                    else
                        await SalveContatoClienteAssync(C, StopSeErro);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Errors are handled here and turned into a false result instead of reaching the
                // caller.
                UtilExcessao.TrateExcessao(ex, false);
            }

            return false;
        }

        #endregion

        #region CARREGUE DADOS

        /// <summary>
        /// Carregue os segmentos de clientes ligados ao administrador associado ao usuário.
        /// </summary>
        public static async Task<bool> CarregueSegmentosAsync(TimeSpan? Timeout = null)
        {
            try
            {
                // Timeout is passed straight to InvokeAsync; null leaves the choice of limit to
                // UtilWs.
                var Segmentos = await UtilWs.ObtenhaUtil().InvokeAsync<List<SegmentoApp>>("obtenhasegmentosdoadmin", new ParamWsGenerico(), Timeout);

                List<Segmento> Lista = new List<Segmento>();
                foreach (var S in Segmentos)
                {
                    Lista.Add(new Segmento(S.Codigo, S.Descricao));
                }
                // The synced flag is set only after the save, so a failed call or save leaves
                // segments marked as not synced.
                ServicoDeCliente.ObtenhaServico().SalveSegmentos(Lista);

                ServicoDeAmbiente.ObtenhaServico().AtualizeSegmentosSincronizados();
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }

            return false;
        }

        /// <summary>
        /// Carregue os grupos de clientes ligados ao administrador associado ao usuário.
        /// </summary>
        public static async Task<bool> CarregueGruposDeClienteAsync(TimeSpan? Timeout = null)
        {
            try
            {
                // Mirrors CarregueSegmentosAsync: fetch, map to local objects, save, then mark
                // client groups as synced.
                var Grupos = await UtilWs.ObtenhaUtil().InvokeAsync<List<GrupoClienteApp>>("obtenhagruposdecliente", new ParamWsGenerico(), Timeout);

                var Lista = new List<GrupoDeCliente>();
                foreach (var G in Grupos)
                {
                    Lista.Add(new GrupoDeCliente() { Codigo = G.Codigo, Descricao = G.Descricao });
                }

                ServicoDeCliente.ObtenhaServico().SalveListaGrupoClientes(Lista);
                ServicoDeAmbiente.ObtenhaServico().AtualizeGruposDeClienteSincronizados();
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }

        #endregion

        #region CLIENTES

        #region DOWNLOAD CLIENTES

        /// <summary>
        /// Lets only one full client download run at a time; a second caller waits up to this
        /// timeout, then fails with false.
        /// </summary>
        private static readonly TimeSpan LockDownloadTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDownload = new SemaphoreSlim(1);

        /// <summary>
        /// Carregue os clientes que não existem localmente.
        /// </summary>
        public static async Task<bool> CarregueClientesAsync(TimeSpan? Timeout = null)
        {
            bool Obtido = false;
            try
            {
                // Obtido records whether the semaphore was taken, so the finally block releases it
                // only in that case.
                Obtido = await LockDownload.WaitAsync(LockDownloadTimeout);
                if (!Obtido)
                    throw new TimeoutException();

                bool Processa = true;

                // A failure here gives 0 rather than aborting the download, so the percentages
                // passed to LanceEventoPercentual are computed against a total of zero.
                long QtdeTotal = await ObtenhaQtdeClientesParaDownloadAsync();

                // One counter is shared by all batches, so the progress count keeps growing across
                // pages instead of restarting for each page.
                var Contador = new WebServiceSoap.WebServiceCliente.Contador();

                while (Processa)
                {
                    // Each pass rereads UltimoIDClienteFromServer, so the loop only moves forward
                    // if that value reflects the ID saved by the previous batch. The loop ends
                    // when a batch comes back empty.
                    Processa = await CarregueClientesByLoteAsync(UtilAmbiente.Ambiente.UltimoIDClienteFromServer, QtdeTotal, Contador, Timeout);
                }

                // Reached only after an empty batch, so the synced flag and the end-of-download
                // event mean the whole list was paged through.
                ServicoDeAmbiente.ObtenhaServico().AtualizeClientesSincronizados(true);

                CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadListaDeClientes);
                return true;

            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                if (Obtido)
                    LockDownload.Release();
            }
            return false;


        }


        /// <summary>
        /// Baixa o lote e salve-o localmente, retorna se processou algum cliente.
        /// </summary>
        /// <param name="UltimoID"></param>
        /// <returns></returns>
        private static async Task<bool> CarregueClientesByLoteAsync(long UltimoID, long QtdeTotal, WebServiceSoap.WebServiceCliente.Contador contador, TimeSpan? Timeout)
        {
            // The server gets the last processed ID as Chave and returns the next batch of
            // clients.
            var Lista = await UtilWs.ObtenhaUtil().InvokeAsync<List<ClienteApp>>("obtenhaclientesappbylote", new ParamWsGenerico() { Chave = UltimoID }, Timeout);
            foreach (var C in Lista)
            {
                // One server record carries the client, its attachments, annotations, quotes and
                // contacts, and all of them are saved locally together.
                ServicoDeCliente.ObtenhaServico().SalveClienteFromServer(C.ToCliente(), C.ToAnexoCliente(), C.ToAnotacao(), C.ToOrcamento(), C.ToContatoCliente());
                contador.Quantidade++;
                // Raises one progress event per client, for example after 30 of 120 clients.
                CentralDeEventos.LanceEventoPercentual(UtilString.ObtenhaPercentual(QtdeTotal, contador.Quantidade));
            }

            // Takes the last item's Codigo as the highest ID, so it relies on the batch being
            // sorted by ascending code. For example, a batch of codes 101 to 150 stores 150, and
            // the next request starts after 150.
            var MaiorIDProcessado = Lista.Count > 0 ?  Lista[Lista.Count - 1].Codigo : 0;

            if (MaiorIDProcessado > 0)
            {
                ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIDAbsClienteFromServer(MaiorIDProcessado);
            }

            // An empty batch returns false, which ends the loop in CarregueClientesAsync.
            return Lista.Count > 0;
        }

        private static async Task<long> ObtenhaQtdeClientesParaDownloadAsync()
        {
            try
            {
                var UltimoCodigoCliente = UtilAmbiente.Ambiente.UltimoIDClienteFromServer;
                // Asks how many clients lie beyond the stored last ID, using the same value that
                // the first batch request starts from.
                return await UtilWs.ObtenhaUtil().InvokeAsync<long>("obtenhaquantidadedeclientesparadownload", new ParamWsGenerico() { ValorLong = UltimoCodigoCliente });
            }
            catch
            {
                // Any error is swallowed and reported as zero clients.
                return 0;
            }
        }

        /// <summary>
        /// Baixa o lote e salve-o localmente, retorna se processou algum cliente.
        /// </summary>
        /// <param name="UltimoID"></param>
        /// <returns></returns>
        private static async Task<bool> CarregueClientesByLoteAsync(long UltimoID)
        {
            // Same paging step as the other overload, without a progress counter, progress events
            // or a custom timeout.
            var Lista = await UtilWs.ObtenhaUtil().InvokeAsync<List<ClienteApp>>("obtenhaclientesappbylote", new ParamWsGenerico() { Chave = UltimoID });
            foreach (var C in Lista)
            {
                ServicoDeCliente.ObtenhaServico().SalveClienteFromServer(C.ToCliente(), C.ToAnexoCliente(), C.ToAnotacao(), C.ToOrcamento(), C.ToContatoCliente());
            }

            var MaiorIDProcessado = Lista.Count > 0 ?  Lista[Lista.Count - 1].Codigo : 0;

            if (MaiorIDProcessado > 0)
            {
                ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIDAbsClienteFromServer(MaiorIDProcessado);
            }
            return Lista.Count > 0;
        }

        #endregion

        #region EDICAO AVULSA


        /// <summary>
        /// Builds a Cliente from the given fields and starts the edit without awaiting it, so the
        /// method returns before the server call finishes. Because StopSeErro is false, errors are
        /// only handled and never reach the caller.
        /// </summary>
        public static void EditeCliente(long CodigoAbsCliente, string NomeCliente, string Endereco, string Contato, string Email, double Latitude, double Longitude, string CPFouCnpj)
        {
            EditeClienteAssync(new Objetos.Cliente()
            {
                CodigoAbsoluto = CodigoAbsCliente,
                Nome = NomeCliente,
                Endereco = Endereco,
                Contato = Contato,
                Email = Email,
                Latitude = Latitude,
                Longitude = Longitude,
                CPFouCnpj = CPFouCnpj
            }, false);
        }


        /// <summary>
        /// Serializes client edits, so concurrent edits reach the server one at a time.
        /// </summary>
        private static readonly TimeSpan LockEditClienteTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockEditCliente = new SemaphoreSlim(1);
        public static async Task EditeClienteAssync(Cliente C, bool StopSeErro)
        {
            // Waits up to one minute for the lock. The semaphore is released in finally only after
            // this wait has succeeded.
            if (!await LockEditCliente.WaitAsync(LockEditClienteTimeout))
            {
                if (StopSeErro)
                    throw new TimeoutException();
                // On timeout with StopSeErro false, the edit is dropped silently.
                // AtualizeEdicaoSalvaServidor is not called, so the local record is not marked as
                // sent.
                return;
            }
            try
            {
                var Codigo = await UtilWs.ObtenhaUtil().InvokeAsync<long>("editecliente", C.ToParamWsCliente());

                // Marks the edit as sent only after the server accepted it. A failed call skips
                // this, and a later SincronizeAsync picks the edit up again through
                // ObtenhaEdicoesNaoEnviadasServer.
                ServicoDeCliente.ObtenhaServico().AtualizeEdicaoSalvaServidor(C.CodigoAbsoluto);

                // The code returned by editecliente is treated as a change code and broadcast, not
                // as a client ID.
                SignalRCliente.NotifiqueAlteracao(Codigo);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                // Rethrowing lets SincronizeAsync stop at the first failure when asked to.
                if (StopSeErro)
                    throw;
            }
            finally
            {
                LockEditCliente.Release();
            }
        }


        #endregion

        #endregion

        #region CONTATOS

        #region EDICAO AVULSA

        /// <summary>
        /// Same fire-and-forget pattern as EditeCliente, for an existing contact identified by
        /// CodigoAbsContato.
        /// </summary>
        public static void EditeContatoCliente(long CodigoAbsContato, long CodigoCliente, string Nome, string Email, string Telefone, string Cargo)
        {
            EditeContatoClienteAssync(new ContatoCliente()
            {
                CodigoAbsoluto = CodigoAbsContato,
                CodigoCliente = CodigoCliente,
                Nome = Nome,
                Telefone = Telefone,
                Email = Email,
                Cargo = Cargo
            }, false);
        }

        /// <summary>
        /// A separate lock from client edits, so a contact edit and a client edit can run at the
        /// same time.
        /// </summary>
        private static readonly TimeSpan LockEditContatoClienteTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockEditContatoCliente = new SemaphoreSlim(1);
        public static async Task EditeContatoClienteAssync(ContatoCliente C, bool StopSeErro)
        {
            if (!await LockEditContatoCliente.WaitAsync(LockEditContatoClienteTimeout))
            {
                if (StopSeErro)
                    throw new TimeoutException();
                return;
            }
            try
            {
                var Codigo = await UtilWs.ObtenhaUtil().InvokeAsync<long>("editecontatocliente", C.ToParamContatoCliente());

                // Clears the pending-edit mark by the contact's server code, just as client edits
                // use CodigoAbsoluto.
                ServicoDeCliente.ObtenhaServico().AtualizeContatoEdicaoSalvaServidor(C.CodigoAbsoluto);

                SignalRCliente.NotifiqueAlteracao(Codigo);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                if (StopSeErro)
                    throw;
            }
            finally
            {
                LockEditContatoCliente.Release();
            }
        }

        #endregion

        #region NOVO CONTATO

        /// <summary>
        /// Salve o contato para um cliente, ao final deve trocar o código do contato localmente.
        /// </summary>
        /// <param name="C"></param>
        public static async Task SalveContatoClienteAssync(ContatoCliente C, bool StopSeErro)
        {
            // Takes LockAnotacao, the same semaphore as SalveAnotacaoClienteAssync, so a new
            // contact and a new annotation are never sent at the same time.
            bool Obtido = false;
            try
            {
                Obtido = await LockAnotacao.WaitAsync(LockAnotacaoTimeout);
                if (!Obtido)
                    throw new TimeoutException();
                // Uses a fixed 60-second call timeout instead of the default.
                var Codigo = await UtilWs.ObtenhaUtil().InvokeAsync<long>("salvenovocontatocliente", C.ToParamNovoContatoCliente(), TimeSpan.FromSeconds(60));
                // Replaces the local internal code with the server-assigned code, which gives the
                // contact a positive CodigoAbsoluto for later edits.
                ServicoDeCliente.ObtenhaServico().AtualizeNovoContatoSalvaServidor(C.CodigoInterno, Codigo);

                SignalRCliente.NotifiqueAlteracao(Codigo);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                if (StopSeErro)
                    throw;
            }
            finally
            {
                if (Obtido)
                    LockAnotacao.Release();
            }
        }

        #endregion

        #endregion

        #region ANOTACOES

        #region SALVE NOVA ANOTACAO

        /// <summary>
        /// Starts the save without awaiting it, with errors only handled.
        /// </summary>
        public static void SalveAnotacaoCliente(AnotacaoCliente A)
        {
            SalveAnotacaoClienteAssync(A, false);
        }


        private static readonly TimeSpan LockAnotacaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockAnotacao = new SemaphoreSlim(1);
        /// <summary>
        /// Creates a new annotation on the server and links the local copy to the server's ID.
        /// </summary>
        public static async Task SalveAnotacaoClienteAssync(AnotacaoCliente A, bool StopSeErro)
        {
            bool Obtido = false;
            try
            {
                Obtido = await LockAnotacao.WaitAsync(LockAnotacaoTimeout);
                if (!Obtido)
                    throw new TimeoutException();

                // Unlike the other calls, this one returns a RetornoWsGenerico that carries both
                // the new key and a separate change code.
                var Retorno = await UtilWs.ObtenhaUtil().InvokeAsync<RetornoWsGenerico>("salveanotacaodecliente", A.ToParamAnotacaoCliente());

                // Chave becomes the annotation's CodigoAbs, so the next SincronizeAsync sends
                // later changes as edits rather than as new saves.
                ServicoDeCliente.ObtenhaServico().AtualizeAnotacaoSalvaServer(A.CodigoInterno, Retorno.Chave);

                // The broadcast uses CodigoAlteracao, not the new annotation key.
                SignalRCliente.NotifiqueAlteracao(Retorno.CodigoAlteracao);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                if (StopSeErro)
                    throw;
            }
            finally
            {
                if (Obtido)
                    LockAnotacao.Release();
            }
        }

        #endregion

        #region EDITE ANOTACAO

        /// <summary>
        /// Fire-and-forget wrapper. Callers get no result and no exception.
        /// </summary>
        public static void EditeAnotacaoCliente(AnotacaoCliente A)
        {
            EditeAnotacaoClienteAssync(A, false);
        }

        private static readonly TimeSpan LockEditAnotacaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockEditAnotacao = new SemaphoreSlim(1);
        public static async Task EditeAnotacaoClienteAssync(AnotacaoCliente A, bool StopSeErro)
        {
            bool Obtido = false;
            try
            {
                Obtido = await LockEditAnotacao.WaitAsync(LockEditAnotacaoTimeout);
                if (!Obtido) throw new TimeoutException();
                // Only called for annotations already on the server, and the pending mark is
                // cleared below by that server code, CodigoAbs.
                var Codigo = await UtilWs.ObtenhaUtil().InvokeAsync<long>("editeanotacaodecliente", A.ToParamGenerico());
                ServicoDeCliente.ObtenhaServico().AtualizeEdicaoAnotacaoSalvaServer(A.CodigoAbs);

                SignalRCliente.NotifiqueAlteracao(Codigo);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                if (StopSeErro)
                    throw;
            }
            finally
            {
                if (Obtido)
                    LockEditAnotacao.Release();
            }
        }

        #endregion

        #region EXCLUSÃO DE ANOTACAO

        /// <summary>
        /// Fire-and-forget wrapper taking the annotation's server code.
        /// </summary>
        public static void ExcluaAnotacaoCliente(long CodigoAnotacao)
        {
            ExcluaAnotacaoClienteAssync(CodigoAnotacao, false);
        }

        private static readonly TimeSpan LockExclusaoAnotTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockExclusaoAnot = new SemaphoreSlim(1);
        public static async Task ExcluaAnotacaoClienteAssync(long CodigoAnotacao, bool StopSeErro)
        {
            bool Obtido = false;
            try
            {
                Obtido = await LockExclusaoAnot.WaitAsync(LockExclusaoAnotTimeout);
                if (!Obtido) throw new TimeoutException();
                var Codigo = await UtilWs.ObtenhaUtil().InvokeAsync<long>("excluaanotacaodecliente", new ParamWsGenerico() { Chave = CodigoAnotacao });
                // The local deletion record is marked as sent only after the server accepted the
                // delete. On failure it stays in ObtenhaAnotacoesExcluidasNaoEnviadasServer.
                ServicoDeCliente.ObtenhaServico().AtualizeExclusaoAnotacaoSalvaServer(CodigoAnotacao);

                SignalRCliente.NotifiqueAlteracao(Codigo);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                if (StopSeErro)
                    throw;
            }
            finally
            {
                if (Obtido)
                    LockExclusaoAnot.Release();
            }
        }
        #endregion

        #endregion

        #region ANEXOS

        #region DOWNLOAD


        /// <summary>
        /// Faça o download do anexo do S3 da AWS, retornando o Stream.
        /// </summary>
        /// <returns></returns>
        public static async Task<Objetos.RetornoDownload> FacaDownloadAnexo(AnexoCliente A, string NomeArquivoSemExtensao = "")
        {
            // Holds a caught error so it can be rethrown after the finally block has cleared the
            // receiving status.
            Exception DownloadException = null;
            bool Erro = false;
            try
            {
                // Sets the receiving flag and raises a Fazendo event before the transfer, so the
                // UI can show progress.
                ServicoDeCliente.ObtenhaServico().AtualizeStatusRecebimentoAnexo(A.Codigo, true);
                CentralDeEventos.LanceEventoAlteracaoUpDownload(A.Codigo, Enumeradores.StatusUpDownload.Fazendo);
                var R = await UtilAwsS3.Download(A.Url, NomeArquivoSemExtensao);

                // The local temporary file name is stored only when the download produced a file.
                if (R.Arquivo != null)
                {
                    ServicoDeCliente.ObtenhaServico().AtualizeNomeTempAnexoCliente(A.Codigo, R.Arquivo);
                }

                return R;
            }
            catch (Exception ex)
            {
                // Erro suppresses the Feito event. Unlike uploads, no Erro event is raised here,
                // and the caller gets the exception instead.
                Erro = true;
                UtilExcessao.TrateExcessao(ex, false);
                DownloadException = ex;
            }
            finally
            {
                // Always clears the receiving flag, whether the download succeeded or failed.
                ServicoDeCliente.ObtenhaServico().AtualizeStatusRecebimentoAnexo(A.Codigo, false);
                if (!Erro)
                    CentralDeEventos.LanceEventoAlteracaoUpDownload(A.Codigo, Enumeradores.StatusUpDownload.Feito);
            }

            // Rethrows the handled exception, so callers see download failures even though
            // UtilExcessao already processed them.
            if (DownloadException != null)
                throw DownloadException;

            return null;
        }


        #endregion

        #region EXCLUI ANEXO

        /// <summary>
        /// Fire-and-forget wrapper for attachment deletion.
        /// </summary>
        public static void ExcluaAnexoCliente(AnexoCliente A)
        {
            ExcluaAnexoClienteAsync(A, false);
        }

        private static readonly TimeSpan LockDelAnexoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDelAnexo = new SemaphoreSlim(1);
        public static async Task ExcluaAnexoClienteAsync(AnexoCliente A, bool StopSeErro)
        {
            bool Obtido = false;
            try
            {
                Obtido = await LockDelAnexo.WaitAsync(LockDelAnexoTimeout);
                if (!Obtido) throw new TimeoutException();
                // Sends the server code CodigoAbs as Chave. Nothing is expected back.
                await UtilWs.ObtenhaUtil().InvokeAsync("deleteanexocliente", new ParamWsAnexo() { Chave = A.CodigoAbs });
                // The local removal happens only after the server delete succeeds, and no SignalR
                // notification follows.
                ServicoDeCliente.ObtenhaServico().ExcluaAnexo(A, false);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                if (StopSeErro)
                    throw;
            }
            finally
            {
                if (Obtido)
                    LockDelAnexo.Release();
            }
        }

        #endregion

        #region SALVE

        /// <summary>
        /// Salve o anexo, fazendo upload e salvando as informações no servidor.
        /// </summary>
        /// <param name="anexo"></param>
        public static async Task SalveAnexoClienteAsync(AnexoCliente anexo, bool stopSeErro = false)
        {
            // Holds the error to rethrow only when stopSeErro is true, so the finally cleanup
            // always runs first.
            Exception _ex = null;
            bool erro = false;
            try
            {
                var servicoCliente = ServicoDeCliente.ObtenhaServico();
                // Marks the attachment as sending and raises Fazendo before any network work.
                servicoCliente.AtualizeStatusEnvioAnexo(anexo.Codigo, true);
                CentralDeEventos.LanceEventoAlteracaoUpDownload(anexo.Codigo, Enumeradores.StatusUpDownload.Fazendo);

                // The URL is written to the object right away, so ToParamWsAnexoAsync below sends
                // the uploaded file's address.
                anexo.Url = await FacaUploadAnexoAwsAsync(anexo);

                // An empty URL means there was nothing to upload. The server save is then skipped
                // without an error, and the Feito event is still raised.
                if (!string.IsNullOrEmpty(anexo.Url))
                {
                    var Codigo = await UtilWs.ObtenhaUtil().InvokeAsync<long>("salveanexocliente", await anexo.ToParamWsAnexoAsync());
                    // Stores the server code returned for the attachment against its local Codigo.
                    servicoCliente.AtualizeAnexoSalvoServidor(anexo.Codigo, Codigo);
                }
            }
            catch (Exception ex)
            {
                erro = true;
                UtilExcessao.TrateExcessao(ex, false);
                // Erro is raised from the catch block, and the erro flag stops finally from
                // following it with Feito.
                CentralDeEventos.LanceEventoAlteracaoUpDownload(anexo.Codigo, Enumeradores.StatusUpDownload.Erro);
                if (stopSeErro)
                    _ex = ex;
            }
            finally
            {
                ServicoDeCliente.ObtenhaServico().AtualizeStatusEnvioAnexo(anexo.Codigo, false);
                if (!erro)
                    CentralDeEventos.LanceEventoAlteracaoUpDownload(anexo.Codigo, Enumeradores.StatusUpDownload.Feito);
            }

            // Rethrows outside finally so the sending flag is already cleared when SincronizeAsync
            // receives the error.
            if (_ex != null)
                throw _ex;
        }

        #endregion

        #endregion


        /// <summary>
        /// Starts a refresh of one client without awaiting it.
        /// </summary>
        public static void CarregueCliente(long Codigo)
        {
            CarregueClienteAssync(Codigo);
        }


        /// <summary>
        /// One lock for all single-client refreshes, so they run one at a time.
        /// </summary>
        private static readonly TimeSpan LockCarregaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockCarrega = new SemaphoreSlim(1);
        public static async Task CarregueClienteAssync(long CodigoCliente)
        {
            bool Obtido = false;
            try
            {
                Obtido = await LockCarrega.WaitAsync(LockCarregaTimeout);
                if (!Obtido) throw new TimeoutException();
                // Fetches the current server copy of one client by its code.
                var C = await UtilWs.ObtenhaUtil().InvokeAsync<ClienteApp>("obtenhaclientebycodigo", new ParamWsGenerico() { Chave = CodigoCliente });

                // A null reply is taken to mean the client no longer exists on the server, so the
                // local copy is deleted instead of refreshed.
                if (C != null)
                    ServicoDeCliente.ObtenhaServico().SalveClienteFromServer(C.ToCliente(), C.ToAnexoCliente(), C.ToAnotacao(), C.ToOrcamento(), C.ToContatoCliente());
                else
                    ServicoDeCliente.ObtenhaServico().ExcluaCliente(CodigoCliente);
            }
            catch (Exception e)
            {
                // Errors are always handled here and never reach the caller; there is no
                // StopSeErro option.
                UtilExcessao.TrateExcessao(e, false);
            }
            finally
            {
                if (Obtido)
                    LockCarrega.Release();
            }

        }

        private static async Task<string> FacaUploadAnexoAwsAsync(AnexoCliente anexo)
        {
            // An attachment whose Url is already set is not uploaded again, and that URL is
            // returned as is.
            if (!string.IsNullOrWhiteSpace(anexo?.Url))
                return anexo.Url;

            // Uploads only when the attachment has a stream.
            if (await anexo?.AnexoStreamAsync() != null)
            {
                var retorno = await UtilAwsS3.UploadFileAsync(await anexo.AnexoStreamAsync(), AnexoPara.Cliente, anexo.Extensao);

                // Records the uploaded URL locally before the server save in
                // SalveAnexoClienteAsync, so a later retry finds the URL set and skips the upload.
                ServicoDeCliente.ObtenhaServico().AtualizeUrlAnexo(anexo.Codigo, retorno);
                return retorno;
            }

            // An empty string tells SalveAnexoClienteAsync to skip the server call.
            return string.Empty;
        }

        /// <summary>
        /// Salva cliente do App e retorna o código absoluto do novo cliente
        /// </summary>
        /// <param name="C"></param>
        /// <returns></returns>
        public static async Task<long> SalveClienteFromAppAsync(Cliente C)
        {
            // No try or lock, so network errors and timeouts after the fixed 30-second limit reach
            // the caller.
            var Resposta = await UtilWs.ObtenhaUtil().InvokeAsync<long>("salvenovocliente", C.ToParamNovoCliente(), TimeSpan.FromSeconds(30));

            return Resposta;
        }

        /// <summary>
        /// Não registra evento.
        /// </summary>
        /// <param name="C"></param>
        public static async Task SalveContatoClienteFromAppAsync(ContatoCliente C)
        {
            try
            {
                // Same server call and local code swap as SalveContatoClienteAssync, but without
                // the semaphore or a SignalR notification, and errors are only handled, never
                // rethrown.
                var Codigo = await UtilWs.ObtenhaUtil().InvokeAsync<long>("salvenovocontatocliente", C.ToParamNovoContatoCliente(), TimeSpan.FromSeconds(60));
                ServicoDeCliente.ObtenhaServico().AtualizeNovoContatoSalvaServidor(C.CodigoInterno, Codigo);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
