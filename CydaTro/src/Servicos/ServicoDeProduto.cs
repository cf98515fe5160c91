/*
 * Acts as a single shared entry point for products, categories, templates, attachments, stock,
 * quotes, services and task costs. Most methods pass their arguments straight to
 * MapeadorDeProduto.Instancia and return its result. Remote operations choose the REST client when
 * UtilAmbiente.ehOnPremise is true and the SOAP client otherwise. The class's own logic does four
 * things: it adds up and formats quote and task totals, converts SOAP quotes into OrcamentoFull
 * objects, groups quotes that are not yet synchronized, and downloads an attachment while raising
 * status events. SalveCustosTarefaAsync saves task costs locally first, then to the server, and
 * restores the original costs locally if the server rejects them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Text;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Velnevia_WebService;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.WebServiceRest;
using CydaTro.WebServiceSoap;



namespace CydaTro.Servicos
{
    /// <summary>
    /// Keeps no instance fields of its own. All persistent state lives behind the mappers and web
    /// service clients it calls, so several references to the instance see the same data.
    /// </summary>
    public class ServicoDeProduto
    {
        #region instances

        /// <summary>
        /// Backing field for Instancia. It stays null until the getter is first read.
        /// </summary>
        static ServicoDeProduto _Instancia;
        public static ServicoDeProduto Instancia
        {
            // Creates the instance on the first read and returns the same object on every later
            // read.
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new ServicoDeProduto();
                }
                return _Instancia;
            }

        }

        #endregion

        #region Produtos

        /// <summary>
        /// Saves the product together with its specifications and attachments in one mapper call.
        /// The product returned is the one the mapper produces, so callers should use the returned
        /// object rather than P.
        /// </summary>
        public Produto SalveProduto(Produto P, List<ProdutoEspecificacao> Especificacoes, List<ProdutoAnexo> Anexos)
        {
            return MapeadorDeProduto.Instancia.SalveProduto(P, Especificacoes, Anexos);
        }

        /// <summary>
        /// Calls the mapper's SalveNovoProduto, not SalveProduto, so no specifications or
        /// attachments are saved here.
        /// </summary>
        public Produto SalveEditeNovoProduto(Produto P)
        {
            return MapeadorDeProduto.Instancia.SalveNovoProduto(P);
        }



        /// <summary>
        /// Batch form of SalveProduto. The three lists are handed to the mapper as given, and
        /// nothing is returned.
        /// </summary>
        public void SalveProdutos(List<Produto> produtos, List<ProdutoEspecificacao> especificacoes, List<ProdutoAnexo> anexos)
        {
            MapeadorDeProduto.Instancia.SalveProdutos(produtos, especificacoes, anexos);
        }

        /// <summary>
        /// Overload chosen by the argument type. A long variable binds here, while an int argument
        /// or a small integer literal such as 5 binds to the int overload below.
        /// </summary>
        public void ExcluaProduto(long CodigoProduto)
        {
            MapeadorDeProduto.Instancia.ExcluaProduto(CodigoProduto);
        }

        /// <summary>
        /// Receives int arguments, including plain integer literals, because C# prefers the exact
        /// int match over the implicit conversion to long.
        /// </summary>
        public void ExcluaProduto(int codigoInternoProduto)
        {
            MapeadorDeProduto.Instancia.ExcluaProduto(codigoInternoProduto);
        }

        /// <summary>
        /// Expression-bodied forwards to the mapper's soft-remove operations for a product and for
        /// a service, identified by their internal int codes.
        /// </summary>
        public void ExcluaProdutoSoftRemove(int codigoInternoProduto) => MapeadorDeProduto.Instancia.ExcluaProdutoSoftRemove(codigoInternoProduto);
        public void ExcluaServicoSoftRemove(int codigoInternoServico) => MapeadorDeProduto.Instancia.ExcluaServicoSoftRemove(codigoInternoServico);

        public void ExcluaCategoria(long Codigo)
        {
            MapeadorDeProduto.Instancia.ExcluaCategoria(Codigo);
        }

        public void SalveCategoria(ProdutoCategoria P)
        {
            MapeadorDeProduto.Instancia.SalveCategoria(P);
        }



        /// <summary>
        /// Always uses the SOAP client, whatever the value of UtilAmbiente.ehOnPremise, unlike
        /// DownloadProdutosAsync. The boolean comes from that client.
        /// </summary>
        public async Task<bool> CarregueCategoriasProdutoAsync(TimeSpan timeout)
        {
            return await WebServiceSoap.WebServiceProduto.CarregueCategorias(timeout);
        }

        #endregion

        #region Template

        /// <summary>
        /// Saves the template together with its specification items in one mapper call.
        /// </summary>
        public void SalveTemplateProduto(ProdutoTemplate Template, List<ProdutoItemTemplate> ItensEspecificacoes)
        {
            MapeadorDeProduto.Instancia.SalveTemplateProduto(Template, ItensEspecificacoes);
        }

        /// <summary>
        /// Forwards to the mapper's DeleteTemplateProduto.
        /// </summary>
        public void ExcluaTemplateProduto(long Codigo)
        {
            MapeadorDeProduto.Instancia.DeleteTemplateProduto(Codigo);
        }

        #endregion Template

        #region Download da Lista de itens

        /// <summary>
        /// The filter text, the apenasComigo flag and the page number are all interpreted by the
        /// mapper. This method does no paging or filtering of its own.
        /// </summary>
        public List<Produto> GetProdutosToShow(string Filtro, bool apenasComigo, int Paginacao)
        {
            return MapeadorDeProduto.Instancia.GetProdutosToShow(Filtro, apenasComigo, Paginacao);
        }

        /// <summary>
        /// obter detalhes approduto
        /// </summary>
        /// <param name="CodigoApp"></param>
        /// <returns></returns>
        public Produto GetProduto(int CodigoApp)
        {
            // Overload taking an int code. Callers passing an int reach this one, not the long
            // overload.
            return MapeadorDeProduto.Instancia.GetProduto(CodigoApp);
        }

        /// <summary>
        /// obter detalhes approduto
        /// </summary>
        /// <param name="CodigoProduto"></param>
        /// <returns></returns>
        public Produto GetProduto(long CodigoProduto)
        {
            // Overload taking a long code. Callers must pass a long, because an int argument would
            // bind to the int overload above.
            return MapeadorDeProduto.Instancia.GetProduto(CodigoProduto);
        }

        /// <summary>
        /// obter detalhes approduto
        /// </summary>
        /// <param name="IdProduto"></param>
        /// <returns></returns>
        public Produto GetProduto(string IdProduto)
        {
            // Overload taking a string identifier. It is passed unchanged to the mapper.
            return MapeadorDeProduto.Instancia.GetProduto(IdProduto);
        }

        /// <summary>
        /// Returns the category list held by the mapper. Refreshing it from the server is done
        /// separately by CarregueCategoriasProdutoAsync.
        /// </summary>
        public List<ProdutoCategoria> ObtenhaCategoriasProduto()
        {
            return MapeadorDeProduto.Instancia.ObtenhaCategoriasProduto();
        }

        public ProdutoCategoria ObtenhaCategoriaProduto(long codigo)
        {
            return MapeadorDeProduto.Instancia.ObtenhaCategoriaProduto(codigo);
        }

        /// <summary>
        /// Stores the full-size and thumbnail photo paths of the product identified by CodigoApp in
        /// one mapper call.
        /// </summary>
        public void UpdatePathFoto(int CodigoApp, string pathFull, string pathThumb)
        {
            MapeadorDeProduto.Instancia.UpdatePathFoto(CodigoApp, pathFull, pathThumb);
        }

        /// <summary>
        /// Stores the single detail photo path for the product identified by CodigoApp.
        /// </summary>
        public void UpdatePathFotoDetalhes(int CodigoApp, String Path)
        {
            MapeadorDeProduto.Instancia.UpdatePathFotoDetalhes(CodigoApp, Path);
        }

        /// <summary>
        /// Chooses the REST or the SOAP client by UtilAmbiente.ehOnPremise and returns that
        /// client's boolean result.
        /// </summary>
        public async Task<bool> DownloadProdutosAsync(TimeSpan Timeout)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                return await WebServiceRest.WebServiceProduto.CarregueProdutos(Timeout);
            }
            return await WebServiceSoap.WebServiceProduto.CarregueProdutosAsync(Timeout);
        }
        #endregion

        #region especificacoes

        /// <summary>
        /// Specifications are looked up by the product's CodigoApp.
        /// </summary>
        public List<ProdutoEspecificacao> ObtenhaEspecificacoes(int CodigoApp)
        {
            return MapeadorDeProduto.Instancia.ObtenhaEspecificacoes(CodigoApp);
        }

        #endregion

        #region Anexos

        /// <summary>
        /// Attachments are looked up by the product's internal code. FacaDownloadAnexo takes one of
        /// these ProdutoAnexo items.
        /// </summary>
        public List<ProdutoAnexo> GetAnexos(int CodigoInternoProduto)
        {
            return MapeadorDeProduto.Instancia.GetAnexos(CodigoInternoProduto);
        }


        /// <summary>
        /// Returns the boolean from the REST or SOAP call, not a quantity. The numeric stock value
        /// is read through GetQuantidadeEmEstoqueLocal.
        /// </summary>
        public async Task<bool> GetQuantidadeEmEstoque(long CodigoProduto)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                return await WebServiceRest.WebServiceProduto.GetQuantidadeEmEstoqueAsync(CodigoProduto);
            }
            return await WebServiceSoap.WebServiceProduto.GetQuantidadeEmEstoque(CodigoProduto);
        }

        /// <summary>
        /// Writes the stock quantity for the product identified by a long code.
        /// </summary>
        public void AtualizeQtdeEmEstoque(long CodigoProduto, decimal Quantidade)
        {
            MapeadorDeProduto.Instancia.AtualizeQtdeEmEstoque(CodigoProduto, Quantidade);
        }

        /// <summary>
        /// Collaborator stock update, long-code overload. An int argument binds to the overload
        /// that follows instead.
        /// </summary>
        public void AtualizeQtdeEmEstoqueColaborador(long CodigoProduto, decimal Quantidade)
        {
            MapeadorDeProduto.Instancia.AtualizeQtdeEmEstoqueColaborador(CodigoProduto, Quantidade);
        }

        /// <summary>
        /// Collaborator stock update for int codes.
        /// </summary>
        public void AtualizeQtdeEmEstoqueColaborador(int CodigoProdutoInterno, decimal Quantidade)
        {
            MapeadorDeProduto.Instancia.AtualizeQtdeEmEstoqueColaborador(CodigoProdutoInterno, Quantidade);
        }

        /// <summary>
        /// Reads the locally stored quantity by long code. The int overload below reads it by
        /// internal code.
        /// </summary>
        public decimal GetQuantidadeEmEstoqueLocal(long CodigoProduto)
        {
            return MapeadorDeProduto.Instancia.GetQuantidadeEmEstoqueLocal(CodigoProduto);
        }

        /// <summary>
        /// Int overload of the local stock read.
        /// </summary>
        public decimal GetQuantidadeEmEstoqueLocal(int codigoInterno)
        {
            return MapeadorDeProduto.Instancia.GetQuantidadeEmEstoqueLocal(codigoInterno);
        }

        /// <summary>
        /// Returns a single attachment by CodigoApp.
        /// </summary>
        public ProdutoAnexo GetAnexo(int CodigoApp)
        {
            return MapeadorDeProduto.Instancia.GetAnexo(CodigoApp);
        }

        #endregion

        #region faça download dos anexos

        /// <summary>
        /// Forwards to the mapper's ResetFlagsDeControle. It sits in the same region as
        /// FacaDownloadAnexo, which sets and clears per-attachment download flags through the same
        /// mapper.
        /// </summary>
        public void ResetFlagsDeControle()
        {
            MapeadorDeProduto.Instancia.ResetFlagsDeControle();
        }

        /// <summary>
        /// Downloads one attachment. It marks the attachment as downloading, raises Fazendo,
        /// fetches P.UrlAnexo through UtilAwsS3 and stores the returned file path. It then always
        /// clears the downloading flag. Failures are reported through events and UtilExcessao
        /// rather than thrown, so the returned task completes normally in both the Ok and the error
        /// paths.
        /// </summary>
        public async Task FacaDownloadAnexo(ProdutoAnexo P)
        {
            // Tracks whether Erro was already raised, so that the finally block knows whether to
            // raise Feito.
            bool Erro = false;
            try
            {
                // The flag is set before the Fazendo event, so a listener reacting to the event
                // already sees the attachment marked as downloading.
                MapeadorDeProduto.Instancia.SetFazendoDownloadAnexo(P.CodigoApp, true);

                CentralDeEventos.LanceEventoAlteracaoUpDownload(P.CodigoApp, Enumeradores.StatusUpDownload.Fazendo);

                RetornoDownload Retorno = await UtilAwsS3.Download(P.UrlAnexo, "");

                // Only a result of Ok stores the path. Any other RetornoDownload value goes to the
                // error branch.
                if (Retorno.Retorno == Enumeradores.RetornoDownload.Ok)
                {
                    MapeadorDeProduto.Instancia.UpdatePathAnexo(P.CodigoApp, Retorno.Arquivo);
                }
                else
                {
                    // A non-Ok result raises Erro here without throwing, so the catch block does
                    // not run for it.
                    Erro = true;
                    CentralDeEventos.LanceEventoAlteracaoUpDownload(P.CodigoApp, Enumeradores.StatusUpDownload.Erro);
                }
            }
            catch (Exception e)
            {
                // An exception raised anywhere in the try block, including by the mapper or the
                // event calls, ends up here. It is passed to TrateExcessao with false and is not
                // rethrown.
                Erro = true;
                CentralDeEventos.LanceEventoAlteracaoUpDownload(P.CodigoApp, Enumeradores.StatusUpDownload.Erro);
                UtilExcessao.TrateExcessao(e, false);
            }
            finally
            {
                // Runs on every exit path, so the downloading flag is cleared even after an
                // exception.
                MapeadorDeProduto.Instancia.SetFazendoDownloadAnexo(P.CodigoApp, false);

                // Feito is raised only when neither the error branch nor the catch block ran in
                // this call.
                if (!Erro)
                {
                    CentralDeEventos.LanceEventoAlteracaoUpDownload(P.CodigoApp, Enumeradores.StatusUpDownload.Feito);
                }
            }
        }

        #endregion

        #region custoAdicional

        /// <summary>
        /// Saves one additional cost through the mapper.
        /// </summary>
        public void SalveCustoAdicional(ProdutoCustoAdicional P)
        {
            MapeadorDeProduto.Instancia.SalveCustoAdicional(P);
        }




        #endregion

        #region orcamento

        /// <summary>
        /// Quote items are looked up by both the quote's CodigoApp and its absolute code. Both
        /// values are passed and the mapper decides how to use them.
        /// </summary>
        public List<ProdutoAssociadoOrcamento> GetProdutosDoOrcamento(int CodigoApp, long CodigoAbsOrcamento)
        {
            return MapeadorDeProduto.Instancia.GetProdutosDoOrcamento(CodigoApp, CodigoAbsOrcamento);
        }

        /// <summary>
        /// Same two-key lookup, for the quote's additional costs.
        /// </summary>
        public List<ProdutoAssociadoCA> GetCustosAdicionaisDoOrcamento(int CodigoApp, long CodigoAbsOrcamento)
        {
            return MapeadorDeProduto.Instancia.GetCustosAdicionaisDoOrcamento(CodigoApp, CodigoAbsOrcamento);
        }

        /// <summary>
        /// Same two-key lookup, for the quote's contacts.
        /// </summary>
        public List<ProdutoOrcamentoContato> GetContatosDoOrcamento(int CodigoApp, long CodigoAbsOrcamento)
        {
            return MapeadorDeProduto.Instancia.GetContatosDoOrcamento(CodigoApp, CodigoAbsOrcamento);
        }

        /// <summary>
        /// Returns one quote stage by its code.
        /// </summary>
        public ProdutoEtapaOrcamento GetEtapaDeOrcamento(long CodigoEtapa)
        {
            return MapeadorDeProduto.Instancia.GetEtapaDeOrcamento(CodigoEtapa);
        }

        /// <summary>
        /// Returns all quote stages. GetPrimeiraEtapaOrcamento returns a single one of them.
        /// </summary>
        public List<ProdutoEtapaOrcamento> GetEtapasOrcamento()
        {
            return MapeadorDeProduto.Instancia.GetEtapasOrcamento();
        }

        /// <summary>
        /// The page number and filter text are passed to the mapper. Note that their order here is
        /// the reverse of GetProdutosToShow.
        /// </summary>
        public List<ProdutoCustoAdicional> GetCustosAdicionaisToShow(int Paginacao, string FiltroTxt)
        {
            return MapeadorDeProduto.Instancia.GetCustosAdicionaisToShow(Paginacao, FiltroTxt);
        }

        /// <summary>
        /// Records the server code CodigoAbs against the locally saved product codigoProdutoApp.
        /// </summary>
        public void AtualizeProdutoSalvoServer(int codigoProdutoApp, long CodigoAbs)
        {
            MapeadorDeProduto.Instancia.AtualizeProdutoSalvoServer(codigoProdutoApp, CodigoAbs);
        }

        /// <summary>
        /// Service counterpart of AtualizeProdutoSalvoServer. The server identity is a Guid rather
        /// than a long.
        /// </summary>
        public void AtualizeServicoSalvoServer(int codigoServicoApp, Guid id) => MapeadorDeProduto.Instancia.AtualizeServicoSalvoServer(codigoServicoApp, id);

        public ProdutoOrcamento SalveOrcamento(ProdutoOrcamento Orcamento, List<ProdutoAssociadoOrcamento> Produtos, List<ServicoAssociadoOrcamento> Servicos, List<ProdutoAssociadoCA> CustosAdicionais, List<ProdutoOrcamentoContato> Contatos, List<ProdutoOrcamentoAlteracao> Alteracoes, bool SalvaServer = true)
        {
            // Passes all six collections to the mapper in one call and returns the quote the
            // mapper gives back.
            return MapeadorDeProduto.Instancia.SalveOrcamento(Orcamento, Produtos, Servicos, CustosAdicionais, Contatos, Alteracoes, false);
        }


        /// <summary>
        /// The result is grouped into lists keyed by DateTime. With no arguments, it uses an empty
        /// filter, page 0, no date and zero client and task codes.
        /// </summary>
        public Dictionary<DateTime, List<ProdutoOrcamento>> GetOrcamentosToShow(string TxtFiltro = "", int? Paginacao = 0, DateTime? Data = null, int CodigoCliente = 0, int CodigoTarefaApp = 0, long CodigoTarefa = 0)
        {
            return MapeadorDeProduto.Instancia.GetOrcamentosToShow(TxtFiltro, Paginacao, Data, CodigoCliente, CodigoTarefaApp, CodigoTarefa);
        }

        public ProdutoEtapaOrcamento GetPrimeiraEtapaOrcamento()
        {
            return MapeadorDeProduto.Instancia.GetPrimeiraEtapaOrcamento();
        }

        public List<ProdutoOrcamento> GetAllOrcamentos()
        {
            return MapeadorDeProduto.Instancia.GetAllOrcamentos();
        }

        public ProdutoOrcamento GetOrcamento(int CodigoApp)
        {
            return MapeadorDeProduto.Instancia.GetOrcamento(CodigoApp);
        }

        public ProdutoOrcamento GetOrcamento(long Codigo)
        {
            return MapeadorDeProduto.Instancia.GetOrcamento(Codigo);
        }

        public void ExcluaOrcamento(ProdutoOrcamento Orcamento, bool ApenasAtualiza, bool ExcluiServer = true)
        {
            // The local deletion runs first and always, using CodigoApp and ApenasAtualiza. The
            // server is contacted only afterwards, and only when ExcluiServer is true.
            MapeadorDeProduto.Instancia.ExcluaOrcamento(Orcamento.CodigoApp, ApenasAtualiza);

            if (ExcluiServer)
            {
                // The whole quote object is sent to the REST client when on-premise and to the
                // SOAP client otherwise.
                if (UtilAmbiente.ehOnPremise)
                {
                    WebServiceRest.WebServiceProduto.ExcluaOrcamento(Orcamento);
                }
                else
                {
                    WebServiceSoap.WebServiceProduto.ExcluaOrcamento(Orcamento);
                }
            }
        }

        public List<ProdutoOrcamento> GetOrcamentosNaoSincronizados()
        {
            // Returns the quotes that are not yet synchronized. GetItensOrcamentoNotSync and
            // GetQtdeItensOrcamentoNotSync build on this together with the deleted list below.
            return MapeadorDeProduto.Instancia.GetOrcamentosNaoSincronizados();
        }

        public List<ProdutoOrcamento> GetOrcamentosExcluidosNaoSync()
        {
            return MapeadorDeProduto.Instancia.GetOrcamentosExcluidosNaoSync();
        }

        /// <summary>
        /// Product counterpart of GetOrcamentosNaoSincronizados. It is also used for the count in
        /// GetQtdeProdutosNaoSincronizados.
        /// </summary>
        public List<Produto> GetProdutosNaoSincronizados()
        {
            return MapeadorDeProduto.Instancia.GetProdutosNaoSincronizados();
        }

        public List<Objetos.Servicos> GetServicosNaoSincronizados()
        {
            return MapeadorDeProduto.Instancia.GetServicosNaoSincronizados();
        }

        public List<Produto> GetProdutosExcluidosNaoSincronizados()
        {
            return MapeadorDeProduto.Instancia.GetProdutosExcluidosNaoSincronizados();
        }

        public List<Objetos.Servicos> GetServicosExcluidosNaoSincronizados()
        {
            return MapeadorDeProduto.Instancia.GetServicosExcluidosNaoSincronizados();
        }

        /// <summary>
        /// Adds the sizes of two separate mapper lists. For example, 3 pending products and 2
        /// pending deletions give 5. The lists are not compared, so this is a plain sum of both
        /// counts.
        /// </summary>
        public int GetQtdeProdutosNaoSincronizados()
        {
            var qtdeItens = 0;
            qtdeItens += MapeadorDeProduto.Instancia.GetProdutosNaoSincronizados().Count();
            qtdeItens += MapeadorDeProduto.Instancia.GetProdutosExcluidosNaoSincronizados().Count();
            return qtdeItens;
        }

        /// <summary>
        /// Same sum for services: pending plus deleted but not yet synchronized.
        /// </summary>
        public int GetQtdeServicosNaoSincronizados()
        {
            var qtdeItens = 0;
            qtdeItens += MapeadorDeProduto.Instancia.GetServicosNaoSincronizados().Count();
            qtdeItens += MapeadorDeProduto.Instancia.GetServicosExcluidosNaoSincronizados().Count();
            return qtdeItens;
        }

        /// <summary>
        /// Stores a URL for the product identified by its app code.
        /// </summary>
        public void AtualizeUrlProduto(int CodigoProdutoApp, string Url)
        {
            MapeadorDeProduto.Instancia.AtualizeUrlProduto(CodigoProdutoApp, Url);
        }

        /// <summary>
        /// Writes back the server's identifiers and contacts for a quote that was saved locally
        /// under CodigoApp.
        /// </summary>
        public void AtualizeOrcamentoSalvoServidor(int CodigoApp, long CodigoAbs, long IDPublico, Guid IdOrcamento, List<ProdutoOrcamentoContato> Contatos)
        {
            MapeadorDeProduto.Instancia.AtualizeOrcamentoSalvoServidor(CodigoApp, CodigoAbs, IDPublico, IdOrcamento, Contatos);
        }

        /// <summary>
        /// Saves one quote stage through the mapper.
        /// </summary>
        public void SalveEtapaOrcamento(ProdutoEtapaOrcamento Etapa)
        {
            MapeadorDeProduto.Instancia.SalveEtapaOrcamento(Etapa);
        }

        /// <summary>
        /// Deletes one quote stage by its code.
        /// </summary>
        public void DeleteEtapaOrcamento(long Codigo)
        {
            MapeadorDeProduto.Instancia.DeleteEtapaOrcamento(Codigo);
        }

        /// <summary>
        /// Converts each SOAP OrcamentoApp into an OrcamentoFull held only in memory. Itens must
        /// not be null, because foreach over null throws. Null entries inside the array are
        /// skipped. Each item's Produtos, Servicos, Custos, Contatos and Alteracoes arrays are
        /// iterated and so must also be non-null.
        /// </summary>
        public List<OrcamentoFull> OrcamentoSoapToFull(OrcamentoApp[] Itens)
        {
            List<OrcamentoFull> ListaFull = new List<OrcamentoFull>();

            foreach (var O in Itens)
            {
                if (O != null)
                {
                    // Every local app code is set to 0 and Sync to true. NomeUser is taken from
                    // the logged-in user, not from the server data.
                    ProdutoOrcamento Orcamento = new ProdutoOrcamento()
                    {
                        CodigoApp = 0,
                        Id = O.Id,
                        Codigo = O.CodigoOrcamento,
                        IDPublico = O.CodigoPublico,
                        CodigoCliente = O.CodigoCliente,
                        CodigoClienteApp = 0,
                        CodigoTarefa = O.CodigoTarefa,
                        ListaCodigoTarefa = O.ListaCodigoTarefa,
                        CodigoTarefaApp = 0,
                        CodigoUser = O.CodigoUser,
                        Data = Convert.ToDateTime(O.Data),
                        TipoDesconto = O.TipoDesconto,
                        Desconto = O.Desconto,
                        EtapaAtual = O.EtapaAtual,
                        Excluido = false,
                        NomeCliente = O.NomeCliente,
                        NomeUser = UtilAmbiente.UserLogado.Nome,
                        Observacao = O.Observacao,
                        Sync = true, //como ele esta vindo do server, ele nao tem como estar pendente.
                        NotaInterna = O.NotaInterna,
                    };

                    List<ProdutoAssociadoOrcamento> Produtos = new List<ProdutoAssociadoOrcamento>();
                    foreach (var P in O.Produtos)
                    {
                        // The overload of GetProduto is chosen by the type of P.CodigoProduto.
                        // When no local product is found, the UrlFoto the server sent is kept.
                        Produto produto = ServicoDeProduto.Instancia.GetProduto(P.CodigoProduto);
                        if (produto != null)
                        {
                            // Writes the local image URL back into the SOAP item itself, so the
                            // change is visible to any other holder of the same array.
                            P.UrlFoto = produto.UrlImagem;
                        }

                        // The quantity comes from QuantidadeFracionada, and the local description
                        // is left empty.
                        Produtos.Add(new ProdutoAssociadoOrcamento
                        {
                            Id = P.Id,
                            CodigoApp = 0,
                            CodigoOrcamento = Orcamento.Codigo,
                            CodigoOrcamentoApp = 0, //como nao salva 
                            CodigoProduto = P.CodigoProduto,
                            CodigoProdutoApp = 0,//como nao salva 
                            NomeProduto = P.NomeProduto,
                            DescricaoProduto = "", //como nao salva
                            DataAdd = UtilData.Now(), //como nao salva 
                            UrlFoto = P.UrlFoto,
                            Quantidade = P.QuantidadeFracionada,
                            ValorUnitario = P.ValorUnitario,
                            ValorDesconto = P.ValorDesconto,
                            TipoDesconto = P.TipoDesconto,
                        });

                    }

                    List<ServicoAssociadoOrcamento> servicos = new List<ServicoAssociadoOrcamento>();
                    foreach (var servico in O.Servicos)
                    {
                        // The server's IdServico becomes CodigoServico. Preco is turned into text
                        // with ToString(), so its format follows the current culture.
                        servicos.Add(new ServicoAssociadoOrcamento()
                        {
                            Id = servico.Id,
                            CodigoApp = 0,
                            CodigoOrcamento = Orcamento.Codigo,
                            CodigoOrcamentoApp = 0, //como nao salva 
                            CodigoServico = servico.IdServico,
                            CodigoServicoApp = 0, //como nao salva 
                            TituloServico = servico.Titulo,
                            Quantidade = servico.Quantidade,
                            ValorDesconto = servico.ValorDesconto,
                            TipoDesconto = servico.TipoDesconto,
                            Preco = servico.Preco.ToString(),
                        });
                    }

                    List<ProdutoAssociadoCA> CustosAdicionais = new List<ProdutoAssociadoCA>();
                    foreach (var C in O.Custos)
                    {
                        // These associated costs go into OrcamentoFull. A second list of
                        // ProdutoCustoAdicional is built from them below, only to compute the
                        // total.
                        CustosAdicionais.Add(new ProdutoAssociadoCA()
                        {
                            CodigoApp = 0,
                            CodigoOrcamento = Orcamento.Codigo,
                            CodigoAppOrcamento = 0, //como nao salva 
                            CodigoCusto = C.CodigoCusto,
                            CodigoCustoApp = 0, //como nao salva 
                            DataAdd = UtilData.Now(), //como nao salva 
                            DescricaoCusto = C.DescricaoCusto,
                            Valor = C.Valor,
                        });
                    }

                    List<ProdutoOrcamentoContato> Contatos = new List<ProdutoOrcamentoContato>();
                    foreach (var C in O.Contatos)
                    {
                        // CodigoOrcamentoApp copies Orcamento.CodigoApp, which was set to 0 above.
                        Contatos.Add(new ProdutoOrcamentoContato()
                        {
                            CodigoApp = 0,
                            Id = C.Id,
                            Codigo = C.Codigo,
                            CargoContato = C.CargoContato,
                            CodigoOrcamento = Orcamento.Codigo,
                            CodigoOrcamentoApp = Orcamento.CodigoApp,
                            DataAdd = UtilData.Now(),
                            Email = C.Email,
                            NomeContato = C.NomeContato,
                            WhatsApp = C.WhatsApp,
                        });
                    }

                    List<ProdutoOrcamentoAlteracao> Alteracoes = new List<ProdutoOrcamentoAlteracao>();
                    foreach (var A in O.Alteracoes)
                    {
                        // Starts as NaoInformado, so any server value not matched by a case below
                        // stays NaoInformado.
                        Enumeradores.TipoAlteracao TipoAlteracao = Enumeradores.TipoAlteracao.NaoInformado;
                        switch (A.TipoAlteracao)
                        {
                            case EnumTipoAlteracao.Inclusao: TipoAlteracao = Enumeradores.TipoAlteracao.Inclusao; break;
                            case EnumTipoAlteracao.Alteracao: TipoAlteracao = Enumeradores.TipoAlteracao.Alteracao; break;
                            case EnumTipoAlteracao.Exclusao: TipoAlteracao = Enumeradores.TipoAlteracao.Exclusao; break;
                            default: break;
                        }

                        Alteracoes.Add(new ProdutoOrcamentoAlteracao()
                        {
                            CodigoApp = 0,
                            CodigoOrcamento = Orcamento.Codigo,
                            CodigoOrcamentoApp = 0, //como nao salva 
                            CodigoUser = A.CodigoUser,
                            NomeUser = A.NomeUser,
                            ColunaAlterada = (Enumeradores.ColunaAlteracaoOrcamento)A.ColunaAlterada,
                            Data = Convert.ToDateTime(A.Data),
                            Observacoes = A.Observacoes,
                            TipoAlteracao = TipoAlteracao,
                            Valor = A.Valor,
                            Chave = A.Chave
                        });
                    }

                    // GetTotalOrcamento takes ProdutoCustoAdicional rather than
                    // ProdutoAssociadoCA, so the associated costs are copied into that type here.
                    // This copy is not added to the OrcamentoFull.
                    var custosAdicionais = new List<ProdutoCustoAdicional>();
                    foreach (var custoAssociado in CustosAdicionais)
                    {
                        custosAdicionais.Add(new ProdutoCustoAdicional
                        {
                            Codigo = custoAssociado.CodigoCusto,
                            CodigoApp = 0,
                            DataAdd = UtilData.Now(),
                            Descricao = custoAssociado.DescricaoCusto,
                            Valor = custoAssociado.Valor
                        });
                    }

                    // The total uses the quote's DescontoDouble and TipoDesconto and is stored as
                    // text.
                    Orcamento.ValorTotal = GetTotalOrcamento(Produtos, servicos, custosAdicionais, Orcamento.DescontoDouble, Orcamento.TipoDesconto).ToString();
                    ListaFull.Add(OrcamentoFull.Crie(Orcamento, Produtos, servicos, CustosAdicionais, Contatos, Alteracoes));
                }
            }

            return ListaFull;
        }

        /// <summary>
        /// A total of zero or less is shown as the fixed text R$ 0,00. Only a positive total goes
        /// through DoubleToMoneyBr.
        /// </summary>
        public string GetTotalCustoAdicionalFormatado(List<ProdutoCustoAdicional> CustosAdicionais)
        {
            double Resultado = GetTotalCustoAdicional(CustosAdicionais);

            if (Resultado > 0)
            {
                return UtilString.DoubleToMoneyBr(Resultado);
            }
            else
            {
                return "R$ 0,00";
            }
        }
        /// <summary>
        /// Returns 0 for a null or empty list. It sums ValorDouble, whereas GetTotalOrcamento sums
        /// TotalByItem for the same type.
        /// </summary>
        public double GetTotalCustoAdicional(List<ProdutoCustoAdicional> CustosAdicionais)
        {
            double Total = 0;

            if (CustosAdicionais != null)
            {
                if (CustosAdicionais.Count > 0)
                {
                    foreach (ProdutoCustoAdicional C in CustosAdicionais)
                    {
                        Total += C.ValorDouble;
                    }
                }
            }

            return Total;
        }


        /// <summary>
        /// Adds up TotalByItem in decimal over products, services and costs, skipping any null
        /// list, then applies one discount. For example, 100 in products, 50 in services and 10 in
        /// costs give 160. With TipoDesconto 0 and Desconto 20 the result is 140. With Desconto 200
        /// it is -40, because no lower bound is applied here.
        /// </summary>
        public double GetTotalOrcamento(List<ProdutoAssociadoOrcamento> Itens, List<ServicoAssociadoOrcamento> Servicos, List<ProdutoCustoAdicional> CustosAdicionais = null, double Desconto = 0, int TipoDesconto = 0)
        {

            decimal Total = 0;
            if (Itens != null)
            {
                foreach (ProdutoAssociadoOrcamento I in Itens)
                {
                    Total += I.TotalByItem;
                }
            }

            if (Servicos != null)
            {
                foreach (ServicoAssociadoOrcamento Servico in Servicos)
                {
                    Total += Servico.TotalByItem;
                }
            }

            if (CustosAdicionais != null)
            {
                foreach (ProdutoCustoAdicional C in CustosAdicionais)
                {
                    Total += C.TotalByItem;
                }
            }

            // Only the value 1 takes the percentage path through CalcularDescontoValor. Every
            // other TipoDesconto value subtracts Desconto as an amount.
            if (TipoDesconto == 1) //tipo porcento
            {
                return System.Convert.ToDouble(UtilString.CalcularDescontoValor(1, Total, System.Convert.ToDecimal(Desconto), TipoDesconto));
            }
            else //por valor
            {
                return System.Convert.ToDouble(Total) - Desconto;
            }


        }

        public string GetTotalProdutosOrcamentoFormatado(List<ProdutoAssociadoOrcamento> Itens, List<ProdutoCustoAdicional> CustosAdicionais = null, double Desconto = 0)
        {
            // Services are left out, and TipoDesconto takes its default of 0, so Desconto is
            // always subtracted as an amount here.
            double Total = GetTotalOrcamento(Itens, null, CustosAdicionais, Desconto);

            if (Total > 0)
            {
                return UtilString.DoubleToMoneyBr(Total);
            }
            else
            {
                return "R$ 0,00";
            }
        }

        public string GetTotalOrcamentoFormatado(List<ProdutoAssociadoOrcamento> Itens, List<ServicoAssociadoOrcamento> Servicos, List<ProdutoCustoAdicional> CustosAdicionais = null, double Desconto = 0, int TipoDesconto = 0)
        {
            // Same as GetTotalOrcamento, but a total of zero or less becomes the text R$ 0,00.
            double Total = GetTotalOrcamento(Itens, Servicos, CustosAdicionais, Desconto, TipoDesconto);

            if (Total > 0)
            {
                return UtilString.DoubleToMoneyBr(Total);
            }
            else
            {
                return "R$ 0,00";
            }
        }

        #region Tratar Orcamento Vindo Do Servidor

        public void SalveOrcamentoFromServer(OrcamentoFull Orcamento)
        {
            // Wraps the single quote in a one-item list and calls the list overload that takes no
            // AppDb.
            List<OrcamentoFull> Lista = new List<OrcamentoFull>();
            Lista.Add(Orcamento);
            SalveOrcamentoFromServer(Lista);
        }

        internal void AltereOrcamentosFromServer(List<OrcamentoFull> listOrcamentos)
        {
            // Passes the list to the mapper's AltereOrcamentosFromServer.
            MapeadorDeProduto.Instancia.AltereOrcamentosFromServer(listOrcamentos);
        }

        /// <summary>
        /// Overload that hands the caller's AppDb to the mapper along with the quotes.
        /// </summary>
        public void SalveOrcamentoFromServer(List<OrcamentoFull> Orcamento, AppDb bd)
        {
            MapeadorDeProduto.Instancia.SalveOrcamentoFromServer(Orcamento, bd);
        }
        /// <summary>
        /// List overload without an AppDb. The single-quote overload above also reaches the mapper
        /// through this one.
        /// </summary>
        public void SalveOrcamentoFromServer(List<OrcamentoFull> Orcamento)
        {
            MapeadorDeProduto.Instancia.SalveOrcamentoFromServer(Orcamento);
        }

        #endregion

        #region Alteracao

        /// <summary>
        /// ApenasEtapas is passed to the mapper, which decides which changes of the quote to
        /// return.
        /// </summary>
        public List<ProdutoOrcamentoAlteracao> ObtenhaAlteracoes(ProdutoOrcamento Orcamento, bool ApenasEtapas)
        {
            return MapeadorDeProduto.Instancia.ObtenhaAlteracoes(Orcamento, ApenasEtapas);
        }

        #endregion

        /// <summary>
        /// Overload with a long code. GetCustosAdicionais in the custos region calls the string
        /// overload of the same mapper method.
        /// </summary>
        public ProdutoCustoAdicional GetCustoAdicional(long Codigo)
        {
            return MapeadorDeProduto.Instancia.GetCustoAdicional(Codigo);
        }

        public async Task<bool> EnvieOrcamentoPorEmail(long CodigoOrcamento, string Destinatarios)
        {
            // Chooses REST or SOAP by environment and returns that client's boolean. The
            // Destinatarios text is passed along unchanged.
            if (UtilAmbiente.ehOnPremise)
            {
                return await WebServiceRest.WebServiceProduto.EnvieOrcamentoPorEmailAsync(CodigoOrcamento, Destinatarios);
            }
            else
            {
                return await WebServiceSoap.WebServiceProduto.EnvieOrcamentoPorEmail(CodigoOrcamento, Destinatarios);
            }
        }

        public int GetQtdeItensOrcamentoNotSync()
        {
            // Sum of the two list counts. A quote present in both lists is counted twice here,
            // whereas GetItensOrcamentoNotSync merges such entries into one item.
            int qtdeItens = 0;
            qtdeItens += ServicoDeProduto.Instancia.GetOrcamentosNaoSincronizados().Count;
            qtdeItens += ServicoDeProduto.Instancia.GetOrcamentosExcluidosNaoSync().Count;
            return qtdeItens;
        }

        /// <summary>
        /// Builds one ItemNotSyncDetail per quote key: pending quotes first, then deleted ones. A
        /// later quote whose Codigo or CodigoApp equals an existing CodigoObjeto adds a sub-item to
        /// that entry instead of creating a new one. For example, a pending quote with Codigo 0 and
        /// CodigoApp 7 gets CodigoObjeto 7, and a deleted quote with CodigoApp 7 then adds
        /// "Orçamento excluido pendente" to that same entry.
        /// </summary>
        public List<ItemNotSyncDetail> GetItensOrcamentoNotSync()
        {
            var listaPendente = new List<ItemNotSyncDetail>();

            #region orcamentos nao sincronizados
            var itens = ServicoDeProduto.Instancia.GetOrcamentosNaoSincronizados();

            #region orcamentos excluidos nao sync
            var itensExcluidos = ServicoDeProduto.Instancia.GetOrcamentosExcluidosNaoSync();
            #endregion

            if (itens.Any())
            {
                foreach (var orcamento in itens)
                {
                    // Merging also applies within this list, so two pending quotes sharing a key
                    // give one entry with two sub-items.
                    if (listaPendente.Where(x => x.CodigoObjeto == orcamento.Codigo || x.CodigoObjeto == orcamento.CodigoApp).Any())
                    {
                        listaPendente.Where(x => x.CodigoObjeto == orcamento.Codigo || x.CodigoObjeto == orcamento.CodigoApp).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(1, "Orçamento pendente"));
                        continue;
                    }

                    var subItensPendentes = new List<Tuple<int, string>>();
                    subItensPendentes.Add(new Tuple<int, string>(1, "Orçamento pendente"));

                    listaPendente.Add(new ItemNotSyncDetail
                    {
                        TituloItem = orcamento.Codigo == 0 ? orcamento.NomeCliente + " #Não Sincronizado" : String.Format("{0} #{1}", orcamento.NomeCliente, orcamento.Codigo.ToString()),
                        CodigoObjeto = orcamento.Codigo > 0 ? orcamento.Codigo : orcamento.CodigoApp,
                        ItemPendente = orcamento,
                        SubItensPendentes = subItensPendentes
                    });
                }
            }

            // Same merge-or-add step for deleted quotes. Only the sub-item text differs.
            if (itensExcluidos.Any())
            {
                foreach (var orcamento in itensExcluidos)
                {
                    if (listaPendente.Where(x => x.CodigoObjeto == orcamento.Codigo || x.CodigoObjeto == orcamento.CodigoApp).Any())
                    {
                        listaPendente.Where(x => x.CodigoObjeto == orcamento.Codigo || x.CodigoObjeto == orcamento.CodigoApp).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(1, "Orçamento excluido pendente"));
                        continue;
                    }

                    var subItensPendentes = new List<Tuple<int, string>>();
                    subItensPendentes.Add(new Tuple<int, string>(1, "Orçamento excluido pendente"));

                    listaPendente.Add(new ItemNotSyncDetail
                    {
                        TituloItem = orcamento.Codigo == 0 ? orcamento.NomeCliente + " #Não Sincronizado" : String.Format("{0} #{1}", orcamento.NomeCliente, orcamento.Codigo.ToString()),
                        CodigoObjeto = orcamento.Codigo > 0 ? orcamento.Codigo : orcamento.CodigoApp,
                        ItemPendente = orcamento,
                        SubItensPendentes = subItensPendentes
                    });
                }
            }

            #endregion

            return listaPendente;
        }

        #endregion

        #region Serviços

        /// <summary>
        /// codigoInterno defaults to 0, so callers may look up by Guid alone.
        /// </summary>
        public Objetos.Servicos GetServicoOrcamento(Guid CodigoServico, int codigoInterno = 0) => MapeadorDeProduto.Instancia.GetServico(CodigoServico, codigoInterno);

        /// <summary>
        /// Service items of a quote are looked up by the quote's app code and absolute code.
        /// </summary>
        public List<ServicoAssociadoOrcamento> GetServicosDoOrcamento(int CodigoOrcamentoApp, long CodigoAbsOrcamento) => MapeadorDeProduto.Instancia.GetServicosDoOrcamento(CodigoOrcamentoApp, CodigoAbsOrcamento);

        public List<Objetos.Servicos> GetServicos() => MapeadorDeProduto.Instancia.GetServicos();

        public void InserirServicoOrcamento(Objetos.Servicos servico) => MapeadorDeProduto.Instancia.InserirServicoOrcamento(servico);

        /// <summary>
        /// atualizaSync defaults to false and is passed to the mapper as given.
        /// </summary>
        public void AtualizarServicoOrcamento(Objetos.Servicos servico, bool atualizaSync = false) => MapeadorDeProduto.Instancia.AtualizarServicoOrcamento(servico, atualizaSync);

        /// <summary>
        /// Two removal overloads exist, one by Guid and one by the internal int code.
        /// </summary>
        public void RemoverServicoOrcamento(Guid servicoId) => MapeadorDeProduto.Instancia.RemoverServicoOrcamento(servicoId);

        public void RemoverServicoOrcamento(int codigoInternoServico) => MapeadorDeProduto.Instancia.RemoverServicoOrcamento(codigoInternoServico);

        public List<Objetos.Servicos> GetServicosToShow(string Filtro, int Paginacao = 0) => MapeadorDeProduto.Instancia.GetServicosToShow(Filtro, Paginacao);

        public string GetTotalServicosOrcamentoFormatado(List<ServicoAssociadoOrcamento> Itens)
        {
            // Passes null products, so only service totals count, and no discount is applied
            // because the defaults are 0.
            double Total = GetTotalOrcamento(null, Itens);

            if (Total > 0)
            {
                return UtilString.DoubleToMoneyBr(Total);
            }
            else
            {
                return "R$ 0,00";
            }
        }
        #endregion
        #region custos

        public ProdutoCustoAdicional GetCustosAdicionais(string IdCustos)
        {
            // Looks up a cost by a string identifier, unlike GetCustoAdicional, which uses a long
            // code.
            return MapeadorDeProduto.Instancia.GetCustoAdicional(IdCustos);
        }

        /// <summary>
        /// Formats GetTotalCustosTarefa. A total of zero or less, including a negative total after
        /// the discount, becomes R$ 0,00.
        /// </summary>
        public string GetTotalCustosTarefaFormatado(List<ProdutoAssociadoTarefa> Itens, List<ServicoAssociadoTarefa> Servicos, List<ProdutoCustoAdicional> CustosAdicionais = null, double Desconto = 0, int TipoDesconto = 0)
        {
            double Total = GetTotalCustosTarefa(Itens, Servicos, CustosAdicionais, Desconto, TipoDesconto);

            if (Total > 0)
            {
                return UtilString.DoubleToMoneyBr(Total);
            }
            else
            {
                return "R$ 0,00";
            }

        }

        public string GetTotalCustosFaturaFormatado(List<ProdutoAssociadoFatura> Itens, List<ServicoAssociadoFatura> Servicos, List<ProdutoCustoAdicional> CustosAdicionais = null, double Desconto = 0, int TipoDesconto = 0)
        {

            // Creates a new ServicoDeFatura on each call and delegates the invoice total to it.
            ServicoDeFatura servicoFatura = new ServicoDeFatura();

            double Total = servicoFatura.GetTotalCustosFatura(Itens, Servicos, CustosAdicionais, Desconto, TipoDesconto);

            if (Total > 0)
            {
                return UtilString.DoubleToMoneyBr(Total);
            }
            else
            {
                return "R$ 0,00";
            }

        }

        /// <summary>
        /// Adds up TotalByItem over the three lists, skipping null lists, and applies no discount.
        /// The result stays decimal.
        /// </summary>
        public Decimal GetTotalItensTarefa(List<ProdutoAssociadoTarefa> Itens, List<ServicoAssociadoTarefa> Servicos, List<ProdutoCustoAdicional> CustosAdicionais = null)
        {
            decimal Total = 0;
            if (Itens != null)
            {
                foreach (ProdutoAssociadoTarefa I in Itens)
                {
                    Total += I.TotalByItem;
                }
            }

            if (Servicos != null)
            {
                foreach (ServicoAssociadoTarefa Servico in Servicos)
                {
                    Total += Servico.TotalByItem;
                }
            }

            if (CustosAdicionais != null)
            {
                foreach (ProdutoCustoAdicional C in CustosAdicionais)
                {
                    Total += C.TotalByItem;
                }
            }

            return Total;
        }

        public string GetTotalProdutosTarefaFormatado(List<ProdutoAssociadoTarefa> Itens)
        {
            // Products only. The decimal total is formatted with DecimalToMoneyBr rather than the
            // double formatter used for quotes.
            decimal Total = GetTotalItensTarefa(Itens, null);

            if (Total > 0)
            {
                return UtilString.DecimalToMoneyBr(Total);
            }
            else
            {
                return "R$ 0,00";
            }
        }

        public string GetTotalServicosTarefaFormatado(List<ServicoAssociadoTarefa> Itens)
        {
            // Services only, formatted the same way as the product total above.
            decimal Total = GetTotalItensTarefa(null, Itens);

            if (Total > 0)
            {
                return UtilString.DecimalToMoneyBr(Total);
            }
            else
            {
                return "R$ 0,00";
            }
        }

        /// <summary>
        /// Task items are looked up by the task's app code and absolute code.
        /// </summary>
        public List<ProdutoAssociadoTarefa> GetProdutosDaTarefa(int CodigoTarefaApp, long CodigoAbsTarefa)
        {
            return MapeadorDeProduto.Instancia.GetProdutosDaTarefa(CodigoTarefaApp, CodigoAbsTarefa);
        }

        public List<ServicoAssociadoTarefa> GetServicosDaTarefa(int CodigoTarefaApp, long CodigoAbsTarefa)
        {
            return MapeadorDeProduto.Instancia.GetServicosDaTarefa(CodigoTarefaApp, CodigoAbsTarefa);
        }

        public List<CustoAdicionalAssociadoTarefa> GetCustosAdicionaisDaTarefa(int CodigoTarefaApp, long CodigoAbsTarefa)
        {
            return MapeadorDeProduto.Instancia.GetCustosAdicionaisDaTarefa(CodigoTarefaApp, CodigoAbsTarefa);
        }

        /// <summary>
        /// Same sum-then-discount steps as GetTotalOrcamento, applied to task item types.
        /// TipoDesconto 1 means a percentage through CalcularDescontoValor, and any other value
        /// subtracts Desconto as an amount.
        /// </summary>
        public double GetTotalCustosTarefa(List<ProdutoAssociadoTarefa> Itens, List<ServicoAssociadoTarefa> Servicos, List<ProdutoCustoAdicional> CustosAdicionais = null, double Desconto = 0, int TipoDesconto = 0)
        {

            decimal Total = 0;
            if (Itens != null)
            {
                foreach (ProdutoAssociadoTarefa I in Itens)
                {
                    Total += I.TotalByItem;
                }
            }

            if (Servicos != null)
            {
                foreach (ServicoAssociadoTarefa Servico in Servicos)
                {
                    Total += Servico.TotalByItem;
                }
            }

            if (CustosAdicionais != null)
            {
                foreach (ProdutoCustoAdicional C in CustosAdicionais)
                {
                    Total += C.TotalByItem;
                }
            }

            if (TipoDesconto == 1) //tipo porcento
            {
                return System.Convert.ToDouble(UtilString.CalcularDescontoValor(1, Total, System.Convert.ToDecimal(Desconto), TipoDesconto));
            }
            else //por valor
            {
                return System.Convert.ToDouble(Total) - Desconto;
            }
        }

        /// <summary>
        /// Returns an empty string on success or when the server step is skipped. It returns
        /// SEM_TAREFA when the task has no server code, or the server's error list as text after
        /// restoring the original costs locally. Exceptions that UtilExcessao.Ignore accepts are
        /// swallowed, and the result is then an empty string.
        /// </summary>
        public async Task<string> SalveCustosTarefaAsync(Tarefa tarefa, CustosTemporariosNovaTarefa custosTemporarios, CustosTemporariosNovaTarefa custosOriginais, bool salvaServer)
        {
            try
            {
                var mapeadorTarefa = new MapeadorDeTarefa();
                // The local save happens first, before any server check, so the new costs stay
                // stored locally even when the method later returns SEM_TAREFA.
                mapeadorTarefa.SalveCustosTarefa(tarefa, custosTemporarios);
                mapeadorTarefa.EditeSyncEdicaoTarefa(tarefa.CodigoInterno, tarefa.CodigoTarefa, false);

                var codigoTarefa = mapeadorTarefa.ObtenhaCodigoCodigoTarefaPeloInterno(tarefa.CodigoInterno);
                // A zero server code stops the method before any server call.
                if (codigoTarefa == 0)
                    return "SEM_TAREFA";

                // Copies the resolved server code into the task and into every temporary service,
                // product and cost item. The server call below receives the updated
                // custosTemporarios. The local save above was made before these codes were set.
                if (tarefa.CodigoTarefa == 0)
                {
                    tarefa.CodigoTarefa = codigoTarefa;

                    foreach (var item in custosTemporarios.ServicosAssociados)
                    {
                        item.CodigoTarefa = codigoTarefa;
                    }

                    foreach (var item in custosTemporarios.ProdutosAssociados)
                    {
                        item.CodigoTarefa = codigoTarefa;
                    }

                    foreach (var item in custosTemporarios.CustosAdicionaisAssociados)
                    {
                        item.CodigoTarefa = codigoTarefa;
                    }
                }

                // The server is contacted only when salvaServer is true, the environment is not
                // on-premise and the connection status is Conectado. In every other case the
                // method returns an empty string after the local save.
                if (salvaServer && !UtilAmbiente.ehOnPremise && UtilAmbiente.StatusConexaoInternet == Enumeradores.StatusInternet.Conectado)
                {
                    List<string> retornoWs = await WebServiceSoap.WebServiceTarefa.EditeTarefaAppGestorAsync(tarefa.CodigoTarefa, tarefa.CodigoInterno, -1, tarefa.DataDaTarefa, tarefa.Prioridade, (long)tarefa.TipoDaVisita, tarefa.CodigoCheckList, tarefa.Orientacao, custosTemporarios, tarefa.CategoriaFinanceira);

                    // A non-null, non-empty list means the server rejected the edit. Each entry
                    // becomes a line of the returned message.
                    if (retornoWs != null && retornoWs.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("Não foi possível editar os custos:");

                        foreach (var erro in retornoWs)
                        {
                            sb.AppendLine("");
                            sb.AppendLine("- " + erro);
                        }

                        // Overwrites the local costs with custosOriginais so that local data
                        // matches the server again. The sync flag set earlier is not changed here.
                        mapeadorTarefa.SalveCustosTarefa(tarefa, custosOriginais);

                        return sb.ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                // throw without an argument rethrows the same exception and keeps its original
                // stack trace.
                if (!UtilExcessao.Ignore(ex))
                    throw;
            }

            return string.Empty;
        }

        #endregion
    }
}
