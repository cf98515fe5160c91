using System.Collections.Generic;
using static Enumeradores;
using CydaTro.Servicos;
using Microsoft.AspNet.SignalR.Client;

namespace CydaTro.SignalR
{
    /// <summary>
    /// Binds the hub method names to local handlers. The names and parameter types must match what
    /// the server sends, or the messages are ignored.
    /// </summary>
    public class SignalRServer
    {
        /// <summary>
        /// Must be called before the hub connection starts, or messages that arrive first have no
        /// handler.
        /// </summary>
        public void Configure(Microsoft.AspNet.SignalR.Client.IHubProxy Proxy)
        {
            CrieEventos(Proxy);
        }

        private void CrieEventos(Microsoft.AspNet.SignalR.Client.IHubProxy Proxy)
        {
            Proxy.On<object[]>("onMsgTextoPrivada", TrateNovaMensagemDeTextoPrivadaRecebida);
            Proxy.On<long, int>("onMensagemPrivadaEntregueDestino", TrateMensagemEntregueNoDestino);
            Proxy.On<long, int>("onMensagemVisualizada", TrateMensagemVisualizada);

            Proxy.On<object[]>("onMsgTextoGrupo", TrateMensagemDeTextoGrupoRecebida);
            Proxy.On<long, int, long, int>("onMensagemGrupoEntregueDestino", TrateMensagemGrupoEntregueNoDestino);
            Proxy.On<long, int, long, int>("onMensagemGrupoVisualizada", TrateMensagemTextoGrupoVisualizada);

            Proxy.On<int, string, int>("onUsuarioOnLine", TrateUsuarioOnLine);
            Proxy.On<int, string, int>("onUsuarioOffLine", TrateUsuarioOffLine);

            Proxy.On("onSolicitacaoDb3", TrateSolicitacaoDb3);

            Proxy.On<List<string>>("onAlteracaoFromServerByBloco", TrateBlocoAlteracaoFromServer);

            Proxy.On<int>("onSolicitacaoPosicao", TrateSolicitacaoPosicao);

        }

        public void TrateBlocoAlteracaoFromServer(List<string> ListJson)
        {
            UtilNotificacaoRemota.ProcessaDadosDoServidorAsync(ListJson, "SignalR");
        }

        public void TrateSolicitacaoDb3()
        {
            CentralDeEventos.LanceEventoSolicitacaoDb3();
        }

        /// <summary>
        /// The requester's code is not used. Every request is raised as a web-originated location
        /// request.
        /// </summary>
        private void TrateSolicitacaoPosicao(int CodigoSolicitante)
        {
			CentralDeEventos.LanceEventoSolicitacaoLocalizacao(RazaoSolicitacaoPosicao.ViaWeb);
        }

        
		/// <summary>
		/// async void handler: exceptions here are not caught, and this one has no catch. The wait
		/// result is not checked, so the body runs even after the lock timeout.
		/// </summary>
		private async void TrateMensagemTextoGrupoVisualizada(long CodigoStatus, int CodigoUser, long CodigoMsg, int CodigoInterno)
        {
			//como est‚ rodando na thread do signalr, tem que esperar o outro processo acabar o trabalho para nao dar erro de tabela 
            //aberta.
			await UtilLockSignalR.LockGeral.WaitAsync(UtilLockSignalR.LockGeralTimeout);

			// Release in finally keeps LockGeral free even when the service throws. Otherwise
			// every later SignalR handler would wait out the full timeout.
			try
			{
				ServicoDeMensagemGrupo.ObtenhaServico().TrateMensagemDeGrupoVisualizada(CodigoStatus, CodigoUser, CodigoMsg, CodigoInterno, true);
			}
			finally
			{
				UtilLockSignalR.LockGeral.Release();
			}
        }

		private async void TrateMensagemGrupoEntregueNoDestino(long CodigoStatus, int CodigoPara, long CodigoMsg, int CodigoInterno)
        {
			//como est‚ rodando na thread do signalr, tem que esperar o outro processo acabar o trabalho para nao dar erro de tabela 
            //aberta.
			await UtilLockSignalR.LockGeral.WaitAsync(UtilLockSignalR.LockGeralTimeout);

			try
			{
				ServicoDeMensagemGrupo.ObtenhaServico().TrateMensagemGrupoEntregueNoDestino(CodigoStatus, CodigoPara, CodigoMsg, CodigoInterno, true);
			}
			catch (System.Exception ep)
			{
				UtilExcessao.TrateExcessao(ep, false);
			}
			finally
			{
				UtilLockSignalR.LockGeral.Release();
			}
        }

