/*
 * Wraps the user data layer. Most methods pass their arguments to a single MapeadorDeUsuario,
 * which each instance creates on first use in ObtenhaMapeador and then reuses, and return its
 * result unchanged. Methods that talk to the server pick the REST client when
 * UtilAmbiente.ehOnPremise is true and the SOAP client otherwise. The two token calls are the
 * exception and use SOAP only. The team list is cached in the static Equipes property, which every
 * instance shares. Several methods read UtilAmbiente.UserLogado and assume a logged-in user is
 * set.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.ObjetosJSON;
using CydaTro.WebserviceRest;
using CydaTro.WebServiceSoap;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EquipeApp = CydaTro.ObjetosJSON.EquipeApp;

namespace CydaTro.Servicos
{
    public class ServicoDeUsuario
    {
        /// <summary>
        /// Null until ObtenhaMapeador first runs; go through that method so the mapper exists
        /// before use.
        /// </summary>
        CydaTro.Mapeadores.MapeadorDeUsuario MapeadorDeUsuario { set; get; }
        /// <summary>
        /// Returns a new instance on every call, so callers never share a mapper; only the static
        /// Equipes cache is common to them.
        /// </summary>
        public static ServicoDeUsuario ObtenhaServico()
        {
            return new ServicoDeUsuario();
        }


        /// <summary>
        /// Like most members below, a one-line pass-through to the mapper; the service adds no
        /// checks of its own.
        /// </summary>
        public void ResetListaDeContatos()
        {
            ObtenhaMapeador().ResetListaDeContatos();
        }
        public Objetos.Usuario ObtenhaUserLogado()
        {
            return ObtenhaMapeador().ObtenhaUserLogado();
        }

        public void SalveUsuario(Objetos.Usuario U)
        {
            ObtenhaMapeador().SalveUsuario(U);
        }

        public void AtualizeConfigUsuario(Objetos.Usuario U)
        {
            ObtenhaMapeador().AtualizeConfigUsuario(U);
        }

        public void SalveCargaHoraria(List<Objetos.CargaHoraria> Carga)
        {
            ObtenhaMapeador().SalveCargaHoraria(Carga);
        }

        /// <summary>
        /// Returns the mapper's bool unchanged; this layer does not interpret it.
        /// </summary>
        public bool SalveListaDeContatos(List<Objetos.Usuario> L)
        {
            return ObtenhaMapeador().SalveListaDeContatos(L);
        }

        public void ColocaTodosUsuariosOff()
        {
            ObtenhaMapeador().ColocaTodosUsuariosOff();
        }

        /// <summary>
        /// The parameterless overload returns the mapper's whole list; the two overloads below look
        /// up a single day.
        /// </summary>
        public List<Objetos.CargaHoraria> ObtenhaCargaHoraria()
        {
            return ObtenhaMapeador().ObtenhaCargaHoraria();
        }

        /// <summary>
        /// Converts .NET DayOfWeek, where Sunday is 0 and Saturday is 6, to the 1-based numbering
        /// handed to the int overload: DayOfWeek.Wednesday (3) becomes 4 and Saturday (6) becomes
        /// 7.
        /// </summary>
        public Objetos.CargaHoraria ObtenhaCargaHoraria(DayOfWeek Dia)
        {
            int dia = (int)Dia + 1;
            return ObtenhaCargaHoraria(dia);
        }

        /// <summary>
        /// Passes Dia to the mapper unchanged, so direct callers should use the same 1 (Sunday) to
        /// 7 (Saturday) numbering the DayOfWeek overload produces, or the two overloads will
        /// disagree.
        /// </summary>
        public Objetos.CargaHoraria ObtenhaCargaHoraria(int Dia)
        {
            return ObtenhaMapeador().ObtenhaCargaHoraria(Dia);
        }

        public void AtualizeDataUltimaConexao()
        {
            ObtenhaMapeador().AtualizeDataUltimaConexao();
        }

        public Objetos.Usuario ObtenhaUsuario(long Codigo)
        {
            return ObtenhaMapeador().ObtenhaUsuario(Codigo);
        }

        /// <summary>
        /// Stores the token expiry for whatever user code is given; nothing here compares it with
        /// the logged-in user.
        /// </summary>
        public void NG_AtualizeDataExpToken(long CodigoUsuario, DateTime dataExpiracaoToken)
        {
            ObtenhaMapeador().NG_AtualizeDataExpToken(CodigoUsuario, dataExpiracaoToken);
        }

        public void AtualizeEnviarInfoDeslocamento(long CodigoUsuario, bool EnviaInfoDeslocamento)
        {
            ObtenhaMapeador().AtualizeEnviarInfoDeslocamento(CodigoUsuario, EnviaInfoDeslocamento);
        }

        public void AtualizeEditarTarefaCheckout(long CodigoUsuario, bool PodeEditar)
        {
            ObtenhaMapeador().AtualizeEditarTarefaCheckout(CodigoUsuario, PodeEditar);
        }

        /// <summary>
        /// The radius is forwarded as is; there is no range check at this layer, and the same holds
        /// for the checkout radius below.
        /// </summary>
        public void AtualizeRaioCheckIn(long CodigoUsuario, int RaioCheckin)
        {
            ObtenhaMapeador().AtualizeRaioCheckIn(CodigoUsuario, RaioCheckin);
        }

        public void AtualizeRaioCheckOut(long CodigoUsuario, int RaioCheckout)
        {
            ObtenhaMapeador().AtualizeRaioCheckOut(CodigoUsuario, RaioCheckout);
        }

        /// <summary>
        /// Changes the base point only through the mapper. Notifying the server is the separate job
        /// of AtualizePontoBaseToServer.
        /// </summary>
        public void AlterePontoBaseUsuario(long CodigoUsuario, double Latitude, double Longitude)
        {
            ObtenhaMapeador().AlterePontoBaseUsuario(CodigoUsuario, Latitude, Longitude);
        }

        public void AltereAutorizacaoAbrirTarefaLocal(long CodigoUsuario, bool PodeAbrirTarefaLocal)
        {
            ObtenhaMapeador().AltereAutorizacaoAbrirTarefaLocal(CodigoUsuario, PodeAbrirTarefaLocal);
        }

        public void AltereAutorizacaoPegarFotoGaleria(long CodigoUsuario, bool PodePegarFotoGaleria)
        {
            ObtenhaMapeador().AltereAutorizacaoPegarFotoGaleria(CodigoUsuario, PodePegarFotoGaleria);
        }

        /// <summary>
        /// The public name differs from the mapper's: this forwards to AlterePrecisaoGps, and the
        /// next method forwards to AltereAtualizacaoGps.
        /// </summary>
        public void AtualizePrecisaoGps(long CodigoUser, int Precisao)
        {
            ObtenhaMapeador().AlterePrecisaoGps(CodigoUser, Precisao);
        }

        public void AtualizeFrequenciaAtualizacaoGps(long CodigoUser, int TempoAtualizacao)
        {
            ObtenhaMapeador().AltereAtualizacaoGps(CodigoUser, TempoAtualizacao);
        }

        /// <summary>
        /// Both flags travel together, so the caller must supply the current value of the one it is
        /// not changing.
        /// </summary>
        public void AtualizeTipoCheckInCheckout(long CodigoUsuario, bool CheckInManual, bool CheckOutManual)
        {
            ObtenhaMapeador().AtualizeTipoCheckInCheckOut(CodigoUsuario, CheckInManual, CheckOutManual);
        }

        /// <summary>
        /// These TrateAlteracao methods that take a Usuario hand the whole user object to the
        /// mapper rather than a single flag.
        /// </summary>
        public void TrateAlteracaoPermissoesFatura(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoPermissoesFatura(usuario);
        }

        public void AtualizeDataUltimaMsg(long CodigoUser, DateTime DataUltimaMsg)
        {
            ObtenhaMapeador().AtualizeDataUltimaMsg(CodigoUser, DataUltimaMsg);
        }

        public void ExcluaUsuario(long Codigo)
        {
            ObtenhaMapeador().ExcluaUsuario(Codigo);
        }

        public void AltereCargoUsuario(long CodigoUser, string Cargo)
        {
            ObtenhaMapeador().AltereCargoUsuario(CodigoUser, Cargo);
        }

        public void AltereNomeDoUsuario(long CodigoUser, string Nome)
        {
            ObtenhaMapeador().AltereNomeDoUsuario(CodigoUser, Nome);
        }

        public void ExcluaCargaHoraria()
        {
            ObtenhaMapeador().ExcluaCargaHoraria();
        }

        public void AltereStatusConexaoUser(long CodigoUser, bool Online)
        {
            ObtenhaMapeador().AltereStatusConexaoUser(CodigoUser, Online);
        }
        
        /// <summary>
        /// Builds the contact-added notice from U.Nome; U must not be null or this throws.
        /// </summary>
        public string ObtenhaTextoNovoUsuarioAdd(Objetos.Usuario U)
        {
            return $"O usuário {U.Nome} foi adicionado(a) sua lista de contatos.";
        }
        
        /// <summary>
        /// Takes only a name, so nothing is looked up and the user need not still exist locally.
        /// </summary>
        public string ObtenhaTextoUsuarioExcluido(string Nome)
        {
            return $"O usuário {Nome} foi removido da lista de contatos.";
        }
        
        /// <summary>
        /// Uses first-person wording when CodigoUser is the logged-in user's code and names
        /// NomeAntigo otherwise. For example, with the logged-in user at code 5, code 5 gives "O
        /// seu nome…" and code 8 gives the third-person text. UtilAmbiente.UserLogado must be set,
        /// or reading Codigo throws NullReferenceException.
        /// </summary>
        public string ObtenhaTextoNomeAlterado(long CodigoUser, string NovoNome, string NomeAntigo)
        {
            if (CodigoUser == UtilAmbiente.UserLogado.Codigo)
                return $"O seu nome foi alterado para {NovoNome}.";
            else
                return $"O nome do usuário {NomeAntigo} foi alterado para {NovoNome}.";
        }

        /// <summary>
        /// Makes the same choice as the name text: the logged-in user's own code gets the
        /// first-person message, and any other code names NomeUser.
        /// </summary>
        public string ObtenhaTextoCargoAlterado(long CodigoUser, string NomeUser, string Cargo)
        {
            if (CodigoUser == UtilAmbiente.UserLogado.Codigo)
                return $"O seu cargo foi alterado para {Cargo}.";
            else
                return $"O cargo do usuário {NomeUser} foi alterado para {Cargo}.";
        }
        
        
        /// <summary>
        /// A mapper call only; it sends nothing to the server itself.
        /// </summary>
        public void AtualizePontoBaseSync(long CodigoUsuario)
        {
            ObtenhaMapeador().AtualizePontoBaseSync(CodigoUsuario);
        }

        /// <summary>
        /// Static, so the cached teams outlive any one service instance. CarregueEquipes fills it,
        /// and setting it back to null makes the next call fetch again.
        /// </summary>
        public static List<EquipeApp> Equipes { get; set; }

        /// <summary>
        /// Calls that pass CodigoUserIn or AddUserLogado reach this overload. A call with exactly
        /// the first four arguments binds to the shorter overload below, because C# prefers the
        /// candidate that needs no default values substituted.
        /// </summary>
        public List<Objetos.Usuario> ObtenhaListaDeContatos(int indexInicio, int count, string filtro = "", bool ParaAberturaDeTarefa = false, string CodigoUserIn = "", bool AddUserLogado = false)
        {
            return ObtenhaMapeador().ObtenhaListaDeContatos(indexInicio, count, filtro, ParaAberturaDeTarefa, CodigoUserIn, AddUserLogado);
        }

        /// <summary>
        /// Forwards without the last two options, leaving their handling to the mapper's matching
        /// overload.
        /// </summary>
        public List<Objetos.Usuario> ObtenhaListaDeContatos(int indexInicio, int count, string filtro = "", bool ParaAberturaDeTarefa = false)
        {
            return ObtenhaMapeador().ObtenhaListaDeContatos(indexInicio, count, filtro, ParaAberturaDeTarefa);
        }

        public List<Objetos.Usuario> ObtenhaListaDeContatosAgendaGestor(string Filtro = "")
        {
            return ObtenhaMapeador().ObtenhaListaDeContatosAgendaGestor(Filtro);
        }

        public void AtualizeIndisponivelParaAbrirTarfas(long CodigoUser, bool Indisponivel)
        {
            ObtenhaMapeador().AtualizeIndisponivelParaAbrirTarfas(CodigoUser, Indisponivel);
        }

        public void AtualizePodeAlterarPontoBase(long CodigoUser, bool PodeAlterar)
        {
            ObtenhaMapeador().AtualizePodeAlterarPontoBase(CodigoUser, PodeAlterar);
        }

        /// <summary>
        /// Only notifies the server and leaves local storage untouched, so pair it with
        /// AlterePontoBaseUsuario when both must change.
        /// </summary>
        public void AtualizePontoBaseToServer(long CodigoUser, double Latitude, double Longitude)
        {
            // On-premise installs use the REST client; otherwise the SOAP client receives the same
            // three values.
            if (UtilAmbiente.ehOnPremise)
            {
                WebserviceRest.WebServiceUsuario.AtualizePontoBaseUsuario(CodigoUser, Latitude, Longitude);
            }
            else
            {
                WebServiceSoap.WebServiceUsuario.AtualizePontoBaseUsuario(CodigoUser, Latitude, Longitude);
            }
        }

        /// <summary>
        /// Writes the new path to the local record and the in-memory logged-in user before awaiting
        /// the upload. Those changes therefore stay in place even if the upload throws.
        /// </summary>
        public async Task AtualizeFotoPerfilAsync(string Path)
        {
            ObtenhaMapeador().AtualizeFotoPerfil(Path);
            // UtilAmbiente.UserLogado must be non-null here, or this line and the two after it
            // throw.
            UtilAmbiente.UserLogado.PathThumbFoto = Path;
            UtilAmbiente.UserLogado.SyncFoto = false;
            UtilAmbiente.UserLogado.UrlFoto = string.Empty;

            // The upload call takes no arguments; this branch only chooses REST for on-premise and
            // SOAP otherwise.
            if (UtilAmbiente.ehOnPremise)
            {
                await WebserviceRest.WebServiceUsuario.AtualizeFotoPerfilAsync();
            }
            else
            {
                await WebServiceSoap.WebServiceUsuario.AtualizeFotoPerfilAsync();
            }
        }

        /// <summary>
        /// This overload passes no user code; the overload below names the user explicitly.
        /// </summary>
        public void AtualizePathDownloadFotoPerfil(string Path)
        {
            ObtenhaMapeador().AtualizePathDownloadFotoPerfil(Path);
        }

        public void AtualizePathDownloadFotoPerfil(string path, long codigoUsuario)
        {
            ObtenhaMapeador().AtualizePathDownloadFotoPerfil(path, codigoUsuario);
        }

        public void AtualizaFotoUsuario(long CodigoUser, string UrlFoto)
        {
            ObtenhaMapeador().AtualizaFotoUsuario(CodigoUser, UrlFoto);
        }

        public void TrateAlteracaoPodeEditarEnderecoCliente(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoPodeEditarEnderecoCliente(usuario);
        }

        public void TrateAlteracaoPodeEnviarOSPeloApp(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoPodeEnviarOSPeloApp(usuario);
        }

        public void TrateAlteracaoPodeCompartilharOrcamento(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoPodeCompartilharOrcamento(usuario);
        }

        /// <summary>
        /// Kept separate from AtualizeFotoPerfilAsync, which does not call it.
        /// </summary>
        public void AtualizeFotoPerfilSync()
        {
            ObtenhaMapeador().AtualizeFotoPerfilSync();
        }

        public void UpdatePodeReagendarTarefa(long CodigoUser, bool PodeReagendar)
        {
            ObtenhaMapeador().UpdatePodeReagendarTarefa(CodigoUser, PodeReagendar);
        }

        public void UpdatePodeCriarCliente(long CodigoUser, bool PodeCriarCliente)
        {
            ObtenhaMapeador().UpdatePodeCriarCliente(CodigoUser, PodeCriarCliente);
        }

        public void TrateAlteracaoVelneviaService(long CodigoUser, bool Ativo)
        {
            ObtenhaMapeador().TrateAlteracaoVelneviaService(CodigoUser, Ativo);
        }

        public void TrateAlteracaoVelneviaBasic(long CodigoUser, bool Ativo)
        {
            ObtenhaMapeador().TrateAlteracaoVelneviaBasic(CodigoUser, Ativo);
        }

        public void TrateAlteracaoUtilizaPausaTarefa(long CodigoUser, bool Pausa)
        {
            ObtenhaMapeador().TrateAlteracaoUtilizaPausaTarefa(CodigoUser, Pausa);
        }

        public void TrateAlteracaoPodeEditarTarefa(long CodigoUser, bool PodeEditarTarefa)
        {
            ObtenhaMapeador().TrateAlteracaoPodeEditarTarefa(CodigoUser, PodeEditarTarefa);
        }

        public void TrateAlteracaoPodeExcluirTarefa(long CodigoUser, bool PodeExcluirTarefa)
        {
            ObtenhaMapeador().TrateAlteracaoPodeExcluirTarefa(CodigoUser, PodeExcluirTarefa);
        }

        public void TrateAlteracaoPodeCriarClienteSemEndereco(long CodigoUser, bool Pode)
        {
            ObtenhaMapeador().TrateAlteracaoPodeCriarClienteSemEndereco(CodigoUser, Pode);
        }

        /// <summary>
        /// Stores the Auth string through the mapper; unlike most update methods here, no user code
        /// is passed.
        /// </summary>
        public void UpdateAuth(string Auth)
        {
            ObtenhaMapeador().UpdateAuth(Auth);
        }

        public void TrateAlteracaoFazCheckInComCheckoutManualPendente(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoFazCheckInComCheckoutManualPendente(usuario);
        }

        public void TrateAlteracaoPodeFazerCheckoutManualComPendencias(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoPodeFazerCheckoutManualComPendencias(usuario);
        }

        public void TrateAlteracaoPodeFazerCheckinForaDoDia(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoPodeFazerCheckinForaDoDia(usuario);
        }

        public void TrateAlteracaoPodeVisualizarCliente(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoPodeVisualizarCliente(usuario);
        }

        public void TrateAlteracaoPodeVisualizarValoresOrcamento(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoPodeVisualizarValoresOrcamento(usuario);
        }

        public void TrateAlteracaoPodePreencherRelatorioSemCheckin(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoPodePreencherRelatorioSemCheckin(usuario);
        }

        public void TrateAlteracaoPodeMovimentarEstoqueEmpresa(Objetos.Usuario usuario)
        {
            ObtenhaMapeador().TrateAlteracaoPodeMovimentarEstoqueEmpresa(usuario);
        }

        /// <summary>
        /// Always uses the SOAP client, even when UtilAmbiente.ehOnPremise is true; the same holds
        /// for ObtenhaAdesaoIdAsync below.
        /// </summary>
        public async Task<TokenApp> ObtenhaNovoTokenAutenticacaoAsync(Objetos.Usuario usuario)
        {
            return await WebServiceSoap.WebServiceUsuario.ObtenhaNovoTokenAutenticacao(usuario);
        }

        public async Task<TokenApp> ObtenhaAdesaoIdAsync(Objetos.Usuario usuario)
        {
            return await WebServiceSoap.WebServiceUsuario.ObtenhaAdesaoId(usuario);
        }
        
        /// <summary>
        /// Returns the server client's bool unchanged: CarregueContatosAsync over REST on-premise,
        /// and CarregueContatosPosLogin over SOAP otherwise.
        /// </summary>
        public async Task<bool> DownloadListaDeContatosAsync()
        {
            if (UtilAmbiente.ehOnPremise)
            {
                return await WebserviceRest.WebServiceUsuario.CarregueContatosAsync();
            }
            else
            {
                return await WebServiceSoap.WebServiceUsuario.CarregueContatosPosLogin();
            }
        }

        public void AtualizeTipoUser(long CodigoUser, int Tipo)
        {
            ObtenhaMapeador().AtualizeTipoUser(CodigoUser, Tipo);
        }

        public void AtualizePrimeiroAcessoUsuario(long CodigoUser, bool EhPrimeiroAcesso)
        {
            ObtenhaMapeador().AtualizePrimeiroAcessoUsuario(CodigoUser, EhPrimeiroAcesso);
        }

        /// <summary>
        /// Fetches over SOAP only when nothing is cached and the install is not on-premise.
        /// On-premise it returns whatever Equipes already holds, which is null unless set
        /// elsewhere. If GetEquipesUser returns null, the cache stays empty and the next call
        /// fetches again.
        /// </summary>
        public async Task<List<EquipeApp>> CarregueEquipes()
        {
            if (Equipes == null && !UtilAmbiente.ehOnPremise)
            {
                Equipes = await WebServiceSoap.WebServiceUsuario.GetEquipesUser();
            }

            return Equipes;
        }



        /// <summary>
        /// Creates the mapper on the first call and returns that same object on every later call
        /// for this instance.
        /// </summary>
        private CydaTro.Mapeadores.MapeadorDeUsuario ObtenhaMapeador()
        {
            if (MapeadorDeUsuario == null)
            {
                MapeadorDeUsuario = new CydaTro.Mapeadores.MapeadorDeUsuario();
            }
            return MapeadorDeUsuario;
        }
    }
}
