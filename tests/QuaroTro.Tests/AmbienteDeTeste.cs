using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CydaTro;
using Xunit;

namespace QuaroTro.Tests
{
    // What the tests share: a temporary data folder, the server stand-in on a free port with every
    // setting pointed at it, the app's database, and Xamarin.Forms on a UI loop of the Android stand-in.
    public static class AmbienteDeTeste
    {
        private static Thread threadDaUi;

        public static string NovaPasta()
        {
            var pasta = Path.Combine( Path.GetTempPath(), "quarotro-teste-" + Guid.NewGuid().ToString( "N" ) );
            Directory.CreateDirectory( pasta );
            return pasta;
        }

        public static int PortaLivre()
        {
            var l = new TcpListener( IPAddress.Loopback, 0 );
            l.Start();
            var porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        public static async Task<Servidor.Execucao> InicieServidor( string pasta )
        {
            Servidor.Execucao servidor = null;
            var portaMqtt = 0;
            // A port found free can still be taken, by another run on the machine or an outgoing connection, before this server
            // binds it: then other ports.
            for( var tentativa = 1; servidor == null; tentativa++ )
            {
                portaMqtt = PortaLivre();
                try
                {
                    servidor = await Servidor.Program.Inicie( PortaLivre(), portaMqtt, Path.Combine( pasta, "servidor" ) );
                }
                catch( Exception ex ) when( tentativa < 3 && (ex is SocketException || ex is IOException) )
                {
                }
            }
            Environment.SetEnvironmentVariable( "QUAROTRO_URL_SOAP", servidor.Url + "/Velnevia_WebService.asmx" );
            Environment.SetEnvironmentVariable( "QUAROTRO_URL_ARQUIVOS", servidor.Url + "/arquivos/" );
            Environment.SetEnvironmentVariable( "QUAROTRO_URL_GPS", servidor.Url + "/default/app-envia-salve-posicao" );
            Environment.SetEnvironmentVariable( "QUAROTRO_URL_NOTIFICACOES", servidor.Url + "/default/garantia-de-entrega-busca-notificacao-nao-enviada" );
            Environment.SetEnvironmentVariable( "QUAROTRO_URL_ANEXOS", servidor.Url + "/tarefas/quantidade-anexos/" );
            Environment.SetEnvironmentVariable( "QUAROTRO_URL_EVENTOS", servidor.Url + "/default/get-sigma-events" );
            Environment.SetEnvironmentVariable( "QUAROTRO_URL_SIGNALR", servidor.Url + "/" );
            Environment.SetEnvironmentVariable( "QUAROTRO_MQTT_HOST", "127.0.0.1" );
            Environment.SetEnvironmentVariable( "QUAROTRO_MQTT_PORTA", portaMqtt.ToString() );
            return servidor;
        }

        /// <summary>The app's data folder and a fresh database in it, as the start creates them.</summary>
        public static void PrepareApp( string pasta )
        {
            var app = Path.Combine( pasta, "app" );
            Directory.CreateDirectory( app );
            Android.Hospedeiro.Inicie( app );
            UtilBD.ArquivoBDFull = Path.Combine( app, "app.db3" );
            AppDb.dbProvider.Start();
            UtilDiretorio.DiretorioRaiz = app;
            UtilBD.CrieBanco();
            // A fresh process: the sync's five-minute gate open (a start-up test leaves it stamped and its 30-second
            // timer running, so a sync may also start in the background: checks of what a sync sent wait for it).
            typeof( UtilSync ).GetField( "_ultimaExecucao", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).SetValue( null, DateTime.MinValue );
            // and its Android environment not started yet (MainActivity starts it again, its DB in the new folder).
            UtilAmbienteAndroid.IniciouAmbiente = false;
            // and a phone with no position yet (a fix an earlier test gave stays as Android's last known location, which a
            // listener that starts gets first: at task 4's address, it registered an arrival there in a later test).
            typeof( Android.Hospedeiro ).GetProperty( "Posicao", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).SetValue( null, null );
            // and no SignalR connection (an earlier start's may still be open, or reconnecting to its stopped server).
            CydaTro.SignalR.SignalRCliente.Desconecte();
            // nor a camera or gallery pick left open by an earlier test's dead process, which blocks every new pick
            // and would take the next photo the phone hands over.
            Pacotes.Telefone.EntregueFoto( null );
            typeof( UtilPick ).GetField( "isPickingImagem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).SetValue( null, false );
            // Uploads go out through the hook UtilAmbienteAndroid wires to AmbienteForms.UploadAsync (a PUT of the
            // file to the pre-signed URL); neither is in the build yet, so the same PUT is wired here.
            CentralDeEventos.Upload = async ( url, arquivo ) =>
            {
                using( var http = new System.Net.Http.HttpClient() )
                    return (await http.PutAsync( url, new System.Net.Http.StreamContent( arquivo ) )).IsSuccessStatusCode;
            };
        }

        /// <summary>
        /// Xamarin.Forms started as MainActivity starts it, its main thread a UI loop of its own: again when the app's
        /// process died (an earlier test's crash ended the loop, and every wait on it would never end).
        /// </summary>
        public static void InicieForms()
        {
            if( threadDaUi?.IsAlive == true )
                return;
            threadDaUi = new Thread( Android.Hospedeiro.RodeLaco ) { IsBackground = true, Name = "UI" };
            threadDaUi.Start();
            NaUi( () => Xamarin.Forms.Forms.Init( null, null ) ).Wait();
        }

        /// <summary>Runs on the UI loop, as a tap would, and waits for it.</summary>
        public static Task NaUi( Action acao ) => NaUi( () => { acao(); return Task.CompletedTask; } );

        public static Task NaUi( Func<Task> acao )
        {
            var tcs = new TaskCompletionSource<bool>( TaskCreationOptions.RunContinuationsAsynchronously );
            Android.Hospedeiro.Poste( async () =>
            {
                try { await acao(); tcs.SetResult( true ); }
                catch( Exception ex ) { tcs.SetException( ex ); }
            } );
            return tcs.Task;
        }

        /// <summary>The server's data as it keeps it (a second connection to its SQLite file).</summary>
        public static Servidor.Banco BancoDoServidor( string pasta ) => new Servidor.Banco( Path.Combine( pasta, "servidor" ), null );

        /// <summary>
        /// Waits for work the app leaves running in the background (fire-and-forget uploads). A condition that reads a
        /// list while the UI loop fills it may throw meanwhile; only the last look lets its exception through.
        /// </summary>
        public static async Task<bool> Espere( Func<bool> condicao, int segundos = 15 )
        {
            for( var fim = DateTime.Now.AddSeconds( segundos ); DateTime.Now < fim; await Task.Delay( 50 ) )
            {
                try
                {
                    if( condicao() )
                        return true;
                }
                catch( Exception )
                {
                }
            }
            return condicao();
        }

        /// <summary>Runs what the app does while its SOAP server can't be reached (nothing listens on the address).</summary>
        public static async Task SemServidor( Func<Task> acao )
        {
            var url = Environment.GetEnvironmentVariable( "QUAROTRO_URL_SOAP" );
            Environment.SetEnvironmentVariable( "QUAROTRO_URL_SOAP", "http://127.0.0.1:" + PortaLivre() + "/Velnevia_WebService.asmx" );
            try { await acao(); }
            finally { Environment.SetEnvironmentVariable( "QUAROTRO_URL_SOAP", url ); }
        }

        /// <summary>What the app caught and kept (tbExcessao), to show beside a failed check.</summary>
        public static string Excessoes()
        {
            using( var db = new AppDb() )
                return string.Join( "\n", db.Query<CydaTro.Objetos.Excessao>( "select * from tbExcessao" ).Select( e => e.Ex ) );
        }

        public static Task<Enumeradores.RetornoLogin> Entre( string login, string senha ) =>
            CydaTro.WebServiceSoap.WebServiceLogin.EfetueLogin( login, UtilCriptografia.Criptografe( senha ), "aparelho-teste", "Fabricante-Modelo", "14" );

        /// <summary>
        /// Waits for the sync that runs in the background: a location request (an earlier test's start or a task change
        /// asks for one) syncs 15 s later (UtilGpsAndroid.SolicitePosicaoUserAssync), in whatever test runs then. While its
        /// FinalizeLoginAssync runs (EstaSync) a login's own returns at once and that one brings the login's data, and its
        /// UtilSync tasks send what is pending beside the test's own sync.
        /// </summary>
        public static Task<bool> FimDaSincronizacao() => Espere( () =>
        {
            try
            {
                var tarefas = (System.Collections.Generic.Dictionary<string, Task>)typeof( UtilSync ).GetField( "_tasks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).GetValue( null );
                return !CydaTro.WebServiceSoap.WebServiceLogin.EstaSync && (tarefas == null || tarefas.Values.All( t => t == null || t.IsCompleted ));
            }
            catch( InvalidOperationException )
            {
                return false;
            }
        }, 60 );
    }

    // A test of a logged-in user: its own data folder, its own server, the app's DB, the login done.
    public abstract class TesteComLogin : IAsyncLifetime
    {
        protected string pasta = AmbienteDeTeste.NovaPasta();
        protected Servidor.Execucao servidor;
        protected Servidor.Banco banco;

        protected virtual string Login => "tecnico";

        public async Task InitializeAsync()
        {
            servidor = await AmbienteDeTeste.InicieServidor( pasta );
            Xunit.Assert.True( await AmbienteDeTeste.FimDaSincronizacao() );
            AmbienteDeTeste.PrepareApp( pasta );
            Xunit.Assert.Equal( Enumeradores.RetornoLogin.Ok, await AmbienteDeTeste.Entre( Login, "senha123" ) );
            Xunit.Assert.True( await AmbienteDeTeste.FimDaSincronizacao() );
            banco = AmbienteDeTeste.BancoDoServidor( pasta );
        }

        public async Task DisposeAsync() => await servidor.DisposeAsync();
    }
}
