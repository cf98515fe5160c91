/*
 * Applies invoice and payment-method notifications through one lazily created shared instance.
 * Inclusions and alterations parse the JSON payload, save the result through ServicoDeFatura and
 * raise an alteration event. Any other type deletes by ChaveId and raises an exclusion event keyed
 * by Chave.
 */
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.ObjetosJSON.Fatura;
using CydaTro.Servicos;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeFatura
    {
        private static GerenteDeAlteracaoDeFatura _Instancia;

        public static GerenteDeAlteracaoDeFatura Instancia
        {
            get
            {
                // Created on the first read and reused afterwards.
                if (_Instancia == null)
                {
                    _Instancia = new GerenteDeAlteracaoDeFatura();
                }
                return _Instancia;
            }
        }

        public void ProcesseAlteracaoDeFormaPagamento(NotificacaoApp Dados)
        {
            if (Dados.TipoAlteracao == (int) Enumeradores.TipoAlteracao.Inclusao || Dados.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Alteracao)
            {
                ProcesseFormaPagamentoUnica(Dados);
            }
            else
            {
                // Payment-method deletions also raise the Faturas kind, while saves raise
                // FormaPagamento.
                ServicoDeFatura.Instancia.ExcluaFormaPagamentoFatura(Dados.ChaveId);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Faturas, Dados.Chave, 0, Enumeradores.TipoAlteracao.Exclusao, string.Empty);
            }
        }

        private void ProcesseFormaPagamentoUnica(NotificacaoApp Dados)
        {
            // A missing payload is ignored and no event is raised.
            if (Dados.Objeto == null)
            {
                return;
            }

            FormaPagamento formaPagamento = FormaPagamentoApp.JsonToFormaPagamentoApp(Dados.Objeto.ToString()).ToFormaPagamento();

            ServicoDeFatura.Instancia.SalveFormaPagamentoFatura(formaPagamento);
            // The event carries code 0 and the method's description instead of a key.
            CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.FormaPagamento, 0, 0, Enumeradores.TipoAlteracao.Alteracao, formaPagamento.Descricao);
        }

        public void ProcesseAlteracaoDeFatura(NotificacaoApp Dados)
        {
            if (Dados.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Inclusao || Dados.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Alteracao)
            {
                ProcesseFaturaUnica(Dados);
            }
            else
            {
                // Any type other than inclusion or alteration lands here, including unexpected
                // values.
                ServicoDeFatura.Instancia.Excluir(Dados.ChaveId);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Faturas, Dados.Chave, 0, Enumeradores.TipoAlteracao.Exclusao, string.Empty);
            }
        }

        private void ProcesseFaturaUnica(NotificacaoApp Dados)
        {
            if (Dados.Objeto == null)
            {
                return;
            }
            // Each part of the invoice is converted separately from the same parsed payload before
            // one combined save.
            FaturaApp faturaApp = FaturaApp.JsonToFaturaApp(Dados.Objeto.ToString());
            var Fatura = faturaApp.ToFatura();
            var Produtos = faturaApp.ToProdutosFatura();
            var Servicos = faturaApp.ToServicosFatura();
            var Custos = faturaApp.ToCustosFatura();
            var FormasDePagamento = faturaApp.ToFormaDePagamentosFatura();
            var Recebimentos = faturaApp.ToRecebimentosFatura();
            // The receipt count is taken from the parsed list, so an invoice with three receipts
            // passes 3 alongside the list itself.
            var TotalRecebimentos = Recebimentos.Count;
            var Anexos = faturaApp.ToAnexosFatura();
           
            ServicoDeFatura.Instancia.SalveFatura(Fatura, Produtos, Servicos, Custos, FormasDePagamento, TotalRecebimentos, Recebimentos, Anexos, false, true);
            // The event identifies the invoice by CodigoPublico and labels it with Assunto.
            CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Faturas, Fatura.CodigoPublico, 0, Enumeradores.TipoAlteracao.Alteracao, Fatura.Assunto);
        }
    }
}
