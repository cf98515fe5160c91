/*
 * Backs a screen that lists items not yet synchronised for one category, chosen by the title
 * string passed in. The constructor copies the items into an observable collection the view binds
 * to. Tapping a row expands its sub-items, with TappedItem remembering the last row touched, and
 * RefreshList writes a slot back so the view redraws it. Selecting an item clears the sync
 * navigation stack and then opens the detail screen matching the category title, loading any extra
 * data that screen needs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Util;
using QuaroTro.Telas.ViewModels.Interfaces;
using ObjProdutoOrcamento = CydaTro.Objetos.Produtos.ProdutoOrcamento;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.Views.Agenda;
using CydaTro.Objetos.Equipamentos;

namespace QuaroTro.Telas.ViewModels
{
    public class SyncDetalhesViewModel : BaseViewModel, INavegacaoView
    {
        #region View Model
        /// <summary>
        /// opcao doubles as the category key: NavegacaoItemSelecionado compares TituloSync against
        /// fixed titles such as "Tarefas", so a title outside those opens nothing.
        /// </summary>
        public SyncDetalhesViewModel(string opcao, List<CydaTro.Objetos.ItemNotSyncDetail> listItens)
        {
            TituloSync = opcao;

            this.ItensCelula = new ObservableCollection<ItemNotSyncDetail>();
            foreach (CydaTro.Objetos.ItemNotSyncDetail item in listItens)
            {
                ItensCelula.Add(item);
            }
            // ShowInfo is set true only here, when listItens was empty, giving the view its
            // empty-list flag; it stays false otherwise.
            if (!this.ItensCelula.Any())
            {
                ShowInfo = true;
            }
        }
        #endregion
        #region private properties

        private bool _ShowRefresh;
        private bool _ShowInfo;
        private string _tituloSync;

        #endregion
        #region public properties

        public ObservableCollection<CydaTro.Objetos.ItemNotSyncDetail> ItensCelula { get; set; }

        public bool ShowRefresh
        {
            get => _ShowRefresh;
            set => SetProperty(ref _ShowRefresh, value);
        }
        public bool ShowInfo
        {
            get => _ShowInfo;
            set => SetProperty(ref _ShowInfo, value);
        }
        public string TituloSync
        {
            get => _tituloSync;
            set => SetProperty(ref _tituloSync, value);
        }

        /// <summary>
        /// Last tapped row, compared by reference; null until the first tap.
        /// </summary>
        private CydaTro.Objetos.ItemNotSyncDetail TappedItem;
        #endregion

        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// If Navegacao has not been assigned yet, the null-conditional call does nothing.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao?.DesabiliteSegundoBotao();
        }
        public void Reload(Enumeradores.Reload r, object o)
        {
            //Método obrigatorio pela interorface que nesse caso não utilizaremos.
        }

        #region Public Methods

        /// <summary>
        /// Writing the same item back into its slot goes through the ObservableCollection indexer,
        /// which raises a Replace change notification, so a bound list redraws that row and picks
        /// up a changed VisibilidadeSubItens.
        /// </summary>
        public async Task RefreshList(int index)
        {
            CydaTro.Objetos.ItemNotSyncDetail item = new ItemNotSyncDetail();
            // The index must be within range: reading ItensCelula[index] throws otherwise, before
            // the count check runs.
            item = ItensCelula[index];
            if(ItensCelula.Count > 0)
            {
                ItensCelula[index] = item;
            }
            else
            {
                ItensCelula.RemoveAt(index);
                ItensCelula.Add(item);
            }

        }

        public void TappedGestureCommandMethod(object obj)
        {
            CydaTro.Objetos.ItemNotSyncDetail tabbedItem = obj as CydaTro.Objetos.ItemNotSyncDetail;
            var index = ItensCelula.IndexOf(tabbedItem);

            // Tapping the row that is already remembered just toggles it open or closed.
            if (this.TappedItem == tabbedItem)
            {
                this.TappedItem.VisibilidadeSubItens = !this.TappedItem.VisibilidadeSubItens;
                this.RefreshList(index);
            }
            else
            {
                // Tapping a different row first collapses the previous one if it was open, so at
                // most one row shows sub-items; for example, tapping A then B leaves A closed and
                // B open.
                if (this.TappedItem != null)
                {
                    if (this.TappedItem.VisibilidadeSubItens)
                    {
                        this.TappedItem.VisibilidadeSubItens = false;
                        int indextapped = ItensCelula.IndexOf(this.TappedItem);
                        this.RefreshList(indextapped);
                    }
                }
                this.TappedItem = tabbedItem;
                this.TappedItem.VisibilidadeSubItens = true;
                this.RefreshList(index);
            }
        }

        public async Task NavegacaoItemSelecionado(object obj)
        {
            ItemNotSyncDetail item = obj as ItemNotSyncDetail;

            // The sync flow's stack is cleared before any type check, so it is cleared even when
            // the item matches no screen.
            await VelneviaNavegacao.LimpaPilhaDeNavegacaoFluxoSync();
            if (TituloSync == "Tarefas")
            {
                int idTarefa = (int)item.CodigoObjeto;

                // Tasks are looked up again by CodigoObjeto (the task's internal code); the other kinds use the object kept
                // in ItemPendente.
                Tarefa tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(idTarefa);


                // A task that the service no longer finds opens no screen.
                if (tarefa != null)
                {
                    await VelneviaNavegacao.PushNavegacao<TarefaShowViewModel, TarefaShowView>(true, new object[] { tarefa });
                }
            }
            if (TituloSync == "Clientes")
            {
                Cliente cliente = item.ItemPendente as Cliente;
                if (cliente != null)
                {
                    // The extra true is passed to ClienteShowViewModel alongside the client.
                    await VelneviaNavegacao.PushNavegacao<ClienteShowViewModel, Telas.Views.Cliente.ClienteShowView>(true, new object[] { cliente, true });
                }
            }
            
            if (TituloSync == "Orcamentos")
            {
                ObjProdutoOrcamento produto = item.ItemPendente as ObjProdutoOrcamento;
                if (produto != null)
                {
                    await VelneviaNavegacao.PushNavegacao<Produto.ProdutoOrcamentoShowViewModel, Telas.Views.Produto.ProdutoOrcamentoShowView>(true, new object[] { produto });
                }
            }

            if (TituloSync == "Despesas")
            {
                Despesa despesa = item.ItemPendente as Despesa;
                if (despesa != null)
                {                    
                    // The edit form needs the expense's attachment and its type object, fetched
                    // from the service by the expense's internal code and its type.
                    AnexoDespesa anexo = ServicoDeDespesa.Instancia.ObtenhaAnexoDespesa(despesa.Codigointerno);
                    TipoDespesa tipoDespesa = ServicoDeDespesa.Instancia.ObtenhaTipoDespesa(despesa.Tipo);

                    var tela = VelneviaNavegacao.ObtenhaView<DespesaViewModel, Telas.Views.Despesa.DespesaEdicaoView>(new object[] { tipoDespesa, despesa, anexo });
                    await VelneviaNavegacao.PushNavegacao(tela, true);
                    // The title is set on the view model only after the push has completed.
                    tela.ViewModel.TituloDespesa = "Despesa";
                }
            }

            if (TituloSync == "Equipamentos")
            {
                CydaTro.Objetos.Equipamentos.Equipamento equipamento = item.ItemPendente as CydaTro.Objetos.Equipamentos.Equipamento;
                if (equipamento != null)
                {
                    // The equipment screen takes the full bundle, so category, attachments and
                    // specifications are looked up by the equipment's CodigoApp and packed with
                    // it.
                    EquipamentoFull full = new EquipamentoFull
                    {
                        Equipamento = equipamento,
                        Categoria = ServicoDeEquipamento.Instancia.GetCategoria(equipamento.CodigoApp),
                        Anexos = ServicoDeEquipamento.Instancia.GetAnexos(equipamento.CodigoApp),
                        Especificacoes = ServicoDeEquipamento.Instancia.GetEspecificacoes(equipamento.CodigoApp)
                    };
                    await VelneviaNavegacao.PushNavegacao<Equipamento.EquipamentoShowViewModel, Telas.Views.Equipamento.EquipamentoShowView>(true, new object[] { full });
                }
            }
        }
        #endregion
    }
}
