using System;
using System.Collections.Generic;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Utilidades;
using static Enumeradores;
using CydaTro.SignalR;

namespace CydaTro.Servicos
{
    /// <summary>
    /// A new service and mapper come with each ObtenhaServico call, so the mapper cache lasts only
    /// as long as one instance.
    /// </summary>
    public class ServicoDeAmbiente
    {
        private MapeadorDeAmbiente MapeadorAmbiente { get; set; }

        public static ServicoDeAmbiente ObtenhaServico()
        {
            return new ServicoDeAmbiente();
        }

        public bool ConverteuBD(int NumeroVersaoAtual)
        {
            return ObtenhaMapeador().ConverteuBD(NumeroVersaoAtual);
        }

		public void MarqueVersaoComoConvertida(int NumeroVersao, string NomeVersao, DateTime Data)
        {
            ObtenhaMapeador().ConvertaBD(NumeroVersao, NomeVersao, Data);
        }

        public Ambiente ObtenhaAmbiente()
        {
            return ObtenhaMapeador().ObtenhaInfoAmbiente();
        }

        public void AtualizeConfigGerais(bool CarteiraDeClienteAtiva, bool ObrigaTipoTarefa, bool BloqueiaAberturaTarefaMesmoHorario, bool CpfCNpjObrigatorioCliente, bool permiteCPFCNPJDuplicado, bool podeVisualizarPropaganda, bool habilitaEscolhaCategoriaFinanceira, bool obrigarEscolhaCategoriaFinanceira)
        {
            ObtenhaMapeador().AtualizeConfigGerais(CarteiraDeClienteAtiva, ObrigaTipoTarefa, BloqueiaAberturaTarefaMesmoHorario, CpfCNpjObrigatorioCliente, permiteCPFCNPJDuplicado, podeVisualizarPropaganda, habilitaEscolhaCategoriaFinanceira, obrigarEscolhaCategoriaFinanceira);
        }

        public void AtualizeLoginEfetuado()
        {
            ObtenhaMapeador().AtualizeLoginEfetuado();
        }

        /// <summary>
        /// Order matters. Disconnecting first stops SignalR handlers from writing while the
        /// database is cleared, and clearing the user makes handlers that check login skip their
        /// work. The database is then created again empty.
        /// </summary>
        public void ReinicieAmbiente()
        {
            SignalRCliente.Desconecte();

            UtilAmbiente.UserLogado = null;

            UtilBD.LimpeBanco();

            UtilBD.CrieBanco();
        }

        public void AtualizeTarefasSincronizadas()
        {
            ObtenhaMapeador().AtualizeTarefasSincronizadas();
        }

        public void AtualizeTipoTarefaSincronizada()
        {
            ObtenhaMapeador().AtualizeTipoTarefaSincronizado();
        }
        
        public void AtualizeTipoAusenciaSincronizada()
        {
            ObtenhaMapeador().AtualizeTipoAusenciaSincronizado();
        }
        
        public void AtualizeCategoriasFinanceirasSincronizada()
        {
            ObtenhaMapeador().AtualizeCategoriasFinanceirasSincronizado();
        }

        public void AtualizeTagsSincronizadas()
        {
            ObtenhaMapeador().AtualizeTagsSincronizadas();
        }

        public void AtualizeCargaHorariaSincronizada()
        {
            ObtenhaMapeador().AtualizeCargaHorariaSincronizada();
        }

        public void AtualizeContatosSincronizados()
        {
            ObtenhaMapeador().AtualizeContatosSincronizados();
        }

        public void AtualizeCheckListsSincronizados()
        {
            ObtenhaMapeador().AtualizeCheckListSincronizados();
        }

        public void AtualizeHistoricoEmailTarefaCarregado()
        {
            ObtenhaMapeador().AtualizeHistoricoEmailTarefaCarregado();
        }

        public void AtualizeTipoDespesasSincronizadas()
        {
            ObtenhaMapeador().AtualizeTipoDespesasSincronizadas();
        }

        public void AtualizeDespesasSincronizadas()
        {
            ObtenhaMapeador().AtualizeDespesasSincronizadas();
        }

        public void AtualizeGruposSincronizados()
        {
            ObtenhaMapeador().AtualizeGruposSincronizados();
        }

        public void AtualizeTodasTarefasDoPassadoRecebidas()
        {
            ObtenhaMapeador().AtualizeTodasTarefasDoPassadoRecebidas();
        }

        public void AtualizeNovasTarefasByLote()
        {
            ObtenhaMapeador().AtualizeNovasTarefasByLote();
        }

        public void AtualizeNovosProdutosByLote()
        {
            ObtenhaMapeador().AtualizeNovosProdutosByLote();
        }

