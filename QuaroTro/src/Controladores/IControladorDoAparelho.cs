using System.Threading.Tasks;

namespace QuaroTro.Controladores
{

    /// <summary>
    /// Interface responsável por controlar pequenas funcionalidades do app (Ex: Vibração)
    /// </summary>
    public interface IControladorDoAparelho
    {

        /// <summary>
        /// Read-only identifier supplied by the platform.
        /// </summary>
        string DeviceID { get; }

        string NomeAparelho { get; }

        string VersaoOs { get; }

        /// <summary>
        /// Vibre o pessoal
        /// </summary>
        /// <param name="tempoMs"></param>
        void Vibre(int tempoMs = 1000);


        /// <summary>
        /// ForceLandscape and ForcePortrait lock the orientation; nothing here releases the lock.
        /// </summary>
        void ForceLandscape();
        void ForcePortrait();

        /// <summary>
        /// The prompt text is shown to the user, and the task returns the recognized text.
        /// </summary>
        Task<string> FalaToText(string txtPrompt);
    }
}
