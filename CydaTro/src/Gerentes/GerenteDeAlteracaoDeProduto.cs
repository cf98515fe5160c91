/*
 * Applies change notifications for product templates, categories, budget services, products,
 * additional costs, budgets and budget flow stages to local data. Most public entry points switch
 * on N.TipoAlteracao and ignore any value other than 1, 2 or 3. For 1 and 2 they deserialize the
 * JSON text of N.Objeto into an App object, convert it and pass it to ServicoDeProduto.Instancia;
 * deletes mostly use N.Chave. The budget and flow stage handlers also raise CentralDeEventos
 * events after the store has been changed.
 */
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.ObjetosJSON;
using CydaTro.ObjetosJSON.Produto;
using CydaTro.ObjetosJSON.Produtos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CydaTro.Gerentes
{
  public class GerenteDeAlteracaoDeProduto
  {
    /// <summary>
    /// Created on the first read of Instancia and reused afterwards; the class holds no other
    /// state.
    /// </summary>
    static private GerenteDeAlteracaoDeProduto _Instancia = null;
    static public GerenteDeAlteracaoDeProduto Instancia { get { if (_Instancia == null) { _Instancia = new GerenteDeAlteracaoDeProduto(); } return _Instancia; } }

    public void ProcesseTemplateDeProduto(NotificacaoApp N)
    {
      // Types 1 and 2 go to the same handler, so inclusion and alteration of a template take an
      // identical path.
      switch (N.TipoAlteracao)
      {
        case 1:
          TrateInclusaoTemplateProduto(N);
          break;

        case 2:
          TrateInclusaoTemplateProduto(N);
          break;

        case 3:
          TrateExclusaoTemplateProduto(N);
          break;

        default:
          return;
      }
    }

    private void TrateExclusaoTemplateProduto(NotificacaoApp N)
    {
      ServicoDeProduto.Instancia.ExcluaTemplateProduto(N.Chave);
    }

    private void TrateInclusaoTemplateProduto(NotificacaoApp N)
    {
      // Without this check, N.Objeto.ToString() would throw on a notification that has no payload.
      if (N.Objeto == null)
        return;
      var templateProdutoApp = TemplateProdutoApp.FromJson(N.Objeto.ToString());

      // The template header and its items come from the same payload and are saved together in one
      // call.
      ServicoDeProduto.Instancia.SalveTemplateProduto(templateProdutoApp.ToProdutoTemplate(), templateProdutoApp.ToItens());
    }



    public void ProcesseCategoriaDeProduto(NotificacaoApp N)
    {

      switch (N.TipoAlteracao)
      {
        case 1:
          TrateInclusaoCategoriaProduto(N);
          break;

        case 2:
          TrateInclusaoCategoriaProduto(N);
          break;

        case 3:
          TrateExclusaoCategoriaProduto(N);
          break;

        default:
          return;
      }
    }

    private void TrateInclusaoCategoriaProduto(NotificacaoApp N)
    {
      ProdutoCategoriaApp _CategoriaApp = ProdutoCategoriaApp.FromJson(N.Objeto.ToString());

      if (_CategoriaApp != null)
      {
        ServicoDeProduto.Instancia.SalveCategoria(_CategoriaApp.ToProdutoCategoria());
      }
    }

    private void TrateExclusaoCategoriaProduto(NotificacaoApp N)
    {
      ServicoDeProduto.Instancia.ExcluaCategoria(N.Chave);
    }


    public void ProcesseServicoOrcamento(NotificacaoApp N)
    {
      // Unlike templates and categories, inclusion and alteration of budget services go to
      // separate insert and update calls.
      switch (N.TipoAlteracao)
      {
        case 1:
          TrateInclusaoServicoOrcamento(N);
          break;

        case 2:
          AlterarServicoOrcamento(N);
          break;

        case 3:
          ExcluaServicoOrcamento(N);
          break;

        default:
          return;
      }
    }

    void TrateInclusaoServicoOrcamento(NotificacaoApp N)
    {
      // An inclusion is applied only when it carries an identifier: a positive Chave or a
      // non-empty ChaveId. For example, Chave 0 with ChaveId Guid.Empty is ignored.
      if (N.Chave > 0 || N.ChaveId != Guid.Empty)
      {
        AddServicoOrcamento(N);
      }
    }

    void AddServicoOrcamento(NotificacaoApp N)
    {
      var serv = ServicoOrcamentoApp.FromJson(N.Objeto.ToString());
      if (serv != null)
      {
        // Sync is set to true on the object before the service gets it, both here and in the
        // update path.
        serv.Sync = true;
        ServicoDeProduto.Instancia.InserirServicoOrcamento(serv);
      }
    }

    void AlterarServicoOrcamento(NotificacaoApp N)
    {
      var serv = ServicoOrcamentoApp.FromJson(N.Objeto.ToString());
      if (serv != null)
      {
        serv.Sync = true;
        ServicoDeProduto.Instancia.AtualizarServicoOrcamento(serv);
      }
    }

    void ExcluaServicoOrcamento(NotificacaoApp N)
    {
      // This delete reads the Id from the deserialized payload, whereas most other deletes use
      // N.Chave.
      var _ServicoOrcamento = ServicoOrcamentoApp.FromJson(N.Objeto.ToString());
      ServicoDeProduto.Instancia.RemoverServicoOrcamento(_ServicoOrcamento.Id);
    }




    public void ProcesseProduto(NotificacaoApp N)
    {
      // Types 1 and 2 differ: an alteration always saves the payload product, while an inclusion
      // may trigger a batch reload instead.
      switch (N.TipoAlteracao)
      {
        case 1:
          TrateInclusaoProduto(N);
          break;

        case 2:
          AddProduto(N);
          break;

        case 3:
          ExcluaProduto(N);
          break;

        default:
          return;
      }
    }

    void TrateInclusaoProduto(NotificacaoApp N)
    {
      // A positive Chave means a single product whose data is in the payload. Chave 0 or below
      // takes the batch path, which never reads N.Objeto.
      if (N.Chave > 0)
      {
        AddProduto(N);
      }
      else
      {
        AddProdutLote();
      }
    }

    void AddProdutLote()
    {

      // The batch update runs synchronously first. The product reload is then started on a
      // background task that is not awaited, so this method returns before the reload finishes.
      ServicoDeAmbiente.ObtenhaServico().AtualizeNovosProdutosByLote();
      Task.Run(async () =>
      {
        // On-premise installations reload products through the REST client, and all others through
        // the SOAP client.
        if (UtilAmbiente.ehOnPremise)
        {
          await WebServiceRest.WebServiceProduto.CarregueProdutos();
        }
        else
        {
          await WebServiceSoap.WebServiceProduto.CarregueProdutosAsync();
        }
      });
    }

    void AddProduto(NotificacaoApp N)
    {
      ProdutoApp _ProdutoApp = ProdutoApp.FromJson(N.Objeto.ToString());
      if (_ProdutoApp != null)
      {
        // The product, its specifications and its attachments all come from one payload and are
        // saved in one call.
        ServicoDeProduto.Instancia.SalveProduto(_ProdutoApp.ToProduto(), _ProdutoApp.ToEspecificacao(), _ProdutoApp.ToAnexo());
      }
    }

    void ExcluaProduto(NotificacaoApp N)
    {
      var codigos = GetProdutosToDel(N);
      foreach (var item in codigos)
      {
        ServicoDeProduto.Instancia.ExcluaProduto(item);
      }
    }

    /// <summary>
    /// A positive Chave is used as the only code. Otherwise N.Observacao is read as a JSON array of
    /// codes, so Chave 0 with Observacao "[5,7]" yields 5 and 7. When neither is set, the list is
    /// empty and the delete loop does not run.
    /// </summary>
    List<long> GetProdutosToDel(NotificacaoApp N)
    {
      if (N.Chave > 0)
      {
        return new List<long>() { N.Chave };
      }

      if (!string.IsNullOrEmpty(N.Observacao))
      {
        return JsonConvert.DeserializeObject<List<long>>(N.Observacao);
      }
      return new List<long>();
    }

    public void ProcesseCustoAdicional(NotificacaoApp N)
    {
      // Case 1 has no body and falls through to case 2, so both save the cost. Other types are
      // ignored, so costs are never deleted here.
      switch (N.TipoAlteracao)
      {
        case 1:

        case 2:
          ProdutoCustoAdicionalApp _CustoAdicionalApp = ProdutoCustoAdicionalApp.FromJson(N.Objeto.ToString());
          ServicoDeProduto.Instancia.SalveCustoAdicional(_CustoAdicionalApp.ToCustoAdicional());
          break;

        default:
          break;
      }
    }

    public void TrateAlteracaoDeOrcamento(NotificacaoApp N)
    {
      switch (N.TipoAlteracao)
      {
        case 1:
          TrateInclusaoDeOrcamento(N);
          break;

        case 2:
          TrateUpdateOrcamento(N);
          break;

        case 3:
          TrateExclusaoDeOrcamento(N);
          break;

        default:
          return;
      }

    }

    public void TrateAlteracaoDeEtapaDeFluxo(NotificacaoApp N)
    {
      // Inclusion and alteration both save every stage in the payload list. Because this is an
      // if/else, any other type deletes by N.Chave.
      if (N.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Inclusao || N.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Alteracao)
      {
        var _EtapasFluxoOrcamentoDeApp = EtapaDeFluxoOrcamentoApp.toList(N.Objeto.ToString());
        foreach (var item in _EtapasFluxoOrcamentoDeApp)
        {
          ServicoDeProduto.Instancia.SalveEtapaOrcamento(item.toEtapa());
        }
      }
      else
      {
        ServicoDeProduto.Instancia.DeleteEtapaOrcamento(N.Chave);
      }
      // The upload event is raised after either branch, even when the payload list is empty.
      CentralDeEventos.LanceEventoUploadOrcamento(null);
    }



    void TrateInclusaoDeOrcamento(NotificacaoApp N)
    {
      /// Processa Orcamento
      var _OrcamentoFromServer = OrcamentoApp.FromJson(N.Objeto.ToString());
      if (_OrcamentoFromServer == null)
        return;

      // A budget whose Codigo already exists locally is skipped, so a repeated inclusion neither
      // saves it twice nor raises a second event.
      var orc = ServicoDeProduto.Instancia.GetOrcamento(_OrcamentoFromServer.Orcamento.Codigo);
      if (orc != null)
        return; // orcamento ja foi tratado


      // Server task and client codes are mapped to local CodigoInterno values. A code of 0 or
      // below, or one not found locally, leaves the App code at 0; for example, client 12 found
      // with CodigoInterno 3 gives CodigoClienteApp 3.
      var Tarefa = _OrcamentoFromServer.Orcamento.CodigoTarefa > 0 ? ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(_OrcamentoFromServer.Orcamento.CodigoTarefa) : null;
      var Cliente = _OrcamentoFromServer.Orcamento.CodigoCliente > 0 ? ServicoDeCliente.ObtenhaServico().ObtenhaCliente(_OrcamentoFromServer.Orcamento.CodigoCliente) : null;
      _OrcamentoFromServer.Orcamento.CodigoTarefaApp = Tarefa == null ? 0 : Tarefa.CodigoInterno;
      _OrcamentoFromServer.Orcamento.CodigoClienteApp = Cliente == null ? 0 : Cliente.CodigoInterno;

      ServicoDeProduto.Instancia.SalveOrcamentoFromServer(_OrcamentoFromServer);

      CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Orcamento, _OrcamentoFromServer.Orcamento.Codigo, 0, Enumeradores.TipoAlteracao.Inclusao, null);
    }

    void TrateExclusaoDeOrcamento(NotificacaoApp N)
    {
      // The stored budget is needed both for ExcluaOrcamento and as the event payload; an unknown
      // Chave does nothing.
      var _Orcamento = ServicoDeProduto.Instancia.GetOrcamento(N.Chave);
      if (_Orcamento != null)
      {
        ServicoDeProduto.Instancia.ExcluaOrcamento(_Orcamento, false, false);
        CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Orcamento, _Orcamento.Codigo, 0, Enumeradores.TipoAlteracao.Exclusao, _Orcamento);
      }
    }

    void TrateUpdateOrcamento(NotificacaoApp N)
    {
      /// Processa Orcamento
      var _OrcamentoFromServer = OrcamentoApp.FromJson(N.Objeto.ToString());
      if (_OrcamentoFromServer != null)
      {
        // Only budgets that already exist locally are updated; an update for an unknown Codigo is
        // dropped and not inserted.
        var _Orcamento = ServicoDeProduto.Instancia.GetOrcamento(_OrcamentoFromServer.Orcamento.Codigo);
        if (_Orcamento != null)
        {
          // A full local snapshot is built first. CloneToUpdate then merges server data into it,
          // and Compare lists how the result differs from the snapshot.
          var _OrcamentoFromApp = OrcamentoFull.Crie(_Orcamento, _Orcamento.Produtos, _Orcamento.Servicos, _Orcamento.CustosAdicionais, _Orcamento.Contatos, _Orcamento.Alteracoes);
          var _OrcamentoToUpdate = OrcamentoFull.CloneToUpdate(_OrcamentoFromServer, _OrcamentoFromApp);

          List<ProdutoOrcamentoAlteracao> alts = OrcamentoFull.Compare(_OrcamentoFromApp, _OrcamentoToUpdate);
          
          // When Compare finds no differences, nothing is saved and no event is raised; otherwise
          // the list of differences goes with the event.
          if (alts.Count > 0)
          {
            ServicoDeProduto.Instancia.SalveOrcamento(_OrcamentoToUpdate.Orcamento, _OrcamentoToUpdate.Produtos, _OrcamentoToUpdate.Servicos, _OrcamentoToUpdate.Custos, _OrcamentoToUpdate.Contatos, _OrcamentoToUpdate.Alteracoes, false);
            CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Orcamento, _Orcamento.Codigo, 0, Enumeradores.TipoAlteracao.Alteracao, alts);
          }
        }
      }
    }
  }
}
