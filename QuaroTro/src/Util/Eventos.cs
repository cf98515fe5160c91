using CydaTro.Objetos;
using QuaroTro.EnumForms;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.ViewModels.Clientes;
using QuaroTro.Telas.ViewModels.Equipamento;
using QuaroTro.Telas.ViewModels.Produto;
using QuaroTro.Telas.ViewModels.Conversa;
using QuaroTro.Telas.ViewModels.Notificacoes;
using QuaroTro.Telas.Views.Conversa;
using System;
using Xamarin.Forms;

namespace QuaroTro.Util
{
    /// <summary>
    /// Assina os eventos da CentralDeEventos e os repassa às telas do app
    /// </summary>
    public class Eventos
    {
        private static Eventos _Instancia;

        public static Eventos Instancia
        {
            get
            {
                if (_Instancia == null)
                    _Instancia = new Eventos();

                return _Instancia;
            }
        }

        /// <summary>
        /// Pode ser chamado mais de uma vez: cada evento fica assinado uma única vez
        /// </summary>
        public void Inicie()
        {
            CentralDeEventos.OnSolicitacaoLogOff -= TrateSolicitacaoLogOff;
            CentralDeEventos.OnSolicitacaoLogOff += TrateSolicitacaoLogOff;
            CentralDeEventos.OnSolicitacaoDb3 -= TrateSolicitacaoDb3;
            CentralDeEventos.OnSolicitacaoDb3 += TrateSolicitacaoDb3;
            CentralDeEventos.OnSolicitacaoLocalizacao -= TrateSolicitacaoLocalizacao;
            CentralDeEventos.OnSolicitacaoLocalizacao += TrateSolicitacaoLocalizacao;
            CentralDeEventos.OnPercentual -= TratePercentual;
            CentralDeEventos.OnPercentual += TratePercentual;
            CentralDeEventos.OnAlteracaoUpDownload -= TrateAlteracaoUpDownload;
            CentralDeEventos.OnAlteracaoUpDownload += TrateAlteracaoUpDownload;
            CentralDeEventos.OnMsgPrivadaRecebida -= TrateMsgPrivadaRecebida;
            CentralDeEventos.OnMsgPrivadaRecebida += TrateMsgPrivadaRecebida;
            CentralDeEventos.OnMsgGrupoRecebida -= TrateMsgGrupoRecebida;
            CentralDeEventos.OnMsgGrupoRecebida += TrateMsgGrupoRecebida;
            CentralDeEventos.OnMsgPrivadaEntregueSrv -= TrateMsgPrivadaEntregueSrv;
            CentralDeEventos.OnMsgPrivadaEntregueSrv += TrateMsgPrivadaEntregueSrv;
            CentralDeEventos.OnMsgPvtEntregueDestino -= TrateMsgPvtEntregueDestino;
            CentralDeEventos.OnMsgPvtEntregueDestino += TrateMsgPvtEntregueDestino;
            CentralDeEventos.OnMsgPvtVisualizada -= TrateMsgPvtVisualizada;
            CentralDeEventos.OnMsgPvtVisualizada += TrateMsgPvtVisualizada;
            CentralDeEventos.OnMsgPrivadaErro -= TrateMsgPrivadaErro;
            CentralDeEventos.OnMsgPrivadaErro += TrateMsgPrivadaErro;
            CentralDeEventos.OnNovoItemNaoVisualizado -= TrateNovoItemNaoVisualizado;
            CentralDeEventos.OnNovoItemNaoVisualizado += TrateNovoItemNaoVisualizado;
            CentralDeEventos.OnFimDownload -= TrateFimDownload;
            CentralDeEventos.OnFimDownload += TrateFimDownload;
            CentralDeEventos.onNotificacaoCustomVelnevia -= TrateNotificacaoCustomVelnevia;
            CentralDeEventos.onNotificacaoCustomVelnevia += TrateNotificacaoCustomVelnevia;
            CentralDeEventos.OnAlteracao -= TrateAlteracaoNotificacao;
            CentralDeEventos.OnAlteracao += TrateAlteracaoNotificacao;
        }

