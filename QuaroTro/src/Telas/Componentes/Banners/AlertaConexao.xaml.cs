/*
 * Shows a banner whose text and visibility reflect the connection: lack of internet access takes
 * priority, then any sync state other than Connected, and otherwise the banner hides. It
 * re-evaluates when connectivity changes and when the view is attached to a parent, and it makes
 * every UI update on the main thread.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.Banners
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertaConexao : ContentView
    {
        private Enumeradores.SignalRState _signalRState;
        
        void SetMensagem(string value) => txtMensagem.Text = value;

        public AlertaConexao()
        {
            InitializeComponent();

            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            AtualizarStatusConexao();
        }

        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e) => 
            AtualizarStatusConexao();

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Unsubscribing first keeps re-parenting from adding a duplicate handler, and a null
            // Parent leaves the handler detached so the static event stops calling this view.
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;

            if (Parent != null)
            {
                Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
                AtualizarStatusConexao();
            }
        }

        /// <summary>
        /// Builds a handler that records the latest sync state; while offline it only stores the
        /// state, because the offline message takes priority anyway.
        /// </summary>
        Action<CydaTro.SignalR.SignalR, Enumeradores.SignalRState> SignalRStateChanged() =>
            (sender, signalRState) =>
            {
                _signalRState = signalRState;

                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    return;

                AtualizarStatusConexao();
            };

        void AtualizarStatusConexao()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                ExibirAlerta("Sem conexão com a internet");
                return;
            }

            if (_signalRState != Enumeradores.SignalRState.Connected)
            {
                ExibirAlerta("O sincronismo automático pode apresentar instabilidade");
                return;
            }

            OcultarAlerta();
        }

        /// <summary>
        /// Connectivity callbacks may arrive off the UI thread, so the text and visibility are set
        /// through the main thread.
        /// </summary>
        void ExibirAlerta(string mensagem) =>
            MainThread.BeginInvokeOnMainThread(() =>
            {
                SetMensagem(mensagem);
                IsVisible = true;
            });

        void OcultarAlerta() =>
            MainThread.BeginInvokeOnMainThread(() =>
            {
                SetMensagem(String.Empty);
                IsVisible = false;
            });
    }
}
