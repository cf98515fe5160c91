/*
 * Backs a checkable list cell. A tap runs Check, which flips isChecked, refreshes the icon through
 * Set, and reports the attached object and the new state to onChange. TrateCheck yields a command
 * only while PodeEditar is true, and OpacidadeBotoes drops to 0.5 otherwise. isChecked raises no
 * change notification, so call Set after assigning it directly or the icon will not match.
 */
using QuaroTro.Telas.ViewModels;
using QuaroTro.Util;
using CydaTro;
using System;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Models
{
    public class CelulaCheckBoxViewModel : BaseViewModel
    {
        private string _Titulo;
        public string Titulo
        {
            get => _Titulo;
            set => SetProperty(ref _Titulo, value);
        }

        private string _SubTitulo;
        public string SubTitulo
        {
            get => _SubTitulo;
            set => SetProperty(ref _SubTitulo, value);
        }

        public bool isChecked { get; set; }

        private string _Icone;
        public string Icone
        {
            get => _Icone;
            set => SetProperty(ref _Icone, value);
        }

        public object Objeto { get; set; }

        public Action<object, bool> onChange { get; set; }

        /// <summary>
        /// A new Command is built on every read. When PodeEditar is false the binding receives
        /// null, so taps do nothing.
        /// </summary>
        public Command TrateCheck => PodeEditar ? new Command(Check) : null;

        private void Check()
        {
            isChecked = !isChecked;
            Set();
            onChange?.Invoke(Objeto, isChecked);
        }

        private bool _ShowCheck;
        public bool ShowCheck
        {
            get => _ShowCheck;
            set => SetProperty(ref _ShowCheck, value);
        }

        /// <summary>
        /// Maps the current isChecked value to a checked or empty square glyph; it does not change
        /// isChecked itself.
        /// </summary>
        public void Set()
        {
            Icone = isChecked ? FontAwesome.FACheckSquare : FontAwesome.FASquare;
        }

        /// <summary>
        /// Casts Objeto straight to T, so a mismatched type throws at the call site.
        /// </summary>
        public T ToObject<T>()
        {
            return (T)Objeto;
        }

        private bool _PodeEditar;
        public bool PodeEditar
        {
            get => _PodeEditar;
            set
            {
                SetProperty(ref _PodeEditar, value);
            }
        }

        public double OpacidadeBotoes => PodeEditar ? 1 : 0.5;
    }
}