        private async void TrateSolicitacaoLogOff(Enumeradores.MotivoLogOff Motivo)
        {
            try
            {
                await AmbienteForms.Instancia.EfetueLogOff(Motivo);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        private async void TrateSolicitacaoDb3()
        {
            try
            {
                await AmbienteForms.Instancia.EnvieDB3Async();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        private void TrateSolicitacaoLocalizacao(Enumeradores.RazaoSolicitacaoPosicao Razao)
        {
            GpsForms.Instancia.SolicitePosicao(Razao);
        }

        private void TratePercentual(string Percentual)
        {
            VelneviaNavegacao.AltereTextoBusy(Percentual);
        }

        private void TrateAlteracaoUpDownload(int CodigoInterno, Enumeradores.StatusUpDownload Status)
        {
            var S = new StatusUpDownload { Chave = CodigoInterno, Status = Status };
            TarefaAnexosViewModel.EventoUpDownload?.Execute(S);
            FaturaAnexosViewModel.EventoUpDownload?.Execute(S);
            ClienteAnexosViewModel.EventoUpDownload?.Execute(S);
            EquipamentoAnexoViewModel.EventoUpDownload?.Execute(S);
            ProdutoDetalhesAnexosViewModel.EventoUpDownload?.Execute(S);
        }

        private void TrateMsgPrivadaRecebida(MensagemPrivada Msg)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ContatosViewModel.CarregueNovaMensagemPrivada?.Invoke(Msg);
                ConversaViewModel.CarregueNovaMensagemPrivada?.Invoke(Msg);
                MenuPrincipalViewModel.ReloadQtdDeMensagens?.Invoke();
            });
        }

        private void TrateMsgGrupoRecebida(MensagemGrupo Msg)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ContatosViewModel.CarregueNovaMensagemGrupo?.Invoke(Msg);
                ConversaViewModel.CarregueNovaMensagemGrupo?.Invoke(Msg);
                MenuPrincipalViewModel.ReloadQtdDeMensagens?.Invoke();
            });
        }

        private void TrateMsgPrivadaEntregueSrv(int CodigoInterno, long CodigoAbs, DateTime DataEntrega)
        {
            AtualizeStatusMensagem(CodigoAbs, CodigoInterno, StatusMensagem.Enviada);
        }

        private void TrateMsgPvtEntregueDestino(long CodigoAbs, int CodigoInterno)
        {
            AtualizeStatusMensagem(CodigoAbs, CodigoInterno, StatusMensagem.Recebida);
        }

        private void TrateMsgPvtVisualizada(long CodigoAbs, int CodigoInterno)
        {
            AtualizeStatusMensagem(CodigoAbs, CodigoInterno, StatusMensagem.Lida);
        }

        private void TrateMsgPrivadaErro(int CodigoInterno)
        {
            AtualizeStatusMensagem(0, CodigoInterno, StatusMensagem.Erro);
        }

        private void AtualizeStatusMensagem(long CodigoAbs, long CodigoInterno, StatusMensagem Status)
        {
            Device.BeginInvokeOnMainThread(() => ConversaView.AtualizeStatusMensagem?.Invoke(CodigoAbs, CodigoInterno, Status));
        }

        private void TrateNovoItemNaoVisualizado(Enumeradores.Menu Menu)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MenuPrincipalViewModel.ReloadQtdDeMensagens?.Invoke();
                MenuPrincipalViewModel.ReloadQtdeNotificacoes?.Invoke();
            });
        }

        private void TrateFimDownload(Enumeradores.NotificacaoMobile N)
        {
            Device.BeginInvokeOnMainThread(() => NotificacoesViewModel.Reload?.Invoke());
        }

        private async void TrateNotificacaoCustomVelnevia(CydaTro.ObjetosJSON.CustomNotificacaoVelnevia C)
        {
            try
            {
                await NotificacaoForms.Instancia.NotifiqueAsync(new NotificacaoMobile { Tipo = Enumeradores.NotificacaoMobile.CustomNotificacaoVelnevia, TabelaAlteracao = Enumeradores.Alteracao.CustomNotificacaoVelnevia,
                    DataCriacao = UtilData.Now(), AgendadoPara = UtilData.Now(), ShowNoMenuNotificacoes = true, ObjetoJson = C.ToJson() });
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        /// <summary>
        /// Uma alteração do servidor numa coluna da tarefa que tem notificação vira uma notificação do app
        /// </summary>
        private async void TrateAlteracaoNotificacao(Enumeradores.Alteracao Alteracao, long Chave, long Valor, Enumeradores.TipoAlteracao Tipo, object Objeto)
        {
            try
            {
                var TipoNotificacao = NotificacaoMobile.ColunaAlteradaToEnum(Alteracao, Valor);
                if (TipoNotificacao != Enumeradores.NotificacaoMobile.None)
                    await NotificacaoForms.Instancia.NotifiqueAsync(new NotificacaoMobile { Chave = Chave, TabelaAlteracao = Alteracao, Tipo = TipoNotificacao,
                        DataCriacao = UtilData.Now(), AgendadoPara = UtilData.Now(), ShowNoMenuNotificacoes = true, ObjetoJson = Newtonsoft.Json.JsonConvert.SerializeObject(Objeto) });
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }
    }
}
