using System;
using System.Threading;
using System.Threading.Tasks;
using static Enumeradores;
using CydaTro.Servicos;
using CydaTro.Utilidades;

namespace CydaTro.SignalR
{
    /// <summary>
    /// É chamada pelo WebApi das plataformas para informar sobre o estado da conexão do SignalR
    /// </summary>
	public class SignalRConexao
    {
		/// <summary>
		/// Both handlers wait at most one minute for the semaphore. The WaitAsync result is not
		/// checked, so after a timeout the body still runs and Release is still called.
		/// </summary>
		private static readonly TimeSpan LockReconectandoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockReconectando = new SemaphoreSlim(1);
        
        /// <summary>
        /// Called by the platform code when SignalR starts reconnecting. It does nothing while no
        /// user is logged in. The task is not awaited, so the caller returns at once.
        /// </summary>
        public void TrateReconectando()
        {
            if (UtilAmbiente.Logado)
            {
                TrateReconectandoAssync();
            }
		}
      
        public void TrateReconectado()
        {
            if (UtilAmbiente.Logado)
            {
                TrateReconectadoAsync();
            }
        }

		private static readonly TimeSpan LockSemConexaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSemConexao = new SemaphoreSlim(1);

        /// <summary>
        /// Called when the connection is lost. Only a logged-in session marks users offline and, on
        /// iOS, arms the retry timer.
        /// </summary>
        public void TrateSemConexao()
        {
            if (UtilAmbiente.Logado)
            {
                TrateSemConexaoAsync();
            }
		}

        /// <summary>
        /// A single semaphore slot keeps two loss notifications from running this body at the same
        /// time. Any exception is handed to UtilExcessao and not rethrown.
        /// </summary>
        private async Task TrateSemConexaoAsync()
        {
			try
            {
                await LockSemConexao.WaitAsync(LockSemConexaoTimeout);

                // Users are marked offline before the event fires, so any screen that refreshes on
                // the event reads the updated status.
                ColoqueTodosUsersOff();

                if (UtilAmbiente.SistemaOperacional == SO.IOS)
                {
                	//só tem timer caso ficou off  no ios. para tratar caso o ios fique suspenso por mais de 10 min e perca a conexão
                	//no android, a conexão persiste, no iOS não, entao a cada dez minutos temos q tentar a reconexão.
                    ConfigureTimerReconexao(); 
                }

                //dispara um evento que poderá ser usado para atualizar as telas abertas.
                CentralDeEventos.LanceEVentoSignalROff();
            }
            catch (Exception ep)
            {
                UtilExcessao.TrateExcessao(ep, false);
            }
            finally
            {
				LockSemConexao.Release();
            }
        }

        private async Task TrateReconectandoAssync()
        {
			try
            {
                // A lost connection and a reconnect in progress look the same to the UI here:
                // everyone is shown offline until presence messages arrive again.
                await LockReconectando.WaitAsync(LockReconectandoTimeout);

                ColoqueTodosUsersOff();
            }
            catch (Exception ep)
            {
                UtilExcessao.TrateExcessao(ep, false);
            }
            finally
            {
				LockReconectando.Release();
            }
        }

        /// <summary>
        /// Clearing the first-attempt time means the next loss starts again at the 1-minute delay.
        /// </summary>
        private async Task TrateReconectadoAsync()
        {
            try
            {
				_ultimaTentativaReconexao = null;

                //quando o sistema e android ou ios, reconectando, temos que saber se podemos limpar o cache do signalr.
                await SignalRCliente.ValideSeDesconectadoAsync();
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
        }

        /// <summary>
        /// Runs from the iOS timer. A sync starts only when ConecteAsync returns true. On failure
        /// no new timer is set here, so another attempt needs another TrateSemConexao.
        /// </summary>
        private async Task TenteReconectarAsync()
        {
			try
            {
                //se o aparelho fica suspenso quando em segundo plano e a conexão com o signalr fica fechada
                //quando o sistema retorna do segundo plano ele tenta conectar.
                if (await SignalRCliente.ConecteAsync())
                {
                    // The backoff resets on success, and the sync sends whatever piled up while
                    // offline.
                    _ultimaTentativaReconexao = null;
                    UtilSync.SincronizeAsync("TenteReconectarAsync");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
        }

        private Timer TimerReconexao { get; set; }
		/// <summary>
		/// Time of the first attempt in the current offline period. The delay tiers are measured
		/// from this value, not from the last attempt.
		/// </summary>
		private DateTime? _ultimaTentativaReconexao { get; set; } = null;

		private void ConfigureTimerReconexao()
        {
            var tempo = ObtenhaTempoTimerReconexao();
            // One-shot timer: the period is Timeout.Infinite, so it fires once after the delay.
            // Assigning a new timer drops the old reference without disposing it.
            TimerReconexao = new Timer((o) => OnTimerReconexao(), null, tempo, Timeout.Infinite);
        }

		/// <summary>
		/// Picks the delay by how long the device has been offline. The first call records the
		/// start and returns 60000 ms. For example, 20 min offline gives 180000 ms, 45 min gives
		/// 300000 ms, and 60 min or more gives 420000 ms.
		/// </summary>
		private int ObtenhaTempoTimerReconexao()
		{
			int tempoEmMililisegundos;
			if (_ultimaTentativaReconexao == null)
			{
				_ultimaTentativaReconexao = UtilData.Now();
				tempoEmMililisegundos = (int)TimeSpan.FromMilliseconds(60000).TotalMilliseconds;
				return tempoEmMililisegundos;
			}

			var minutosDepoisUltimoMinutoOriginal = (UtilData.Now().Subtract((DateTime)_ultimaTentativaReconexao).TotalMinutes);

			if (minutosDepoisUltimoMinutoOriginal >= 60)
			{
				tempoEmMililisegundos = (int)TimeSpan.FromMilliseconds(420000).TotalMilliseconds; // 7min
				return tempoEmMililisegundos;
			}

			if (minutosDepoisUltimoMinutoOriginal < 60 && minutosDepoisUltimoMinutoOriginal >= 30)
			{
				tempoEmMililisegundos = (int)TimeSpan.FromMilliseconds(300000).TotalMilliseconds; // 5min
				return tempoEmMililisegundos;
			}

			if (minutosDepoisUltimoMinutoOriginal < 30 && minutosDepoisUltimoMinutoOriginal >= 15)
			{
				tempoEmMililisegundos = (int)TimeSpan.FromMilliseconds(180000).TotalMilliseconds; // 3min
				return tempoEmMililisegundos;
			}

			tempoEmMililisegundos = (int)TimeSpan.FromMilliseconds(60000).TotalMilliseconds; // 1 min
			return tempoEmMililisegundos;
		}


        private void FinalizeTimer()
        {
            if (TimerReconexao != null)
            {
                TimerReconexao.Dispose();
                TimerReconexao = null;
            }
        }

        private void OnTimerReconexao()
        {
            // The timer is disposed before reconnecting so it cannot stay alive beside a later
            // one.
            FinalizeTimer();

			TenteReconectarAsync();
        }

        private void ColoqueTodosUsersOff()
        {
			// Id 0 in the change event marks the update as covering every user.
			ServicoDeUsuario.ObtenhaServico().ColocaTodosUsuariosOff();
            //Lança o evento de atualização para enviar ao UI que deve atualizar os dados.
			CentralDeEventos.LanceEventoAlteracao(Alteracao.Usuarios, 0, 0);
		}
    }
}
