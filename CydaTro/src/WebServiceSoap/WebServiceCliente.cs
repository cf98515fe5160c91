using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.SignalR;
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
    /// Clientes pelo web service SOAP: o mesmo conjunto de métodos do WebserviceRest.WebServiceCliente.
    /// </summary>
    public class WebServiceCliente
    {
        /// <summary>
        /// Quantos clientes já foram salvos no download em lotes, para o percentual.
        /// </summary>
        public class Contador
        {
            public long Quantidade { get; set; }
        }

        #region SALVE DE DADOS

        public static async Task<bool> SincronizeAsync(bool StopSeErro = false)
        {
            try
            {
                foreach (var C in ServicoDeCliente.ObtenhaServico().ObtenhaEdicoesNaoEnviadasServer())
                    await EditeClienteAssync(C, StopSeErro);

                foreach (var A in ServicoDeCliente.ObtenhaServico().ObtenhaAnotacoesNaoEnviadasServer())
                {
                    if (A.CodigoAbs > 0)
                        await EditeAnotacaoClienteAssync(A, StopSeErro);
                    else
                        await SalveAnotacaoClienteAssync(A, StopSeErro);
                }

                foreach (var A in ServicoDeCliente.ObtenhaServico().ObtenhaAnotacoesExcluidasNaoEnviadasServer())
                    await ExcluaAnotacaoClienteAssync(A.CodigoAbs, StopSeErro);

                foreach (var A in ServicoDeCliente.ObtenhaServico().ObtenhaAnexosNaoEnviados())
                    await SalveAnexoClienteAsync(A, StopSeErro);

                foreach (var A in ServicoDeCliente.ObtenhaServico().ObtenhaAnexosExcluidosNaoEnviados())
                    await ExcluaAnexoClienteAsync(A, StopSeErro);

                foreach (var C in ServicoDeCliente.ObtenhaServico().ObtenhaContatosEditadosNaoEnviadosServer())
                {
                    if (C.CodigoAbsoluto > 0)
                        await EditeContatoClienteAssync(C, StopSeErro);
                    else
                    {
                        try
                        {
                            await SalveContatoClienteFromApp(C);
                        }
                        catch (Exception e)
                        {
                            UtilExcessao.TrateExcessao(e, false);
                            if (StopSeErro)
                                throw;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }

            return false;
        }

        #endregion

        #region CARREGUE DADOS

        public static async Task<bool> CarregueSegmentos(TimeSpan? Timeout = null)
        {
            try
            {
                var Segmentos = await UtilWs.InvoqueSoapAsync("ObtenhaTodoSegmentosAdmin",
                    (ws, cb) => ws.BeginObtenhaTodoSegmentosAdmin(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, cb, null),
                    (ws, r) => ws.EndObtenhaTodoSegmentosAdmin(r), Timeout);

                ServicoDeCliente.ObtenhaServico().SalveSegmentos(Segmentos.Select(S => new Segmento(S.Codigo, S.Descricao)).ToList());
                ServicoDeAmbiente.ObtenhaServico().AtualizeSegmentosSincronizados();
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }

            return false;
        }

        public static async Task<bool> CarregueGruposDeCliente(TimeSpan? Timeout = null)
        {
            try
            {
                var Grupos = await UtilWs.InvoqueSoapAsync("ObtenhaListaDeGruposDeCliente",
                    (ws, cb) => ws.BeginObtenhaListaDeGruposDeCliente(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, cb, null),
                    (ws, r) => ws.EndObtenhaListaDeGruposDeCliente(r), Timeout);

                ServicoDeCliente.ObtenhaServico().SalveListaGrupoClientes(Grupos.Select(G => new GrupoDeCliente() { Codigo = G.Codigo, Descricao = G.Descricao }).ToList());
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

        #region DOWNLOAD CLIENTES

        private static readonly TimeSpan LockDownloadTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDownload = new SemaphoreSlim(1);

        /// <summary>
        /// Baixa em lotes os clientes a partir do último já recebido; com atualizeClientes baixa todos de novo.
        /// </summary>
        public static async Task<bool> CarregueClientesAsync(TimeSpan? Timeout = null, bool atualizeClientes = false)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockDownload.WaitAsync(LockDownloadTimeout);
                if (!lockObtido) throw new TimeoutException();

                long UltimoID = atualizeClientes ? 0 : UtilAmbiente.Ambiente.UltimoIDClienteFromServer;
                long QtdeTotal = await ObtenhaQtdeClientesParaDownloadAsync(UltimoID);
                var Anotacoes = await ObtenhaAnotacoesAsync(Timeout);
                var Contador = new Contador();

                while (true)
                {
                    var chave = await UtilAmbiente.RecarregarAutenticacaoAsync();
                    var Lista = await UtilWs.InvoqueSoapAsync("ObtenhaListaDeClientesAppLote",
                        (ws, cb) => ws.BeginObtenhaListaDeClientesAppLote(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, UltimoID, chave, cb, null),
                        (ws, r) => ws.EndObtenhaListaDeClientesAppLote(r), Timeout);

                    if (Lista == null || Lista.Length == 0)
                        break;

                    foreach (var C in Lista)
                    {
                        SalveClienteFromServer(C, Anotacoes);
                        Contador.Quantidade++;
                        CentralDeEventos.LanceEventoPercentual(UtilString.ObtenhaPercentual(QtdeTotal, Contador.Quantidade));
                    }

                    // Os lotes vêm em ordem crescente de código: o último é o maior já recebido.
                    UltimoID = Lista[Lista.Length - 1].Codigo;
                    ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIDAbsClienteFromServer(UltimoID);
                }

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
                if (lockObtido)
                    LockDownload.Release();
            }
            return false;
        }

        /// <summary>
        /// A falha na contagem não impede o download: só o percentual depende dela.
        /// </summary>
        private static async Task<long> ObtenhaQtdeClientesParaDownloadAsync(long UltimoID)
        {
            try
            {
                return await UtilWs.InvoqueSoapAsync("ObtenhaQtdeClientesDownload",
                    (ws, cb) => ws.BeginObtenhaQtdeClientesDownload(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, UltimoID, cb, null),
                    (ws, r) => ws.EndObtenhaQtdeClientesDownload(r));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// As anotações não vêm no cliente: uma chamada traz as de todos os clientes do usuário.
        /// </summary>
        private static async Task<AnotacaoClienteApp[]> ObtenhaAnotacoesAsync(TimeSpan? Timeout)
        {
            return await UtilWs.InvoqueSoapAsync("ObtenhaAnotacoesCliente",
                (ws, cb) => ws.BeginObtenhaAnotacoesCliente(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, cb, null),
                (ws, r) => ws.EndObtenhaAnotacoesCliente(r), Timeout) ?? new AnotacaoClienteApp[0];
        }

        private static void SalveClienteFromServer(ClienteApp C, AnotacaoClienteApp[] Anotacoes)
        {
            var Cliente = new Cliente(C.Codigo, C.Nome, C.Endereco, C.Latitude, C.Longitude, C.Contato, C.Email,
                C.MeuCliente, true, C.CPFouCNPJ, C.CodigoSegmento, C.FalarCom,
                C.Cargo, C.Observacao, C.Complemento, C.GrupoCliente, 0, true, C.CodigoExterno);

            var Anexos = (C.Anexos ?? new AnexoClienteApp[0]).Select(A => new AnexoCliente(A.Codigo, 0, A.CodigoCliente,
                A.Data, A.Url, A.Nome, A.CodigoDono, A.Extensao, true, false)).ToList();

            var Notas = Anotacoes.Where(A => A.CodigoCliente == C.Codigo).Select(A => new AnotacaoCliente(A.Codigo, A.CodigoUsuario,
                A.CodigoCliente, A.Anotacao, A.Data, true)).ToList();

            var Contatos = (C.ContatosCliente ?? new ContatoClienteApp[0]).Select(A => new ContatoCliente(A.CodigoAbsoluto, A.Id, 0,
                A.CodigoCliente, A.Nome, A.Email, A.Telefone, A.Cargo, true)).ToList();

            var Orcamentos = ServicoDeProduto.Instancia.OrcamentoSoapToFull(C.Orcamentos ?? new OrcamentoApp[0]);

            ServicoDeCliente.ObtenhaServico().SalveClienteFromServer(Cliente, Anexos, Notas, Orcamentos, Contatos);
        }

        private static readonly TimeSpan LockCarregaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockCarrega = new SemaphoreSlim(1);

        /// <summary>
        /// Baixa um cliente; se o servidor não o tem mais, ele é excluído localmente.
        /// </summary>
        public static async Task CarregueCliente(long CodigoCliente, bool StopSeErro = false)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockCarrega.WaitAsync(LockCarregaTimeout);
                if (!lockObtido) throw new TimeoutException();
                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync();
                var C = await UtilWs.InvoqueSoapAsync("ObtenhaCliente",
                    (ws, cb) => ws.BeginObtenhaCliente(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, CodigoCliente, chave, cb, null),
                    (ws, r) => ws.EndObtenhaCliente(r));

                if (C != null)
                    SalveClienteFromServer(C, await ObtenhaAnotacoesAsync(null));
                else
                    ServicoDeCliente.ObtenhaServico().ExcluaCliente(CodigoCliente);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
                if (StopSeErro)
                    throw;
            }
            finally
            {
                if (lockObtido)
                    LockCarrega.Release();
            }
        }

        #endregion

        #region CLIENTE

        public static async Task<long> SalveClienteFromApp(Cliente C)
        {
            return await UtilWs.InvoqueSoapAsync("SalveNovoClienteViaApp",
                (ws, cb) => ws.BeginSalveNovoClienteViaApp(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, C.Nome, C.Contato, C.Email, C.Endereco,
                    C.Latitude, C.Longitude, C.CodigoSegmento, 0, C.Complemento, C.CPFouCnpj, C.CodigosGrupoCliente, cb, null),
                (ws, r) => ws.EndSalveNovoClienteViaApp(r), TimeSpan.FromSeconds(30));
        }

        private static readonly TimeSpan LockEditClienteTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockEditCliente = new SemaphoreSlim(1);
        public static async Task EditeClienteAssync(Cliente C, bool StopSeErro)
        {
            if (!await LockEditCliente.WaitAsync(LockEditClienteTimeout))
            {
                if (StopSeErro)
                    throw new TimeoutException();
                return;
            }
            try
            {
                var Codigo = await UtilWs.InvoqueSoapAsync("EditeCliente",
                    (ws, cb) => ws.BeginEditeCliente(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, C.CodigoAbsoluto, C.Nome, C.Endereco, C.Contato, C.Email,
                        C.Latitude, C.Longitude, C.Complemento, C.CodigoSegmento, C.CodigosGrupoCliente, C.CPFouCnpj, cb, null),
                    (ws, r) => ws.EndEditeCliente(r));

                ServicoDeCliente.ObtenhaServico().AtualizeEdicaoSalvaServidor(C.CodigoAbsoluto);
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
                LockEditCliente.Release();
            }
        }

        #endregion

        #region CONTATOS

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

        private static readonly TimeSpan LockContatoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockContato = new SemaphoreSlim(1);
        public static async Task EditeContatoClienteAssync(ContatoCliente C, bool StopSeErro)
        {
            if (!await LockContato.WaitAsync(LockContatoTimeout))
            {
                if (StopSeErro)
                    throw new TimeoutException();
                return;
            }
            try
            {
                var Codigo = await UtilWs.InvoqueSoapAsync("EditeContatoCliente",
                    (ws, cb) => ws.BeginEditeContatoCliente(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, C.CodigoAbsoluto, (int)C.CodigoCliente,
                        C.Nome, C.Email, C.Telefone, C.Cargo, cb, null),
                    (ws, r) => ws.EndEditeContatoCliente(r));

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
                LockContato.Release();
            }
        }

        /// <summary>
        /// Salva o contato novo e devolve o código que o servidor lhe deu.
        /// </summary>
        public static async Task<long> SalveContatoClienteFromApp(ContatoCliente C)
        {
            if (!await LockContato.WaitAsync(LockContatoTimeout)) throw new TimeoutException();
            try
            {
                var Codigo = await UtilWs.InvoqueSoapAsync("SalveNovoContatoClienteViaApp",
                    (ws, cb) => ws.BeginSalveNovoContatoClienteViaApp(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, (int)C.CodigoCliente,
                        C.Nome, C.Email, C.Telefone, C.Cargo, cb, null),
                    (ws, r) => ws.EndSalveNovoContatoClienteViaApp(r), TimeSpan.FromSeconds(60));

                ServicoDeCliente.ObtenhaServico().AtualizeNovoContatoSalvaServidor(C.CodigoInterno, Codigo);
                return Codigo;
            }
            finally
            {
                LockContato.Release();
            }
        }

        #endregion

        #region ANOTACOES

        public static void SalveAnotacaoCliente(AnotacaoCliente A)
        {
            SalveAnotacaoClienteAssync(A, false);
        }

        private static readonly TimeSpan LockAnotacaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockAnotacao = new SemaphoreSlim(1);
        public static async Task SalveAnotacaoClienteAssync(AnotacaoCliente A, bool StopSeErro)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockAnotacao.WaitAsync(LockAnotacaoTimeout);
                if (!lockObtido) throw new TimeoutException();

                var Retorno = await UtilWs.InvoqueSoapAsync("SalveAnotacaoCliente",
                    (ws, cb) => ws.BeginSalveAnotacaoCliente(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, A.CodigoCliente, A.Anotacao,
                        UtilData.DateToDateApi(A.DataAnotacao), cb, null),
                    (ws, r) => ws.EndSalveAnotacaoCliente(r));

                ServicoDeCliente.ObtenhaServico().AtualizeAnotacaoSalvaServer(A.CodigoInterno, Retorno.CodigoAnotacao);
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
                if (lockObtido)
                    LockAnotacao.Release();
            }
        }

        public static void EditeAnotacaoCliente(AnotacaoCliente A)
        {
            EditeAnotacaoClienteAssync(A, false);
        }

        public static async Task EditeAnotacaoClienteAssync(AnotacaoCliente A, bool StopSeErro)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockAnotacao.WaitAsync(LockAnotacaoTimeout);
                if (!lockObtido) throw new TimeoutException();
                var Codigo = await UtilWs.InvoqueSoapAsync("EditeAnotacaoCliente",
                    (ws, cb) => ws.BeginEditeAnotacaoCliente(UtilAmbiente.idApp, A.CodigoAbs, UtilAmbiente.UserLogado.Codigo, A.Anotacao, cb, null),
                    (ws, r) => ws.EndEditeAnotacaoCliente(r));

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
                if (lockObtido)
                    LockAnotacao.Release();
            }
        }

        public static void ExcluaAnotacaoCliente(long CodigoAnotacao)
        {
            ExcluaAnotacaoClienteAssync(CodigoAnotacao, false);
        }

        public static async Task ExcluaAnotacaoClienteAssync(long CodigoAnotacao, bool StopSeErro)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockAnotacao.WaitAsync(LockAnotacaoTimeout);
                if (!lockObtido) throw new TimeoutException();
                var Codigo = await UtilWs.InvoqueSoapAsync("ExcluaAnotacao",
                    (ws, cb) => ws.BeginExcluaAnotacao(UtilAmbiente.idApp, CodigoAnotacao, UtilAmbiente.UserLogado.Codigo, cb, null),
                    (ws, r) => ws.EndExcluaAnotacao(r));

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
                if (lockObtido)
                    LockAnotacao.Release();
            }
        }

        #endregion

        #region ANEXOS

        public static async Task<RetornoDownload> FacaDownloadAnexo(AnexoCliente A, string NomeArquivoSemExtensao = "")
        {
            bool Erro = false;
            try
            {
                ServicoDeCliente.ObtenhaServico().AtualizeStatusRecebimentoAnexo(A.Codigo, true);
                CentralDeEventos.LanceEventoAlteracaoUpDownload(A.Codigo, Enumeradores.StatusUpDownload.Fazendo);
                var R = await UtilAwsS3.Download(A.Url, NomeArquivoSemExtensao);

                if (R.Arquivo != null)
                    ServicoDeCliente.ObtenhaServico().AtualizeNomeTempAnexoCliente(A.Codigo, R.Arquivo);

                return R;
            }
            catch (Exception ex)
            {
                Erro = true;
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
            finally
            {
                ServicoDeCliente.ObtenhaServico().AtualizeStatusRecebimentoAnexo(A.Codigo, false);
                if (!Erro)
                    CentralDeEventos.LanceEventoAlteracaoUpDownload(A.Codigo, Enumeradores.StatusUpDownload.Feito);
            }
        }

        public static void ExcluaAnexoCliente(AnexoCliente A)
        {
            ExcluaAnexoClienteAsync(A, false);
        }

        private static readonly TimeSpan LockAnexoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockAnexo = new SemaphoreSlim(1);
        public static async Task ExcluaAnexoClienteAsync(AnexoCliente A, bool StopSeErro)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockAnexo.WaitAsync(LockAnexoTimeout);
                if (!lockObtido) throw new TimeoutException();
                await UtilWs.InvoqueSoapAsync("DeleteAnexoCliente",
                    (ws, cb) => ws.BeginDeleteAnexoCliente(UtilAmbiente.idApp, A.CodigoAbsCliente, A.CodigoAbs, UtilAmbiente.UserLogado.Codigo, cb, null),
                    (ws, r) => { ws.EndDeleteAnexoCliente(r); return true; });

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
                if (lockObtido)
                    LockAnexo.Release();
            }
        }

        /// <summary>
        /// Sobe o arquivo para o armazenamento (se ainda não subiu) e registra o anexo no servidor.
        /// </summary>
        public static async Task SalveAnexoClienteAsync(AnexoCliente anexo, bool stopSeErro = false)
        {
            Exception _ex = null;
            bool erro = false;
            try
            {
                var servicoCliente = ServicoDeCliente.ObtenhaServico();
                servicoCliente.AtualizeStatusEnvioAnexo(anexo.Codigo, true);
                CentralDeEventos.LanceEventoAlteracaoUpDownload(anexo.Codigo, Enumeradores.StatusUpDownload.Fazendo);

                anexo.Url = await FacaUploadAnexoAsync(anexo);

                if (!string.IsNullOrEmpty(anexo.Url))
                {
                    var Nome = Path.GetFileNameWithoutExtension(await anexo.ArquivoFullAsync());
                    var Codigo = await UtilWs.InvoqueSoapAsync("SalveAnexoCliente",
                        (ws, cb) => ws.BeginSalveAnexoCliente(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, anexo.CodigoAbsCliente, Nome, Nome,
                            anexo.Url, UtilData.DateToDateApi(anexo.DataAnexo), cb, null),
                        (ws, r) => ws.EndSalveAnexoCliente(r));

                    servicoCliente.AtualizeAnexoSalvoServidor(anexo.Codigo, Codigo);
                }
            }
            catch (Exception ex)
            {
                erro = true;
                UtilExcessao.TrateExcessao(ex, false);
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

            if (_ex != null)
                throw _ex;
        }

        private static async Task<string> FacaUploadAnexoAsync(AnexoCliente anexo)
        {
            if (!string.IsNullOrWhiteSpace(anexo.Url))
                return anexo.Url;

            var arquivo = await anexo.AnexoStreamAsync();
            if (arquivo == null)
                return string.Empty;

            var url = await UtilAwsS3.UploadFileAsync(arquivo, Enumeradores.AnexoPara.Cliente, anexo.Extensao);
            ServicoDeCliente.ObtenhaServico().AtualizeUrlAnexo(anexo.Codigo, url);
            return url;
        }

        #endregion
    }
}
