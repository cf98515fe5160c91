/*
 * Pulls new group chat messages from the SOAP service for each local group. Sincronize starts
 * SincronizeAssync without awaiting it, and the static LockSync keeps runs from overlapping.
 * Groups are fetched one after another, each from its last stored absolute message ID.
 * TaskSincronizeAssync waits on a zero-count SemaphoreSlim, which the Completed handler releases
 * after storing the returned messages and applying their statuses.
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
	public class WebServiceChatGrupo
	{

		private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);

		private static readonly TimeSpan LockSyncTimeout = TimeSpan.FromMinutes(1);
		/// <summary>
		/// Shared by every call to SincronizeAssync; a count of one means one run at a time.
		/// </summary>
		private static readonly SemaphoreSlim LockSync = new SemaphoreSlim(1);

		public static void Sincronize()
		{
			SincronizeAssync();
		}

		private static async Task SincronizeAssync()
		{
			bool lockAdquirido = false;
			try
			{
				// If another sync still holds the lock after a minute, this sync is skipped.
				lockAdquirido = await LockSync.WaitAsync(LockSyncTimeout);
				if (!lockAdquirido) { return; }

				List<Grupo> Grupos = ServicoDeGrupo.ObtenhaServico().ObtenhaGrupos(0, int.MaxValue, "");
				foreach (Grupo Group in Grupos)
				{

					long UltimoCodigoAbsMsg = ServicoDeMensagemGrupo.ObtenhaServico().ObtenhaUltimoIDAbs(Group.Codigo);

					// Groups with no stored message (last ID 0 or less) are skipped and get no
					// server sync here.
					if (UltimoCodigoAbsMsg > 0)
					{
						// The bool result is ignored; an exception from one group reaches the
						// catch below and ends the loop for the remaining groups.
						await TaskSincronizeAssync(Group.Codigo, UltimoCodigoAbsMsg);
					}

				}
			}
			catch (Exception ex)
			{
				UtilExcessao.TrateExcessao(ex, false);
			}
			finally
			{
				if (lockAdquirido) { LockSync.Release(); }
			}
		}

		private static async Task<bool> TaskSincronizeAssync(long CodigoGrupo, long UltimoCodigoAbsMsg)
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

				WebService.SincronizeMensagensGrupoCompleted += (s, NT) =>
				{
					try
					{
						if (!NT.Cancelled && NT.Error == null)
						{
							Velnevia_WebService.MsgGrpApp[] newItems = NT.Result;

							UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

							// A null Result would throw here; the catch stores it in exWs, and the
							// caller's rethrow ends the group loop.
							foreach (Velnevia_WebService.MsgGrpApp item in newItems)
							{
								// The timestamps are filled with the current time and DataLocal
								// comes from the server. The flag just before the message body is
								// true when the logged-in user sent the message.
								ServicoDeMensagemGrupo.ObtenhaServico().TrateNovaMensagemRecebida(
									new MensagemGrupo(
										 item.Codigo
										, item.CodigoDe
										, item.CodigoGrupo
										, item.Tipo
										, UtilData.Now()
										, item.DataLocal
										, UtilData.Now()
										, UtilData.Now()
										, DateTime.MinValue
										, true
										, false
										, false
										, UtilAmbiente.UserLogado.Codigo == item.CodigoDe
										, item.Mensagem
										, item.Mensagem64
										, item.UsersEnvio
								)
								, false
								, 0);

								#region Status das mensagens
								foreach (Velnevia_WebService.StatusMsgGrp status in item.TodosStatus)
								{

									// Status 3 goes to the delivered handler and 4 to the viewed
									// handler; other values are ignored. The last argument passes
									// the inverse of Processado.
									switch (status.Status)
									{
										case 3:

											ServicoDeMensagemGrupo.ObtenhaServico().TrateMensagemGrupoEntregueNoDestino(status.Codigo,
												Convert.ToInt32(status.CodigoUsuario),
												status.CodigoMensagem,
												0,
												!status.Processado);

											break;

										case 4:

											ServicoDeMensagemGrupo.ObtenhaServico().TrateMensagemDeGrupoVisualizada(status.Codigo,
												Convert.ToInt32(status.CodigoUsuario),
												status.CodigoMensagem,
												0,
												!status.Processado);

											break;
									}

								}
								#endregion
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

				WebService.SincronizeMensagensGrupoAsync(UtilAmbiente.idApp,
														UtilAmbiente.UserLogado.Codigo,
														CodigoGrupo,
														UltimoCodigoAbsMsg);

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
