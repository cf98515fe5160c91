/*
 * Lets the user build a list of email recipients as tags and hands them back to the caller through
 * Retorno. The constructor copies the suggestions. PosConstrutorAsync, which needs Navegacao
 * already set, turns them into editable tags, sets the back action and picks the second button's
 * command from the button text. AcaoSelecionar checks typed input, splitting comma-separated
 * lists, and adds each address through AddEmail, while ItemExcluido removes a tag. Back and send
 * each pass a list to Retorno before VelneviaNavegacao.Voltar leaves the screen.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using QuaroTro.UtilUx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.ViewModelComponente
{
    public class SelecaoDestinatariosViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Compared against Navegacao.TextoSegundoBotao in AtribuiAcaoSegundoBotao, so the shown
        /// text decides which command the button runs.
        /// </summary>
        public const string NomeBotaoSelecionar = "Selecionar";
        public const string NomeBotaoEnviar = "Enviar";

        public ObservableCollection<TagGenerica> ListaDestinatarios { get; set; }
        public Command ItemExcluido { get; }

        /// <summary>
        /// A new Command is built on each read; AcaoSelecionar receives the button's parameter as
        /// the typed text.
        /// </summary>
        private Command ComandoSelecionar => new Command(AcaoSelecionar);

        private Command ComandoEnviar => new Command(AcaoEnviar);

        private string _novoDestinatario;

        private bool _showInfo;

        /// <summary>
        /// Filled only in the constructor and read only by PosConstrutorAsync.
        /// </summary>
        private List<string> Sugestoes = new List<string>();

        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Receives the addresses on send, or an empty list on back or on failure.
        /// </summary>
        public Action<List<string>> Retorno { get; set; }

        public Action LimpaCampoTexto { get; set; }

        public string NovoDestinatario
        {
            get { return _novoDestinatario; }
            set { SetProperty(ref _novoDestinatario, value); }
        }

        public bool ShowInfo
        {
            get { return _showInfo; }
            set { SetProperty(ref _showInfo, value); }
        }

        public SelecaoDestinatariosViewModel(List<string> sugestoesEmail)
        {
            // List.AddRange throws ArgumentNullException on a null argument, so callers must pass
            // at least an empty list.
            Sugestoes.AddRange(sugestoesEmail);
            ListaDestinatarios = new ObservableCollection<TagGenerica>();
            ItemExcluido = new Command(AcaoItemExcluido);
        }

        public async Task PosConstrutorAsync()
        {
            // The info hint shows only when no suggestions were given.
            ShowInfo = !Sugestoes.Any();
            // Each tag keeps the address in ObjetoGenerico, which AcaoEnviar reads back when
            // sending.
            await ListaDestinatarios.AddRangeAsync(Sugestoes.Select(s => new TagGenerica { Descricao = s, HabilitaEdicao = true, ObjetoGenerico = s }));

            // Going back returns an empty list, so the caller can tell it from a send.
            Navegacao.AcaoVoltar = (b) =>
            {
                Retorno?.Invoke(new List<string>());
                VelneviaNavegacao.Voltar();
            };

            // Without suggestions, TextoSegundoBotao keeps whatever value it already holds.
            if (Sugestoes.Any())
            {
                Navegacao.TextoSegundoBotao = NomeBotaoEnviar;
            }

            // Must run after the button text is chosen, since the command is picked from that
            // text; any other text leaves no second button.
            AtribuiAcaoSegundoBotao();
        }

        /// <summary>
        /// Public, so it can be called again after the button text changes, to rebind the matching
        /// command.
        /// </summary>
        public void AtribuiAcaoSegundoBotao()
        {
            switch (Navegacao.TextoSegundoBotao)
            {
                case NomeBotaoSelecionar:
                    Navegacao.SegundoBotao = ComandoSelecionar;
                    break;
                case NomeBotaoEnviar:
                    Navegacao.SegundoBotao = ComandoEnviar;
                    break;
                default:
                    Navegacao.SegundoBotao = null;
                    break;
            }
        }

        private void AcaoItemExcluido(object itemExcluido)
        {
            if (itemExcluido is TagGenerica t)
            {
                ListaDestinatarios.Remove(t);
                // Shows the info hint again once the last tag is removed.
                ShowInfo = !ListaDestinatarios.Any();
            }
        }

        private void AcaoSelecionar(object parametro)
        {
            if (parametro is string destinatario)
            {
                destinatario = destinatario.Trim();
                var emails = destinatario.Split(',');
                if (emails.Length > 1)
                {
                    foreach (var email in emails)
                    {
                        if (UtilEmail.ValidaEnderecoEmail(email.Trim()))
                            AddEmail(email.Trim());
                    }
                    return;
                }
                // Input with no comma goes whole to AddEmail, which shows an alert if the address
                // is invalid.
                AddEmail(destinatario);
            }
        }

        /// <summary>
        /// async void, so the calls from the loop in AcaoSelecionar are not awaited and each one
        /// runs on its own.
        /// </summary>
        private async void AddEmail(string destinatario)
        {
            if (!UtilEmail.ValidaEnderecoEmail(destinatario))
            {
                await UtilDisplayAlert.DisplayAlertOk("Insira um endereço de email válido");
                return;
            }

            // Duplicates are not filtered here.
            await ListaDestinatarios.AddSafeAsync(new TagGenerica { Descricao = destinatario, HabilitaEdicao = true, ObjetoGenerico = destinatario });
            // After a successful add the list is never empty, so this hides the hint.
            ShowInfo = !ListaDestinatarios.Any();
            // Lets the view clear its text entry, but only after an address was accepted.
            LimpaCampoTexto?.Invoke();
        }

        private void AcaoEnviar()
        {
            try
            {
                if (ListaDestinatarios.Count == 0)
                {
                    // The alert is not awaited, so the method returns while it is still shown.
                    UtilDisplayAlert.DisplayAlertOk("É necessário ter ao menos 1 email selecionado para envio.");
                    return;
                }
                // Null tags or null values become null entries in the returned list rather than
                // being dropped.
                var emails = ListaDestinatarios?.Select(d => d?.ObjetoGenerico?.ToString());
                Retorno?.Invoke(emails?.ToList() ?? new List<string>());
                VelneviaNavegacao.Voltar();
            }
            catch
            {
                // Any failure still returns an empty list and leaves the screen.
                Retorno.Invoke(new List<string>());
                VelneviaNavegacao.Voltar();
            }
        }

        /// <summary>
        /// Empty, so reload requests change nothing on this screen.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o) { }
    }
}
