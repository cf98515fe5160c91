using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using CydaTro.Objetos;
using CydaTro.Servicos;
using Xunit;

namespace QuaroTro.Tests
{
    // The Android host stand-in runs the Android project's classes as a phone would. The start chain
    // (SplashActivity -> MainActivity -> App) waits on the app's App class; what is reachable is an
    // alarm of the host reaching the project's receiver, which hands the notification to the phone.
    public class InicioAndroidTests
    {
        [Fact]
        public async Task AlarmeDaNotificacaoChegaAoReceptorQueAvisaOTelefone()
        {
            AmbienteDeTeste.PrepareApp( AmbienteDeTeste.NovaPasta() );
            AmbienteDeTeste.InicieForms();

            var N = ServicoDeNotificacaoMobile.Instancia.SalveNotificacao( new NotificacaoMobile
            {
                Tipo = Enumeradores.NotificacaoMobile.FimDownloadListaDeClientes,
                DataCriacao = UtilData.Now(),
                AgendadoPara = UtilData.Now()
            } );
            Assert.NotNull( N );

            var avisos = new List<string>();
            var notificou = new TaskCompletionSource<string>( TaskCreationOptions.RunContinuationsAsynchronously );
            Action<string> aviso = t => { if( t.StartsWith( "Notificação:" ) ) notificou.TrySetResult( t ); };
            Hospedeiro.Aviso += aviso;
            try
            {
                // As UtilAlarme schedules it: the receiver class, the notification's code under "key".
                var intent = new Intent( Application.Context, typeof( QuaroTro.Droid.Alarmes.BroadcastAlarmeNotificacaoMobile ) );
                intent.PutExtra( "key", N.Codigo );
                var alarme = (AlarmManager)Application.Context.GetSystemService( Context.AlarmService );
                alarme.Set( AlarmType.RtcWakeup, UtilData.CurrentTimeMillis + 200, PendingIntent.GetBroadcast( Application.Context, N.Codigo, intent, PendingIntentFlags.Immutable ) );

                var texto = await Task.WhenAny( notificou.Task, Task.Delay( 10000 ) ) == notificou.Task ? notificou.Task.Result : null;
                Assert.Equal( "Notificação: " + N.Titulo + ": " + N.Texto, texto );
            }
            finally
            {
                Hospedeiro.Aviso -= aviso;
            }

            // The receiver marks it processed once shown.
            await Task.Delay( 200 );
            Assert.True( ServicoDeNotificacaoMobile.Instancia.ObtenhaNotificacao( N.Codigo ).Processada );
        }
    }
}
