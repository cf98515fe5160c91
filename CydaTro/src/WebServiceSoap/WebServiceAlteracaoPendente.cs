/*
 * Replays locally stored pending changes against the SOAP service, one at a time. For each entry,
 * GetProcesseAlteracaoFromServer requests its JSON, passes a non-empty result to
 * UtilNotificacaoRemota and signals a one-shot semaphore. SincronizeAsync deletes a pending entry
 * only after a true result and stops at the first false or exception, so later entries stay stored
 * for the next run.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.Threading;

using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Servicos;

using FenraVex.Utilidades;

namespace CydaTro.WebServiceSoap
{
	public class WebServiceAlteracaoPendente
	{

		private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);



		public static async Task SincronizeAsync()
		{
			try
			{

				List<AlteracaoPendente> AlteracoesPendentes = ServicoDeAlteracaoPendente.Instancia.ObtenhaAlteracoesPendentes();

				foreach (AlteracaoPendente alteracao in AlteracoesPendentes)
				{

					// A false result (no client, or the wait timed out) breaks the loop; a
					// rethrown exception lands in the catch below and also ends it.
					if (!await GetProcesseAlteracaoFromServer(alteracao)) { break; }

					ServicoDeAlteracaoPendente.Instancia.RemovaAlteracaoPendente(alteracao.CodigoAlteracao);

				}
			}
			catch (Exception ex)
			{
				UtilExcessao.TrateExcessao(ex, false);
			}
		}

		private static async Task<bool> GetProcesseAlteracaoFromServer(AlteracaoPendente alteracao)
		{

			bool retornoWs = false;
			Velnevia_WebService.Velnevia_WebServiceSoapClient WebService;
			SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
			Exception exWs = null;

			try
			{

				#region Obtem a instância do Serviço Web

				WebService = UtilWs.GetSoap();
				if (WebService == null) { return false; }

				Int64 startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

				#endregion

				#region Define os callbacks de sucesso e erro para a chamada do WS.

				// The handler is async, so the Release in finally runs only after
				// ProcessaDadosDoServidorAsync finishes, and the awaiting method sees the data
				// already processed.
				WebService.AlteracaoToJsonCompleted += async (s, NT) =>
				{

					try
					{
						if (!NT.Cancelled && NT.Error == null)
						{
							UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

							// An empty reply still counts as success, so the pending entry is
							// removed.
							if (!string.IsNullOrEmpty(NT.Result))
							{
								await UtilNotificacaoRemota.ProcessaDadosDoServidorAsync(new List<string>() { NT.Result }, "soap");
							}

							retornoWs = true;
						}
						else
						{
							exWs = NT.Error;
						}
					}
					catch (Exception ex)
					{
						exWs = ex;
						UtilNewRelic.RecordException(ex);
					}
					finally
					{
						semaforoWs.Release();
					}
				};

				#endregion

				#region Faz a chamada do WebService.

				WebService.AlteracaoToJsonAsync(UtilAmbiente.idApp, alteracao.CodigoAlteracao);

				#endregion

			}
			catch (Exception ex)
			{

				exWs = ex;
				UtilNewRelic.RecordException(ex);
				semaforoWs.Release();
			}

			//Aguarda a liberação do semáforo ou o tempo limite.
			await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

			if (exWs != null) { throw exWs; }

			return retornoWs;

		}

	}
}
