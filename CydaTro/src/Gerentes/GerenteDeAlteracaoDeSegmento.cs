/*
 * Applies segment change notifications to client data: types 1 and 2 save the segment deserialized
 * from N.Objeto, type 3 deletes the segment keyed by N.Chave, and other types are ignored.
 */
using System.Collections.Generic;

using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;

namespace CydaTro.Gerentes

{
  public class GerenteDeAlteracaoDeSegmento
  {
    /// <summary>
    /// Returns a new manager on every call; the class keeps no state, so any instance behaves the
    /// same.
    /// </summary>
    public static GerenteDeAlteracaoDeSegmento ObtenhaGerente()
    {
      return new GerenteDeAlteracaoDeSegmento();
    }
    public void Processe(NotificacaoApp N)
    {
      switch (N.TipoAlteracao)
      {
        case 1:
          TrateAlteracaoInclusaoSegmento(N);
          break;

        case 2:
          TrateAlteracaoInclusaoSegmento(N);
          break;

        case 3:
          TrateExclusaoSegmento(N);
          break;

        default:
         return;
      }
    }

    void TrateExclusaoSegmento(NotificacaoApp N)
    {
      ServicoDeCliente.ObtenhaServico().ExcluaSegmento(N.Chave);
    }

    void TrateAlteracaoInclusaoSegmento(NotificacaoApp N)
    {
      SegmentoApp _SegmentoApp = SegmentoApp.JsonToSegmento(N.Objeto.ToString());
      if (_SegmentoApp != null) {
        // SalveSegmentos takes a list, so the single segment is wrapped in a one-element list
        // built from its code and description.
        ServicoDeCliente.ObtenhaServico().SalveSegmentos(new List<Segmento>() { new Segmento(_SegmentoApp.Codigo, _SegmentoApp.Descricao) });
      }
    }
  } 
}
