/*
 * Code-behind for the chat screen. The constructor sets the static AtualizeStatusMensagem to
 * forward status changes to the message list. It also scrolls the list to the height of its
 * message stack whenever the entry adjusts for the keyboard. For group contacts, tapping the
 * contact header opens the participants page, with a flag that blocks repeated pushes. A swipe
 * refresh loads more messages and reports how many were added.
 */
using QuaroTro.EnumForms;
using QuaroTro.Telas.ViewModels.Conversa;
using QuaroTro.Util;
using CydaTro.Objetos;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Conversa
{
    public partial class ConversaView : ContentView
    {
        private ConversaViewModel ViewModel => BindingContext as ConversaViewModel;
        private readonly double ContainerYOriginal;

        #region Acessos Estáticos

        /// <summary>
        /// This is static and replaced by each new ConversaView, so status updates reach the most
        /// recently constructed instance.
        /// </summary>
        public static Action<long, long, StatusMensagem> AtualizeStatusMensagem { get; set; }

        #endregion

        public ConversaView()
        {
            InitializeComponent();

            ContainerYOriginal = ctnEntChat.Y;

            AtualizeStatusMensagem = (codigoAbs, codigoInterno, status) =>
            {
                // A message is identified by both codes passed along with its new status.
                lstMensagens.AtualizeStatus(codigoAbs, codigoInterno, status);
            };

            // The focus and keyboard height values are ignored, and the list always scrolls to its
            // full stack height.
            entChat.OnReajusteTela = (focus, keyboardHeight) => 
            {
                lstMensagens.OnScrollMensagens(lstMensagens.AlturaDaPilhaDeMensagens);
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Only group contacts get the tap on the contact header; for other types nothing is
            // attached.
            if (ViewModel.CelulaContato.TipoContato == EnumTipoContato.Grupo)
            {
                var grupo = ViewModel.CelulaContato.Contato as Grupo;
                dadosContato.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                    {
                        // The flag blocks further taps while the push is being awaited, so the
                        // participants page is not pushed twice.
                        if (!processandoPush)
                        {
                            processandoPush = true;
                            await VelneviaNavegacao.PushNavegacao<ParticipantesViewModel, ParticipantesView>(true, grupo);
                            processandoPush = false;
                        }
                    })
                });
            }
        }

        private int LstMensagens_SwipeRefresh(Componentes.Forms.VelneviaChatList sender)
        {
            // The result is how far UltimoIndexCarregado moved during the call; for example, 20
            // before and 40 after returns 20.
            var ultimoIndex = ViewModel.UltimoIndexCarregado;
            ViewModel.ObtenhaLista();
            var diff = ViewModel.UltimoIndexCarregado - ultimoIndex;
            return diff;
        }

        private bool processandoPush = false;
    }
}
