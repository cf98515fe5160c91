using System.Threading.Tasks;

namespace QuaroTro.Controladores
{
    /// <summary>
    /// Image helpers whose results depend on the platform.
    /// </summary>
    public interface IControladorDeImagem
    {
        /// <summary>
        /// Obtenha a rotação de acordo com o caminho da imagem dependendo do S.O
        /// </summary>
        int ObtenhaRotacao(string imagePath);

        /// <summary>
        /// Redimensiona uma imagem de forma assincrona retornando o patch para ela
        /// </summary>
        Task<string> Redimensione(string Path, int TamanhoMaxKb);

        /// <summary>
        /// Seleciona aleatoriamente um ícone e retorna seu Id
        /// </summary>
        /// <returns></returns>
        int GetIconeNotificacaoBanner();
        /// <summary>
        /// Returns raw bytes for a pin chosen by the first letter; the caller decodes them.
        /// </summary>
        byte[] GetPinByPrimeiraLetra(string primeiraLetra);
    }
}
