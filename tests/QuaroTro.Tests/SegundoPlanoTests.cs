using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.Content;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using Microsoft.Extensions.DependencyInjection;
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuaroTro.Droid;
using QuaroTro.Services;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Agenda.Relatorio;
using QuaroTro.Telas.Views.Notificacoes;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using QuaroTro.Util;
using Xamarin.Forms;
using Xunit;
using ZalsaTra;
using ZalsaTra.Servico;

namespace QuaroTro.Tests
{
    // What runs behind the screens, started as Android starts it (boot broadcast, push
    // intent, MainActivity with an intent or a saved state) against stubs/Servidor. Each test is a new start of
    // the app's process on a phone where "tecnico" logged in before.
    public class SegundoPlanoTests : IAsyncLifetime
    {
        private readonly string pasta = AmbienteDeTeste.NovaPasta();
        private Servidor.Execucao servidor;
        private readonly List<string> avisos = new List<string>();
        private readonly List<string> alertas = new List<string>();

        private void Avise( string t ) { lock( avisos ) avisos.Add( t ); }

        // Alerts are closed with their first button ("OK"), or "Não" when they ask.
        private void Alerte( Page p, Xamarin.Forms.Internals.AlertArguments a ) { lock( alertas ) alertas.Add( a.Message ); a.SetResult( a.Cancel == null ); }

        public async Task InitializeAsync()
        {
            servidor = await AmbienteDeTeste.InicieServidor( pasta );
            AmbienteDeTeste.InicieForms();
            Hospedeiro.Aviso += Avise;
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>( this, "Xamarin.SendAlert", Alerte );
        }

        public async Task DisposeAsync()
        {
            Hospedeiro.Aviso -= Avise;
            MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.AlertArguments>( this, "Xamarin.SendAlert" );
            // The process ends: the next start of the app starts its Android environment again.
            UtilAmbiente.UserLogado = null;
            UtilAmbienteAndroid.IniciouAmbiente = false;
            await servidor.DisposeAsync();
        }

        // The DB where the Android start opens it (the app's files folder) holds the login of an earlier run;
        // nothing of that run is left in memory.
        private async Task Partida()
        {
            AmbienteDeTeste.PrepareApp( pasta );
            UtilAmbiente.NumeroCompilacao = UtilApp.ObterNumeroVersaoApp();
            UtilBD.ArquivoBDFull = UtilDiretorioAndroid.ObtenhaDiretorioBDFull();
            AppDb.dbProvider.Start();
            UtilBD.CrieBanco();
            Assert.Equal( Enumeradores.RetornoLogin.Ok, await AmbienteDeTeste.Entre( "tecnico", "senha123" ) );
            UtilAmbienteAndroid.IniciouAmbiente = false;
            ServiceLocator.ServiceProvider = null;
            ZalsaTra.AmazonSns.ServicoSns.CriaNotificacaoServicoPrimeiroPlano = false;
            VelneviaServico.CriaNotificacaoServicoPrimeiroPlano = false;
        }

        // MainActivity made by Android (with the intent or saved state given), its OnCreate done.
        private static async Task AbraApp( Func<Android.App.Activity> criacao = null )
        {
            var anterior = Application.Current;
            await AmbienteDeTeste.NaUi( () => { (criacao ?? (() => Hospedeiro.InicieAtividade( typeof( MainActivity ) )))(); } );
            Assert.True( await AmbienteDeTeste.Espere( () => Application.Current is App && Application.Current != anterior ), AmbienteDeTeste.Excessoes() );
            await AmbienteDeTeste.NaUi( () => { Application.Current.MainPage.IsPlatformEnabled = true; } );
        }

        private static ContentView Topo()
        {
            var modal = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault();
            return (modal?.BindingContext as NavegacaoViewModel)?.Conteudo;
        }

        private bool Avisado( string texto ) { lock( avisos ) return avisos.Contains( texto ); }

        private bool Alertado( string trecho ) { lock( alertas ) return alertas.Any( a => a.Contains( trecho ) ); }

        // After a reboot no screen of the app is up, so the plain service start is refused: both boot
        // receivers fall back to foreground starts, and the push service shows the service notification.
        [Fact]
        public async Task ReinicioIniciaOServicoEmPrimeiroPlano()
        {
            await Partida();
            UtilAmbiente.UserLogado = null;

            Hospedeiro.Boot();

            Assert.True( await AmbienteDeTeste.Espere( () => Hospedeiro.ServicoEmPrimeiroPlano( typeof( BackgroundService ) ) ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => Avisado( "Notificação: Velnevia: Sincronizando em segundo plano" ) ) );
        }

