// Stand-in for the program's servers, on 127.0.0.1: the SOAP web service (/Velnevia_WebService.asmx), the file
// storage behind GetPreSignedUrl (/arquivos/...: PUT stores, GET returns), the HTTP APIs for GPS positions,
// undelivered notifications, attachment counts and alarm events, the SignalR hub (/signalr, HubVelnevia.cs) and the
// MQTT broker of the app's topics.
// Port QUAROTRO_PORTA (5080), MQTT port QUAROTRO_MQTT_PORTA (1883), data folder QUAROTRO_SERVIDOR_DADOS
// (~/.quarotro-servidor), seeded on first start from dados.json.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SoapCore;

namespace Servidor
{
    public class Execucao : IAsyncDisposable
    {
        public WebApplication App;
        public MqttServer Mqtt;
        public Banco Banco;
        public string Url;

        public async ValueTask DisposeAsync()
        {
            await Mqtt.StopAsync();
            await App.StopAsync();
            await App.DisposeAsync();
            Banco.Dispose();
        }
    }

    public static class Program
    {
        public static void Main( string[] args )
        {
            string Variavel( string nome, string padrao ) => string.IsNullOrEmpty( Environment.GetEnvironmentVariable( nome ) ) ? padrao : Environment.GetEnvironmentVariable( nome );
            var pasta = Variavel( "QUAROTRO_SERVIDOR_DADOS", Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.UserProfile ), ".quarotro-servidor" ) );
            var e = Inicie( int.Parse( Variavel( "QUAROTRO_PORTA", "5080" ) ), int.Parse( Variavel( "QUAROTRO_MQTT_PORTA", "1883" ) ), pasta ).GetAwaiter().GetResult();
            Console.WriteLine( "Servidor em " + e.Url + " (dados em " + pasta + ")" );
            e.App.WaitForShutdown();
            e.Mqtt.StopAsync().GetAwaiter().GetResult();
        }

        public static async Task<Execucao> Inicie( int porta, int portaMqtt, string pasta )
        {
            var banco = new Banco( pasta, Path.Combine( AppContext.BaseDirectory, "dados.json" ) );
            var url = "http://127.0.0.1:" + porta;

            var builder = WebApplication.CreateBuilder( new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory } );
            builder.Logging.SetMinimumLevel( LogLevel.Warning );
            builder.WebHost.UseUrls( url );
            builder.Services.AddSoapCore();
            builder.Services.AddSingleton( new ServicoVelnevia( banco, url ) );
            // The keys that protect the hub's connection tokens, kept with the data (as they are, unencrypted) so a restart
            // knows the tokens it issued.
            builder.Services.AddDataProtection().PersistKeysToFileSystem( new DirectoryInfo( Path.Combine( pasta, "chaves" ) ) );
            builder.Logging.AddFilter( "Microsoft.AspNetCore.DataProtection", LogLevel.Error );
            var app = builder.Build();
            // The SignalR hub keeps its streams open, so it goes before the one-call-at-a-time lock.
            ((IApplicationBuilder)app).Map( "/signalr", a => a.Run( new HubVelnevia( banco, app.Services.GetRequiredService<IDataProtectionProvider>() ).AtendaAsync ) );

            // One SOAP call at a time: the operations read and write the same objects.
            var umaChamada = new System.Threading.SemaphoreSlim( 1 );
            app.Use( async ( contexto, proximo ) =>
            {
                await umaChamada.WaitAsync();
                try { await proximo(); }
                finally { umaChamada.Release(); }
            } );
            ((IApplicationBuilder)app).UseSoapEndpoint<ServicoVelnevia>( "/Velnevia_WebService.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer );

            app.MapPut( "/arquivos/{**chave}", async ( string chave, HttpRequest req ) =>
            {
                var ms = new MemoryStream();
                await req.Body.CopyToAsync( ms );
                banco.SalveArquivo( chave, req.ContentType ?? "application/octet-stream", ms.ToArray() );
                return Results.Ok();
            } );
            app.MapGet( "/arquivos/{**chave}", ( string chave ) =>
            {
                var a = banco.ObtenhaArquivo( chave );
                return a == null ? Results.NotFound() : Results.File( a.Conteudo, a.TipoConteudo );
            } );

            // GPS positions (GpsSoap JSON), kept per user.
            app.MapPost( "/default/app-envia-salve-posicao", async ( HttpRequest req ) =>
            {
                banco.Salve( "GpsSoap", await LeiaJson( req ), 0 );
                return Results.Ok();
            } );

            // Notifications not yet delivered to the user ({codigoAdm, codigoUsuario, codigoMinutos}): handed once.
            app.MapPost( "/default/garantia-de-entrega-busca-notificacao-nao-enviada", async ( HttpRequest req ) =>
            {
                var pedido = await LeiaJson( req );
                var usuario = (long)pedido["codigoUsuario"];
                var lista = banco.Liste( "NotificacaoApp", usuario );
                foreach( var n in lista )
                {
                    banco.Exclua( "NotificacaoApp", (long)n["CodigoAlteracao"] );
                }
                return Results.Content( JsonConvert.SerializeObject( lista ), "application/json" );
            } );

            // Attachments the server holds for a task; needs the access token of ObtenhaNovoTokenAutenticacao.
            app.MapGet( "/tarefas/quantidade-anexos/{codigo:long}", ( long codigo, HttpRequest req ) =>
            {
                var token = req.Headers.Authorization.ToString().Replace( "Bearer ", "" );
                if( token == "" || !banco.Contas().Any( c => c.TokenAcesso == token && c.ExpiracaoTokenAcesso > DateTime.Now ) )
                {
                    return Results.Unauthorized();
                }
                var tarefa = banco.Liste( "TarefaApp" ).FirstOrDefault( t => (long)t["Codigo"] == codigo );
                return Results.Content( ((tarefa?["Anexos"] as JArray)?.Count ?? 0).ToString(), "application/json" );
            } );

            // Alarm-monitoring events of a client ({CodigoAdm, codigoExternoCliente}: the client's CodigoExterno).
            app.MapPost( "/default/get-sigma-events", async ( HttpRequest req ) =>
            {
                var pedido = await LeiaJson( req );
                var cliente = (string)pedido["codigoExternoCliente"];
                var eventos = banco.Liste( "EventosDeAlarmeApp" ).Where( e => (string)e["CodigoExternoCliente"] == cliente ).ToList();
                return Results.Content( JsonConvert.SerializeObject( eventos ), "application/json" );
            } );

            await app.StartAsync();

            var mqtt = new MqttServerFactory().CreateMqttServer( new MqttServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress( IPAddress.Loopback ).WithDefaultEndpointBoundIPV6Address( IPAddress.IPv6Loopback ).WithDefaultEndpointPort( portaMqtt ).Build() );
            // Positions and exceptions the app publishes are kept like those sent over HTTP.
            mqtt.InterceptingPublishAsync += a =>
            {
                var topico = a.ApplicationMessage.Topic;
                if( topico == "gpsdados" || topico == "exception" )
                {
                    try
                    {
                        banco.Salve( topico, JObject.Parse( a.ApplicationMessage.ConvertPayloadToString() ), 0 );
                    }
                    catch( JsonException )
                    {
                    }
                }
                return Task.CompletedTask;
            };
            await mqtt.StartAsync();

            return new Execucao { App = app, Mqtt = mqtt, Banco = banco, Url = url };
        }

        private static async Task<JObject> LeiaJson( HttpRequest req )
        {
            using( var leitor = new StreamReader( req.Body ) )
            {
                return JObject.Parse( await leitor.ReadToEndAsync() );
            }
        }
    }
}
