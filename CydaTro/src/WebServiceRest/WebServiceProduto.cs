/*
 * Synchronizes the product catalogue and quotes with the server. SincronizeAsync, under its own
 * lock, uploads unsynced quotes not flagged IgnoraSync, then sends deletions of quotes removed on
 * the device. CarregueProdutos downloads, in order, quote flow stages, categories, templates,
 * additional costs and pages of products. It then marks products as synchronized and raises an
 * end-of-download event. Separate single-slot semaphores, each waited on for at most one minute,
 * serialize sync runs, individual quote saves, quote deletions and downloads. The public
 * fire-and-forget SalveOrcamento and ExcluaOrcamento use the same guards as the sync loop. Smaller
 * calls fetch stock for one product, fetch all quotes and email a quote.
 */
using CydaTro.ObjetosJSON.Produtos;
using CydaTro.Objetos.Produtos;
using CydaTro.ObjetosJSON.Produto;
using CydaTro.Servicos;
using CydaTro.ParametrosWs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro.ObjetosJSON;

namespace CydaTro.WebServiceRest
{
    public class WebServiceProduto
    {
        private static readonly TimeSpan LockDownloadTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDownload = new SemaphoreSlim(1);

        private static readonly TimeSpan LockSyncTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSync = new SemaphoreSlim(1);

        private static readonly TimeSpan LockOrcamentoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockOrcamento = new SemaphoreSlim(1);

        private static readonly TimeSpan LockDelOrcamentoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDelOrcamento = new SemaphoreSlim(1);

        /// <summary>
        /// Returns true only when both passes finished; a timed-out lock wait returns false at
        /// once. Each quote save and deletion catches its own errors, so StopSeErro only affects
        /// failures outside them, such as reading the local lists.
        /// </summary>
        public static async Task<Boolean> SincronizeAsync(Boolean StopSeErro = false)
        {
            bool LockObtido = false;
            try
            {
                LockObtido = await LockSync.WaitAsync(LockSyncTimeout);
                if (!LockObtido) return false;

                List<ProdutoOrcamento> orcamentos = ServicoDeProduto.Instancia.GetOrcamentosNaoSincronizados();
                // Each save also waits on LockOrcamento, a different semaphore from LockSync, so
                // this nesting cannot wait on itself.
                foreach (var orcamento in orcamentos)
                    if (!orcamento.IgnoraSync)
                        await SalveOrcamentoAssync(orcamento, orcamento.Produtos, orcamento.CustosAdicionais, orcamento.Contatos);

                List<ProdutoOrcamento> orcamentosExcluidos = ServicoDeProduto.Instancia.GetOrcamentosExcluidosNaoSync();
                foreach (var orcamento in orcamentosExcluidos)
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
                if (LockObtido)
                    LockSync.Release();
            }

            return false;
        }

        /// <summary>
        /// Starts the save without awaiting it. It shares LockOrcamento with the sync loop, so a
        /// manual save and a sync never post quotes at the same time.
        /// </summary>
        public static void SalveOrcamento(ProdutoOrcamento Orcamento, List<ProdutoAssociadoOrcamento> Produtos, List<ProdutoAssociadoCA> CustosAdicionais, List<ProdutoOrcamentoContato> Contatos) =>
            SalveOrcamentoAssync(Orcamento, Produtos, CustosAdicionais, Contatos);

        private static async Task SalveOrcamentoAssync(ProdutoOrcamento Orcamento, List<ProdutoAssociadoOrcamento> Produtos, List<ProdutoAssociadoCA> CustosAdicionais, List<ProdutoOrcamentoContato> Contatos)
        {
            Boolean LockObtido = false;
            try
            {
                LockObtido = await LockOrcamento.WaitAsync(LockOrcamentoTimeout);
                if (!LockObtido)
                    return;

                //Evita Enviar Novamente um Orcamento Duplicado caso o usuario tenha 2 envios do aparelho e ocorra alguma falha no envio anterior
                if (Orcamento.Reload().Sync)
                    return;

                // The reload-and-Sync check above runs inside the lock. A second save of the same
                // quote, queued behind the first, finds it already synced and skips the post.
                RetornoSalvaOrcamento orcamentoSalvo = await UtilWs.ObtenhaUtil().InvokeAsync<RetornoSalvaOrcamento>
                    ("salveediteorcamento", ParamWsOrcamento.FromOrcamento(Orcamento, Produtos, CustosAdicionais, Contatos));

                // A null reply stores nothing and raises no event.
                if (orcamentoSalvo != null)
                {
                    // Rebuilds the contacts from the server reply. Each gets CodigoApp 0, the
                    // server's contact and quote codes, and the local quote's CodigoApp. They are
                    // handed to AtualizeOrcamentoSalvoServidor together with the server's code,
                    // public code and id.
                    List<ProdutoOrcamentoContato> ContatosSync = new List<ProdutoOrcamentoContato>();
                    foreach (var contato in orcamentoSalvo.Contatos)
                    {
                        ContatosSync.Add(new ProdutoOrcamentoContato()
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
                        });
                    }

                    ServicoDeProduto.Instancia.AtualizeOrcamentoSalvoServidor(Orcamento.CodigoApp, orcamentoSalvo.Codigo, orcamentoSalvo.CodigoPublico, orcamentoSalvo.Id, ContatosSync);
                    // The event carries the quote reloaded after the update, not the object passed
                    // in.
                    CentralDeEventos.LanceEventoUploadOrcamento(Orcamento.Reload());
                }
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
            finally
            {
                if (LockObtido)
                    LockOrcamento.Release();
            }
        }

