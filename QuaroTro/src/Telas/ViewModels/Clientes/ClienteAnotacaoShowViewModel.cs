/*
 * Shows one client note for reading, creating, editing or deleting; a null note means a new one is
 * being written. After construction, PosConstrutor must run once Navegacao is assigned, because it
 * sets flags from the note's ownership and, for editable notes, puts a Salvar button on Navegacao
 * wired to EditeOuNovaAnotacao. Saving and deleting work on the local store first and reach the
 * server only when the client or note has a positive server code. After either action the static
 * Reload callback fires, the screen goes back and a confirmation is shown.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using CydaTro;
using CydaTro.Servicos;
using QuaroTro.Util;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro.Objetos;

namespace QuaroTro.Telas.ViewModels.Clientes
{
    public class ClienteAnotacaoShowViewModel : BaseViewModel, INavegacaoView
    {
        private CydaTro.Objetos.Cliente Cliente { get; set; }
        private CydaTro.Objetos.AnotacaoCliente Anotacao { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }
        /// <summary>
        /// Static callback invoked after a save or delete so a listing elsewhere can refresh;
        /// assigning it replaces any earlier one.
        /// </summary>
        public static System.Action Reload { get; set; }

        private bool _PodeEditar;
        public bool PodeEditar { get => _PodeEditar; set => SetProperty(ref _PodeEditar, value); }
        private bool _PodeExcluir;
        public bool PodeExcluir { get => _PodeExcluir; set => SetProperty(ref _PodeExcluir, value); }
        private string _txtTitulo;
        public string txtTitulo { get => _txtTitulo; set => SetProperty(ref _txtTitulo, value); }
        private bool _ShowCriador;
        public bool ShowCriador { get => _ShowCriador; set => SetProperty(ref _ShowCriador, value); }
        private string _NomeCriador;
        public string NomeCriador { get => _NomeCriador; set => SetProperty(ref _NomeCriador, value); }
        private string _DescricaoAnotacao;
        public string DescricaoAnotacao { get => _DescricaoAnotacao; set => SetProperty(ref _DescricaoAnotacao, value); }


        public Command Exclua
        {
            get
            {
                return new Command(
                    new System.Action(this.ExcluaAnotacao)
                );
            }
        }

        public ClienteAnotacaoShowViewModel(CydaTro.Objetos.Cliente C, CydaTro.Objetos.AnotacaoCliente AnotacaoToShow)
        {
            this.Cliente = C;
            // The null-conditional keeps a null note null, which the rest of the class reads as a
            // new note.
            this.Anotacao = AnotacaoToShow?.Reload();
        }

        /// <summary>
        /// Navegacao is dereferenced whenever PodeEditar is true, so it must be set before this
        /// call.
        /// </summary>
        public void PosConstrutor()
        {
            try
            {
                // New note: edit on, delete off, creator hidden. Own note: edit and delete on.
                // Another user's note: both off, so it is read-only.
                this.PodeEditar = this.Anotacao == null || this.Anotacao.ehMinhaAnotacao;
                this.PodeExcluir = this.Anotacao != null && this.Anotacao.ehMinhaAnotacao;
                this.ShowCriador = this.Anotacao != null;
                if (this.Anotacao == null)
                    this.txtTitulo = "Nova anotação";
                else
                {
                    this.txtTitulo = UtilString.FormataData(this.Anotacao.DataAnotacao, false, true);
                    this.NomeCriador = UtilString.PrimeiroUltimoNome(this.Anotacao.NomeFormatado);
                    this.DescricaoAnotacao = this.Anotacao.Anotacao;
                }

                if (this.PodeEditar)
                {
                    // Only editable notes get the Salvar button.
                    Navegacao.TextoSegundoBotao = "Salvar";
                    Navegacao.SegundoBotao = new Command(new System.Action(this.EditeOuNovaAnotacao));
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private async void ExcluaAnotacao()
        {
            try
            {
                if (await UtilDisplayAlert.DisplayAlertYesNo("Confirma a exclusão desta anotação?", "Velnevia", "Sim", "Não"))
                {
                    this.Anotacao = this.Anotacao.Reload();
                    // The second argument is true when the note has no server code (CodigoAbs of
                    // 0).
                    ServicoDeCliente.ObtenhaServico().ExcluaAnotacao(this.Anotacao.CodigoInterno, this.Anotacao.CodigoAbs.Equals(0));
                    if (this.Anotacao.CodigoAbs > 0)
                        ServicoDeCliente.ObtenhaServico().ExcluaAnotacaoClienteToServer(this.Anotacao.CodigoAbs);
                    
                    // Notifies the listing before navigating back, then confirms to the user.
                    ClienteAnotacaoShowViewModel.Reload?.Invoke();
                    this.Navegacao.Voltar?.Execute(null);
                    await UtilDisplayAlert.DisplayAlertOk("Anotação excluída com sucesso.", false);
                    UtilTrace.Instancia.TraceAcao("Cliente/Exclua anotação");
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }


        private async void EditeOuNovaAnotacao()
        {
            try
            {
                // Empty or unchanged text skips the save with no message.
                if (this.NovaAnotacaoOk())
                {
                    this.Cliente = this.Cliente.Reload();
                    // Both are reloaded so the branch and the saved codes use current stored
                    // state.
                    this.Anotacao = this.Anotacao?.Reload();
                    if (this.Anotacao == null)
                        this.NovaAnotacao();
                    else
                        this.EditeAnotacao();

                    ClienteAnotacaoShowViewModel.Reload?.Invoke();
                    this.Navegacao.Voltar?.Execute(null);
                    await UtilDisplayAlert.DisplayAlertOk("Dados salvos com sucesso.", false);
                    UtilTrace.Instancia.TraceAcao("Cliente/Salva anotação");
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private void NovaAnotacao()
        {
            var Nova = new CydaTro.Objetos.AnotacaoCliente
                (
                    0, UtilAmbiente.UserLogado.Codigo, this.Cliente.CodigoAbsoluto, this.DescricaoAnotacao?.Trim(), UtilData.Now(), false
                );

            var CodigoInterno = ServicoDeCliente.ObtenhaServico().SalveAnotacao(Nova);
            Nova.CodigoInterno = CodigoInterno;
            // Sent to the server only if the client already has a server code.
            if (this.Cliente.CodigoAbsoluto > 0)
                ServicoDeCliente.ObtenhaServico().SalveAnotacaoToServer(Nova);
        }

        private void EditeAnotacao()
        {
            // The in-memory note is updated first so the object passed to
            // EditeAnotacaoClienteToServer carries the new text.
            this.Anotacao.Anotacao = this.DescricaoAnotacao;
            ServicoDeCliente.ObtenhaServico().AtualizeAnotacao(this.Anotacao.CodigoInterno, this.DescricaoAnotacao);
            if (this.Anotacao.CodigoAbs > 0)
                ServicoDeCliente.ObtenhaServico().EditeAnotacaoClienteToServer(this.Anotacao);
        }

        private bool NovaAnotacaoOk()
        {
            // Null or empty text is never saved.
            if (string.IsNullOrEmpty(this.DescricaoAnotacao))
                return false;

            if (this.Anotacao == null)
                return true;

            // Case-insensitive comparison: changing "ligar amanhã" to "Ligar amanhã" counts as
            // unchanged, so nothing is saved.
            return (!string.Equals(this.DescricaoAnotacao, this.Anotacao.Anotacao, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Implemented with an empty body, so reload requests through the interface have no effect
        /// on this screen.
        /// </summary>
        void INavegacaoView.Reload(Enumeradores.Reload r, object o)
        {
            
        }
    }
}
