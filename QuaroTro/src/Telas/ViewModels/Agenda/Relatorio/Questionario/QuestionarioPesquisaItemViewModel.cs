#region USING

using CydaTro.Servicos;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro.Objetos;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using QuaroTro.Telas.Models;
using QuaroTro.Recursos;
using CydaTro;

#endregion

namespace QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario
{
    public class QuestionarioPesquisaItemViewModel : BaseViewModel, INavegacaoView
    {
        #region CONTROLE PAGINACAO
        /// <summary>
        /// The wait is bounded to one minute, but the code that follows does not check whether it
        /// got the lock, so a timeout still runs the page load and still calls Release.
        /// </summary>
        private static readonly TimeSpan LockPaginacaoTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// This is static, so one lock is shared by every instance of this screen. Only one page
        /// load runs at a time, even when a list view raises the item-appearing event several times
        /// in a row.
        /// </summary>
        private static readonly SemaphoreSlim LockPaginacao = new SemaphoreSlim(1);
        #endregion

        #region CONSTANTES DO CONTROLE

        /// <summary>
        /// Action para atualizar a resposta original na tela anterior
        /// </summary>
        public Action<List<ItemResposta>, long> UpdateResposta { get; set; }

        #endregion

        #region PROPRIEDADES

        /// <summary>
        /// Dados da pergunta que irá buscar os itens
        /// </summary>
        private Pergunta Pergunta { get; set; }

        /// <summary>
        /// Armazena a última resposta selecionada chamada sempre que o usuário aperta torna a tela para a anterior
        /// </summary>
        private List<ItemResposta> RespostaAtual { get; set; }

        /// <summary>
        /// Controle de navegação dos botões iniciais do topo da view
        /// </summary>
        public NavegacaoViewModel Navegacao { get; set; }

        #endregion

        #region COMMANDS