        public void AtualizeNovosEquipamentosByLote()
        {
            ObtenhaMapeador().AtualizeNovosEquipamentosByLote();
        }

        public void AtualizeClientesSincronizados(bool Sincronizou = true)
        {
            ObtenhaMapeador().AtualizeClientesSincronizados(Sincronizou);
        }

        public void AtualizeServicosOrcamentoSincronizados(bool Sincronizou = true)
        {
            ObtenhaMapeador().AtualizeServicosOrcamentoSincronizados(Sincronizou);
        }
        
        public void AtualizeContatosClientesSincronizados(bool Sincronizou = true)
        {
            ObtenhaMapeador().AtualizeContatosClientesSincronizados(Sincronizou);
        }

        public void AtualizeGruposDeClienteSincronizados()
        {
            ObtenhaMapeador().AtualizeGruposDeClienteSincronizados();
        }

        public void AtualizeSegmentosSincronizados()
        {
            ObtenhaMapeador().AtualizeSegmentosSincronizados();
        }

        public void AtualizeNovaVersaoApp()
        {
            ObtenhaMapeador().AtualizeNovaVersaoApp();
        }

        /// <summary>
        /// Returns -1 instead of 0 when nothing is pending. Callers must treat any negative value
        /// as "none".
        /// </summary>
        public int ObtenhaQtdeItensNaoVisualizados()
        {
            var Qtde = ServicoDeTarefa.ObtenhaServico().QtdeTarefasNaoVisualizadas(UtilData.Now());
            if (Qtde <= 0)
            {
                return -1;
            }
            return Qtde;
        }

        public void AtualizeIDPushNotificationSincronizado()
        {
            ObtenhaMapeador().AtualizeIDPushNotificationSincronizado();
        }

        public void AtualizeIDPushNotification(string ID, string Token)
        {
            ObtenhaMapeador().AtualizeIDPushNotification(ID, Token);
        }

        public void AtualizeStatusLogin(bool LoginFeito)
        {
            ObtenhaMapeador().AtualizeStatusLogin(LoginFeito);
        }

        public void AtualizeConfigCarteiraCliente(bool Ativa)
        {
            ObtenhaMapeador().AtualizeConfigCarteiraCliente(Ativa);
        }

        public void AtualizeObrigatoriedadeTipoTarefa(bool ehObrigatorio)
        {
            ObtenhaMapeador().AtualizeObrigatoriedadeTipoTarefa(ehObrigatorio);
        }
        
        public void AtualizePermissaoCategoriaFinanceira(bool escolhaCategoriaFinanceira, bool EscolhaCategoriaFinanceiraObrigatorio)
        {
            ObtenhaMapeador().AtualizePermissaoCategoriaFinanceira(escolhaCategoriaFinanceira, EscolhaCategoriaFinanceiraObrigatorio);
        }

        public void AtualizeAbrirTarefaMesmoHorario(bool Bloqueia)
        {
            ObtenhaMapeador().AtualizeAbrirTarefaMesmoHorario(Bloqueia);
        }

        public void AtualizeUltimoIDAbsChecklistFromServer(long UltimoID)
        {
            ObtenhaMapeador().AtualizeUltimoIDAbsChecklistFromServer(UltimoID);
        }

        public void AtualizeUltimoIDAbsClienteFromServer(long UltimoID)
        {
            ObtenhaMapeador().AtualizeUltimoIDAbsClienteFromServer(UltimoID);
        }

        public void AtualizeUrlSignalrWebService(string UrlSignalR, string UrlWebService)
        {
            ObtenhaMapeador().AtualizeUrlSignalrWebService(UrlSignalR, UrlWebService);
        }

        public void AtualizeUltimoIDAbsTarefaFromServer(long UltimoID)
        {
            ObtenhaMapeador().AtualizeUltimoIDAbsTarefaFromServer(UltimoID);
        }

        public void AtualizeUltimoIdAbsProdutoFromServer(long UltimoID)
        {
            ObtenhaMapeador().AtualizeUltimoIdAbsProdutoFromServer(UltimoID);
        }

        public void AtualizeProdutosSincronizados()
        {
            ObtenhaMapeador().AtualizeProdutosSincronizados();
        }

        public void AtualizeEquipamentosSincronizados()
        {
            ObtenhaMapeador().AtualizeEquipamentosSincronizados();
        }

        public void AtualizeUltimoIdAbsEquipamentoFromServer(long UltimoID)
        {
            ObtenhaMapeador().AtualizeUltimoIdAbsEquipamentoFromServer(UltimoID);
        }

