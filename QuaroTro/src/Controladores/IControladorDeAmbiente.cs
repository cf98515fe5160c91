using CydaTro.Objetos;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace QuaroTro.Controladores
{
    /// <summary>
    /// Interface responsável por controlar o ambiente de execução do app
    /// </summary>
    public interface IControladorDeAmbiente
    {

        /// <summary>
        /// Read-only to callers; each platform supplies the value.
        /// </summary>
        string NomeVersaoApp { get; }
        string NomeDoPacote { get; }

        /// <summary>
        /// Inicie as coisas que precisam ser iniciadas, entre elas validar a latencia
        /// </summary>
        /// <returns></returns>
        void InicieAmbiente();

        /// <summary>
        /// Kept apart from InicieAmbiente so a service context can start without the full app
        /// start.
        /// </summary>
        void InicieAmbienteDeServico();

        Task<bool> AbraConfiguracoesDaBateria();

        /// <summary>
        /// Returns synchronously, so the result can only say whether the call was started.
        /// </summary>
        bool FacaLigacao(string Numero);

        /// <summary>
        /// Facilidade para chamar o registro do SNS
        /// </summary>
        void RegistreSns();

        void FecheNotificacoesVelnevia();

        /// <summary>
        /// The path is passed as given; the result says whether the file could be opened.
        /// </summary>
        Task<bool> OpenFile(string FullPah);

        /// <summary>
        /// Returns a FileInfo; check the implementation for what comes back when the user cancels.
        /// </summary>
        Task<FileInfo> PickFile();

        /// <summary>
        /// Envia o log de auditoria de forma assincrona
        /// </summary>
        /// <returns></returns>
        Task<AuditoriaApp> ObterAuditoriaLogoffAsync();

        /// <summary>
        /// A partir de true ele vai esconder a status bar, caso false ele vai mostrar
        /// </summary>
        void ShowStatusBar(bool Show);

        /// <summary>
        /// Implemente para executar as coisas que são necessarias durante o logoff do app
        /// Uma notificação será enviada junto
        /// As vezes executar em background tambem é necessario, já que o logoff é feito na thread principal
        /// </summary>
        void LogOff();

        /// <summary>
        /// Precisa desligar o signalR sem estar atrelado ao logoff
        /// </summary>
        void SignalROff();

        /// <summary>
        /// Lets callers avoid touching Forms services before Forms has started.
        /// </summary>
        bool FormsIniciado();

        void StartRastreioIOS();

        /// <summary>
        /// Abre a página de configuração para xiaomi
        /// </summary>
        void AbraConfiguracaoXiaomi();

        /// <summary>
        /// Check this before calling AbraConfiguracaoXiaomi.
        /// </summary>
        bool ehXiaomi();

        Task<List<Endereco>> PesquiseEnderecoByTextoAsync(string txt);
        Task<List<Endereco>> PesquiseEnderecoByLatLongAsync(double Latitude, double Longitude);

        /// <summary>
        /// Sizes are returned as long; check the implementation for the unit.
        /// </summary>
        long ObterArmazenamentoLivre();

        long ObterMemoriaHeapMaxima();

        long ObterMemoriaHeapDisponivel();
    }
}
