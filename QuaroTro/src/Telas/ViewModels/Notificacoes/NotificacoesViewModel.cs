/*
 * Shows the stored mobile notifications as a paged list of cells grouped by day, and opens the
 * screen that matches the type of a tapped notification. Construction marks the notifications as
 * viewed, refreshes the main menu counter, and points the static MostreNotificacao and Reload
 * hooks at the new instance. PosConstrutorAsync loads the first page. Each ShowNotificacoesAsync
 * call asks the service for page Paginacao, appends the resulting cells, and advances the page.
 * Async loads the next page when it is given the notification of the last cell. ReloadNotificacoes
 * resets to page zero. Two static semaphores serialize the page loads across instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.EnumForms;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Conversa;
using QuaroTro.Telas.ViewModels.Equipamento;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Cliente;
using QuaroTro.Telas.Views.Conversa;
using QuaroTro.Telas.Views.Despesa;
using QuaroTro.Telas.Views.Equipamento;
using QuaroTro.Util;
using CydaTro.ObjetosJSON;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Essentials;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.ViewModels.Agenda;
using CydaTro.Objetos.Produtos;

namespace QuaroTro.Telas.ViewModels.Notificacoes
{
    public class NotificacoesViewModel : BaseViewModel, INavegacaoView
    {

        /// <summary>
        /// Cells are kept in the order they were added; AddDataSeparadora and Async both depend on
        /// this collection's current contents.
        /// </summary>
        public ObservableCollection<CelulaNotificacaoViewModel> itensAnotacao { get; set; }

        /// <summary>
        /// Bound flag that is set true only when the very first page comes back empty, which marks
        /// the empty state.
        /// </summary>
        private bool _ShowInfo = false;
        public bool ShowInfo
        {
            get => _ShowInfo;
            set => SetProperty(ref _ShowInfo, value);
        }

        /// <summary>
        /// Index of the next page to request from the service. It is incremented after each
        /// non-empty page and set back to 0 by ReloadNotificacoes.
        /// </summary>
        public int Paginacao { get; set; } = 0;

        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Other screens call these static hooks to open a notification or reload the list. Every
        /// new instance sets its own handler in the constructor, replacing the previous one.
        /// </summary>
        public static Action<NotificacaoMobile> MostreNotificacao { get; set; }
        public static Action Reload { get; set; }

        /// <summary>
        /// A new Command instance is created each time the property is read.
        /// </summary>
        public Command MostreLembretes => new Command(MostreTodosLembretes);

        /// <summary>
        /// Both semaphores are static with a count of 1, so only one caller at a time, across all
        /// instances, gets past each WaitAsync. Each waits at most one minute.
        /// </summary>
        private static readonly TimeSpan LockPaginacaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockPaginacao = new SemaphoreSlim(1);
        private static readonly TimeSpan lockShowTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim lockShow = new SemaphoreSlim(1);

        public NotificacoesViewModel()
        {
            itensAnotacao = new ObservableCollection<CelulaNotificacaoViewModel>();

            // Marks notifications as viewed at construction, before any page is shown.
            SetNotificacoesVisualizadas();
            // The lambdas capture this instance, so the hooks act on the most recently constructed
            // view model.
            MostreNotificacao = (NotificacaoMobile n) => TrateNotificacaoSelecionado(n);
            Reload = () => ReloadNotificacoes();
        }

        public async Task PosConstrutorAsync()
        {
            // Paginacao is still 0 here, so this loads the first page.
            await ShowNotificacoesAsync();

        }

        private void ReloadNotificacoes()
        {
            // Runs on the main thread because it changes the bound collection. Paginacao is reset
            // before the clear, so the following load starts again from the first page.
            Device.BeginInvokeOnMainThread(async () =>
            {
                Paginacao = 0;
                await itensAnotacao.ClearSafeAsync();
                await ShowNotificacoesAsync();
            });
        }

        public void PosConstrutor()
        {
            // This screen shows no second navigation button.
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
        }


        private void MostreTodosLembretes()
        {
            UtilProgressao.InvokeShowAsync(async () =>
            {

                await Task.CompletedTask;

                try
                {
                    // A false result from ProcesseLembretes leads to the "no reminders" alert.
                    // Exceptions are shown on screen.
                    if (!AppLembretes.Instancia.ProcesseLembretes(false))
                    {
                        await UtilDisplayAlert.DisplayAlertOk("Você ainda não possuí nenhum lembrete", false);
                    }
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
            });
        }

        /// <summary>
        /// Seta todas as notificações não visualizadas como visualizadas
        /// no momento que as notificações for acessada
        /// </summary>
        private void SetNotificacoesVisualizadas()
        {
            // The menu counter is refreshed after the service update so that its count reflects
            // the viewed state.
            ServicoDeNotificacaoMobile.Instancia.AtualizeNotificacoesVisualizadas();
            MenuPrincipalViewModel.ReloadQtdeNotificacoes?.Invoke();
        }

        /// <summary>
        /// Valida se ja tem nota da data atual
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        private bool AddDataSeparadora(DateTime Data)
        {
            // Checks against cells that have already been added, so only the first notification of
            // each calendar day gets a separator. For example, with items at 09:00 and 14:00 on
            // the same day, the first returns true and the second returns false. It must therefore
            // be called before the current cell is added.
            CelulaNotificacaoViewModel tdsAux = itensAnotacao.GetFirstOrDefault(i => i.Notificacao.DataCriacao.Date == Data.Date);
            return tdsAux == null;
        }

        /// <summary>
        /// Loads the next page only when N's Codigo equals that of the last cell. An empty list or
        /// any other notification does nothing.
        /// </summary>
        public async Task Async(NotificacaoMobile N)
        {
            // Holds LockPaginacao while ShowNotificacoesAsync takes lockShow inside it, so
            // duplicate end-of-list triggers run one after another.
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);

            try
            {
                if (itensAnotacao.Count > 0)
                {
                    if (itensAnotacao[itensAnotacao.Count - 1].Notificacao.Codigo.Equals(N.Codigo))
                    {
                        await ShowNotificacoesAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                LockPaginacao.Release();
            }
        }

        /// <summary>
        /// Trata uma notificação selecionada levando a ação definida
        /// para cada tipo de notificação
        /// </summary>
        public void TrateNotificacaoSelecionado(NotificacaoMobile N)
        {
            try
            {
                // ExclusaoTarefa, DespesaApagada and GedNovoPedidoPecas open nothing. Every type
                // not listed falls to the task screen.
                switch (N.Tipo)
                {
                    case Enumeradores.NotificacaoMobile.ExclusaoTarefa:
                    case Enumeradores.NotificacaoMobile.DespesaApagada:
                        break;

                    case Enumeradores.NotificacaoMobile.FimDownloadListaDeClientes:
                        ShowNotificacaoFimDownloadListaDeClientes();
                        break;

                    case Enumeradores.NotificacaoMobile.ChatMensagemPrivada:
                    case Enumeradores.NotificacaoMobile.ChatMensagemGrupo:
                        ShowNotificacaoMensagemRecebida(N);
                        break;
                    case Enumeradores.NotificacaoMobile.CustomNotificacaoVelnevia:
                        MostreCustomNotificaoVelnevia(N);
                        break;

                    case Enumeradores.NotificacaoMobile.MudancaEtapaOrcamento:
                        ShowNotificacaoOrcamento(N);
                        break;
                    case Enumeradores.NotificacaoMobile.NovoOrcamento:
                        ShowNotificacaoOrcamento(N);
                        break;
                    case Enumeradores.NotificacaoMobile.GedNovoPedidoPecas:
                        return;
                    case Enumeradores.NotificacaoMobile.AlteracaoGeralOrcamento:
                        ShowNotificacaoOrcamento(N);
                        break;
                    case Enumeradores.NotificacaoMobile.EquipamentoAtribuido:
                        ShowNotificacaoEquipamentoAtribuido(N);
                        break;
                    default:
                        ShowNotificacaoTarefa(N);
                        break;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private async void ShowNotificacaoEquipamentoAtribuido(NotificacaoMobile N)
        {
            try
            {
                // N.Chave is used as the equipment key; when no equipment is found, nothing opens.
                CydaTro.Objetos.Equipamentos.Equipamento equipamento = ServicoDeEquipamento.Instancia.GetEquipamento(N.Chave);
                if (equipamento != null)
                {
                    await VelneviaNavegacao.PushNavegacao<EquipamentoShowViewModel, EquipamentoShowView>(true, equipamento);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        private void ShowNotificacaoOrcamento(NotificacaoMobile N)
        {
            // N.Chave is used as the budget key; a null budget means nothing is shown.
            ProdutoOrcamento orcamento = ServicoDeProduto.Instancia.GetOrcamento(N.Chave);

            if (orcamento != null)
            {
                UtilOrcamento.Instancia.MostreAlteracoesDoOrcamento(orcamento, false);
            }
        }


        private void ShowNotificacaoMensagemRecebida(NotificacaoMobile N)
        {
            EnumTipoContato? tipoContato = null;
            object contato = null;
            string descricao = string.Empty;
            string nomeDoContato = string.Empty;

            if (N.Tipo == Enumeradores.NotificacaoMobile.ChatMensagemPrivada)
            {
                // The chat payload is read from ObjetoJson, and the sender is looked up by
                // CodigoDe to get the contact name.
                MensagemPrivada mensagem = JsonConvert.DeserializeObject<MensagemPrivada>(N.ObjetoJson);
                Usuario u = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(mensagem.CodigoDe);

                descricao = mensagem.MsgTexto;
                nomeDoContato = u.Nome;
                tipoContato = EnumTipoContato.Usuario;
                contato = u;
            }
            else if (N.Tipo == Enumeradores.NotificacaoMobile.ChatMensagemGrupo)
            {
                // For group chats the contact is the group found by CodigoGrupo, and its Descricao
                // is used as the name.
                MensagemGrupo mensagem = JsonConvert.DeserializeObject<MensagemGrupo>(N.ObjetoJson);
                Grupo g = ServicoDeGrupo.ObtenhaServico().ObtenhaGrupo(mensagem.CodigoGrupo);

                descricao = mensagem.MsgTexto;
                nomeDoContato = g.Descricao;
                tipoContato = EnumTipoContato.Grupo;
                contato = g;
            }

            // tipoContato is set only in the two chat branches above.
            if (tipoContato != null)
            {
                UtilProgressao.InvokeShowAsync(async () =>
                {
                    await Task.CompletedTask;
                    CelulaContatoViewModel item = UtilCelula.Instancia.CrieCelulaContatoChat(tipoContato ?? EnumTipoContato.Usuario, descricao, nomeDoContato, default, 0, contato);

                    // The conversation screen is pushed on the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await VelneviaNavegacao.PushNavegacao<ConversaViewModel, ConversaView>(true, item);
                    });

                    // Deletion is keyed by the notification type, not by this notification's
                    // Codigo.
                    ServicoDeNotificacaoMobile.Instancia.DeleteNotificacao(N.Tipo);
                });
            }
        }

        /// <summary>
        /// Trata o redirecionamento default de notificações do tipo <see cref="CUSTOMNOTIFICACAOAUVO"/>
        /// </summary>
        /// <param name="N"></param>
        private void MostreCustomNotificaoVelnevia(NotificacaoMobile N)
        {
            try
            {
                // A link opens only when the payload converts and has a non-empty Link. A
                // malformed Uri throws and is handled by the catch below.
                CustomNotificacaoVelnevia customNotificacaoVelnevia = N.ToObject<CustomNotificacaoVelnevia>();

                if (customNotificacaoVelnevia != null && !string.IsNullOrEmpty(customNotificacaoVelnevia.Link))
                {
                    Launcher.OpenAsync(new Uri(customNotificacaoVelnevia.Link));
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }

        }

        /// <summary>
        /// Abre a tela de clientes quando comunicado de finalizado do download
        /// da lista de clientes
        /// </summary>
        private async void ShowNotificacaoFimDownloadListaDeClientes()
        {
            try
            {
                // Opens the client list screen.
                await VelneviaNavegacao.PushNavegacao<ClienteViewModel, ClienteView>(true);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Abre a tela de despesas ao ser selecionado notificação de despesa atualizada
        /// </summary>
        /// <param name="N"></param>
        private async void ShowNotificacaoDespesa(NotificacaoMobile N)
        {
            try
            {
                // Opens the expense editing screen with three null arguments.
                await VelneviaNavegacao.PushNavegacao<DespesaViewModel, DespesaEdicaoView>(true, null, null, null);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Abre a tela de tarefa ao ser selecionado notificação da tarefa atualizada
        /// </summary>
        /// <param name="N"></param>
        private async void ShowNotificacaoTarefa(NotificacaoMobile N)
        {
            try
            {
                // The notification payload is converted to a Tarefa. A null result opens nothing,
                // and the pushed object is the result of tarefa.Reload(false).
                Tarefa tarefa = N.ToObject<Tarefa>();

                if (tarefa == null)
                {
                    return;
                }

                await VelneviaNavegacao.PushNavegacao<TarefaShowViewModel, TarefaShowView>(true, tarefa.Reload(false));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Mostra as notificações salvas na memória do celular
        /// </summary>
        /// <returns></returns>
        private async Task ShowNotificacoesAsync()
        {
            await lockShow.WaitAsync(lockShowTimeout);

            try
            {
                // Page results arrive grouped under date keys. Only the values are walked, in the
                // dictionary's enumeration order.
                Dictionary<DateTime, List<NotificacaoMobile>> notificacoes = ServicoDeNotificacaoMobile.Instancia.ObtenhaNotificacoesToShow(Paginacao);

                if (notificacoes.Count > 0)
                {
                    // The page advances as soon as the service returns entries, even if every
                    // entry is then filtered out below.
                    Paginacao++;

                    foreach (List<NotificacaoMobile> itens in notificacoes.Values)
                    {
                        foreach (NotificacaoMobile notificacao in itens)
                        {
                            // Notifications with Notifica false or an empty title are skipped and
                            // get no cell.
                            if (notificacao.Notifica && !string.IsNullOrEmpty(notificacao.Titulo))
                            {
                                // ShowDataSeparadora is computed while this cell has not yet been
                                // added, so the day check sees only earlier cells.
                                CelulaNotificacaoViewModel celula = new CelulaNotificacaoViewModel
                                {
                                    DataSeparadora = notificacao.DataCriacao.FormataData(false, true),
                                    ShowDataSeparadora = AddDataSeparadora(notificacao.DataCriacao),
                                    Titulo = notificacao.Titulo,
                                    Descricao = notificacao.Texto,
                                    Hora = notificacao.DataCriacao.ToString("HH:mm") + "h",
                                    ShowIndicador = notificacao.ShowIndicadorGo,
                                    Notificacao = notificacao
                                };

                                // Cells are added one at a time, so each later AddDataSeparadora
                                // check sees the cells added before it.
                                await itensAnotacao.AddSafeAsync(celula);
                            }
                        }
                    }
                }
                else
                {
                    // An empty response on page 0 shows the empty state. An empty response on a
                    // later page sets ShowInfo to false.
                    ShowInfo = Paginacao.Equals(0);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                lockShow.Release();
            }
        }


        /// <summary>
        /// Reload requests through the navigation interface do nothing; reloading goes through the
        /// static Reload hook.
        /// </summary>
        void INavegacaoView.Reload(Enumeradores.Reload r, object o)
        {

        }
    }
} 
