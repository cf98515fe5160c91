/*
 * Applies general-configuration notifications to the local environment. ProcesseAsync routes each
 * Alteracao kind to a handler. Most handlers parse the payload into ConfiguracaoGeralApp and store
 * one or two flags. Chat and team kinds reload contacts and ask SignalR to sync, while the GPS and
 * new-version kinds raise events. The duplicate CPF/CNPJ and financial-category handlers are
 * public and are called directly, not through the switch.
 */
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using CydaTro.SignalR;
using CydaTro.WebserviceRest;
using CydaTro.WebServiceSoap;
using System.Threading.Tasks;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeConfigGeral
    {
        public static GerenteDeAlteracaoDeConfigGeral ObtenhaGerente()
        {
            GerenteDeAlteracaoDeConfigGeral G = new GerenteDeAlteracaoDeConfigGeral();
            return G;
        }
        public async Task ProcesseAsync (NotificacaoApp N, Enumeradores.Alteracao Tipo)
        {
            switch(Tipo)
            {
                case Enumeradores.Alteracao.ReloadListaDeClientes:
                    TrateAlteracaoCarteiraDeCliente(N);
                    break;

                case Enumeradores.Alteracao.VisibilidadeChat:
                    await TrateAlteracaoVisibilidadeChatAsync();
                    break;

                case Enumeradores.Alteracao.NovaVersaoApp:
                    TrateAlteracaoNovaVersao(N);
                    break;
                case Enumeradores.Alteracao.SolicitacaoGps:
                    TrateSolicitacaoDePosicao();
                    break;
                case Enumeradores.Alteracao.Equipe:
                    await TrateAlteracaoEquipeAsync();
                    break;
                case Enumeradores.Alteracao.ObrigacaoTipoDeTarefa:
                    TrateAlteracaoTipoDeTarefaObrigatorio(N);
                    break;
                case Enumeradores.Alteracao.InterseccaoHorarioTarefa:
                    TrateAlteracaoBloquearAbrirTarefasMesmaHora(N);
                    break;
                // These kinds are accepted and ignored; any kind without a case is ignored as
                // well.
                case Enumeradores.Alteracao.AnotacaoCliente:
                    break;
                case Enumeradores.Alteracao.TipoTarefa:
                    break;
            }
        }       

        private void TrateAlteracaoBloquearAbrirTarefasMesmaHora(NotificacaoApp N)
        {
            var configuracoesGeraisApp = ConfiguracaoGeralApp.JsonToConfigGeralApp(N.Objeto.ToString());

            // A payload that fails to parse leaves the stored setting unchanged.
            if (configuracoesGeraisApp is null) { return; }

            ServicoDeAmbiente.ObtenhaServico().AtualizeAbrirTarefaMesmoHorario(configuracoesGeraisApp.BloqueiaTarefaMesmaHora);
        }

        private void TrateAlteracaoTipoDeTarefaObrigatorio(NotificacaoApp N)
        {
            var configuracoesGeraisApp = ConfiguracaoGeralApp.JsonToConfigGeralApp(N.Objeto.ToString());
            if (configuracoesGeraisApp is null) { return; }

            ServicoDeAmbiente.ObtenhaServico().AtualizeObrigatoriedadeTipoTarefa(configuracoesGeraisApp.ObrigaTipoDeTarefa);
        }

        /// <summary>
        /// A team change does exactly the same work as a chat-visibility change.
        /// </summary>
        private async Task TrateAlteracaoEquipeAsync()
        {
            await TrateAlteracaoVisibilidadeChatAsync();
        }

        private void TrateSolicitacaoDePosicao()
        {
            CentralDeEventos.LanceEventoSolicitacaoLocalizacao(Enumeradores.RazaoSolicitacaoPosicao.ViaWeb);
        }

        private void TrateAlteracaoCarteiraDeCliente(NotificacaoApp N)
        {
            ConfiguracaoGeralApp C = ConfiguracaoGeralApp.JsonToConfigGeralApp(N.Objeto.ToString());
            if (C != null)
            {
                // The CPF/CNPJ flag travels in Observacao rather than in the payload. Exactly "S"
                // gives true, any other non-empty text gives false, and null or empty keeps the
                // current value.
                if (!string.IsNullOrEmpty(N.Observacao))
                {
                    bool cnpjCpfClienteObrigatorio = N.Observacao.Equals("S");
                    ServicoDeAmbiente.ObtenhaServico().AtualizeCPFCnpjClienteObrigatorio(cnpjCpfClienteObrigatorio);
                }

                ServicoDeAmbiente.ObtenhaServico().AtualizeConfigCarteiraCliente(C.AtivaCarteiraDeCliente);
                // Runs only when the payload parsed, after the portfolio flag has been stored.
                ServicoDeCliente.ObtenhaServico().ResetListaDeclientes();
            }
        }

        /// <summary>
        /// Clears the contact list, then awaits a reload through the REST client for on-premise
        /// installs or the SOAP client otherwise. Only after that reload finishes does it ask
        /// SignalR for a sync.
        /// </summary>
        private async Task TrateAlteracaoVisibilidadeChatAsync()
        {
            ServicoDeUsuario.ObtenhaServico().ResetListaDeContatos();
            if (UtilAmbiente.ehOnPremise)
                await WebserviceRest.WebServiceUsuario.CarregueContatosAsync();
            else
                await WebServiceSoap.WebServiceUsuario.CarregueContatosPosLogin();

            SignalRCliente.SoliciteSync();
        }

        private void TrateAlteracaoNovaVersao(NotificacaoApp notificacaoApp)
        {
            int SistemaOperacionalDaNova = GetSoByNovaVersaoApp(notificacaoApp);
            // Both conditions must hold: Chave carries the new build number and Observacao the
            // target system. With NumeroCompilacao 118, a Chave of 120 for the same system flags
            // the update and raises the event; 118, or a different system, is ignored.
            if (notificacaoApp.Chave > UtilAmbiente.NumeroCompilacao && SistemaOperacionalDaNova == (int)UtilAmbiente.SistemaOperacional)
            {
                ServicoDeAmbiente.ObtenhaServico().AtualizeNovaVersaoApp();
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.NovaVersaoApp);
            }
        }

        private int GetSoByNovaVersaoApp(NotificacaoApp N)
        {
            // TryParse leaves SO at 0 when Observacao is null or not a number. Such notifications
            // can then only match a system whose enum value is 0.
            int.TryParse(N.Observacao, out int SO);
            return SO;
        }

        public void ProcesseAlteracaoCpfCnpjDuplicado(NotificacaoApp notificacaoApp)
        {
            if (!string.IsNullOrEmpty(notificacaoApp.Observacao))
            {
                // Only an exact "S" permits duplicates, and an empty Observacao changes nothing.
                bool permiteCpfcnpjDuplicado = notificacaoApp.Observacao.Equals("S");
                ServicoDeAmbiente.ObtenhaServico().AtualizePermiteCpfCnpjDuplicado(permiteCpfcnpjDuplicado);
            }
        }

        public void TrateAlteracaoPermissaoCategoriaFinanceira(NotificacaoApp N)
        {
            var C = ConfiguracaoGeralApp.JsonToConfigGeralApp(N.Objeto.ToString());
            if(C != null)
            {
                // The choice flag and its mandatory flag are stored together from one payload;
                // nothing is stored if parsing fails.
                ServicoDeAmbiente.ObtenhaServico().AtualizePermissaoCategoriaFinanceira(C.EscolhaCategoriaFinanceira, C.EscolhaCategoriaFinanceiraObrigatorio);
            }
        }
    }
}
