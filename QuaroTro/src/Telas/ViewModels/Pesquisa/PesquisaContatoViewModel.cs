/*
 * Shows a list of contacts as cells and lets the user filter them by typing, pick them with
 * checkboxes, add or edit them, and call or email them. The cells live in itensView. During a
 * search the full list is parked in ItensViewTemp and Pesquisou records that, so edits, additions
 * and the final selection must look at both collections. PosConstrutor needs Navegacao already
 * set; it wires the save and back buttons to hand the chosen contacts to FimEscolha.
 * AutoCompleteAsync runs under LockAc so that overlapping keystrokes filter one at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Pesquisa
{
    public class PesquisaContatoViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Client whose contacts are shown. The constructor replaces it with its argument, and it
        /// is used when creating contacts or dialling.
        /// </summary>
        Cliente Cliente = new Cliente();
        /// <summary>
        /// Single-slot semaphore that serialises AutoCompleteAsync runs.
        /// </summary>
        SemaphoreSlim LockAc = new SemaphoreSlim(1);
        /// <summary>
        /// Holds the full, unfiltered list of cells while a search is active and is emptied when
        /// the search ends.
        /// </summary>
        ObservableCollection<CelulaInfoContatoViewModel> ItensViewTemp = new ObservableCollection<CelulaInfoContatoViewModel>();

        bool _ShowAddContato;
        bool _refreshView;
        bool _ShowInfo;
        string _TextoPesquisa;
        bool _podeCriarContato;
        static TimeSpan TIMEOUT_LOCK = TimeSpan.FromSeconds(60);
        /// <summary>
        /// True while itensView shows a filtered subset of ItensViewTemp.
        /// </summary>
        bool Pesquisou;
        public Action<List<ContatoGenerico>> FimEscolha { get; set; }
        public Action<ContatoGenerico> Telefonar { get; set; }
        public Action<ContatoGenerico> EnviarEmail { get; set; }
        private bool ReadOnly { get; set; }
        private bool EhContatoOrcamento { get; set; }
        private bool CheckBoxVisible { get; set; }
        public NavegacaoViewModel Navegacao
        {
            get;
            set;
        }
        /// <summary>
        /// Read-only mode hides the add button and blocks contact creation. The initial contacts
        /// are turned into cells right away.
        /// </summary>
        public PesquisaContatoViewModel(List<ContatoGenerico> contatos, bool ApenasLeitura, bool ehContatoOrcamento = false, Cliente cliente = null, bool checkBoxVisible = true)
        {
            ReadOnly = ApenasLeitura;
            PodeCriarContato = !ApenasLeitura;
            CheckBoxVisible = checkBoxVisible;
            Cliente = cliente;
            EhContatoOrcamento = ehContatoOrcamento;
            ShowAddContato = !ApenasLeitura;
            itensView = new ObservableCollection<CelulaInfoContatoViewModel>();
            MostreContatos(contatos);
        }
        private void MostreContatos(List<ContatoGenerico> contatos)
        {
            try
            {
                foreach (var c in contatos)
                {
                    var Cell = ContatoToCell(c);
                    itensView.Add(Cell);
                }
                ListEmptyMessage();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        /// <summary>
        /// Reloads the client by CodigoAbsoluto, fetches its contacts from the service and rebuilds
        /// itensView from them, replacing everything currently shown.
        /// </summary>
        private void AtualizeListaContatos()
        {
            try
            {

                Cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Cliente.CodigoAbsoluto);
                var ListaContatos = ServicoDeCliente.ObtenhaServico().ConsultarTodosContatosCliente(Convert.ToInt32(Cliente.CodigoAbsoluto), Cliente.CodigoInterno);
                var ListaGenerica = ContatosClienteToGenerico(ListaContatos);
                itensView.Clear();
                foreach (var c in ListaGenerica)
                {
                    var Cell = ContatoToCell(c);
                    itensView.Add(Cell);
                }
                ListEmptyMessage();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        private void ListEmptyMessage()
        {
            // ShowInfo drives the empty-list message: true at zero cells, false otherwise.
            if (itensView.Count <= 0)
            {
                ShowInfo = true;
            }
            else
            {
                ShowInfo = false;
            }
        }
        /// <summary>
        /// Gathers the checked contacts. While a search is active the visible cells are only a
        /// subset, so if any cell in ItensViewTemp is checked, that full list wins and the result
        /// from itensView is discarded. Example: with two of five contacts checked and a filter
        /// showing only one of them, the temp list yields both.
        /// </summary>
        private List<ContatoGenerico> GetContatosFromView()
        {
            var Ret = new List<ContatoGenerico>();
            var sinx = ItensViewTemp.Where(x => x.isChecked).ToList();

            foreach (var c in itensView)
            {
                if (c.isChecked)
                {
                    Ret.Add(c.Contato);
                }
            }

            if (sinx.Count > 0)
            {
                Ret.Clear();
                foreach (var c in sinx)
                {
                    if (c.isChecked)
                    {
                        Ret.Add(c.Contato);
                    }
                }
            }

            return Ret;
        }
        public void PosConstrutor()
        {
            // Editable pickers get a Salvar button that returns the selection. They also get a
            // back action that asks for confirmation and returns null when the user leaves.
            if (!ReadOnly && CheckBoxVisible)
            {
                Navegacao.TextoSegundoBotao = "Salvar";
                Navegacao.SegundoBotao = new Command(() =>
                {
                    FimEscolha?.Invoke(GetContatosFromView());
                    VelneviaNavegacao.Voltar(true);
                });
                Navegacao.AcaoVoltar = async (o) =>
                {
                    if (await UtilDisplayAlert.DisplayAlertYesNo("Os dados não salvos serão perdidos, deseja sair?", "Velnevia", "Sim", "Não"))
                    {
                        FimEscolha?.Invoke(null);
                        VelneviaNavegacao.Voltar(true);
                    }
                };
            }
            else
                Navegacao.DesabiliteSegundoBotao();
            {
                if (!CheckBoxVisible)
                {
                    Navegacao.AcaoVoltar = (o) =>
                    {
                        FimEscolha?.Invoke(GetContatosFromView());
                        VelneviaNavegacao.Voltar(true);
                    };
                }
            }


        }

        public ObservableCollection<CelulaInfoContatoViewModel> itensView { get; set; }
        /// <summary>
        /// Each read of this property builds a new Command that opens the new-contact flow.
        /// </summary>
        public Command NovoContato => new Command(AddEditeContato);
        public bool ShowAddContato
        {
            set
            {
                SetProperty(ref _ShowAddContato, value);
            }
            get { return _ShowAddContato; }
        }
        public bool refreshView
        {
            set
            {
                SetProperty(ref _refreshView, value);
            }
            get { return _refreshView; }
        }

        public bool ShowInfo
        {
            set
            {
                SetProperty(ref _ShowInfo, value);
            }
            get { return _ShowInfo; }
        }
        public string TextoPesquisa
        {
            set
            {
                SetProperty(ref _TextoPesquisa, value);
            }
            get { return _TextoPesquisa; }
        }
        public bool PodeCriarContato
        {
            set
            {
                SetProperty(ref _podeCriarContato, value);
            }
            get { return _podeCriarContato; }
        }

        /// <summary>
        /// Keeps the spinner on while running. On the first non-empty text it copies the full list
        /// into ItensViewTemp, then clears the view, waits 500 ms and refills it with matches. When
        /// the text becomes empty after a search, it restores the full list and leaves search mode.
        /// Empty text with no active search does nothing.
        /// </summary>
        public async Task AutoCompleteAsync()
        {
            refreshView = true;
            await LockAc.WaitAsync(TIMEOUT_LOCK);
            try
            {
                if (!string.IsNullOrEmpty(TextoPesquisa))
                {
                    // The snapshot is taken only once per search session, so typing more letters
                    // filters the full list and not the previous result.
                    if (!Pesquisou)
                    {
                        await ItensViewTemp.AddRangeAsync(itensView);
                    }
                    await itensView.ClearSafeAsync();
                    Pesquisou = true;

                    await Task.Delay(500);
                    PesquiseNaView(TextoPesquisa);
                }
                else
                {
                    if (Pesquisou)
                    {
                        Pesquisou = false;
                        await itensView.ClearSafeAsync();
                        await itensView.AddRangeAsync(ItensViewTemp);
                        await ItensViewTemp.ClearSafeAsync();
                        PesquiseNaView();
                        ListEmptyMessage();
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                refreshView = false;
                LockAc.Release();
            }
        }
        /// <summary>
        /// Matches accent-free, lower-case text by substring on Nome or Cargo; a cell whose Nome
        /// and Cargo are both null never matches. Example: typing "Jose" adds a cell named "José
        /// Silva", because both become "jose".
        /// </summary>
        private void PesquiseNaView(string txt = "")
        {
            foreach (var i in ItensViewTemp)
            {

                var chvPesquisa = UtilString.RemovaAcento(txt)?.ToLower();
                var Nome = UtilString.RemovaAcento(i.Nome)?.ToLower();
                var Cargo = UtilString.RemovaAcento(i.Cargo)?.ToLower();

                if ((Nome?.Contains(chvPesquisa) ?? false) || (Cargo?.Contains(chvPesquisa) ?? false))
                {
                    itensView.Add(i);
                }
                ListEmptyMessage();
            }
        }
        private async void Edite(ContatoGenerico Obj)
        {
            // The cell is located by contact Key so that its position can be reused when the
            // edited contact comes back.
            var Contato = itensView.FirstOrDefault(x => x.Contato.Key == Obj.Key);
            int? Indexof = null;
            if (Contato != null)
            {
                Indexof = itensView.IndexOf(Contato);
            }
            // A null result from the editor is ignored by TrateAddUpdateContato.
            TrateAddUpdateContato(await UtilContato.Instancia.NovoContato(Cliente, Obj, null, false, EhContatoOrcamento), Indexof);
        }
        private async void Telefone(ContatoGenerico Obj)
        {
            // Fone holds several numbers separated by newlines. With more than one, the client's
            // own dialler is used when a client exists, and the Telefonar callback otherwise. A
            // single number other than "0" goes to the callback, and an empty one shows a message.
            if ((string.IsNullOrWhiteSpace(Obj.Fone) ? new string[0] : Obj.Fone.Split('\n')).Count() > 1)
            {
                if (Cliente != null)
                {
                    UtilCliente.Instancia.Telefone(Cliente, true);
                }
                else
                {
                    Telefonar?.Invoke(Obj);
                }
            }
            else if (!string.IsNullOrEmpty(Obj.Fone) && Obj.Fone != "0")
            {
                Telefonar?.Invoke(Obj);
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("O número deste contato não foi cadastrado", false);
            }
        }
        private void EnvieEmail(ContatoGenerico Obj)
        {
            EnviarEmail?.Invoke(Obj);
        }
        /// <summary>
        /// Creates a contact for the current client. In editable mode it is marked changeable and
        /// pre-selected; it is then inserted at the top.
        /// </summary>
        public async void AddEditeContato()
        {
            var Contato = await UtilContato.Instancia.NovoContato(Cliente, null, null, false, EhContatoOrcamento);

            if (Contato != null)
            {
                Contato.PodeAlterar = !ReadOnly;
                Contato.Selecionado = !ReadOnly;
            }

            TrateAddUpdateContato(Contato);
        }
        /// <summary>
        /// Builds a contact from the client's own data and turns comma-separated emails and phones
        /// into newline-separated lists. The contact is marked corporate and unselected and is put
        /// first.
        /// </summary>
        private void TrateAddContatoCorporativoCliente()
        {
            var ContatoCorporativo = new ContatoGenerico()
            {
                CodigoCliente = Cliente.CodigoAbsoluto,
                CodigoInternoCliente = Cliente.CodigoInterno,
                Nome = Cliente.Nome,
                Email = Cliente.Email.Replace(',', '\n'),
                Cargo = "Corporativo",
                Fone = Cliente.Contato.Replace(',', '\n'),
                PodeAlterar = true,
                Selecionado = false,
                EhContatoCorporativo = true
            };

            var NovoCell = ContatoToCell(ContatoCorporativo);
            itensView.Insert(0, NovoCell);
            ListEmptyMessage();
        }
        /// <summary>
        /// Replaces the cell at IndexofView, or inserts the new cell at the top when there is no
        /// index. During a search the same change is mirrored in ItensViewTemp so that restoring
        /// the full list keeps it. The temp lookup uses the old cell, so it must run before
        /// itensView is overwritten.
        /// </summary>
        private void TrateAddUpdateContato(ContatoGenerico Obj, int? IndexofView = null)
        {
            if (Obj == null)
            {
                return;
            }

            var NovoCell = ContatoToCell(Obj);

            if (IndexofView != null)
            {
                if (Pesquisou)
                {
                    var IndexofTemp = ItensViewTemp.IndexOf(itensView[IndexofView.Value]);
                    if (IndexofTemp >= 0)
                    {
                        ItensViewTemp[IndexofTemp] = NovoCell;
                    }
                }
                itensView[IndexofView.Value] = NovoCell;
            }
            else
            {
                if (Pesquisou)
                {
                    ItensViewTemp.Insert(0, NovoCell);
                }
                itensView.Insert(0, NovoCell);
            }

            ListEmptyMessage();

        }
        /// <summary>
        /// Each cell receives Edite, Telefone and EnvieEmail as callbacks, plus the view's
        /// read-only and checkbox settings.
        /// </summary>
        CelulaInfoContatoViewModel ContatoToCell(ContatoGenerico C)
        {
            return CelulaInfoContatoViewModel.Crie(C.Nome, C.Cargo, C.Fone, C.Email, ReadOnly, C.Selecionado, C, C.PodeAlterar, null, Edite, Telefone, EnvieEmail, CheckBoxVisible);
        }
        public void Reload(Enumeradores.Reload r, object o)
        {

        }
        /// <summary>
        /// Converts service contacts into the generic form with the app codes zeroed; each one is
        /// editable and selected.
        /// </summary>
        List<ContatoGenerico> ContatosClienteToGenerico(List<ContatoCliente> listaContatos)
        {
            var ContatosGenericos = new List<ContatoGenerico>();

            foreach (var c in listaContatos)
            {
                ContatosGenericos.Add(new ContatoGenerico()
                {
                    CodigoApp = 0,
                    Codigo = 0,
                    CodigoAbsoluto = c.CodigoAbsoluto,
                    CodigoInterno = c.CodigoInterno,
                    CodigoCliente = c.CodigoCliente,
                    CodigoInternoCliente = c.CodigoInternoCliente,
                    Nome = c.Nome,
                    Cargo = c.Cargo,
                    Email = c.Email,
                    Fone = c.Telefone,
                    PodeAlterar = true,
                    Selecionado = true,
                });
            }


            return ContatosGenericos;
        }
    }
}
