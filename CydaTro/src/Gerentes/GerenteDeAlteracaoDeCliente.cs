/*
 * Applies client and client-annotation notifications locally, routed by the Alteracao kind the
 * caller passes. For client changes, a positive Chave saves or deletes one client. A Chave of zero
 * or less is a bulk signal that either marks clients as unsynced or resets the cached client list.
 * Annotation changes find the client from the payload and save or delete its annotations.
 */
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using CydaTro.WebserviceRest;
using CydaTro.WebServiceSoap;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeCliente
    {
        public static GerenteDeAlteracaoDeCliente ObtenhaGerente()
        {
            GerenteDeAlteracaoDeCliente G = new GerenteDeAlteracaoDeCliente();
            return G;
        }

        public void Processe(NotificacaoApp N, Enumeradores.Alteracao TipoAlteracao)
        {
            // Kinds other than Cliente and AnotacaoCliente do nothing here. Only Cliente
            // notifications whose raw type code is 2 lead to a location request.
            if (TipoAlteracao == Enumeradores.Alteracao.Cliente)
                ProcesseAlteracaoCliente(N);
            else if(TipoAlteracao == Enumeradores.Alteracao.AnotacaoCliente)
                ProcesseAlteracaoAnotacao(N);

            if(TipoAlteracao == Enumeradores.Alteracao.Cliente && N.TipoAlteracao == 2)
            {
                CentralDeEventos.LanceEventoSolicitacaoLocalizacao(Enumeradores.RazaoSolicitacaoPosicao.Alteracoes);
            }
        }

        private void ProcesseAlteracaoCliente(NotificacaoApp N)
        {
            // This check runs before any branch, so it applies to deletions and bulk signals as
            // well.
            if (!UtilAmbiente.Ambiente.SincronizouClientes)
            {
                UtilExcessao.LanceExPraIgnorar();
            }
            
            if (N.Chave > 0)
            {
                // The client is looked up for every positive key but is used only by the delete
                // branch, which needs the stored CodigoAbsoluto rather than the notification's
                // key.
                Cliente C = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(N.Chave);
                if (N.TipoAlteracao == ((int)Enumeradores.TipoAlteracao.Inclusao) || N.TipoAlteracao == ((int)Enumeradores.TipoAlteracao.Alteracao))
                {
                    // Saves the client with its attachments, annotations, budgets and contacts
                    // even when no stored client matches the key.
                    ClienteApp CApp = ClienteApp.JsonToClienteApp(N.Objeto.ToString());
                    ServicoDeCliente.ObtenhaServico().SalveClienteFromServer(CApp.ToCliente(), CApp.ToAnexoCliente(), CApp.ToAnotacao(), CApp.ToOrcamento(), CApp.ToContatoCliente());
                }
                else if (C != null)
                {
                    ServicoDeCliente.ObtenhaServico().ExcluaCliente(C.CodigoAbsoluto);
                }
            }
            else
            {
                // Keyless exclusions match neither branch and have no effect.
                if (N.TipoAlteracao == ((int)Enumeradores.TipoAlteracao.Inclusao))
                {
                    ServicoDeAmbiente.ObtenhaServico().AtualizeClientesSincronizados(false);
                }
                else if (N.TipoAlteracao == ((int)Enumeradores.TipoAlteracao.Alteracao))
                {
                    ServicoDeCliente.ObtenhaServico().ResetListaDeClientes();
                }
            }          
        }

        private void ProcesseAlteracaoAnotacao(NotificacaoApp N)
        {
            ClienteApp CApp = ClienteApp.JsonToClienteApp(N.Objeto.ToString());
            // The client is found by the Codigo inside the payload, but a deletion removes the
            // annotation named by N.Chave. If no client matches, nothing happens for any type.
            Cliente C = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(CApp.Codigo);
            if(C != null)
            {
                if (N.TipoAlteracao == ((int)Enumeradores.TipoAlteracao.Inclusao) || N.TipoAlteracao == ((int)Enumeradores.TipoAlteracao.Alteracao))
                    ServicoDeCliente.ObtenhaServico().SalveAnotacoesFromAlteracao(C.CodigoAbsoluto, CApp.ToAnotacao());
                else
                    ServicoDeCliente.ObtenhaServico().ExcluaAnotacao(N.Chave);
            }
        }
    }
}
