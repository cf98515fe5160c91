/*
 * Stores one notification as a row in the local SQLite table and turns its type and payload into
 * the title and text shown to the user. Titulo and Texto are computed again on every read by
 * switching on Tipo, then reading Chave, parsing ObjetoJson through ToObject, or asking service
 * singletons for tasks, quotes, groups, users and expense types. Notifica and ValidaAntes work as
 * a pair: for five reminder types, Notifica reloads the task and checks its current state before
 * the notification is allowed, while every other type passes unchecked. ColunaAlteradaToEnum is
 * static and maps a changed table and column to a notification type, and Reload fetches the stored
 * row again by Codigo.
 */
using CydaTro.ObjetosJSON;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Text;

namespace CydaTro.Objetos
{
    /// <summary>
    /// Local SQLite row for one notification; Titulo and Texto are derived from Tipo, and Notifica
    /// decides whether the row should still be shown.
    /// </summary>
    [Table("tbNotificacaoMobile")]
    public class NotificacaoMobile
    {
        /// <summary>
        /// SQLite assigns this on insert, and Reload looks the row up by this value, so it only
        /// finds a row once the instance has been inserted.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("_Codigo")]
        public int Codigo { get; set; }
        /// <summary>
        /// Meaning depends on Tipo: a task code for the task texts, a quote key for the quote
        /// texts, an expense type key for NovoTipoDeDespesa.
        /// </summary>
        public long Chave { get; set; }
        public Enumeradores.Alteracao TabelaAlteracao { get; set; }
        /// <summary>
        /// Every derived member switches on this value (Titulo, Texto, ValidaAntes, Notifica and
        /// ShowIndicadorGo), so changing it also changes how Chave and ObjetoJson are read.
        /// </summary>
        public Enumeradores.NotificacaoMobile Tipo { get; set; }
        public DateTime DataCriacao { get; set; }
        /// <summary>
        /// IntervaloAlarmManagerAndroid measures from UtilData.Now() to this value, so it must be
        /// in the same time basis as UtilData.Now().
        /// </summary>
        public DateTime AgendadoPara { get; set; }
        public bool Visualizada { get; set; }
        /// <summary>
        /// Payload read by Tipo: a serialized Tarefa, chat message or custom notification, an int
        /// change count, or plain text used as-is (equipment name, deleted quote value).
        /// </summary>
        public string ObjetoJson { get; set; }
        public bool ShowNoMenuNotificacoes { get; set; }
        public bool Processada { get; set; }
        /// <summary>
        /// New instances start with false.
        /// </summary>
        public bool LimpouDoDisplay { get; set; } = false;
        /// <summary>
        /// At least 1, so a time already past fires at once; 90 seconds early gives 90000, 90
        /// seconds late gives 1.
        /// </summary>
        public long IntervaloAlarmManagerAndroid => Math.Max(1, Convert.ToInt64(AgendadoPara.Subtract(UtilData.Now()).TotalMilliseconds));
        /// <summary>
        /// Swallows any deserialization error and returns default (null for classes, 0 for int), so
        /// callers using ?. get null text instead of an exception.
        /// </summary>
        public T ToObject<T>()
        {
            try
            {
                // Json.NET rejects a null string argument, so a null ObjetoJson also ends in the
                // catch below and gives default.
                return JsonConvert.DeserializeObject<T>(ObjetoJson);
            }
            catch
            {
                // Nothing is cached, so every call parses ObjetoJson again; the task text methods
                // below call ToObject<Tarefa>() up to five times and each call builds a new object
                // from the same payload.
                return default;
            }
        }

        /// <summary>
        /// Computed on every read and may hit services or the database; chat titles deserialize
        /// directly and throw on bad JSON, unlike ToObject.
        /// </summary>
        public string Titulo => ObtenhaTitulo();
        /// <summary>
        /// Like Titulo, this is rebuilt on every read, and several of its branches query services
        /// or the database.
        /// </summary>
        public string Texto => ObtenhaTexto();

