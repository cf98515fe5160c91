/*
 * Applies user-change notifications to the local user store. ProcesseAsync chooses by
 * TipoAlteracao: 1 saves a user that is not stored yet, 2 routes by Coluna to one handler per
 * changed field, and 3 deletes the user, or logs off when that user is the logged-in one. Each
 * field handler turns the parsed UsuarioApp into a Usuario and passes one or more of its values to
 * a service. Many handlers act only when the user is the one held in UtilAmbiente.UserLogado.
 * After a field change, authentication and the cached logged-in user are reloaded. Every
 * notification ends with a location request.
 */
using System;
using Xamarin.Forms;
using CydaTro.WebserviceRest;
using CydaTro.ObjetosJSON;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System.Threading.Tasks;
using static Enumeradores;
using CydaTro.WebServiceSoap;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeUsuario
    {
        /// <summary>
        /// Returns a new instance on each call. The class has no fields, so all shared state lives
        /// in UtilAmbiente and the services.
        /// </summary>
        public static GerenteDeAlteracaoDeUsuario ObtenhaGerente()
        {
            return new GerenteDeAlteracaoDeUsuario();
        }

        /// <summary>
        /// Only case 2 is awaited; cases 1 and 3 finish synchronously. A TipoAlteracao outside 1 to
        /// 3 matches no case and goes straight to the location request.
        /// </summary>
        public async Task ProcesseAsync(NotificacaoApp N)
        {
            switch (N.TipoAlteracao)
            {
                case 1:
                    AddNovoUsuario(N);
                    break;
                case 2:
                    await TrateAlteracaoUsuarioAsync(N);
                    break;
                case 3:
                    TrateExclusaoDeUsuario(N);
                    break;
            }

            // This is raised for every notification, including unmatched TipoAlteracao values and
            // cases where the handler found nothing to do.
            CentralDeEventos.LanceEventoSolicitacaoLocalizacao(RazaoSolicitacaoPosicao.Alteracoes);
        }

        /// <summary>
        /// Unlike the add and change paths, this checks N.Objeto for null first, so a deletion
        /// without a payload does nothing.
        /// </summary>
        private void TrateExclusaoDeUsuario(NotificacaoApp N)
        {
            if (N.Objeto != null)
            {
                var UserFromServer = UsuarioApp.JsonToUsuarioApp(N?.Objeto?.ToString());
                if (UserFromServer != null)
                {
                    // Deleting the logged-in user logs off and leaves the local record alone. Any
                    // other user is removed from the local store by code.
                    if (UtilAmbiente.UserLogado.Codigo.Equals(UserFromServer.Codigo))
                    {
                        CentralDeEventos.LanceEventoLogOff(MotivoLogOff.UsuarioExcluido);
                    }
                    else
                    {
                        ServicoDeUsuario.ObtenhaServico().ExcluaUsuario(UserFromServer.Codigo);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the payload doesn't parse or the user isn't stored locally. A Coluna
        /// with no case skips the switch but still reaches the authentication and logged-in-user
        /// reloads below.
        /// </summary>
        private async Task TrateAlteracaoUsuarioAsync(NotificacaoApp N)
        {
            Usuario UserLocal;

            var UserFromServer = UsuarioApp.JsonToUsuarioApp(N.Objeto.ToString());

            if (UserFromServer != null)
            {
                UserLocal = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(UserFromServer.Codigo);

                if (UserLocal != null)
                {
                    // Coluna identifies the changed field. Case order is not numeric (9 comes
                    // before 8, and 3 appears late), so when adding a column, search for its value
                    // rather than its position. Each case calls ToUsuario again on the same parsed
                    // object.
                    switch (N.Coluna)
                    {
                        // Columns 1, 2, 4 and 5 also pass UserLocal, and the service writes under
                        // UserLocal.Codigo; the other columns pass only the server copy.
                        case 1:
                            TrateAlteracaoNomeUsuario(UserFromServer.ToUsuario(), UserLocal);
                            break;
                        case 2:
                            TrateAlteracaoCargoUsuario(UserFromServer.ToUsuario(), UserLocal);
                            break;
                        case 4:
                            TrateAlteracaoTipoCheckInOut(UserFromServer.ToUsuario(), UserLocal);
                            break;
                        case 5:
                            // Only column 5 and columns 37 to 41 await anything inside the switch.
                            // The other handlers return synchronously.
                            await TrateAlteracaoTipoDeUsuarioAsync(UserFromServer.ToUsuario(), UserLocal);
                            break;
                        case 6:
                            TrateAlteracaoPrecisaoGps(UserFromServer.ToUsuario());
                            break;
                        case 7:
                            TrateAlteracaoTempoGps(UserFromServer.ToUsuario());
                            break;
                        case 9:
                            TrateAlteracaoOpcaoPegarFotoGaleria(UserFromServer.ToUsuario());
                            break;
                        case 8:
                            TrateAlteracaoOpcaoAbrirTarefaNoLocal(UserFromServer.ToUsuario());
                            break;
                        case 10:
                            // Column 10 passes the notification's Observacao as the handler's
                            // Serial argument.
                            TrateSolicitacaoDeLogout(UserFromServer.ToUsuario(), N.Observacao);
                            break;
                        case 12:
                            TrateAlteracaoRaioCheckin(UserFromServer.ToUsuario());
                            break;
                        case 13:
                            TrateAlteracaoRaioCheckout(UserFromServer.ToUsuario());
                            break;
                        case 14:
                            TrateAlteracaoPoderEditarTarefaCheckout(UserFromServer.ToUsuario());
                            break;
                        case 15:
                            TrateAlteracaoDeslocamento(UserFromServer.ToUsuario());
                            break;
                        case 16:
                            TrateAlteracaoUserIndisponivelParaAbrirTarefas(UserFromServer.ToUsuario());
                            break;
                        case 17:
                            TrateAlteracaoUserAlterarPontoBase(UserFromServer.ToUsuario());
                            break;
                        case 3:
                            TrateAlteracaoFotoUser(UserFromServer.ToUsuario());
                            break;
                        case 18:
                            TrateAlteracaoPodeReagendarTarefa(UserFromServer.ToUsuario());
                            break;
                        case 19:
                            TrateAlteracaoPodeCriarCliente(UserFromServer.ToUsuario());
                            break;
                        case 20:
                            TrateAlteracaoVelneviaServiceAtivo(UserFromServer.ToUsuario());
                            break;
                        case 25:
                            TrateAlteracaoVelneviaBasic(UserFromServer.ToUsuario());
                            break;
                        case 26:
                            TrateAlteracaoReloadSns(UserFromServer.ToUsuario());
                            break;
                        case 27:
                            TrateAlteracaoUserPodePausarTarefa(UserFromServer.ToUsuario());
                            break;
                        case 33:
                            TrateAlteracaoUserPodeEditarTarefa(UserFromServer.ToUsuario());
                            break;
                        case 34:
                            TrateAlteracaoUserPodeExcluirTarefa(UserFromServer.ToUsuario());
                            break;
                        case 28:
                            TrateAlteracaoUserPodeCriarClienteSemEndereco(UserFromServer.ToUsuario());
                            break;
                        case 29:
                            TrateAlteracaoFazCheckInComCheckoutManualPendente(UserFromServer.ToUsuario());
                            break;
                        case 30:
                            TrateAlteracaoPodeFazerCheckoutManualComPendencias(UserFromServer.ToUsuario());
                            break;
                        case 31:
                            TrateAlteracaoPodeVisualizarCliente(UserFromServer.ToUsuario());
                            break;
                        case 32:
                            TrateAlteracaoRestricaoTiposDeTarefa(UserFromServer.ToUsuario());
                            break;
                        case 35:
                            TrateAlteracaoPodeVisualizarValoresOrcamento(UserFromServer.ToUsuario());
                            break;
                        case 36:
                            TrateAlteracaoPodePreencherRelatorioSemCheckin(UserFromServer.ToUsuario());
                            break;
                        case 49:
                            TrateAlteracaoPodeMovimentarEstoqueEmpresa(UserFromServer.ToUsuario());
                            break;
                        // Columns 37 to 41 share one handler. The authentication reload here runs
                        // whichever user changed, although the handler itself writes only for the
                        // logged-in user.
                        case 37:
                        case 38:
                        case 39:
                        case 40:
                        case 41:
                            TrateAlteracaoPermissoesFatura(UserFromServer.ToUsuario());
                            await UtilAmbiente.RecarregarAutenticacaoAsync(false,false);
                            break;
                        case 48:
                            TrateAlteracaoPodeEditarEnderecoCliente(UserFromServer.ToUsuario());
                            break;
                        case 50:
                            TrateAlteracaoPodeEnviarOSPeloApp(UserFromServer.ToUsuario());
                            break;
                        case 56:
                            TrateAlteracaoPodeCompartilharOrcamento(UserFromServer.ToUsuario());
                            break;
                        case 58:
                            TrateAlteracaoPodeFazerCheckinForaDoDia(UserFromServer.ToUsuario());
                            break;
                    }

                    // UserLocal was fetched by UserFromServer.Codigo, so this compares the stored
                    // code with the key it was looked up by. Whenever they match, authentication
                    // reloads, which means columns 37 to 41 reload it a second time.
                    if (UserFromServer.Codigo == UserLocal.Codigo)
                        await UtilAmbiente.RecarregarAutenticacaoAsync(false,false);

                    // Refreshes the cached logged-in user from the store so later reads of
                    // UtilAmbiente.UserLogado see the values just written. It is skipped when
                    // nobody is logged in or when another user changed.
                    if (UtilAmbiente.UserLogado != null && UserFromServer.Codigo == UtilAmbiente.UserLogado.Codigo)
                        UtilAmbiente.UserLogado = ServicoDeUsuario.ObtenhaServico().ObtenhaUserLogado();
                }
            }
        }

        /// <summary>
        /// In this and the similarly guarded handlers, the null-conditional yields null when nobody
        /// is logged in, so the guard fails for any non-null code and nothing is written.
        /// </summary>
        private void TrateAlteracaoPodeEditarEnderecoCliente(Usuario usuario)
        {
            if (usuario.Codigo == UtilAmbiente.UserLogado?.Codigo)
                ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeEditarEnderecoCliente(usuario);
        }

        private void TrateAlteracaoPodeEnviarOSPeloApp(Usuario usuario)
        {
            if (usuario.Codigo == UtilAmbiente.UserLogado?.Codigo)
                ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeEnviarOSPeloApp(usuario);
        }

        private void TrateAlteracaoPodeCompartilharOrcamento(Usuario usuario)
        {
            if (usuario.Codigo == UtilAmbiente.UserLogado?.Codigo)
                ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeCompartilharOrcamento(usuario);
        }

        private void TrateAlteracaoPodeFazerCheckinForaDoDia(Usuario usuario)
        {
            if (usuario.Codigo == UtilAmbiente.UserLogado?.Codigo)
                ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeFazerCheckinForaDoDia(usuario);
        }

        /// <summary>
        /// Unlike its neighbours, this passes the whole user with no logged-in check, so it applies
        /// to any user.
        /// </summary>
        private void TrateAlteracaoPodeVisualizarCliente(Usuario usuario)
        {
            ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeVisualizarCliente(usuario);
        }

        /// <summary>
        /// A change to the task-type restriction reloads every task type, and only for the
        /// logged-in user. Nothing from the payload beyond the code is read here.
        /// </summary>
        private void TrateAlteracaoRestricaoTiposDeTarefa(Usuario usuario)
        {
            if (usuario.Codigo == UtilAmbiente.UserLogado?.Codigo)
                ServicoDeTarefa.ObtenhaServico().RecarregueTiposDeTarefa();
        }

        private void TrateAlteracaoPodeVisualizarValoresOrcamento(Usuario usuario)
        {
            if (usuario.Codigo == UtilAmbiente.UserLogado?.Codigo)
                ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeVisualizarValoresOrcamento(usuario);
        }

        private void TrateAlteracaoPodePreencherRelatorioSemCheckin(Usuario usuario)
        {
            if (usuario.Codigo == UtilAmbiente.UserLogado?.Codigo)
                ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodePreencherRelatorioSemCheckin(usuario);
        }

        private void TrateAlteracaoPodeMovimentarEstoqueEmpresa(Usuario usuario)
        {
            if (usuario.Codigo == UtilAmbiente.UserLogado?.Codigo)
                ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeMovimentarEstoqueEmpresa(usuario);
        }

        /// <summary>
        /// Like the next handler, this has no logged-in check and passes the whole user to the
        /// service.
        /// </summary>
        private void TrateAlteracaoFazCheckInComCheckoutManualPendente(Usuario usuario)
        {
            ServicoDeUsuario.ObtenhaServico().TrateAlteracaoFazCheckInComCheckoutManualPendente(usuario);
        }

        private void TrateAlteracaoPodeFazerCheckoutManualComPendencias(Usuario usuario)
        {
            ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeFazerCheckoutManualComPendencias(usuario);
        }

        /// <summary>
        /// Writes only for the logged-in user. The caller reloads authentication afterwards for any
        /// user.
        /// </summary>
        private void TrateAlteracaoPermissoesFatura(Usuario usuario)
        {
            if (usuario.Codigo == UtilAmbiente.UserLogado?.Codigo)
                ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPermissoesFatura(usuario);
        }

        /// <summary>
        /// Acts only for the logged-in user. It clears the stored push identifiers and flags a full
        /// environment sync, opening and disposing its own AppDb connection.
        /// </summary>
        private void TrateAlteracaoReloadSns(Usuario UserFromServer)
        {
            if (UserFromServer.Codigo == UtilAmbiente.UserLogado.Codigo)
            {
                using (var dd = new AppDb())
                {
                    // Neither statement has a WHERE clause, so every row of tbAmbiente is updated.
                    // Parameters bind to the ? placeholders in order: blank id, blank token, and
                    // not synchronised.
                    dd.Execute("UPDATE tbAmbiente SET IDPushNotification = ?,TokenPushNotification = ?,SincronizouIDPushNotification = ?",
                        "", "", false);

                    // This only flags a full sync for later; the handler doesn't start one itself.
                    dd.Execute("UPDATE tbAmbiente SET SyncFullAmbiente = ?", true);
                }
            }
        }

        /// <summary>
        /// From here, most handlers pass the user's code plus one field to a service method. They
        /// apply to any user, not only the logged-in one.
        /// </summary>
        private void TrateAlteracaoUserPodeCriarClienteSemEndereco(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeCriarClienteSemEndereco(UserFromServer.Codigo, UserFromServer.PodeCriarClienteSemEndereco);
        }

        private void TrateAlteracaoUserPodePausarTarefa(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().TrateAlteracaoUtilizaPausaTarefa(UserFromServer.Codigo, UserFromServer.PodePausarTarefa);
        }

        private void TrateAlteracaoUserPodeEditarTarefa(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeEditarTarefa(UserFromServer.Codigo, UserFromServer.PodeEditarTarefa);
        }

        private void TrateAlteracaoUserPodeExcluirTarefa(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().TrateAlteracaoPodeExcluirTarefa(UserFromServer.Codigo, UserFromServer.PodeExcluirTarefa);
        }

        /// <summary>
        /// Besides storing the flag, this starts a sync without awaiting it, tagged with this
        /// method's name. The handler returns before the sync completes.
        /// </summary>
        private void TrateAlteracaoVelneviaBasic(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().TrateAlteracaoVelneviaBasic(UserFromServer.Codigo, UserFromServer.VelneviaBasicAtivo);
            UtilSync.SincronizeAsync("TrateAlteracaoVelneviaBasic");
        }

        /// <summary>
        /// Same pattern as the basic flag: the value is stored, then a sync is started and not
        /// awaited.
        /// </summary>
        private void TrateAlteracaoVelneviaServiceAtivo(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().TrateAlteracaoVelneviaService(UserFromServer.Codigo, UserFromServer.VelneviaServiceAtivo);
            UtilSync.SincronizeAsync("TrateAlteracaoVelneviaServiceAtivo");
        }

        private void TrateAlteracaoPodeReagendarTarefa(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().UpdatePodeReagendarTarefa(UserFromServer.Codigo, UserFromServer.PodeReagendarTarefa);
        }

        private void TrateAlteracaoPodeCriarCliente(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().UpdatePodeCriarCliente(UserFromServer.Codigo, UserFromServer.PodeCadastrarCliente);
        }

        /// <summary>
        /// For the logged-in user, the URL is written only when it differs from the cached UrlFoto;
        /// for any other user it is always written, because there is no cached copy to compare.
        /// string.Equals treats two nulls as equal, so a null-to-null change counts as no change.
        /// </summary>
        private void TrateAlteracaoFotoUser(Usuario UserFromServer)
        {
            bool FotoMudou = false;

            if (UserFromServer.Codigo == UtilAmbiente.UserLogado.Codigo)
            {
                FotoMudou = !string.Equals(UtilAmbiente.UserLogado.UrlFoto, UserFromServer.UrlFoto);
            }
            else
            {
                FotoMudou = true;
            }

            if (FotoMudou)
            {
                ServicoDeUsuario.ObtenhaServico().AtualizaFotoUsuario(UserFromServer.Codigo, UserFromServer.UrlFoto);
            }
        }

        private void TrateAlteracaoUserAlterarPontoBase(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().AtualizePodeAlterarPontoBase(UserFromServer.Codigo, UserFromServer.PodeAlterarPontoBase);
        }

        private void TrateAlteracaoUserIndisponivelParaAbrirTarefas(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().AtualizeIndisponivelParaAbrirTarfas(UserFromServer.Codigo, UserFromServer.IndisponivelParaExecutarTarefas);
        }

        private void TrateAlteracaoDeslocamento(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().AtualizeEnviarInfoDeslocamento(UserFromServer.Codigo, UserFromServer.UtilizaDeslocamento);
        }

        private void TrateAlteracaoPoderEditarTarefaCheckout(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().AtualizeEditarTarefaCheckout(UserFromServer.Codigo, UserFromServer.EditaTarefaCheckout);
        }

        private void TrateAlteracaoRaioCheckout(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().AtualizeRaioCheckOut(UserFromServer.Codigo, UserFromServer.RaioCheckout);
        }

        private void TrateAlteracaoRaioCheckin(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().AtualizeRaioCheckIn(UserFromServer.Codigo, UserFromServer.RaioCheckin);
        }

        /// <summary>
        /// The logoff event is raised on the main thread, since it can change the UI. It is raised
        /// only when the target user is the logged-in one.
        /// </summary>
        private void TrateSolicitacaoDeLogout(Usuario UserFromServer, string Serial)
        {
            if (UserFromServer.Codigo != UtilAmbiente.UserLogado?.Codigo)
                return;

            // Called off the main thread, this queues the log-off and returns, so ProcesseAsync
            // can finish and raise the location request before the log-off runs.
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                CentralDeEventos.LanceEventoLogOff(MotivoLogOff.SolicitadoAdm);
            });
        }

        private void TrateAlteracaoOpcaoAbrirTarefaNoLocal(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().AltereAutorizacaoAbrirTarefaLocal(UserFromServer.Codigo, UserFromServer.PodeAbrirTarefaNoLocal);
        }

        private void TrateAlteracaoOpcaoPegarFotoGaleria(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().AltereAutorizacaoPegarFotoGaleria(UserFromServer.Codigo, UserFromServer.PodePegarFotoGaleria);
        }

        private void TrateAlteracaoTempoGps(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().AtualizeFrequenciaAtualizacaoGps(UserFromServer.Codigo, UserFromServer.FrequenciaAtualizacaoGpsMilli);
        }

        private void TrateAlteracaoPrecisaoGps(Usuario UserFromServer)
        {
            ServicoDeUsuario.ObtenhaServico().AtualizePrecisaoGps(UserFromServer.Codigo, UserFromServer.MaximaPrecisaoGpsAceita);
        }

        /// <summary>
        /// Stores the new type under the local code and empties the cached contact list. It then
        /// reloads contacts from the REST service when on-premise and from the SOAP service
        /// otherwise. Because the reload is awaited, ProcesseAsync finishes only after contacts are
        /// back, and the list stays empty in between.
        /// </summary>
        private async Task TrateAlteracaoTipoDeUsuarioAsync(Usuario UserFromServer, Usuario UserLocal)
        {
            ServicoDeUsuario.ObtenhaServico().AtualizeTipoUser(UserLocal.Codigo, UserFromServer.TipoUsuario);

            ServicoDeUsuario.ObtenhaServico().ResetListaDeContatos();
            if (UtilAmbiente.ehOnPremise)
                await WebserviceRest.WebServiceUsuario.CarregueContatosAsync();
            else
                await WebServiceSoap.WebServiceUsuario.CarregueContatosPosLogin();
        }

        /// <summary>
        /// Both the check-in and check-out manual flags are sent in one call, even though only one
        /// of them may have changed.
        /// </summary>
        private void TrateAlteracaoTipoCheckInOut(Usuario UserFromServer, Usuario UserLocal)
        {
            ServicoDeUsuario.ObtenhaServico().AtualizeTipoCheckInCheckout(UserLocal.Codigo, UserFromServer.CheckInManual, UserFromServer.CheckOutManual);
        }

        private void TrateAlteracaoCargoUsuario(Usuario UserFromServer, Usuario UserLocal)
        {
            ServicoDeUsuario.ObtenhaServico().AltereCargoUsuario(UserLocal.Codigo, UserFromServer.Cargo);
        }

        /// <summary>
        /// Stores the new name, then raises a change event. Its payload text is built from the
        /// code, the new name and UserLocal.Nome, which is passed as the previous name.
        /// </summary>
        private void TrateAlteracaoNomeUsuario(Usuario UserFromServer, Usuario UserLocal)
        {
            ServicoDeUsuario.ObtenhaServico().AltereNomeDoUsuario(UserLocal.Codigo, UserFromServer.Nome);

            CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Usuarios, UserLocal.Codigo,
                                                         0, Enumeradores.TipoAlteracao.Alteracao,
                                                         ServicoDeUsuario.ObtenhaServico().ObtenhaTextoNomeAlterado(UserLocal.Codigo, UserFromServer.Nome, UserLocal.Nome));
        }

        /// <summary>
        /// Saves the parsed user only when no local user with that code exists, so a repeated add
        /// notification neither overwrites nor duplicates a record. A payload that doesn't parse is
        /// ignored.
        /// </summary>
        private void AddNovoUsuario(NotificacaoApp N)
        {
            var UserFromServer = UsuarioApp.JsonToUsuarioApp(N.Objeto.ToString());

            if (UserFromServer != null)
            {
                var UserLocal = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(UserFromServer.Codigo);

                if (UserLocal == null)
                {
                    ServicoDeUsuario.ObtenhaServico().SalveUsuario(UserFromServer.ToUsuario());
                }
            }
        }
    }
}
