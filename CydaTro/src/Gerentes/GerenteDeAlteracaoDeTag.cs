/*
 * Applies tag change notifications: types 1 and 2 pass the code and description from N.Objeto to
 * TrateNovaTag, type 3 deletes the tag keyed by N.Chave, and other types are ignored.
 */
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;

namespace CydaTro.Gerentes

{
  public class GerenteDeAlteracaoDeTag
  {
    /// <summary>
    /// Each call yields a fresh manager, which holds no state.
    /// </summary>
    public static GerenteDeAlteracaoDeTag ObtenhaGerente()
    {
      return new GerenteDeAlteracaoDeTag();
    }
    public void Processe(NotificacaoApp N)
    {
      switch (N.TipoAlteracao)
      {
        case 1:
          TrateInclusaoAlteracaoTag(N);
          break;

        case 2:
          TrateInclusaoAlteracaoTag(N);
          break;

        case 3:
          TrateExclusaoTag(N);
          break;

        default: 
         return;
      }
    }

    void TrateExclusaoTag(NotificacaoApp N)
    {
      ServicoDeTag.ObtenhaServico().DeleteTag(N.Chave);
    }

    void TrateInclusaoAlteracaoTag(NotificacaoApp N)
    {
      TagApp _TagApp = TagApp.JsonToTag(N.Objeto.ToString());
      // Only the code and description reach the tag service, and nothing happens when
      // deserialization yields null.
      if (_TagApp != null) {
        ServicoDeTag.ObtenhaServico().TrateNovaTag(_TagApp.Codigo, _TagApp.Descricao);
      }
    }
  } 
}
