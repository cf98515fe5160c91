/*
 * Opens the app's search and pick screens and hands the chosen item back as an awaited result.
 * Most methods forward to the Instancia singleton of a per-type search class and return whatever
 * its Pesquise call yields. Contacts, user details and the map filter are built here instead: a
 * view is obtained from VelneviaNavegacao, a callback on its view model completes a
 * TaskCompletionSource, and the view is pushed on the main thread. The returned task finishes only
 * when the screen reports a choice. The contact and pause-reason lookups can open a new-contact
 * form or a free-text justification popup instead of a list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.ObjetosJSON;
using Xamarin.Forms;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Util.Pesquisa;
using CydaTro.Objetos.Equipamentos;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Util;
using QuaroTro.Telas.Views.Mapa;
using QuaroTro.Telas.ViewModels.Mapa;

public class PesquisaItem
{
    private static PesquisaItem _Instancia;
    /// <summary>
    /// Created on first read and reused by every later caller.
    /// </summary>
    public static PesquisaItem Instancia
    {
        get
        {
            if (_Instancia == null)
            {
                _Instancia = new PesquisaItem();
            }
            return _Instancia;
        }
    }

    public async Task<TipoDespesa> PesquiseTipoDespesa()
    {
        return await PesquisaTipoDeDespesa.Instancia.Pesquise();
    }

    public async Task<ProdutoCategoria> PesquiseCategoriaProduto()
    {
        return await PesquisaCategoriaProduto.Instancia.Pesquise();
    }

    public async Task<MotivoAusencia> PesquiseTipoAusencia()
    {
        return await PesquisaTipoDeAusencia.Instancia.Pesquise();
    }

    public async Task<TipoTarefa> PesquiseTipoTarefa()
    {
        return await PesquisaTipoDeTarefa.Instancia.Pesquise();
    }

    public async Task<Checklist> PesquiseQuestionario(bool ApenasEquipamento=false)
    {
        return await PesquisaQuestionarios.Instancia.Pesquise(ApenasEquipamento);
    }

    public async Task<Segmento> PesquiseSegmento()
    {
        return await PesquisaSegmentos.Instancia.Pesquise();
    }

    public async Task<GrupoDeCliente> PesquiseGruposDeCliente()
    {
        return await PesquisaGrupoDeClientes.Instancia.Pesquise();
    }

    public async Task<Cliente> PesquiseCliente(bool MostraOpcaoCadastrarNovoCliente=false,Action NovoCliente=null)
    {
       return await PesquisaDeCliente.Instancia.Pesquise(MostraOpcaoCadastrarNovoCliente, NovoCliente);
    }

    public async Task<HistoricoEvento> PesquiseHistoricoEvento(string codigoExternoCliente)
    {
        return await PesquisaDeHistoricoEvento.Instancia.Pesquise(codigoExternoCliente);
    }

    public async Task<Tag> PesquisePalavraChave()
    {
        return await PesquisaDePalavraChave.Instancia.Pesquise();
    }

    public async Task<EquipamentoCategoria> PesquiseCategoriaEquipamento() {
        return await PesquisaCategoriaDeEquipamento.Instancia.Pesquise();
    }

    /// <summary>
    /// Shows the contact picker and returns a task that completes with the list passed to
    /// FimEscolha. Nothing else sets the result, so if the view never raises that callback the task
    /// stays pending.
    /// </summary>
    private Task<List<ContatoGenerico>> GetContatos(List<ContatoGenerico> Contatos, bool ApenasLeitura = true, bool EhContatoOrcamento = false, Cliente cliente = null, bool CheckBoxVisible = true)
    {
        var Ret = new TaskCompletionSource<List<ContatoGenerico>>();
        var View = VelneviaNavegacao.ObtenhaView<PesquisaContatoViewModel, PesquisaContatoView>(Contatos, ApenasLeitura, EhContatoOrcamento, cliente, CheckBoxVisible);
        // TrySetResult rather than SetResult keeps a second FimEscolha call from throwing; only
        // the first list is kept.
        View.ViewModel.FimEscolha = (l) =>
        {
            Ret.TrySetResult(l);
        };

        View.ViewModel.Telefonar = (c) =>
        {
            AmbienteForms.Instancia.FacaLigacao(c.Fone);
        };

        View.ViewModel.EnviarEmail = (c) =>
        {

        };

        // The push is queued on the UI thread, so this can be called from any thread, and the task
        // is returned before the push has run.
        Device.BeginInvokeOnMainThread(async () =>
        {
            await VelneviaNavegacao.PushNavegacao<PesquisaContatoView>(View, true);
        });
        return Ret.Task;
    }

    /// <summary>
    /// Contatos must not be null because its Count is read first. A non-empty list opens the
    /// picker. An empty list opens the new-contact form when NovoContatoSeListaVazia is set;
    /// otherwise the picker opens with the empty list.
    /// </summary>
    public async Task<List<ContatoGenerico>> PesquiseContatos(List<ContatoGenerico> Contatos, bool ApenasLeitura = true, bool NovoContatoSeListaVazia = false,bool EhOrcamento=false,Cliente Cliente=null,bool CheckBoxVisible=true)
    {
        if (Contatos.Count > 0)
        {
            return await GetContatos(Contatos, ApenasLeitura, EhOrcamento, Cliente, CheckBoxVisible);
        }           

        if (NovoContatoSeListaVazia)
        {
            // The created contact is wrapped in a one-item list so callers get the same shape as
            // from the picker. A cancelled form (null) yields null, not an empty list.
            var c = await UtilContato.Instancia.NovoContato(null,null,null,false,EhOrcamento);
            if (c != null)
            {
                return new List<ContatoGenerico>() { c };
            }
            else return null;
        }

        return await GetContatos(Contatos, ApenasLeitura, EhOrcamento, Cliente, CheckBoxVisible);
    }


    /// <summary>
    /// A picked reason with Codigo 0 stands for free text: the justification popup's text becomes
    /// the Descricao of a new MotivoPausaTarefa with no other fields set. When the service reports
    /// no reasons, the popup is shown directly. If the picker returns null, the method returns
    /// null.
    /// </summary>
    public async Task<MotivoPausaTarefa> PesquiseMotivoPausaTarefa()
    {
        var TemMotivos = ServicoDeTarefa.ObtenhaServico().TemMovitosPausaTarefa();
        if (TemMotivos)
        {
            var m = await PesquisaMotivosPausaTarefa.Instancia.Pesquise();
            if (m != null)
            {
                if (m.Codigo.Equals(0))
                {
                    var d = await UtilPopup.ShowJustificativaPausaTarefa();
                    return new MotivoPausaTarefa()
                    {
                        Descricao = d
                    };
                } else
                {
                    return m;
                }
            }
        }
        else
        {
            var d = await UtilPopup.ShowJustificativaPausaTarefa();
            return new MotivoPausaTarefa()
            {
                Descricao = d
            };
        }
        return null;
    }

    public async Task<CategoriaFinanceiraTarefa> PesquiseCategoriaFinanceiraTarefa()
    {
        return await PesquisaCategoriaFinanceiraTarefa.Instancia.Pesquise();
    }

    public async Task<EquipeApp> PesquiseEquipes(List<EquipeApp> Equipes)
    {
        return await PesquisaEquipe.Instancia.Pesquise(Equipes);
    }

    public async Task<Usuario> PesquiseUsuarios(bool AddUserLogado, bool NomeToAgenda = true,EquipeApp EquipeFiltro=null)
    {
        return await PesquisaUsuario.Instancia.Pesquise(AddUserLogado, NomeToAgenda, EquipeFiltro);
    }

    public async Task<FormaPagamento> PesquiseFormasPagamento(bool AddUserLogado, bool NomeToAgenda = true, EquipeApp EquipeFiltro = null)
    {
        return await PesquisaFormaPagamento.Instancia.Pesquise(AddUserLogado, NomeToAgenda, EquipeFiltro);
    }

    /// <summary>
    /// Uses the team agenda view as a user picker. The task completes with the first user given to
    /// UserEscolhido.
    /// </summary>
    public Task<Usuario> PesquiseUsuarioComDetalhes()
    {
        var Retorno = new TaskCompletionSource<Usuario>();


        var View = VelneviaNavegacao.ObtenhaView<AgendaEquipeViewModel, AgendaEquipeView>(true);
        View.ViewModel.UserEscolhido = (u) =>
        {
            Retorno.TrySetResult(u);
        };
        Device.BeginInvokeOnMainThread(async () =>
        {
            await VelneviaNavegacao.PushNavegacao<AgendaEquipeView>(View, true);
        });

        return Retorno.Task;
    }

    public async Task<Equipamento> PesquiseEquipamento(List<FiltroVinculoEquipamento> Vinculos)
    {
        return await PesquisaEquipamentos.Instancia.Pesquise(Vinculos);
    }

    /// <summary>
    /// The result is typed object because whatever the filter view model passes to Escolha is
    /// returned unchanged, so callers must cast it themselves.
    /// </summary>
    public Task<object> PesquisaUsersToMapa(List<EquipeApp> Equipes)
    {
        var Retorno = new TaskCompletionSource<object>();


        var View = VelneviaNavegacao.ObtenhaView<FiltroMapaViewModel, FiltroMapaView>(Equipes);
        View.ViewModel.Escolha = (e) =>
        {
            Retorno.TrySetResult(e);
        };
        Device.BeginInvokeOnMainThread(async () =>
        {
            await VelneviaNavegacao.PushNavegacao<FiltroMapaView>(View, true);
        });

        return Retorno.Task;
    }
}
