using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;

namespace QuaroTro.Controladores
{

    /// <summary>
    /// Mixes async request calls with synchronous status checks; the bool methods only read the
    /// current state.
    /// </summary>
    public interface IControladorPermissoes
    {
        /// <summary>
        /// Informa se pode notificar push, faça validação de permissão se necessario
        /// </summary>
        Task<bool> SolicitePermissaoNotificacaoPush();

        /// <summary>
        /// Requests the background-data permission; use PodeDadosBkAsync to check it without
        /// asking.
        /// </summary>
        Task<bool> SolicitePermissaoDadosBk();

        Task<bool> AbraTelaDePermissoes();

        /// <summary>
        /// Apenas a solicitação, não valida se já foi feita antes e retorno se foi aprovada
        /// </summary>
        /// <returns></returns>
        Task<bool> SolicitePermissaoIgnorarOtimizacaoBateria();

        /// <summary>
        /// Informa se o android está sem travas para rodar em backgroud
        /// </summary>
        Task<bool> PodeDadosBkAsync();

        /// <summary>
        /// Informa se o android está permitido para notificações
        /// </summary>
        Task<bool> PodeNotificarPushAsync();

        /// <summary>
        /// Separate request path for notification tests, returned like the real one.
        /// </summary>
        Task<bool> SolicitePermissaoNotificacaoTeste();

        /// <summary>
        /// Infirma se a exceção a otmização de bateria está ativada
        /// </summary>
        /// <returns></returns>
        bool IgnoraOtimizacaoDeBateria();

        /// <summary>
        /// Permissão de notificação via android
        /// </summary>
        /// <returns></returns>
        bool PermissaoNotificacaoAtivada();

        /// <summary>
        /// T chooses the Plugin.Permissions permission class, and P names the permission; the
        /// justification text goes with the request.
        /// </summary>
        Task<bool> SolicitePermissao<T>(Permission P, string TextoJustificativa) where T : BasePermission, new();
        /// <summary>
        /// Reads status only and never prompts.
        /// </summary>
        Task<PermissionStatus> StatusPermissao<T>(Permission P) where T : BasePermission, new();

    }
}
