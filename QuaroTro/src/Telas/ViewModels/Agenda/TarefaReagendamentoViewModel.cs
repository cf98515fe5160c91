/*
 * Reschedules one task to a new date and time. PosConstrutor needs Navegacao to be set: it wires
 * the second navigation button, labelled "Salvar", to ReagendeTarefa and fills the address and
 * description from the task. Saving first checks the input, then asks the task service whether the
 * new time is allowed. Depending on the answer it reschedules at once, blocks the change with a
 * message, or asks the user to confirm. Reagende saves the change, shows a message, broadcasts a
 * reload with a freshly loaded task and navigates back.
 */
using System;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Servicos;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class TarefaReagendamentoViewModel : BaseViewModel, INavegacaoView
    {

        #region atributos

        private string _NomeCliente;
        private string _DescricaoTarefa;
        private DateTime? _Data;
        private TimeSpan? _Hora;

        #endregion

        #region Propriedades Internas

        /// <summary>
        /// The task as received, not reloaded, so ReagendamentoOK compares against the DataDaTarefa
        /// it had when the screen was built.
        /// </summary>
        CydaTro.Objetos.Tarefa Tarefa { get; set; }

        #endregion

        #region construtor

        public TarefaReagendamentoViewModel(CydaTro.Objetos.Tarefa T)
        {
            Tarefa = T;
        }

        #endregion

        #region propriedades

        public NavegacaoViewModel Navegacao { get; set; }

        public string NomeCliente
        {
            get => _NomeCliente;
            set => SetProperty(ref _NomeCliente, value);
        }

        public string DescricaoTarefa
        {
            get => _DescricaoTarefa;
            set => SetProperty(ref _DescricaoTarefa, value);
        }
        public DateTime? Data
        {
            get => _Data;
            set => SetProperty(ref _Data, value);
        }

        public TimeSpan? Hora
        {
            get => _Hora;
            set => SetProperty(ref _Hora, value);
        }

        /// <summary>
        /// Takes the calendar day from Data and the hours, minutes and seconds from Hora, and is
        /// null unless both are set. For example, Data at 08:00 on day D and a Hora of 14:30:00
        /// give 14:30:00 on day D; the time of day in Data and any milliseconds are dropped.
        /// </summary>
        public DateTime? DataFull
        {
            get
            {
                if (Data.HasValue && Hora.HasValue)
                {
                    return new DateTime(Data.Value.Year, Data.Value.Month, Data.Value.Day, Hora.Value.Hours, Hora.Value.Minutes, Hora.Value.Seconds);
                }
                return null;
            }
        }

        #endregion


        #region métodos da view

        /// <summary>
        /// Navegacao must be assigned before this call; if it is not, the exception is caught in
        /// MostreInformacoes and shown, and no button is wired.
        /// </summary>
        public void PosConstrutor()
        {
            MostreInformacoes();
        }



        #endregion

        #region métodos

        void MostreInformacoes()
        {
            try
            {
                Navegacao.TextoSegundoBotao = "Salvar";
                Navegacao.SegundoBotao = new Command(ReagendeTarefa);
                // The address formatted by the task fills the client-name field.
                NomeCliente = Tarefa.EnderecoFormatado;
                DescricaoTarefa = Tarefa.Orientacao;
            }
            catch (Exception EX)
            {
                UtilEx.MostreExTela(EX);
            }
        }

        /// <summary>
        /// Re-entry guard. It is set before the service check and reset on every path that does not
        /// reschedule; on a successful path it stays true because the screen then navigates back.
        /// </summary>
        bool Reagendando { get; set; }

        async void ReagendeTarefa()
        {
            try
            {
                // A second tap while the first one is still waiting, for example on the
                // confirmation dialog, is ignored.
                if (Reagendando)
                    return;

                if (ReagendamentoOK())
                {
                    Reagendando = true;

                    // DataFull has a value here because ReagendamentoOK returns true only when
                    // both Data and Hora are set.
                    CydaTro.Objetos.ValidacaoAberturaTarefaByHora ValidacaoHabilitadaReagendamento = ServicoDeTarefa.ObtenhaServico().ValideNovaTarefaByHora(DataFull.Value);

                    // Ok reschedules directly, Impede only shows the message, and any other result
                    // is a warning the user may accept.
                    if (ValidacaoHabilitadaReagendamento.Validacao == Enumeradores.ValidacaoAberturaTarefa.Ok)
                    {
                        Reagende();
                    }
                    else if (ValidacaoHabilitadaReagendamento.Impede)
                    {
                        Reagendando = false;
                        await UtilDisplayAlert.DisplayAlertOk(ValidacaoHabilitadaReagendamento.Mensagem, false);
                    }
                    else if (await UtilDisplayAlert.DisplayAlertYesNo(ValidacaoHabilitadaReagendamento.Mensagem, "Velnevia", "Sim", "Não"))
                    {
                        Reagende();
                    }
                    else
                    {
                        Reagendando = false;
                    }
                }
                else
                {
                    Reagendando = false;
                }

            }
            catch (Exception EX)
            {
                UtilEx.MostreExTela(EX);
            }

        }

        void Reagende()
        {
            // The description sent is the field's current text, which the user may have edited.
            ServicoDeTarefa.ObtenhaServico().ReagendeTarefa(Tarefa.CodigoInterno, DataFull.Value, DescricaoTarefa);
            // This alert is not awaited, so the reload and navigation run while it is still
            // showing.
            UtilDisplayAlert.DisplayAlertOk("Tarefa reagendada com sucesso para " + UtilString.FormataData(DataFull.Value, true, true), false);
            // Other screens are told about the change through a freshly reloaded copy of the task.
            VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, Tarefa.Reload(false));
            // If Voltar is null, the screen stays open after the save.
            Navegacao.Voltar?.Execute(null);
        }

        /// <summary>
        /// The fields are checked in order: date, then hour, then description. Each missing one
        /// shows its own message (not awaited) and returns false.
        /// </summary>
        bool ReagendamentoOK()
        {
            if (!Data.HasValue)
            {
                UtilDisplayAlert.DisplayAlertOk("Informe a nova data da tarefa", false);
                return false;
            }

            if (!Hora.HasValue)
            {
                UtilDisplayAlert.DisplayAlertOk("Informe a nova hora da tarefa", false);
                return false;
            }

            if (string.IsNullOrEmpty(DescricaoTarefa))
            {
                UtilDisplayAlert.DisplayAlertOk("Informe a descrição da tarefa", false);
                return false;
            }

            // A new date and time equal to the current one returns false with no message, so
            // pressing Save does nothing visible. DateTime.Equals compares ticks only.
            return DateTime.Equals(Tarefa.DataDaTarefa, DataFull.Value) is false;
        }

        #endregion

        /// <summary>
        /// Reload notifications are ignored by this screen.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
        }
    }
}
