/*
 * Keeps equipment data in step with the server in both directions. SincronizeAsync uploads, in
 * order, unsent equipment, then unsent movements, then unsent movement rollbacks.
 * CarregueEquipamentos downloads categories and then pages of equipment, marks the download
 * finished and raises an end-of-download event. Downloads and rollback uploads each have their own
 * single-slot semaphore with a one-minute wait, so a caller waiting longer gives up instead of
 * running in parallel. Equipment upload first sends any photo to S3 and stores its URL, then posts
 * the reloaded record and stores the server's code and identifier.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Objetos.Equipamentos;
using CydaTro.ObjetosJSON.Equipamentos;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using Xamarin.Forms;

namespace CydaTro.WebServiceRest
{
    public class WebServiceEquipamento
    {
        private static readonly TimeSpan LockDownloadTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDownload = new SemaphoreSlim(1);
        private static readonly TimeSpan LockRollBackTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockRollBack = new SemaphoreSlim(1);

        public static async Task<Boolean> SincronizeAsync(Boolean stopSeErro = false)
        {
            try
            {
                //Equipamentos
                List<Equipamento> equipamentos = ServicoDeEquipamento.Instancia.GetEquipamentosNaoEnviados();
                // SalveEquipamentoAsync handles its own errors, so a failed item does not stop
                // this loop or the later phases.
                foreach (var item in equipamentos)
                    await SalveEquipamentoAsync(item);

                //Movimentações
                List<EquipamentoMovimentacao> movimentacoes = ServicoDeEquipamento.Instancia.GetMovimentacoesNaoEnviadas();
                // Only this phase receives stopSeErro. When it is true, a failed movement is
                // rethrown, the rollback phase is skipped, and the catch below rethrows the error
                // again.
                foreach (var item in movimentacoes)
                    await SalveMovimentacaoDeEquipamentoAsync(item, stopSeErro);

                //RollBack
                List<EquipamentoRollBackMov> rollbacks = ServicoDeEquipamento.Instancia.GetRollBacksEquipamentosNaoEnviados();
                foreach(var item in rollbacks)
                    await SalveRollBackMovEquipamentoServerAsync(item);

                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);

                // With stopSeErro false the error is swallowed and the method returns false. True
                // is returned only when all three phases finished.
                if (stopSeErro)
                    throw;
            }

            return false;
        }

        public static async Task<Boolean> CarregueEquipamentos(TimeSpan? T = null)
        {
            Boolean lockObtido = false;
            try
            {
                // WaitAsync with a timeout returns false when the minute runs out; the download is
                // then skipped and finally does not release a lock it never took.
                lockObtido = await LockDownload.WaitAsync(LockDownloadTimeout);
                if (!lockObtido)
                    return false;
                await CarregueCategoriasFromServerAsync(T);
                await CarregueEquipamentosFromServerAsync(T);
                ServicoDeAmbiente.ObtenhaServico().AtualizeEquipamentosSincronizados();
                CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadEquipamentos);

                return true;
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
            finally
            {
                if (lockObtido)
                    LockDownload.Release();
            }          

            return false;
        }

        public static async Task CarregueCategoriasFromServerAsync(TimeSpan? timeout)
        {
            List<EquipamentoCategoriaApp> categoriasApp = await UtilWs.ObtenhaUtil().InvokeAsync<List<EquipamentoCategoriaApp>> 
                ("getcategorias", new ParamWsGenerico(), timeout);

            foreach (var item in categoriasApp)
                ServicoDeEquipamento.Instancia.SalveCategoria(item.ToEquipamentoCategoria());
        }

        /// <summary>
        /// Downloads equipment in pages, resuming from the last server id recorded in the
        /// environment. Example: with a stored id of 0, a page whose last item has Codigo 120
        /// stores 120, and the next request sends 120. An empty page ends the loop. Progress
        /// depends on AtualizeUltimoIdAbsEquipamentoFromServer advancing the value read from
        /// UtilAmbiente.Ambiente.
        /// </summary>
        private static async Task CarregueEquipamentosFromServerAsync(TimeSpan? timeout)
        {
            Boolean Download = true;
            var servico = ServicoDeEquipamento.Instancia;

            while (Download)
            {
                //Obtenha os equipamentos apartir do ultimo id, que pode ter sido carregados
                long UltimoID = UtilAmbiente.Ambiente.UltimoIDEquipamentoFromServer;
                List<EquipamentoApp> Equipamentos = await UtilWs.ObtenhaUtil().InvokeAsync<List<EquipamentoApp>>
                    ("getequipamentos", new ParamWsGenerico() { ValorLong = UltimoID }, timeout);
        
                foreach (var item in Equipamentos)
                    servico.SalveEquipamento(item.toEquipamentoFull());

                // The last element of the page is taken as the resume point. A page whose last
                // Codigo is not positive leaves the stored id unchanged.
                int UltimoIdCarregado = Equipamentos.Count > 0 ? Equipamentos[Equipamentos.Count - 1].Codigo : 0;
                if (UltimoIdCarregado > 0)
                    ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIdAbsEquipamentoFromServer(UltimoIdCarregado);

                Download = Equipamentos.Count > 0;
            }
        }

        /// <summary>
        /// Starts the upload without awaiting it and with stopSeErro false, so errors are only
        /// passed to TrateExcessao.
        /// </summary>
        public static void SalveMovimentacaoDeEquipamento(EquipamentoMovimentacao E) => SalveMovimentacaoDeEquipamentoAsync(E);

        private static async Task SalveMovimentacaoDeEquipamentoAsync(EquipamentoMovimentacao E, Boolean stopSeErro = false)
        {
            try
            {
                // A movement without a positive task code and equipment code is neither sent nor
                // marked as synced.
                if (E.CodigoTarefa > 0 && E.CodigoEquipamento > 0)
                {
                    await UtilWs.ObtenhaUtil().InvokeAsync("salvemovimentacaodeequipamento", E.toParamWs());
                    ServicoDeEquipamento.Instancia.AtualizeMovimentacaoSync(E.CodigoApp);
                }
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);

                if (stopSeErro)
                    throw;
            }
        }

        public static async Task SalveEquipamentoAsync(Equipamento equipamento)
        {
            try
            {
                // Looks the equipment up again by CodigoApp and skips it if the stored copy is
                // already marked Sync.
                if (ServicoDeEquipamento.Instancia.GetEquipamento(equipamento.CodigoApp).Sync)
                    return;

                String UrlImagem = await UploadFotoEquipamentoAsync(equipamento);
                // The record is reloaded after the photo upload, which may have stored a new URL.
                // The request is built from the reloaded object, not from the one passed in.
                Equipamento e = equipamento.Reload();
                RetornoSalvaEquipamentoApp retorno = await UtilWs.ObtenhaUtil().InvokeAsync<RetornoSalvaEquipamentoApp>
                    ("salveequipamento", e.toParamWsCadastra());

                // A null reply stores no server code or identifier for the equipment.
                if (retorno != null)
                    ServicoDeEquipamento.Instancia.AtualizeEquipamentoSalvoServer(equipamento.CodigoApp, retorno.Codigo, retorno.Identificador);
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
        }

        /// <summary>
        /// Returns the URL already on the equipment when there is one. Otherwise it uploads the
        /// photo stream, if any, as a .png, saves the resulting URL locally and returns it. With no
        /// photo it returns an empty string.
        /// </summary>
        private static async Task<String> UploadFotoEquipamentoAsync(Equipamento equipamento)
        {
            if (!String.IsNullOrEmpty(equipamento?.UrlImagem))
                return equipamento.UrlImagem;

            if (await equipamento?.FotoStreamAsync() != null)
            {
                String UrlImagem = await UtilAwsS3.UploadFileAsync(await equipamento.FotoStreamAsync(), Enumeradores.AnexoPara.Equipamento, ".png");
                ServicoDeEquipamento.Instancia.AtualizeUrlEquipamento(equipamento.CodigoApp, UrlImagem);
                return UrlImagem;
            }

            return String.Empty;
        }

        public static void SalveRollBackMovEquipamentoServer(EquipamentoRollBackMov rollback) => SalveRollBackMovEquipamentoServerAsync(rollback);

        private static async Task SalveRollBackMovEquipamentoServerAsync(EquipamentoRollBackMov rollback)
        {
            // The wait is outside the try, so the finally below runs only after the slot was
            // taken, and its unconditional Release is balanced.
            if (!await LockRollBack.WaitAsync(LockRollBackTimeout))
                return;

            try
            {
                //Verifica se a alteração ainda existe, porque a alteração pode ter sido processada por uma notificação remota 
                if (ServicoDeEquipamento.Instancia.GetRollBackMovEquipamento(rollback.CodigoApp) == null)
                    return;

                // The local rollback is deleted only after the server call returns; on failure it
                // is kept.
                await UtilWs.ObtenhaUtil().InvokeAsync("gererollbackmovimentacaocancelamento", rollback.toParamWs());
                ServicoDeEquipamento.Instancia.DelRollBackMovEquipamento(rollback.CodigoApp);
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
            finally
            {
                LockRollBack.Release();
            }
        }
    }
}