        /// <summary>
        /// Unlisted types, including None, give an empty title.
        /// </summary>
        private string ObtenhaTitulo()
        {
            // Several types share one title: orientation, priority, task type, check-in type and
            // equipment changes all read "Tarefa alterada", and the two logout types both read
            // "Logout".
            switch (Tipo)
            {
                // The fixed titles are returned as-is and are not looked up anywhere, so they can
                // be edited here directly.
                case Enumeradores.NotificacaoMobile.CheckinTarefa:
                    return "Check-in";
                case Enumeradores.NotificacaoMobile.CheckoutTarefa:
                    return "Check-out";
                case Enumeradores.NotificacaoMobile.NovaTarefa:
                    return "Nova tarefa";
                case Enumeradores.NotificacaoMobile.ExclusaoTarefa:
                    return "Tarefa excluída";
                case Enumeradores.NotificacaoMobile.Atraso:
                    return "Atraso";
                case Enumeradores.NotificacaoMobile.CheckoutManualPendente:
                    return "Check-out pendente";
                case Enumeradores.NotificacaoMobile.CheckinManualPendente:
                    return "Check-in pendente";
                case Enumeradores.NotificacaoMobile.Pendencias:
                    return "Pendências";
                case Enumeradores.NotificacaoMobile.TarefaOrientacaoAlterada:
                    return "Tarefa alterada";
                case Enumeradores.NotificacaoMobile.TarefaDataAlterada:
                    return "Tarefa reagendada";
                case Enumeradores.NotificacaoMobile.TarefaPrioridadeAlterada:
                    return "Tarefa alterada";
                case Enumeradores.NotificacaoMobile.TarefaFinalizacaoAlterada:
                    return "Tarefa finalizada";
                case Enumeradores.NotificacaoMobile.TarefaTipoDeTarefaAlterado:
                    return "Tarefa alterada";
                case Enumeradores.NotificacaoMobile.TarefaTipoDeCheckinAlterado:
                    return "Tarefa alterada";
                case Enumeradores.NotificacaoMobile.TarefaAvisoHoraProxima:
                    return "Lembrete de tarefa";
                case Enumeradores.NotificacaoMobile.NovoTipoDeDespesa:
                    return "Novo tipo de despesa";
                // All eight download-finished types share this title. Only their texts in
                // ObtenhaTexto differ.
                case Enumeradores.NotificacaoMobile.FimDownloadListaDeClientes:
                    return "Download concluído";
                case Enumeradores.NotificacaoMobile.FimDownloadTiposDeDespesa:
                    return "Download concluído";
                case Enumeradores.NotificacaoMobile.FimDownloadDespesas:
                    return "Download concluído";
                case Enumeradores.NotificacaoMobile.FimDownloadQuestionarios:
                    return "Download concluído";
                case Enumeradores.NotificacaoMobile.FimDownloadTarefas:
                    return "Download concluído";
                case Enumeradores.NotificacaoMobile.FimDownloadTiposDeTarefa:
                    return "Download concluído";
                case Enumeradores.NotificacaoMobile.FimDownloadProdutos:
                    return "Download concluído";
                case Enumeradores.NotificacaoMobile.FimDownloadEquipamentos:
                    return "Download concluído";
                case Enumeradores.NotificacaoMobile.LogoutByAdmin:
                    return "Logout";
                case Enumeradores.NotificacaoMobile.LogoutUserExcluido:
                    return "Logout";
                case Enumeradores.NotificacaoMobile.ChatMensagemGrupo:
                    // Uses JsonConvert directly, not ToObject, so invalid JSON throws here; the
                    // group lookup result is dereferenced without a null check.
                    MensagemGrupo msg = JsonConvert.DeserializeObject<MensagemGrupo>(ObjetoJson);
                    // The title is the group description followed by a colon. For example, a group
                    // described as "Equipe" gives "Equipe:".
                    return CydaTro.Servicos.ServicoDeGrupo.ObtenhaServico().ObtenhaGrupo(msg.CodigoGrupo).Descricao + ":";
                case Enumeradores.NotificacaoMobile.ChatMensagemPrivada:
                    // Private messages are read through MensagemGrupo for the title but through
                    // MensagemPrivada for the text; only CodigoDe is used here.
                    MensagemGrupo msgPrivada = JsonConvert.DeserializeObject<MensagemGrupo>(ObjetoJson);
                    // The title is the sender's name, taken from CodigoDe, followed by a colon.
                    return CydaTro.Servicos.ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(msgPrivada.CodigoDe).Nome + ":";
                case Enumeradores.NotificacaoMobile.CustomNotificacaoVelnevia:
                    // Unlike the fixed titles, this one comes from the payload and is null when
                    // ToObject cannot parse it.
                    return GetTituloCustomNotificacao();
                case Enumeradores.NotificacaoMobile.AlteracaoGeralOrcamento:
                    // Both quote change types share one fixed title, so the two can only be told
                    // apart by their texts.
                    return GetTituloOrcamentoAlterado();
                case Enumeradores.NotificacaoMobile.MudancaEtapaOrcamento:
                    return GetTituloOrcamentoAlterado();
                case Enumeradores.NotificacaoMobile.ExclusaoOrcamento:
                    return GetTituloOrcamentoExcluido();
                case Enumeradores.NotificacaoMobile.NovoOrcamento:
                    return GetTituloNovoOrcamento();
                case Enumeradores.NotificacaoMobile.EquipamentoAtribuido:
                    return "Novo equipamento";
                case Enumeradores.NotificacaoMobile.EquipamentoTarefa:
                    return "Tarefa alterada";
                case Enumeradores.NotificacaoMobile.TarefaEnviadaPorEmail:
                    return "Relatório enviado por email";
                // TarefaAnexoAlterado, TarefaTagAlterada, TarefaFotoAlterada and
                // TarefaRelatoAlterado, which ColunaTarefaToNotificacao can return, have no case
                // here or in ObtenhaTexto, so they get an empty title and text.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The quote titles are constant strings that need no lookup, unlike the quote texts.
        /// </summary>
        private string GetTituloNovoOrcamento() => "Novo orçamento";
        private string GetTituloOrcamentoExcluido() => "Orçamento excluído";
        private string GetTituloOrcamentoAlterado() => "Orçamento alterado";

        /// <summary>
        /// Unlisted types give an empty text; LogoutUserExcluido reuses the admin-logout text.
        /// </summary>
        private string ObtenhaTexto()
        {
            // Each type goes to its own helper. Task-number, quote and expense-type texts read
            // Chave, and the rest read ObjetoJson, either as JSON or as raw text.
            switch (Tipo)
            {
                case Enumeradores.NotificacaoMobile.CheckinTarefa:
                    return TextoCheckin();
                case Enumeradores.NotificacaoMobile.CheckoutTarefa:
                    return TextoCheckOut();
                case Enumeradores.NotificacaoMobile.NovaTarefa:
                    return TextoNovaTarefa();
                case Enumeradores.NotificacaoMobile.ExclusaoTarefa:
                    return TextoExclusaoTarefa();
                case Enumeradores.NotificacaoMobile.Atraso:
                    return TextoAtraso();
                case Enumeradores.NotificacaoMobile.CheckoutManualPendente:
                    return TextoCheckoutManualPendente();
                case Enumeradores.NotificacaoMobile.CheckinManualPendente:
                    return TextoCheckinManualPendente();
                case Enumeradores.NotificacaoMobile.Pendencias:
                    return TextoPendencias();
                case Enumeradores.NotificacaoMobile.TarefaOrientacaoAlterada:
                    return TextoTarefaOrientacaoAlterada();
                case Enumeradores.NotificacaoMobile.TarefaDataAlterada:
                    return TextoReagendamento();
                case Enumeradores.NotificacaoMobile.TarefaPrioridadeAlterada:
                    return TextoTarefaPrioridadeAlterada();
                case Enumeradores.NotificacaoMobile.TarefaFinalizacaoAlterada:
                    return TextoTarefaFinalizada();
                case Enumeradores.NotificacaoMobile.TarefaTipoDeTarefaAlterado:
                    return TextoTarefaTipoDeTarefaAlterado();
                case Enumeradores.NotificacaoMobile.TarefaTipoDeCheckinAlterado:
                    return TextoTarefaTipoDeCheckinAlterado();
                case Enumeradores.NotificacaoMobile.TarefaAvisoHoraProxima:
                    return TextoTarefaHoraProxima();
                case Enumeradores.NotificacaoMobile.NovoTipoDeDespesa:
                    return TextoNovoTipoDeDespesa();
                case Enumeradores.NotificacaoMobile.LogoutByAdmin:
                    return TextoLogoutByAdmin();
                case Enumeradores.NotificacaoMobile.LogoutUserExcluido:
                    return TextoLogoutByAdmin();
                case Enumeradores.NotificacaoMobile.FimDownloadListaDeClientes:
                    return TextoFimDownloadListaDeClientes();
                case Enumeradores.NotificacaoMobile.FimDownloadTiposDeDespesa:
                    return TextoFimDownloadTiposDeDespesa();
                case Enumeradores.NotificacaoMobile.FimDownloadDespesas:
                    return TextoFimDownloadDespesas();
                case Enumeradores.NotificacaoMobile.FimDownloadQuestionarios:
                    return TextoFimDownloadQuestionário();
                case Enumeradores.NotificacaoMobile.FimDownloadTarefas:
                    return TextoFimdownloadTarefas();
                case Enumeradores.NotificacaoMobile.FimDownloadTiposDeTarefa:
                    return TextoFimDownloadTiposDeTarefa();
                case Enumeradores.NotificacaoMobile.FimDownloadProdutos:
                    return TextoFimDownloadProdutos();
                case Enumeradores.NotificacaoMobile.FimDownloadEquipamentos:
                    return TextoFimDownloadEquipamentos();
                case Enumeradores.NotificacaoMobile.ChatMensagemPrivada:
                    return TextoNovaMensagemPrivada();
                case Enumeradores.NotificacaoMobile.ChatMensagemGrupo:
                    return TextoNovaMensagemDeGrupo();
                case Enumeradores.NotificacaoMobile.CustomNotificacaoVelnevia:
                    return GetTextoCustomNotificao();
                case Enumeradores.NotificacaoMobile.MudancaEtapaOrcamento:
                    return TextoAlteracaoEtapaOrcamento();
                case Enumeradores.NotificacaoMobile.AlteracaoGeralOrcamento:
                    return TextoAlteracaoOrcamentoGeral();
                case Enumeradores.NotificacaoMobile.ExclusaoOrcamento:
                    return TextoOrcamentoExcluido();
                case Enumeradores.NotificacaoMobile.NovoOrcamento:
                    return TextoNovoOrcamento();
                case Enumeradores.NotificacaoMobile.EquipamentoAtribuido:
                    return TextoEquipamentoAtribuido();
                case Enumeradores.NotificacaoMobile.EquipamentoTarefa:
                    return TextoEquipamentoTarefa();
                case Enumeradores.NotificacaoMobile.TarefaEnviadaPorEmail:
                    return TextoTarefaEnviadaPorEmail();
                default:
                    return string.Empty;
            }
        }

        private string TextoTarefaEnviadaPorEmail()
        {
            // Chave is shown as the task number here. For example, Chave 42 gives "O relatório da
            // tarefa #42 ...".
            return $"O relatório da tarefa #{Chave} foi enviado com sucesso por e-mail";
        }
        private string TextoEquipamentoTarefa()
        {
            // Only Chave is used, so the payload does not matter for this type.
            return $"A tarefa #{Chave} sofreu alteração nos equipamentos";
        }
        private string TextoEquipamentoAtribuido()
        {
            // ObjetoJson holds the equipment name as raw text here, not JSON.
            return $"O equipamento {UtilString.PrimeiraLetraMaiscula(ObjetoJson.ToString())} foi atribuído a você";
        }
        private string TextoNovoOrcamento()
        {
            // Chave is the quote key, and the value shown comes already formatted from the local
            // quote.
            var orc = CydaTro.Servicos.ServicoDeProduto.Instancia.GetOrcamento(Chave);
            if (orc != null)
            {
                return $"Novo orçamento no valor de {orc.ValorTotalFormatado}";
            }
            else
            {
                // When the quote is not stored locally, the text leaves out the value instead of
                // failing.
                return $"Novo orçamento";
            }
        }
        private string TextoOrcamentoExcluido()
        {
            // Falls back to Chave when the quote is no longer stored locally, which is the usual
            // case after deletion.
            var idPublico = CydaTro.Servicos.ServicoDeProduto.Instancia.GetOrcamento(Chave)?.IDPublico ?? Chave;
            // The deleted quote's value comes preformatted in ObjetoJson.
            var valor = ObjetoJson.ToString();
            return $"O orçamento #{idPublico} no valor de {valor} foi excluído";
        }
        private string TextoAlteracaoOrcamentoGeral()
        {
            // Worked example: with Chave 15, no local quote and payload "3", the text is "O
            // orçamento #15 sofreu 3 alterações".
            var idPublico = CydaTro.Servicos.ServicoDeProduto.Instancia.GetOrcamento(Chave)?.IDPublico ?? Chave;
            // If the payload is not an int, ToObject gives 0 and the text reads "sofreu 0
            // alteração".
            var quantidadeNova = this.ToObject<int>();
            // Singular for 0 and 1, plural only above 1.
            var prefix = quantidadeNova > 1 ? "alterações" : $"alteração";
            return $"O orçamento #{idPublico} sofreu {quantidadeNova} {prefix}";
        }
        private string TextoAlteracaoEtapaOrcamento()
        {
            // Stays empty when the quote is not found locally, so the notification has no text.
            var text = "";
            // The stage description is read from the local quote at display time, so it reflects
            // the current stage rather than the stage at the moment of the change.
            var orc = CydaTro.Servicos.ServicoDeProduto.Instancia.GetOrcamento(Chave);
            if (orc != null)
            {
                // IDPublico and DescricaoEtapa both come from the same local quote read above.
                text = $"O status do orçamento #{orc.IDPublico} foi alterado para {orc.DescricaoEtapa}";
            }

            return text;
        }

        private string TextoFimDownloadEquipamentos() => "Download da lista de equipamentos finalizado";

        private string TextoFimDownloadProdutos() => "Download da lista de produtos finalizado";

        /// <summary>
        /// The group message text is the whole body of the notification, and the group name goes in
        /// Titulo.
        /// </summary>
        private string TextoNovaMensagemDeGrupo() => this.ToObject<MensagemGrupo>().MsgTexto;

        private string TextoNovaMensagemPrivada() => this.ToObject<MensagemPrivada>().MsgTexto;

        /// <summary>
        /// Both custom-notification helpers parse the payload separately and use ?., so an
        /// unparseable payload gives null title and text.
        /// </summary>
        private string GetTextoCustomNotificao() => this.ToObject<CustomNotificacaoVelnevia>()?.Texto;
        private string GetTituloCustomNotificacao() => this.ToObject<CustomNotificacaoVelnevia>()?.Titulo;

        private string TextoFimDownloadTiposDeTarefa() => "Download tipos de tarefa finalizado";

        private string TextoFimdownloadTarefas() => "Download das tarefas finalizado";

        private string TextoFimDownloadQuestionário() => "Download dos questionários finalizado";

        private string TextoFimDownloadDespesas() => "Download das despesas finalizado";

        private string TextoFimDownloadTiposDeDespesa() => "Download dos tipos de despesa finalizado.";

        private string TextoFimDownloadListaDeClientes() => "Download da lista de clientes finalizado";

        /// <summary>
        /// Both logout types use this text, as ObtenhaTexto shows.
        /// </summary>
        private string TextoLogoutByAdmin() => "Você foi desconectado do aplicativo pelo administrador da conta";

        private string TextoDownloadListaDeClientesConcluido() => "Concluímos o download da lista de clientes";

        private string TextoNovoTipoDeDespesa()
        {
            // Chave is the expense type key, and the description is lowercased to fit in the
            // middle of the sentence.
            var redirect = CydaTro.Servicos.ServicoDeDespesa.Instancia.ObtenhaTipoDespesa(Chave);
            if (redirect != null)
                return $"Agora é possível lançar despesas do tipo " + redirect.Descricao.ToLower();

            // Empty when the expense type is not stored locally.
            return string.Empty;
        }
        private string TextoTarefaHoraProxima()
        {
            // Reload(false) works on the payload object, so a payload that fails to parse throws
            // here; the address still comes from the stored payload, not the reloaded task.
            var tarefa = this.ToObject<Tarefa>().Reload(false);
            // Rounded absolute minutes, so a task 30 minutes overdue still reads "daqui 30
            // Minutos".
            var minutos = Convert.ToInt32(Math.Abs(tarefa.DataDaTarefa.Subtract(UtilData.Now()).TotalMinutes));
            // Singular only when the count is exactly 1.
            string prefix = minutos.Equals(1) ? "Minuto" : "Minutos";
            // When ToObject gives null, the ?. yields null and string concatenation treats it as
            // empty, so the text ends in "em " with no address.
            return $"Já está quase na hora, você tem uma tarefa para daqui {minutos} {prefix} " + "em " + this.ToObject<Tarefa>()?.EnderecoFormatado;
        }

        private string TextoTarefaTipoDeCheckinAlterado()
        {
            // The manual/automatic choice uses the reloaded task, while the date and address come
            // from the stored payload.
            var tarefa = this.ToObject<Tarefa>().Reload(false);
            // Whether the check-in is manual comes from the reloaded task, so it reflects the
            // current setting rather than the value in the stored payload.
            if (tarefa.CheckinManual)
            {
                return $"A tarefa #{tarefa.CodigoTarefa} para {UtilString.FormataData(this.ToObject<Tarefa>().DataDaTarefa, true, true).ToLower()} " + "em " + this.ToObject<Tarefa>()?.EnderecoFormatado + " foi alterada,  você deve fazer o check-in ou check-out de forma manual";
            }

            return $"A tarefa #{tarefa.CodigoTarefa} para {UtilString.FormataData(this.ToObject<Tarefa>().DataDaTarefa, true, true).ToLower()} " + "em " + this.ToObject<Tarefa>()?.EnderecoFormatado + " foi alterada,  o check-in ou check-out será feito de forma automatica.";
        }

        private string TextoTarefaTipoDeTarefaAlterado()
        {
            // The task type key comes from TipoDaVisita of the reloaded task.
            var tarefa = this.ToObject<Tarefa>().Reload(false);
            var tipoTarefa = CydaTro.Servicos.ServicoDeTarefa.ObtenhaServico().ObtenhaTipoTarefa(tarefa.TipoDaVisita);
            // When no task type is found, the ?. chain gives null, and the text ends with "agora é
            // do tipo " and nothing after it.
            return $"A tarefa #{tarefa.CodigoTarefa} para {UtilString.FormataData(this.ToObject<Tarefa>().DataDaTarefa, true, true).ToLower()} " + "em " + this.ToObject<Tarefa>()?.EnderecoFormatado + ", agora é do tipo " + tipoTarefa?.Descricao?.ToLower();
        }

        /// <summary>
        /// Every field here comes from the stored payload with no reload. The date goes through
        /// UtilString.FormataData with both flags true and is then lowercased.
        /// </summary>
        private string TextoTarefaFinalizada() => $"A tarefa #{this.ToObject<Tarefa>().CodigoTarefa} para {UtilString.FormataData(this.ToObject<Tarefa>().DataDaTarefa, true, true).ToLower()} " + "em " + this.ToObject<Tarefa>()?.EnderecoFormatado + ", foi finalizada.";

        /// <summary>
        /// The priority is lowercased. A null payload or priority leaves the end of the sentence
        /// empty.
        /// </summary>
        private string TextoTarefaPrioridadeAlterada() => $"A tarefa #{this.ToObject<Tarefa>().CodigoTarefa} para {UtilString.FormataData(this.ToObject<Tarefa>().DataDaTarefa, true, true).ToLower()} " + "em " + this.ToObject<Tarefa>()?.EnderecoFormatado + ", agora possui prioridade " + this.ToObject<Tarefa>()?.PrioridadeFormatada?.ToLower();

        private string TextoReagendamento()
        {
            // This reads the payload only, so the date shown is the one sent with the change, not
            // the task's current date.
            var tarefa = this.ToObject<Tarefa>();
            // Date validity decides between the rescheduled text and the waiting-for-scheduling
            // text.
            var montaString = new StringBuilder($"A tarefa #{tarefa.CodigoTarefa} em {tarefa?.EnderecoFormatado},");
            // UtilData.DataEhValida decides the branch, so a task whose date is not valid reads as
            // waiting to be scheduled instead of showing a date.
            if (UtilData.DataEhValida(tarefa.DataDaTarefa))
            {
                montaString.Append(" foi reagendada para " + UtilString.FormataData(tarefa.DataDaTarefa, true, true).ToLower());
            }
            else
            {
                montaString.Append(" está agora aguardando agendamento");
            }
            return montaString.ToString();
        }

        /// <summary>
        /// This is built only from the payload, and the new orientation itself is not part of the
        /// text.
        /// </summary>
        private string TextoTarefaOrientacaoAlterada() => $"A tarefa #{this.ToObject<Tarefa>().CodigoTarefa} para {UtilString.FormataData(this.ToObject<Tarefa>().DataDaTarefa, true, true).ToLower()} " + "em " + this.ToObject<Tarefa>()?.EnderecoFormatado + ", possui uma nova orientação";

        /// <summary>
        /// This reads "feita em" and not "para" and leaves out the date, unlike most of the task
        /// texts.
        /// </summary>
        private string TextoPendencias() => $"A tarefa #{this.ToObject<Tarefa>().CodigoTarefa} feita em {this.ToObject<Tarefa>()?.EnderecoFormatado} " + "possui pendências. Vamos resolver?";

        /// <summary>
        /// The task number and address come from the payload. Whether the reminder is still
        /// relevant is decided in Notifica, not here.
        /// </summary>
        private string TextoCheckinManualPendente() => $"A tarefa #{this.ToObject<Tarefa>().CodigoTarefa} em {this.ToObject<Tarefa>()?.EnderecoFormatado} " + "ainda não foi iniciada. Lembre-se: O check-in deve ser feito de forma manual.";

        /// <summary>
        /// Unlike the other task texts, this one has no task number, only the address.
        /// </summary>
        private string TextoCheckoutManualPendente() => "A tarefa em " + this.ToObject<Tarefa>()?.EnderecoFormatado + " ainda não foi finalizada. Lembre-se: O check-out deve ser feito de forma manual.";

        private string TextoAtraso()
        {
            // CheckinManual is read from the payload here, while Notifica decides on the reloaded
            // task, so the suffix follows the state stored with the notification.
            if (!this.ToObject<Tarefa>().CheckinManual)
                return $"Você está atrasado para a tarefa #{this.ToObject<Tarefa>().CodigoTarefa} em {this.ToObject<Tarefa>()?.EnderecoFormatado} " + UtilString.FormataData(this.ToObject<Tarefa>().DataDaTarefa, true, true).ToLower();
            else
                return $"Você está atrasado para a tarefa #{this.ToObject<Tarefa>().CodigoTarefa} em {this.ToObject<Tarefa>()?.EnderecoFormatado} " + UtilString.FormataData(this.ToObject<Tarefa>().DataDaTarefa, true, true).ToLower() + ". Lembre-se: O check-in deve ser feito de forma manual.";
        }

        private string TextoExclusaoTarefa()
        {
            // The whole text comes from the stored copy of the task, with no reload or service
            // lookup.
            return $"A tarefa #{this.ToObject<Tarefa>().CodigoTarefa} para {UtilString.FormataData(this.ToObject<Tarefa>().DataDaTarefa, true, true).ToLower()} " + "em " + this.ToObject<Tarefa>().EnderecoFormatado + " foi excluída";
        }

        /// <summary>
        /// The address comes first and the formatted, lowercased date follows it.
        /// </summary>
        private string TextoNovaTarefa() => "Nova tarefa em " + this.ToObject<Tarefa>()?.EnderecoFormatado + " " + UtilString.FormataData(this.ToObject<Tarefa>().DataDaTarefa, true, true).ToLower();

        /// <summary>
        /// Check-in and check-out texts carry only the address, with no task number or date.
        /// </summary>
        private string TextoCheckin() => "Check-in em " + this.ToObject<Tarefa>()?.EnderecoFormatado;

        private string TextoCheckOut() => "Check-out em " + this.ToObject<Tarefa>()?.EnderecoFormatado;
        /// <summary>
        /// Types listed in ValidaAntes are rechecked against the current task state and dropped
        /// once no longer relevant; all other types always notify.
        /// </summary>
        public bool Notifica
        {
            get
            {
                // Only these types parse and reload the task, so every other type returns true
                // without touching the payload.
                if (ValidaAntes)
                {
                    switch (Tipo)
                    {
                        case Enumeradores.NotificacaoMobile.Atraso:
                            var tar = this.ToObject<Tarefa>()?.Reload(false);
                            // A task missing locally or that fails to parse suppresses the
                            // notification.
                            return tar != null && tar.EstaAtrasado;
                        case Enumeradores.NotificacaoMobile.Pendencias:
                            var tar1 = this.ToObject<Tarefa>()?.Reload(false);
                            // A pending-issues reminder shows only while the current task still
                            // reports TemPendencias.
                            return tar1 != null && tar1.TemPendencias;
                        case Enumeradores.NotificacaoMobile.CheckinManualPendente:
                            var tar2 = this.ToObject<Tarefa>()?.Reload(false);
                            // This is suppressed once the task is checked in or once its check-in
                            // is no longer manual.
                            return tar2 != null && !tar2.CheckIn && tar2.CheckinManual;
                        case Enumeradores.NotificacaoMobile.CheckoutManualPendente:
                            var tar3 = this.ToObject<Tarefa>()?.Reload(false);
                            // This mirrors the check-in case, using CheckOut and CheckOutManual.
                            return tar3 != null && !tar3.CheckOut && tar3.CheckOutManual;
                        case Enumeradores.NotificacaoMobile.TarefaAvisoHoraProxima:
                            var tar4 = this.ToObject<Tarefa>()?.Reload(false);
                            // Only for a future task no more than 1 hour away, not yet checked in
                            // and with Finalizacao 0; a task starting in 61 minutes is suppressed.
                            if (tar4 != null && (tar4.DataDaTarefa > UtilData.Now()))
                            {
                                // Worked example: a task at 10:00 checked at 9:15 gives 0.75
                                // hours, which passes, while a check at 8:59 gives about 1.02
                                // hours and is suppressed.
                                if (tar4.DataDaTarefa.Subtract(UtilData.Now()).TotalHours <= 1.0 && !tar4.CheckIn)
                                {
                                    // Any nonzero Finalizacao suppresses the reminder even when
                                    // the time window matches.
                                    return tar4.Finalizacao == 0;
                                }
                            }
                            return false;
                    }
                    // Unreachable for the types ValidaAntes lists, but any type added there
                    // without a case is always suppressed.
                    return false;
                }
                // All types outside ValidaAntes notify without any lookup.
                return true;
            }
        }

        /// <summary>
        /// Must stay in step with the cases in Notifica.
        /// </summary>
        public bool ValidaAntes
        {
            get
            {
                // These are exactly the five types that have a case in Notifica, so they are the
                // only ones that can be suppressed.
                return Tipo == Enumeradores.NotificacaoMobile.Pendencias ||
                    Tipo == Enumeradores.NotificacaoMobile.Atraso ||
                    Tipo == Enumeradores.NotificacaoMobile.CheckoutManualPendente ||
                    Tipo == Enumeradores.NotificacaoMobile.CheckinManualPendente ||
                    Tipo == Enumeradores.NotificacaoMobile.TarefaAvisoHoraProxima;
            }
        }

        /// <summary>
        /// Only changes to the Tarefas table map to a notification type; all others give None.
        /// </summary>
        public static Enumeradores.NotificacaoMobile ColunaAlteradaToEnum(Enumeradores.Alteracao TabelaAlteracao, long Coluna)
        {
            // Worked example: (Tarefas, 2) gives TarefaDataAlterada, and any other table gives
            // None whatever the column.
            if (TabelaAlteracao == Enumeradores.Alteracao.Tarefas)
                return ColunaTarefaToNotificacao(Coluna);

            return Enumeradores.NotificacaoMobile.None;
        }

        private static Enumeradores.NotificacaoMobile ColunaTarefaToNotificacao(long Coluna)
        {

            // Columns count from 1, so column 1 maps to case 0 (orientation) and column 18 to case
            // 17 (equipment). Unlisted columns give None.
            switch (Coluna - 1)
            {
                // Worked example: Coluna 7 becomes case 6 and gives TarefaTipoDeCheckinAlterado,
                // while Coluna 6 becomes case 5 and gives None. Cases 5, 7, 8, 11, 14, 15 and 16
                // have no mapping.
                case 0:
                    return Enumeradores.NotificacaoMobile.TarefaOrientacaoAlterada;
                case 1:
                    return Enumeradores.NotificacaoMobile.TarefaDataAlterada;
                case 2:
                    return Enumeradores.NotificacaoMobile.TarefaPrioridadeAlterada;
                case 3:
                    return Enumeradores.NotificacaoMobile.TarefaFinalizacaoAlterada;
                case 4:
                    return Enumeradores.NotificacaoMobile.TarefaTipoDeTarefaAlterado;
                case 6:
                    return Enumeradores.NotificacaoMobile.TarefaTipoDeCheckinAlterado;
                case 9:
                    // This type and the three that follow have no case in ObtenhaTitulo or
                    // ObtenhaTexto, so rows of these types show empty title and text.
                    return Enumeradores.NotificacaoMobile.TarefaAnexoAlterado;
                case 10:
                    return Enumeradores.NotificacaoMobile.TarefaTagAlterada;
                case 12:
                    return Enumeradores.NotificacaoMobile.TarefaFotoAlterada;
                case 13:
                    return Enumeradores.NotificacaoMobile.TarefaRelatoAlterado;
                case 17:
                    // Coluna 18 gives the equipment type, which, unlike the other task changes,
                    // builds its text from Chave alone.
                    return Enumeradores.NotificacaoMobile.EquipamentoTarefa;
                default:
                    // Column 0 and negative columns land here as negative cases, as do any columns
                    // above 18.
                    return Enumeradores.NotificacaoMobile.None;
            }
        }

        /// <summary>
        /// False for types whose target no longer exists or has nothing to open: deleted tasks and
        /// quotes, new expense types, and most download notices.
        /// </summary>
        public bool ShowIndicadorGo =>
            Tipo != Enumeradores.NotificacaoMobile.ExclusaoTarefa &&
            Tipo != Enumeradores.NotificacaoMobile.NovoTipoDeDespesa &&
            Tipo != Enumeradores.NotificacaoMobile.FimDownloadListaDeClientes &&
            Tipo != Enumeradores.NotificacaoMobile.FimDownloadDespesas &&
            Tipo != Enumeradores.NotificacaoMobile.FimDownloadQuestionarios &&
            Tipo != Enumeradores.NotificacaoMobile.FimDownloadTarefas &&
            Tipo != Enumeradores.NotificacaoMobile.FimDownloadTiposDeDespesa &&
            Tipo != Enumeradores.NotificacaoMobile.FimDownloadTiposDeTarefa &&
            Tipo != Enumeradores.NotificacaoMobile.ExclusaoOrcamento;

        /// <summary>
        /// Returns this when the row is not found in the database, so the caller always gets an
        /// object.
        /// </summary>
        public NotificacaoMobile Reload() => CydaTro.Servicos.ServicoDeNotificacaoMobile.Instancia.ObtenhaNotificacao(Codigo) ?? this;


    }
}
