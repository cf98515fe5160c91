/*
 * Drives the chat screen for one contact cell, which holds either a single user or a group.
 * PosConstrutor runs after Navegacao is assigned: it clears the unread badge, hooks the page's
 * Disappearing event and loads the first page of history. Each history load marks the conversation
 * as viewed, maps stored messages to FrameChat items on a background task and prepends them to
 * Mensagens on the main thread. Sending saves the message locally, appends it at once and sends it
 * to the server on a background task. Incoming messages reach the open screen through two static
 * delegates that the constructor sets and the Disappearing handler clears.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using QuaroTro.EnumForms;
using QuaroTro.Telas.Models;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using static Enumeradores;

namespace QuaroTro.Telas.ViewModels.Conversa
{
    public class ConversaViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Supplies the name, icon, photo and contact object shown in the header; the badge count
        /// and preview text are written back to it from here.
        /// </summary>
        public readonly CelulaContatoViewModel CelulaContato;

        /// <summary>
        /// Each service property calls ObtenhaServico on every access instead of keeping a
        /// reference.
        /// </summary>
        private ServicoDeGrupo ServicoDeGrupo => ServicoDeGrupo.ObtenhaServico();
        private ServicoDeMensagemGrupo ServicoDeMsgGrupo => ServicoDeMensagemGrupo.ObtenhaServico();
        private ServicoDeUsuario ServicoDeUsuario => ServicoDeUsuario.ObtenhaServico();
        private ServicoDeMensagemPrivada ServicoDeMsgPrivada => ServicoDeMensagemPrivada.ObtenhaServico();

        public ConversaViewModel(CelulaContatoViewModel celulaContato)
        {
            CelulaContato = celulaContato;
            Mensagens = new ObservableCollection<FrameChat>();
            EnviarMensagem = new Command(AcaoEnviarMensagem);
            // Only one of the two static handlers is set, chosen by contact type; because they are
            // static, the view model built last replaces the handler left by an earlier one of the
            // same type.
            if (CelulaContato.Contato is Usuario)
            {
                CarregueNovaMensagemPrivada = TrateMensagemDeContatoRecebidaAsync;
            }
            else if (CelulaContato.Contato is Grupo)
            {
                CarregueNovaMensagemGrupo = TrateMensagemDeGrupoRecebida;
            }
        }

        private bool _mostraFotoFA;
        private string _iconeFrame;
        private ImageSource _imagem;
        private bool _mostraFotoPick;
        private bool _showUsuarioOnline;
        private Thickness _margemContatoNome;
        private string _contatoNome;
        private string _subtituloContato;
        private string _mensagemUsuario;
        /// <summary>
        /// Set by the constructor and set back to null by the Disappearing handler in
        /// PosConstrutor, so they point at this screen only while it is showing.
        /// </summary>
        public static Func<MensagemPrivada, Task<Usuario>> CarregueNovaMensagemPrivada { get; private set; }
        public static Func<MensagemGrupo, Grupo> CarregueNovaMensagemGrupo { get; private set; }
        /// <summary>
        /// Offset for the next history page, counting real messages only; a page of 20 messages
        /// plus 2 date dividers moves it from 0 to 20.
        /// </summary>
        public int UltimoIndexCarregado { get; set; } = 0;
        public ObservableCollection<FrameChat> Mensagens { get; set; }
        public Command EnviarMensagem { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }

        public bool MostraFotoFA
        {
            get => _mostraFotoFA;
            set => SetProperty(ref _mostraFotoFA, value);
        }

        public string IconeFrame
        {
            get => _iconeFrame;
            set => SetProperty(ref _iconeFrame, value);
        }

        public ImageSource Imagem
        {
            get => _imagem;
            set => SetProperty(ref _imagem, value);
        }

        public bool MostraFotoPick
        {
            get => _mostraFotoPick;
            set => SetProperty(ref _mostraFotoPick, value);
        }

        public bool ShowUsuarioOnline
        {
            get => _showUsuarioOnline;
            set => SetProperty(ref _showUsuarioOnline, value);
        }

        public Thickness MargemContatoNome
        {
            get => _margemContatoNome;
            set => SetProperty(ref _margemContatoNome, value);
        }

        public string ContatoNome
        {
            get => _contatoNome;
            set => SetProperty(ref _contatoNome, value);
        }

        public string SubtituloContato
        {
            get => _subtituloContato;
            set => SetProperty(ref _subtituloContato, value);
        }

        public string MensagemUsuario
        {
            get => _mensagemUsuario;
            set => SetProperty(ref _mensagemUsuario, value);
        }

        /// <summary>
        /// Must run after Navegacao is assigned, since it reads Navegacao.Page and casts it to
        /// Page.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
            // Opening the chat counts as reading it, so the contact cell's unread badge is reset.
            CelulaContato.QtdeMensagens = 0;
            CelulaContato.ShowQtdeMensagens = false;
            ((Page)Navegacao.Page).Disappearing += (s, e) =>
            {
                CelulaContato.QtdeMensagens = 0;
                CelulaContato.ShowQtdeMensagens = false;
                CelulaContato.Conteudo = Mensagens.LastOrDefault()?.Mensagem;
                CarregueNovaMensagemPrivada = null;
                CarregueNovaMensagemGrupo = null;
            };

            ObtenhaLista();
        }

        /// <summary>
        /// Being async void, callers cannot await it and its exceptions are not returned to them; a
        /// contact type other than Grupo or Usuario leaves only the name set.
        /// </summary>
        public async void ObtenhaLista()
        {
            ContatoNome = CelulaContato.NomeContato;
            if (CelulaContato.TipoContato == EnumTipoContato.Grupo)
            {
                await MonteMensagemDeGrupo();
            }
            else if (CelulaContato.TipoContato == EnumTipoContato.Usuario)
            {
                await MonteMensagemPrivada();
            }
        }

        /// <summary>
        /// Header fields are set on the caller's thread; the marking, loading and mapping run
        /// inside Task.Run.
        /// </summary>
        private Task MonteMensagemDeGrupo()
        {
            MostraFotoFA = true;
            IconeFrame = CelulaContato.IconeFrame;
            var grupo = CelulaContato.Contato as Grupo;
            // One participant gives "1 participante", three give "3 participantes"; if the service
            // returns null the count is null and the text has no number.
            var qtdeParticipantes = ServicoDeGrupo.ObtenhaUsersDoGrupo(grupo.Codigo)?.Count;
            SubtituloContato =
                qtdeParticipantes == 1 ? $"{qtdeParticipantes} participante" : $"{qtdeParticipantes} participantes";

            return Task.Run(() =>
            {
                ServicoDeMsgGrupo.AtualizeTodasMensagensVisualizadasTelaChatAsync(grupo.Codigo);
                // After the messages are marked viewed, the Contatos menu's unread event fires and
                // the main menu's message counts are reloaded.
                CentralDeEventos.LanceEventoItemNaoVisualizado(Enumeradores.Menu.Contatos);
                MenuPrincipalViewModel.ReloadQtdDeMensagens();
                // Requests 20 messages starting at offset UltimoIndexCarregado.
                var mensagens = ServicoDeMsgGrupo.ObtenhaHistorico(grupo.Codigo, UltimoIndexCarregado, 20);
                // Select is lazy, so this mapping, including the sender lookups, runs when
                // PrependRange enumerates it inside the main-thread callback.
                var listaGrupo = mensagens.Select(msg =>
                {
                    // A history entry flagged as a divider becomes a date separator frame with no
                    // message text.
                    if (msg.AddDivisoria)
                        return new FrameChat
                        {
                            EhDivisoria = true,
                            DataDivisoria = UtilString.FormataData(msg.DataLocal, false, true)
                        };

                    // The logged-in user's own messages get an empty sender name; others use the
                    // looked-up user's name, or null if the lookup finds nobody.
                    var nomeContato = msg.CodigoDe == UtilAmbiente.UserLogado.Codigo
                        ? string.Empty
                        : ServicoDeUsuario.ObtenhaUsuario(msg.CodigoDe)?.Nome;

                    var frameChat = new FrameChat
                    {
                        CodigoAbsMensagem = msg.CodigoAbs,
                        CodigoInternoMensagem = msg.CodigoInterno,
                        NomeContato = nomeContato,
                        Mensagem = msg.MsgTexto,
                        Hora = UtilString.FormataHora(msg.DataRemetente.TimeOfDay),
                        EhMensagemUsuario = msg.CodigoDe == UtilAmbiente.UserLogado.Codigo
                    };
                    // The checks go in priority order: viewed, then delivered, then send error,
                    // then sent; a message both delivered and viewed shows as Lida.
                    if (frameChat.EhMensagemUsuario)
                    {
                        if (msg.Visualizada)
                            frameChat.Status = StatusMensagem.Lida;
                        else if (msg.EntregueDestino)
                            frameChat.Status = StatusMensagem.Recebida;
                        else if (msg.ErroNoEnvio)
                            frameChat.Status = StatusMensagem.Erro;
                        else
                            frameChat.Status = StatusMensagem.Enviada;
                    }

                    if (frameChat.Status != StatusMensagem.Erro)
                        frameChat.Status = frameChat.EhMensagemUsuario ? StatusMensagem.Lida : (StatusMensagem?) null;

                    return frameChat;
                });

                // Mensagens is bound to the UI, so it is changed only on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // A divider already at the top of the list is removed before the new page is
                    // placed in front of it.
                    if (Mensagens.FirstOrDefault()?.EhDivisoria ?? false)
                    {
                        Mensagens.RemoveAt(0);
                    }

                    // Frames with blank text are dropped unless they are dividers; PrependRange
                    // puts the page ahead of the items already shown.
                    Mensagens.PrependRange(listaGrupo.Where(msg => msg.EhDivisoria || !string.IsNullOrWhiteSpace(msg.Mensagem)));
                });

                // Counts from the raw history rather than the filtered frames, so messages dropped
                // for blank text still advance the offset.
                UltimoIndexCarregado += mensagens.Where(msg => !msg.AddDivisoria).Count();
            });
        }

        private Task MonteMensagemPrivada()
        {
            // Loads the contact's photo into the cell only if it has none yet; the header then
            // shows the photo when present and the font icon otherwise.
            if (CelulaContato.Imagem == null)
                CelulaContato.CarregueFotoDoUsuario();

            var usuario = CelulaContato.Contato as Usuario;
            // The subtitle is the user's formatted position, looked up by code; it is null if the
            // lookup finds nobody.
            var cargo = ServicoDeUsuario.ObtenhaUsuario(usuario.Codigo)?.CargoFormatado;
            MostraFotoPick = CelulaContato.Imagem != null;
            Imagem = CelulaContato.Imagem;
            MostraFotoFA = !MostraFotoPick;
            IconeFrame = CelulaContato.IconeFrame;
            ShowUsuarioOnline = usuario.OnLine;
            SubtituloContato = cargo;
            // An online contact gets no margin; an offline one has its name shifted 3 units left.
            if (usuario.OnLine)
            {
                MargemContatoNome = new Thickness(0);
            }
            else
            {
                MargemContatoNome = new Thickness(-3, 0, 0, 0);
            }

            return Task.Run(() =>
            {
                ServicoDeMsgPrivada.AtualizeTodasMensagensVisualizadasTelaChatAsync(usuario.Codigo);
                CentralDeEventos.LanceEventoItemNaoVisualizado(Enumeradores.Menu.Contatos);
                MenuPrincipalViewModel.ReloadQtdDeMensagens();
                var mensagens = ServicoDeMsgPrivada.ObtenhaHistoricoMsg(usuario.Codigo, UltimoIndexCarregado, 20);
                // Same mapping as the group version, but without sender names, and the computed
                // status is kept as is.
                var listaUsuario = mensagens.Select(msg =>
                {
                    if (msg.AddDivisoria)
                        return new FrameChat
                        {
                            EhDivisoria = true,
                            DataDivisoria = UtilString.FormataData(msg.DataLocal, false, true)
                        };

                    var frameChat = new FrameChat
                    {
                        CodigoAbsMensagem = msg.CodigoAbs,
                        CodigoInternoMensagem = msg.CodigoInterno,
                        Hora = UtilString.FormataHora(msg.DataRemetente.TimeOfDay),
                        Mensagem = msg.MsgTexto,
                        EhMensagemUsuario = msg.CodigoDe == UtilAmbiente.UserLogado.Codigo
                    };
                    if (frameChat.EhMensagemUsuario)
                    {
                        if (msg.Visualizada)
                            frameChat.Status = StatusMensagem.Lida;
                        else if (msg.EntregueDestino)
                            frameChat.Status = StatusMensagem.Recebida;
                        else if (msg.ErroNoEnvio)
                            frameChat.Status = StatusMensagem.Erro;
                        else
                            frameChat.Status = StatusMensagem.Enviada;
                    }

                    return frameChat;
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    var mensagem = Mensagens.FirstOrDefault();
                    if (mensagem != null && mensagem.EhDivisoria)
                    {
                        Mensagens.RemoveAt(0);
                    }

                    Mensagens.PrependRange(listaUsuario.Where(msg => msg.EhDivisoria || !string.IsNullOrWhiteSpace(msg.Mensagem)));
                });

                // Dividers are excluded from the count, as in the group load.
                UltimoIndexCarregado += mensagens.Where(msg => !msg.AddDivisoria).Count();
            });
        }

        /// <summary>
        /// Blocks a second send while one is being set up.
        /// </summary>
        private bool enviandoMsg;

        private void AcaoEnviarMensagem()
        {
            // Text that is empty or only whitespace is ignored; otherwise the untrimmed text is
            // what gets sent.
            if (enviandoMsg || string.IsNullOrEmpty(MensagemUsuario?.Trim()))
                return;

            // Without a SignalR connection the user is alerted and the typed text is kept in the
            // box.
            if (!CydaTro.SignalR.SignalRCliente.SignalR.Conectado)
            {
                UtilDisplayAlert.DisplayAlertOk(
                    "Para enviar mensagens é preciso estar conectado ao servidor Velnevia. Verifique sua conexão com a " +
                    "internet e tente novamente.",
                    false);
                return;
            }

            enviandoMsg = true;
            try
            {
                // One timestamp serves both the displayed time and the locally saved record.
                var agora = UtilData.Now();
                FrameChat frameMensagem = new FrameChat
                {
                    Hora = UtilString.FormataHora(agora.TimeOfDay),
                    Mensagem = MensagemUsuario,
                    Status = StatusMensagem.Enviada,
                    EhMensagemUsuario = true
                };
                
                if (CelulaContato.TipoContato == EnumTipoContato.Usuario)
                {
                    // Saving locally first gives the frame its internal code before the server has
                    // replied.
                    var mensagemPrivada = SalveMsgPrivadaLocal(frameMensagem.Mensagem, agora);
                    frameMensagem.CodigoInternoMensagem = mensagemPrivada.CodigoInterno;
                
                    // Not awaited: the server's absolute code is written to the frame on the main
                    // thread, and a returned 0 counts as a failed send and triggers the
                    // no-connection alert.
                    Task.Run(async () =>
                    {
                        var codAbsMsgPrivada = await ServicoDeMensagemPrivada.ObtenhaServico().EnvieMsgPrivadaAsync(mensagemPrivada);
                        Device.BeginInvokeOnMainThread(() => frameMensagem.CodigoAbsMensagem = codAbsMsgPrivada);
                        if (codAbsMsgPrivada == 0)
                            ExibaMensagemSemConexao();
                    });
                }
                else
                {
                    var mensagemGrupo = SalveMsgGrupoLocal(frameMensagem.Mensagem, agora);
                    frameMensagem.CodigoInternoMensagem = mensagemGrupo.CodigoInterno;
                    
                    Task.Run(async () =>
                    {
                        var codAbsMsgGrupo = await ServicoDeMensagemGrupo.ObtenhaServico().EnvieMensagemGrupoAsync(mensagemGrupo);
                        Device.BeginInvokeOnMainThread(() => frameMensagem.CodigoAbsMensagem = codAbsMsgGrupo);
                        if (codAbsMsgGrupo == 0)
                            ExibaMensagemSemConexao();
                    });
                }
                // The frame appears at once with status Enviada, and the input box is cleared.
                Mensagens.Add(frameMensagem);
                MensagemUsuario = string.Empty;
            }
            catch (Exception ex)
            {
                // Errors from the local save or frame setup are shown on screen; execution
                // continues after the catch, so the flag is still cleared.
                ex.MostreExTela();
            }

            // Cleared once the synchronous part is done; the background send may still be running.
            enviandoMsg = false;
        }

        private async void ExibaMensagemSemConexao()
        {
            await UtilDisplayAlert.DisplayAlertOk(
                "Não foi possível enviar a mensagem. Verifique sua conexão com a internet e tente novamente",
                false);
        }

        /// <summary>
        /// Builds an outgoing record from the logged-in user to the contact's code, with zero codes
        /// that are filled in later; the internal code returned by the local save is written back
        /// before the record is returned.
        /// </summary>
        private MensagemPrivada SalveMsgPrivadaLocal(string Msg, DateTime dataEnvio)
        {
            long codContato;
            if (CelulaContato.TipoContato == EnumTipoContato.Grupo)
            {
                codContato = (CelulaContato.Contato as Grupo).Codigo;
            }
            else
            {
                codContato = (CelulaContato.Contato as Usuario).Codigo;
            } 
            
            MensagemPrivada mensagemPrivada = new MensagemPrivada(0, UtilAmbiente.UserLogado.Codigo, codContato, 0, 
                dataEnvio, dataEnvio, DateTime.MinValue, DateTime.MinValue, dataEnvio, false, false, false, true, 
                Msg, "", false);
            int codigoInterno = ServicoDeMensagemPrivada.ObtenhaServico().SalveMsgPrivada(mensagemPrivada);
            mensagemPrivada.CodigoInterno = codigoInterno;
            return mensagemPrivada;
        }

        private MensagemGrupo SalveMsgGrupoLocal(string Msg, DateTime dataEnvio)
        {
            var grupo = CelulaContato.Contato as Grupo;
            // The group's recipient codes are stored in the message at save time.
            var codParticipantes = ServicoDeMensagemGrupo.ObtenhaServico().ObtenhaUsersEnvio(grupo.Codigo);
            MensagemGrupo mensagemGrupo = new MensagemGrupo(0, UtilAmbiente.UserLogado.Codigo, grupo.Codigo, 0, 
                UtilData.Now(), UtilData.Now(), DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, false, false, false, 
                true, Msg, "", codParticipantes);
            int codigoInterno = ServicoDeMensagemGrupo.ObtenhaServico().SalveMensagem(mensagemGrupo);
            mensagemGrupo.CodigoInterno = codigoInterno;
            return mensagemGrupo;
        }

        /// <summary>
        /// Shows the message only when its sender is the open contact, and notifies the server that
        /// it was viewed before adding it; returns the contact, or null if the contact is not a
        /// user.
        /// </summary>
        private async Task<Usuario> TrateMensagemDeContatoRecebidaAsync(MensagemPrivada mensagemPrivada)
        {
            var usuario = CelulaContato.Contato as Usuario;

            if (mensagemPrivada.CodigoDe == usuario?.Codigo)
            {
                var mensagemRecebida = new FrameChat
                {
                    CodigoAbsMensagem = mensagemPrivada.CodigoAbs,
                    CodigoInternoMensagem = mensagemPrivada.CodigoInterno,
                    Mensagem = mensagemPrivada.MsgTexto,
                    Hora = UtilString.FormataHora(mensagemPrivada.DataRemetente.TimeOfDay),
                    Status = null,
                    EhMensagemUsuario = false
                };
                await ServicoDeMensagemPrivada.ObtenhaServico().NotifiqueMensagemTextoPrivadaVisualizadaAsync(
                    mensagemPrivada.CodigoAbs,
                    mensagemPrivada.CodigoDe,
                    UtilData.Now());
                Mensagens.Add(mensagemRecebida);
            }

            return usuario;
        }

        /// <summary>
        /// Shows the message only when it belongs to the open group, naming the sender by lookup;
        /// after adding it, every message in the group is marked viewed.
        /// </summary>
        private Grupo TrateMensagemDeGrupoRecebida(MensagemGrupo msgGrupo)
        {
            var grupo = CelulaContato.Contato as Grupo;

            if (msgGrupo.CodigoGrupo == grupo?.Codigo)
            {
                var user = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(msgGrupo.CodigoDe);
                var mensagemRecebida = new FrameChat
                {
                    CodigoAbsMensagem = msgGrupo.CodigoAbs,
                    CodigoInternoMensagem = msgGrupo.CodigoInterno,
                    NomeContato = user?.Nome,
                    Mensagem = msgGrupo.MsgTexto,
                    Hora = UtilString.FormataHora(msgGrupo.DataRemetente.TimeOfDay),
                    Status = null,
                    EhMensagemUsuario = false
                };
                Mensagens.Add(mensagemRecebida);
                ServicoDeMensagemGrupo.ObtenhaServico().AtualizeTodasMensagensVisualizadasTelaChatAsync(msgGrupo.CodigoGrupo);
            }

            return grupo;
        }

        /// <summary>
        /// Required by INavegacaoView; it does nothing here.
        /// </summary>
        public void Reload(Reload r, object o)
        {
        }
    }
}
