/*
 * Edits one Pagamento in a popup: ShowDados copies it into bindable fields, showing the value as
 * base plus Acrescimo minus Desconto, and DadosOk writes the fields back, turning the shown value
 * into a base again. Continuar runs Salve under a progress display: when the payment has an Id and
 * its value is unchanged, the edit is sent through ServicoDeFatura and PagamentoAction fires only
 * on success. Otherwise the fields are written back and PagamentoAction fires without a server
 * call. Cancelar fires PagamentoAction with null. The permissions of UtilAmbiente.UserLogado
 * decide which fields the constructor, VerificaEdicaoValor and MarcarComoRecebido lock.
 */
using System;
using QuaroTro.Util;
using Xamarin.Forms;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.ViewModelComponente
{
    public class PopupRecebimentoFaturaViewModel : BaseViewModel
    {
        private DateTime _dataVencimento;
        private decimal _valorPagamento;
        private decimal _valorPagamentoRecebido;
        private DateTime _dataRecebimento;
        private string _txtObservacao;
        private string _txtTituloRecebimento;
        private bool _recebido;
        private bool _bloqueiaRecebido;
        private bool _bloqueiaCamposValorPagamento;

        /// <summary>
        /// Receives the updated PagamentoAtual on save, or null on cancel.
        /// </summary>
        public Action<Pagamento> PagamentoAction { get; set; }
        public Pagamento PagamentoAtual { get; set; }
        public Command TrocaDataVencimento { get; set; }
        public Command TrocaDataRecebimento { get; set; }

        public DateTime dataVencimento
        {
            get { return _dataVencimento; }
            set { SetProperty(ref _dataVencimento, value); }
        }
        public decimal valorPagamento
        {
            get { return _valorPagamento; }
            set { SetProperty(ref _valorPagamento, value); }
        }
        public decimal valorPagamentoRecebido
        {
            get { return _valorPagamentoRecebido; }
            set { SetProperty(ref _valorPagamentoRecebido, value); }
        }
        public DateTime dataRecebimento
        {
            get { return _dataRecebimento; }
            set { SetProperty(ref _dataRecebimento, value); }
        }
        public string txtObservacao
        {
            get { return _txtObservacao; }
            set { SetProperty(ref _txtObservacao, value); }
        }
        public string txtTituloRecebimento
        {
            get { return _txtTituloRecebimento; }
            set { SetProperty(ref _txtTituloRecebimento, value); }
        }
        public bool recebido
        {
            get { return _recebido; }
            set { SetProperty(ref _recebido, value); }
        }
        public bool bloqueiaRecebido
        {
            get { return _bloqueiaRecebido; }
            set { SetProperty(ref _bloqueiaRecebido, value); }
        }
        public bool bloqueiaCamposValorPagamento
        {
            get { return _bloqueiaCamposValorPagamento; }
            set { SetProperty(ref _bloqueiaCamposValorPagamento, value); }
        }
        public bool EhEdicao { get; set; }

        #region comandos

        /// <summary>
        /// Expression-bodied, so each read of Continuar or Cancelar builds a new Command.
        /// </summary>
        public Command Continuar => new Command(Salve);
        public Command Cancelar => new Command(CancelarSalve);


        #endregion

        // ponto de entrada da classe
        public PopupRecebimentoFaturaViewModel(Pagamento pagamento, bool ehEdicao)
        {
            EhEdicao = ehEdicao;
            // The next lines read PagamentoAtual.Recebido, so a null pagamento throws here.
            PagamentoAtual = pagamento;
            TrocaDataRecebimento = new Command(TroqueDataRecebimento);
            TrocaDataVencimento = new Command(TroqueDataVencimento);
            // The flag ends true only when the payment is not yet received, the user may edit
            // invoices and this is an edit; for example, an already received payment gives false.
            bloqueiaCamposValorPagamento = true;
            if (PagamentoAtual.Recebido)
                bloqueiaCamposValorPagamento = false;

            if (!UtilAmbiente.UserLogado.PodeEditarFatura || !EhEdicao)
                bloqueiaCamposValorPagamento = false;

            // bloqueiaRecebido enables the popup's Recebido box; it stays false here, so a user who
            // may not receive payments cannot tick it.
            if (!UtilAmbiente.UserLogado.PodeReceberPagamentoFatura)
                bloqueiaRecebido = false;

            // Runs after the flags are set and fills every bound field from PagamentoAtual.
            ShowDados();
        }

        #region Metodos

        private async void Salve()
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                // VerificaEdicaoValor is evaluated only when Id is set, and as a side effect it
                // updates bloqueiaRecebido; a payment whose value changed falls to the else branch
                // and is handed back unsaved.
                if (PagamentoAtual.Id != Guid.Empty && !VerificaEdicaoValor())
                {
                    if (DadosOk())
                    {
                        // DadosOk has just copied the fields into PagamentoAtual, so the service
                        // receives the edited values.
                        bool salvou = await ServicoDeFatura.Instancia.EditeRecebimentoFatura(PagamentoAtual);
                        if (salvou)
                        {
                            PagamentoAction?.Invoke(PagamentoAtual);
                        }
                        else
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Houve um erro ao registrar seu recebimento, verifique sua conexão com a internet ou entre em contato com suporte");
                        }
                    }

                }
                else
                {
                    // New payments (empty Id) and changed values are only written into
                    // PagamentoAtual and passed to the caller.
                    if (DadosOk())
                    {
                        // Passagem do OBJ para view Anterior (Fatura)
                        PagamentoAction?.Invoke(PagamentoAtual);
                    }
                }
            });
        }

        /// <summary>
        /// Método para verificar se o valor do PagamentoAtual foi trocado para ignorar a trigger que bloqueia edição.
        /// Gestão de edição de valores no pagamento.
        /// caso esse metodo retorne sucesso o proximo passo é verificado se o campo recebido esta preenchido para seguir para edição
        /// </summary>
        /// <returns>true caso ok para edição false caso seja nova fatura ou possua mais dependencias para recebimento</returns>
        public bool VerificaEdicaoValor()
        {
            if (UtilAmbiente.UserLogado.PodeReceberPagamentoFatura)
            {
                // The shown value includes surcharge minus discount, so they are taken off again
                // before comparing with the stored value. Example: 100 + 10 - 5 = 105 shown is
                // unchanged against 100.
                if (valorPagamento - PagamentoAtual.Acrescimo + PagamentoAtual.Desconto == PagamentoAtual.ValorPagamento)
                {
                    // Unchanged value: the Recebido box is enabled and false lets Salve save
                    // directly.
                    bloqueiaRecebido = true;
                    return false;
                }
                else
                {
                    // Changed value: for example, shown 110 with surcharge 10 and discount 5 gives
                    // 105 against a stored 100, so the box is disabled and true is returned.
                    bloqueiaRecebido = false;
                    return true;
                }
            }
            // Without the receive permission the result is false and bloqueiaRecebido is left as
            // it was.
            return false;
        }

        private void CancelarSalve()
        {
            PagamentoAction?.Invoke(null);
        }

        private void ShowDados()
        {
            if (PagamentoAtual != null)
            {
                // For installment 2 of 5 the title reads "Recebimento 2/5".
                txtTituloRecebimento = "Recebimento " + PagamentoAtual.NumeroParcela.ToString() + "/" + PagamentoAtual.QuantidadeParcela.ToString();
                dataVencimento = PagamentoAtual.DataVencimento;
                dataRecebimento = PagamentoAtual.DataRecebimento;
                // Example: value 100, surcharge 10, discount 5 gives 105; DadosOk later writes the
                // base value 100 back as ValorPagamento.
                valorPagamento = PagamentoAtual.ValorPagamento + PagamentoAtual.Acrescimo - PagamentoAtual.Desconto;
                valorPagamentoRecebido = PagamentoAtual.ValorPagamentoRecebido;
                txtObservacao = PagamentoAtual.ObservacaoPagamento;
                recebido = PagamentoAtual.Recebido;
            }
        }

        private bool DadosOk()
        {
            if (PagamentoAtual != null)
            {
                PagamentoAtual.DataVencimento = this.dataVencimento;
                PagamentoAtual.DataRecebimento = this.dataRecebimento;
                // Acrescimo and Desconto are never changed by the popup, so an edit lands in the
                // base alone: shown 120 with surcharge 10 and discount 5 stores 115.
                PagamentoAtual.ValorPagamento = this.valorPagamento - PagamentoAtual.Acrescimo + PagamentoAtual.Desconto;
                PagamentoAtual.ValorPagamentoRecebido = this.valorPagamentoRecebido;
                PagamentoAtual.ObservacaoPagamento = this.txtObservacao;
                PagamentoAtual.Recebido = this.recebido;
            }
            // Returns true on every path, even when PagamentoAtual is null.
            return true;
        }

        private async void TroqueDataVencimento()
        {
            try
            {

                DateTime? novaData = await UtilPick.Instancia.PickData();

                // A null result leaves the date unchanged; picker exceptions are shown by
                // UtilEx.MostreExTela.
                if (novaData != null)
                {
                    dataVencimento = novaData.Value;

                    return;
                }

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private async void TroqueDataRecebimento()
        {
            try
            {

                DateTime? novaData = await UtilPick.Instancia.PickData();

                // Same handling as TroqueDataVencimento, applied to the receive date.
                if (novaData != null)
                {
                    dataRecebimento = novaData.Value;

                    return;
                }

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        public void MarcarComoRecebido()
        {

            // Acts only for users with the receive permission whose shown value is unchanged;
            // VerificaEdicaoValor also refreshes bloqueiaRecebido on the way.
            if (UtilAmbiente.UserLogado.PodeReceberPagamentoFatura)
            {
                if (!VerificaEdicaoValor())
                {
                    if (recebido)
                    {
                        bloqueiaCamposValorPagamento = false;
                        // On ticking with nothing received yet, the received value defaults to the
                        // shown total and the date to now; a non-zero received value is kept as
                        // is.
                        if (valorPagamentoRecebido == 0)
                        {
                            valorPagamentoRecebido = valorPagamento;
                            dataRecebimento = DateTime.Now;
                            return;
                        }

                    }
                    else
                    {
                        // On unticking, the value-field flag becomes true only for a user who may
                        // edit invoices in edit mode; a non-edit forces false, otherwise it keeps
                        // its value.
                        if (UtilAmbiente.UserLogado.PodeEditarFatura)
                            bloqueiaCamposValorPagamento = true;

                        if (!EhEdicao)
                            bloqueiaCamposValorPagamento = false;

                        // Unticking resets the received value to 0 and the date to
                        // DateTime.MinValue.
                        valorPagamentoRecebido = 0;
                        dataRecebimento = DateTime.MinValue;
                    }
                }
            }
        }

        #endregion
    }

}
