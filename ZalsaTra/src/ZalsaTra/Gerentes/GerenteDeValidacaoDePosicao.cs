/*
 * Decides how a new GPS fix should be processed. The fix is validated, and the task service
 * reports which tasks the fix would affect. When the fix is valid or affects a task, three further
 * positions are sampled eight seconds apart and vote on the first affected task's check-in or
 * check-out radius. The result is a GpsValidado holding an action, the validation result and the
 * position to use, delivered through a TaskCompletionSource. Each instance keeps no state between
 * calls.
 */
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using static Enumeradores;

namespace ZalsaTra.Gerentes
{
    public class GerenteDeValidacaoDePosicao
    {
        public static GerenteDeValidacaoDePosicao ObtenhaGerente()
        {
            return new GerenteDeValidacaoDePosicao();
        }

        public async Task<GpsValidado> ValideNovaPosicao(Gps NovaPosicao)
        {
            // Every path sets this result once before it is awaited at the end. TrySetResult
            // ignores any later attempt.
            TaskCompletionSource<GpsValidado> Resultado = new TaskCompletionSource<GpsValidado>();
            // Starts as SemPosicao, so a null fix or an early exception reports no position with the
            // action ProcessaGeral.
            RetornoValidacaoPosicao ValidacaoGeral = RetornoValidacaoPosicao.SemPosicao;
            try
            {
                if (NovaPosicao != null)
                {
                    ValidacaoGeral = UtilGps.ValidaPosicao(NovaPosicao);
                    List<TarefaImpactadaByPosicao> TasksImpactadas = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasQueSofreraoImpactoByPosicao(NovaPosicao);
                    // An invalid fix still goes to the vote if it affects at least one task. For
                    // example, a failed validation with one impacted task votes, and a failed
                    // validation with none does not.
                    bool ValidaPosicao = (ValidacaoGeral == RetornoValidacaoPosicao.Ok) || (TasksImpactadas.Count > 0);
                    if (ValidaPosicao)
                    {
                        // Can take about 24 seconds: three sequential reads, each after an
                        // eight-second wait.
                        Gps Gps = await ObtenhaGpsValidadoAsync(NovaPosicao, TasksImpactadas);

                        Gps PosicaoToSend = Gps == null ? NovaPosicao : Gps;
                        // A null from the vote means the majority rejected the task action, so the
                        // action is ProcessaGeral with the raw fix.
                        AcaoValidacaoPosicao Acao = Gps == null ? AcaoValidacaoPosicao.ProcessaGeral : AcaoValidacaoPosicao.ProcessaApenasTarefas;
                        TrySetResultado(ref Resultado, Acao, ValidacaoGeral, PosicaoToSend);
                    }
                    else
                    {
                        // VelocidadeEstranha is dropped; any other failed result only processes tasks.
                        AcaoValidacaoPosicao Acao = ValidacaoGeral == RetornoValidacaoPosicao.VelocidadeEstranha ? AcaoValidacaoPosicao.SemAcao : AcaoValidacaoPosicao.ProcessaApenasTarefas;
                        TrySetResultado(ref Resultado, Acao, ValidacaoGeral, NovaPosicao);

                    }
                }
                else
                    TrySetResultado(ref Resultado, AcaoValidacaoPosicao.ProcessaGeral, ValidacaoGeral);
            }
            catch (Exception e)
            {

                TrySetResultado(ref Resultado, AcaoValidacaoPosicao.ProcessaGeral, ValidacaoGeral);
            }

            return await Resultado.Task;
        }

        private void TrySetResultado(ref TaskCompletionSource<GpsValidado> Resultado, AcaoValidacaoPosicao Acao, RetornoValidacaoPosicao Validacao, Gps Posicao = null)
        {
            // Posicao defaults to null, so the no-fix and exception paths report MelhorPosicao as
            // null.
            Resultado.TrySetResult(new GpsValidado { Acao = Acao, Validacao = Validacao, MelhorPosicao = Posicao });
        }