        /// <summary>
        /// Invoka o download dos itens de uma pergunta 
        /// </summary>
        public Xamarin.Forms.Command DownloadItensPergunta
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    await DownloadItensPerguntaQuestionario();
                });
            }
        }

        #endregion

        #region ENUM

        /// <summary>
        /// Ultima celula da View
        /// </summary>
        public CelulaItemQuestionarioViewModel UltimaCelula
        {
            get
            {
                if (ItensView.Count > 0)
                    return ItensView[ItensView.Count - 1];
                else
                    return null;
            }
        }

        /// <summary>
        /// Valores que podem ser usados como paginador
        /// </summary>
        public int? Paginacao { get; set; }

        #endregion

        #region BINGING

        private string _TextoPesquisa;
        private bool _ShowInfoNaoEncontrado;

        // view que é utilizada para pesquisa
        public string TextoPesquisa
        {
            get => _TextoPesquisa;
            set => SetProperty(ref _TextoPesquisa, value);
        }

        /// <summary>
        /// Notifica se mostra uma mensagem de que não há itens a ser mostrados
        /// </summary>
        public bool ShowInfoNaoEncontrado
        {
            get => _ShowInfoNaoEncontrado;
            set => SetProperty(ref _ShowInfoNaoEncontrado, value);
        }

        /// <summary>
        /// Itens da pesquisa e respostas que serão mostradas na listview.
        /// </summary>
        public ObservableCollection<CelulaItemQuestionarioViewModel> ItensView { get; set; }

        #endregion

        /// <summary>
        /// Card para representar as respostas da pesquisa a ser preenchida.
        /// </summary>
        /// <param name="pergunta">Dados da pergunta</param>
        /// <param name="respostasugestao">Item ou itens a ser mostrado como respostas padrão para a pergunta</param>
        public QuestionarioPesquisaItemViewModel(Pergunta pergunta, string respostasugestao)
        {
            Pergunta = pergunta;

            // This holds the answer that was already given, split into items. Those items are
            // shown checked at the top of the first page and are updated whenever the user selects
            // something.
            RespostaAtual = ServicoDeChecklist.ObtenhaServico().RespostaStrToListItemResposta(respostasugestao);

            ItensView = new ObservableCollection<CelulaItemQuestionarioViewModel>();

            // Pages start at 0. When a page comes back empty the value is set to null, and after
            // that PagineAsync stops asking for more pages.
            Paginacao = 0;
        }

        /// <summary>
        /// Depois do construtor e a pergunta já setada, chama o preenchimento dos itens
        /// </summary>
        /// <returns></returns>
        public async Task PosConstrutorAsync()
        {
            await ShowItensAsync(Paginacao.Value);
        }

        /// <summary>
        /// Depois do construtor e a pergunta já setada, chama o preenchimento dos itens
        /// </summary>
        /// <returns></returns>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "";
            // Only checkbox questions get a Save button, because they allow several answers. List
            // questions return as soon as one item is tapped.
            if (Pergunta.TipoResposta == (long)Enumeradores.TipoResposta.ItensME)
            {
                Navegacao.TextoSegundoBotao = "Salvar";
                Navegacao.SegundoBotao = new Command(Salve);
            }
        }

        private async void Salve()
        {
            UpdateResposta?.Invoke(RespostaAtual, Pergunta.Codigo);
            await UtilDisplayAlert.DisplayAlertOk("Informações salvas com sucesso", false);
            VelneviaNavegacao.Voltar();
        }

        /// <summary>
        /// Pagina os itens mostrados na view, lê o codigo historico do item atual carregado da
        /// view e adiciona uma nova página se no final da lista, porem não adiciona novamente se o
        /// campo de pesquisa estiver ativo (para que não misture filtro com paginação).
        /// </summary>
        /// <param name="Item">Item atual no final da view</param>
        /// <returns></returns>
        public async Task PagineAsync(CelulaItemQuestionarioViewModel Item)
        {

            // The lock must be taken before anything is read, because UltimaCelula and Paginacao
            // are read and then changed here. Without it, two appearing events for the same last
            // cell could load the same page twice.
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);

            try
            {
                // A new page is loaded only when the cell that appeared is the current last cell
                // and the search box is empty. This keeps filtered results from being mixed with
                // paged ones.
                if (UltimaCelula != null && UltimaCelula.Item.CodigoItem == Item.Item.CodigoItem
                     && string.IsNullOrEmpty(TextoPesquisa))
                {
                    if (Paginacao != null)
                    {
                        Paginacao++;
                        await ShowItensAsync(Paginacao.Value);
                    }
                }

            }
            catch (System.Exception e)
            {
                UtilEx.MostreExTela(e);
            }
            finally
            {
                LockPaginacao.Release();
            }
        }


        /// <summary>
        /// This records whether the last list shown came from a search. Clearing the search box
        /// reloads the pages only when this is true, so an empty box that was never used does not
        /// reload the list.
        /// </summary>
        private bool Pesquisou { get; set; }

        /// <summary>
        /// Método invocado sempre que tem uma alteração no campo de busca
        /// caso o campo de busca esteja vazio ele restaura o paginador e mostra os
        /// 10 primeiros itens. Se tiver informação de busca ele realiza a busca no banco
        /// que retorna todos os itens relacionados.
        /// </summary>
        /// <returns></returns>
        public async Task AutoCompleteBusca()
        {
            try
            {
                if (!string.IsNullOrEmpty(TextoPesquisa))
                {
                    Pesquisou = true;
                    // busca no banco de dados
                    await ShowItensAsync(TextoPesquisa);
                }
                else
                {
                    // restaura o paginador e mostra os 10 primeiros
                    if (Pesquisou)
                    {
                        Pesquisou = false;
                        await ItensView.ClearSafeAsync();
                        // This reloads from the current value of Paginacao, and
                        // ShowItensAsync(string) has already set it back to 0. If that page is
                        // empty, Paginacao becomes null and its .Value throws, which the catch
                        // below shows on screen.
                        await ShowItensAsync(Paginacao.Value);
                    }
                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }

        /// <summary>
        ///     Muda o visual do objeto selecionado e retorna a resposta para a view pai
        /// </summary>
        /// <param name="I"></param>
        public void TrateItemSelecionado(CelulaItemQuestionarioViewModel I)
        {
            try
            {
                // The index is taken before Check() changes the cell, so the same position can be
                // used when the cell is written back below.
                var Index = ItensView.IndexOf(I);

                I.Check();

                if (Pergunta.TipoResposta == (long)Enumeradores.TipoResposta.Itens)//Lista
                {
                    // For a list question only one answer is allowed, so every cell is first reset
                    // to an empty box. After that only the selected cell gets the checked icon.
                    for (int i = 0; i < ItensView.Count; i++)
                    {
                        ItensView[i].isCheck = false;
                        ItensView[i].txtIcon = FontAwesome.FASquare;
                    }

                    ItensView[Index].isCheck = false;
                    ItensView[Index].txtIcon = FontAwesome.FACheckSquare;

                    // The selected item replaces any earlier answer, so the previous screen always
                    // receives exactly one item.
                    RespostaAtual.Clear();
                    RespostaAtual.Add(I.Item);

                    UpdateResposta?.Invoke(RespostaAtual, Pergunta.Codigo);
                    VelneviaNavegacao.Voltar();
                }
                else if (Pergunta.TipoResposta == (long)Enumeradores.TipoResposta.ItensME)  //CheckBox
                {
                    // Writing the cell back into its position raises a Replace change on the
                    // collection, so the list view redraws the cell with its new check state.
                    ItensView[Index] = I;

                    if (I.isCheck)
                    {
                        // Contains guards against adding the same item twice if the cell is
                        // toggled more than once. How two items are compared depends on
                        // ItemResposta's equality.
                        if (!RespostaAtual.Contains(I.Item))
                            RespostaAtual.Add(I.Item);
                    }

                    else if (RespostaAtual.Contains(I.Item))
                    {
                        RespostaAtual.Remove(I.Item);

                    }

                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }


        /// <summary>
        /// Busca os itens da pergunta no componentes usando paginação ou o parametro filtro.
        /// </summary>
        /// <param name="paginacao">Valor da página</param>
        /// <param name="filtro">Valor de busca</param>
        /// <returns></returns>
        private List<ItemResposta> GetItens(int paginacao = 0, string filtro = "")
        {
            return ServicoDeChecklist.ObtenhaServico().ObtenhaItensResposta(Pergunta.Codigo, filtro, paginacao);
        }
        /// <summary>
        /// Mostra na ListView da tela os itens obtidos a partir do método GetItens no ServicoChecklist.
        /// Este método é chamado sempre que o campo de busca está preenchido como filtro de busca.
        /// </summary>
        /// <param name="Filtro"></param>
        /// <returns></returns>
        private async Task ShowItensAsync(string Filtro)
        {
            try
            {
                // A search always asks for page 0 and replaces the whole list. Resetting the
                // counter here means that paging later starts again from the first page.
                Paginacao = 0;

                var Lista = GetItens(0, Filtro);

                await ShowNaViewAsync(Lista, true, false);
            }

            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }

        /// <summary>
        /// Mostra na ListView da tela os itens obtidos a partir do método GetItens no ServicoChecklist.
        /// Este método é chamado nas atualizações de página e inclusive quando o campo de busca estive 
        /// vazio.
        /// </summary>
        /// <param name="paginacaoAtual"></param>
        /// <returns></returns>
        private async Task ShowItensAsync(int paginacaoAtual)
        {
            try
            {
                var Lista = GetItens(paginacaoAtual, "");

                // An empty page marks the end of the list. For example, if page 3 returns 0 items,
                // Paginacao becomes null and no further pages are requested.
                if (Lista.Count.Equals(0))
                    Paginacao = null;

                // Pages are appended without clearing the list. Earlier answers are added at the
                // top only if they are not on screen yet.
                await ShowNaViewAsync(Lista, false, true);
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }

        /// <summary>
        /// Realiza a exibição dos itens na View. A instrui ClearAntes é usada
        /// para caso a página seja nova ou tenha sido renovada a busca. A instrução AddJaRespondido
        /// caso true ele tenta adicionar os itens de resposta anterior marcados como check no topo da view
        /// </summary>
        /// <param name="L"></param>
        /// <param name="ClearAntes"></param>
        /// <param name="AddJaRespondido">Caso true ele tenta adicionar os itens de resposta anterior marcados como check no topo da view</param>
        /// <returns></returns>
        private async Task ShowNaViewAsync(List<ItemResposta> L, bool ClearAntes, bool AddJaRespondido)
        {
            if (ClearAntes)
                await ItensView.ClearSafeAsync();

            var OL = ListItensToCell(L, AddJaRespondido);

            ItensView.AddRangeSafe(OL);
        }

        private List<CelulaItemQuestionarioViewModel> ListItensToCell(List<ItemResposta> L, bool AddJaRespondido)
        {
            var lst = new List<CelulaItemQuestionarioViewModel>();

            if (AddJaRespondido)
            {
                // Earlier answers go first and are always shown checked, even when they fall on a
                // later page. The duplicate checks keep them from appearing again when that page
                // loads.
                foreach (var item in RespostaAtual)
                {
                    try
                    {
                        // A cell is skipped when its CodigoItem is already in the list view or in
                        // the batch being built, so each code appears only once on screen.
                        if (!JaAddNaView(item) && !JaAddNaLista(lst, item))
                        {
                            lst.Add((new CelulaItemQuestionarioViewModel(item, true)));
                        }
                    }
                    catch (Exception)
                    {
                        // An item whose cell cannot be built is left out, so the rest of the list
                        // is still shown.
                        continue;
                    }
                }
            }

            foreach (var item in L)
            {
                if (!JaAddNaView(item) && !JaAddNaLista(lst, item))
                {
                    try
                    {
                        bool ck = false;

                        // Items are matched by CodigoItem rather than by reference, so an item
                        // loaded from the database still shows as checked when the same code was
                        // in the earlier answer.
                        if (RespostaAtual.Any(i => i.CodigoItem == item.CodigoItem))
                            ck = true;

                        lst.Add((new CelulaItemQuestionarioViewModel(item, ck)));
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }

            return lst;
        }
        #region COMANDOS

        /// <summary>
        /// Realiza o download da pergunta e tras os itens direto para a view.
        /// </summary>
        /// <returns></returns>
        public async Task DownloadItensPerguntaQuestionario()
        {
            IsBusy = true;

            await UtilProgressao.InvokeShowAsync("Atualizando itens", async () =>
            {
                try
                {
                    if (Pergunta != null && Pergunta.Codigo > 0)
                    {
                        // When the connection is rated poor, nothing is downloaded. The user can
                        // open the internet status screen or leave.
                        if (UtilAmbiente.StatusConexaoInternet == Enumeradores.StatusInternet.Ruim)
                        {
                            var irInternetView = await UtilDisplayAlert.DisplayAlertCustom("Não conseguimos completar, parece que sua conexão com a internet está ruim", "Mais informações", "Sair");

                            if (irInternetView)
                            {
                                await VelneviaNavegacao.PushNavegacao<Sync.InternetViewModel, Views.Sync.InternetView>(true);
                            }
                        }
                        else
                        {
                            var download = await ServicoDeChecklist.ObtenhaServico().GetItensPerguntaQuestionario(Pergunta.Codigo);

                            if (download)
                            {
                                await UtilDisplayAlert.DisplayAlertOk("Os itens da pergunta foram carregados com sucesso", false);
                                // This call is not awaited. It reloads the downloaded items as a
                                // search with an empty filter, which clears the list and resets
                                // paging to 0.
                                ShowItensAsync("");
                            }


                        }
                    }
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e, false);

                    await UtilDisplayAlert.DisplayAlertOk("Não foi possível fazer a sincronização dos itens. Verifique sua conexão com a internet e tente novamente", false);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        #endregion

        #region AUXILIARES
        /// <summary>
        ///     Verifica se lista fornecida já contém o código interno do resgitro fornecido
        /// </summary>
        /// <param name="L"></param>
        /// <param name="I"></param>
        /// <returns></returns>
        private bool JaAddNaLista(List<CelulaItemQuestionarioViewModel> L, ItemResposta I)
        {
            return L.Any(i => (i.Item.CodigoItem == I.CodigoItem));
        }

        private bool JaAddNaView(ItemResposta R)
        {
            return ItensView.Any(i => (i.Item.CodigoItem == R.CodigoItem));
        }
        #endregion

        public void Reload(Enumeradores.Reload r, object o)
        {

        }
    }
}
