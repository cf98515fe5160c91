// Stand-in for the program's SignalR server: the hub "VelneviaHub" of ASP.NET SignalR 2 under /signalr. No package
// served here holds that server, so this speaks its HTTP protocol by hand for one transport, server-sent events
// (negotiate, connect, start, send, reconnect, abort), and answers the hub methods the app invokes (SignalRCliente) on
// the server's data in Banco: chat messages stored and handed to the addressee's connection, receipts back to the
// sender, presence following the connections that hold a session, the task and position notices kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Velnevia_WebService;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servidor
{
    public class HubVelnevia
    {
        // A client connection: its messages (numbered, the number is the cursor the client sends back on
        // reconnect), the stream that writes them, and the user once the device created its session.
        private class Conexao
        {
            public string Id;
            public string Hub = "VelneviaHub";
            public long Usuario;
            public int TipoApp;
            public string IdApp;
            public readonly List<(long Numero, string Json)> Mensagens = new List<(long, string)>();
            public long Numero;
            public readonly SemaphoreSlim Sinal = new SemaphoreSlim( 0 );
            public CancellationTokenSource Fluxo;
            public DateTime? Caiu;
        }

        private static readonly TimeSpan TempoParaDesconectar = TimeSpan.FromSeconds( 30 );

        private readonly Banco banco;
        private readonly object trava = new object();
        private readonly Dictionary<string, Conexao> conexoes = new Dictionary<string, Conexao>();
        // The connection token is the connection id protected with the server's keys.
        private readonly IDataProtector protetor;

        public HubVelnevia( Banco banco, IDataProtectionProvider protecao )
        {
            this.banco = banco;
            protetor = protecao.CreateProtector( "HubVelnevia.ConnectionToken" );
        }

        public async Task AtendaAsync( HttpContext ctx )
        {
            var q = ctx.Request.Query;
            Conexao c;
            string id = null;
            try
            {
                id = protetor.Unprotect( q["connectionToken"].ToString() );
            }
            catch( System.Security.Cryptography.CryptographicException )
            {
            }
            lock( trava )
            {
                conexoes.TryGetValue( id ?? "", out c );
            }
            switch( ctx.Request.Path.Value?.TrimEnd( '/' ) )
            {
                case "/negotiate":
                    c = new Conexao { Id = Guid.NewGuid().ToString() };
                    lock( trava )
                    {
                        conexoes[c.Id] = c;
                    }
                    await Json( ctx, new JObject
                    {
                        ["Url"] = ctx.Request.PathBase.Value, ["ConnectionToken"] = protetor.Protect( c.Id ), ["ConnectionId"] = c.Id, ["KeepAliveTimeout"] = null,
                        ["DisconnectTimeout"] = TempoParaDesconectar.TotalSeconds, ["ConnectionTimeout"] = 110.0, ["TryWebSockets"] = false,
                        ["ProtocolVersion"] = q["clientProtocol"].ToString(), ["TransportConnectTimeout"] = 5.0, ["LongPollDelay"] = 0.0
                    } );
                    return;
                case "/connect":
                case "/reconnect":
                    // A reconnect with a token this server issued takes its connection up again, after a restart too; its
                    // messages go on past the client's cursor.
                    if( c == null && id != null && ctx.Request.Path.Value.EndsWith( "/reconnect" ) )
                    {
                        c = new Conexao { Id = id, Numero = long.TryParse( q["messageId"], out long cursor ) ? cursor : 0 };
                        lock( trava )
                        {
                            conexoes[id] = c;
                        }
                    }
                    if( c == null || q["transport"] != "serverSentEvents" )
                    {
                        ctx.Response.StatusCode = 400;
                        return;
                    }
                    await FluxoAsync( ctx, c, ctx.Request.Path.Value.EndsWith( "/connect" ) );
                    return;
                case "/start":
                    await Json( ctx, new JObject { ["Response"] = "started" } );
                    return;
                case "/send":
                    if( c == null )
                    {
                        ctx.Response.StatusCode = 400;
                        return;
                    }
                    // The body is "data=<call>", form-encoded with no content type.
                    var corpo = await new StreamReader( ctx.Request.Body ).ReadToEndAsync();
                    await Json( ctx, Invoque( c, JObject.Parse( QueryHelpers.ParseQuery( corpo )["data"].ToString() ) ) );
                    return;
                case "/abort":
                    if( c != null )
                    {
                        Remova( c );
                    }
                    return;
                default:
                    ctx.Response.StatusCode = 404;
                    return;
            }
        }

        private static async Task Json( HttpContext ctx, JToken o )
        {
            ctx.Response.ContentType = "application/json; charset=UTF-8";
            await ctx.Response.WriteAsync( o.ToString( Formatting.None ) );
        }

        #region transporte

        // The event stream: "initialized", the init message on connect, then every message past the client's cursor.
        private async Task FluxoAsync( HttpContext ctx, Conexao c, bool conecte )
        {
            var parada = ctx.RequestServices.GetRequiredService<IHostApplicationLifetime>().ApplicationStopping;
            var fluxo = CancellationTokenSource.CreateLinkedTokenSource( ctx.RequestAborted, parada );
            long enviado;
            lock( trava )
            {
                c.Fluxo?.Cancel();
                c.Fluxo = fluxo;
                c.Caiu = null;
                enviado = long.TryParse( ctx.Request.Query["messageId"], out long id ) ? id : c.Numero;
            }
            ctx.Response.ContentType = "text/event-stream";
            ctx.Response.Headers.CacheControl = "no-cache";
            try
            {
                await Escreva( ctx, "initialized" );
                if( conecte )
                {
                    await Escreva( ctx, new JObject { ["C"] = enviado.ToString(), ["S"] = 1, ["M"] = new JArray() }.ToString( Formatting.None ) );
                }
                while( !fluxo.IsCancellationRequested )
                {
                    List<(long Numero, string Json)> novas;
                    lock( trava )
                    {
                        novas = c.Mensagens.Where( m => m.Numero > enviado ).ToList();
                    }
                    foreach( var m in novas )
                    {
                        await Escreva( ctx, m.Json );
                        enviado = m.Numero;
                    }
                    await c.Sinal.WaitAsync( fluxo.Token );
                }
            }
            catch( OperationCanceledException )
            {
            }
            catch( IOException )
            {
            }
            var caiu = DateTime.Now;
            lock( trava )
            {
                if( c.Fluxo != fluxo || !conexoes.ContainsKey( c.Id ) )
                {
                    return;
                }
                c.Fluxo = null;
                c.Caiu = caiu;
            }
            // A stream that fell and is not taken again by a reconnect within the disconnect timeout ends the connection.
            _ = Task.Delay( TempoParaDesconectar ).ContinueWith( _ =>
            {
                bool fim;
                lock( trava )
                {
                    fim = c.Fluxo == null && c.Caiu == caiu;
                }
                if( fim )
                {
                    Remova( c );
                }
            } );
        }

        private static async Task Escreva( HttpContext ctx, string dados )
        {
            await ctx.Response.WriteAsync( "data: " + dados + "\n\n" );
            await ctx.Response.Body.FlushAsync();
        }

        // A hub method call on the client ({"H","M","A"}), queued for the connection's stream.
        private void Chame( Conexao c, string metodo, params object[] argumentos )
        {
            lock( trava )
            {
                c.Numero++;
                var invocacao = new JObject { ["H"] = c.Hub, ["M"] = metodo, ["A"] = JArray.FromObject( argumentos ) };
                c.Mensagens.Add( (c.Numero, new JObject { ["C"] = c.Numero.ToString(), ["M"] = new JArray( invocacao ) }.ToString( Formatting.None )) );
                if( c.Mensagens.Count > 500 )
                {
                    c.Mensagens.RemoveAt( 0 );
                }
            }
            c.Sinal.Release();
        }

        private List<Conexao> ConexoesDe( long usuario )
        {
            lock( trava )
            {
                return conexoes.Values.Where( x => x.Usuario == usuario && x.Usuario != 0 ).ToList();
            }
        }

        private void Remova( Conexao c )
        {
            long usuario;
            lock( trava )
            {
                if( !conexoes.Remove( c.Id ) )
                {
                    return;
                }
                c.Fluxo?.Cancel();
                usuario = c.Usuario;
            }
            if( usuario != 0 && ConexoesDe( usuario ).Count == 0 )
            {
                foreach( var outra in Colegas( usuario ) )
                {
                    Chame( outra, "onUsuarioOffLine", (int)usuario, c.Id, c.TipoApp );
                }
            }
        }

        #endregion

        #region hub

        // {"H","M","A","I"}: the method runs and its result (R) or error (E) goes back in the send's answer.
        private JObject Invoque( Conexao c, JObject chamada )
        {
            var resposta = new JObject { ["I"] = chamada["I"]?.ToString() };
            try
            {
                c.Hub = (string)chamada["H"] ?? c.Hub;
                var a = (JArray)chamada["A"] ?? new JArray();
                object r = (string)chamada["M"] switch
                {
                    "ReconecteDevice" => ReconecteDevice( c, (string)a[0], (long)a[1], (int)a[2] ),
                    "ValideSessao" => c.Usuario != 0 && Valida( c.IdApp ) != null,
                    "ValideSeFoiDesconectado" => Valida( (string)a[0] ) == null ? 1L : 0L,
                    "Sincronize" => Sincronize( c, (string)a[0] ),
                    "NotifiqueAlteracao" => NotifiqueAlteracao( (string)a[0], (long)a[1] ),
                    "NotifiqueCheckIn" => Registre( a, "check-in da tarefa " + a[1] + " em " + a[2] ),
                    "NotifiqueCheckOut" => Registre( a, "check-out da tarefa " + a[1] + " em " + a[2] ),
                    "NotifiquePausa" => Registre( a, "pausa da tarefa " + a[1] ),
                    "NotifiqueDeslocamentoTarefa" => Registre( a, "deslocamento da tarefa " + a[1] + " em " + a[2] ),
                    "NotifiqueCancelDeslocamentoTarefa" => Registre( a, "deslocamento cancelado da tarefa " + a[1] + " em " + a[2] ),
                    "NotifiqueTarefaAbertaLocal" => Registre( a, "tarefa " + a[1] + " aberta no local" ),
                    "NotifiqueNovaPosicaoGps" => Registre( a, "posição " + a[2] + ", " + a[3] + " em " + a[6] ),
                    "NotifiqueStatusGps" => Registre( a, "status gps " + a[2] ),
                    "EnvieMensagemTextoPrivada" => EnvieMensagemPrivada( (string)a[0], (int)a[1], (long)a[2], (long)a[3], (string)a[4], (DateTime)a[6], (string)a[7] ),
                    "NotifiqueMensagemTextoPrivadaEntregue" => StatusPrivada( (string)a[0], (long)a[2], 3, (DateTime)a[4] ),
                    "NotifiqueMensagemTextoPrivadaVisualizada" => StatusPrivada( (string)a[0], (long)a[2], 4, (DateTime)a[4] ),
                    "ProcesseStatusMsgPrivada" => ProcesseStatusPrivada( (string)a[0], (int)a[1], (long)a[2] ),
                    "EnvieMsgTextoGrupo" => EnvieMensagemGrupo( (string)a[0], (int)a[1], (long)a[2], (long)a[3], (DateTime)a[6], (string)a[7] ),
                    "NotifiqueMensagemTextoGrupoEntregue" => StatusGrupo( (string)a[0], (long)a[2], (long)a[3], 3, (DateTime)a[5] ),
                    "NotifiqueMensagemTextoGrupoVisualizada" => StatusGrupo( (string)a[0], (long)a[2], (long)a[3], 4, (DateTime)a[5] ),
                    "ProcesseStatusMsgGrupo" => ProcesseStatusGrupo( (string)a[0], (long)a[1] ),
                    _ => throw new InvalidOperationException( "'" + chamada["M"] + "' method could not be resolved." )
                };
                if( r != null )
                {
                    resposta["R"] = JToken.FromObject( r );
                }
            }
            catch( Exception ex )
            {
                resposta["E"] = ex.Message;
            }
            return resposta;
        }

        // IDApp is "<Codigo>;<TokenAuth>" of the login in force: the account, or null once the login was freed or taken.
        private Conta Valida( string idApp )
        {
            var partes = (idApp ?? "").Split( ';' );
            var c = partes.Length == 2 && long.TryParse( partes[0], out long codigo ) ? banco.ObtenhaConta( codigo ) : null;
            return c == null || c.Bloqueado || string.IsNullOrEmpty( c.Token ) || c.Token != partes[1] ? null : c;
        }

        private Conta Valide( string idApp ) => Valida( idApp ) ?? throw new InvalidOperationException( "IDApp inválido" );

        private UsuarioApp Usuario( long codigo )
        {
            var conta = banco.ObtenhaConta( codigo );
            return conta == null ? null : banco.Leia<UsuarioApp>( conta.Json );
        }

        // The session connections of the other users of the same company.
        private List<Conexao> Colegas( long usuario )
        {
            var admin = Usuario( usuario )?.CodigoAdmin;
            List<Conexao> todas;
            lock( trava )
            {
                todas = conexoes.Values.Where( x => x.Usuario != 0 && x.Usuario != usuario ).ToList();
            }
            return todas.Where( x => Usuario( x.Usuario )?.CodigoAdmin == admin ).ToList();
        }

        // The device's session on this connection: the user comes on line for the colleagues, the connection learns who
        // is on line and gets the messages that waited for the user.
        private bool ReconecteDevice( Conexao c, string idApp, long codigo, int tipoApp )
        {
            var conta = Valide( idApp );
            if( conta.Codigo != codigo )
            {
                return false;
            }
            bool primeira = ConexoesDe( codigo ).Count == 0;
            lock( trava )
            {
                c.Usuario = codigo;
                c.TipoApp = tipoApp;
                c.IdApp = idApp;
            }
            var colegas = Colegas( codigo );
            foreach( var outra in colegas )
            {
                if( primeira )
                {
                    Chame( outra, "onUsuarioOnLine", (int)codigo, c.Id, tipoApp );
                }
            }
            foreach( var outra in colegas.GroupBy( x => x.Usuario ).Select( g => g.First() ) )
            {
                Chame( c, "onUsuarioOnLine", (int)outra.Usuario, outra.Id, outra.TipoApp );
            }
            foreach( var m in banco.Liste( "MsgPvtApp" ).Where( m => (long)m["CodigoPara"] == codigo && !(bool)m["Entregue"] ) )
            {
                Chame( c, "onMsgTextoPrivada", (object)BufferPrivada( m ) );
            }
            foreach( var m in banco.Liste( "MsgGrpApp" ).Where( m => Membros( (long)m["CodigoGrupo"] ).Contains( codigo ) && (long)m["CodigoDe"] != codigo
                && !m["TodosStatus"].Any( s => (long)s["CodigoUsuario"] == codigo ) ) )
            {
                Chame( c, "onMsgTextoGrupo", (object)BufferGrupo( m ) );
            }
            // Receipts the user's device did not take yet (ProcesseStatus*) go again.
            foreach( var m in banco.Liste( "MsgPvtApp" ).Where( m => (long)m["CodigoDe"] == codigo && (bool)m["Entregue"] && (int)m["StatusProcessado"] < ((bool)m["Visualizada"] ? 4 : 3) ) )
            {
                Chame( c, (bool)m["Visualizada"] ? "onMensagemVisualizada" : "onMensagemPrivadaEntregueDestino", (long)m["CodigoMsg"], (int)m["CodigoInterno"] );
            }
            foreach( var m in banco.Liste( "MsgGrpApp" ).Where( m => (long)m["CodigoDe"] == codigo ) )
            {
                foreach( var st in m["TodosStatus"].Where( st => !((bool?)st["Processado"] ?? false) ) )
                {
                    Chame( c, (int)st["Status"] == 3 ? "onMensagemGrupoEntregueDestino" : "onMensagemGrupoVisualizada", (long)st["Codigo"], (int)(long)st["CodigoUsuario"], (long)m["Codigo"], (int)m["CodigoInterno"] );
                }
            }
            return true;
        }

        // The changes waiting for the user go to the asking connection in one block.
        private object Sincronize( Conexao c, string idApp )
        {
            var conta = Valide( idApp );
            var pendentes = banco.Liste<Alteracao>( conta.Codigo, false ).Where( x => !string.IsNullOrEmpty( x.Json ) ).Select( x => x.Json ).ToList();
            if( pendentes.Count > 0 )
            {
                Chame( c, "onAlteracaoFromServerByBloco", pendentes );
            }
            return null;
        }

        // A change saved on the server goes at once to the connections of the user it waits for.
        private object NotifiqueAlteracao( string idApp, long codigo )
        {
            Valide( idApp );
            var alteracao = banco.Obtenha<Alteracao>( codigo );
            if( alteracao != null && !string.IsNullOrEmpty( alteracao.Json ) )
            {
                foreach( var c in ConexoesDe( alteracao.CodigoUsuario ) )
                {
                    Chame( c, "onAlteracaoFromServerByBloco", new List<string> { alteracao.Json } );
                }
            }
            return null;
        }

        // Task and position notices are kept as the user's occurrences.
        private object Registre( JArray a, string texto )
        {
            var conta = Valide( (string)a[0] );
            banco.Salve( new Ocorrencia { CodigoUsuario = conta.Codigo, Data = DateTime.Now.ToString( "s" ), Texto = "signalr: " + texto }, 0 );
            return null;
        }

        #endregion

        #region conversa

        // [0 code, 1 sender's internal code, 2 from, 3 sent, 4 text, 5 to, 6 sender's name, 7 offline]
        private static object[] BufferPrivada( JObject m ) =>
            new object[] { (long)m["CodigoMsg"], (int)m["CodigoInterno"], (long)m["CodigoDe"], (DateTime)m["DataServidor"], (string)m["Msg"], (long)m["CodigoPara"], (string)m["NomeDe"], false };

        // [0 code, 1 sender's internal code, 2 from, 3 group, 4 sent, 5 text, 6 offline, 7 e-mail]
        private static object[] BufferGrupo( JObject m ) =>
            new object[] { (long)m["Codigo"], (int)m["CodigoInterno"], (long)m["CodigoDe"], (long)m["CodigoGrupo"], (DateTime)m["DataServidor"], (string)m["Mensagem"], false, "" };

        private List<long> Membros( long grupo ) => (banco.Obtenha<GrupoApp>( grupo )?.Membros ?? new int[0]).Select( x => (long)x ).ToList();

        private long EnvieMensagemPrivada( string idApp, int codigoInterno, long de, long para, string nomeDe, DateTime dataLocal, string texto )
        {
            var conta = Valide( idApp );
            if( conta.Codigo != de || banco.ObtenhaConta( para ) == null )
            {
                return 0;
            }
            var m = JObject.FromObject( new MsgPvtApp { CodigoDe = de, CodigoPara = para, DataLocal = dataLocal, DataServidor = DateTime.Now, Msg = texto, TipoMsg = 1 } );
            m["CodigoInterno"] = codigoInterno;
            m["NomeDe"] = nomeDe;
            m["StatusProcessado"] = 2;
            var codigo = banco.Salve( "MsgPvtApp", m, 0 );
            m["CodigoMsg"] = codigo;
            banco.Salve( "MsgPvtApp", m, codigo );
            foreach( var c in ConexoesDe( para ) )
            {
                Chame( c, "onMsgTextoPrivada", (object)BufferPrivada( m ) );
            }
            return codigo;
        }

        private JObject MensagemPrivada( long codigo ) => banco.Liste( "MsgPvtApp" ).FirstOrDefault( m => (long)m["CodigoMsg"] == codigo );

        // 3 delivered at the addressee, 4 read: kept on the message and sent to the sender's connections.
        private object StatusPrivada( string idApp, long codigo, int status, DateTime data )
        {
            var conta = Valide( idApp );
            var m = MensagemPrivada( codigo );
            if( m == null || (long)m["CodigoPara"] != conta.Codigo )
            {
                return null;
            }
            if( status == 3 )
            {
                m["Entregue"] = true;
                m["DataEntrega"] = data;
            }
            else
            {
                m["Entregue"] = true;
                m["Visualizada"] = true;
                m["DataVisualizacao"] = data;
            }
            banco.Salve( "MsgPvtApp", m, codigo );
            foreach( var c in ConexoesDe( (long)m["CodigoDe"] ) )
            {
                Chame( c, status == 3 ? "onMensagemPrivadaEntregueDestino" : "onMensagemVisualizada", codigo, (int)m["CodigoInterno"] );
            }
            return null;
        }

        // The sender's device took the receipt: it is not handed again.
        private object ProcesseStatusPrivada( string idApp, int status, long codigo )
        {
            var conta = Valide( idApp );
            var m = MensagemPrivada( codigo );
            if( m != null && (long)m["CodigoDe"] == conta.Codigo && status > (int)m["StatusProcessado"] )
            {
                m["StatusProcessado"] = status;
                banco.Salve( "MsgPvtApp", m, codigo );
            }
            return null;
        }

        private long EnvieMensagemGrupo( string idApp, int codigoInterno, long de, long grupo, DateTime dataLocal, string texto )
        {
            var conta = Valide( idApp );
            var membros = Membros( grupo );
            if( conta.Codigo != de || !membros.Contains( de ) )
            {
                return 0;
            }
            var m = JObject.FromObject( new MsgGrpApp { CodigoGrupo = grupo, CodigoDe = de, Tipo = 1, DataLocal = dataLocal, DataServidor = DateTime.Now, Mensagem = texto,
                UsersEnvio = string.Join( ";", membros.Where( x => x != de ) ), TodosStatus = new StatusMsgGrp[0] } );
            m["CodigoInterno"] = codigoInterno;
            var codigo = banco.Salve( "MsgGrpApp", m, 0 );
            m["Codigo"] = codigo;
            foreach( var membro in membros.Where( x => x != de ) )
            {
                foreach( var c in ConexoesDe( membro ) )
                {
                    Chame( c, "onMsgTextoGrupo", (object)BufferGrupo( m ) );
                }
            }
            return codigo;
        }

        // A member's status (3 delivered, 4 read) joins the message's statuses and goes to the sender's connections.
        private object StatusGrupo( string idApp, long usuario, long codigo, int status, DateTime data )
        {
            var conta = Valide( idApp );
            var m = banco.Liste( "MsgGrpApp" ).FirstOrDefault( x => (long)x["Codigo"] == codigo );
            if( m == null || conta.Codigo != usuario || !Membros( (long)m["CodigoGrupo"] ).Contains( usuario ) )
            {
                return null;
            }
            var todos = (JArray)m["TodosStatus"];
            var codigoStatus = banco.Liste( "MsgGrpApp" ).SelectMany( x => x["TodosStatus"] ).Select( s => (long)s["Codigo"] ).DefaultIfEmpty( 0 ).Max() + 1;
            todos.Add( JObject.FromObject( new StatusMsgGrp { Codigo = codigoStatus, CodigoMensagem = codigo, CodigoUsuario = usuario, Status = status, DataStatus = data } ) );
            banco.Salve( "MsgGrpApp", m, codigo );
            foreach( var c in ConexoesDe( (long)m["CodigoDe"] ) )
            {
                Chame( c, status == 3 ? "onMensagemGrupoEntregueDestino" : "onMensagemGrupoVisualizada", codigoStatus, (int)usuario, codigo, (int)m["CodigoInterno"] );
            }
            return null;
        }

        private object ProcesseStatusGrupo( string idApp, long codigoStatus )
        {
            Valide( idApp );
            var m = banco.Liste( "MsgGrpApp" ).FirstOrDefault( x => x["TodosStatus"].Any( s => (long)s["Codigo"] == codigoStatus ) );
            if( m != null )
            {
                m["TodosStatus"].First( s => (long)s["Codigo"] == codigoStatus )["Processado"] = true;
                banco.Salve( "MsgGrpApp", m, (long)m["Codigo"] );
            }
            return null;
        }

        #endregion
    }
}
