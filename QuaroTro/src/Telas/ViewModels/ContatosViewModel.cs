/*
 * Backs a paged contact list that mixes groups and users. Each call to ObtenhaContatos loads up to
 * 10 groups and 10 users on a worker thread and appends them to Contatos. It then advances two
 * counters, and the next page's offsets into each source are derived from them. Incoming private
 * or group messages update the matching row's preview and unread count and move that row to the
 * top. ShowInfo, ShowList and ShowRefreshing switch between the empty-state message, the list and
 * the refresh indicator.
 */
using QuaroTro.EnumForms;
using QuaroTro.Telas.Models;
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels.Conversa;
using QuaroTro.Telas.Views.Conversa;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels
{
    public class ContatosViewModel : BaseViewModel
    {
        public ContatosViewModel()
        {
            Contatos = new ObservableCollection<CelulaContatoViewModel>();
            // The returned task is discarded, so the first page loads after the constructor has
            // already returned.
            ObtenhaContatos();
        }
        
        /// <summary>
        /// Total rows loaded so far, groups plus users. Setting it to 0 also resets the group
        /// counter at the next load, so paging restarts from the first group and the first user.
        /// </summary>
        public int UltimoIndexCarregado { get; set; }

        /// <summary>
        /// How many of the UltimoIndexCarregado rows are groups; the user offset is the total minus
        /// this count.
        /// </summary>
        private int _gruposCarregados;

        public static Action<MensagemPrivada> CarregueNovaMensagemPrivada { get; set; }
        public static Action<MensagemGrupo> CarregueNovaMensagemGrupo { get; set; }

        public ObservableCollection<CelulaContatoViewModel> Contatos { get; set; }

        private string _textoPesquisa;
        public string TextoPesquisa
        {
            get => _textoPesquisa;
            set => SetProperty(ref _textoPesquisa, value);
        }

        private bool _showRefreshing;
        public bool ShowRefreshing
        {
            get => _showRefreshing;
            set => SetProperty(ref _showRefreshing, value);
        }

        private bool _showInfo;
        public bool ShowInfo
        {
            get => _showInfo;
            set => SetProperty(ref _showInfo, value);
        }

        private bool _showList;
        public bool ShowList
        {
            get => _showList;
            set => SetProperty(ref _showList, value);
        }

        public async void AbraConversaDoContato(CelulaContatoViewModel item)
        {
            await VelneviaNavegacao.PushNavegacao<ConversaViewModel, ConversaView>(true, item);
        }

        /// <summary>
        /// Finds a user row whose Contato Codigo equals the sender's code, and ignores senders with
        /// no row. The unread count grows by one per message, and the row moves to index 0 so the
        /// latest conversation is listed first.
        /// </summary>
        public void TrateMensagemDeContatoRecebida(MensagemPrivada msgPrivada)
        {
            var celulaCorrespondente = Contatos.FirstOrDefault(msg =>
                            msg.TipoContato == EnumTipoContato.Usuario &&
                            msg.Contato is Usuario contato &&
                            contato.Codigo == msgPrivada.CodigoDe);

            if (celulaCorrespondente == null)
                return;

            celulaCorrespondente.DataUltimaMensagem = msgPrivada.DataEntrega;
            celulaCorrespondente.ShowQtdeMensagens = true;
            celulaCorrespondente.QtdeMensagens++;
            celulaCorrespondente.Conteudo = msgPrivada.MsgTexto;

            Contatos.Move(Contatos.IndexOf(celulaCorrespondente), 0);
        }

        /// <summary>
        /// Group counterpart of TrateMensagemDeContatoRecebida: the row is matched by CodigoGrupo
        /// and then updated and moved to the top the same way.
        /// </summary>
        public void TrateMensagemDeGrupoRecebida(MensagemGrupo msgGrupo)
        {
            var celulaCorrespondente = Contatos.FirstOrDefault(msg =>
                            msg.TipoContato == EnumTipoContato.Grupo &&
                            msg.Contato is Grupo contato &&
                            contato.Codigo == msgGrupo.CodigoGrupo);

            if (celulaCorrespondente == null)
                return;

            celulaCorrespondente.DataUltimaMensagem = msgGrupo.DataEntrega;
            celulaCorrespondente.ShowQtdeMensagens = true;
            celulaCorrespondente.QtdeMensagens++;
            celulaCorrespondente.Conteudo = msgGrupo.MsgTexto;

            Contatos.Move(Contatos.IndexOf(celulaCorrespondente), 0);
        }

        public async Task ObtenhaContatos(string textoBusca = "", bool limparLista = false)
        {
            ShowInfo = false;
            ShowList = true;
            ShowRefreshing = true;

            try
            {
                var listaDeContatos = new List<CelulaContatoViewModel>();
                // A total of 0 means a fresh start, so any leftover group count is cleared before
                // the offsets are computed.
                if (UltimoIndexCarregado == 0)
                    _gruposCarregados = 0;
                int indexGrupos = _gruposCarregados;
                // Example: after a first page of 4 groups and 10 users, the total is 14 and the
                // group count is 4. The next call then asks for groups from offset 4 and users
                // from 14 - 4 = 10.
                int indexUsuarios = UltimoIndexCarregado - _gruposCarregados;
                int qtdeGrupos = 0;

                await Task.Run(() =>
                {
                    //busca grupos
                    List<Grupo> grupos = ServicoDeGrupo.ObtenhaServico().ObtenhaGrupos(indexGrupos, 10, textoBusca);
                    // The group count is captured inside the worker and added to _gruposCarregados
                    // only after the rows have been added to Contatos.
                    qtdeGrupos = grupos.Count;
                    listaDeContatos.AddRange(UtilCelula.Instancia.GrupoToListCell(grupos));

                    //busca usuarios
                    List<Usuario> usuarios = ServicoDeUsuario.ObtenhaServico().ObtenhaListaDeContatos(indexUsuarios, 10, textoBusca, false);
                    listaDeContatos.AddRange(UtilCelula.Instancia.UsuarioToListCell(usuarios));
                });

                //atualiza ui
                if (listaDeContatos.Any())
                {
                    // The counters advance only when rows arrive, and limparLista is passed
                    // through to AddRangeSafe.
                    Contatos.AddRangeSafe(listaDeContatos, limparLista);
                    UltimoIndexCarregado += listaDeContatos.Count;
                    _gruposCarregados += qtdeGrupos;
                    return;
                }

                // When nothing new came back, a requested clear still empties the list. An empty
                // list then replaces the list view with the info message.
                if (limparLista)
                    Contatos.Clear();

                if (!Contatos.Any())
                {
                    ShowInfo = true;
                    ShowList = false;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                // Runs on success, on the early return and after an exception, so the refresh
                // indicator always stops.
                ShowRefreshing = false;
            }
        }
        
        public void Reload(Enumeradores.Reload r, object o)
        {
            
        }
    }
}
