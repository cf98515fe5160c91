/*
 * Starts and stops Android background services. InicieServicoVelnevia builds an intent for
 * BackgroundService and passes it to Start, which tries a plain start and falls back to a
 * foreground start only when Android refuses with IllegalStateException. PareServicoVelnevia stops
 * VelneviaServico.
 */
using Android.App;
using Android.Content;
using System;

namespace ZalsaTra
{
    public class UtilServico
    {
        /// <summary>
        /// Returns a new instance on every call; the class has no fields, so instances are
        /// interchangeable.
        /// </summary>
        public static UtilServico ObtenhaUtil()
        {
            return new UtilServico();
        }

        public void PareServicoVelnevia()
        {
            try
            {
                // Stops VelneviaServico. Any failure is ignored.
                Intent I = new Intent(Android.App.Application.Context, typeof(ZalsaTra.Servico.VelneviaServico));
                UtilApp.Contexto.StopService(I);
                // Skipped if StopService throws, since the catch below swallows the exception.
                I.Dispose();
            }
            catch (System.Exception) { }
        }

        public void InicieServicoVelnevia(Enumeradores.ContextoStartAmbienteAndroid contexto)
        {
            try
            {
                var fazIniciar = contexto == Enumeradores.ContextoStartAmbienteAndroid.ApenasExecucao || UtilAmbiente.Logado;

                Intent intent = new Intent(Android.App.Application.Context, typeof(ZalsaTra.Servico.BackgroundService));
                intent.SetAction("ServicesDemo3.action.START_SERVICE");
                Start(intent);
            }
            catch (System.Exception EX)
            {
                // Unlike the stop path, start failures are reported to UtilExcessao.
                UtilExcessao.TrateExcessao(EX);
            }
        }

        public void Start(Intent i)
        {
            // Only IllegalStateException reaches the fallback; other exceptions, and any thrown by
            // StartForegroundService, propagate to the caller.
            try
            {
                // Background starts can throw IllegalStateException from Android 8. The flags are
                // set first so the services post their foreground notification when started this
                // way.
                UtilApp.Contexto.StartService(i);
            }
            catch (Java.Lang.IllegalStateException)
            {
                //Iniciando Serviço de Primeiro Plano
                ZalsaTra.AmazonSns.ServicoSns.CriaNotificacaoServicoPrimeiroPlano = true;
                ZalsaTra.Servico.VelneviaServico.CriaNotificacaoServicoPrimeiroPlano = true;
                UtilApp.Contexto.StartForegroundService(i);
            }
        }
    }
}
