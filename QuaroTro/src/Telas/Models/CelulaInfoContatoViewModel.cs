/*
 * Backs one contact row in a list: the static Crie factory fills the bindable fields, applies
 * placeholders and visibility flags, and draws the first checkbox icon. When the row is tapped,
 * TrateCheck flips isChecked, redraws the icon and passes the contact and its new state to
 * onChecked. The edit, call and e-mail commands hand the current Contato to whichever delegate the
 * caller supplied. Read-only rows ignore taps, hide edit and show call and e-mail instead.
 */
using System;
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos;
using Xamarin.Forms;
using QuaroTro.Recursos;
using CydaTro;

namespace QuaroTro.Telas.Models
{
    public class CelulaInfoContatoViewModel : BaseViewModel
    {

        public Action<ContatoGenerico, bool> onChecked { get; set; }
        public Action<ContatoGenerico> Editar { get; set; }
        public Action<ContatoGenerico> Telefonar { get; set; }
        public Action<ContatoGenerico> EnviarEmail { get; set; }
        public ContatoGenerico Contato { get; set; }
        /// <summary>
        /// This is a plain auto-property with no notification, so the view follows the selection
        /// only through iconeCheck, which SetCheck refreshes.
        /// </summary>
        public bool isChecked { get; set; }

        private string _Nome;
        public string Nome
        {
            get { return _Nome; }
            set { SetProperty(ref _Nome, value); }
        }

        private string _Cargo;
        public string Cargo
        {
            get { return _Cargo; }
            set
            {
                // The "--" placeholder is written to the field after SetProperty has run, so later
                // reads of the getter return "--" for a null or blank cargo.
                this.SetProperty(ref _Cargo, value);
                // This is set to true on every assignment, whatever the value.
                ShowCargo = true;
                _Cargo = string.IsNullOrWhiteSpace(value) ? "--" : value;

            }
        }

        private bool _ShowCargo;
        public bool ShowCargo
        {
            get { return _ShowCargo; }
            set { SetProperty(ref _ShowCargo, value); }
        }


        private string _Fone;
        public string Fone
        {
            get { return _Fone; }
            set
            {
                this.SetProperty(ref _Fone, value);
                // "0" is treated as empty. For example, Fone = "0" makes the getter return "--".
                _Fone = string.IsNullOrWhiteSpace(value) || value == "0" ? "--" : value;
                // Visibility comes from the logged-in user's permission, not from the value, and
                // is recomputed on each assignment.
                ShowFone = UtilAmbiente.UserLogado.PodeVerContatosDoCliente;
            }
        }

        private bool _ShowFone;
        public bool ShowFone
        {
            get { return _ShowFone; }
            set { SetProperty(ref _ShowFone, value); }
        }


        private string _Email;
        public string Email
        {
            get { return _Email; }
            set
            {
                this.SetProperty(ref _Email, value);
                _Email = string.IsNullOrWhiteSpace(value) ? "--" : value;
                ShowEmail = UtilAmbiente.UserLogado.PodeVerContatosDoCliente;

            }
        }

        private bool _ShowEmail;
        public bool ShowEmail
        {
            get { return _ShowEmail; }
            set { SetProperty(ref _ShowEmail, value); }
        }

        private string _iconeCheck;
        public string iconeCheck
        {
            get { return _iconeCheck; }
            set { SetProperty(ref _iconeCheck, value); }
        }

        private bool _ShowCheck;

        public bool ShowCheck
        {
            get { return _ShowCheck; }
            set { SetProperty(ref _ShowCheck, value); }
        }

        private bool _ShowEditarExcluir;

        public bool ShowEditarExcluir
        {
            get { return _ShowEditarExcluir; }
            set { SetProperty(ref _ShowEditarExcluir, value); }
        }

        private bool _ShowTelefonarEmail;
        public bool ShowTelefonarEmail
        {
            get { return _ShowTelefonarEmail; }
            set { SetProperty(ref _ShowTelefonarEmail, value); }
        }

        private bool _ShowOpcaoTel;
        public bool ShowOpcaoTel
        {
            get { return _ShowOpcaoTel; }
            set { SetProperty(ref _ShowOpcaoTel, value); }
        }

        private bool _ShowOpcaoEmail;
        public bool ShowOpcaoEmail
        {
            get { return _ShowOpcaoEmail; }
            set { SetProperty(ref _ShowOpcaoEmail, value); }
        }

        private bool _MostraCelula;
        public bool MostraCelula
        {
            get { return _MostraCelula; }
            set { SetProperty(ref _MostraCelula, value); }
        }

        public bool ehReadOnly { get; set; }

        /// <summary>
        /// Each read builds a new Command. The same holds for the three commands below, which do
        /// nothing when their delegate is null.
        /// </summary>
        public Command TrateCheck => new Command(TrateCheckBox);

        public Command cmdEditar => new Command(() => Editar?.Invoke(this.Contato));

        public Command cmdTel => new Command(() => Telefonar?.Invoke(this.Contato));

        public Command cmdEmail => new Command(() => EnviarEmail?.Invoke(this.Contato));

        private void TrateCheckBox()
        {
            // Read-only rows leave isChecked, the icon and the callback untouched.
            if (this.ehReadOnly)
                return;

            isChecked = !isChecked;

            SetCheck();

            // The callback runs after the icon update, with the already flipped value.
            this.onChecked?.Invoke(this.Contato, isChecked);
        }

        private void SetCheck()
        {
            this.iconeCheck = isChecked ? FontAwesome.FACheckSquare : FontAwesome.FASquare;
        }

        /// <summary>
        /// The Nome and Cargo arguments pass through UtilString.FormataNome before their setters
        /// apply the "--" placeholder.
        /// </summary>
        public static CelulaInfoContatoViewModel Crie(string Nome, string Cargo, string Telefone, string Email, bool ehReadOnly
            , bool Selecionado, ContatoGenerico Contato, bool PodeAlterar, Action<ContatoGenerico, bool> oncheck = null
            , Action<ContatoGenerico> Editar = null, Action<ContatoGenerico> Telefonar = null, Action<ContatoGenerico> EnviareEmail = null, bool checkBoxVisible = true)
        {

            // ShowOpcaoTel tests the raw Telefone argument, not the placeholder. For example,
            // Telefone "0" gives Fone "--" but ShowOpcaoTel true. ShowEditarExcluir and
            // ShowTelefonarEmail cannot both be true.
            var objeto = new CelulaInfoContatoViewModel()
            {
                Nome = UtilString.FormataNome(Nome),
                Cargo = UtilString.FormataNome(Cargo),
                Fone = Telefone,
                Email = Email,
                isChecked = Selecionado,
                onChecked = oncheck,
                Editar = Editar,
                Telefonar = Telefonar,
                EnviarEmail = EnviareEmail,
                Contato = Contato,
                ShowEditarExcluir = !ehReadOnly && PodeAlterar,
                ShowTelefonarEmail = ehReadOnly,
                ShowCheck = checkBoxVisible,
                ehReadOnly = ehReadOnly,
                ShowOpcaoEmail = false,
                ShowOpcaoTel = !string.IsNullOrEmpty(Telefone),
                MostraCelula = true
            };

            // The initializer sets isChecked without touching the icon, so this call draws the
            // initial checkbox state.
            objeto.SetCheck();

            return objeto;
        }
    }
}