        private async Task<Gps> ObtenhaGpsValidadoAsync(Gps NovaPosicao, List<TarefaImpactadaByPosicao> TarefasImpactadas)
        {
            List<Gps> PosicoesAculumadas = await ObtenhaPosicoesParaValidacaoAsync();
            // Voting needs all three samples, because failed reads are dropped, and at least one
            // impacted task. Otherwise the fix is accepted as is and the caller chooses
            // ProcessaApenasTarefas.
            if (PosicoesAculumadas.Count >= 3 && TarefasImpactadas.Count > 0)
            {
                // Only the first impacted task is voted on; any others are ignored.
                TarefaImpactadaByPosicao TaskImpactada = TarefasImpactadas[0];
                int QtdeSim = 0;
                int QtdeNao = 0;
                VoteEfetivarAcaoTarefa(PosicoesAculumadas, TaskImpactada, ref QtdeSim, ref QtdeNao);

                // A tie counts as acceptance. With three samples, 2 inside and 1 outside returns
                // NovaPosicao, while 1 inside and 2 outside returns null. A task action matching
                // none of the four kinds adds no votes, gives 0–0 and is accepted.
                if ((QtdeSim == QtdeNao) || (QtdeSim > QtdeNao))
                    return NovaPosicao;
                else
                    return null;
            }
            return NovaPosicao;
        }

        private void VoteEfetivarAcaoTarefa(List<Gps> PosicoesAcumuladas, TarefaImpactadaByPosicao TaskImpactada, ref int QtdeSim, ref int QtdeNao)
        {
            foreach (Gps GpsValidar in PosicoesAcumuladas)
            {
                // Arrival and check-in are tested against the check-in radius, checkout and exit
                // against the check-out radius.
                if ((TaskImpactada.AcaoByPosicao == AcaoByPosicaoGps.RegistrarChegada) ||
                (TaskImpactada.AcaoByPosicao == AcaoByPosicaoGps.RegistrarCheckin))
                {
                    bool EstaNoRaio = UtilGps.EstaNoRaioDeCheckIn(GpsValidar.Latitude, GpsValidar.Longitude, TaskImpactada.Task.Latitude, TaskImpactada.Task.Longitude);
                    if (EstaNoRaio)
                        QtdeSim++;
                    else
                        QtdeNao++;
                }
                else if ((TaskImpactada.AcaoByPosicao == AcaoByPosicaoGps.RegistrarCheckout) ||
                        (TaskImpactada.AcaoByPosicao == AcaoByPosicaoGps.RegistrarSaida))
                {
                    bool EstaNoRaio = UtilGps.EstaNoRaioDeCheckOut(GpsValidar.Latitude, GpsValidar.Longitude, TaskImpactada.Task.Latitude, TaskImpactada.Task.Longitude);
                    if (EstaNoRaio)
                        QtdeSim++;
                    else
                        QtdeNao++;
                }

            }

        }
        private async Task<List<Gps>> ObtenhaPosicoesParaValidacaoAsync()
        {
            List<Gps> Retorno = new List<Gps>();
            // The samples are awaited one after another, so their eight-second waits add up rather
            // than overlap.
            for (int Qtde = 1; Qtde <= 3; Qtde++)
            {
                Gps Gps = await ObtenhaPosicaoByTimer();
                if (Gps != null)
                    Retorno.Add(Gps);
            }
            return Retorno;

        }

        /// <summary>
        /// Waits 8 seconds and then reads one position; if that read throws, the task completes
        /// with null.
        /// </summary>
        private Task<Gps> ObtenhaPosicaoByTimer()
        {
            TaskCompletionSource<Gps> Resultado = new TaskCompletionSource<Gps>();
            // This System.Timers.Timer fires on a thread-pool thread. The handler stops and
            // disposes it at once, so it fires a single time.
            Timer Timer = new Timer(8000);
            Timer.Elapsed += async (s, e) =>
            {
                Timer.Stop();
                Timer.Dispose();
                Timer = null;

                try
                {
                    // A null position is passed through as the result, and
                    // ObtenhaPosicoesParaValidacaoAsync drops it like a failed read.
                    Gps Posicao = await Geolocalizador.ObtenhaGeolocalizador().ObtenhaPosicaoAtualAsync();
                    Resultado.TrySetResult(Posicao);
                }
                catch (Exception)
                {
                    Resultado.TrySetResult(null);
                }
            };
            Timer.Start();
            return Resultado.Task;
        }
    }
}