		private async void TrateMensagemDeTextoGrupoRecebida(object[] DadosMsg)
        {
            // The wait is inside the try, but the finally releases even when the wait threw or
            // timed out. That can push the semaphore count above one.
            try
            {
				//como est‚ rodando na thread do signalr, tem que esperar o outro processo acabar o trabalho para nao dar erro de tabela 
            	//aberta.
				await UtilLockSignalR.LockGeral.WaitAsync(UtilLockSignalR.LockGeralTimeout);

				// Passed by reference only to satisfy the signature. The values forwarded to the
				// service are whatever the buffer parser leaves.
				bool Atualizado = false; // não usado pois a estrategia do signalr nao passa mais o updated nem o deleted nesse passo
				int Deleted = 0; // não usado pois a estrategia do signalr nao passa mais o updated nem o deleted nesse passo

                var Msg = UtilBufferSrv.BufferToMsgGrupo(DadosMsg, ref Atualizado, ref Deleted);

                ServicoDeMensagemGrupo.ObtenhaServico().TrateNovaMensagemRecebida(Msg, Atualizado, Deleted);
            }
            catch (System.Exception ep)
            {
                UtilExcessao.TrateExcessao(ep, false);
            }
			finally
			{
				UtilLockSignalR.LockGeral.Release();
			}
        }

        /// <summary>
        /// The returned task is not awaited, so failures are not seen by this handler.
        /// </summary>
        private void TrateMensagemVisualizada(long CodigoMsg, int CodigoInterno)
        {
            ServicoDeMensagemPrivada.ObtenhaServico().AtualizeMensagemVisualizadaAsync(CodigoMsg, CodigoInterno);
        }

        private void TrateMensagemEntregueNoDestino(long CodigoMsg, int CodigoInterno)
        {
            ServicoDeMensagemPrivada.ObtenhaServico().AtualizeMensagemEntregueNoDestinoAsync(CodigoMsg, CodigoInterno);
        }

        /// <summary>
        /// Moves parsing off the SignalR receive thread. Unlike the group handlers, this path does
        /// not take LockGeral.
        /// </summary>
        private void TrateNovaMensagemDeTextoPrivadaRecebida(object[] DadosMsg)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                TrateNovaMensagemDeTextoPrivadaRecebidaAssync(DadosMsg);
            });
        }

        private void TrateNovaMensagemDeTextoPrivadaRecebidaAssync(object[] DadosMsg)
        {
            try
            {
				bool Atualizado = false; // não usado após a mudança na infraestrutura com novo sistema de módulos
				int Deleted = 0; // não usado após a mudança na infraestrutura com novo sistema de módulos
				Objetos.MensagemPrivada Msg = UtilBufferSrv.BufferToMsgPvt(DadosMsg, ref Atualizado, ref Deleted);

                ServicoDeMensagemPrivada.ObtenhaServico().TrateNovaMensagemRecebida(Msg, Atualizado, Deleted);
            }
            catch (System.Exception ep)
            {
                UtilExcessao.TrateExcessao(ep, false);				
            }
        }

        /// <summary>
        /// The call to TrateStatusUsuario is not awaited, so the handler returns before the status
        /// is saved.
        /// </summary>
        private void TrateUsuarioOnLine(int Codigo, string IDSessao, int TipoApp)
        {
            TrateStatusUsuario(true, Codigo, IDSessao, TipoApp);
        }

        private void TrateUsuarioOffLine(int Codigo, string IDSessao, int TipoApp)
        {
            TrateStatusUsuario(false, Codigo, IDSessao, TipoApp);
        }

        private async System.Threading.Tasks.Task TrateStatusUsuario(bool OnLine, int Codigo, string IDSessao, int TipoApp)
        {
			//como est‚ rodando na thread do signalr, tem que esperar o outro processo acabar o trabalho para nao dar erro de tabela 
            //aberta.
			await UtilLockSignalR.LockGeral.WaitAsync(UtilLockSignalR.LockGeralTimeout);

			try
			{
				// Checked after taking the lock, so a logoff that finishes while waiting skips the
				// update.
				if (UtilAmbiente.Logado)
				{
					ServicoDeUsuario.ObtenhaServico().AltereStatusConexaoUser(Codigo, OnLine);

					// Only the changed user's code goes in the event, so the UI can refresh just
					// that user.
					CentralDeEventos.LanceEventoAlteracao(Alteracao.Usuarios, Codigo, 0);
				}
			}
			finally
			{
				UtilLockSignalR.LockGeral.Release();
			}
        }
    }
}
