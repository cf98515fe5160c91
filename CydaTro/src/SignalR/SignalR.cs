/*
 * Wraps one SignalR client connection. ConecteAsync stops any connection that is not fully
 * disconnected, builds a new HubConnection on UtilAmbiente.UrlSignalR, subscribes its lifecycle
 * events, creates the hub proxy, hands it to SignalRServer to configure, and then starts it.
 * Reconnecting, reconnected and closed events go to the SignalRConexao instance. Every state
 * change updates Conectado and is broadcast through MessagingCenter.
 */
using System;
using System.Threading.Tasks;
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

        public SignalR()
        {
            SignalrServer = new SignalRServer();
            SignalRConexao = new SignalRConexao();
        }

        public bool Conectado { get; private set; }
        public static TimeSpan TimeoutWaitDefault => TimeSpan.FromSeconds(120);

        public void Desconecte()
        {
            try
            {
                // Stop waits at most five seconds, and any exception is swallowed so that
                // ConecteAsync can go on to build a fresh connection.
                Hub.Stop(TimeSpan.FromSeconds(5));
            }
            catch { }
        }

        /// <summary>
        /// A connection that is not connected (closed, or still trying to reconnect) is stopped and
        /// a new one is made on the current address, with its handlers, and started.
        /// </summary>
        public async Task ConecteAsync()
        {
            if (Hub != null && Hub.State != ConnectionState.Disconnected)
                Desconecte();

            ConfigureSignalR();
            await Hub.Start();
            // This is the state right after Start completes; any later change reaches Conectado
            // through Hub_StateChanged.
            Conectado = Hub.State == ConnectionState.Connected;
        }

        void ConfigureSignalR()
        {
            Hub = new HubConnection(UtilAmbiente.UrlSignalR);
            // Handlers and the proxy are attached before Start, so the first state transitions are
            // reported and server calls are already wired when the connection opens.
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
            Conectado = obj.NewState == ConnectionState.Connected;
            // The cast goes by numeric value, so each SignalRState member is the one whose integer
            // matches the ConnectionState value.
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
