using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using FenraVex.Objetos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro.WebServiceSoap
{
    /// <summary>
    /// Produtos, orçamentos e faturas pelo web service SOAP: o conjunto de métodos do WebServiceRest.WebServiceProduto.
    /// </summary>
    public class WebServiceProduto
    {
        private static readonly TimeSpan LockDownloadTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDownload = new SemaphoreSlim(1);

        private static readonly TimeSpan LockSyncTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSync = new SemaphoreSlim(1);

        private static readonly TimeSpan LockOrcamentoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockOrcamento = new SemaphoreSlim(1);

        #region ORCAMENTOS

        public static async Task<bool> SincronizeAssync(bool StopSeErro = false)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockSync.WaitAsync(LockSyncTimeout);
                if (!lockObtido) return false;

                // Os produtos sobem antes dos orçamentos, que recebem o código que o servidor lhes dá.
                foreach (var produto in ServicoDeProduto.Instancia.GetProdutosNaoSincronizados())
                    await SalveProdutoAssync(produto);

                foreach (var produto in ServicoDeProduto.Instancia.GetProdutosExcluidosNaoSincronizados())
                    await ExcluaProdutoAssync(produto);

                foreach (var orcamento in ServicoDeProduto.Instancia.GetOrcamentosNaoSincronizados())
                    if (!orcamento.IgnoraSync)
                        await SalveOrcamentoAssync(orcamento, orcamento.Produtos, orcamento.CustosAdicionais, orcamento.Contatos);

                foreach (var orcamento in ServicoDeProduto.Instancia.GetOrcamentosExcluidosNaoSync())
                    await ExcluaOrcamentoAssync(orcamento);

                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);

                if (StopSeErro)
                    throw;
            }
            finally
            {
                if (lockObtido)
                    LockSync.Release();
            }

            return false;
        }

        private static async Task SalveOrcamentoAssync(ProdutoOrcamento Orcamento, List<ProdutoAssociadoOrcamento> Produtos, List<ProdutoAssociadoCA> CustosAdicionais, List<ProdutoOrcamentoContato> Contatos)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockOrcamento.WaitAsync(LockOrcamentoTimeout);
                if (!lockObtido) return;

                if (Orcamento.Reload().Sync)
                    return;

                var O = new OrcamentoApp
                {
                    Id = Orcamento.Id,
                    CodigoOrcamento = Orcamento.Codigo,
                    CodigoPublico = Orcamento.IDPublico,
                    CodigoTarefa = Orcamento.CodigoTarefa,
                    ListaCodigoTarefa = Orcamento.ListaCodigoTarefa,
                    CodigoCliente = Orcamento.CodigoCliente,
                    NomeCliente = Orcamento.NomeCliente,
                    Data = UtilData.DateToDateApi(Orcamento.Data),
                    EtapaAtual = Orcamento.EtapaAtual,
                    Desconto = Orcamento.Desconto,
                    TipoDesconto = Orcamento.TipoDesconto,
                    CodigoUser = Orcamento.CodigoUser,
                    Observacao = Orcamento.Observacao,
                    EmailsPosSave = Orcamento.EmailsPosSave,
                    NotaInterna = Orcamento.NotaInterna,
                    Produtos = Produtos.Select(P => new ProdutoNoOrcamentoApp
                    {
                        Id = P.Id, CodigoProduto = P.CodigoProduto, NomeProduto = P.NomeProduto, UrlFoto = P.UrlFoto, ValorUnitario = P.ValorUnitario,
                        Quantidade = P.Quantidade, QuantidadeFracionada = P.Quantidade, ValorDesconto = P.ValorDesconto, TipoDesconto = P.TipoDesconto
                    }).ToArray(),
                    Servicos = Orcamento.Servicos.Select(S => new ServicoAssociadoOrcamentoApp
                    {
                        Id = S.Id, IdServico = S.CodigoServico, Titulo = S.TituloServico, Preco = S.Preco, Quantidade = S.Quantidade, ValorDesconto = S.ValorDesconto, TipoDesconto = S.TipoDesconto
                    }).ToArray(),
                    Custos = CustosAdicionais.Select(C => new CustoAdiconalNoOrcamentoApp
                    {
                        Id = C.Id, CodigoCusto = C.CodigoCusto, DescricaoCusto = C.DescricaoCusto, Valor = C.Valor, Quantidade = C.Quantidade
                    }).ToArray(),
                    Contatos = Contatos.Select(C => new ContatoNoOrcamentoApp
                    {
                        Id = C.Id, Codigo = C.Codigo, NomeContato = C.NomeContato, CargoContato = C.CargoContato, WhatsApp = C.WhatsApp, Email = C.Email
                    }).ToArray()
                };
                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync(true);
                var orcamentoSalvo = await UtilWs.InvoqueSoapAsync("SalveEditeOrcamento",
                    (ws, cb) => ws.BeginSalveEditeOrcamento(UtilAmbiente.idApp, O, chave, cb, null),
                    (ws, r) => ws.EndSalveEditeOrcamento(r));

                if (orcamentoSalvo != null)
                {
                    var ContatosSync = (orcamentoSalvo.Contatos ?? new ContatoNoOrcamentoApp[0]).Select(contato => new ProdutoOrcamentoContato()
                    {
                        CodigoApp = 0,
                        Codigo = contato.Codigo,
                        CodigoOrcamentoApp = Orcamento.CodigoApp,
                        CargoContato = contato.CargoContato,
                        CodigoOrcamento = orcamentoSalvo.Codigo,
                        DataAdd = UtilData.Now(),
                        Email = contato.Email,
                        NomeContato = contato.NomeContato,
                        WhatsApp = contato.WhatsApp
                    }).ToList();

                    ServicoDeProduto.Instancia.AtualizeOrcamentoSalvoServidor(Orcamento.CodigoApp, orcamentoSalvo.Codigo, orcamentoSalvo.CodigoPublico, orcamentoSalvo.Id, ContatosSync);
                    CentralDeEventos.LanceEventoUploadOrcamento(Orcamento.Reload());
                }
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
            finally
            {
                if (lockObtido)
                    LockOrcamento.Release();
            }
        }

        private static async Task SalveProdutoAssync(Produto Produto)
        {
            try
            {
                // Reloaded so the URL saved by the upload is included in the SOAP call.
                await UploadFotoProdutoAsync(Produto);
                Produto = Produto.Reload();

                var P = new ProdutoApp() { Codigo = Produto.Codigo, Id = Produto.Id, Nome = Produto.Nome, Descricao = Produto.Descricao, Ativo = Produto.Ativo,
                    QtdeEstoque = Produto.QtdeEstoque, DescricaoCategoria = Produto.DescricaoCategoria, ValorUnitario = Produto.ValorUnitario, UrlImagem = Produto.UrlImagem };
                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync(true);
                var retorno = await UtilWs.InvoqueSoapAsync("SalveEditeProduto",
                    (ws, cb) => ws.BeginSalveEditeProduto(UtilAmbiente.idApp, P, UtilAmbiente.UserLogado.Codigo, chave, cb, null),
                    (ws, r) => ws.EndSalveEditeProduto(r));

                if (retorno != null && (retorno.Erros == null || retorno.Erros.Length == 0))
                    ServicoDeProduto.Instancia.AtualizeProdutoSalvoServer(Produto.CodigoApp, retorno.Codigo);
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
        }

        private static async Task UploadFotoProdutoAsync(Produto produto)
        {
            // A photo that already has a URL is not uploaded again.
            if (!string.IsNullOrEmpty(produto?.UrlImagem)) return;
            var stream = await produto.FotoStreamAsync();
            if (stream != null)
            {
                string urlImagem = await UtilAwsS3.UploadFileAsync(stream, Enumeradores.AnexoPara.Produto, ".png");
                ServicoDeProduto.Instancia.AtualizeUrlProduto(produto.CodigoApp, urlImagem);
            }
        }

        private static async Task ExcluaProdutoAssync(Produto Produto)
        {
            try
            {
                await UtilWs.InvoqueSoapAsync("ExcluaProduto",
                    (ws, cb) => ws.BeginExcluaProduto(UtilAmbiente.idApp, Produto.Reload().Codigo, UtilAmbiente.UserLogado.Codigo, cb, null),
                    (ws, r) => { ws.EndExcluaProduto(r); return true; });

                ServicoDeProduto.Instancia.ExcluaProduto(Produto.CodigoApp);
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
        }

        public static void ExcluaOrcamento(ProdutoOrcamento Orcamento) => ExcluaOrcamentoAssync(Orcamento);

        private static async Task ExcluaOrcamentoAssync(ProdutoOrcamento Orcamento)
        {
            if (!await LockOrcamento.WaitAsync(LockOrcamentoTimeout)) return;

            try
            {
                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync(true);
                await UtilWs.InvoqueSoapAsync("ExcluaOrcamento",
                    (ws, cb) => ws.BeginExcluaOrcamento(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, Orcamento.Codigo, Orcamento.Id, chave, cb, null),
                    (ws, r) => { ws.EndExcluaOrcamento(r); return true; });

                ServicoDeProduto.Instancia.ExcluaOrcamento(Orcamento, false, false);
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
            finally
            {
                LockOrcamento.Release();
            }
        }

        public static async Task CarregueOrcamentos()
        {
            try
            {
                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync(true);
                var Orcamentos = await UtilWs.InvoqueSoapAsync("GetOrcamentos",
                    (ws, cb) => ws.BeginGetOrcamentos(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, chave, UtilAmbiente.Ambiente.NumeroVersaoBD, cb, null),
                    (ws, r) => ws.EndGetOrcamentos(r));

                ServicoDeProduto.Instancia.SalveOrcamentoFromServer(ServicoDeProduto.Instancia.OrcamentoSoapToFull(Orcamentos ?? new OrcamentoApp[0]));
                ServicoDeAmbiente.ObtenhaServico().AtualizeOrcamentosSync();
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
        }

        public static Task CarregarAtualizarOrcamentosAsync() => CarregueOrcamentos();

        public static async Task<bool> EnvieOrcamentoPorEmail(long CodigoOrcamento, string Destinatarios)
        {
            try
            {
                await UtilWs.InvoqueSoapAsync("EnvieOrcamentoPorEmail",
                    (ws, cb) => ws.BeginEnvieOrcamentoPorEmail(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, CodigoOrcamento, Destinatarios, cb, null),
                    (ws, r) => { ws.EndEnvieOrcamentoPorEmail(r); return true; });
                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }

            return false;
        }

        #endregion

        #region PRODUTOS

        public static async Task<bool> CarregueProdutosAsync(TimeSpan? T = null)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockDownload.WaitAsync(LockDownloadTimeout);
                if (!lockObtido) return false;
                await CarregueFluxosOrcamentoAsync(T);
                await CarregueCategoriasFromServerAsync(T);
                await CarregueTemplatesAsync(T);
                await CarregueCustosAdicionaisAsync(T);
                await CarregueProdutosFromServerAsync(T);
                ServicoDeAmbiente.ObtenhaServico().AtualizeProdutosSincronizados();
                CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadProdutos);

                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
            finally
            {
                if (lockObtido)
                    LockDownload.Release();
            }

            return false;
        }

        public static async Task<bool> CarregueCategorias(TimeSpan? Timeout = null)
        {
            try
            {
                await CarregueCategoriasFromServerAsync(Timeout);
                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }

            return false;
        }

        private static async Task CarregueFluxosOrcamentoAsync(TimeSpan? Timeout)
        {
            var chave = await UtilAmbiente.RecarregarAutenticacaoAsync(true);
            var etapas = await UtilWs.InvoqueSoapAsync("ObtenhaEtapasDeOrcamento",
                (ws, cb) => ws.BeginObtenhaEtapasDeOrcamento(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, chave, cb, null),
                (ws, r) => ws.EndObtenhaEtapasDeOrcamento(r), Timeout);

            foreach (var item in etapas ?? new EtapaDeFluxoOrcamentoApp[0])
                ServicoDeProduto.Instancia.SalveEtapaOrcamento(UtilWs.ConvertaSoap<ObjetosJSON.EtapaDeFluxoOrcamentoApp>(item).toEtapa());
        }

        private static async Task CarregueCustosAdicionaisAsync(TimeSpan? Timeout)
        {
            var custos = await UtilWs.InvoqueSoapAsync("GetCustosAdicionaisProduto",
                (ws, cb) => ws.BeginGetCustosAdicionaisProduto(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, cb, null),
                (ws, r) => ws.EndGetCustosAdicionaisProduto(r), Timeout);

            foreach (var item in custos ?? new ProdutoCustoAdicionalApp[0])
                ServicoDeProduto.Instancia.SalveCustoAdicional(UtilWs.ConvertaSoap<ObjetosJSON.ProdutoCustoAdicionalApp>(item).ToCustoAdicional());
        }

        private static async Task CarregueTemplatesAsync(TimeSpan? Timeout)
        {
            var templates = await UtilWs.InvoqueSoapAsync("GetTemplatesDeProduto",
                (ws, cb) => ws.BeginGetTemplatesDeProduto(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, cb, null),
                (ws, r) => ws.EndGetTemplatesDeProduto(r), Timeout);

            foreach (var item in templates ?? new TemplateProdutoApp[0])
            {
                var template = new ProdutoTemplate() { Codigo = item.Codigo, Descricao = item.Descricao, CodigoApp = 0 };

                var especificacoes = (item.Especificacoes ?? new EspecificacoesProdutoApp[0]).Select(espec => new ProdutoItemTemplate()
                {
                    CodigoApp = 0,
                    CodigoTemplate = template.Codigo,
                    Especificacao = espec.Especificacao,
                    Valor = espec.Valor
                }).ToList();

                ServicoDeProduto.Instancia.SalveTemplateProduto(template, especificacoes);
            }
        }

        /// <summary>
        /// Baixa os produtos em lotes a partir do último código recebido.
        /// </summary>
        public static async Task CarregueProdutosFromServerAsync(TimeSpan? Timeout = null)
        {
            while (true)
            {
                long UltimoID = UtilAmbiente.Ambiente.UltimoIDProdutoFromServer;
                var Produtos = await UtilWs.InvoqueSoapAsync("GetListaDeProdutos",
                    (ws, cb) => ws.BeginGetListaDeProdutos(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, UltimoID, cb, null),
                    (ws, r) => ws.EndGetListaDeProdutos(r), Timeout);

                if (Produtos == null || Produtos.Length == 0)
                    break;

                foreach (var item in Produtos.Select(UtilWs.ConvertaSoap<ObjetosJSON.ProdutoApp>))
                    ServicoDeProduto.Instancia.SalveProduto(item.ToProduto(), item.ToEspecificacao(), item.ToAnexo());

                ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIdAbsProdutoFromServer(Produtos[Produtos.Length - 1].Codigo);
            }
        }

        private static async Task CarregueCategoriasFromServerAsync(TimeSpan? Timeout)
        {
            var Categorias = await UtilWs.InvoqueSoapAsync("GetCategoriasDeProduto",
                (ws, cb) => ws.BeginGetCategoriasDeProduto(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, cb, null),
                (ws, r) => ws.EndGetCategoriasDeProduto(r), Timeout);

            foreach (var item in Categorias ?? new ProdutoCategoriaApp[0])
                ServicoDeProduto.Instancia.SalveCategoria(UtilWs.ConvertaSoap<ObjetosJSON.Produto.ProdutoCategoriaApp>(item).ToProdutoCategoria());
        }

        public static async Task<bool> GetQuantidadeEmEstoque(long CodigoProduto)
        {
            try
            {
                var Quantidade = await UtilWs.InvoqueSoapAsync("ObtenhaQuantidadeEmEstoque",
                    (ws, cb) => ws.BeginObtenhaQuantidadeEmEstoque(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, CodigoProduto, cb, null),
                    (ws, r) => ws.EndObtenhaQuantidadeEmEstoque(r));

                ServicoDeProduto.Instancia.AtualizeQtdeEmEstoque(CodigoProduto, Quantidade);
                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }

            return false;
        }

        #endregion

        #region FATURAS

        /// <summary>
        /// Envia a fatura com seus itens, forma de pagamento, parcelas e anexos; os erros do servidor voltam na mensagem.
        /// </summary>
        public static async Task<RetornoFatura> TaskSalveFatura(FaturaObjeto fatura, List<ProdutoAssociadoFatura> Produtos, List<ServicoAssociadoFatura> Servicos,
            List<CustoAdicionalAssociadoFatura> CustosAdicionais, FormaPagamentoAssociadoFatura formaPagamento, List<Pagamento> listaParcelamentos,
            int numParcelas, List<AnexoFatura> listaAnexos)
        {
            var retorno = new RetornoFatura { RetornoWs = false };
            try
            {
                var F = new FaturaApp
                {
                    Id = fatura.Id,
                    CodigoPublico = fatura.CodigoPublico,
                    ColaboradorId = fatura.ColaboradorId,
                    ColaboradorCodigo = fatura.ColaboradorCodigo,
                    ClienteId = fatura.ClienteId,
                    CodigoCliente = fatura.CodigoCliente,
                    CpfCnpjCliente = fatura.CpfCnpjCliente,
                    IdTarefa = fatura.TarefaId,
                    CodigoTarefa = fatura.CodigoTarefa,
                    Assunto = fatura.Assunto,
                    Observacao = fatura.Observacao,
                    NotaInterna = fatura.NotaInterna,
                    Rodape = fatura.RodaPe,
                    Valor = fatura.ValorTotalFatura,
                    Enviada = fatura.Enviada,
                    Status = fatura.Status,
                    DataEmissao = fatura.DataEmissao,
                    DataCadastro = fatura.Data,
                    Desconto = fatura.Desconto,
                    TipoDesconto = fatura.TipoDesconto,
                    Produtos = (Produtos ?? new List<ProdutoAssociadoFatura>()).Select(P => new FaturaProdutoApp
                    {
                        Id = P.Id, FaturaId = fatura.Id, ProdutoId = P.ProdutoId, Codigo = P.Codigo, NomeProduto = P.NomeProduto, Quantidade = P.Quantidade,
                        ValorUnitario = UtilString.ToDecimalSafe(P.ValorUnitario), DescontoTipo = P.DescontoTipo, DescontoValor = P.DescontoValor
                    }).ToArray(),
                    Servicos = (Servicos ?? new List<ServicoAssociadoFatura>()).Select(S => new FaturaServicoApp
                    {
                        Id = S.Id, FaturaId = fatura.Id, ServicoId = S.ServicoId, Descricao = S.TituloServico, Quantidade = S.Quantidade,
                        ValorUnitario = UtilString.ToDecimalSafe(S.ValorUnitario), DescontoTipo = S.DescontoTipo, DescontoValor = S.DescontoValor
                    }).ToArray(),
                    Custos = (CustosAdicionais ?? new List<CustoAdicionalAssociadoFatura>()).Select(C => new FaturaCustoAdicionalApp
                    {
                        Id = C.Id, FaturaId = fatura.Id, CustoAdicionalId = C.CustoAdicionalId, Codigo = C.Codigo, ValorUnitario = UtilString.ToDecimalSafe(C.ValorUnitario)
                    }).ToArray(),
                    FormaPagamentoFatura = formaPagamento == null ? new FaturaFormaPagamentoApp[0] : new[]
                    {
                        new FaturaFormaPagamentoApp
                        {
                            Id = formaPagamento.Id, FaturaId = fatura.Id, FormaPagamentoId = formaPagamento.FormaPagamentoId, Descricao = formaPagamento.Descricao,
                            Condicoes = numParcelas,
                            ListaRecebimentos = (listaParcelamentos ?? new List<Pagamento>()).Select(ParaRecebimento).ToArray()
                        }
                    },
                    Anexos = (listaAnexos ?? new List<AnexoFatura>()).Where(A => !A.Excluido).Select(A => new FaturaAnexoApp
                    {
                        Id = A.Id, DataCadastro = A.DataAnexo, Nome = A.NomeArquivo, Url = A.Url, AnexadoPor = A.NomeDonoAnexo
                    }).ToArray()
                };

                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync(true);
                var R = await UtilWs.InvoqueSoapAsync("SalveEditeFatura",
                    (ws, cb) => ws.BeginSalveEditeFatura(UtilAmbiente.idApp, F, chave, cb, null),
                    (ws, r) => ws.EndSalveEditeFatura(r));

                if (R == null || (R.Erros != null && R.Erros.Length > 0))
                {
                    retorno.MensagemRetornoWs = R == null ? "" : string.Join("\n", R.Erros);
                    return retorno;
                }

                ServicoDeFatura.Instancia.AtualizeFaturaSalvoServidor(fatura.CodigoInterno, R.IdFormaPagamento, R.Id, R.CodigoPublico, R.Recebimentos);
                retorno.RetornoWs = true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
                retorno.MensagemRetornoWs = Excecao.Message;
            }

            return retorno;
        }

        private static FaturaRecebimentosApp ParaRecebimento(Pagamento P)
        {
            return new FaturaRecebimentosApp
            {
                Id = P.Id,
                FormaPagamentoId = P.FaturaFormaPagamentoId,
                NumeroParcela = P.NumeroParcela,
                StatusPagamento = P.StatusPagamento,
                DataVencimento = P.DataVencimento,
                DataRecebimento = P.DataRecebimento,
                ValorPagamento = P.ValorPagamento,
                ValorPagamentoRecebido = P.ValorPagamentoRecebido,
                ObservacaoPagamento = P.ObservacaoPagamento,
                Recebido = P.Recebido,
                FaturaId = P.FaturaId,
                Acrescimo = P.Acrescimo,
                Desconto = P.Desconto
            };
        }

        public static async Task<bool> TaskEditeRecebimento(Pagamento pagamento)
        {
            try
            {
                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync(true);
                var R = await UtilWs.InvoqueSoapAsync("EditeRecebimentoFatura",
                    (ws, cb) => ws.BeginEditeRecebimentoFatura(UtilAmbiente.idApp, ParaRecebimento(pagamento), chave, cb, null),
                    (ws, r) => ws.EndEditeRecebimentoFatura(r));

                if (R == null || (R.Erros != null && R.Erros.Length > 0))
                    return false;

                ServicoDeFatura.Instancia.AtualizeRecebimentoFatura(pagamento);
                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }

            return false;
        }

        public static async Task<bool> TaskEnviarFatura(Guid idFatura, List<string> listaEmails, int statusEnvio)
        {
            try
            {
                var chave = await UtilAmbiente.RecarregarAutenticacaoAsync(true);
                var R = await UtilWs.InvoqueSoapAsync("EnvieFatura",
                    (ws, cb) => ws.BeginEnvieFatura(UtilAmbiente.idApp, idFatura, (listaEmails ?? new List<string>()).ToArray(), statusEnvio, chave, cb, null),
                    (ws, r) => ws.EndEnvieFatura(r));

                if (R == null || (R.Erros != null && R.Erros.Length > 0))
                    return false;

                ServicoDeFatura.Instancia.AtualizeStatusFatura(R.IdFatura, R.StatusFatura);
                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }

            return false;
        }

        #endregion
    }
}