        // After a reboot the app's process is new (no database path, no user in memory): the service the boot
        // receiver starts opens the database itself, finds the logged-in user, arms the tracking alarm again and
        // sets up the app's services, so the sync connects MQTT on the app's topic.
        [Fact]
        public async Task ReinicioNumProcessoNovoReativaORastreio()
        {
            await Partida();
            UtilAmbiente.UserLogado = null;
            UtilBD.ArquivoBDFull = null;
            UtilAlarme.ConfigurouAlarmeRastreio = false;

            Hospedeiro.Boot();

            Assert.True( await AmbienteDeTeste.Espere( () => UtilAlarme.ConfigurouAlarmeRastreio ) );
            Assert.True( UtilAmbiente.Logado, AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => ServiceLocator.ServiceProvider != null ), AmbienteDeTeste.Excessoes() );
            var mqtt = ServiceLocator.ServiceProvider.GetRequiredService<MqttService>();
            await UtilSync.SincronizeAsync( "teste" );
            await UtilSync.SincronizeAsync( "teste" );
            Assert.True( await AmbienteDeTeste.Espere( () => mqtt.IsConnected && mqtt.IsSubscribed( UtilAmbiente.UserLogado.CodigoAdm + "-" + UtilAmbiente.UserLogado.Codigo ) ), AmbienteDeTeste.Excessoes() );
        }

        // The app's start (a logged-in user, the app in front) starts the background service plainly.
        [Fact]
        public async Task PartidaDoAppIniciaOServico()
        {
            await Partida();

            await AbraApp();

            Assert.True( await AmbienteDeTeste.Espere( () => Hospedeiro.ServicoRodando( typeof( BackgroundService ) ) ), AmbienteDeTeste.Excessoes() );
            Assert.False( VelneviaServico.CriaNotificacaoServicoPrimeiroPlano );
        }

        // The sync connects the app to the broker on its own topics; a push there is processed and
        // answered on "geral" and "geral-push-return", and a new position goes out on "gpsdados".
        [Fact]
        public async Task MqttConectaNaSincronizacaoRecebePushEPublica()
        {
            await Partida();
            var publicadas = new List<string>();
            servidor.Mqtt.InterceptingPublishAsync += a => { lock( publicadas ) publicadas.Add( a.ApplicationMessage.Topic ); return Task.CompletedTask; };
            await AbraApp();
            Assert.True( await AmbienteDeTeste.Espere( () => ServiceLocator.ServiceProvider != null ) );
            var mqtt = ServiceLocator.ServiceProvider.GetRequiredService<MqttService>();
            var topico = UtilAmbiente.UserLogado.CodigoAdm + "-" + UtilAmbiente.UserLogado.Codigo;

            // Two runs of the sync timer: the first builds the client, the second connects it if the first did not.
            await UtilSync.SincronizeAsync( "teste" );
            await UtilSync.SincronizeAsync( "teste" );
            Assert.True( await AmbienteDeTeste.Espere( () => mqtt.IsConnected && mqtt.IsSubscribed( topico ) ), AmbienteDeTeste.Excessoes() );

            var cliente = new JObject { ["Codigo"] = 51, ["Nome"] = "Oficina Sul", ["Endereco"] = "Rua D, 4", ["Latitude"] = -23.5, ["Longitude"] = -46.6, ["ListaResponsaveis"] = new JArray( 101 ),
                ["Anexos"] = new JArray(), ["Anotacoes"] = new JArray(), ["Orcamentos"] = new JArray(), ["Contatos"] = new JArray() };
            var push = JObject.FromObject( new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.Cliente, 0, (int)Enumeradores.TipoAlteracao.Inclusao, 51, 0, 0, "", cliente ) );
            push["tipo"] = "push";
            // The app ignores a client change until the login's first client sync has ended (GerenteDeAlteracaoDeCliente):
            // that sync may still run in the background (the start's, when an earlier one held the login's).
            Assert.True( await AmbienteDeTeste.Espere( () => UtilAmbiente.Ambiente.SincronizouClientes ), AmbienteDeTeste.Excessoes() );
            await servidor.Mqtt.InjectApplicationMessage( new InjectedMqttApplicationMessage( new MqttApplicationMessageBuilder().WithTopic( topico ).WithPayload( push.ToString() ).Build() ) { SenderClientId = "servidor" } );

