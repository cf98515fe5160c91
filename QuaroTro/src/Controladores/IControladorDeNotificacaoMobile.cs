using CydaTro.Objetos;

namespace QuaroTro.Controladores
{

    /// <summary>
    /// Interface responsável por lidar com as notificações do app
    /// </summary>
    public interface IControladorDeNotificacaoMobile
    {


        /// <summary>
        /// Implementa o processo de notificação a partir de uma notificação Velnevia
        /// </summary>
        void Notifique(NotificacaoMobile N);

        /// <summary>
        /// Takes no input, so the platform builds its own sample notification.
        /// </summary>
        void NotifiqueExemplo();


        /// <summary>
        /// Plain-text form for messages that do not come from a NotificacaoMobile.
        /// </summary>
        void Notifique(string Titulo, string Texto);
    }
}