        public void AtualizeOrcamentosSync()
        {
            ObtenhaMapeador().AtualizeOrcamentosSync();
        }

        public void AtualizeFormasPagamentoSync()
        {
            ObtenhaMapeador().AtualizeFormasPagamentoSync();
        }

        /// <summary>
        /// Marks everything for reload in the local store and then starts a sync without awaiting
        /// it, so the method returns before any data arrives.
        /// </summary>
        public void ReloadTodasInformacoes()
        {
            ObtenhaMapeador().ReloadTodasInformacoes();
            UtilSync.SincronizeAsync("ReloadTodasInformacoes");
        }

        public void ReloadQuestionarios()
        {
            ObtenhaMapeador().ReloadQuestionarios();
            UtilSync.SincronizeAsync("ReloadQuestionarios");
        }

        public void AtualizeMotivosPausaTarefaSync()
        {
            ObtenhaMapeador().AtualizeMotivosPausaTarefaSync();
        }

        public void AtualizeProximaNotificacaoNovaVersao()
        {
            ObtenhaMapeador().AtualizeProximaNotificacaoNovaVersao();
        }

        /// <summary>
        /// Created on first use and reused for this instance's later calls.
        /// </summary>
        private MapeadorDeAmbiente ObtenhaMapeador()
        {

            if (MapeadorAmbiente == null)
            {
                MapeadorAmbiente = new MapeadorDeAmbiente();
            }

            return MapeadorAmbiente;
        }

        /// <summary>
        /// Always returns eight entries in a fixed order, one per entity, including those whose
        /// count is zero.
        /// </summary>
        public List<NotSync> GetDadosNaoSincronizados()
        {
            var QtdeTarefas = ServicoDeTarefa.ObtenhaServico().GetQtdeTarefasItensNotSync();
            var QtdeClientes = ServicoDeCliente.ObtenhaServico().GetQtdeItensClientesNotSync();
            var QtdeDespesas = ServicoDeDespesa.Instancia.GetQuantidadeItensNotSync();
            var OrcamentoQtde = ServicoDeProduto.Instancia.GetQtdeItensOrcamentoNotSync();
            var ItemEquipamento = ServicoDeEquipamento.Instancia.QtdeQtdeItemEqtoNotSync();
            var GpsNotSync = ServicoDeGps.ObtenhaServico().GetQtdeNotSync();
            var QtdeProdutoNotSync = ServicoDeProduto.Instancia.GetQtdeProdutosNaoSincronizados();
            var QtdeServicosNotSync = ServicoDeProduto.Instancia.GetQtdeServicosNaoSincronizados();
            

            return new List<NotSync>()
            {
                new NotSync(){Entidade = DadosToSync.Tarefas, Quantidade = QtdeTarefas},
                new NotSync(){Entidade = DadosToSync.Clientes, Quantidade = QtdeClientes},
                new NotSync(){Entidade = DadosToSync.Despesas, Quantidade = QtdeDespesas},
                new NotSync(){Entidade = DadosToSync.Orcamentos, Quantidade = OrcamentoQtde},
                new NotSync(){Entidade = DadosToSync.Equipamentos, Quantidade = ItemEquipamento},
                new NotSync(){Entidade = DadosToSync.GPS, Quantidade = GpsNotSync},
                new NotSync(){Entidade = DadosToSync.Produtos, Quantidade = QtdeProdutoNotSync},
                new NotSync(){Entidade = DadosToSync.Servicos, Quantidade = QtdeServicosNotSync}
            };
        }

        public void AtualizeFiltroAgendaGestor(string filtroJ)
        {
            ObtenhaMapeador().AtualizeFiltroAgendaGestor(filtroJ);
        }

        public void AtualizeCPFCnpjClienteObrigatorio(Boolean Obrigatorio)
        {
            ObtenhaMapeador().AtualizeCPFCnpjClienteObrigatorio(Obrigatorio);
        }

        public void AtualizePermiteCpfCnpjDuplicado(bool permiteCpfCnpjDuplicado)
        {
            ObtenhaMapeador().AtualizePermiteCpfCnpjDuplicado(permiteCpfCnpjDuplicado);
        }

        public void HabilitaLimiteFotosQuestionario(Boolean permiteLimiteFotosQuestionario)
        {
            ObtenhaMapeador().HabilitaLimiteFotosQuestionario(permiteLimiteFotosQuestionario);
        }

        public void HabilitaSalvamentoAutomaticoQuestionario(Boolean permiteSalvamentoAutomatico)
        {
            ObtenhaMapeador().HabilitaSalvamentoAutomaticoQuestionario(permiteSalvamentoAutomatico);
        }
    }
}
