using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace QuaroTro.Tests
{
    // Platform and background jobs where the core takes them over from the Android side: push
    // processing, GPS tracking, push registration and the device audit, against stubs/Servidor.
    public class PlataformaTests : TesteComLogin
    {
        /// <summary>The lock UtilGps holds while it processes a position.</summary>
        private static System.Threading.SemaphoreSlim TravaDasPosicoes => (System.Threading.SemaphoreSlim)typeof( UtilGps ).GetField( "LockPosicao", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).GetValue( null );

        // A push naming a new client (as the SNS receiver or MQTT hands it on) saves the client and
        // acknowledges the change to the server.
        [Fact]
        public async Task PushDeClienteNovoSalvaEConfirmaAlteracao()
        {
            banco.Salve( new Servidor.Alteracao { CodigoUsuario = 101, Json = "{}" }, 900, 101 );
            var cliente = new JObject { ["Codigo"] = 50, ["Nome"] = "Mercado Norte", ["Endereco"] = "Rua C, 3", ["Latitude"] = -23.4, ["Longitude"] = -46.5, ["ListaResponsaveis"] = new JArray( 101 ),
                ["Anexos"] = new JArray(), ["Anotacoes"] = new JArray(), ["Orcamentos"] = new JArray(), ["Contatos"] = new JArray() };
            var push = new NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.Cliente, 900, (int)Enumeradores.TipoAlteracao.Inclusao, 50, 0, 0, "", cliente );

            await UtilNotificacaoRemota.ProcessaDadosDoServidorAsync( new List<string> { JsonConvert.SerializeObject( push ) }, "teste" );

            Assert.True( ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 50L )?.Nome == "Mercado Norte", AmbienteDeTeste.Excessoes() );
            Assert.Null( banco.Obtenha<Servidor.Alteracao>( 900 ) );
        }

        // A new position far enough from the last one is kept and sent to the GPS API; one a few
        // metres away is not kept (no working hours set: tracking runs at any time).
        [Fact]
        public async Task PosicaoNovaSobeEPosicaoProximaNaoESalva()
        {
            using( var db = new AppDb() )
                db.Execute( "DELETE FROM tbCargaHoraria" );
            var agora = DateTime.Now;
            // The first fix on the same day as the second (a fix of another day is always processed).
            await UtilGps.ProcesseAssync( new Gps( -23.60, -46.70, 10, new[] { agora.AddMinutes( -5 ), agora.Date }.Max(), false, 80, "gps", true, "Operadora" ), Enumeradores.OperacaoGps.AltaPrecisao );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Liste<GpsSoap>().Any( g => g.CodigoUsuario == 101 && Math.Abs( g.Latitude + 23.60 ) < 0.001 ) ), AmbienteDeTeste.Excessoes() );

            var perto = new Gps( -23.60001, -46.70001, 10, agora, false, 80, "gps", true, "Operadora" );
            Assert.Equal( Enumeradores.RetornoValidacaoPosicao.ProximoDemais, UtilGps.ValidaPosicao( perto ) );
        }

        // Arriving at a task with manual check-in registers the arrival, and moving well away the
        // departure, each on the phone and on the server.
        [Fact]
        public async Task ChegadaESaidaRegistradasPelaPosicao()
        {
            var agora = DateTime.Now;
            var servico = ServicoDeTarefa.ObtenhaServico();
            Tarefa Tarefa4() => servico.ObtenhaTarefasApresentacao( DateTime.Today, new List<Enumeradores.FiltroShowTarefa>() ).Single( t => t.CodigoTarefa == 4 );

            await UtilGps.ProcesseAssync( new Gps( -23.5614, -46.6559, 10, agora.AddMinutes( -10 ), false, 80, "gps", true, "" ), Enumeradores.OperacaoGps.AltaPrecisao );
            Assert.True( Tarefa4().RegistrouChegada );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Liste<Servidor.StatusTarefa>().Any( s => s.CodigoTarefa == 4 && s.CodigoStatus == (int)Enumeradores.StatusTarefa.Chegada ) ), AmbienteDeTeste.Excessoes() );

            await UtilGps.ProcesseAssync( new Gps( -23.5800, -46.6700, 10, agora, false, 80, "gps", true, "" ), Enumeradores.OperacaoGps.AltaPrecisao );
            Assert.True( Tarefa4().RegistrouSaida );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Liste<Servidor.StatusTarefa>().Any( s => s.CodigoTarefa == 4 && s.CodigoStatus == (int)Enumeradores.StatusTarefa.Saida ) ), AmbienteDeTeste.Excessoes() );
        }

        // A position a few metres from the last one, at a task with manual check-in, waits for the
        // position being processed before it registers the arrival.
        [Fact]
        public async Task PosicaoProximaEsperaAOutraParaRegistrarChegada()
        {
            var agora = DateTime.Now;
            Tarefa Tarefa4() => ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasApresentacao( DateTime.Today, new List<Enumeradores.FiltroShowTarefa>() ).Single( t => t.CodigoTarefa == 4 );
            ServicoDeGps.ObtenhaServico().SalvePosicao( new Gps( -23.5614, -46.6559, 10, new[] { agora.AddMinutes( -5 ), agora.Date }.Max(), false, 80, "gps", true, "" ) );
            var trava = TravaDasPosicoes;
            await trava.WaitAsync();
            try
            {
                UtilGps.Processe( new Gps( -23.56141, -46.65591, 10, agora, false, 80, "gps", true, "" ), Enumeradores.OperacaoGps.AltaPrecisao );
                Assert.False( await AmbienteDeTeste.Espere( () => Tarefa4().RegistrouChegada, 2 ) );
            }
            finally
            {
                trava.Release();
            }
            Assert.True( await AmbienteDeTeste.Espere( () => Tarefa4().RegistrouChegada ), AmbienteDeTeste.Excessoes() );
        }

        // A position that waits out the minute while another one holds the lock leaves that hold in
        // place: the next position still has to wait.
        [Fact]
        public async Task PosicaoQueDesisteDeEsperarNaoLiberaATravaDaOutra()
        {
            var trava = TravaDasPosicoes;
            await trava.WaitAsync();
            try
            {
                await UtilGps.ProcesseAssync( new Gps( -23.60, -46.70, 10, DateTime.Now, false, 80, "gps", true, "Operadora" ), Enumeradores.OperacaoGps.AltaPrecisao );
                Assert.Equal( 0, trava.CurrentCount );
            }
            finally
            {
                trava.Release();
            }
        }

        // The working-hours alarm for the end of the shift is set for the next day with hours whose
        // end is still ahead (days stored 1 = Sunday .. 7 = Saturday).
        [Fact]
        public void AlarmeDoFimDoExpedienteNoProximoDiaComHorario()
        {
            var agora = DateTime.Now;
            var dias = UtilCargaHoraria.Carga.Select( c => c.DiaDaSemana ).ToList();
            var fim = Enumerable.Range( 0, 7 ).Select( d => agora.Date.AddDays( d ).AddHours( 18 ) ).First( d => dias.Contains( (int)d.DayOfWeek + 1 ) && d > agora );

            var ms = UtilCargaHoraria.ObtenhaIntervaloCargaHoraria( Enumeradores.CargaHoraria.Fim );

            Assert.InRange( ms.Value, ( fim - agora ).TotalMilliseconds - 2000, ( fim - agora ).TotalMilliseconds + 2000 );
        }

        // The platform's push token is registered: the server gives an endpoint, kept in tbAmbiente,
        // and the session is created on the server.
        [Fact]
        public async Task TokenDePushRegistradoGuardaEndpointECriaSessao()
        {
            var endpoint = await UtilAwsSNS.ObtenhaUtil().ResgistreTokenAsync( "token-fcm-1", "teste" );

            Assert.Equal( "endpoint/101/token-fcm-1", endpoint );
            Assert.Equal( endpoint, UtilAmbiente.Ambiente.IDPushNotification );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<Servidor.Sessao>( 101 )?.IDSessao == endpoint ), AmbienteDeTeste.Excessoes() );
        }

        // An audit of the device is kept and sent; the server keeps it and the phone marks it sent.
        [Fact]
        public async Task AuditoriaDoAparelhoChegaAoServidor()
        {
            ServicoDeAuditoriaApp.ObtenhaServico().SalveAuditoria( new AuditoriaApp { CodigoUsuario = 101, Data = DateTime.Now, NomeAparelho = "Fabricante-Modelo", VersaoSo = "14", NivelBateria = 77, Observacao = "teste", LogadoApp = true } );

            await WebServiceAuditoriaApp.SincronizeAsync();

            Assert.Empty( ServicoDeAuditoriaApp.ObtenhaServico().ObtenhaAuditoriasNaoEnviadas() );
            Assert.Contains( banco.Liste<Servidor.Ocorrencia>(), o => o.Texto.Contains( "Fabricante-Modelo" ) && o.Texto.Contains( "bateria 77" ) );
        }
    }
}