        /// <summary>
        /// Starts the deletion without awaiting it.
        /// </summary>
        public static void ExcluaOrcamento(ProdutoOrcamento Orcamento) => ExcluaOrcamentoAssync(Orcamento);

        private static async Task ExcluaOrcamentoAssync(ProdutoOrcamento Orcamento)
        {
            // The wait is outside the try, so the finally below only runs once the slot is held
            // and may release unconditionally.
            if (!await LockDelOrcamento.WaitAsync(LockDelOrcamentoTimeout)) return;

            try
            {
                // The server is addressed by the quote's server Codigo. The local deletion runs
                // only after that call returns without error.
                await UtilWs.ObtenhaUtil().InvokeAsync("deleteorcamento", new ParamWsGenerico() { Chave = Orcamento.Codigo });
                ServicoDeProduto.Instancia.ExcluaOrcamento(Orcamento, false, false);
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
            finally
            {
                LockDelOrcamento.Release();
            }
        }

        /// <summary>
        /// Runs the five downloads in sequence under LockDownload. Any failure skips the remaining
        /// downloads, the synchronized mark and the event, then returns false after TrateExcessao.
        /// </summary>
        public static async Task<Boolean> CarregueProdutos(TimeSpan? T = null)
        {
            bool LockObtido = false;
            try
            {
                LockObtido = await LockDownload.WaitAsync(LockDownloadTimeout);
                if (!LockObtido) return false;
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
                if (LockObtido)
                    LockDownload.Release();
            }

            return false;
        }

        /// <summary>
        /// Converts and saves each returned stage locally.
        /// </summary>
        public static async Task CarregueFluxosOrcamentoAsync(TimeSpan? Timeout = null)
        {
            List<EtapaDeFluxoOrcamentoApp> etapas = await UtilWs.ObtenhaUtil().InvokeAsync<List<EtapaDeFluxoOrcamentoApp>>("obtenhaetapasdeorcamento", new ParamWsGenerico());

            foreach (var item in etapas)
                ServicoDeProduto.Instancia.SalveEtapaOrcamento(item.toEtapa());
        }

        public static async Task CarregueCustosAdicionaisAsync(TimeSpan? Timeout = null)
        {
            List<ProdutoCustoAdicionalApp> custoAdicionais = await UtilWs.ObtenhaUtil().InvokeAsync<List<ProdutoCustoAdicionalApp>>("getcustosadicionais", new ParamWsGenerico());

            foreach (var item in custoAdicionais)
                ServicoDeProduto.Instancia.SalveCustoAdicional(item.ToCustoAdicional());
        }

        /// <summary>
        /// Each server template becomes a local template with CodigoApp 0 and the server Codigo.
        /// Its specification items are linked by that server code, and template and items are saved
        /// together in one call.
        /// </summary>
        public static async Task CarregueTemplatesAsync(TimeSpan? Timeout = null)
        {
            List<TemplateProdutoApp> templates = await UtilWs.ObtenhaUtil().InvokeAsync<List<TemplateProdutoApp>>("gettemplates", new ParamWsGenerico(), Timeout);

            foreach (var item in templates)
            {
                ProdutoTemplate template = new ProdutoTemplate()
                {
                    Codigo = item.Codigo,
                    Descricao = item.Descricao,
                    CodigoApp = 0
                };

                List<ProdutoItemTemplate> especificacoes = new List<ProdutoItemTemplate>();
                foreach (var espec in item.Especificacoes)
                {
                    especificacoes.Add(new ProdutoItemTemplate()
                    {
                        CodigoApp = 0,
                        CodigoTemplate = template.Codigo,
                        Especificacao = espec.Especificacao,
                        Valor = espec.Valor
                    });
                }

                ServicoDeProduto.Instancia.SalveTemplateProduto(template, especificacoes);
            }
        }

        /// <summary>
        /// Pages through products, resuming from the last server id stored in the environment.
        /// Example: with a stored id of 300, the request sends 300 as ValorLong. If the page ends
        /// with Codigo 350, 350 is stored and the next request sends it. An empty page ends the
        /// loop. Progress relies on AtualizeUltimoIdAbsProdutoFromServer advancing the value read
        /// from UtilAmbiente.Ambiente.
        /// </summary>
        private static async Task CarregueProdutosFromServerAsync(TimeSpan? Timeout)
        {
            Boolean Download = true;
            while (Download)
            {
                //Obtenha os produtos apartir do ultimo id, que pode ter sido carregados
                long UltimoID = UtilAmbiente.Ambiente.UltimoIDProdutoFromServer;
                List<ProdutoApp> Produtos = await UtilWs.ObtenhaUtil().InvokeAsync<List<ProdutoApp>>
                    ("getprodutos", new ParamWsGenerico() { ValorLong = UltimoID }, Timeout);

                // Each product is saved together with the specifications and attachments derived
                // from the same server item.
                foreach (var item in Produtos)
                    ServicoDeProduto.Instancia.SalveProduto(item.ToProduto(), item.ToEspecificacao(), item.ToAnexo());

                // The last element of the page is treated as the resume point.
                long UltimoIdCarregado = Produtos.Count > 0 ? Produtos[Produtos.Count - 1].Codigo : 0;
                if (UltimoIdCarregado > 0)
                    ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIdAbsProdutoFromServer(UltimoIdCarregado);

                Download = Produtos.Count > 0;
            }
        }

        /// <summary>
        /// Converts and saves each category returned by the server.
        /// </summary>
        private static async Task CarregueCategoriasFromServerAsync(TimeSpan? Timeout)
        {
            List<ProdutoCategoriaApp> Categorias = await UtilWs.ObtenhaUtil().InvokeAsync<List<ProdutoCategoriaApp>>
                ("getcategoriasproduto", new ParamWsGenerico(), Timeout);

            foreach (var item in Categorias)
                ServicoDeProduto.Instancia.SalveCategoria(item.ToProdutoCategoria());
        }

        /// <summary>
        /// Stores the server's stock count for the product locally and returns true. Any failure
        /// returns false and leaves the stored count unchanged.
        /// </summary>
        public static async Task<Boolean> GetQuantidadeEmEstoqueAsync(Int64 CodigoProduto)
        {
            try
            {
                Int32 Quantidade = await UtilWs.ObtenhaUtil().InvokeAsync<Int32>("obtenhaquantidadeemestoque", new ParamWsGenerico() { Chave = CodigoProduto });
                ServicoDeProduto.Instancia.AtualizeQtdeEmEstoque(CodigoProduto, Quantidade);
                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }

            return false;
        }

        /// <summary>
        /// Converts the whole list in one call and saves it. The quotes-synced mark is set only
        /// after that save returned, and a failure never reaches the caller.
        /// </summary>
        public static async Task GetOrcamentosAsync()
        {
            try
            {
                List<OrcamentoApp> Orcamentos = await UtilWs.ObtenhaUtil().InvokeAsync<List<OrcamentoApp>>("getorcamentos", new ParamWsGenerico());
                ServicoDeProduto.Instancia.SalveOrcamentoFromServer(OrcamentoApp.toOrcamentoFull(Orcamentos));
                ServicoDeAmbiente.ObtenhaServico().AtualizeOrcamentosSync();
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
        }

        /// <summary>
        /// Destinarios is sent unchanged as ValorStr, with the quote code as Chave. Returns false
        /// on any failure.
        /// </summary>
        public static async Task<Boolean> EnvieOrcamentoPorEmailAsync(Int64 CodigoOrcamento, String Destinarios)
        {
            try
            {
                await UtilWs.ObtenhaUtil().InvokeAsync("envieorcamentoporemail", new ParamWsGenerico() { Chave = CodigoOrcamento, ValorStr = Destinarios });
                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }

            return false;
        }
    }
}