            Assert.True( await AmbienteDeTeste.Espere( () => ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 51L )?.Nome == "Oficina Sul" ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => { lock( publicadas ) return publicadas.Contains( "geral" ) && publicadas.Contains( "geral-push-return" ); } ) );

            // No working hours (the login's sync brings the seed's, then nothing brings them again): tracking runs at any time.
            Assert.True( await AmbienteDeTeste.Espere( () => UtilAmbiente.Ambiente.SincronizouCargaHoraria ), AmbienteDeTeste.Excessoes() );
            using( var db = new AppDb() )
                db.Execute( "DELETE FROM tbCargaHoraria" );
            await UtilGps.ProcesseAssync( new Gps( -23.61, -46.71, 10, DateTime.Now, false, 80, "gps", true, "Operadora" ), Enumeradores.OperacaoGps.AltaPrecisao );
            Assert.True( await AmbienteDeTeste.Espere( () => { lock( publicadas ) return publicadas.Contains( "gpsdados" ); } ), AmbienteDeTeste.Excessoes() );
        }

        // The phone's GPS goes on reporting the place until the app's request for positions is done.
        private static async Task Informe( Func<Task> pedir, double lat, double lon )
        {
            var pedido = pedir();
            for( var fim = DateTime.Now.AddSeconds( 90 ); !pedido.IsCompleted && DateTime.Now < fim; await Task.WhenAny( pedido, Task.Delay( 500 ) ) )
                Hospedeiro.EntreguePosicao( lat, lon );
            Assert.True( pedido.IsCompleted );
            await pedido;
        }

        // A fix about 1 km from the last one the GPS gave is kept and reaches the GPS API.
        [Fact]
        public async Task MudancaDeUmKmRastreadaSobe()
        {
            await Partida();
            await AbraApp();
            Assert.True( await AmbienteDeTeste.Espere( () => UtilAmbienteAndroid.IniciouAmbiente ), AmbienteDeTeste.Excessoes() );
            using( var db = new AppDb() )
                db.Execute( "DELETE FROM tbCargaHoraria" );
            await Informe( () => Geolocalizador.ObtenhaGeolocalizador().ObtenhaPosicaoAtualAsync(), -23.600, -46.70 );

            await Informe( () => Geolocalizador.ObtenhaGeolocalizador().ObtenhaPosicaoAtualAsync(), -23.609, -46.70 );

            var banco = AmbienteDeTeste.BancoDoServidor( pasta );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Liste<GpsSoap>().Any( g => g.CodigoUsuario == 101 && Math.Abs( g.Latitude + 23.609 ) < 0.0001 ) ), AmbienteDeTeste.Excessoes() );
        }

        // A tracked fix at a task with manual check-in, confirmed by the fixes the validation takes after it,
        // registers the arrival on the phone and on the server.
        [Fact]
        public async Task ChegadaPeloRastreio()
        {
            await Partida();
            await AbraApp();
            Assert.True( await AmbienteDeTeste.Espere( () => UtilAmbienteAndroid.IniciouAmbiente ), AmbienteDeTeste.Excessoes() );
            var fixo = new Gps( -23.5615, -46.6560, 5, DateTime.Now, false, 80, "gps", true, "" );

            await Informe( () => UtilGpsAndroid.ProcessePosicaoSafe( fixo, Enumeradores.ContextoValidacaoPosicaoSafe.Rastreio ), fixo.Latitude, fixo.Longitude );

            Assert.True( ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 4L ).RegistrouChegada, AmbienteDeTeste.Excessoes() );
            var banco = AmbienteDeTeste.BancoDoServidor( pasta );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Liste<Servidor.StatusTarefa>().Any( s => s.CodigoTarefa == 4 && s.CodigoStatus == (int)Enumeradores.StatusTarefa.Chegada ) ), AmbienteDeTeste.Excessoes() );
        }

        // The broker restarts (its sessions gone); the sync timer's runs connect the app again and it subscribes
        // its topic again, so a push there is still processed.
        [Fact]
        public async Task MqttAssinaDeNovoDepoisDoReinicioDoBroker()
        {
            await Partida();
            await AbraApp();
            Assert.True( await AmbienteDeTeste.Espere( () => ServiceLocator.ServiceProvider != null ) );
            var mqtt = ServiceLocator.ServiceProvider.GetRequiredService<MqttService>();
            var topico = UtilAmbiente.UserLogado.CodigoAdm + "-" + UtilAmbiente.UserLogado.Codigo;
            await UtilSync.SincronizeAsync( "teste" );
            await UtilSync.SincronizeAsync( "teste" );
            Assert.True( await AmbienteDeTeste.Espere( () => mqtt.IsConnected ), AmbienteDeTeste.Excessoes() );

            await servidor.Mqtt.StopAsync();
            Assert.True( await AmbienteDeTeste.Espere( () => !mqtt.IsConnected ) );
            var assinou = false;
            servidor.Mqtt.ClientSubscribedTopicAsync += a => { if( a.TopicFilter.Topic == topico ) assinou = true; return Task.CompletedTask; };
            await servidor.Mqtt.StartAsync();
            for( var fim = DateTime.Now.AddSeconds( 30 ); !assinou && DateTime.Now < fim; await Task.Delay( 200 ) )
                await UtilSync.SincronizeAsync( "teste" );
            Assert.True( assinou, AmbienteDeTeste.Excessoes() );

            var cliente = new JObject { ["Codigo"] = 52, ["Nome"] = "Oficina Leste", ["Endereco"] = "Rua E, 5", ["Latitude"] = -23.5, ["Longitude"] = -46.6, ["ListaResponsaveis"] = new JArray( 101 ),
                ["Anexos"] = new JArray(), ["Anotacoes"] = new JArray(), ["Orcamentos"] = new JArray(), ["Contatos"] = new JArray() };
            var push = JObject.FromObject( new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.Cliente, 0, (int)Enumeradores.TipoAlteracao.Inclusao, 52, 0, 0, "", cliente ) );
            push["tipo"] = "push";
            await servidor.Mqtt.InjectApplicationMessage( new InjectedMqttApplicationMessage( new MqttApplicationMessageBuilder().WithTopic( topico ).WithPayload( push.ToString() ).Build() ) { SenderClientId = "servidor" } );

            Assert.True( await AmbienteDeTeste.Espere( () => ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 52L )?.Nome == "Oficina Leste" ), AmbienteDeTeste.Excessoes() );
        }

        // The app dies while the camera of the task's photo screen is open; the next start reports the
        // interrupted capture to the crash service with its context, once.
        [Fact]
        public async Task FotoInterrompidaReportadaNaPartidaSeguinte()
        {
            await Partida();
            await AbraApp();
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            await AmbienteDeTeste.NaUi( () => new TarefaRelatorioFotoViewModel( tarefa ).NovaFoto.Execute( null ) );
            Assert.True( await AmbienteDeTeste.Espere( () => ContextoFoto.Get() != null ), AmbienteDeTeste.Excessoes() );

            var antes = Microsoft.AppCenter.Crashes.Crashes.Registrados.Count;
            UtilAmbienteAndroid.IniciouAmbiente = false;
            await AbraApp();

            Assert.True( await AmbienteDeTeste.Espere( () => Microsoft.AppCenter.Crashes.Crashes.Registrados.Skip( antes ).Any( e => e.Erro is QuaroTro.Recursos.FotoRelancaAppEx && e.Propriedades["Contexto"] == "Tarefa" ) ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => ContextoFoto.Get() == null ) );
            // The camera-or-gallery choice of the dead process goes with it.
            await AmbienteDeTeste.NaUi( () => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync() );
        }

        // Tapping a custom notification opens the app on the notifications screen and its link in the browser.
        [Fact]
        public async Task ToqueNaNotificacaoAbreNotificacoesEOLink()
        {
            await Partida();
            var n = ServicoDeNotificacaoMobile.Instancia.SalveNotificacao( new NotificacaoMobile { Tipo = Enumeradores.NotificacaoMobile.CustomNotificacaoVelnevia, DataCriacao = DateTime.Now, AgendadoPara = DateTime.Now,
                ShowNoMenuNotificacoes = true, ObjetoJson = new CustomNotificacaoVelnevia { Titulo = "Aviso", Texto = "Treinamento amanhã", Link = "https://exemplo.com/treinamento" }.ToJson() } );
            var intent = new Intent( Android.App.Application.Context, typeof( MainActivity ) ).PutExtra( "notificacao", JsonConvert.SerializeObject( n ) );

            await AbraApp( () => Hospedeiro.InicieAtividade( typeof( MainActivity ), intent ) );

            Assert.True( await AmbienteDeTeste.Espere( () => Topo() is NotificacoesView ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => Avisado( "Abrir: https://exemplo.com/treinamento" ) ) );
        }

        private static List<NotificacaoMobile> Listadas() => ServicoDeNotificacaoMobile.Instancia.ObtenhaNotificacoesToShow( 0 ).Values.SelectMany( l => l ).ToList();

        // A custom notification pushed by the server is kept for the notifications screen, shown by Android and counted.
        [Fact]
        public async Task NotificacaoDoServidorListadaEMostrada()
        {
            await Partida();
            await AbraApp();
            Assert.True( await AmbienteDeTeste.Espere( () => UtilAmbienteAndroid.IniciouAmbiente ), AmbienteDeTeste.Excessoes() );
            var aviso = new CustomNotificacaoVelnevia { Titulo = "Aviso", Texto = "Reunião às 8h", Link = "" };

            Hospedeiro.EntreguePush( JsonConvert.SerializeObject( new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.CustomNotificacaoMobileVelnevia, 0, 0, 0, 0, 0, "", aviso ) ) );

            Assert.True( await AmbienteDeTeste.Espere( () => Listadas().Any( n => n.Tipo == Enumeradores.NotificacaoMobile.CustomNotificacaoVelnevia && n.Texto == "Reunião às 8h" ) ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => Avisado( "Notificação: Aviso: Reunião às 8h" ) ) );
            // The menu the app holds ready for the next "Menu" counts it.
            Assert.True( await AmbienteDeTeste.Espere( () => ((MenuPrincipalViewModel)GerenciadorDeCache.Paginas.Obtenha<MenuPrincipalPage>().BindingContext).txtQtdeNotificacoes == "1" ) );
        }

        // A server change to a task's instructions becomes a notification of that task.
        [Fact]
        public async Task AlteracaoDaTarefaPeloServidorViraNotificacao()
        {
            await Partida();
            await AbraApp();
            Assert.True( await AmbienteDeTeste.Espere( () => UtilAmbienteAndroid.IniciouAmbiente ), AmbienteDeTeste.Excessoes() );

            Hospedeiro.EntreguePush( JsonConvert.SerializeObject( new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.Tarefa, 0, (int)Enumeradores.TipoAlteracao.Alteracao, 3, 0,
                (int)Enumeradores.CampoTarefa.Orientacao, "", new JObject { ["Orientacao"] = "Levar a escada grande" } ) ) );

            Assert.True( await AmbienteDeTeste.Espere( () => Listadas().Any( n => n.Tipo == Enumeradores.NotificacaoMobile.TarefaOrientacaoAlterada && n.Chave == 3 ) ), AmbienteDeTeste.Excessoes() );
        }

        // The notification Android shows carries itself in its tap action: a tap opens the notifications screen.
        [Fact]
        public async Task ToqueNaNotificacaoMostradaAbreNotificacoes()
        {
            await Partida();
            var n = ServicoDeNotificacaoMobile.Instancia.SalveNotificacao( new NotificacaoMobile { Tipo = Enumeradores.NotificacaoMobile.CustomNotificacaoVelnevia, DataCriacao = DateTime.Now, AgendadoPara = DateTime.Now,
                ShowNoMenuNotificacoes = true, ObjetoJson = new CustomNotificacaoVelnevia { Titulo = "Aviso", Texto = "Prova amanhã", Link = "" }.ToJson() } );
            await AmbienteDeTeste.NaUi( () => new QuaroTro.Droid.Alarmes.BroadcastAlarmeNotificacaoMobile().ProcesseNotificacao( n ) );

            await AbraApp( () => { Assert.NotNull( Hospedeiro.ToqueNotificacao( 1 ) ); return null; } );

            Assert.True( await AmbienteDeTeste.Espere( () => Topo() is NotificacoesView ), AmbienteDeTeste.Excessoes() );
        }

        // A notification whose time has passed is shown by Android at once, not as late again as it is overdue.
        [Fact]
        public async Task NotificacaoAtrasadaMostradaNaHora()
        {
            await Partida();
            var n = ServicoDeNotificacaoMobile.Instancia.SalveNotificacao( new NotificacaoMobile { Tipo = Enumeradores.NotificacaoMobile.CustomNotificacaoVelnevia, DataCriacao = DateTime.Now, AgendadoPara = DateTime.Now.AddMinutes( -1 ),
                ShowNoMenuNotificacoes = true, ObjetoJson = new CustomNotificacaoVelnevia { Titulo = "Aviso", Texto = "Reunião agora", Link = "" }.ToJson() } );

            new QuaroTro.Droid.Controladores.ControladorDeNotificacaoMobile().Notifique( n );

            Assert.True( await AmbienteDeTeste.Espere( () => Avisado( "Notificação: Aviso: Reunião agora" ) ), AmbienteDeTeste.Excessoes() );
        }

        // Android makes MainActivity again while the task's photo screen is open: the new App opens it
        // again and shows the "close other apps" tip.
        [Fact]
        public async Task FotoReabertaQuandoAndroidRecriaAAtividade()
        {
            await Partida();
            await AbraApp();
            var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa( 3L );
            await AmbienteDeTeste.NaUi( () => VelneviaNavegacao.PushNavegacao<TarefaRelatorioFotoViewModel, TarefaRelatorioFotoView>( true, new object[] { tarefa } ) );
            Assert.True( await AmbienteDeTeste.Espere( () => Topo() is TarefaRelatorioFotoView ), AmbienteDeTeste.Excessoes() );
            var foto = Topo();

            await AbraApp( () => Hospedeiro.Recrie( MainActivity.Activity ) );

            // Among the new App's screens (a start-up reminder may have come on top of it before).
            Assert.True( await AmbienteDeTeste.Espere( () => Application.Current.MainPage.Navigation.ModalStack.Any( m => (m.BindingContext as NavegacaoViewModel)?.Conteudo == foto ) ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => Alertado( "Feche todos os aplicativos" ) ) );
        }

        // A push saying the logged-in user was deleted logs off to the login page.
        [Fact]
        public async Task UsuarioExcluidoPeloServidorVoltaAoLogin()
        {
            await Partida();
            await AbraApp();
            Assert.True( await AmbienteDeTeste.Espere( () => UtilAmbienteAndroid.IniciouAmbiente ), AmbienteDeTeste.Excessoes() );

            var usuario = new JObject { ["Codigo"] = 101 };
            Hospedeiro.EntreguePush( JsonConvert.SerializeObject( new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.Usuario, 0, (int)Enumeradores.TipoAlteracao.Exclusao, 101, 0, 0, "", usuario ) ) );

            Assert.True( await AmbienteDeTeste.Espere( () => Application.Current.MainPage is LoginPage ), AmbienteDeTeste.Excessoes() );
            Assert.False( UtilAmbiente.Logado );
        }

        // A push asking another user of the team to log off leaves this device logged in.
        [Fact]
        public async Task LogoffDeOutroUsuarioNaoDesconectaEsteAparelho()
        {
            await Partida();
            await AbraApp();
            Assert.True( await AmbienteDeTeste.Espere( () => UtilAmbienteAndroid.IniciouAmbiente ), AmbienteDeTeste.Excessoes() );
            Assert.NotNull( ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario( 102 ) );

            var usuario = new JObject { ["Codigo"] = 102 };
            Hospedeiro.EntreguePush( JsonConvert.SerializeObject( new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.Usuario, 0, (int)Enumeradores.TipoAlteracao.Alteracao, 102, 0, 10, "", usuario ) ) );

            Assert.False( await AmbienteDeTeste.Espere( () => Application.Current.MainPage is LoginPage, 5 ), AmbienteDeTeste.Excessoes() );
            Assert.True( UtilAmbiente.Logado );
        }

        // A push asking for the device's database uploads it to the server's storage.
        [Fact]
        public async Task PedidoDoBancoPeloServidorEnviaOBanco()
        {
            await Partida();
            await AbraApp();
            Assert.True( await AmbienteDeTeste.Espere( () => UtilAmbienteAndroid.IniciouAmbiente ), AmbienteDeTeste.Excessoes() );
            var banco = AmbienteDeTeste.BancoDoServidor( pasta );
            var pastaDoBanco = UtilAmbiente.UserLogado.CodigoAdm + "/bdapp/";

            Hospedeiro.EntreguePush( JsonConvert.SerializeObject( new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.Solicitacao, 0, 0, 0, 0, 0, "", null ) ) );

            Assert.True( await AmbienteDeTeste.Espere( () => banco.ChavesDeArquivos( pastaDoBanco ).Any( c => c.EndsWith( ".db3" ) ) ), AmbienteDeTeste.Excessoes() );
            var arquivo = banco.ObtenhaArquivo( banco.ChavesDeArquivos( pastaDoBanco ).Single() );
            Assert.Equal( "SQLite format 3", System.Text.Encoding.ASCII.GetString( arquivo.Conteudo, 0, 15 ) );
        }
    }
}
