/*
 * Sends device audit records to the SOAP service and checks connectivity. SincronizeAsync walks
 * the unsent audits in order and stops at the first one SalveAuditoriaAppAsync reports as not
 * saved. That wrapper turns any exception into false after passing it to UtilExcessao.
 * SalveAuditoriaAppAssync and TesteConexao each wrap an event-based client call with a zero-count
 * SemaphoreSlim, released once by the Completed handler or the setup catch, and wait at most
 * TIME_OUT_SEMAFOROS_WS.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.Threading;

using CydaTro.Servicos;
using CydaTro.Objetos;

using FenraVex.Utilidades;

namespace CydaTro.WebServiceSoap
{
	public class WebServiceAuditoriaApp
	{

		private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);



		public static async Task SincronizeAsync()
		{
			try
			{

				List<AuditoriaApp> AuditoriasNaoEnviadas = ServicoDeAuditoriaApp.ObtenhaServico().ObtenhaAuditoriasNaoEnviadas();
				
				foreach (AuditoriaApp auditoria in AuditoriasNaoEnviadas)
				{

					// Stopping on the first failure leaves that audit and all later ones unsent,
					// so ObtenhaAuditoriasNaoEnviadas returns them again on the next run.
					if (!await SalveAuditoriaAppAsync(auditoria)) { break; }

				}
			}
			catch (Exception ex)
			{
				UtilExcessao.TrateExcessao(ex, false);
			}
		}

		public async static Task<bool> SalveAuditoriaAppAsync(AuditoriaApp auditoria)
		{

			try
			{
				return await SalveAuditoriaAppAssync(auditoria);
			}
			catch (Exception ex)
			{
				UtilExcessao.TrateExcessao(ex, false);
			}

			// Reached only when the inner call threw, so the loop in SincronizeAsync breaks on
			// errors as well as on false results.
			return false;
		}

		private static async Task<bool> SalveAuditoriaAppAssync(AuditoriaApp auditoria)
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

				WebService.SalveAuditoriaAppCompleted += (s, NT) =>
				{
					try
					{
						if (!NT.Cancelled && NT.Error == null)
						{
							UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, auditoria);

							// The local record is marked as saved only after the server confirms,
							// so a failed or timed-out send keeps it in the unsent list.
							ServicoDeAuditoriaApp.ObtenhaServico().AtualizeAuditoriaSalvaNoServidor(auditoria.Codigo);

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

				// With no logged-in user, reading UserLogado.CodigoAdm throws before the request
				// is sent; the catch below stores the exception and it is rethrown after the wait.
				WebService.SalveAuditoriaAppAsync(UtilAmbiente.idApp
												,auditoria.CodigoUsuario
												,UtilData.DateToDateApi(auditoria.Data)
												,auditoria.StatusGps
												,auditoria.StatusInternet 
												,auditoria.TipoRedeInternet 
												,auditoria.NomeRedeInternet 
												,auditoria.NomeAparelho 
												,auditoria.VersaoSo 
												,auditoria.TipoSo 
												,auditoria.NumeroCompilacao 
												,auditoria.TempoRespostaTesteInternetMs 
												,auditoria.Observacao
												,auditoria.Operadora
												,auditoria.NivelBateria
												,auditoria.TipoCarregador
												,auditoria.NumeroTelefone
												,auditoria.EconomiaDeBateria
												,auditoria.DadosMoveisHabilitadoBackGround
												,auditoria.LogadoApp
												,auditoria.OtimizacaoBateria
												,UtilAmbiente.UserLogado.CodigoAdm
												,auditoria.GpsPermitido
												,auditoria.ConsumoMemoriaApp
				                                );




				#endregion

			}
			catch (Exception ex)
			{

				exWs = ex;
				UtilNewRelic.RecordException(ex);
				// Releasing here ends the wait below immediately instead of after the full
				// timeout.
				semaforoWs.Release();
			}

			//Aguarda a liberação do semáforo ou o tempo limite.
			await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

			if (exWs != null) { throw exWs; }

			return retornoWs;

		}

		public async static Task<bool> TesteConexao()
		{

			bool retornoWs = false;
			Velnevia_WebService.Velnevia_WebServiceSoapClient WebService;
			SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
			Exception exWs = null;

			try
			{

				#region Obtem a instância do Serviço Web


				// A 15-second span is passed to GetSoap here, while the wait below still uses the
				// one-minute TIME_OUT_SEMAFOROS_WS.
				WebService = UtilWs.GetSoap(TimeSpan.FromSeconds(15));

				if (WebService == null) { return false; }

				Int64 startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

				#endregion

				#region Define os callbacks de sucesso e erro para a chamada do WS.

				WebService.TesteConexaoCompleted += (s, NT) =>
				{
					try
					{
						// Only Error is checked, so a cancelled call without an error counts as a
						// successful test.
						if (NT.Error != null)
						{
							exWs = NT.Error;
						}
						else
						{
							UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

							retornoWs = true;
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

				WebService.TesteConexaoAsync();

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
