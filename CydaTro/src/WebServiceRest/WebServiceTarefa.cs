using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CydaTro.WebserviceRest
{
    /// <summary>
    /// Tarefas pela API REST (servidor on-premise): os métodos que o WebServiceSoap.WebServiceTarefa tem para o SOAP.
    /// </summary>
    public class WebServiceTarefa
    {
        #region STATUS DA TAREFA

        public static void SalveCheckIn(Tarefa T) => SalveStatusAsync(T, Enumeradores.StatusTarefa.CheckIn);

        public static void SalveCheckOut(Tarefa T, Gps Posicao) => SalveStatusAsync(T, Enumeradores.StatusTarefa.CheckOut);

        public static void AtualizeDataChegada(Tarefa T) => SalveStatusAsync(T, Enumeradores.StatusTarefa.Chegada);

        public static void AtualizeDataSaida(Tarefa T, Gps Posicao) => SalveStatusAsync(T, Enumeradores.StatusTarefa.Saida);

        /// <summary>
        /// Envia um status e, aceito pelo servidor, marca-o como salvo; a falha fica pendente para a sincronização.
        /// </summary>
        private static async Task SalveStatusAsync(Tarefa T, Enumeradores.StatusTarefa Status)
        {
            try
            {
                await UtilWs.ObtenhaUtil().InvokeAsync("salvestatustarefa", T.ToParamWsStatusTarefa(Status));

                var servico = ServicoDeTarefa.ObtenhaServico();
                switch (Status)
                {
                    case Enumeradores.StatusTarefa.CheckIn: servico.AtualizeCheckInSalvoServidor(T.CodigoInterno); break;
                    case Enumeradores.StatusTarefa.CheckOut: servico.AtualizeCheckOutSalvoServidor(T.CodigoInterno); break;
                    case Enumeradores.StatusTarefa.Chegada: servico.AtualizeSyncDataChegada(T.CodigoInterno); break;
                    case Enumeradores.StatusTarefa.Saida: servico.AtualizeSyncDataSaida(T.CodigoInterno); break;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        public static async void AtualizeTarefaEntregue(Tarefa T)
        {
            try
            {
                await UtilWs.ObtenhaUtil().InvokeAsync("atualizetarefaentregue", new ParamWsGenerico() { Chave = T.CodigoTarefa, ValorStr = UtilData.DateToDateApi(UtilData.Now()) });
                ServicoDeTarefa.ObtenhaServico().AtualizeSyncEntregue(T.CodigoInterno);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        public static async void EditeTarefa(Tarefa T)
        {
            try
            {
                await UtilWs.ObtenhaUtil().InvokeAsync("editetarefa", T.ToParamWsEdicaoTarefa());
                ServicoDeTarefa.ObtenhaServico().AtualizeEdicaoTarefaSync(T.CodigoInterno);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        #endregion

        #region DOWNLOAD

        public static async Task<bool> CarregueTiposDeTarefa()
        {
            try
            {
                var Tipos = await UtilWs.ObtenhaUtil().InvokeAsync<List<TipoTarefaApp>>("obtenhatiposdetarefa", new ParamWsGenerico());
                foreach (var T in Tipos)
                    ServicoDeTarefa.ObtenhaServico().SalveTipoTarefa(T.ToTipoTarefa(), T.ToListObrigacao());

                ServicoDeAmbiente.ObtenhaServico().AtualizeTipoTarefaSincronizada();
                CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadTiposDeTarefa);
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }

        public static async Task<bool> CarregueMotivosPausaAsync()
        {
            try
            {
                var Motivos = await UtilWs.ObtenhaUtil().InvokeAsync<List<MotivoPausaTarefaApp>>("obtenhamotivospausatarefa", new ParamWsGenerico());
                foreach (var M in Motivos)
                    ServicoDeTarefa.ObtenhaServico().SalveMotivoPausaTarefa(M.toMotivo());

                ServicoDeAmbiente.ObtenhaServico().AtualizeMotivosPausaTarefaSync();
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }

        public static async Task<bool> CarregueHistoricoRelatorioTarefaEmailAsync()
        {
            try
            {
                var Registros = await UtilWs.ObtenhaUtil().InvokeAsync<List<RegistroEmailApp>>("obtenhahistoricoenviorelatoriotarefaemail", new ParamWsGenerico());
                ServicoDeTarefa.ObtenhaServico().SalveRegistroEnvioEmailTarefabyServer(Registros.Select(R => R.ToRegistroEmailTarefa()).ToList());
                ServicoDeAmbiente.ObtenhaServico().AtualizeHistoricoEmailTarefaCarregado();
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }

        /// <summary>
        /// As tarefas do mês corrente.
        /// </summary>
        public static async Task<bool> CarregueTarefasDoMesAsync()
        {
            var Hoje = UtilData.Now().Date;
            var Inicio = new DateTime(Hoje.Year, Hoje.Month, 1);
            if (!await CarregueTarefasAsync(Inicio, Inicio.AddMonths(1).AddDays(-1)))
                return false;

            ServicoDeAmbiente.ObtenhaServico().AtualizeTarefasSincronizadas();
            return true;
        }

        /// <summary>
        /// As tarefas dos quatro dias passados aos sete à frente, como na sincronização manual do SOAP.
        /// </summary>
        public static async Task<bool> CarregueTodasTarefasAsync()
        {
            var Hoje = UtilData.Now().Date;
            if (!await CarregueTarefasAsync(Hoje.AddDays(-4), Hoje.AddDays(7)))
                return false;

            ServicoDeAmbiente.ObtenhaServico().AtualizeTodasTarefasDoPassadoRecebidas();
            return true;
        }

        private static async Task<bool> CarregueTarefasAsync(DateTime Inicio, DateTime Fim)
        {
            try
            {
                var Tarefas = await UtilWs.ObtenhaUtil().InvokeAsync<List<TarefaApp>>("obtenhatarefas",
                    new ParamWsFiltroGetTarefas() { DataIni = UtilData.DateToDateApi(Inicio), DataFim = UtilData.DateToDateApi(Fim) });

                foreach (var T in Tarefas)
                {
                    await ServicoDeTarefa.ObtenhaServico().SalveTarefasFromServerAsync(T.ToTarefa(), T.Relato, T.Assinatura64, T.NomeAssinatura, T.DocAssinatura,
                        T.ToRespostas(), T.ToAnexo(), T.ToTag(), T.toOrcamento(), T.toEquipamento(), T.toPausa(),
                        T.toProdutosTarefa(), T.toServicosTarefa(), T.toCustosAdicionaisTarefa(), caminhoSalveTarefa: "rest");
                }
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }

        #endregion
    }
}
