/*
 * An entry that turns focus into a date or time picker. Setting TipoCampo attaches one of two
 * static focus handlers. Each handler either clears the field when ClicouLimparCampo is set, or
 * opens the shared picker seeded from the current text, writes back the formatted choice,
 * unfocuses, and raises its event with the old and new values. Because the handlers are async
 * void, any exception inside them is passed to TrateExcessao.
 */
using QuaroTro.Recursos;
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
    public partial class VelneviaEntryData : VelneviaEntry
    {
        /// <summary>
        /// Values start at 1; a value that is neither Data nor Hora leaves no picker handler
        /// attached.
        /// </summary>
        public enum EnumTipoCampo
        {
            Data = 1,
            Hora = 2
        }

        /// <summary>
        /// Raised on every handled focus, including a clear, where both values are null.
        /// </summary>
        public event EventHandler<OldNewChangedEventArgs> OnDataSelecionada;
        public event EventHandler<OldNewChangedEventArgs> OnTempoSelecionado;

        public static readonly BindableProperty TipoCampoProperty = BindableProperty.Create(nameof(TipoCampo), typeof(EnumTipoCampo), typeof(VelneviaEntryData), null, BindingMode.TwoWay, null, OnTipoCampoAlterado);

        public EnumTipoCampo TipoCampo
        {
            get { return (EnumTipoCampo)GetValue(TipoCampoProperty); }
            set { SetValue(TipoCampoProperty, value); }
        }

        /// <summary>
        /// Liga o foco do campo ao seletor de data ou de hora, conforme o tipo do campo
        /// </summary>
        private static void OnTipoCampoAlterado(BindableObject bindable, object oldValue, object newValue)
        {
            var campo = bindable as VelneviaEntryData;

            // Both handlers are detached before one is attached, so repeated changes never stack
            // handlers. Because they are static methods, -= removes the same delegate. For
            // example, switching from Data to Hora leaves only CarregueTimePick attached.
            campo.Focused -= CarregueDatePick;
            campo.Focused -= CarregueTimePick;

            if (newValue is EnumTipoCampo tipo)
            {
                if (tipo == EnumTipoCampo.Data)
                    campo.Focused += CarregueDatePick;
                else if (tipo == EnumTipoCampo.Hora)
                    campo.Focused += CarregueTimePick;
            }
        }

        private static async void CarregueDatePick(object sender, FocusEventArgs e)
        {
            try
            {
                var campo = sender as VelneviaEntryData;

                // One-shot flag: it is reset here, so the next focus opens the picker again
                // instead of clearing.
                if (campo.ClicouLimparCampo)
                {
                    campo.ClicouLimparCampo = false;
                    campo.Text = string.Empty;
                    campo.Unfocus();

                    //Gera evento para campo alterado.........................  
                    campo.OnDataSelecionada?.Invoke(campo, new OldNewChangedEventArgs(null, null));
                    return;
                }

                DateTime? dataDoCampo = default(DateTime?);
                DateTime? dataSelecionada = default;

                // Blank text opens the picker with no initial date; otherwise the parsed text is
                // both the seed and the old value in the event.
                if (!string.IsNullOrWhiteSpace(campo.Text))
                {
                    dataDoCampo = UtilString.ObtenhaData(campo.Text);
                    dataSelecionada = await UtilPick.Instancia.PickData(dataDoCampo);
                }
                else
                {
                    dataSelecionada = await UtilPick.Instancia.PickData(default(DateTime?));
                }

                // When the picker returns no value, the text stays as it was, but the event below
                // still fires, with a null new value.
                if (dataSelecionada.HasValue)
                {
                    // Clearing first means that setting a formatted string equal to the current
                    // text still produces a change of Text.
                    campo.Text = string.Empty;
                    campo.Text = UtilString.FormataData(dataSelecionada.Value, false, true);
                }

                // Leaving focus lets the next tap gain focus again, which is the only thing that
                // reopens the picker.
                campo.Unfocus();

                //Gera evento para campo alterado.........................      
                campo.OnDataSelecionada?.Invoke(campo, new OldNewChangedEventArgs(dataDoCampo, dataSelecionada));
            }
            catch (Exception ex)
            {
                // Catches everything, because an exception escaping an async void handler would
                // not reach any caller.
                ex.TrateExcessao();
            }
        }

        /// <summary>
        /// Same flow as CarregueDatePick, but for a TimeSpan, using PickTime and FormataHora, and
        /// raising OnTempoSelecionado.
        /// </summary>
        private static async void CarregueTimePick(object sender, FocusEventArgs e)
        {
            try
            {
                var campo = sender as VelneviaEntryData;

                if (campo.ClicouLimparCampo)
                {
                    campo.ClicouLimparCampo = false;
                    campo.Text = string.Empty;
                    campo.Unfocus();

                    //Gera evento para campo alterado................
                    campo.OnTempoSelecionado?.Invoke(campo, new OldNewChangedEventArgs(null, null));
                    return;
                }

                TimeSpan? horaDoCampo = default(TimeSpan?);
                TimeSpan? horaSelecionada = default;

                // Blank text opens the time picker with no initial time; otherwise the parsed time
                // seeds it.
                if (!string.IsNullOrWhiteSpace(campo.Text))
                {
                    horaDoCampo = UtilString.ObtenhaHora(campo.Text);
                    horaSelecionada = await UtilPick.Instancia.PickTime(horaDoCampo);
                }
                else
                {
                    horaSelecionada = await UtilPick.Instancia.PickTime(default(TimeSpan?));
                }

                if (horaSelecionada.HasValue)
                {
                    // Cleared first for the same reason as in the date handler: equal text still
                    // counts as a change.
                    campo.Text = string.Empty;
                    campo.Text = UtilString.FormataHora(horaSelecionada.Value);
                }

                // Unfocused so that the next tap raises Focused and opens the time picker again.
                campo.Unfocus();

                //Gera evento para campo alterado................
                campo.OnTempoSelecionado?.Invoke(campo, new OldNewChangedEventArgs(horaDoCampo, horaSelecionada));
            }
            catch (Exception ex)
            {
                ex.TrateExcessao();
            }
        }
    }
}
