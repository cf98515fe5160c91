// Stands in for Acr.UserDialogs: loading text and the date and time pickers, shown and answered on the phone (Pacotes.Telefone).
using System;
using System.Globalization;
using Pacotes;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Gradient
    }

    public class DatePromptResult
    {
        public DatePromptResult(bool ok, DateTime value)
        {
            Ok = ok;
            Value = value;
        }

        public bool Ok { get; }
        public DateTime Value { get; }
    }

    public class TimePromptResult
    {
        public TimePromptResult(bool ok, TimeSpan selectedTime)
        {
            Ok = ok;
            SelectedTime = selectedTime;
        }

        public bool Ok { get; }
        public TimeSpan SelectedTime { get; }
    }

    public class DatePromptConfig
    {
        public DateTime? SelectedDate { get; set; }
        public Action<DatePromptResult> OnAction { get; set; }
        public bool IsCancellable { get; set; }
    }

    public class TimePromptConfig
    {
        public TimeSpan? SelectedTime { get; set; }
        public Action<TimePromptResult> OnAction { get; set; }
        public bool IsCancellable { get; set; }
    }

    public class UserDialogs
    {
        const string Ok = "OK";
        const string Cancelar = "Cancelar";
        static readonly CultureInfo Cultura = new CultureInfo("pt-BR");

        public static UserDialogs Instance { get; } = new UserDialogs();

        string carregando;

        /// <summary>One loading text at a time: a second call replaces the first.</summary>
        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            HideLoading();
            carregando = title ?? "Carregando";
            Telefone.Mostre(carregando);
        }

        public void HideLoading()
        {
            if (carregando != null)
                Telefone.Retire(carregando);
            carregando = null;
        }

        /// <summary>Answered with a date (dd/MM/yyyy), OK for the date shown, or Cancelar.</summary>
        public void DatePrompt(DatePromptConfig config)
        {
            var data = config.SelectedDate ?? DateTime.Today;
            Telefone.Abra(new Dialogo("texto", "Data", data.ToString("dd/MM/yyyy", Cultura), Botoes(config.IsCancellable), true, resposta =>
            {
                if (config.IsCancellable && resposta == Cancelar)
                    config.OnAction?.Invoke(new DatePromptResult(false, data));
                else
                    config.OnAction?.Invoke(new DatePromptResult(true, Vazia(resposta) ? data : DateTime.Parse(resposta, Cultura)));
            }));
        }

        /// <summary>Answered with a time (HH:mm), OK for the time shown, or Cancelar.</summary>
        public void TimePrompt(TimePromptConfig config)
        {
            var hora = config.SelectedTime ?? new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
            Telefone.Abra(new Dialogo("texto", "Hora", hora.ToString(@"hh\:mm"), Botoes(config.IsCancellable), true, resposta =>
            {
                if (config.IsCancellable && resposta == Cancelar)
                    config.OnAction?.Invoke(new TimePromptResult(false, hora));
                else
                    config.OnAction?.Invoke(new TimePromptResult(true, Vazia(resposta) ? hora : TimeSpan.Parse(resposta, CultureInfo.InvariantCulture)));
            }));
        }

        static string[] Botoes(bool cancelavel)
        {
            return cancelavel ? new[] { Ok, Cancelar } : new[] { Ok };
        }

        static bool Vazia(string resposta)
        {
            return string.IsNullOrWhiteSpace(resposta) || resposta == Ok;
        }
    }
}
