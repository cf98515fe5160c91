/*
 * Shows, adds and removes the keyword tags on one task. The constructor reloads the task, records
 * whether it may be edited and creates the two commands, and the list itself is filled later by
 * PosConstrutor through InicieTela, which looks up each tag's description from the tag service. An
 * add goes from the tag search through a duplicate check and a not-started check, is saved locally
 * and then sent to the server, and finally is appended to PalavrasChave on the main thread. A
 * removal deletes the association locally and on the server before dropping the item. ShowInfo
 * marks an empty list, and ShowConsulta hides the search when the task cannot be edited.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Servicos;
using FenraVex.Utilidades;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class TarefaPalavraChaveViewModel : BaseViewModel, INavegacaoView
    {

        /// <summary>
        /// Reloaded copy of the task. Its CodigoInterno keys every lookup and deletion, and
        /// CodigoTarefa and CodigoInterno both go into new associations.
        /// </summary>
        CydaTro.Objetos.Tarefa Tarefa;
        /// <summary>
        /// Set once, from the task passed to the constructor rather than the reloaded copy, and
        /// true only when PodeEditar is Ok. It gates the search, the per-item edit flag and every
        /// deletion.
        /// </summary>
        readonly bool PodeAlterar;
        #region atributos

        private bool _showConsulta;
        private bool _showInfo;

        #endregion

        #region construtor
        public TarefaPalavraChaveViewModel(CydaTro.Objetos.Tarefa tarefa)
        {
            Tarefa = tarefa.Reload(false);
            PodeAlterar = tarefa.PodeEditar == Enumeradores.EdicaoTarefa.Ok;
            PalavrasChave = new ObservableCollection<TagGenerica>();
            // Starts visible; InicieTela turns it off after warning that the task cannot be
            // edited.
            ShowConsulta = true;
            ShowInfo = false;
            PesquisePalavraChave = new Command(AcaoPesquisePalavraChave);
            ItemExcluido = new Command(AcaoItemExcluido);
        }

        /// <summary>
        /// InicieTela is async void, so this returns before the warning is dismissed and before the
        /// list is filled.
        /// </summary>
        public void PosConstrutor()
        {
            InicieTela();
        }

        #endregion

        #region commands

        public Command PesquisePalavraChave { get; }

        public Command ItemExcluido { get; }

        #endregion

        #region propriedades

        public ObservableCollection<TagGenerica> PalavrasChave { get; set; }

        #endregion

        #region metodos

        private async void InicieTela()
        {

            // A task that cannot be edited still has its tags loaded, but read-only, and only
            // after the awaited warning closes.
            if (!PodeAlterar)
            {
                await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa(false);
                ShowConsulta = false;
            }

            // Each association carries only the tag code, so its description is fetched one tag at
            // a time below.
            List<CydaTro.Objetos.AssociacaoTagTarefa> Tags = ServicoDeTarefa.ObtenhaServico().ObtenhaTagsAssociadaTarefa(Tarefa.CodigoInterno);

            if (Tags.Any())
            {
                foreach (CydaTro.Objetos.AssociacaoTagTarefa tagAssociada in Tags)
                {
                    // A tag that is not found leaves the item's Descricao null through the ?.
                    // operator.
                    CydaTro.Objetos.Tag tag = (ServicoDeTag.ObtenhaServico().ObtenhaTag(tagAssociada.CodigoTag));
                    // An item can be edited only when it belongs to the logged user (ehMinhaTag)
                    // and the task is editable. ObjetoGenerico keeps the association so it can be
                    // deleted later.
                    Device.BeginInvokeOnMainThread(async () => await PalavrasChave.AddSafeAsync(new TagGenerica { ObjetoGenerico = tagAssociada, Descricao = tag?.Descricao, HabilitaEdicao = tagAssociada.ehMinhaTag && PodeAlterar }));
                }
            }
            else
            {
                // ShowInfo is only ever raised here; when tags exist it keeps the false set in the
                // constructor.
                ShowInfo = true;
            }
        }

        /// <summary>
        /// Runs the not-started check until it is accepted once per screen, so adding several tags
        /// triggers it a single time. A refusal stops the add.
        /// </summary>
        async Task<bool> ValideTarefaNaoIniciada()
        {
            // The flag becomes true only when the check passes. After a refusal it stays false, so
            // the next add asks again.
            if (!_ValidouTaskNaoIniciada)
            {
                _ValidouTaskNaoIniciada = await UtilTarefa.Instancia.ValideInsercaoDeDadosTarefaNaoIniciada(Tarefa);
                return _ValidouTaskNaoIniciada;
            }
            return true;
        }

        private async void AcaoPesquisePalavraChave()
        {
            // A null result, or a tag whose description is already listed, ends the action with
            // nothing saved.
            CydaTro.Objetos.Tag novaTag = await PesquisaItem.Instancia.PesquisePalavraChave();
            // Duplicates are found by exact Descricao equality, so two distinct tags that share a
            // description count as the same.
            if (novaTag != null && !PalavrasChave.Any(t => t.Descricao == novaTag.Descricao))
            {
                // The not-started check comes after the duplicate test, so picking a tag that is
                // already listed never prompts.
                if (!await ValideTarefaNaoIniciada()) return;
                // The association records the tag code, both task codes, the logged user's code
                // and the current time.
                CydaTro.Objetos.AssociacaoTagTarefa novaTagAssociada = new CydaTro.Objetos.AssociacaoTagTarefa(novaTag.Codigo, Tarefa.CodigoTarefa, Tarefa.CodigoInterno, UtilAmbiente.UserLogado.Codigo, UtilData.Now(), false);
                CydaTro.Servicos.ServicoDeTarefa S = ServicoDeTarefa.ObtenhaServico();
                // The same association object is stored locally first and then sent to the server.
                S.AddTagTarefa(novaTagAssociada);
                S.AddTagTarefaToServer(novaTagAssociada);
                UtilTrace.Instancia.TraceAcao("Tarefa/Palavra chave/Add palavra chave");
                UtilNewRelic.RecordBreadCrumb("Class TarefaPalavraChaveViewModel.cs | Method AcaoPesquisePalavraChave | Exception :Tarefa/Palavra chave/Add palavra chave ");

                // A tag added here belongs to the current user, so it is always editable.
                Device.BeginInvokeOnMainThread(async ()
                    => await PalavrasChave.AddSafeAsync(new TagGenerica { Descricao = novaTag.Descricao, HabilitaEdicao = true, ObjetoGenerico = novaTagAssociada }));
                ShowInfo = false;
            }
        }

        private void AcaoItemExcluido(object obj)
        {

            // When the task cannot be edited, deletions are ignored and the item stays in the
            // list.
            if (!PodeAlterar)
            {
                return;
            }

            TagGenerica item = obj as TagGenerica;
            if (item != null)
            {
                // Only items that carry an association are deleted from storage; any other item is
                // just removed from the list.
                if (item.ObjetoGenerico is CydaTro.Objetos.AssociacaoTagTarefa tagAssociada)
                {
                    // The local delete is keyed by the task's internal code and the tag code,
                    // while the server delete takes the whole association.
                    ServicoDeTarefa.ObtenhaServico().DeleteTagTarefa(tagAssociada.CodigoInternoTarefa, tagAssociada.CodigoTag, false);
                    ServicoDeTarefa.ObtenhaServico().DeleteTagTarefaToServer(tagAssociada);
                    UtilTrace.Instancia.TraceAcao("Tarefa/Palavra chave/Remova");
                    UtilNewRelic.RecordBreadCrumb("Class TarefaPalavraChaveViewModel.cs | Method AcaoItemExcluido : Tarefa/Palavra chave/Remova");
                }

                PalavrasChave.Remove(item);
                // ShowInfo is recomputed after each removal. Removing the only item of a one-item
                // list sets it to true.
                ShowInfo = PalavrasChave.Any() != true;
            }
        }

        #endregion

        #region propriedade para a view

        public NavegacaoViewModel Navegacao { get; set; }

        public bool ShowConsulta
        {
            get => _showConsulta;
            set => SetProperty(ref _showConsulta, value);
        }

        public bool ShowInfo
        {
            get => _showInfo;
            set => SetProperty(ref _showInfo, value);
        }

        #endregion
        /// <summary>
        /// Backing flag for ValideTarefaNaoIniciada; it lives as long as this view model does.
        /// </summary>
        private bool _ValidouTaskNaoIniciada;

        /// <summary>
        /// Reload notifications are ignored; the list changes only through this screen's own
        /// actions.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
        }
    }
}
