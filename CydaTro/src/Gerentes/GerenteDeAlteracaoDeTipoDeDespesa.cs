/*
 * Applies an expense-type change notification to local data. TipoAlteracao 1 or 2 parses the
 * payload and passes its type and description to the expense service, then raises a change event
 * that carries the parsed object. Any other value is treated as a deletion by key, which also
 * removes the matching mobile notification.
 */
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeTipoDeDespesa
    {
        public static GerenteDeAlteracaoDeTipoDeDespesa ObtenhaGerente()
        {
            return new GerenteDeAlteracaoDeTipoDeDespesa();
        }

        public void Processe(NotificacaoApp N)
        {
            if (N.TipoAlteracao == 2 || N.TipoAlteracao == 1)
            {
                var TipoDespesa = TipoDespesaApp.FromJson(N.Objeto.ToString());

                ServicoDeDespesa.Instancia.TrateNovoTipoDeDespesa(TipoDespesa.Tipo, TipoDespesa.Descricao);

                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.TipoDespesa,
                                                        TipoDespesa.Tipo, 0, Enumeradores.TipoAlteracao.Alteracao, TipoDespesa);
            }
            else //Deleção
            {
                ServicoDeDespesa.Instancia.TrateExclusaoTipoDeDespesa(N.Chave);

                ServicoDeNotificacaoMobile.Instancia.DeleteNotificacao(N.Chave,Enumeradores.Alteracao.TipoDespesa, Enumeradores.TipoNotificacao.TipoDeDepesaExcluida);
            }
        }
    }
}
