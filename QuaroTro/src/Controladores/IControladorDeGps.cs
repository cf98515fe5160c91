/*
 * GPS contract: open settings, await the current position, read the operation mode, and request a
 * position with a reason.
 */
using CydaTro.Objetos;
using System.Threading.Tasks;

using static Enumeradores;

namespace QuaroTro.Controladores
{
    public interface IControladorDeGps
    {
        Task<bool> AbraConfigGps();
        Task<Gps> GetPosicaoAtual();
        OperacaoGps GetOperacaoGps();
        void SolicitePosicao(RazaoSolicitacaoPosicao Razao);
    }
}
