using System;
using Microsoft.AspNet.SignalR.Client;
using Xamarin.Forms;

namespace CydaTro.SignalR
{
    public class SignalR
    {
        public HubConnection Hub { get; set; }
        public IHubProxy Proxy { get; set; }
        private SignalRServer SignalrServer { get; set; }
        private SignalRConexao SignalRConexao { get; set; }

        public SignalR() { }

        public bool Conectado { get; }
        public static TimeSpan TimeoutWaitDefault => TimeSpan.FromSeconds(120);

        public void Desconecte()
        {
            try
            {
                Hub.Stop(TimeSpan.FromSeconds(5));
            }
            catch { }
        }

        /// <summary>
        /// The proxy hub name must match the server hub exactly.
        /// </summary>
        void ConfigureSignalR()
        {
            Hub = new HubConnection(UtilAmbiente.UrlSignalR);
            // Applies the same 120 s default that callers use for invoke timeouts.
            Hub.TransportConnectTimeout = TimeoutWaitDefault;
            Hub.Reconnected += Hub_Reconnected;
            Hub.Reconnecting += Hub_Reconnecting;
            Hub.Closed += Hub_Closed;
            Hub.StateChanged += Hub_StateChanged;

            Proxy = Hub.CreateHubProxy("VelneviaHub");
            SignalrServer.Configure(Proxy);
        }

        private void Hub_StateChanged(StateChange obj)
        {
            // The cast assumes SignalRState has the same numeric values as the client library's
            // ConnectionState.
            MessagingCenter.Send<SignalR, Enumeradores.SignalRState>(this, "SignalRState", (Enumeradores.SignalRState)obj.NewState);
        }

        private void Hub_Reconnecting()
        {
            SignalRConexao.TrateReconectando();
        }

        private void Hub_Closed()
        {
            SignalRConexao.TrateSemConexao();
        }

        private void Hub_Reconnected()
        {
            SignalRConexao.TrateReconectado();
        }
    }
}
