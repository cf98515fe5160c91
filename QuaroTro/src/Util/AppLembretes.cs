/*
 * Decides which reminder conditions currently apply and, if any do, opens the reminder screen with
 * that list. ProcesseAsync runs ProcesseLembretes under a static one-slot semaphore and shows any
 * exception on screen. ProcesseLembretes first checks the global reminder switch. It then reads
 * the stored reminder for processing and, depending on whether it has expired, builds the list
 * through GetLembretesEfetivos, which tests each enum value against GPS, app version and task
 * services.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels.Lembrete;
using QuaroTro.Telas.Views.Lembrete;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro;
using static Enumeradores;

namespace QuaroTro.Util
{
	public class AppLembretes
	{
		/// <summary>
		/// The semaphore wait gives up after one minute.
		/// </summary>
		private static readonly TimeSpan LockLembreteTimeout = TimeSpan.FromMinutes(1);
		/// <summary>
		/// Static with one slot, so at most one ProcesseAsync call at a time reaches
		/// ProcesseLembretes.
		/// </summary>
		private static readonly SemaphoreSlim LockLembrete = new SemaphoreSlim(1);

		public static AppLembretes Instancia
		{
			get
			{
				if (_Instancia == null)
				{
					_Instancia = new AppLembretes();
				}

				return _Instancia;
			}
		}

		static AppLembretes _Instancia = null;

		public async Task ProcesseAsync()
		{
			await LockLembrete.WaitAsync(LockLembreteTimeout);

			try
			{
				ProcesseLembretes();
			}
			catch (Exception ex)
			{
				ex.MostreExTela();
			}
			finally
			{
				LockLembrete.Release();
			}
		}

		/// <summary>
		/// Returns true only when at least one reminder applies and the screen push was queued.
		/// Passing false for ValidaSeVencido ignores whether the stored reminder has expired.
		/// </summary>
		public bool ProcesseLembretes(bool ValidaSeVencido = true)
		{
			if (!UtilAmbiente.UtilizaLembreteGeral)
			{
				return false;
			}

			Lembrete lembProc = ServicoDeLembrete.Instancia.GetLembreParaProcessamento();
			List<Lembretes> ListaToProc = new List<Lembretes>();

			// A stored reminder that has not expired leaves the list empty, so nothing is shown
			// and false is returned.
			if (lembProc != null)
			{
				if (ValidaSeVencido)
				{
					if (lembProc.EstaVencido)
					{
						ListaToProc = GetLembretesEfetivos();
					}
				}
				else
				{
					ListaToProc = GetLembretesEfetivos();
				}
			}
			else
			{
				//Apenas load - Para pegar se houve alguma alteração nos dados
				ListaToProc = GetLembretesEfetivos();
			}

			if (ListaToProc.Count > 0)
			{
				// The push is queued on the main thread, so this method returns before the screen
				// opens.
				Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
				{
					await VelneviaNavegacao.PushNavegacao<LembreteViewModel, LembreteView>
					(
						true, new Object[] { ListaToProc }
					);
				});
			}

			return ListaToProc.Count > 0;
		}

		private List<Lembretes> GetLembretesEfetivos()
		{
			// Enum values without a case below are never added.
			Lembretes[] todosLembretes = (Lembretes[])Enum.GetValues(typeof(Lembretes));
			List<Lembretes> retorno = new List<Lembretes>();

			foreach (var lemb in todosLembretes)
			{
				switch (lemb)
				{
					case Lembretes.GpsInativo:
						// Any GPS mode other than high accuracy counts as inactive.
						if (GpsForms.Instancia.GpsOperacao != OperacaoGps.AltaPrecisao)
						{
							retorno.Add(lemb);
						}
						break;
					case Lembretes.NovaVersaoApp:
						if (UtilAmbiente.Ambiente.TemNovaVersao)
						{
							retorno.Add(lemb);
						}
						break;
					case Lembretes.CheckoutManualPendente:
						if (ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEmExecucaoCheckoutPendente(null).Count > 0)
						{
							retorno.Add(lemb);
						}
						break;
					case Lembretes.TarefaComPendencia:
						if (ServicoDeTarefa.ObtenhaServico().GetTarefasComPendenciaLembrete().Count > 0)
						{
							retorno.Add(lemb);
						}
						break;
					case Lembretes.TarefaEmPausa:
						if (ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEmPausa().Count > 0)
						{
							retorno.Add(lemb);
						}
						break;
				}
			}

			// Sorts by the enum's underlying values, so the screen gets reminders in that order.
			retorno.Sort();
			return retorno;
		}
	}
}
