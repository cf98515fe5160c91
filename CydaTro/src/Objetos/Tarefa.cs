/*
 * Stores one service task as a SQLite row in tbTarefa and derives from it everything the app shows
 * or allows. Scheduling, location, check-in/check-out, arrival/departure, displacement notices and
 * per-event Sync flags are plain columns. Computed properties combine those columns with the clock
 * from UtilData and the logged-in user in UtilAmbiente. Related products, services, costs,
 * invoices, client, task type and questionnaire are fetched from service singletons on each read,
 * keyed by CodigoInterno and CodigoTarefa. The To* methods build web-service parameter objects,
 * converting dates with UtilData.DateToDateApi. Reload re-reads the row through ServicoDeTarefa.
 */
using static Enumeradores;
using CydaTro.Objetos.Produtos;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using CydaTro.ObjetosJSON;
using SQLite;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CydaTro.Objetos
{
    /// <summary>
    /// CodigoInterno, mapped to column _Codigo, is the auto-incremented local key and is separate
    /// from CodigoTarefa. The related-list getters pass both codes to their services.
    /// </summary>
    [Table("tbTarefa")]
    public class Tarefa
    {
        #region Construtores

        public bool PrimeiroCalculo { get; set; } = true;
        /// <summary>
        /// Newtonsoft also runs this constructor in FromJson, so these defaults apply before any
        /// JSON value overrides them.
        /// </summary>
        public Tarefa()
        {
            // A tarefa agora e iniciada com uma data padrao!
            DataRecebimento = UtilData.Now();
            // Arrival and departure start at DateTime.MinValue. RegistrouChegada and
            // RegistrouSaida report them only once UtilData.DataEhValida accepts the stored date.
            DataChegada = DateTime.MinValue;
            DataSaida = DateTime.MinValue;
            // Four Sync flags start true: Km, Recebida, Edicao and Reagendamento. The check-in,
            // check-out, visualization, arrival, departure and displacement Sync flags keep the
            // bool default of false.
            SyncKm = true;
            QuilometragemAprovada = true;
            SyncRecebida = true;
            SyncEdicao = true;
            SyncReagendamento = true;
            SugereQuestionarioPadrao = true;
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// Codigo do objeto para uso interno no dispositivo
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoInterno { get; set; }

        /// <summary>
        /// Codigo da Tarefa
        /// </summary>
        public long CodigoTarefa { get; set; }

        /// <summary>
        /// Codigo da Tarefa Pai
        /// </summary>
        public long CodigoTarefaPai { get; set; }

        /// <summary>
        /// Codigo do Curso Pmoc
        /// </summary>
        public int CodigoPmoc { get; set; }

        /// <summary>
        /// Codigo De
        /// </summary>
        public long CodigoDe { get; set; }

        /// <summary>
        /// Data Da Tarefa
        /// </summary>
        public DateTime DataDaTarefa { get; set; }

        /// <summary>
        /// Endereco
        /// </summary>
        public string Endereco { get; set; }

        /// <summary>
        /// Orientacao
        /// </summary>
        public string Orientacao { get; set; }

        /// <summary>
        /// Prioridade
        /// </summary>
        public int Prioridade { get; set; }

        /// <summary>
        /// Latitude
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Longitude
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// Utilizado para verificar se o técnico está se deslocando ao cliente
        /// </summary>
        public double LatitudeDeslocamento { get; set; }
        /// <summary>
        /// Pairs with LatitudeDeslocamento and is separate from the task's own Latitude/Longitude,
        /// which the geofence and GPS properties use.
        /// </summary>
        public double LongitudeDeslocamento { get; set; }

        /// <summary>
        /// Check In
        /// </summary>
        public bool CheckIn { get; set; }

        /// <summary>
        /// Check Out
        /// </summary>
        public bool CheckOut { get; set; }

        /// <summary>
        /// Data de Check In
        /// </summary>
        public DateTime DataCheckin { get; set; }

        /// <summary>
        /// Data de Check Out
        /// </summary>
        public DateTime DataCheckOut { get; set; }

        /// <summary>
        /// Status de Sincronismo do Check In
        /// </summary>
        public bool SyncCheckin { get; set; }

        /// <summary>
        /// Status de Sincronismo do Check Out
        /// </summary>
        public bool SyncCheckout { get; set; }

        /// <summary>
        /// Visualizada
        /// </summary>
        public bool Visualizada { get; set; }

        /// <summary>
        /// Data de Visualizacao
        /// </summary>
        public DateTime DataVisualizacao { get; set; }

        /// <summary>
        /// Status de Sincronismo da Visualizacao
        /// </summary>
        public bool SyncVisualizada { get; set; }

        /// <summary>
        /// Codigo Interno do Cliente( sqLite )
        /// </summary>
        public int CodigoInternoCliente { get; set; }

        /// <summary>
        /// Codigo do Cliente
        /// </summary>
        public long CodigoCliente { get; set; }

        /// <summary>
        /// Codigo do CheckList
        /// </summary>
        public long CodigoCheckList { get; set; }

        /// <summary>
        /// ehRetorno
        /// </summary>
        public bool ehRetorno { get; set; }

        /// <summary>
        /// Aberta no Local
        /// </summary>
        public bool AbertaNoLocal { get; set; }

        /// <summary>
        /// Status de Sincronismo
        /// </summary>
        public bool SyncRecebida { get; set; }

        /// <summary>
        /// Data de Recebimento
        /// </summary>
        public DateTime DataRecebimento { get; set; }

        /// <summary>
        /// Finalizacao
        /// </summary>
        public int Finalizacao { get; set; }

        /// <summary>
        /// Sincronizando Tarefa
        /// </summary>
        public bool SincronizandoTarefa { get; set; }

        /// <summary>
        /// SincronizandoCheckIn
        /// </summary>
        public bool SincronizandoCheckIn { get; set; }

        /// <summary>
        /// SincronizandoCheckout
        /// </summary>
        public bool SincronizandoCheckout { get; set; }

        /// <summary>
        /// SinconizandoVisualizacao
        /// </summary>
        public bool SinconizandoVisualizacao { get; set; }

        /// <summary>
        /// SinronizandoRecebimento
        /// </summary>
        public bool SinronizandoRecebimento { get; set; }

        /// <summary>
        /// SincronizandoChegada
        /// </summary>
        public bool SincronizandoChegada { get; set; }

        /// <summary>
        /// SincronizandoSaida
        /// </summary>
        public bool SincronizandoSaida { get; set; }

        /// <summary>
        /// FezCheckInManual
        /// </summary>
        public bool FezCheckInManual { get; set; }

        /// <summary>
        /// FezCheckOutManual
        /// </summary>
        public bool FezCheckOutManual { get; set; }

        /// <summary>
        /// DataChegada
        /// </summary>
        public DateTime DataChegada { get; set; }

        /// <summary>
        /// DataSaida
        /// </summary>
        public DateTime DataSaida { get; set; }

        /// <summary>
        /// OperacaoGpsCheckIn
        /// </summary>
        public int OperacaoGpsCheckIn { get; set; }

        /// <summary>
        /// OperacaoGpsCheckout
        /// </summary>
        public int OperacaoGpsCheckout { get; set; }

        /// <summary>
        /// DistanciaLocalCheckIn
        /// </summary>
        public int DistanciaLocalCheckIn { get; set; }

        /// <summary>
        /// DistanciaLocalCheckOut
        /// </summary>
        public int DistanciaLocalCheckOut { get; set; }

        /// <summary>
        /// SyncDataChegada
        /// </summary>
        public bool SyncDataChegada { get; set; }

        /// <summary>
        /// SyncDataSaida
        /// </summary>
        public bool SyncDataSaida { get; set; }

        /// <summary>
        /// Tipo da Visita
        /// </summary>
        public int TipoDaVisita { get; set; }

        public int QtdeAnexoFromServer { get; set; }

        /// <summary>
        /// Quilometragem
        /// </summary>
        public double Quilometragem { get; set; }

        /// <summary>
        /// Status Quilometragem
        /// </summary>
        public bool QuilometragemAprovada { get; set; }

        /// <summary>
        /// SyncKm
        /// </summary>
        public bool SyncKm { get; set; }

        /// <summary>
        /// CheckinManual
        /// </summary>
        public bool CheckinManual { get; set; }

        /// <summary>
        /// CheckOutManual
        /// </summary>
        public bool CheckOutManual { get; set; }

        /// <summary>
        /// CodigoGrupoCliente
        /// </summary>
        public long CodigoGrupoCliente { get; set; }

        /// <summary>
        /// SyncEdicao
        /// </summary>
        public bool SyncEdicao { get; set; }

        /// <summary>
        /// CodigoSegmento
        /// </summary>
        public long CodigoSegmento { get; set; }

        /// <summary>
        /// NotificouDeslocamento
        /// </summary>
        public bool NotificouDeslocamento { get; set; }

        /// <summary>
        /// DataNotificacaoDeslocamento
        /// </summary>
        public DateTime DataNotificacaoDeslocamento { get; set; }

        /// <summary>
        /// SyncNotificacaoDeslocamento
        /// </summary>
        public bool SyncNotificacaoDeslocamento { get; set; }

        /// <summary>
        /// CancelouNotificacaoDeslocamento
        /// </summary>
        public bool CancelouNotificacaoDeslocamento { get; set; }

        /// <summary>
        /// DataCancelamentoNotificacaoDeslocamento
        /// </summary>
        public DateTime DataCancelamentoNotificacaoDeslocamento { get; set; }

        /// <summary>
        /// SyncCancelamentoNotificacaoDeslocamento
        /// </summary>
        public bool SyncCancelamentoNotificacaoDeslocamento { get; set; }

        /// <summary>
        /// UtcDataCriacaoTarefa
        /// </summary>
        public string UtcDataCriacaoTarefa { get; set; }

        /// <summary>
        /// SyncReagendamento
        /// </summary>
        public bool SyncReagendamento { get; set; }

        /// <summary>
        /// SugereQuestionarioPadrao
        /// </summary>
        public bool SugereQuestionarioPadrao { get; set; }

        /// <summary>
        /// ehRecoveryDiaD
        /// </summary>
        public bool ehRecoveryDiaD { get; set; }

        /// <summary>
        /// Indica se uma tarefa está pausada
        /// </summary>
        public bool EmPausa { get; set; }

        /// <summary>
        /// Indica a data da inserção dos valores da tarefa, quando a mesma foi criada
        /// </summary>
        public DateTime DataOriginal { get; set; }

        /// <summary>
        /// Indica quantas horas ou dias a tarefa demorou para ser executada
        /// </summary>
        public DateTime TempoDuracao { get; set; }

        /// <summary>
        /// Valor do desconto
        /// </summary>
        public decimal Desconto { get; set; }

        /// <summary>
        /// TipoDesconto
        /// </summary>
        public int TipoDesconto { get; set; }

        /// <summary>
        /// Codigo da OS vinculada à tarefa
        /// </summary>
        public long CodigoTicket { get; set; }

        /// <summary>
        /// Telefone do cliente para contato
        /// </summary>
        public string TelefoneCliente { get; set; }

        /// <summary>
        /// Tarefa foi removida
        /// </summary>
        public bool Removida { get; set; }

        /// <summary>
        /// Identificador da categoria financeira
        /// </summary>
        public Guid CategoriaFinanceira { get; set; }
        #endregion

        #region Propriedades Complemetares

        /// <summary>
        /// Lista de Produtos
        /// </summary>
        public List<ProdutoAssociadoTarefa> ProdutosAssociados
        {
            // Each read calls the ServicoDeProduto singleton again with CodigoInterno and
            // CodigoTarefa. Nothing is cached, so code that iterates repeatedly should keep the
            // returned list.
            get { return ServicoDeProduto.Instancia.GetProdutosDaTarefa(CodigoInterno, CodigoTarefa); }
        }

        /// <summary>
        /// Lista de Serviços
        /// </summary>
        public List<ServicoAssociadoTarefa> ServicosAssociados
        {
            // Same per-read lookup as ProdutosAssociados, here for services.
            get { return ServicoDeProduto.Instancia.GetServicosDaTarefa(CodigoInterno, CodigoTarefa); }
        }

        /// <summary>
        /// Lista de Custos Adicionais
        /// </summary>
        public List<CustoAdicionalAssociadoTarefa> CustosAdicionaisAssociados
        {
            // Same per-read lookup, here for additional costs.
            get { return ServicoDeProduto.Instancia.GetCustosAdicionaisDaTarefa(CodigoInterno, CodigoTarefa); }
        }

        /// <summary>
        /// Lista de Faturas
        /// </summary>
        public List<FaturaObjeto> Faturas
        {
            // ServicoDeFatura takes CodigoTarefa before CodigoInterno, the reverse of the argument
            // order in the ServicoDeProduto calls above.
            get { return ServicoDeFatura.Instancia.GetFaturasDaTarefa(CodigoTarefa, CodigoInterno); }
        }

        /// <summary>
        /// PrioridadeEnum
        /// </summary>
        public Enumeradores.PrioridadeTarefa PrioridadeEnum
        {
            // Plain cast of the stored int, so a value outside PrioridadeTarefa still converts.
            // PrioridadeFormatada maps such a value to an empty string.
            get { return (Enumeradores.PrioridadeTarefa)this.Prioridade; }
        }

        /// <summary>
        /// Guid da tarefa
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// Chave da tarefa
        /// </summary>
        public string ChaveAcesso { get; set; }

        /// <summary>
        /// Texto do Ticket
        /// </summary>
        public string TextoTicket
        {
            get
            {
                // A positive CodigoTicket of 42 gives "Ticket: #42"; zero or negative gives an
                // empty string.
                if (this.CodigoTicket > 0)
                    return string.Format("Ticket: #{0}", this.CodigoTicket);

                return string.Empty;
            }
        }

        /// <summary>
        /// Propriedade pra indicar se a tarefa tem tempoduracao ou nao
        /// </summary>
        public bool TemDuracao
        { get { return !this.TempoDuracao.Equals(DateTime.MinValue); } }

        /// <summary>
        /// Propriedade responsável por formatar a exibição do tempo de duração, quando ela for maior que 1 dia exibe quantos dias e horas
        /// Formatção em HH:mm se for valido ou == minDate.hora
        /// ToDia:HH
        /// Formatado para em dia/horario para exibição
        /// </summary>
        public string DuracaoFormatada
        {
            get
            {
                // TemDuracao is false only when TempoDuracao equals DateTime.MinValue exactly,
                // which yields the empty string below. Otherwise TempoDuracao is read as an offset
                // from DateTime.MinValue. A date that passes DataEhValida, or one on MinValue's
                // own day, prints its clock time, so 0001-01-01 02:30 gives "02:30h".
                if (TemDuracao)
                    if (UtilData.DataEhValida(TempoDuracao) || TempoDuracao.Date.Equals(DateTime.MinValue.Date))
                        return TempoDuracao.ToString("HH:mm") + "h";
                    else
                    {
                        // In this branch the offset is split into days and hours, and minutes are
                        // dropped: 0001-01-03 05:00 is 2 days 5 hours after MinValue and yields
                        // "2d e 5h".
                        TimeSpan periodoDuracao = TimeSpan.FromSeconds(this.TempoDuracao.Subtract(DateTime.MinValue).TotalSeconds);
                        return string.Format("{0}d e {1}h", periodoDuracao.Days, periodoDuracao.Hours);
                    }

                return "";
            }
        }

        /// <summary>
        /// Cliente Vinculado
        /// </summary>
        public Cliente ClienteFromTask
        {
            get
            {
                Cliente ObjCliente = null;
                // The CodigoCliente lookup is tried first. When that code is not positive or the
                // lookup returns null, the int overload is tried with CodigoInternoCliente, so the
                // result can still be null.
                if (CodigoCliente > 0)
                    ObjCliente = CydaTro.Servicos.ServicoDeCliente.ObtenhaServico().ObtenhaCliente(CodigoCliente);

                if (ObjCliente == null)
                    ObjCliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(CodigoInternoCliente);

                return ObjCliente;
            }
        }

        /// <summary>
        /// Duração
        /// </summary>
        public TimeSpan? Duracao
        {
            get
            {
                // Returns a value only when both stamps pass UtilData.DataEhValida. The span is
                // check-out minus check-in with no ordering check, so it can be negative.
                if (UtilData.DataEhValida(DataCheckin) && UtilData.DataEhValida(DataCheckOut))
                    return DataCheckOut.Subtract(DataCheckin);

                return null;
            }
        }

        /// <summary>
        /// Atraso
        /// </summary>
        public TimeSpan? Atraso
        {
            get
            {
                if (UtilData.DataEhValida(DataCheckin))
                {
                    // Only a check-in strictly later than the schedule counts as delay, and
                    // Adiantamento handles strictly earlier. A check-in exactly on time therefore
                    // gives null from both.
                    if (DataCheckin > DataDaTarefa)
                    {
                        // The earlier date goes first and the later second; Adiantamento calls the
                        // same helper with the order swapped.
                        return UtilData.ObtenhaTempoEntreDuasDatas(DataDaTarefa, DataCheckin);
                    }
                }

                return null;
            }
        }

        public bool EstaAtrasado
        {
            get
            {
                // Only tasks dated today count, so a past-day task without check-in is not
                // reported late here. A task that is checked in or has a non-zero Finalizacao
                // never is.
                return TarefaEhHoje && !CheckIn && Finalizacao == 0 && UtilData.Now() > DataDaTarefa;
            }
        }

        /// <summary>
        /// Adiantamento
        /// </summary>
        public TimeSpan? Adiantamento
        {
            get
            {
                if (UtilData.DataEhValida(DataCheckin))
                {
                    // Mirror of Atraso: a check-in at 13:50 for a 14:00 task gives ten minutes of
                    // advance, measured by UtilData.ObtenhaTempoEntreDuasDatas.
                    if (DataCheckin < DataDaTarefa)
                    {
                        return UtilData.ObtenhaTempoEntreDuasDatas(DataCheckin, DataDaTarefa);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// PodeReagendar
        /// </summary>
        public bool PodeReagendar
        {
            get
            {
                // Rescheduling is offered only before check-in, check-out and finalization. Past
                // that the result is false whatever the user's permission.
                if (!CheckIn && !CheckOut && Finalizacao == 0)
                {
                    // With no logged-in user the permission defaults to true.
                    return UtilAmbiente.UserLogado?.PodeReagendarTarefa ?? true;
                }

                return false;
            }
        }

        /// <summary>
        /// RegistrouChegada
        /// </summary>
        public bool RegistrouChegada
        {
            get { return UtilData.DataEhValida(DataChegada); }
        }

        /// <summary>
        /// RegistrouSaida
        /// </summary>
        public bool RegistrouSaida
        {
            get { return UtilData.DataEhValida(DataSaida); }
        }

        /// <summary>
        /// Verifica se o app vai notificar o signalR, caso neg, nao consegue receber reunioes do portal, qnd nao tem tarefa hoje
        /// não tem um recebedor.
        /// </summary>
        public bool NotificaSignalR
        {
            get
            {
                // Requires a task dated today that already has a positive CodigoTarefa.
                return TarefaEhHoje && CodigoTarefa > 0;
            }
        }

        /// <summary>
        /// Endereco Formatado
        /// </summary>
        public string EnderecoFormatado
        {
            get
            {
                // When a client with that code is found, the formatted client name is shown
                // instead of the address; otherwise the stored Endereco is returned.
                if (this.CodigoCliente > 0)
                {
                    Cliente ClienteDaTarefa = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(this.CodigoCliente);
                    if (ClienteDaTarefa != null)
                        return UtilString.FormataNome(ClienteDaTarefa.Nome);
                }
                return this.Endereco;
            }
        }

        /// <summary>
        /// TarefaEhHoje
        /// </summary>
        public bool TarefaEhHoje
        {
            get
            {
                // Compares calendar dates only, so any time on today's date qualifies. This gates
                // EstaAtrasado, NotificaSignalR, AcaoAjudaCheckinOut and
                // ValidaInsercaoDeDadosTarefaNaoIniciada.
                return DataDaTarefa.Date.Equals(UtilData.Now().Date);
            }
        }

        /// <summary>
        /// Prioridade Formatada
        /// </summary>
        public string PrioridadeFormatada
        {
            get
            {
                // Values that match none of Alta, Media or Baixa produce an empty string.
                switch (this.Prioridade)
                {
                    case (int)Enumeradores.PrioridadeTarefa.Alta:
                        return "Alta";
                    case (int)Enumeradores.PrioridadeTarefa.Media:
                        return "Média";
                    case (int)Enumeradores.PrioridadeTarefa.Baixa:
                        return "Baixa";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// HabilitaAreaExecucao
        /// </summary>
        public bool HabilitaAreaExecucao
        {
            get
            {
                // Opens once either check stamp is valid or Finalizacao is non-zero, even if the
                // task has no check-in.
                return UtilData.DataEhValida(DataCheckin) || UtilData.DataEhValida(DataCheckOut) || this.Finalizacao != 0;
            }
        }

        /// <summary>
        /// HabilitaCheckinCheckOutManual
        /// </summary>
        public bool HabilitaCheckinCheckOutManual
        {
            get
            {
                // A manual flag is required first. Then the task must be either scheduled within
                // today's HojeInicio..HojeFim bounds, or from an earlier day and already checked
                // in. Both cases need Finalizacao 0, and a paused task is excluded. Example:
                // yesterday's task, checked in, unfinished and not paused, with CheckOutManual
                // set, gives true.
                if (this.CheckinManual || this.CheckOutManual)
                {
                    return (((this.DataDaTarefa >= UtilData.HojeInicio && this.DataDaTarefa <= UtilData.HojeFim) && this.Finalizacao == 0) ||
                           (this.DataDaTarefa < UtilData.HojeInicio && this.CheckIn && this.Finalizacao == 0)) && !EmPausa;
                }

                return false;
            }
        }

        /// <summary>
        /// HabilitaCheckInManual
        /// </summary>
        public bool HabilitaCheckInManual
        {
            get
            {
                // Unlike HabilitaCheckinCheckOutManual, this and HabilitaCheckoutManual ignore
                // both the date and EmPausa. Manual check-in needs no check-in yet; manual
                // check-out needs one.
                return this.CheckinManual && (!this.CheckIn && this.Finalizacao == 0);
            }
        }

        /// <summary>
        /// HabilitaCheckoutManual
        /// </summary>
        public bool HabilitaCheckoutManual
        {
            get
            {
                return this.CheckOutManual && (this.CheckIn && this.Finalizacao == 0);
            }
        }

        /// <summary>
        /// HabilitaPausa
        /// </summary>
        public bool HabilitaPausa
        {
            get
            {
                // A paused task keeps pausing enabled so it can be resumed. Otherwise the user's
                // PodePausarTarefa decides, and no logged-in user gives false.
                return EmPausa ? true : UtilAmbiente.UserLogado?.PodePausarTarefa ?? false;
            }
        }

        /// <summary>
        /// Texto do botão pausar/continuar tarefa
        /// </summary>
        public string TextoPausaContinua
        {
            get
            {
                return EmPausa ? "Retomar tarefa" : "Pausar tarefa";
            }
        }

        /// <summary>
        /// Ação da pausa
        /// </summary>
        public AcaoPausaTarefa AcaoPausa
        {
            get
            {
                // Mirrors TextoPausaContinua: a paused task offers Continue and a running one
                // offers Pause.
                return EmPausa ? AcaoPausaTarefa.Continue : AcaoPausaTarefa.Pause;
            }
        }

        /// <summary>
        /// Historico
        /// </summary>
        public bool ehHistorico
        {
            get
            {
                // A task with a positive CodigoTarefa that ServicoDeTarefa cannot find is treated
                // as history. Each read performs that lookup, and PodeEditar checks this first.
                return CodigoTarefa > 0 && ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(CodigoTarefa) == null;
            }
        }

        /// <summary>
        /// PodeEditar
        /// </summary>
        public Enumeradores.EdicaoTarefa PodeEditar
        {
            get
            {
                try
                {
                    // Checks run in order. History blocks first; then a finished task is blocked
                    // unless the user's EditaTarefaCheckout is true. A missing user counts as not
                    // true, so finished tasks are blocked when no one is logged in.
                    if (ehHistorico)
                        return Enumeradores.EdicaoTarefa.NaoPodeByHistorico;

                    if (EstaFinalizada)
                        if (UtilAmbiente.UserLogado?.EditaTarefaCheckout != true)
                            return Enumeradores.EdicaoTarefa.NaoPodeByFinalizacao;

                    return Enumeradores.EdicaoTarefa.Ok;
                }
                catch
                {
                    // Any exception raised by the lookups or by user access results in Ok.
                    return Enumeradores.EdicaoTarefa.Ok;
                }
            }
        }

        /// <summary>
        /// HabilitaEnvioEmailRelatorio
        /// </summary>
        public bool HabilitaEnvioEmailRelatorio
        { get { return this.CodigoTarefa > 0; } }

        /// <summary>
        /// HabilitaPendencias
        /// </summary>
        public bool HabilitaPendencias
        {
            // Pending items apply once the task is checked in, checked out or finished.
            // TarefaPassaNoFiltroByBusca combines this with TemPendencias.
            get { return this.CheckIn || this.CheckOut || this.EstaFinalizada; }
        }

        /// <summary>
        /// HabilitaEnviarInfoDeslocamento
        /// </summary>
        public bool HabilitaEnviarInfoDeslocamento
        {
            get
            {
                // Sending displacement info needs the user's UtilizaDeslocamento flag (false
                // without a user), an unfinished task and no check-in yet.
                return (UtilAmbiente.UserLogado?.UtilizaDeslocamento ?? false) && this.Finalizacao == 0 && !this.CheckIn;
            }
        }

        /// <summary>
        /// HoraTarefaFormatada
        /// </summary>
        public string HoraTarefaFormatada
        {
            get
            {
                // 24-hour clock, e.g. a task at 2:05 PM shows 14:05.
                return this.DataDaTarefa.ToString("HH:mm");
            }
        }

        /// <summary>
        /// Data Formatada
        /// </summary>
        public string DataTarefaFormatada
        {
            get
            {
                // Dates rejected by UtilData.DataEhValida show the awaiting-scheduling text
                // instead.
                if (UtilData.DataEhValida(this.DataDaTarefa))
                    return UtilString.FormataData(this.DataDaTarefa, true, true);
                else
                    return "Aguardando agendamento";
            }
        }

        /// <summary>
        /// Codigo Formatado
        /// </summary>
        public string CodigoFormatado
        {
            get
            {
                // The "00000" format pads to five digits: 42 becomes "00042", while 123456 stays
                // "123456". Non-positive codes show the waiting text.
                if (this.CodigoTarefa > 0)
                    return this.CodigoTarefa.ToString("00000");
                else
                    return "Aguarde..";
            }
        }

        /// <summary>
        /// Data Inicio + TipoDeTarefa.TempoEstimado
        /// </summary>
        public DateTime? FimDaTarefaByTempoTipoDeTarefa
        {
            get
            {
                // Null when TipoDaVisita is not positive, the type is not found, or its
                // TempoEstimado fails DataEhValida.
                if (this.TipoDaVisita > 0)
                {
                    TipoTarefa Tt = ServicoDeTarefa.ObtenhaServico().ObtenhaTipoTarefa(TipoDaVisita);
                    if (Tt != null)
                    {
                        if (UtilData.DataEhValida(Tt.TempoEstimado))
                        {
                            // Only the clock part of TempoEstimado is used as the duration, and
                            // any date part is ignored. For example, 01:30:00 added to a task at
                            // 14:00 ends at 15:30.
                            var Tempo = new TimeSpan(Tt.TempoEstimado.Hour, Tt.TempoEstimado.Minute, Tt.TempoEstimado.Second);
                            return this.DataDaTarefa.Add(Tempo);
                        }
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Cod Cliente para pesquisa, Cliente relacionado a tarefa Complemento
        /// </summary>
        public string ComplementoEnderecoCliente
        {
            get
            {
                // Uses only the internal client code, unlike ClienteFromTask, which tries
                // CodigoCliente first. With no client or a null Complemento it returns an empty
                // string.
                var c = CodigoInternoCliente > 0
                    ? ServicoDeCliente.ObtenhaServico().ObtenhaCliente(CodigoInternoCliente)
                    : null;

                return c?.Complemento ?? "";
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// ToParamWSEdicaoTarefa
        /// </summary>
        /// <returns>ParamWsEdicaoTarefa</returns>
        public ParamWsEdicaoTarefa ToParamWsEdicaoTarefa()
        {
            // An edit sends only the code and the coordinates.
            return new ParamWsEdicaoTarefa()
            {
                CodigoTarefa = this.CodigoTarefa,
                Latitude = this.Latitude,
                Longitude = this.Longitude
            };
        }

        /// <summary>
        /// ToParamWsStatusTarefa
        /// </summary>
        /// <param name="Status"></param>
        /// <returns>ParamWsStatusTarefa</returns>
        public ParamWsStatusTarefa ToParamWsStatusTarefa(StatusTarefa Status)
        {
            // The helpers below pick the date, distance, GPS operation and manual flag that match
            // Status. DatabyStatus throws for any status it does not list, so only its six handled
            // statuses can be converted.
            return new ParamWsStatusTarefa()
            {
                CodigoTarefa = this.CodigoTarefa,
                DataTarefaApp = UtilData.DateToDateApi(this.DataDaTarefa),
                Distancia = this.DistanciaByStatus(Status),
                OperacaoGps = this.OperacaoGpsByStatus(Status),
                Manual = this.FoiManualByStatus(Status),
                Status = (int)Status, //Envia como inteiro para o Portal
                Data = this.DatabyStatus(Status)
            };
        }

        /// <summary>
        /// Each status reads its own timestamp; displacement start and cancellation use the
        /// notification dates.
        /// </summary>
        private string DatabyStatus(StatusTarefa S)
        {
            switch (S)
            {
                case StatusTarefa.CheckIn:
                    return UtilData.DateToDateApi(this.DataCheckin);
                case StatusTarefa.CheckOut:
                    return UtilData.DateToDateApi(this.DataCheckOut);
                case StatusTarefa.Chegada:
                    return UtilData.DateToDateApi(this.DataChegada);
                case StatusTarefa.Saida:
                    return UtilData.DateToDateApi(this.DataSaida);

                case StatusTarefa.EmDeslocamento:
                    return UtilData.DateToDateApi(this.DataNotificacaoDeslocamento);

                case StatusTarefa.DeslocamentoCancelado:
                    return UtilData.DateToDateApi(this.DataCancelamentoNotificacaoDeslocamento);

                default:
                    throw new Exception("data by status não implementado.");
            }
        }

        /// <summary>
        /// Arrival (Chegada) shares the check-in fields and departure (Saida) the check-out fields;
        /// every other status reports false.
        /// </summary>
        private bool FoiManualByStatus(StatusTarefa S)
        {
            if (S == StatusTarefa.CheckIn || S == StatusTarefa.Chegada)
            {
                return this.FezCheckInManual;
            }
            else if (S == StatusTarefa.CheckOut || S == StatusTarefa.Saida)
            {
                return this.FezCheckOutManual;
            }

            return false;
        }

        /// <summary>
        /// Same grouping as FoiManualByStatus; statuses outside the check-in/check-out groups send
        /// 0.
        /// </summary>
        private int OperacaoGpsByStatus(StatusTarefa S)
        {
            if (S == StatusTarefa.CheckIn || S == StatusTarefa.Chegada)
            {
                return this.OperacaoGpsCheckIn;
            }
            else if (S == StatusTarefa.CheckOut || S == StatusTarefa.Saida)
            {
                return this.OperacaoGpsCheckout;
            }

            return 0;
        }

        /// <summary>
        /// Same grouping again for the recorded distance, with 0 for every other status.
        /// </summary>
        private int DistanciaByStatus(StatusTarefa S)
        {
            if (S == StatusTarefa.CheckIn || S == StatusTarefa.Chegada)
            {
                return this.DistanciaLocalCheckIn;
            }
            else if (S == StatusTarefa.CheckOut || S == StatusTarefa.Saida)
            {
                return this.DistanciaLocalCheckOut;
            }

            return 0;
        }

        /// <summary>
        /// PodeAtualizarDataSaida
        /// </summary>
        /// <returns>bool</returns>
        public bool PodeAtualizarDataSaida()
        {
            // Reads SyncDataChegada from the copy that RecarregueTask returns rather than from
            // this instance, so the stored value decides. RecarregueTask must return a task for
            // this read to succeed.
            return CydaTro.Servicos.ServicoDeTarefa.RecarregueTask(this).SyncDataChegada;
        }

        /// <summary>
        /// PodeAtualizarCheckout
        /// </summary>
        /// <returns>bool</returns>
        public bool PodeAtualizarCheckout()
        {
            // Same reload pattern as PodeAtualizarDataSaida, here reading SyncCheckin.
            return CydaTro.Servicos.ServicoDeTarefa.RecarregueTask(this).SyncCheckin;
        }

        /// <summary>
        /// ToParamWsTarefaByApp
        /// </summary>
        /// <returns>ParamWsTarefaByApp</returns>
        public ParamWsTarefaByApp ToParamWsTarefaByApp()
        {
            // ClienteFromTask is read once and reused for Contato and Endereco; both become empty
            // strings when no client is found.
            var ObjCliente = this.ClienteFromTask;
            // NomeCliente is filled from this task's Endereco, while Endereco comes from the
            // client record. Latitude and Longitude use double.ToString(), which follows the
            // current culture. Relato is sent empty.
            return new ParamWsTarefaByApp()
            {
                CheckinManual = this.CheckinManual,
                CheckoutManual = this.CheckOutManual,
                CodigoChecklist = this.CodigoCheckList,
                CodigoCliente = this.CodigoCliente,
                CodigoGrupoCliente = this.CodigoGrupoCliente,
                CodigoSegmento = this.CodigoSegmento,
                Contato = ObjCliente == null ? "" : ObjCliente.Contato,
                DataCheckin = UtilData.DateToDateApi(this.DataCheckin),
                DataCheckout = UtilData.DateToDateApi(this.DataCheckOut),
                DataTarefa = UtilData.DateToDateApi(this.DataDaTarefa),
                DataVisualizacao = UtilData.DateToDateApi(this.DataVisualizacao),
                DistanciaCheckOut = this.DistanciaLocalCheckOut,
                ehRetorno = this.ehRetorno,
                Endereco = ObjCliente == null ? "" : ObjCliente.Endereco,
                Latitude = Latitude.ToString(),
                Longitude = Longitude.ToString(),
                NomeCliente = this.Endereco,
                OperacaoGpsCheckin = this.OperacaoGpsCheckIn,
                OperacaoGpsCheckout = this.OperacaoGpsCheckout,
                Orientacao = this.Orientacao,
                Prioridade = this.Prioridade,
                Relato = "",
                TipoDeVisita = this.TipoDaVisita,
                UtcDataCriacao = this.UtcDataCriacaoTarefa,
                Complemento = ComplementoEnderecoCliente
            };
        }

        /// <summary>
        /// ToParamWsGenericoByNotEntrega
        /// </summary>
        /// <returns>ParamWsGenerico</returns>
        public ParamWsGenerico ToParamWsGenericoByNotEntrega()
        {
            // Uses DataRecebimento when UtilData.DataEhValida accepts it, and the current time
            // otherwise. The constructor already sets DataRecebimento to now.
            DateTime Data = UtilData.DataEhValida(this.DataRecebimento) ? this.DataRecebimento : UtilData.Now();
            return new ParamWsGenerico()
            {
                Chave = this.CodigoTarefa,
                ValorStr = UtilData.DateToDateApi(Data)
            };
        }

        /// <summary>
        /// ToParamWsGenericoByNotVisualizacao
        /// </summary>
        /// <returns>ParamWsGenerico</returns>
        public ParamWsGenerico ToParamWsGenericoByNotVisualizacao()
        {
            // Sends DataVisualizacao as stored, with no fallback.
            return new ParamWsGenerico()
            {
                Chave = this.CodigoTarefa,
                ValorStr = UtilData.DateToDateApi(this.DataVisualizacao)
            };
        }

        /// <summary>
        /// TarefaPassaNoFiltroByBusca
        /// </summary>
        /// <param name="Filtro"></param>
        /// <returns>bool</returns>
        public bool TarefaPassaNoFiltroByBusca(List<Enumeradores.FiltroTarefasApp> Filtro)
        {
            // An empty filter list lets every task through; otherwise a task passes when it
            // matches any single filter. Example: with filters Finalizadas and EmPausa, a paused,
            // unfinished task passes on EmPausa.
            if (Filtro.Count > 0)
            {
                foreach (Enumeradores.FiltroTarefasApp F in Filtro)
                {
                    if (F == Enumeradores.FiltroTarefasApp.EmExecucao && EstaEmExecucao) return true;
                    if (F == Enumeradores.FiltroTarefasApp.Finalizadas && EstaFinalizada) return true;
                    if (F == Enumeradores.FiltroTarefasApp.NaoFinalizadas && NaoFinalizada) return true;
                    // Pendentes needs both HabilitaPendencias (checked in, checked out or
                    // finished) and TemPendencias.
                    if (F == Enumeradores.FiltroTarefasApp.Pendentes && HabilitaPendencias && TemPendencias) return true;
                    // EmPausa matches only unfinished tasks.
                    if (F == Enumeradores.FiltroTarefasApp.EmPausa && EmPausa && NaoFinalizada) return true;
                }

                return false;
            }

            return true;
        }

        #endregion

        #region Complementos da Tarefa
        /// <summary>
        /// GeolocalizacaoOk
        /// </summary>
        public bool GeolocalizacaoOk
        {
            get
            {
                // Only Latitude is checked, whereas the geofence properties below require both
                // coordinates to be non-zero.
                return this.Latitude != 0 ? true : false;
            }
        }

        /// <summary>
        /// EstaEmExecucao
        /// </summary>
        public bool EstaEmExecucao
        {
            get
            {
                // True when the task is checked in and Finalizacao is still 0.
                return this.CheckIn && Finalizacao == 0;
            }
        }

        public bool EstaFinalizada
        {
            // Any non-zero Finalizacao counts as finished; NaoFinalizada is the exact opposite.
            get { return this.Finalizacao != 0; }
        }

        public bool NaoFinalizada
        {
            get { return this.Finalizacao == 0; }
        }

        /// <summary>
        /// IniciaDeslocamento
        /// </summary>
        public bool IniciaDeslocamento
        {
            get
            {
                // True when the notified and cancelled flags are equal: neither set, or a
                // notification later cancelled. A notification without a cancellation gives false,
                // and so does a cancellation without a notification. EstaEmDeslocamento builds on
                // this.
                if ((!this.NotificouDeslocamento && !this.CancelouNotificacaoDeslocamento)
                    || (this.NotificouDeslocamento && this.CancelouNotificacaoDeslocamento))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// TextoTagID
        /// </summary>
        public string TextoTagID
        {
            get
            {
                // A positive code 42 gives "ID: 42"; otherwise the syncing text is shown.
                return this.CodigoTarefa > 0 ? "ID: " + this.CodigoTarefa : "sincronizando..";
            }
        }

        /// <summary>
        /// EstaEmDeslocamentoHistorico
        /// </summary>
        [Ignore]
        public bool EstaEmDeslocamentoHistorico { get; set; } = false;

        /// <summary>
        /// QtdePendenciasHistorico
        /// </summary>
        [Ignore]
        public int QtdePendenciasHistorico { get; set; } = 0;

        /// <summary>
        /// EstaEmDeslocamento
        /// </summary>
        public bool EstaEmDeslocamento
        {
            // In displacement when IniciaDeslocamento is false and neither check has happened, or
            // when EstaEmDeslocamentoHistorico is set. That flag and QtdePendenciasHistorico carry
            // [Ignore], so SQLite does not store them and they live only in memory.
            get { return (!this.IniciaDeslocamento && !this.CheckIn && !this.CheckOut) || this.EstaEmDeslocamentoHistorico; }
        }

        /// <summary>
        /// TemPendencias
        /// </summary>
        public bool TemPendencias
        {
            get
            {
                // Counts come from the stored QntdPendencia fields. Unfinished tasks report any
                // positive count. Finished tasks also need EditaTarefaCheckout, which defaults to
                // true without a user; PodeEditar uses the opposite default.
                if (this.Finalizacao == 0)
                    return this.QntdPendenciaQuestionarioTarefa > 0 || this.QntdPendenciaTarefa > 0;
                else
                    return (UtilAmbiente.UserLogado?.EditaTarefaCheckout ?? true) && (this.QntdPendenciaQuestionarioTarefa > 0 || this.QntdPendenciaTarefa > 0);
            }
        }

        /// <summary>
        /// DataAgendamentoHoraproxima
        /// </summary>
        public DateTime? DataAgendamentoHoraProxima
        {
            get
            {
                // Null for invalid dates and late tasks. Otherwise it targets 30 minutes before
                // the schedule: for a 15:00 task, at 14:00 it returns 14:30, and at 14:45 it
                // returns now plus 30 seconds.
                if (UtilData.DataEhValida(DataDaTarefa) && !EstaAtrasado)
                {
                    DateTime TentaAcharUmaTarefa = DataDaTarefa.AddMinutes(-30);

                    //Se a data do calculo + -30 min for menor q agora, retona agora+30seg
                    if (UtilData.Now() < TentaAcharUmaTarefa)
                        return TentaAcharUmaTarefa;
                    else
                        return UtilData.Now().AddSeconds(30);
                }

                return null;
            }
        }

        /// <summary>
        /// TextoShare
        /// </summary>
        public string TextoShare
        {
            get
            {
                // The formatted date is lowercased to fit mid-sentence.
                return "Olá! Aqui está o relatório com detalhes da atividade que foi prestada "
                     + UtilString.FormataData(DataDaTarefa, false, true).ToLower() + ". Acesse através do link:";
            }
        }

        /// <summary>
        /// Reload
        /// </summary>
        /// <param name="checkInOrCheckOut"></param>
        /// <returns>Tarefa</returns>
        public Tarefa Reload(bool checkInOrCheckOut = false)
        {
            // On Android the reload happens whatever the argument; on other systems only when true
            // is passed.
            checkInOrCheckOut = UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android ? true : checkInOrCheckOut;

            if (!checkInOrCheckOut)
                return this;

            // When RecarregueTask returns null, this instance is returned. Callers should keep the
            // returned task, which may be a different object.
            return CydaTro.Servicos.ServicoDeTarefa.RecarregueTask(this) ?? this;
        }

        /// <summary>
        /// ToJson
        /// </summary>
        /// <returns>string</returns>
        public string ToJson()
        {
            try
            {
                // Newtonsoft serializes every public readable property, including computed ones
                // such as ProdutosAssociados, Faturas and ClienteFromTask, so serializing runs
                // their service lookups. Any exception yields an empty string.
                return JsonConvert.SerializeObject(this);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// FromJson
        /// </summary>
        /// <param name="J"></param>
        /// <returns>Tarefa</returns>
        public static Tarefa FromJson(string J)
        {
            // Unlike ToJson, deserialization errors are not caught and reach the caller.
            return JsonConvert.DeserializeObject<Tarefa>(J);
        }

        #endregion

        #region GeoCerca

        /// <summary>
        /// MonitoraProximidadeCheckin
        /// </summary>
        public bool MonitoraProximidadeCheckin { get { return (!this.CheckIn && !this.CheckinManual && this.Latitude != 0 && this.Longitude != 0); } }

        /// <summary>
        /// MonitoraProximidadeCheckout
        /// </summary>
        public bool MonitoraProximidadeCheckout { get { return (!this.CheckOut && !this.CheckOutManual && this.Latitude != 0 && this.Longitude != 0); } }

        #endregion

        #region Editor de Tarefas

        /// <summary>
        /// PodeEditarTarefaAppGestor
        /// </summary>
        public bool PodeEditarTarefaAppGestor => UtilAmbiente.MostraOpcoesDeGestor;

        /// <summary>
        /// PodeExcluirTarefaAppGestor
        /// </summary>
        public bool PodeExcluirTarefaAppGestor => UtilAmbiente.MostraOpcoesDeGestor;

        /// <summary>
        /// TipoVisitaObj
        /// </summary>
        public TipoTarefa TipoVisitaObj
        {
            get
            {
                // Non-positive codes return null without a query; other codes query
                // ServicoDeTarefa on each read.
                if (TipoDaVisita <= 0)
                    return null;

                return ServicoDeTarefa.ObtenhaServico().ObtenhaTipoTarefa(TipoDaVisita);
            }
        }

        /// <summary>
        /// QuestionarioObj
        /// </summary>
        public Checklist QuestionarioObj
        {
            get
            {
                // Same pattern as TipoVisitaObj, querying ServicoDeChecklist on each read for a
                // positive code.
                if (CodigoCheckList <= 0)
                    return null;

                return ServicoDeChecklist.ObtenhaServico().ObtenhaChecklist(CodigoCheckList);
            }
        }

        /// <summary>
        /// AcaoAjudaCheckinOut
        /// </summary>
        public Enumeradores.AcaoAjudaTaskCheckinOut AcaoAjudaCheckinOut
        {
            get
            {
                // Priority order: finished first, then not dated today, then the check-in step
                // while CheckIn is false, otherwise the check-out step. The manual flags choose
                // between the manual and automatic variants. Example: a task dated today, checked
                // in, with CheckOutManual false gives ValidaCheckoutAuto.
                if (Finalizacao != 0)
                {
                    return Enumeradores.AcaoAjudaTaskCheckinOut.ExplicaTarefaFinalizada;
                }
                else if (!TarefaEhHoje)
                {
                    return Enumeradores.AcaoAjudaTaskCheckinOut.ExplicaTarefaForaData;
                }
                else
                {
                    if (!CheckIn)
                    {

                        if (CheckinManual)
                        {
                            return Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckinManual;
                        }
                        else
                        {
                            return Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckInAuto;
                        }
                    }
                    else
                    {
                        if (CheckOutManual)
                        {
                            return Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckoutManual;
                        }
                        else
                        {
                            return Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckoutAuto;
                        }
                    }
                }
            }
        }

        public Enumeradores.ClassificacaoPeriodicidade ClassificacaoPeriodicidade { get; set; }

        /// <summary>
        /// True for a task dated today with no check-in and Finalizacao 0.
        /// </summary>
        public bool ValidaInsercaoDeDadosTarefaNaoIniciada => this.TarefaEhHoje && !this.CheckIn && this.Finalizacao == 0;

        public ParamWsReagendaTarefa ToParamReagenda()
        {
            // Sends the current DataDaTarefa and Orientacao, so the new date and orientation must
            // be set on this task before calling.
            return new ParamWsReagendaTarefa()
            {
                CodigoTarefa = CodigoTarefa,
                DataReagendamento = UtilData.DateToDateApi(DataDaTarefa),
                NovaOrientacao = Orientacao
            };
        }

        /// <summary>
        /// Codigo Externo da Tarefa
        /// </summary>
        public string CodigoExterno { get; set; }

        /// <summary>
        /// Quantidade de pendências de tarefas, para mostrar o ícone de pendência de forma otimizada
        /// </summary>
        public int QntdPendenciaTarefa { get; set; }

        /// <summary>
        /// Quantidade de pendências de questionários, para mostrar o ícone de pendência de forma otimizada
        /// </summary>
        public int QntdPendenciaQuestionarioTarefa { get; set; }

        #endregion
    }
}
