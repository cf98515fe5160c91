/*
 * Updates the text of a checklist question from a notification payload.
 */
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDePergunta
    {
        public static GerenteDeAlteracaoDePergunta ObtenhaGerente()
        {
            GerenteDeAlteracaoDePergunta g = new GerenteDeAlteracaoDePergunta();
            return g;
        }

        /// <summary>
        /// TipoAlteracao is never read, so every notification, including an exclusion, is treated
        /// as a description update. A null parse is skipped.
        /// </summary>
        public void Processe(NotificacaoApp N)
        {
            PerguntaApp P = PerguntaApp.JsonToPerguntaApp(N.Objeto.ToString());
            if(P != null)
            {
                ServicoDeChecklist.ObtenhaServico().TrateAlteracaoPergunta(P.Codigo, P.Descricao);
            }    
        }
    }

  
}
