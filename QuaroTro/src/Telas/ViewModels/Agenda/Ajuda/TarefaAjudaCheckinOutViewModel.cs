/*
 * Builds the help screen for a task's check-in/check-out state. The constructor stores the task
 * and runs Start at once, which sets a two-line title. Start then uses the task's
 * AcaoAjudaCheckinOut value to fill the explanation, the button text and whether the button shows.
 * The button command passes the result of Tarefa.Reload(false) to UtilTarefa for
 * check-in/check-out validation. Only when that returns true does it ask navigation to reload the
 * task screen and go back.
 */
using QuaroTro.Util;

using CydaTro.Objetos;
using CydaTro.Servicos;

using System;
using System.Text;

using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda.Ajuda
{
    public class TarefaAjudaCheckinOutViewModel : BaseViewModel
    {
        /// <summary>
        /// Task the help refers to; set in the constructor before Start reads it, and read again by
        /// the button handler.
        /// </summary>
        private Tarefa Tarefa { get; set; }

        private string _Explicacao;
        public string Explicacao
        {
            get
            {
                return _Explicacao;
            }
            set
            {
                SetProperty(ref _Explicacao, value);
            }
        }

        private string _txtBotao;
        public string txtBotao
        {
            get
            {
                return _txtBotao;
            }
            set
            {
                SetProperty(ref _txtBotao, value);
            }
        }

        private string _Titulo;
        public string Titulo
        {
            get
            {
                return _Titulo;
            }
            set
            {
                SetProperty(ref _Titulo, value);
            }
        }

        private bool _ShowBotao;
        public bool ShowBotao
        {
            get
            {
                return _ShowBotao;
            }
            set
            {
                SetProperty(ref _ShowBotao, value);
            }
        }

        /// <summary>
        /// A new Command wrapping TrateToqueBotao is created on every read of this property.
        /// </summary>
        public Command CmdToqueBotao
        {
            get
            {
                return new Command(TrateToqueBotao);
            }
        }

        public TarefaAjudaCheckinOutViewModel(Tarefa T)
        {
            Tarefa = T;
            Start();
        }

        private void Start()
        {
            try
            {
                // AppendLine("") inserts only a line break, so the title reads "Check-in e" and
                // "Check-out" on two lines.
                StringBuilder txtTitulo = new StringBuilder();
                txtTitulo.Append("Check-in e");
                txtTitulo.AppendLine("");
                txtTitulo.Append("Check-out");
                Titulo = txtTitulo.ToString();

                // Manual and automatic variants of each validation share one message. An unlisted
                // value leaves every property at its default, so the button stays hidden and no
                // explanation is set. Any exception here is shown on screen by UtilEx.MostreExTela
                // instead of leaving the constructor.
                switch (Tarefa.AcaoAjudaCheckinOut)
                {
                    case Enumeradores.AcaoAjudaTaskCheckinOut.ExplicaTarefaFinalizada:
                        ExplicaTarefaFinalizada();
                        break;

                    case Enumeradores.AcaoAjudaTaskCheckinOut.ExplicaTarefaForaData:
                        ExpliqueTarefaForaDaData();
                        break;
                    case Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckinManual:
                        ExpliqueCheckinPendente();
                        break;
                    case Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckInAuto:
                        ExpliqueCheckinPendente();
                        break;
                    case Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckoutManual:
                        ExpliqueCheckoutPendente();
                        break;
                    case Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckoutAuto:
                        ExpliqueCheckoutPendente();
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private void ExpliqueCheckinPendente()
        {
            ShowBotao = true;
            txtBotao = "Validar check-in";
            Explicacao = "Está no local da tarefa e ainda não fez check-in?";
        }

        private void ExpliqueCheckoutPendente()
        {
            ShowBotao = true;
            txtBotao = "Validar check-out";
            Explicacao = "A tarefa ainda não fez check-out?";
        }

        private void ExpliqueTarefaForaDaData()
        {
            ShowBotao = false;
            // The verb follows the date: a task dated after UtilData.Now() "está" scheduled, and
            // one at or before it "foi".
            string dataTarefa = Tarefa.DataDaTarefa > UtilData.Now() ? "está" : "foi";

            StringBuilder txtData = new StringBuilder();

            // A date that UtilData.DataEhValida rejects is treated as not yet scheduled, so no
            // date is printed and the verb chosen above goes unused.
            if (UtilData.DataEhValida(Tarefa.DataDaTarefa))
            {
                txtData.Append("Esta tarefa " + dataTarefa + " agendada para " + UtilString.FormataData(Tarefa.DataDaTarefa, true, true) + ".");
            }
            else
            {
                txtData.Append("Esta tarefa está aguardando agendamento.");
            }


            // Two AppendLine calls leave a blank line between the date sentence and the reminder.
            txtData.AppendLine("");
            txtData.AppendLine("");
            txtData.Append("Lembre-se: o check-in ou check-out só é feito no dia da tarefa.");
            Explicacao = txtData.ToString();
        }

        private void ExplicaTarefaFinalizada()
        {
            ShowBotao = false;

            Explicacao = "Esta tarefa já foi finalizada";
        }

        private async void TrateToqueBotao()
        {
            UtilTrace.Instancia.TraceAcao("Tarefa/Ajuda/Validação checkin ou checkout");

            // The value validated is what Tarefa.Reload(false) returns; when validation yields
            // false the screen stays open and nothing else happens.
            if (await UtilTarefa.Instancia.ValidaCheckinCheckout(Tarefa.Reload(false)))
            {
                VolteDetalhesTarefa();
            }
        }

        private void VolteDetalhesTarefa()
        {
            // The reload request for the task screen is issued before Voltar leaves this page.
            VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa);
            VelneviaNavegacao.Voltar();
        }
    }
}
