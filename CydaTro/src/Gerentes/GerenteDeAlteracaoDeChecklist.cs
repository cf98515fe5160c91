/*
 * Mirrors checklist notifications into local storage. Inclusions and alterations rebuild the
 * checklist, its related questions, its questions and its answer items from the JSON payload and
 * save them in one call. Exclusions delete by the notification's Chave.
 */
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeChecklist
    {
        public static GerenteDeAlteracaoDeChecklist ObtenhaGerente()
        {
            GerenteDeAlteracaoDeChecklist G = new GerenteDeAlteracaoDeChecklist();
            return G;
        }

        public void Processe(NotificacaoApp N)
        {
            // Types matching none of the three cases are ignored, and no event is raised
            // afterwards for any type.
            switch (N.TipoAlteracao)
            {
                case ((int) Enumeradores.TipoAlteracao.Inclusao):
                    TrateNovoChecklist(N);
                    break;

                case ((int) Enumeradores.TipoAlteracao.Alteracao):
                    TrateNovoChecklist(N);
                    break;

                case ((int) Enumeradores.TipoAlteracao.Exclusao):
                    TrateExclusaoChecklist(N);
                    break;

              
            }
        }

        private void TrateExclusaoChecklist(NotificacaoApp N)
        {
            ServicoDeChecklist.ObtenhaServico().ExcluaCheckList(N.Chave);
        }

        private void TrateNovoChecklist(NotificacaoApp N)
        {
            ChecklistApp C = ChecklistApp.JsonToChecklistApp(N.Objeto.ToString());
            // A payload that parses to null is dropped without saving anything.
            if (C != null)
            {
                ServicoDeChecklist.ObtenhaServico().SalveCheckList(C.ToChecklist(), C.ToListaPerguntaRelacionada(), C.ToListPergunta(), C.ToListItemResposta());
            }
        }
    }
}
